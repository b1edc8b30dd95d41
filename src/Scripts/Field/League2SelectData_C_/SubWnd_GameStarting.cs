/*
 * Runs the pre-match screen of league selection. The player picks semi-auto or manual play, sees
 * their own deck's characters animated, taps a non-rental player to make them captain, can spend
 * hearts on a team cheer, and then starts the game. InitWnd stores both decks and shows the mode
 * panel. StartupWnd queues character, uniform and icon loads under ASSET_CTRL_KEY and sets
 * _is_setup only when they finish, which IsOKStartWnd reports. StartWnd then builds one
 * WorkCharaObj per deck slot and wires the buttons. Game start ends in SetSelectOK, either from
 * the captain effect's disable callback or directly when that effect is absent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace League2Select
{
    public class SubWnd_GameStarting : SubWnd
    {
        /// <summary>
        /// Groups every asset load this window requests, so the loading coroutine can wait on the
        /// whole group and DestoryWnd can release it in one call.
        /// </summary>
        const string    ASSET_CTRL_KEY  = "SubWnd_GameStarting";
        /// <summary>
        /// Deck index of the goalkeeper slot. The bonus loops break once co exceeds it, so only
        /// indices 0 to 10 count: at most 11 nodes. WorkCharaObj uses it to pick uniform 2 for the
        /// keeper.
        /// </summary>
        const int       GK_INDEX        = 10;

        /// <summary>
        /// Cleared by InitWnd and set by tmp_startup_loading only after both of its wait loops end.
        /// IsOKStartWnd returns it.
        /// </summary>
        bool                        _is_setup = false;
        Main_League2Select          _root;
        League2DeckData             _my_deck_data;
        League2DeckData             _enemy_deck_data;
        League2UserInfoData         _enemy_user_data;
        GameObject                  _btn_team_cheer;
        GameObject                  _game_start_submit;
        GameObject                  _dialog_enemy_member;
        League.LeagueCharaEffect    _captain_effect;
        /// <summary>
        /// The blocking mask: while it is active, clicks are swallowed. SetEnableClick stores the
        /// inverse of its argument here.
        /// </summary>
        GameObject                  _canceller_mask;
        /// <summary>
        /// Records whether the mode panel is showing. It is set true by InitWnd and MovePrevWnd,
        /// and false by the two mode buttons.
        /// </summary>
        bool                        _isDispAutoManualObj;
        GameObject                  _autoManualObj;
        GameObject                  _initialGameObj;

        /// <summary>
        /// Set only through SetCaptainChara. tmp_captain_coroutine reads its character id, so a
        /// captain must be assigned before the game is started.
        /// </summary>
        WorkCharaObj                        _captain_chara_obj; // 現在隊長キャラ

        /// <summary>
        /// Holds one entry per deck slot that has character data and a matching player_oneN object.
        /// Skipped slots leave it shorter than the deck and not index-aligned with it.
        /// </summary>
        List<WorkCharaObj>                  _chara_obj_list         = new List<WorkCharaObj>();
        /// <summary>
        /// Maps a uniform id to its two textures (uniform_00, uniform_01). Only the first list
        /// stored for an id is kept, and nothing in this class removes entries.
        /// </summary>
        Dictionary<int, List<Texture2D>>    _uniform_tex_list_map   = new Dictionary<int, List<Texture2D>>();

        public SubWnd_GameStarting() : base()
        {
        }

        /// <summary>
        /// WorkCharaObj uses this to fetch the SSP resource objects held by the root.
        /// </summary>
        public Main_League2Select GetRootObj()
        {
            return _root;
        }

        public League2UserInfoData GetEnemyUserData()
        {
            return _enemy_user_data;
        }

        public League2DeckData GetEnemyDeckData()
        {
            return _enemy_deck_data;
        }

        /// <summary>
        /// One-time wiring of child objects and buttons. It must run before InitWnd, which uses
        /// _root and _autoManualObj.
        /// </summary>
        public void Startup(Main_League2Select root)
        {
            _root               = root;
            _dialog_enemy_member= Common.GetFindGameObj_formPath(gameObject, "DialogEnemyMember");
            _canceller_mask     = Common.GetFindGameObj_formPath(gameObject, "Mask");
            _autoManualObj      = Common.GetFindGameObj_formPath(gameObject, "Auto_or_Manual");

            {
                // Each mode button stores the mode on the root and hides the panel, exposing the
                // captain screen underneath.
                var btn_obj = Common.GetFindGameObj_formPath(_autoManualObj, "btn_semiauto");
                var btn_act = btn_obj.GetComponent<ButtonAction>();
                btn_act.SetActionFunction(()=>
                {
                    SetManualOrAuto(false);
                    _autoManualObj.SetActive(false);
                    _isDispAutoManualObj = false;
                });

                var btn_obj2 = Common.GetFindGameObj_formPath(_autoManualObj, "btn_manual");
                var btn_act2 = btn_obj2.GetComponent<ButtonAction>();
                btn_act2.SetActionFunction(()=>
                {
                    SetManualOrAuto(true);
                    _autoManualObj.SetActive(false);
                    _isDispAutoManualObj = false;
                });

                // The panel's return button leaves for the team edit window instead of just
                // closing the panel.
                var btn_obj3 = Common.GetFindGameObj_formPath(_autoManualObj, "ButtonReturn");
                var btn_act3 = btn_obj3.GetComponent<ButtonAction>();
                btn_act3.SetActionFunction(()=>
                {
                    var edit_wnd = _root.GetSubWndClass<SubWnd_TeamEdit>();
                    edit_wnd.InitWnd(false);
                    _root.SetMoveWnd_Quick(edit_wnd);
                });

            }

            // Child of the mode panel, shown or hidden by InitWnd according to the root's
            // first-win flag.
            _initialGameObj     = Common.GetFindGameObj_formPath(_autoManualObj, "_if_initial_game");

            // The captain effect is optional. Without it, tmp_captain_coroutine submits at once
            // instead of playing the captain presentation.
            GameObject data_obj = Common.GetFindGameObj_formPath(gameObject, "LeagueCharaEffect");
            if(data_obj != null) {
                _captain_effect = data_obj.GetComponent<League.LeagueCharaEffect>();
                if(_captain_effect != null) {
                    _captain_effect.Init();
                    // This disable callback is how a normal game start finishes: the submission
                    // begins only once the captain effect closes.
                    _captain_effect.SetFunctionDisable(()=>{SetSelectOK();});
                }
            }
            SetEnableClick(true);   // クリック可能状態
        }


        /// <summary>
        /// Resets the captain reference and the setup flag, so IsOKStartWnd stays false until the
        /// next load finishes. It also clears the root's cheer flag, so a cheer has to be bought
        /// again for each entry.
        /// </summary>
        public void InitWnd(League2DeckData my_deck_data, League2DeckData enemy_deck_data, League2UserInfoData enemy_user_data)
        {
            _captain_chara_obj              = null;
            _is_setup                       = false;
            _my_deck_data                   = my_deck_data;
            _enemy_deck_data                = enemy_deck_data;
            _enemy_user_data                = enemy_user_data;
            _root.SetSelectCheerFlag(false);

            if(_initialGameObj != null)
            {
                _initialGameObj.SetActive(_root.GetGameFirstWinFlg());
            }
            // The mode panel reopens on every InitWnd, so a mode must be chosen before the captain
            // screen can be used.
            _autoManualObj.SetActive(true);
            _isDispAutoManualObj            = true;
        }

        public override void StartupWnd()
        {
            // The coroutine is hosted on _root, which keeps it independent of this window's own
            // active state; StartWnd sets this window active only at its very end.
            _root.StartCoroutine(tmp_startup_loading());
        }

        /// <summary>
        /// ウインドウを開始出来るか返す
        /// </summary>
        public override bool IsOKStartWnd()
        {
            // This becomes true only after every requested asset and league character has finished
            // loading.
            return _is_setup;
        }

        public override void StartupMenu()
        {
            // The footer back action goes to MovePrevWnd, which reopens the mode panel rather than
            // leaving the window.
            _root.SetCustomFooterMenu(
                    ()=>{MovePrevWnd();}, 
                    "請點選要設為隊長的選手"
                );
        }

        public override void StartWnd()
        {
            {   // キャラ再構成
                // WorkCharaObj.Setup and LoadSetUniformTexList read assets queued by
                // tmp_startup_loading, so StartWnd must follow a true IsOKStartWnd.
                tmp_Setup_LeagueChara(_my_deck_data);
            }

            tmp_StartWnd_my_info();
            tmp_StartWnd_btn_team_cheer();
            // The enemy dialog component is added on first use and re-initialised with the current
            // enemy deck on every StartWnd.
            var chara_info = Common.Add_OR_GetComponent<DialogEnemyMember>(_dialog_enemy_member);
            chara_info.Startup(_root, _enemy_deck_data);

            {
                var obj = Common.GetFindGameObj_formPath(gameObject, "gameStartSubmit/btn_enemy_detail");
                var button = obj.GetComponent<ButtonAction>();
                button.SetActionFunction(() =>
                {
                    _dialog_enemy_member.SetActive(true);
                });
            }

            {
               var obj = Common.GetFindGameObj_formPath(gameObject, "gameStartSubmit/btn_gamestart");
               var button = obj.GetComponent<ButtonAction>();
               button.SetActionFunction(() =>
               {
                   // Starting the game directly skips the cheer and goes straight to the captain
                   // presentation.
                   StartCoroutine( tmp_captain_coroutine());
               });
            }

            tmp_setupTeamBtlBonusPoint();

            {   // イベントポイント
                var obj = Common.GetFindGameObj_formPath(gameObject, "my_info/event_point");

                // is_event works in three states: 1 shows the event point row, 0 hides it, and -1
                // (master data missing) leaves the row as it already was.
                int is_event = -1;
                if(_root.IsExhibitionMode())
                {
                    int eid = _root.GetSelectExhibitionId();
                    Exhibition2DataM exhi_datam = _root.GetExhibitionDataM(eid);
                    if (exhi_datam        != null) {
                        is_event = (exhi_datam.IsEvent() ? 1 : 0);
                    }
                }
                else
                {
                    int lid = _root.GetSelectLeagueId();
                    League2DataM disp_list_league2 = _root.GetLeagueDataM(lid);
                    if (disp_list_league2 != null) {
                        is_event = (disp_list_league2.IsEvent() ? 1 : 0);
                    }
                }

                if(is_event == 1)
                {
                    obj.SetActive(true);
                }
                else if(is_event == 0)
                {
                    obj.SetActive(false);
                }

                // The bonus is computed whenever the row ends up active. That includes the -1 case
                // when the row was already active in the scene.
                if(obj.activeSelf==true)
                {
                    // ボーナスポイント
                    int add_point = 0;
                    var node_list = _my_deck_data.GetNodeList();

                    // Sums each character's special value over deck indices 0 to GK_INDEX, and
                    // slots without character data add nothing. With 14 nodes, the loop breaks at
                    // co=11, so 11 nodes count; a total of 30 is shown as "+30%".
                    for(int co=0; co<node_list.Count; co++)
                    {
                        if(co > GK_INDEX)   {break;}
                        StdChara.CharaDataEx chara_data = node_list[co].GetCharaDataEx();
                        if (chara_data != null) {
                            add_point += chara_data.GetCalcCharaSpVal(0, _root.GetSelectLeagueType(), _root.GetSelectLeagueId_OR_ExhibitionId(), _root.GetSelectDivisionId());
                        }
                    }

                    TextUnit text_line_1 =  Common.GetFindGameObj_formPath(obj, "_dytext_eventPointUp").GetComponent<TextUnit>();
                    text_line_1.SetText2("+" + add_point.ToString() + "%");
                }
            }

            // Enemy header texts come from the enemy user data passed to InitWnd.
            Common.SetFindTextVal2(gameObject, "gameStartSubmit/_dytext_team_name"      , _enemy_user_data.GetOwnerTeamName(), 0);
            Common.SetFindTextVal2(gameObject, "gameStartSubmit/_dytext_owner_name"     , _enemy_user_data.GetOwnerName(), 0);
            Common.SetFindTextVal2(gameObject, "gameStartSubmit/_dytext_owner_lv"        , _enemy_user_data.GetOwnerLvStr(), 0);

            {   // 相手の隊長のアイコン
                int chara_id = _enemy_user_data.GetCaptainCharaId();
                int pose     = _enemy_user_data.GetCaptainCharaPose();
                int costume  = _enemy_user_data.GetCaptainCharaCostume();

                var icon_parent = Common.GetFindGameObj_formPath(gameObject, "gameStartSubmit/btn_enemy_icon");
                var icon        = Common.GetFindGameObj_formPath(icon_parent, "Icon").GetComponent<ObjectIcon>();
                icon.SetIcon(ObjectIcon.TYPE.CHARA_ICON, ObjectIcon.SIZE.SIZE_96, chara_id, pose, costume, ObjectIcon.FRAME.TOUCH);
                icon.InitLayer();

                // Tapping the enemy captain icon opens the same enemy member dialog as
                // btn_enemy_detail.
                var btn = icon_parent.GetComponent<ButtonAction>();
                btn.SetActionFunction(()=>
                {
                    _dialog_enemy_member.SetActive(true);
                });
            }

            // Puts the cheer UI in its idle state: cheer button shown, cheered message hidden,
            // per-character effects off. The players Animator is disabled, so its animation runs
            // only when the cheer coroutine turns it back on.
            SetActiveCheerMode(false);      // 準備
            SetActive_AllCharaCheerEffect(false);   // エフェクト削除
            {   // アニメーション一先ず停止
                var obj             = Common.GetFindGameObj_formPath(gameObject, "players");
                Animator animator   = obj.GetComponent<Animator>();
                animator.enabled    = false;
            }
            // The window is activated last, after all of its content has been filled.
            gameObject.SetActive(true);
        }

        /// <summary>
        /// チーム得点率ボーナス設定
        /// </summary>
        void tmp_setupTeamBtlBonusPoint()
        {
            // The point text is always written, but the row is visible only in exhibition mode
            // when the selected exhibition id is a team battle id.
            var obj_teanbtl_info    = Common.GetFindGameObj_formPath(gameObject, "my_info/teambtl_point");
            var add_point           = GetCalcTeamBtlTotalPoint();
            var visible_flg         = false;

            // For example, a total of 25 is shown as "+25Pt".
            var point_str = string.Format("+{0}Pt", add_point);
            Common.SetFindTextVal2(obj_teanbtl_info, "_dytext_eventPointUp", point_str, 0);

            if (_root.IsExhibitionMode())
            {
                int eid = _root.GetSelectExhibitionId();
                if (League2Util.IsTeamBtlId(eid))
                {
                    visible_flg = true;
                }
            }

            obj_teanbtl_info.SetActive(visible_flg);
        }

        /// <summary>
        /// チーム得点率ボーナス加算値を計算して返す
        /// </summary>
        int GetCalcTeamBtlTotalPoint()
        {
            // Reads team battle data by the selected exhibition id, even outside exhibition mode.
            // It returns 0 when there is no data or when the stored id is not a team battle id.
            var game_mgr            = GameLib.GameMgr.GetInstance();
            var team_btl_datam      = _root.GetTeamBtlDataI(_root.GetSelectExhibitionId());
            var team_btl_related_m  = _root.GetTeamBtlDataW(_root.GetSelectExhibitionId());
            if (team_btl_datam == null) {return 0;}

            int e_btl_id                = team_btl_datam.GetExhibitionId();
            var select_team_id          = team_btl_datam.GetSelectTeamId();
            // The rate bonus depends on the team the player selected. It is passed, along with
            // each character's rarity, to GetBonusVal.
            var team_rate_bonus         = team_btl_related_m.GetTeamPointRate(select_team_id);
            var team_rate_bonus_total   = 0;

            {   // ボーナス計算
                if (League2Util.IsTeamBtlId(e_btl_id) == false) {return 0;}

                var node_list = _my_deck_data.GetNodeList();
                // Accumulates the per-character bonus over deck indices 0 to GK_INDEX, only for
                // characters that have team battle special data.
                for(int co=0; co<node_list.Count; co++)
                {
                    if(co > GK_INDEX)   {break;}

                    StdChara.CharaDataEx chara_data = node_list[co].GetCharaDataEx();
                    TeamBtlCharaSpDataM  tbtl_sp    = game_mgr.GetTeamBtlCharaSpDataM(e_btl_id, select_team_id, chara_data);
                    if (tbtl_sp != null) {
                        team_rate_bonus_total += tbtl_sp.GetBonusVal(chara_data._rarity, team_rate_bonus);
                    }
                }
            }

            return team_rate_bonus_total;
        }

        /// <summary>
        /// Releases every asset queued under ASSET_CTRL_KEY, plus the dialogue data loaded by
        /// tmp_captain_coroutine.
        /// </summary>
        public override void DestoryWnd()
        {
            base.DestoryWnd();
            Singleton<GameLib.GameAssetMgr>.GetInstance().ReleaseAsset(ASSET_CTRL_KEY);
            NaviChara.ReleaseAssetSerifData();  // アセットは自動で解放されないので注意
        }

        /// <summary>
        /// Queues loads for both decks and for the enemy captain's icon. It then waits, in order,
        /// for the league character loads and for the whole asset group. Only after that does it
        /// enable the token menu and mark the window as ready.
        /// </summary>
        IEnumerator tmp_startup_loading()
        {
            var game_mgr    = GameLib.GameMgr.GetInstance();
            var asset_mgr   = Singleton<GameLib.GameAssetMgr>.GetInstance();
            {   // ロード開始のリクエスト
                tmp_StartLoadRequest_Chara(_my_deck_data.GetNodeList());
                tmp_StartLoadRequest_Chara(_enemy_deck_data.GetNodeList());
                asset_mgr.StartLoadAsset_CharaIcon(_root, _enemy_user_data.GetCaptainCharaId(), _enemy_user_data.GetCaptainCharaPose(), _enemy_user_data.GetCaptainCharaCostume(), ASSET_CTRL_KEY);  // 相手の隊長のアイコン
            }

            while(game_mgr.IsLoading_CharaLeague() == true)
            {   // 対象キャラの読み込みを待つ
                yield return null;
            }

            {   // 読み込みの完了を待つ
                while(asset_mgr.IsEndLoadAsset(ASSET_CTRL_KEY) == false)
                {
                    yield return null;
                }
            }

            _root.SetActiveMenu_Token(true);  // トークンメニューを有効に
            _is_setup = true;
            yield return null;
        }

        /// <summary>
        /// Returns the cached texture list, or null when the id was never stored. A null result
        /// makes WorkCharaObj skip building its animation.
        /// </summary>
        public List<Texture2D> GetUniformTexList(int uniform_id)
        {
            if (_uniform_tex_list_map.ContainsKey(uniform_id))
            {
                return _uniform_tex_list_map[uniform_id];
            }
            return null;
        }
        /// <summary>
        /// A duplicate id is ignored, and the first list stored stays in the cache.
        /// </summary>
        void SetUniformTexList(int uniform_id, List<Texture2D> uniform_tex_List)
        {
            if (_uniform_tex_list_map.ContainsKey(uniform_id))
            {
                return;
            }
            _uniform_tex_list_map.Add(uniform_id, uniform_tex_List);
        }
        /// <summary>
        /// Loads both uniform textures, which were requested earlier under ASSET_CTRL_KEY. For an
        /// id already cached, the loads still run but their result is discarded by
        /// SetUniformTexList.
        /// </summary>
        void LoadSetUniformTexList(GameLib.GameAssetMgr asset_mgr, int uniform_id)
        {
            List<Texture2D> tex_list = new List<Texture2D>();
            tex_list.Add(asset_mgr.Load2_chara_uniform2<Texture2D>(uniform_id, "uniform_00"));
            tex_list.Add(asset_mgr.Load2_chara_uniform2<Texture2D>(uniform_id, "uniform_01"));
            SetUniformTexList(uniform_id, tex_list);
        }

        // グラフィックデータのロード開始のリクエスト
        void tmp_StartLoadRequest_Chara(List<League2DeckNode> deck_node_list)
        {
            var game_mgr  = GameLib.GameMgr.GetInstance();
            var asset_mgr = Singleton<GameLib.GameAssetMgr>.GetInstance();

            asset_mgr.StartLoadAsset_CharaUniform2(_root, 1, ASSET_CTRL_KEY);
            asset_mgr.StartLoadAsset_CharaUniform2(_root, 2, ASSET_CTRL_KEY);
            for(int co=0; co<deck_node_list.Count; co++)
            {
                League2DeckNode deck_node = deck_node_list[co];
                var chara_data_ex = deck_node.GetCharaDataEx();
                if (chara_data_ex == null) {continue;}

                int chara_id    = chara_data_ex._chara_id;
                int pose        = chara_data_ex._pose;
                int costume     = chara_data_ex._costume;
                int uniform_id  = chara_data_ex.GetUniformId();
                if(uniform_id > 0)
                {
                    asset_mgr.StartLoadAsset_CharaUniform2(_root, uniform_id, ASSET_CTRL_KEY);
                }
                asset_mgr.StartLoadAsset_CharaIcon(_root, chara_id, pose, costume, ASSET_CTRL_KEY);
                game_mgr.StartLoad_CharaLeague(chara_id);
            }
        }
        

        // 必要キャラ全体のセットアップ
        void tmp_Setup_LeagueChara(League2DeckData deck_data)
        {
            List<League2DeckNode> deck_node_list    = deck_data.GetNodeList();
            var             game_mgr        = GameLib.GameMgr.GetInstance();
            var             asset_mgr       = Singleton<GameLib.GameAssetMgr>.GetInstance();
            GameObject      select_parent   = Common.GetFindGameObj_formPath(gameObject, "players/ssp_view");
            League2DeckNode captain         = deck_data.GetCaptainNode();
            // With no captain, or a captain on the bench, the deck is asked to create a random
            // captain before any slot is bound.
            if (captain == null || captain.IsBench())
            {   // 隊長が見つからない場合、強制生成
                captain = deck_data.CreateRandomCaptain();
            }
            LoadSetUniformTexList(asset_mgr, 1);
            LoadSetUniformTexList(asset_mgr, 2);
            for (int co = 0; co < deck_node_list.Count; co++)
            {
                League2DeckNode deck_node = deck_node_list[co];
                var chara_data_ex = deck_node.GetCharaDataEx();
                if (chara_data_ex == null) { continue; }

                int costume = chara_data_ex.GetUniformId(); // ユニフォーム
                if (costume > 0)
                {
                    LoadSetUniformTexList(asset_mgr, costume);
                }
            }
            // The list is cleared first, so a repeated StartWnd does not add duplicate entries.
            _chara_obj_list.Clear();
            for(int co=0; co<deck_node_list.Count; co++)
            {
                League2DeckNode deck_node   = deck_node_list[co];
                if (deck_node.GetCharaDataEx() == null) { continue; }
                string          obj_name    = string.Format("player_one{0}", co+1);
                GameObject      work_obj    = Common.GetFindGameObj_formPath(select_parent, obj_name);
                if(work_obj==null)
                {
                    continue;
                }

                WorkCharaObj work_chara_data = Common.Add_OR_GetComponent<WorkCharaObj>(work_obj);
                work_chara_data.Setup(this, asset_mgr, deck_node);
                // The deck node's captain flag decides which WorkCharaObj becomes
                // _captain_chara_obj.
                if(deck_node.IsCaptain() == true)
                {
                    SetCaptainChara(work_chara_data);   // キャプテン設定
                }
                _chara_obj_list.Add(work_chara_data);
            }
        }

        /// <summary>
        /// Unmarks the previous captain, marks the new one (each redraws through UpdataParam) and
        /// stores it; passing null just clears the captain. The flag is written into the character
        /// data that the deck nodes return.
        /// </summary>
        void SetCaptainChara(WorkCharaObj chara_data)
        {
            if (_captain_chara_obj != null)
            {   // 既存のキャプテンは、キャプテン解除
                _captain_chara_obj.SetCaptain(false, true);
            }
            if (chara_data != null)
            {   // そして、目的のキャラをキャプテン設定
                chara_data.SetCaptain(true, true);
            }

            _captain_chara_obj = chara_data;
        }


        // マイ情報表示
        void tmp_StartWnd_my_info()
        {
            // The player's own name, team and level come from UserData.
            string      owner_name  = UserData.GetOwnerName();
            string      team_name   = UserData.GetTeamName();
            int         owner_lv    = UserData.GetOwnerLv();
            GameObject  parent_obj  = Common.GetFindGameObj_formPath(gameObject, "my_info");

            Common.SetFindTextVal2(parent_obj, "_dytext_owner_name", owner_name, 0);
            Common.SetFindTextVal2(parent_obj, "_dytext_team_name", team_name, 0);
            Common.SetFindTextVal2(parent_obj, "_dytext_ownerlv", owner_lv.ToString(), 0);
        }

        void tmp_StartWnd_btn_team_cheer()
        {
            // The heart cost is read as a string constant and displayed as is. StartCheeringDialog
            // parses the same constant as an int.
            var             need_heart  = GameLib.Def.GetConstData(GameLib.Def.USE_TOKEN_BOOST_TYPE_TEAM);
            GameObject      btn_obj     = Common.GetFindGameObj_formPath(gameObject, "btn_team_cheer");
            Common.SetFindTextVal2(btn_obj, "_dytext_need_hearts", need_heart, 0);

            ButtonAction btn = btn_obj.GetComponent<ButtonAction>();
            btn.SetActionFunction(() =>
            {   // アクション設定
                StartCheeringDialog();
            });
        }

        /// <summary>
        /// 選択等のクリック可否を設定
        /// </summary>
        public void SetEnableClick(bool enable)
        {
            _canceller_mask.SetActive(!enable);
        }

        /// <summary>
        /// 応援ダイアログを立ち上げる
        /// </summary>
        void StartCheeringDialog()
        {
            GameObject canceller = null;
            GameObject dlg_obj = Common.GetFindGameObj_formPath(gameObject, "DialogCheering");
            canceller = Common.GetFindGameObj_formPath(dlg_obj, "Dialog/ButtonClose");

            var own_heart_num   = Singleton<UserItemHolder>.GetInstance().GetItemNum(((int)GameLib.Def.ID_ITEM.HEART).ToString()); // Heart所持数
            // int.Parse throws if the constant is not integer text.
            var need_heart_num  = int.Parse(GameLib.Def.GetConstData(GameLib.Def.USE_TOKEN_BOOST_TYPE_TEAM));  // 応援に必要なHeart消費数
            int heart_before    = own_heart_num;
            int heart_after     = own_heart_num - need_heart_num;
            Common.SetFindTextVal2(dlg_obj, "Dialog/heart/_dytext_heart_before", Common.GetValueCommaStr(heart_before), 0);
            Common.SetFindTextVal2(dlg_obj, "Dialog/heart/_dytext_heart_after", Common.GetValueCommaStr(heart_after), 0);
            Common.SetFindTextVal2(dlg_obj, "Dialog/_case_enough_hearts/btn_reselect/_dytext_need_harts", need_heart_num.ToString(), 0);

            GameObject enough_hearts_obj = Common.GetFindGameObj_formPath(dlg_obj, "Dialog/_case_enough_hearts");
            GameObject lack_hearts_obj   = Common.GetFindGameObj_formPath(dlg_obj, "Dialog/_case_lack_hearts");
            // An after value of exactly 0 still counts as enough hearts.
            if (heart_after >= 0)
            {   // ハートが必要数よりも多い場合
                enough_hearts_obj.SetActive(true);
                lack_hearts_obj.SetActive(false);
                {   // 再チャレンジボタン
                    GameObject sel_btn_obj = Common.GetFindGameObj_formPath(enough_hearts_obj, "btn_reselect");
                    ButtonAction btn = sel_btn_obj.GetComponent<ButtonAction>();
                    btn.SetActionFunction(()=>
                    {   // アクション設定
                        // The token menu is disabled before the animation starts, so it cannot be
                        // used during the cheer.
                        _root.SetActiveMenu_Token(false);   // トークンメニューを無効に
                        StartCoroutine(tmp_cheer_anim_coroutine());
                        dlg_obj.SetActive(false);
                    });
                }
            }
            else
            {
                enough_hearts_obj.SetActive(false);
                lack_hearts_obj.SetActive(true);
            }
            // The close button is rewired on every open and only hides the dialog.
            canceller.GetComponent<ButtonAction>().SetActionFunction(
                () => { dlg_obj.SetActive(false); });
            dlg_obj.SetActive(true);
        }

        /// <summary>
        /// 応援キャラのエフェクトON/OFF
        /// </summary>
        void SetActive_AllCharaCheerEffect(bool enable)
        {
            for(int co=0; co<_chara_obj_list.Count; co++)
            {
                GameObject chara_obj  = _chara_obj_list[co].gameObject;
                GameObject cheer_obj = Common.GetFindGameObj_formPath(chara_obj, "cheer_effect");
                cheer_obj.SetActive(enable);
            }
        }

        /// <summary>
        /// 応援モード状態変化
        /// </summary>
        void SetActiveCheerMode(bool enable)
        {
            // The cheer button and the cheered message are always shown exclusively, one or the
            // other.
            GameObject cheered_msg_obj = Common.GetFindGameObj_formPath(gameObject, "cheered_message");
            GameObject btn_team_cheer   = Common.GetFindGameObj_formPath(gameObject, "btn_team_cheer");
            if (enable)
            {   // 応援モード
                btn_team_cheer.SetActive(false);
                cheered_msg_obj.SetActive(true);
            }
            else
            {
                btn_team_cheer.SetActive(true);
                cheered_msg_obj.SetActive(false);
            }
        }

        /// <summary>
        /// Blocks clicks and shows the cheered state, then plays players_effect from the start. It
        /// waits for one pass of the clip, switches every character to the run animation and hides
        /// their condition icons. It then sets the root cheer flag, waits one second and runs the
        /// captain coroutine to its end.
        /// </summary>
        IEnumerator tmp_cheer_anim_coroutine()
        {
            SetEnableClick(false);

            {   // 応援演出
                GameObject btn_obj = Common.GetFindGameObj_formPath(gameObject, "btn_team_cheer");
                btn_obj.SetActive(false);

                GameObject msg_obj = Common.GetFindGameObj_formPath(gameObject, "cheered_message");
                msg_obj.SetActive(true);

                SetActive_AllCharaCheerEffect(true);

                GameObject anim_obj = Common.GetFindGameObj_formPath(gameObject, "players");
                Animator anim = anim_obj.GetComponent<Animator>();
                anim.enabled = true;
                anim.Play("players_effect", 0, 0f);
                yield return null;  // Animator起動安定化のため、1フレ待ち

                // その全体のアニメーション待ち
                var animInfo = anim.GetCurrentAnimatorStateInfo(0);
                // The state is polled every frame until normalizedTime reaches 1.0. For a looping
                // clip this value keeps rising, so the loop ends after the first cycle.
                while (animInfo.normalizedTime < 1.0f)
                {
                    animInfo = anim.GetCurrentAnimatorStateInfo(0);
                    yield return null;
                }

                // 1キャラのアニメーション待ち
                for(int co=0; co<_chara_obj_list.Count; co++)
                {
                    _chara_obj_list[co].CreateSSPAnim("player_run1");
                    _chara_obj_list[co].SetActiveCondition(false);
                }
                // The root's cheer flag is raised only after the visuals finish; InitWnd clears
                // it.
                _root.SetSelectCheerFlag(true);
                yield return new WaitForSeconds(1.0f);
            }

            {   // みんなで頑張るぞ～！(captainのアニメーションしながら)
                yield return StartCoroutine(tmp_captain_coroutine());
            }
        }

        /// <summary>
        /// Requires a non-null _captain_chara_obj. It shows the indicator, loads the captain's
        /// dialogue data, waits for it, hides the indicator and opens the captain effect.
        /// Submission then waits for the effect's disable callback set in Startup.
        /// </summary>
        IEnumerator tmp_captain_coroutine()
        {
            SetEnableClick(false);
            var game_mgr    = GameLib.GameMgr.GetInstance();
            {   // 隊長の演出
                int captain_chara_id = _captain_chara_obj.GetCharaId();
                if (_captain_effect != null)
                {
                    game_mgr.StartIndicatorPanel(0.5f);
                    List<int> chara_id_for_load = new List<int>();
                    chara_id_for_load.Add(captain_chara_id);
                    NaviChara.LoadSerifData(this, chara_id_for_load, 18, false);
                    {   // ロードの完了を待つ
                        while (NaviChara.IsLoadingSerifData() == true)
                        {
                            yield return null;
                        }
                    }

                    game_mgr.EndIndicatorPanel();
                    _captain_effect.Open(League.LeagueCharaEffect.TYPE.CAPTAIN, captain_chara_id);
                }
                else
                {
                    SetSelectOK();   // 強制OK
                }
            }
        }

        /// <summary>
        /// Runs the root's submission coroutine on this window's object.
        /// </summary>
        public void SetSelectOK()
        {
            StartCoroutine(_root.Coroutine_LeaugeSubmit());
        }

        public override void MoveNextWnd(int param_val = 0, params object[] param_obj_ary)
        {
        }

        /// <summary>
        /// Does not leave the window: it reopens the mode panel, whose return button is what goes
        /// back to team edit.
        /// </summary>
        public override void MovePrevWnd(int param_val = 0, params object[] param_obj_ary)
        {
            _autoManualObj.SetActive(true);
            _isDispAutoManualObj = true;
        }

        /// <summary>
        /// Maps the bool to the play mode enum: true is MANUAL, false is SEMIAUTO.
        /// </summary>
        void SetManualOrAuto(bool isManual)
        {
            if (isManual)
            {
                _root.SetManualOrAuto(LEAGUE_PLAY_MODE.MANUAL);
            }
            else
            {
                _root.SetManualOrAuto(LEAGUE_PLAY_MODE.SEMIAUTO);
            }
        }

        /// <summary>
        /// チーム編成キャラワーク情報
        /// </summary>
        private class WorkCharaObj : MonoBehaviour
        {
            /// <summary>
            /// Back reference used for the uniform cache, the SSP resources and captain selection
            /// on tap.
            /// </summary>
            SubWnd_GameStarting           _parent_wnd;
            /// <summary>
            /// Only one animation instance exists per character, because tmp_CreateSSPAnim deletes
            /// the old one before building a new one.
            /// </summary>
            SSPUnit             _chara_ssp      = new SSPUnit();
            Sprite              _face_sprite;
            List<Texture2D>     _uniform_tex_list;
            GameObject          _captain_obj;
            GameObject          _rental_obj;
            GameObject          _condition_obj;
            League2DeckNode      _deck_chara_node;

            /// <summary>
            /// 初期化
            /// </summary>
            public void Setup(SubWnd_GameStarting parent_wnd, GameLib.GameAssetMgr asset_mgr, League2DeckNode deck_chara_node)
            {
                // Picks the uniform textures in order: the character's own uniform when its id is
                // above 0, otherwise uniform 2 for the keeper slot, otherwise uniform 1. For
                // example, uniform id 0 at deck index 10 uses the list for id 2.
                _parent_wnd                 = parent_wnd;

                _deck_chara_node            = deck_chara_node;
                int chara_id                = GetCharaId();
                int uniform_id              = _deck_chara_node.GetCharaDataEx().GetUniformId();
                if(uniform_id > 0)
                {
                    _uniform_tex_list = _parent_wnd.GetUniformTexList(uniform_id);
                }
                else if(_deck_chara_node.GetDeckIndex() == GK_INDEX)
                {
                    _uniform_tex_list = _parent_wnd.GetUniformTexList(2);
                }
                else
                {
                    _uniform_tex_list = _parent_wnd.GetUniformTexList(1);
                }
                
                // If this face sprite is null, no animation is built for the character.
                _face_sprite                = asset_mgr.Load2_chara_league_face<Sprite>(chara_id, "sd_face_00");
                _captain_obj                = Common.GetFindGameObj_formPath(gameObject, "captain_mark");

                _rental_obj                 = Common.GetFindGameObj_formPath(gameObject, "rentaledMark");

                _condition_obj              = Common.GetFindGameObj_formPath(gameObject, "Condition");
                var condition               = Common.Add_OR_GetComponent<PresetCondition>(_condition_obj);
                condition.SetupFindConditionObj();
                
                {
                    ButtonAction btn = Common.Add_OR_GetComponent<ButtonAction>(gameObject);
                    // Rental characters get a disabled button, so they cannot be tapped into
                    // captaincy, which matches CanCaptain.
                    if (IsRental() == false)
                    {   // レンタルキャラじゃなければ
                        btn._invalid_flg = false;
                        btn.SetActionFunction(() =>
                        {   // アクション設定
                            _parent_wnd.SetCaptainChara(this);
                        });
                    }
                    else
                    {
                        btn._invalid_flg = true;
                    }
                }
                
                // The first draw plays player_jump2 for the captain and player_jump1 for everyone
                // else.
                UpdataParam();
                
            }

            /// <summary>
            /// キャラID返し
            /// </summary>
            public int GetCharaId()
            {
                int chara_id    = _deck_chara_node.GetCharaId();
                return chara_id;
            }

            /// <summary>
            /// The old animation is deleted before the checks, so a missing face or uniform list
            /// leaves the character without any animation.
            /// </summary>
            void tmp_CreateSSPAnim(GameObject parent_obj, GameObject ssp_obj)
            {
                _chara_ssp.Delete();

                if(_face_sprite==null)
                {
                    return;
                }
                if(_uniform_tex_list==null)
                {
                    return;
                }

                // Position is reset to the origin and scale to unit. SetParent with
                // worldPositionStays false then keeps these as local values under the parent
                // object.
                _chara_ssp.LoadFile_fromResourceObj(ssp_obj);
                _chara_ssp._obj.transform.position                  = Vector3.zero;
                _chara_ssp._obj.transform.localScale                = new Vector3(1, 1, 1);
                _chara_ssp._obj_ssp.transform.localScale            = new Vector3(1, 1, 1);

                {   // スーパーシェイプテクスチャーリソース埋め込み
                    string chk_str;
                    {    // ユニフォームの割り当て
                        // Each uniform texture fills the slot named for its index; co=1 fills
                        // "player_uf_00_01". The face texture then fills "player_00_00".
                        for(int co=0; co<_uniform_tex_list.Count; co++)
                        {
                            chk_str = string.Format("player_uf_{0:D2}_{1:D2}", 0, co);
                            _chara_ssp.SetTexture(chk_str, _uniform_tex_list[co]);
                        }
                    }

                    {   // 顔の割り当て
                        chk_str = string.Format("player_{0:D2}_00", 0);
                        _chara_ssp.SetTexture(chk_str, _face_sprite.texture);
                    }

                }
                _chara_ssp.AnimationPlay(0, 0);

                _chara_ssp._obj.transform.SetParent(parent_obj.transform, false);
            }

            /// <summary>
            /// Fetches the named SSP resource from the root and builds the animation under this
            /// character's resize child.
            /// </summary>
            public void CreateSSPAnim(string ssp_obj_name)
            {
                GameObject parent_obj = Common.GetFindGameObj_formPath(gameObject, "resize");

                tmp_CreateSSPAnim(parent_obj, _parent_wnd.GetRootObj().GetCharaSSPObj(ssp_obj_name));

            }

            /// <summary>
            /// 表示の更新
            /// </summary>
            public void UpdataParam()
            {
                _rental_obj.SetActive(IsRental());
                _captain_obj.SetActive(IsCaptain());

                {
                    var condition  = Common.Add_OR_GetComponent<PresetCondition>(_condition_obj);
                    condition.SetCondition(GetCharaDataEx());
                }

                if(IsCaptain()==true)
                {   // キャプテン
                    CreateSSPAnim("player_jump2");
                }
                else
                {
                    CreateSSPAnim("player_jump1");
                }

            }

            public StdChara.CharaDataEx GetCharaDataEx()
            {
                return _deck_chara_node.GetCharaDataEx();
            }

            /// <summary>
            /// キャプテン設定(true=キャプテン)
            /// </summary>
            public void SetCaptain(bool captain, bool is_update=true)
            {
                // Writes 1 or 0 into the character's _captain field and does nothing when the
                // character data is null. Passing is_update false skips the redraw.
                StdChara.CharaDataEx chara_temae_info = GetCharaDataEx();
                if(chara_temae_info==null)
                {   // 不正キャラ
                    return;
                }
                if (captain)
                {
                    chara_temae_info._captain   = 1;
                }
                else
                {
                    chara_temae_info._captain   = 0;
                }
                if (is_update == true)
                {
                    UpdataParam();
                }
            }

            /// <summary>
            /// true=キャプテン
            /// </summary>
            public bool IsCaptain()
            {
                // A rental character is never reported as captain, even if its _captain field is
                // set.
                if (CanCaptain() == false)
                {
                    return false;
                }

                StdChara.CharaDataEx chara_temae_info = GetCharaDataEx();
                if (chara_temae_info == null)
                {
                    return false;
                }
                return (chara_temae_info._captain > 0);
            }

            /// <summary>
            /// true=キャプテンとなれるキャラ
            /// </summary>
            public bool CanCaptain()
            {
                if(_deck_chara_node.IsRental())
                {
                    return false;
                }
                return true;
            }

            /// <summary>
            /// true=レンタルキャラ
            /// </summary>
            public bool IsRental()
            {
                return _deck_chara_node.IsRental();
            }

            /// <summary>
            /// Null-guarded, because the Condition child may not have been found.
            /// </summary>
            public void SetActiveCondition(bool a_active)
            {
                if(_condition_obj != null) {
                    _condition_obj.SetActive(a_active);
                }
            }

        }// private class WorkCharaObj : MonoBehaviour{


        /// <summary>
        /// 参加メンバー情報表示
        ///  - SubWnd_GameStartingを親とする
        /// </summary>
        public class DialogEnemyMember : MonoBehaviour, TeamEditTeam_IconActInterface
        {
            Main_League2Select  _root;
            League2DeckData     _deck;
            /// <summary>
            /// Tracks the highlighted node, so SetSelect can unhighlight it before highlighting the
            /// next one.
            /// </summary>
            TeamEditNode        _select_node; // 現在選択中

            /// <summary>
            /// Wires the close button and sets up the team view with bench members and condition
            /// icons hidden. Icon clicks are routed back here, and the first node is shown. Because
            /// StartWnd calls this each time, the team view is re-initialised with the current
            /// enemy deck.
            /// </summary>
            public void Startup(Main_League2Select root, League2DeckData deck)
            {
                _root    = root;
                _deck    = deck;
                ButtonAction btn = Common.GetFindGameObj_formPath(gameObject, "Dialog/ButtonClose").GetComponent<ButtonAction>();
                btn.SetActionFunction( ()=>
                           { gameObject.SetActive(false); }
                        );

                {
                    GameObject team_frame = Common.GetFindGameObj_formPath(gameObject, "Dialog/left");
                    TeamEditTeam team_edit = Common.Add_OR_GetComponent<TeamEditTeam>(team_frame);
                    team_edit.Startup(0, null, false);
                    team_edit.SetEnableBenchMember(false);
                    team_edit.SetEnableIconCondition(false);
                    team_edit.SetIconAction(this);
                    team_edit.StartWnd(_deck);

                    // 最初のキャラ情報
                    List<TeamEditNode> node_list = team_edit.GetTeamEditNodeList();
                    // With no nodes, the right-hand info panel is left as it was.
                    if(node_list.Count > 0)
                    {
                        SetSelect(node_list[0]);
                    }
                }

            }

            /// <summary>
            /// Fills the skills and clothing, name, status and icon panels from the same character
            /// data.
            /// </summary>
            private void SetCharaInfo(StdChara.CharaDataEx chara_data_ex)
            {
                {
                    GameObject obj                  = Common.GetFindGameObj_formPath(gameObject, "Dialog/right/Player/SkillListAndCloth");
                    PresetSkillListAndCloth script  = Common.Add_OR_GetComponent<PresetSkillListAndCloth>(obj);
                    script.SetParam(chara_data_ex);
                }
                {
                    GameObject obj                  = Common.GetFindGameObj_formPath(gameObject, "Dialog/right/Player/base_info/chara_name_set");
                    PresetName script               = Common.Add_OR_GetComponent<PresetName>(obj);
                    script.SetParam(chara_data_ex);
                }
                {
                    GameObject obj                  = Common.GetFindGameObj_formPath(gameObject, "Dialog/right/Player/base_info/status");
                    PresetParam script              = Common.Add_OR_GetComponent<PresetParam>(obj);
                    script.SetParam(chara_data_ex);
                }
                {
                    GameObject obj                  = Common.GetFindGameObj_formPath(gameObject, "Dialog/right/Player/base_info/Icon");
                    ObjectIcon script               = Common.Add_OR_GetComponent<ObjectIcon>(obj);
                    script.SetIcon(chara_data_ex, ObjectIcon.SIZE.SIZE_96, ObjectIcon.FRAME.NOT_TOUCH, true);
                }
            }

            /// <summary>
            /// Requires a non-null node. The previous highlight is cleared before the new node is
            /// highlighted and its data shown.
            /// </summary>
            public void SetSelect(TeamEditNode edit_node)
            {
                if (_select_node != null) {
                    _select_node.SetSelect(false);
                }
                edit_node.SetSelect(true);
                _select_node = edit_node;
                SetCharaInfo(_select_node.GetDeckNode().GetCharaDataEx());
            }

            //////////////////////////////////////////////////////
            // TeamEditTeam_IconActInterface
            public void OnClick(ButtonAction btn_act, TeamEditNode edit_node)
            {
                // A click selects the tapped node. A press (OnClickPressed) does nothing.
                SetSelect(edit_node);
            }
            public void OnClickPressed(ButtonAction btn_act, TeamEditNode edit_node)
            {
            }
        }//public class DialogEnemyMember : MonoBehaviour
    }

}
