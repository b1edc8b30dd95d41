/*
 * Drives the title screen: it loads a display prefab from a downloaded asset bundle, wires its
 * buttons to web pages, dialogs and login, and handles account takeover replies. Init starts the
 * asynchronous bundle load, and the scene framework is expected to wait on IsStartSceneOK until
 * the load coroutine sets _is_load_end_asset. StartScene then builds the display through
 * InitDisplayObj and attaches actions to whichever buttons were found. A button taken from the
 * bundle prefab without a ButtonAction gets one whose fields are copied by reflection from a
 * default prefab, and that default prefab is destroyed once a bundle object is in use.
 * DestoryScene deactivates the display and unloads the bundle with its loaded assets, while
 * TitleTapjoyDelegate routes Tapjoy content dismissal back to EndTapjoyContents.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Reflection;

namespace Title {
    public class TitleManager2 : CommonManager {
        /// <summary>
        /// Starts with empty takeover credentials and _isDispJDE set to true; while that flag stays
        /// true, ShowFoxBanner and HideFoxBanner return immediately.
        /// </summary>
        public TitleManager2()
            : base() {
            _asset_mgr = new GameLib.GameAssetMgr();
            _isDispJDE = true;
            _input_id = string.Empty;
            _input_pass = string.Empty;
        }
        /// <summary>
        /// Sets the GUI reference size to 1138x640 and loads the font, then starts the bundle load;
        /// StartScene must wait for IsStartSceneOK because InitDisplayObj reads
        /// _title_display_obj_base, which the load coroutine fills.
        /// </summary>
        public override void Init() {
            FadeManager.Instance.ResetBack();
            GUIScaler.Instance.Init(1138, 640, false);
            _font = Resources.Load("FOT-NEWRODINPRON-DB") as Font;
            LoadAssetDisplayObj();
        }

        public override void InitScene() {
        }

		/// <summary>
		/// Becomes true once LoadAssetDisplayObjCoroutine finishes, whether or not a bundle or a
		/// matching object was found, so a failed load still lets the scene start with the default
		/// display.
		/// </summary>
		public override bool IsStartSceneOK() {
			return IsLoadedAssetDisplayObj();
		}

		/// <summary>
		/// InitDisplayObj has to run first because it assigns every button and text field tested
		/// below; any field it leaves null simply gets no action.
		/// </summary>
		public override void StartScene()
        {
            InitDisplayObj();

            if (_copyright != null)
            {
                _copyright.SetText("(C)2015-2017 Sample Studio Inc./Sample Rights Inc. All Rights reserved.\n(C) 2017 Sample Publisher Co., Ltd. ALL Rights Reserved.");
            }
            if (_version != null)
            {
				_version.SetText("Ver " + Common.GetBinVersion().ToString() + Common.BinType.ToString());
            }

            // Registers the title placement and gives Tapjoy a delegate that points back at this
            // manager, so dismissing placement content calls EndTapjoyContents.
            AdvertiseTapjoy tapjoy = AdvertiseTapjoy.GetInstance();
            AdvertiseTapjoy.GetInstance().CreatePlacement(AdvertiseTapjoy.PLACEMENT_TYPE.TITLE);
            TitleTapjoyDelegate event_delegate = new TitleTapjoyDelegate();
            event_delegate.Init(this);
            tapjoy.SetSceneDelegate(event_delegate);

			// Relative form path shared by the request, defect report and other contact buttons
			// below; GetWebPageServerURL turns it into a full server URL.
			string contact_url = "web/contact/contact_input.php";
			if (_start != null) {
				// Destroys any light setting dialog still alive before leaving the title, then
				// PushGameStart decides between the consent window and the downloading scene.
				_start.SetActionFunction(() => {
                    if (LightSettingManager.Instance != null)
                    {
                        UnityEngine.Object.Destroy(LightSettingManager.Instance.gameObject);
                    }
					_start.OnMouseExit();
					PushGameStart ();
				});
			}

			string param;
			// The info page URL, the info button action and the light setting button are all
			// configured only when the info button was found in the display.
			if (_info_obj != null)
			{
				// Builds a query such as "?platformType=2&app_time=<14 digits>&scene=title", where
				// app_time is the current time formatted as yyyyMMddHHmmss.
				param = "?platformType=" + (int)Common.GetPlatformType();
				param += "&app_time=" + TimeManager.GetNowDateTime().ToString("yyyyMMddHHmmss");
				param += "&scene=title";
				var help_action_ = _info_obj.GetComponent<help.HelpButtonAction>();
				if (help_action_ != null) {
					help_action_.SetHelpUrl("web/html/information/information_top.php" + param);
				}
				var button_action = _info_obj.GetComponent<ButtonAction>();
				if (button_action != null)
				{
					button_action.SetActionFunction(()=>{
						HideFoxBanner();
						// Runs on the system MonoBehaviour so that ExeOpenInfomation can first
						// wait for domain resolution before the help page opens.
						GameLib.GameMgr.GetInstance().GetSystemMonobehaviour().StartCoroutine(ExeOpenInfomation());
					});
				}
                if (_toLightSetting != null)
                {
                    _toLightSetting.SetActionFunction(() =>
                    {
                        HideFoxBanner();
                        _toLightSetting.ResetState();

                        // The dialog prefab is instantiated only when no instance exists yet, and
                        // Init is called right after, so LightSettingManager.Instance must already
                        // be set once Instantiate returns.
                        if(LightSettingManager.Instance == null)
                        {
                            UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Other/DialogLightSetting"));
                        }
                        LightSettingManager.Instance.Init(false);
                    });
                }
			}
			if (_to_youbou != null) {
				_to_youbou.SetActionFunction(() => {
					_to_youbou.OnMouseExit();

					// Each AddURLGetQuery call appends one key=value pair: c_type=3 selects the
					// form kind, followed by the user id, the URL-escaped platform number and the
					// binary version, and the result opens in the external browser.
					string user_id = UserData.GetUserId().ToString();
					string platform_type = ((int)Common.GetPlatformType()).ToString();

					string url;
					url = Common.GetWebPageServerURL(contact_url);
					url = Common.AddURLGetQuery(url, "c_type=3");
					url = Common.AddURLGetQuery(url, "id=" + user_id);
					url = Common.AddURLGetQuery(url, "platform=" + WWW.EscapeURL(platform_type));
					url = Common.AddURLGetQuery(url, "version=" + Common.GetBinVersion());

					Application.OpenURL(url);
				});
			}
			if (_to_contact != null) {
				// Opens a fixed support FAQ form page in the external browser.
				_to_contact.SetActionFunction(() =>
				{
					_to_contact.OnMouseExit();

					string user_id = UserData.GetUserId().ToString();
					string platform_type = ((int)Common.GetPlatformType()).ToString();

					string url;
					url = Common.GetWebPageServerURL(contact_url);
					url = Common.AddURLGetQuery(url, "c_type=0");
					url = Common.AddURLGetQuery(url, "id=" + user_id);
					url = Common.AddURLGetQuery(url, "platform=" + WWW.EscapeURL(platform_type));
					url = Common.AddURLGetQuery(url, "version=" + Common.GetBinVersion());

                    Application.OpenURL("http://www.support-portal.example/?pg=faq_form");

                });
			}
			if (_to_defect_report != null) {
				// Opens the same contact form as the request button, but with c_type=1.
				_to_defect_report.SetActionFunction(() => {
					if (_to_contact != null) {
						_to_contact.OnMouseExit();
					}

					string user_id = UserData.GetUserId().ToString();
					string platform_type = ((int)Common.GetPlatformType()).ToString();

					string url;
					url = Common.GetWebPageServerURL(contact_url);
					url = Common.AddURLGetQuery(url, "c_type=1");
					url = Common.AddURLGetQuery(url, "id=" + user_id);
					url = Common.AddURLGetQuery(url, "platform=" + WWW.EscapeURL(platform_type));
					url = Common.AddURLGetQuery(url, "version=" + Common.GetBinVersion());

					Application.OpenURL(url);
				});
			}
			if (_to_takeover != null) {
				// _isLoginCatch makes sure only one login watcher coroutine is started per
				// manager, while the login menu opens on every press; when the login manager
				// reports _isStart, the watcher continues into game start.
				_to_takeover.SetActionFunction(() => {
					if (_to_takeover != null) {
						_to_takeover.OnMouseExit();
					}
                    if (!_isLoginCatch) StartCoroutine(login());
                    StartCoroutine(_loginManager.OpenLoginMenuWindow());
				});
			}
			if (_v_logo != null) {
				// Opens a fixed external page in the browser.
				_v_logo.SetActionFunction(() => {
					_v_logo.OnMouseExit();

					string user_id = UserData.GetUserId().ToString();
					string platform_type = ((int)Common.GetPlatformType()).ToString();

					string url;
					url = Common.GetWebPageServerURL(contact_url);
					url = Common.AddURLGetQuery(url, "c_type=0");
					url = Common.AddURLGetQuery(url, "id=" + user_id);
					url = Common.AddURLGetQuery(url, "platform=" + WWW.EscapeURL(platform_type));
					url = Common.AddURLGetQuery(url, "version=" + Common.GetBinVersion());

					Application.OpenURL("https://www.facebook.com/example.page");
				});
			}
			if (_btnCallDeleteCacheDialog != null)
			{
				// Shows and resets the cache delete confirmation, and registers DeleteCache to run
				// when the player confirms.
				_btnCallDeleteCacheDialog.SetActionFunction( () => {
					_windowEndCacheDelete.gameObject.SetActive(true);
					((ConfirmEndCacheDel)_windowEndCacheDelete).Setup();

					((ConfirmEndCacheDel)_windowEndCacheDelete).SetOKFunc(DeleteCache);
				});
			}

			// infoボタンのnew表示のオンオフ
			var userInfo = Singleton<UserInfo>.GetInstance();
			// The "new" badge shows while InformationNum is above zero; closing the help page
			// hides it, zeroes the count, stores the current time as last seen and saves today's
			// date as yyyyMMdd for the boot time.
			if(_info_obj != null)
			{
				var newIcon = Common.GetFindGameObj(_info_obj, "icon_new");
				// Any positive unread count turns the badge on; zero or a negative count turns it
				// off.
				if(0 < userInfo.InformationNum)
				{
					newIcon.SetActive(true);
				}
				else
				{
					newIcon.SetActive(false);
				}

				var help_action_ = _info_obj.GetComponent<help.HelpButtonAction>();
				if (help_action_ != null) {
					help_action_.SetCloseFunc(() => {
						newIcon.SetActive(false);
						var nowTime = TimeManager.GetNowDateTime();
						Singleton<UserInfo>.GetInstance().LastSawInformationTime = nowTime;
						Singleton<UserInfo>.GetInstance().InformationNum = 0;
						UserData.setViewInfoDatetime(nowTime);
						string today_time = TimeManager.GetNowTime("yyyyMMdd");
						UserData.setBootTime(today_time);
					});
				}
			}

			// Shown last, after all buttons have their actions.
			ShowFoxBanner();
		}

		/// <summary>
		/// The display and bundle are released before the _isDispJDE check, so they are freed even
		/// when the banner step is skipped.
		/// </summary>
		public override void DestoryScene() {
			ReleaseDisplayObj();
			if (_isDispJDE) {
				return;
			}

			HideFoxBanner ();
		}

		/// <summary>
		/// Converts the banner placeholder's world bounds into screen fractions for
		/// FoxAdBanner.SetRect, treating position minus and plus half of localScale as the two
		/// corners.
		/// </summary>
		void ShowFoxBanner() {
			if (_isDispJDE) {
				return;
			}

			string placementId = "YOUR_FOX_PLACEMENT_ID"; //Foxの管理画面で取得できるPlacementIDの値が入る

			_fox_banner_obj.SetActive (false);

			Vector3 pos_, scale_;
			Vector3 left_top_pos_, right_bottom_pos_;
			Vector3 left_top_screen_, right_bottom_screen_;
			pos_ = _fox_banner_obj.transform.position;
			scale_ = _fox_banner_obj.transform.localScale;
			left_top_pos_ = pos_ - (scale_ / 2f);
			right_bottom_pos_ = pos_ + (scale_ / 2f);
			left_top_screen_ = Camera.main.WorldToScreenPoint (left_top_pos_);
			right_bottom_screen_ = Camera.main.WorldToScreenPoint (right_bottom_pos_);


			// Worked example on a 1000x500 screen with corners at screen (100,50) and (400,80):
			// left_ = 0.1, w_ = 0.3, h_ = (500-80)/500 = 0.84 and bar_height_ = 30/500 = 0.06,
			// since screen y counts up from the bottom.
			float top_ = (Screen.height - right_bottom_screen_.y) / Screen.height;
			float left_ = left_top_screen_.x / Screen.width;
			float w_ = (right_bottom_screen_.x - left_top_screen_.x) / Screen.width;
			float h_ = (Screen.height - right_bottom_screen_.y) / Screen.height;
			float bar_height_ = (right_bottom_screen_.y - left_top_screen_.y) / Screen.height;

			FoxAdBanner.SetPlacementId(placementId);
			// Arguments are passed in the order left, vertical offset from the top, width and
			// height, all as fractions of the screen.
			FoxAdBanner.SetRect(left_, h_, w_, bar_height_);
			FoxAdBanner.ShowBanner();
		}

		void HideFoxBanner() {
			if (_isDispJDE) {
				return;
			}

			FoxAdBanner.HideBanner();
		}

		/// <summary>
		/// Only logs that the event was received.
		/// </summary>
		public void HandleDahliaBannerAdSuccess(object sender, System.EventArgs args)
		{
			print("HandleDahliaBannerAdSuccess event received.");

		}

		/// <summary>
		/// Only logs that the event was received.
		/// </summary>
		public void HandleDahliaBannerAdFailed(object sender, System.EventArgs args)
		{
			print("HandleDahliaBannerAdFailed event received.");
		}

		/// <summary>
		/// Second scene step; plays voice 0 on channel 0 once the title is up.
		/// </summary>
		public override void StartScene_Step2()
		{
			AudioManager.PlayVoice (0, 0);
        }

        /// <summary>
        /// Runs the dialog action once per raised flag; the flag is cleared right afterwards so the
        /// action does not repeat on the next update.
        /// </summary>
        public void TitleUpdate(bool a_start_chk)
        {
            if ( StdTitle.getAppDialogFncFlg() )
            {
                this.fnc_DialogAction();
                StdTitle.setAppDialogFncFlg( false );
            }
        }
        public override void UpdateTapJoy()
        {
            AdvertiseTapjoy.GetInstance().ShowContents();
        }

        /// <summary>
        /// Success callback of the takeover check: the presence of the "get_take_over_user_data"
        /// key decides success or failure, and both paths end the fade request and clear the stored
        /// credentials.
        /// </summary>
        public void TakeOverSearchSuccessAction( HttpRequest2 a_http )
        {
			FadeManager.Instance.SetRequestEnd();

            Dictionary<string,object> getDataList = a_http.GetReturnData();

			if ( getDataList.ContainsKey( "get_take_over_user_data" ) )
			{
				// Replaces local user data with the server's copy, and the consent flag set below
				// lets PushGameStart go straight to the downloading scene.
				UserData.SetUserData_fromMetaData(getDataList["get_take_over_user_data"]);
				_input_pass = string.Empty;
				_input_id = string.Empty;
				_take_input = false;
				_takeover_input.SetActive(false);
				_takeover_input_success_serihu.SetText("引き継ぎが完了しました｡");
				//引き継ぎ成功
				_takeover_input_success.SetActive(true);
                // 医療同意書チェック : 引き継ぎ時、同意済として処理をスルーする
                UserData.SetReadConstitutionFlag( true );
			}
			else
			{
				//引き継ぎ失敗
				_take_input = false;
				_takeover_input.SetActive(false);
				_input_pass = string.Empty;
				_input_id = string.Empty;
				// Failure (key absent) shows the wrong ID or password panel and leaves _take_input
				// false.
				_takeover_error_serihu.SetText("引き継ぎIDもしくは\r\nパスワードが違います｡\r\nもう一度入力してください｡");
				_takeover_input_error.SetActive(true);
			}
		}

        // クライアントとサーバー間の異常があったか
        // 今後の事を想定して引数を受け取っているが未使用
        public void TakeOverSearchErrorAction( HttpRequest2 a_http )
        {
			// Unlike the reply callback, this cancels the fade request instead of ending it and
			// sets _take_input to true, then shows the same wrong-credentials message.
			FadeManager.Instance.SetRequestCancel();

            _take_input = true;
            _takeover_input.SetActive(false);
            _input_pass = string.Empty;
            _input_id = string.Empty;
            _takeover_error_serihu.SetText("引き継ぎIDもしくは\r\nパスワードが違います｡\r\nもう一度入力してください｡");
            _takeover_input_error.SetActive(true);
        }

        /// <summary>
        /// When either domain is still unknown, waits for the domain coroutine on the system
        /// MonoBehaviour before passing the ID, password and key to StdTitle.chkTakeOver.
        /// </summary>
        IEnumerator ExeTakeover( string a_set_id, string a_set_pass ,string a_takeover_key)
        {
            if ( Common.web_domain == null || Common.asset_domain == null )
            {
            	yield return GameLib.GameMgr.GetInstance().GetSystemMonobehaviour().StartCoroutine( GameLib.GameMgr.GetInstance().GetDomainCoroutine() );
            }

            StdTitle.chkTakeOver( a_set_id, a_set_pass ,a_takeover_key);
		}

		/// <summary>
		/// Same domain wait as ExeTakeover; the help page cannot open before the domains are known.
		/// </summary>
		IEnumerator ExeOpenInfomation()
		{
			if ( Common.web_domain == null || Common.asset_domain == null )
			{
				yield return GameLib.GameMgr.GetInstance().GetSystemMonobehaviour().StartCoroutine( GameLib.GameMgr.GetInstance().GetDomainCoroutine() );
			}

			_info_obj.GetComponent<help.HelpButtonAction>().ActionScene();
		}

		/// <summary>
		/// Hides the banner, then shows the consent window if the consent flag is not set;
		/// otherwise it fades into the "downloading" scene with the values 0.2 and -0.2.
		/// </summary>
		void PushGameStart(bool takeover = false) {
			HideFoxBanner ();

			if (!UserData.GetReadConstitutionFlag ()) {
				var confirmConstitution = _windowConstitution.GetComponent<ConfirmConstitution> ();
				confirmConstitution.Init ();
				_windowConstitution.On ();
			} else {
				FadeManager.Instance.LoadLevel ("downloading", 0.2f, -0.2f);
			}
		}

		public void EndTapjoyContents () {
			StartCoroutine(updateItemWhenEndTapjoy());
		}

		/// <summary>
		/// Sends a request to a no-op endpoint with token checking and item updating turned on, so
		/// item data is refreshed after Tapjoy content closes.
		/// </summary>
		IEnumerator updateItemWhenEndTapjoy () {
			bool isEnd = false;

			HttpRequest2 http = new HttpRequest2 ();
			http.Startup ();
			http.Url = Common.RequestDomain + "web/common/do_nothing.php";
			http.ChkTokenFlg = true;
			http.IsItemUpdateFlag = true;
			// The first callback does nothing; only the second one sets isEnd, and the loop below
			// yields one frame at a time until that happens.
			http.SetCallBack (_HttpRequest2 => {
			}, _HttpRequest2 => {
				isEnd = true;
			});
			http.ConnectionWithRequest ();

			yield return 0;
			while ( isEnd == false ) {
				yield return 0;
			}
		}

        void fnc_DialogAction()
        {
            int a_view_type = StdTitle.getAppDialogViewType();

            switch ( a_view_type )
            {
            }
        }

        /// <summary>
        /// Setup is called again to reset the dialog before deletion starts in a coroutine.
        /// </summary>
        void DeleteCache()
        {
			((ConfirmEndCacheDel)_windowEndCacheDelete).Setup ();

			StartCoroutine( DeleteCacheCoroutine() );
		}

		/// <summary>
		/// Starts the cache deletion, checks each frame until GameMgr reports it finished, then
		/// lets the dialog show its after-deletion state.
		/// </summary>
		IEnumerator DeleteCacheCoroutine()
		{
			var gameMgr = GameLib.GameMgr.GetInstance ();
			gameMgr.exeDeleteCache ();

			while( gameMgr.IsEndDeleteCache() == false )
			{
				yield return 0;
			}

			((ConfirmEndCacheDel)_windowEndCacheDelete).AfterChacheDel ();
		}

		/// <summary>
		/// Checks once per frame until _loginManager._isStart is true, then starts the game through
		/// PushGameStart.
		/// </summary>
		IEnumerator login()
		{
		    _isLoginCatch = true;
			while (true)
			{
                if(_loginManager._isStart) break;
				yield return null;
			}
            PushGameStart(true);
            yield return null;
        }
        public void OnDestroy()
        {
            if (_isLoginCatch) StopCoroutine(login()); 
        }

        /// <summary>
        /// The resource path is chosen by GameMgr from the current local time; the flag is cleared
        /// before the coroutine starts so IsStartSceneOK stays false during the load.
        /// </summary>
        private void LoadAssetDisplayObj()
        {
            string resorce_path = string.Empty;
            resorce_path = GameLib.GameMgr.GetInstance().GetNowTitleDisplayName( DateTime.Now );
            _is_load_end_asset = false;
        	StartCoroutine( LoadAssetDisplayObjCoroutine( resorce_path ) );
        }

		private bool IsLoadedAssetDisplayObj()
		{
			return _is_load_end_asset;
		}

		public IEnumerator LoadAssetDisplayObjCoroutine( string resource_path )
		{
			// アセットファイルを取得する
			bool is_download = SingletonMonoBehaviour2<GameLib.InstallMgr>.GetInstance().IsDownloadFile(resource_path);
			if (is_download)
			{
				string asset_path = Common.GetLocalInstallFilePath(resource_path);
				string asset_name = resource_path;
				asset_path += ".dat";
				string url = string.Empty;
				url = "file://" + asset_path;

				WWW www = new WWW( url );
				while( www.isDone == false )
				{
					yield return 0;
				}
				// A load error is only logged, and _assetBundle keeps whatever value it had
				// before.
				if ( string.IsNullOrEmpty( www.error ) == false )
				{
					Debug.LogError( www.error );
				}
				else
				{
					_assetBundle = www.assetBundle;
				}

				if (_assetBundle != null)
				{
					System.Type typeGameObject = typeof(GameObject);
					try
					{
						if (_assetBundle != null)
						{
							string asset_local_path = string.Empty;
							// The GameObject must be named after the last segment of the path, so
							// "title/spring" looks for "spring"; a path without '/' leaves the
							// name empty, so only an object with an empty name can match.
							string[] path_parts = resource_path.Split('/');
							if (path_parts.Length < 2)
							{
							}
							else
							{
								asset_local_path = path_parts[path_parts.Length-1];
							}

							UnityEngine.Object[] allDatas = _assetBundle.LoadAllAssets(typeof(UnityEngine.Object));

							UnityEngine.Object[] allGameObjectDatas = _assetBundle.LoadAllAssets(typeGameObject);
							for (int i = 0; i < allGameObjectDatas.Length; i++)
							{
								//GameObjectデータが対象
								if (allGameObjectDatas[i].name != asset_local_path)
								{
									continue;
								}
								// The first object with the matching name that is a GameObject
								// becomes the display base; if none matches, the base stays null
								// and the default display is used.
								if (allGameObjectDatas[i].GetType().IsSubclassOf(typeGameObject) || allGameObjectDatas[i].GetType() == typeGameObject)
								{
									// アセット用のオブジェクトを見つけたので返す
									_title_display_obj_base = (GameObject)allGameObjectDatas[i];
									break;
								}
							}
						}
					}
					catch
					{
					}
				}
			}

			// Set on every path, including a missing file, a load error and a swallowed exception,
			// so scene start never waits forever on a failed load.
			_is_load_end_asset = true;
			yield break;
		}

		/// <summary>
		/// Unload(true) also destroys objects loaded from the bundle, including
		/// _title_display_obj_base, so the display cannot be rebuilt from it afterwards.
		/// </summary>
		private void ReleaseDisplayObj()
		{
			if (_title_display_obj != null)
			{
				_title_display_obj.SetActive(false);
			}
			if (_assetBundle != null)
			{
				_assetBundle.Unload(true);
			}
		}

        /// <summary>
        /// Uses an instance of the bundle prefab if one was loaded, otherwise the default prefab
        /// itself, then replaces the info placeholder, binds the buttons and text fields, and
        /// applies the font.
        /// </summary>
        private void InitDisplayObj()
        {
            // The default prefab is always instantiated because it supplies the ButtonAction,
            // TextUnit and Renderer values copied into the bundle display's objects.
            var default_display_obj_parent = DefaultDisplayObjParent();
            if ( _title_display_obj_base != null )
            {
                // アセットバンドルから情報を引っ張ってきたのでその情報をもとにディスプレイ用の親オブジェクトを作成する
                _title_display_obj = GameObject.Instantiate(_title_display_obj_base);
            }
            else
            {
                // 何も見つからないので基本のディスプレイ用の親オブジェクトを使う
                _title_display_obj = default_display_obj_parent;
            }

            // The info placeholder is replaced by the info button prefab spawned at the
            // placeholder's position and rotation under the same parent, with its collider and
            // sprite settings copied over before the placeholder is destroyed.
            var btn_info_gam_obj_path = "btn_infomation";//情報ボタンの位置情報の元は画像のままなのが共通の取得方法をする
            var btn_info_ga_m_obj = Common.GetFindGameObj_formPath(_title_display_obj, btn_info_gam_obj_path);
            if ( btn_info_ga_m_obj != null )
            {
                GameObject btn_info_base = Resources.Load<GameObject>( "Prefabs/Title/btn_infomation" );
                GameObject btn_info = GameObject.Instantiate( btn_info_base, btn_info_ga_m_obj.transform.position, btn_info_ga_m_obj.transform.rotation ) as GameObject;
                // Assigning transform.parent keeps the world position the instance was spawned at.
                btn_info.transform.parent  = btn_info_ga_m_obj.transform.parent;

                BoxCollider2D btn_info_col = btn_info.AddComponent<BoxCollider2D>();
                BoxCollider2D col = btn_info_ga_m_obj.GetComponent<BoxCollider2D>();
                if ( col != null )
                {
                    btn_info_col.offset = col.offset;
                    btn_info_col.size = col.size;
                }

                SpriteRenderer btn_info_spriterender = btn_info.AddComponent<SpriteRenderer>();
                SpriteRenderer spriterender = btn_info_ga_m_obj.GetComponent<SpriteRenderer>();
                if ( spriterender != null )
                {
                    btn_info_spriterender.sprite = spriterender.sprite;
                    btn_info_spriterender.color = spriterender.color;
                    btn_info_spriterender.material = spriterender.material;
                    btn_info_spriterender.sortingLayerID = spriterender.sortingLayerID;
                    btn_info_spriterender.sortingOrder = spriterender.sortingOrder;
                }

                _info_obj = btn_info;

                GameObject.Destroy(btn_info_ga_m_obj);
            }

            // Each call returns the object's own ButtonAction if it has one, or a new one filled
            // from the same-named default object; it returns null when the name is missing from
            // either object.
            _btnCallDeleteCacheDialog = SetButtonActionToDisplayObjBtn( _title_display_obj, default_display_obj_parent, "btn_cash_clear" );
			_toLightSetting = SetButtonActionToDisplayObjBtn(_title_display_obj, default_display_obj_parent, "btn_keiryou");
			_to_youbou = SetButtonActionToDisplayObjBtn( _title_display_obj, default_display_obj_parent, "btn_goiken" );
			_to_contact = SetButtonActionToDisplayObjBtn(_title_display_obj, default_display_obj_parent, "btn_toiawase" );
            _to_defect_report = SetButtonActionToDisplayObjBtn(_title_display_obj, default_display_obj_parent, "btn_huguai");
			_to_takeover = SetButtonActionToDisplayObjBtn( _title_display_obj, default_display_obj_parent, "btn_hikitugi" );
			_start = SetButtonActionToDisplayObjBtn(_title_display_obj, default_display_obj_parent, "Touch to Start");
			_v_logo = SetButtonActionToDisplayObjBtn( _title_display_obj, default_display_obj_parent, "title_vlogo" );

            // バージョン情報のTextUnit等をコピーしておく
            // コピーは初回のみ
            var version_ = Common.GetFindGameObj_formPath(_title_display_obj, "version");
            // A TextUnit is added and filled from the default object only when the found version
            // object has none, and its Renderer fields are copied from the default as well.
            if (version_ != null)
            {
                _version = version_.GetComponent<TextUnit>();
                if (_version == null)
                {
                    _version = version_.AddComponent<TextUnit>();

                    var default_version_ = Common.GetFindGameObj_formPath(default_display_obj_parent, "version");
                    if (default_version_ != null)
                    {
                        var default_text_unit = default_version_.GetComponent<TextUnit>();
                        _version = this.CopyClassFields<TextUnit>(default_text_unit, _version);
                        var default_renderer = default_version_.GetComponent<Renderer>();
                        var renderer = version_.GetComponent<Renderer>();
                        renderer = this.CopyClassFields<Renderer>(default_renderer, renderer);
                    }
                }
            }
            // コピーライト情報のTextUnit等をコピーしておく
            // コピーは初回のみ
            var copyright_ = Common.GetFindGameObj_formPath(_title_display_obj, "copyright");
            if (copyright_ != null)
            {
                _copyright = copyright_.GetComponent<TextUnit>();
                if (_copyright == null)
                {
                    _copyright = copyright_.AddComponent<TextUnit>();

                    var default_copyright = Common.GetFindGameObj_formPath(default_display_obj_parent, "copyright");
                    if (default_copyright != null)
                    {
                        var default_text_unit = default_copyright.GetComponent<TextUnit>();
                        _copyright = this.CopyClassFields<TextUnit>(default_text_unit, _copyright);
                        var default_renderer = default_copyright.GetComponent<Renderer>();
                        var renderer = copyright_.GetComponent<Renderer>();
                        renderer = this.CopyClassFields<Renderer>(default_renderer, renderer);
                    }
                }
            }

            // フォントシェーダーの更新
            // Resourcesの中にあるフォントデータを使ってフォントシェーダーを更新するのでシェーダーのデフォルトなどは不要に思われるかも知れないが、
            // tmpページで記述するのにFontとして割り当てる事があるそのため必要になる
            Font orgFont = Resources.Load<Font>("FOT-NEWRODINPRON-DB");
            // Replaces the shader on the resource font's material, then gives every TextMesh under
            // the display both that font and its material.
            orgFont.material.shader = Shader.Find("Custom/MyTextShader");
            var text_mesh_arr = _title_display_obj.GetComponentsInChildren<TextMesh>();
            foreach( var text_mesh in text_mesh_arr )
            {
                var mrender = text_mesh.gameObject.GetComponent<MeshRenderer>();
                mrender.material = orgFont.material;
                text_mesh.font = orgFont;
            }

            // The default prefab is destroyed only when the bundle object is in use; otherwise it
            // is the display itself.
            if( _title_display_obj_base != null)
            {
                GameObject.Destroy(default_display_obj_parent);
            }
        }
        /// <summary>
        /// ディスプレイ用のオブジェクトを見つけられなかった場合に作るオブジェクト
        /// </summary>
        /// <returns></returns>
        private GameObject DefaultDisplayObjParent()
        {
            GameObject default_display_objparent = GameObject.Instantiate(Resources.Load<GameObject>( "Prefabs/Title/DefaultDisplayObj" ) );

            return default_display_objparent;
        }

        /// <summary>
        /// Uses reflection to copy every public and non-public instance field visible on T from
        /// base_data to ret_data, sharing any reference values; if either argument is null,
        /// ret_data comes back unchanged.
        /// </summary>
        private T CopyClassFields<T>(T base_data, T ret_data)
        {
            if (base_data == null || ret_data == null) { return ret_data; }

            Type t = typeof(T);
            FieldInfo[] fields = t.GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            foreach (FieldInfo property in fields)
            {
                var val = property.GetValue(base_data);
                property.SetValue(ret_data, val);
            }

            return ret_data;
        }

        /// <summary>
        /// When the name exists in the display but not in the default prefab, the newly added
        /// ButtonAction stays on the object but null is returned.
        /// </summary>
        private ButtonAction SetButtonActionToDisplayObjBtn(GameObject parent_obj, GameObject default_parent_obj, string target_name)
        {
            var check_obj_ = Common.GetFindGameObj_formPath( parent_obj, target_name );
            if ( check_obj_ == null ) { return null; }

            var check_ba = check_obj_.GetComponent<ButtonAction>();
            if ( check_ba != null ) { return check_ba; }

            var ret_ba = check_obj_.AddComponent<ButtonAction>();

            var cuptom_check_obj = Common.GetFindGameObj_formPath(default_parent_obj, target_name);
            if (cuptom_check_obj == null) { return null; }

            var cuptom_check_ba = cuptom_check_obj.GetComponent<ButtonAction>();
            ret_ba = this.CopyClassFields<ButtonAction>(cuptom_check_ba, ret_ba);

            return ret_ba;
        }


        private const string ASSET_KEY = "title";
		private ButtonAction _start;

        private ButtonAction _to_youbou;
        private ButtonAction _to_contact;
        private ButtonAction _to_defect_report;

		private ButtonAction _to_takeover;
        private ButtonAction _toLightSetting;
		private ButtonAction _v_logo;
		private TextUnit _copyright;
		private TextUnit _version;
		private GameObject _info_obj;
        private ButtonAction _btnCallDeleteCacheDialog;

		[SerializeField]
		private GameObject _takeover_input;
		[SerializeField]
		private ButtonAction _takeover_input_close;
		[SerializeField]
		private TextUnit _takeover_serihu;
		[SerializeField]
		private ButtonAction _takeover_send;
		[SerializeField]
		private GameObject _takeover_input_error;
		[SerializeField]
		private TextUnit _takeover_error_serihu;
		[SerializeField]
		private ButtonAction _takeover_input_error_close;
		[SerializeField]
		private GameObject _takeover_input_success;
		[SerializeField]
		private TextUnit _takeover_input_success_serihu;
		[SerializeField]
		private ButtonAction _takeover_input_success_close;

		[SerializeField]
		private ButtonAction _takeover_game_start;
		[SerializeField]
		private ConfirmBase _windowEndCacheDelete;

		[SerializeField]
		private ButtonAction _debug_tool_button;

        [SerializeField]
		private ConfirmBase _windowConstitution;
		[SerializeField]
		private ConfirmBase _windowConstitution2;

		/// <summary>
		/// Read only in ShowFoxBanner, after the _isDispJDE check.
		/// </summary>
		private GameObject _fox_banner_obj;
		private bool _isDispJDE;

		// 引き継ぎのフラグ
		private bool _take_input;
		private string _input_id;
		private string _input_pass;

		private Font _font;

        [SerializeField]
        private SNSTitleLoginManager _loginManager;
        /// <summary>
        /// Set by login() so the takeover button starts only one watcher coroutine.
        /// </summary>
        private bool _isLoginCatch;

        private GameLib.GameAssetMgr _asset_mgr;
		/// <summary>
		/// Cleared when the load starts and set when LoadAssetDisplayObjCoroutine finishes; read by
		/// IsStartSceneOK.
		/// </summary>
		private bool _is_load_end_asset;
		private GameObject _title_display_obj;
		/// <summary>
		/// 画面にあるボタンなどの配置物を移植する親オブジェクト
		/// 文字に関しては、title_dat_string側から文字情報をもって来る
		/// </summary>
		private GameObject _title_display_obj_base;
		/// <summary>
		/// Kept after loading so that ReleaseDisplayObj can unload it when the scene is destroyed.
		/// </summary>
		private AssetBundle _assetBundle;
    }

    /// <summary>
    /// Forwards Tapjoy placement dismissal to the title manager; Init must be called before a
    /// dismissal arrives, or _manager is still null.
    /// </summary>
    public class TitleTapjoyDelegate : AdvertiseTapjoy.AdvertiseTapjoySceneDelegate
    {
        TitleManager2 _manager;

        public TitleTapjoyDelegate()
        {
        }

        public void Init(TitleManager2 manager)
        {
            _manager = manager;
        }

        public override void HandlePlacementContentDismiss(TapjoyUnity.TJPlacement placement)
        {
            _manager.EndTapjoyContents();
        }
    }
}
