/*
 * Drives the caution screen shown before the main game scenes. InitScene starts a coroutine that
 * fetches title data and then begins the background asset load, and IsStartSceneOK stays false
 * until both are done. StartScene wires the buttons and can advance at once for a returning
 * player. The next-button path shows a forced management message on the first press, then does one
 * of three things: continue the opening tutorial, offer to resume or cancel an interrupted league
 * game, or go to the login bonus or owner room. The button handlers read fields that the fetch
 * coroutine fills, so StartScene must run after IsStartSceneOK turns true.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


namespace Caution
{
	public class CautionManager : CommonManager
    {
        /// <summary>
        /// Key under which UpdateTitleData loads the background asset, IsStartSceneOK polls its
        /// load state and DestoryScene releases it.
        /// </summary>
        const string ASSET_CTRL_KEY = "CautionManager";

        /// <summary>
        /// Its handler runs tmp_next_btn_proc and then stores caution_skip, so later visits can
        /// pass this screen automatically.
        /// </summary>
        [SerializeField] ButtonAction _btnGotoNext;

        /// <summary>
        /// Root object under which the league dialog and the cancel-confirmation dialog are found
        /// by path.
        /// </summary>
        [SerializeField] GameObject _items = null;

        /// <summary>
        /// Interrupted-league dialog, looked up in SetupLeagueGameDialog and shown by
        /// StartLeagueGameDialog.
        /// </summary>
        GameObject _dialog_game_stop = null;
        /// <summary>
        /// The confirmation dialog and its check mark are looked up on the first press of the
        /// resume button, so both stay null until then.
        /// </summary>
        GameObject _dialog_game_stop_confirm = null;
        GameObject _obj_check = null;

        /// <summary>
        /// Resume button of the league dialog; it stays disabled for the first second after the
        /// dialog appears.
        /// </summary>
        ButtonAction _button_stop = null;
        /// <summary>
        /// Confirm button of the cancel dialog; it is enabled only while the check box is ticked.
        /// </summary>
        ButtonAction _button_stop_confirm = null;

        /// <summary>
        /// Check box state; the close button clears it, so the dialog reopens unticked.
        /// </summary>
        bool _stop_check = false;

        /// <summary>
        /// Holds only the CoroutineInterval handle, which DestoryScene stops.
        /// </summary>
        Coroutine _coroutine = null;

        /// <summary>
        /// Static loader shared by the title-data fetch and the tutorial skip; the skip creates a
        /// new one only if none exists yet.
        /// </summary>
        static HttpLoader _http_loader = null;

        /// <summary>
        /// Set as the last step of UpdateTitleData; IsStartSceneOK waits for it.
        /// </summary>
        bool _start_scene_chk = false;
        /// <summary>
        /// Filled from the title-data response; _isMngMsgRead limits the message to the first next
        /// press.
        /// </summary>
        bool _isMngMsgShow = false;
        bool _isMngMsgRead = false;
        string _mngMsg = string.Empty;

        //! スキップボタン
        [SerializeField] ButtonAction _button_tutorial_skip;

        //! チュートリアルクリア更新タイミング 
        bool _tutorail_event_send_flg = false;

        //! シーン破棄
        public override void DestoryScene()
        {
            // Stops the one-second button lock if it is still waiting when the scene is torn down.
            if (_coroutine != null)
            {
                StopCoroutine(_coroutine);
            }

            // Releases the asset that UpdateTitleData loaded under the same key.
            var asset_mgr = GameLib.GameAssetMgr.GetInstance();
            asset_mgr.ReleaseAsset(ASSET_CTRL_KEY);
        }

        //! 初期化処理
		public override void Init ()
		{
			// 次へボタン
            _btnGotoNext.SetActionFunction(() =>
            {
                _btnGotoNext.OnMouseExit();
                tmp_next_btn_proc();
                
                // This is saved after tmp_next_btn_proc, so even a first press that only shows the
                // message marks the screen as seen.
                PlayerPrefs.SetInt("caution_skip", 1);
                PlayerPrefs.Save();
            });
            
            // Creates the login placement and a delegate that calls EndTapjoyContents when the
            // shown content is dismissed.
            var adver = AdvertiseTapjoy.GetInstance();
            adver.CreatePlacement(AdvertiseTapjoy.PLACEMENT_TYPE.LOGIN);

            var delegateModule = new CautionTapjoyDelegate();
            delegateModule.Init(this);
            adver.SetSceneDelegate(delegateModule);
	
            // Cleared so IsStartSceneOK waits for the new title-data fetch.
            _start_scene_chk = false;
	
            SingletonMonoBehaviour<GUIScaler>.Instance.Init(1138, 640);

            // Hidden unless StartScene finds the opening tutorial running.
            _button_tutorial_skip.gameObject.SetActive(false);

            StdCaution.initTitleAppData();
        }

        //! 次のシーンにいくボタン処理
        void tmp_next_btn_proc()
        {
            var game_mgr = GameLib.GameMgr.GetInstance();

            // Example: with is_mng_msg 1, the first press opens the message window and sets the
            // read flag; the second press takes the else branch.
            if (_isMngMsgShow && (_isMngMsgRead == false))
            {
                OpenMsgWindow(_mngMsg);
                _isMngMsgRead = true;
            }
            else
            {
                // While the opening tutorial runs, control goes to its scene and skips both the
                // tutorial-clear tracking and the league check.
                if (Singleton<OpeningTutorial>.GetInstance().IsNowOpening())
                {
                    // オープニングチュートリアル
                    string scene_name = Singleton<OpeningTutorial>.GetInstance().GetSceneName();
                    SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel(scene_name, 0.2f, -0.2f);
                }
                else
                {
                    // Set only when the title response contained tutorial_event_send.
                    if (_tutorail_event_send_flg)
                    {
                        TutorialClearUpdate();
                    }

                    // A league game that was left unfinished gets the resume/cancel dialog instead
                    // of a scene change.
                    if (game_mgr.IsLeagueState_PlayGame())
                    {
                        // リーグ戦の途中で落ちている。
                        StartLeagueGameDialog();
                    }
                    else
                    {
                        // ↑以外はオーナールームに遷移
                        GotoOwnerRoom();
                    }
                }
            }
        }

        void GotoOwnerRoom()
        {
            // The login bonus scene comes first when the user data flags one.
            if (UserData.GetLoginBonusFlag())
            {
                SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel("login_bonus", 0.2f, -0.2f);
            }
            else
            {
                SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel("ownerroom", 0.2f, -0.2f);
            }
        }

        //! リーグダイアログの初期化
        void SetupLeagueGameDialog()
        {
            // Every lookup here is by path, so renaming these objects in the prefab breaks the
            // wiring.
            _dialog_game_stop = Common.GetFindGameObj_formPath(_items, "dialog_game_stop");

            var game_mgr = GameLib.GameMgr.GetInstance();

            var dialog_window = Common.GetFindGameObj_formPath(_dialog_game_stop, "Window/Dialog/Dialog0/Dialog");

            // Declining to resume makes no server call; it only leaves for the next scene.
            var button = Common.GetFindGameObj_formPath(dialog_window, "btn_not_Resumption").GetComponent<ButtonAction>();
            button.SetActionFunction(() =>
            {
                GotoOwnerRoom();
            });

            _button_stop = Common.GetFindGameObj_formPath(dialog_window, "btn_Resumption").GetComponent<ButtonAction>();
            // Starts disabled; CoroutineInterval enables it one second after the dialog is shown.
            _button_stop._invalid_flg = true;
            _button_stop.SetActionFunction(() =>
            {
                // The confirmation dialog's handlers are built on the first press only; later
                // presses just show it again.
                if (_dialog_game_stop_confirm == null)
                {
                    _dialog_game_stop_confirm = Common.GetFindGameObj_formPath(_items, "dialog_game_stop_confirm");
                    _obj_check = Common.GetFindGameObj_formPath(_dialog_game_stop_confirm, "Dialog/check/check_box/check_mark");

                    var button_check = Common.GetFindGameObj_formPath(_dialog_game_stop_confirm, "Dialog/check/check_box").GetComponent<ButtonAction>();
                    button_check.SetDecisionState(ButtonAction.State.NONE);
                    button_check.SetActionFunction(() =>
                    {
                        // Each toggle flips the mark and enables the confirm button only while the
                        // box is ticked.
                        _stop_check = (!_stop_check);
                        _obj_check.SetActive(_stop_check);
                        _button_stop_confirm._invalid_flg = ( ! _stop_check );
                    });

                    var button_close = Common.GetFindGameObj_formPath(_dialog_game_stop_confirm, "Dialog/btn_close").GetComponent<ButtonAction>();
                    button_close.SetDecisionState(ButtonAction.State.NONE);
                    button_close.SetActionFunction(() =>
                    {
                        // Closing unticks the box, hides the dialog and leaves confirm disabled
                        // for the next opening.
                        _stop_check = false;
                        _obj_check.SetActive(_stop_check);
                        _dialog_game_stop_confirm.SetActive(_stop_check);
                        _button_stop_confirm._invalid_flg = ( ! _stop_check );
                    });

                    _button_stop_confirm = Common.GetFindGameObj_formPath(_dialog_game_stop_confirm, "Dialog/btn_Resumption").GetComponent<ButtonAction>();
                    _button_stop_confirm.SetDecisionState(ButtonAction.State.NONE);
                    _button_stop_confirm.SetActionFunction(() =>
                    {
                        // Repeats the check-box rule, so the cancel request is sent only with the
                        // box ticked.
                        if (_stop_check)
                        {
                            StartCoroutine(tmp_cancel_league_coroutine());
                        }
                    });

                }


                // Confirm is disabled each time the dialog opens; only the check-box handler
                // enables it.
                _dialog_game_stop_confirm.SetActive(true);
                _button_stop_confirm._invalid_flg = true;
            });
        }


        //! リーグ戦キャンセルコルーチン
        IEnumerator tmp_cancel_league_coroutine()
        {
            // Uses a local loader, separate from the static _http_loader.
            HttpLoader http_loader = new HttpLoader();

            http_loader.Startup();

            Dictionary<string, object> query = new Dictionary<string, object>();

            // The query dictionary is empty, so the cancel request adds no parameters of its own.
            http_loader.AddRequest("exe_cancel_league", Common.GetWebServerURL("web/league2/exe_cancel_league.php"), query, HttpRequest2.SIMPLE_MODE.NONE, true);

            http_loader.StartRequest();

            // Waits one frame at a time until the request completes, then moves on without reading
            // the response.
            while (!http_loader.IsCmpAll()) { yield return null; }


            GotoOwnerRoom();

            yield return null;
        }

        //! リーグ戦ダイアログ開始
        void StartLeagueGameDialog()
        {
            // The coroutine handle is kept so DestoryScene can stop it.
            _dialog_game_stop.SetActive(true);

            _coroutine = StartCoroutine(CoroutineInterval());
        }


        //! ボタン操作再開タイマー
        IEnumerator CoroutineInterval()
        {
            // Disabled for one second, then enabled again, followed by a call to UpdateState.
            _button_stop._invalid_flg = true;

            yield return new WaitForSeconds(1.0f);

            _button_stop._invalid_flg = false;
            _button_stop.UpdateState();
        }


        //! シーン開始処理
		public override void InitScene ()
		{
			// Runs asynchronously; IsStartSceneOK reports readiness only after this coroutine
			// ends.
			StartCoroutine(UpdateTitleData());
		}


        //! シーン開始OKの状態
		public override bool IsStartSceneOK ()
		{
			// Both conditions are required, and the asset load itself only starts near the end of
			// UpdateTitleData.
			bool asset_load_flg = GameLib.GameAssetMgr.GetInstance().IsEndLoadAsset(ASSET_CTRL_KEY);
			if(asset_load_flg && _start_scene_chk)
			{
				return true;
			}

			return false;
		}


        //! シーン開始処
		public override void StartScene()
		{
			SetupBG();

            // The skip button is shown only during the opening tutorial; its coroutine runs on the
            // GameMgr system MonoBehaviour rather than on this manager.
            if (Singleton<OpeningTutorial>.GetInstance().IsNowOpening())
            {
                _button_tutorial_skip.gameObject.SetActive(true);

                _button_tutorial_skip.SetDecisionState(ButtonAction.State.NONE);
                _button_tutorial_skip.SetActionFunction(() =>
	            {
                    PlayerPrefs.SetInt("caution_skip", 1);
                    PlayerPrefs.Save();

                    GameLib.GameMgr.GetInstance().GetSystemMonobehaviour().StartCoroutine(TutorialSkipCoroutine());
                });
            }

            // The push_info panel starts hidden. It is shown only when the app was opened by a URL
            // scheme whose id lies in 2000 to 2999: for example, id 2500 shows it, while 1999 or
            // 3000 leave it hidden.
            GameObject push_Dialog = Common.GetFindGameObj_formPath(gameObject , "push_info");
            if (push_Dialog)
            {
                push_Dialog.SetActive(false);
            }

            if(URLSchemeReader.ExistURLSchemeData())
            {
                var param_string = URLSchemeReader.GetURLSchemeParam("id");
                if( (int.Parse(param_string) >= 2000) && 
                    (int.Parse(param_string) < 3000))
                {
                    // URLSchemeから開いているので…
                    if (push_Dialog)
                    {
                        push_Dialog.SetActive(true);
                    }
                    SingletonMonoBehaviour<SettingPushInfo>.Instance.Init(null);
                }
            }

			//ボタン注意を非表示
			Common.SetActive_OneChild(_items, false);

            // リーグダイアログの初期化
            SetupLeagueGameDialog();

            // Advances at once for a returning player outside the opening tutorial. This must come
            // after SetupLeagueGameDialog, because the league branch uses _dialog_game_stop and
            // _button_stop.
            if ((PlayerPrefs.GetInt("caution_skip", 0) == 1) &&
		        (Singleton<OpeningTutorial>.GetInstance().IsNowOpening() == false))
            {
                tmp_next_btn_proc();
            }
		}

        //! シーン開始処
		public override void StartEndScene()
		{
            // キャラクターアイコン画像のロード開始
            GameLib.GameMgr.GetInstance().StartLoad_CharaIcon();
		}

	    //! シーン開始OKの状態
		public override bool IsEndSceneOK()
		{
			// There is nothing to wait for when leaving this scene.
			return true;
		}


        //! Tapjoy更新
        public override void UpdateTapJoy()
        {
            AdvertiseTapjoy.GetInstance().ShowContents();
        }

        void OpenMsgWindow(string a_msg)
        {
			ErrorPanelGeneralPurpose error_panel = null;
			GameObject error_panel_obj = null;
            
            // Every call loads and instantiates a new panel from Resources.
            error_panel_obj = Instantiate(Resources.Load("Prefabs/Common/ErrorPanelGeneral-purpose")) as GameObject;

            error_panel = error_panel_obj.GetComponent<ErrorPanelGeneralPurpose>();

            // Setup runs before SetMsg and Show; if the prefab lacks the component, all three are
            // skipped.
            if (error_panel != null)
            {
                error_panel.Setup();
            }

            if (error_panel != null)
            {
                error_panel.SetMsg(a_msg);
                error_panel.Show();
            }
        }
		
		//! Tapjoyから戻ってきた時にアイテムの整合性を取る
		public void EndTapjoyContents()
		{
			// Called by CautionTapjoyDelegate when the ad content is closed.
			StartCoroutine(updateItemWhenEndTapjoy());
		}

		//! Tapjoyから帰ってきた時アイテムの整合性を取る
        IEnumerator updateItemWhenEndTapjoy()
		{
			bool isEnd = false;

			HttpRequest2 http = new HttpRequest2();

			http.Startup();

			// Sends a request to do_nothing.php with token checking and IsItemUpdateFlag set.
			http.Url			= Common.RequestDomain + "web/common/do_nothing.php";
			http.ChkTokenFlg	= true;
			http.IsItemUpdateFlag = true;

			// Only the second callback does anything: it sets isEnd, which the loop below polls
			// once per frame.
			http.SetCallBack(HttpRequest2 =>
			{
			},
			HttpRequest2 =>
			{
				isEnd = true;
			}
			);

			http.ConnectionWithRequest();

			yield return 0;

			while(isEnd == false)
			{
				yield return 0;
			}
        }

        //! タイトルデータ更新コルーチン
        IEnumerator UpdateTitleData()
        {
            Dictionary<string, object> set_query = new Dictionary<string, object>();
            // app_type carries the OS type as an int.
            set_query["app_type"] = (int)Common.GetOSType();
            
            _http_loader = new HttpLoader();
            _http_loader.Startup();
            _http_loader.AddRequest("scene_start", Common.GetWebServerURL("web/title/get_title_data.php"), set_query, HttpRequest2.SIMPLE_MODE.NONE, true);
            // Fetched together with the title data; this method never reads its response.
            _http_loader.AddRequest("get_invite_log", Common.GetWebServerURL("web/friendinvites/get_friend_invites_log.php"), null, HttpRequest2.SIMPLE_MODE.NONE, true);

            //ミニゲーム実施後の報酬受取がまだの場合
            if (!UserData.GetMinigameFlag())
            {
                Dictionary<string, object> set_query_minigame = new Dictionary<string, object>();
                set_query_minigame["reward_flg"] = UserData.GetMinigameRewardFlag();
                set_query_minigame["get_vheart"] = UserData.getMinigameVHeart();
                set_query_minigame["get_score"] = UserData.getMinigameScore();
                _http_loader.AddRequest("get_minigame_reward", Common.GetWebServerURL("web/minigame/get_minigame_reward.php"), set_query_minigame, HttpRequest2.SIMPLE_MODE.NONE, true);
            }
            
            _http_loader.StartRequest();

            while(_http_loader.IsCmpAll() == false)
            {
                yield return 0;
            }

            // Responses are looked up by the name given to AddRequest.
            var result_data = _http_loader.GetResponceData("scene_start");

            // お知らせ強制表示フラグ
            _isMngMsgShow = ( (int.Parse(result_data["is_mng_msg"].ToString()) == 0) ? false : true );
            if (_isMngMsgShow)
            {
                _mngMsg = result_data["mng_msg"].ToString();
            }

            if (!UserData.GetMinigameFlag())
            {
                var minigame_data = _http_loader.GetResponceData("get_minigame_reward");

                // The stored minigame score is reset to 0 once the server reports the reward as
                // received.
                if (int.Parse(minigame_data["minigame_reward_get_flg"].ToString()) == 1)
                {
                    UserData.setMinigameScore(0);
                }
            }

	        // The background asset load begins only after all responses have arrived.
	        LoadBGAsset(ASSET_CTRL_KEY);

            // The key's presence alone sets the flag; its value is never read.
            if(result_data.ContainsKey("tutorial_event_send"))
            {
                _tutorail_event_send_flg = true;
            }
            
            StdCaution.setTitleDBData(result_data);

            Singleton<UserInfo>.GetInstance().LastSawInformationTime = UserData.getViewInfoDatetime();            

            // Set last, so readiness is reported only after every field above has been filled.
            _start_scene_chk = true;
        }

        // スキップ チュートリアルコルーチン
        IEnumerator TutorialSkipCoroutine()
        {
            var game_mgr = GameLib.GameMgr.GetInstance();
	        // 画面をタップ出来なくする
            game_mgr.StartIndicatorPanel(0.5f);

            // Reuses the static loader if the title fetch already created one; Startup is called
            // again before the new request is added.
            if (_http_loader == null)
            {
                _http_loader = new HttpLoader();
            }

            _http_loader.Startup();
            _http_loader.AddRequest("tutorial_skip", Common.GetWebServerURL("web/tutorial/exe_tutorial_skip.php"), null, HttpRequest2.SIMPLE_MODE.NONE, true);
            _http_loader.StartRequest();
            while (!_http_loader.IsCmpAll()) { yield return 0; }

            var ret_data = _http_loader.GetResponceData("tutorial_skip");

            // Records that the opening tutorial was skipped.
            Singleton<OpeningTutorial>.GetInstance().SetStartOpeningStep(OpeningTutorial.OpeningTutorialStep.Skip);

            // チュートリアル報酬を取得させない為に医局、チュートリアルキャラはシーン終了フラグを立てておく
            game_mgr.SetTutorialSceneData(GameLib.SceneID.SceneNameToSceneID("treatment"), 1);
            game_mgr.SetTutorialSceneData(GameLib.SceneID.SceneNameToSceneID("tutorial_chara"), 1);

            // Sends the tutorial-clear tracking directly, regardless of _tutorail_event_send_flg.
            TutorialClearUpdate();

	        // 画面タップ出来なくして待ってた分は戻す
            game_mgr.EndIndicatorPanel();

            // Chooses the destination the same way GotoOwnerRoom does.
            if (UserData.GetLoginBonusFlag())
            {
                SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel("login_bonus", 0.2f, -0.2f);
            }
            else
            {
                SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel("ownerroom", 0.2f, -0.2f);
            }
            yield return 0;
        }

        // チュートリアルクリアトラッキング送信
        void TutorialClearUpdate()
        {
            // Sends one PartyTrack tutorial event, then six Tapjoy events, each with the value 1.
            int event_id = Advertise.GetPartytrackEventID(Advertise.PARTYTRACK_EVENTTYPE.TUTORIAL);
            Advertise.PartyTrackEventObserve(event_id);

            // 送信データの「タグ付き送信ユーザ数」に使用
            AdvertiseTapjoy.GetInstance().TrackEvent(AdvertiseTapjoy.CATEGORY_VEV, "tutorial_scenario", 1);
            AdvertiseTapjoy.GetInstance().TrackEvent(AdvertiseTapjoy.CATEGORY_VEV, "tutorial_scenario_end", 1);
            AdvertiseTapjoy.GetInstance().TrackEvent(AdvertiseTapjoy.CATEGORY_VEV, "tutorial_name", 1);
            AdvertiseTapjoy.GetInstance().TrackEvent(AdvertiseTapjoy.CATEGORY_VEV, "tutorial_cure", 1);
            AdvertiseTapjoy.GetInstance().TrackEvent(AdvertiseTapjoy.CATEGORY_VEV, "tutorial_tokkun", 1);
            AdvertiseTapjoy.GetInstance().TrackEvent(AdvertiseTapjoy.CATEGORY_VEV, "tutorial_wear_chg", 1);
        }
    }
}
