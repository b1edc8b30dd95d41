/*
 * Runs the owner room home screen. Start wires the navigation buttons, each of which fades to
 * another scene unless a paging slide is in progress; the paging component reports slides through
 * OnAnimationStart and OnAnimationEnd. StartScene runs later with banner data and fills the notice
 * badges, owner info, the navi character and both banner strips, reading navi_chara_data, the
 * guerrilla list and the NpcRateData entries, so those must be set before it. Notices run in two
 * phases: fncNoticeAnimeStartFlg picks one notice type by priority, then fncNoticeAnimeView
 * applies it once and shows it until its animation has played out.
 */
using System;
                        using System.Collections;
                        using System.Collections.Generic;
                        using UnityEngine;
                        using GameLib;
                        using Paging;

                        namespace OwnerRoom
                        {
                        	/// <summary>
                        	/// Implements the paging callback interface so the pager can report
                        	/// page slides; those callbacks set the flag that blocks scene changes
                        	/// during a slide.
                        	/// </summary>
                        	public class OwnerRoomBehaviour : MonoBehaviour,PagingElementCallBackInterface {

                        		/// <summary>
                        		/// Filled only through AddNpcRateData, which skips nulls.
                        		/// GetNpcRateData picks one entry from it to set the silhouette
                        		/// chance and the tap setting for the navi character.
                        		/// </summary>
                        		private List<NpcRateData> _npc_rate_data = new List<NpcRateData>();

                        		/// <summary>
                        		/// Can be set only through the write-only property below. A null
                        		/// value makes StartScene use a roll of -1, so it takes the
                        		/// silhouette branch whenever the chosen NpcRateData rate is 0 or
                        		/// higher. With no rate data, the rate is 0 and -1 &lt; 0.
                        		/// </summary>
                        		StdChara.CharaDataEx _navi_chara_data;
                        		/// <summary>
                        		/// Write-only, with no getter. StartScene reads the backing field
                        		/// directly, so this must be assigned before StartScene runs.
                        		/// </summary>
                        		public StdChara.CharaDataEx navi_chara_data
                        		{
                        			set {
                        				_navi_chara_data = value;
                        			}
                        		}

                        		[SerializeField] ButtonAction _btnClubHouse;
                        		[SerializeField] ButtonAction _onwerInfoBtn;
                        		[SerializeField] OwnerInfoDisp _onwerInfoDisp;
                        		[SerializeField] TextUnit _ownerLvText;
                        		[SerializeField] TextUnit _ownerNameText;
                        		[SerializeField] GameObject _ownerVipLv;
                        		/// <summary>
                        		/// Refreshed every frame in Update. StartScene first calls Init on
                        		/// it and then gives it the current count of item 1.
                        		/// </summary>
                        		[SerializeField] MotivationManager _yarukiInfo;
                        		/// <summary>
                        		/// Shows the count of the item stored under key "1". It is
                        		/// rewritten every frame in Update as well as once in StartScene.
                        		/// </summary>
                        		[SerializeField] TextUnit _VHeartText;

                        		/// <summary>
                        		/// A help button whose page URL gets query parameters in Start. Its
                        		/// "icon_new" child is turned on or off from InformationNum in
                        		/// StartScene, and closing its help page marks the information as
                        		/// read.
                        		/// </summary>
                        		[SerializeField] GameObject _mailNoticeIcon;
                        		[SerializeField] GameObject _presentNoticeIcon;
                        		[SerializeField] GameObject _scenarioNoticeIcon;
                        		[SerializeField] GameObject _friendNoticeIcon;
                        		/// <summary>
                        		/// Set up through setupNoticeIconBtn like the notice icons. It must
                        		/// therefore carry both a NoticeIcon and a ButtonAction component.
                        		/// </summary>
                        		[SerializeField] GameObject _btnChallenge;
                        		[SerializeField] GameObject _injuryNoticeIcon;		//治療

                        		[SerializeField] ButtonAction _btnLeague;
                        		[SerializeField] ButtonAction _btnExhibition;
                        		[SerializeField] ButtonAction _btnPlayerList;
                        		[SerializeField] ButtonAction _btnScout;
                        		[SerializeField] ButtonAction _btnTeamEdit;
                        		[SerializeField] ButtonAction _btnTokkun;
                        		[SerializeField] ButtonAction _btnEnsei;
                        		[SerializeField] ButtonAction _btnManage;
                        		[SerializeField] ButtonAction _btnShop;
                        		[SerializeField] ButtonAction _btnMenu;

                        		/// <summary>
                        		/// Receives the list of fixed banners, in the same order as the
                        		/// incoming data, from StartScene.
                        		/// </summary>
                        		[SerializeField] OwnerRoomBanner				_bannerMain;				//　メインのバナーを管理するクラス（定型バナー部分）
                        		/// <summary>
                        		/// Receives the event banner list built in StartScene, where each
                        		/// entry's URL is chosen by the first banner phase key that has a
                        		/// value.
                        		/// </summary>
                        		[SerializeField] OwnerRoomBannerEvent			_bannerEventMain;			//　メインのバナーを管理するクラス（イベントバナー部分）
                        		//お知らせ
                        		[SerializeField] GameObject _guerrillaExhi;			//ゲリラ開催アイコン

                        		/// <summary>
                        		/// NONE is -1; LEAGUE and EXHIBITION then take 0 and 1 implicitly.
                        		/// </summary>
                        		public enum EVENT_BANNER_KIND:int
                        		{
                        			NONE = -1,
                        			LEAGUE,			// リーグ戦
                        			EXHIBITION,		// 親善試合
                        		}

                        		/// <summary>
                        		/// NONE is -1, then TEASER, OPEN and RESULT take 0, 1 and 2.
                        		/// StartScene checks the event banner keys in this same order:
                        		/// teaser, then open, then result.
                        		/// </summary>
                        		public enum EVENT_BANNER_TYPE:int
                        		{
                        			NONE = -1,
                        			TEASER,			// 近日開催
                        			OPEN,			// 開催中
                        			RESULT,			// 終了済み
                        		};

                        		[SerializeField]
                        		GameObject	 _btnEvent;			// イベントバナーボタン
                        		EVENT_BANNER_TYPE	_event_banner_type = EVENT_BANNER_TYPE.NONE;
                        		EVENT_BANNER_KIND	_event_banner_kind = EVENT_BANNER_KIND.NONE;

                        		/// <summary>
                        		/// Replaced by reference in setGuerrillaDataList. If StartScene
                        		/// finds it non-empty, it turns the guerrilla icon on.
                        		/// </summary>
                        		List<int>		_guerrilla_id_list = new List<int>();	// ゲリラ開催情報
                        		
                        		[SerializeField]
                        		ButtonAction _btnLobiOfficialCommunity; // 公式コミュニティボタン

                        		/// <summary>
                        		/// Toggles _UI_obj through _ui_view_flg. A press during a paging
                        		/// slide does not flip the flag but still reapplies the current
                        		/// visibility.
                        		/// </summary>
                        		[SerializeField] ButtonAction	_btnUIView;	//UI表示非表示ボタン

                        		[SerializeField]
                        		GameObject 	_UI_obj;		// 親オブジェクト

                        		[SerializeField] ButtonAction 	_btnVote;		//投票場

                        		Dictionary<string, string> _event_banner_list = new Dictionary<string, string>();	//イベントバナー一時保存先

                        		/// <summary>
                        		/// Each of these notice objects is switched on by
                        		/// fncNoticeAnimeView and needs an Animator. The manage and
                        		/// scenario objects also need a "_dytext_name" child with a
                        		/// TextUnit, and the rental object also needs an "Icon" child with
                        		/// an ObjectIcon.
                        		/// </summary>
                        		[SerializeField] GameObject _noticeRentalReward;
                        		[SerializeField] GameObject _noticeExpedition;
                        		[SerializeField] GameObject _noticeManage;
                        		[SerializeField] GameObject _noticeScenario;
                        		[SerializeField] NoticeCodeResult	_noticeCodeResult;

                        		[SerializeField] NaviChara	_navi_chara;			//ナビキャラ
                        		[SerializeField] TextUnit	_navi_chara_name;		//ナビキャラ名

                        		[SerializeField] ButtonAction _btnSkillMixer;		// スキルミキサー画面へ遷移

                        		/// <summary>
                        		/// Holds the notice chosen by fncNoticeAnimeStartFlg. -1 means
                        		/// nothing is pending, -999 means notices are held back by a
                        		/// tutorial or a help view, and 0 to 6 is the chosen notice.
                        		/// </summary>
                        		int _notice_view_type = -1;
                        		/// <summary>
                        		/// Records which building the last finished-building check matched:
                        		/// 0 for the company, 1 for the stadium and 2 for the clubhouse.
                        		/// The clubhouse is checked last, so it wins when several buildings
                        		/// finish at once.
                        		/// </summary>
                        		int _notice_view_detail_type = -1;
                        		/// <summary>
                        		/// A combination code for finished buildings, using the table in
                        		/// fncNoticeAnimeStartFlg (for example, company and stadium
                        		/// together give 2). fncNoticeAnimeView case 1 uses it to decide
                        		/// which buildings to reset and level up.
                        		/// </summary>
                        		int _notice_view_detail_sub = -1;
                        		[SerializeField] GameObject _calendarIcon;			// カレンダー
                        		[SerializeField] GameObject _attendenceInfo;		// 出席ボーナス
                        		/// <summary>
                        		/// Starts true to match the SetActive(true) on _UI_obj in Start.
                        		/// </summary>
                        		bool _ui_view_flg = true;
                        		/// <summary>
                        		/// Captured when the component is constructed. Later code uses both
                        		/// this cached reference and fresh GetInstance calls.
                        		/// </summary>
                        		UserInfo _userInfo = Singleton<UserInfo>.GetInstance();

                        		
						/// <summary>
						/// Set when a notice has been chosen and cleared when its display ends.
						/// While it is true, fncNoticeAnimeStartFlg does not choose again, and
						/// GetAnimeFlg reports it.
						/// </summary>
						bool _anime_view_start_flg;
						/// <summary>
						/// Ensures the notice's side effects (level changes, flag clears, sounds)
						/// run only once per display, even though fncNoticeAnimeView keeps being
						/// called until the animation ends.
						/// </summary>
						bool _anime_view_set_flg;

                        		/// <summary>
                        		/// The notice object currently on screen. It stays null for notice
                        		/// types 5 and 6, which open dialogs instead, so the view step ends
                        		/// for them right after the dialog opens.
                        		/// </summary>
                        		GameObject notice_view_obj;
                        		
                        		/// <summary>
                        		/// Only stored and returned by the setter and getter below.
                        		/// </summary>
                        		bool _info_list_view_flg = false;

                        		/// <summary>
                        		/// Created only when ReviewFlg is 1 in StartScene. Notice type 6 is
                        		/// also chosen only when ReviewFlg is 1, and that case opens this
                        		/// dialog.
                        		/// </summary>
                        		ConfirmHinaReview _confirm_review;
                        		/// <summary>
                        		/// True between OnAnimationStart and OnAnimationEnd. Every
                        		/// navigation button wired in Start and the shop button check it
                        		/// before loading a scene.
                        		/// </summary>
                        		bool _isNowPagingAnime;

                        		void Start()
                        		{
                        			// Builds a query string from the numeric platform type and the
                        			// current time as a 14-digit yyyyMMddHHmmss stamp. It is
                        			// appended to the information page path only, not to the
                        			// attendance path.
                        			string args = "?platformType=" + (int)Common.GetPlatformType();
                        			args += "&app_time=" + TimeManager.GetNowDateTime().ToString("yyyyMMddHHmmss");

                        			_attendenceInfo.GetComponent<help.HelpButtonAction>().SetHelpUrl("m/Event");
                        			_mailNoticeIcon.GetComponent<help.HelpButtonAction>().SetHelpUrl("web/html/information/information_top.php" + args);

                        			// Uses Unity's object truth test, so a button left unassigned
                        			// in the inspector is skipped. Each scene change uses the same
                        			// fade arguments, 0.2f and -0.2f.
                        			if(_btnLeague) {
                        				_btnLeague.SetActionFunction(() => {
                        					if(!_isNowPagingAnime) {
                        						SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel("league2_select"
                        						                                                       ,0.2f,-0.2f);
                        					}
                        				});
                        			}
                        			if(_btnExhibition) {
                        				_btnExhibition.SetActionFunction(() => {
                        					if(!_isNowPagingAnime) {
                        						// Loads the same scene string as the league button
                        						// with a "%1" suffix added; only the suffix differs.
                        						SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel("league2_select%1"
                        						                                                       ,0.2f,-0.2f);
                        					}
                        				});
                        			}
                        			if(_btnPlayerList) {
                        				_btnPlayerList.SetActionFunction(() => {
                        					if(!_isNowPagingAnime) {
                        						SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel("chara_list"
                        						                                                       ,0.2f,-0.2f);
                        					}
                        				});
                        			}
                        			if(_btnScout) {
                        				_btnScout.SetActionFunction(() => {
                        					if(!_isNowPagingAnime) {
                        						SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel("scout"
                        						                                                       ,0.2f,-0.2f);
                        					}
                        				});
                        			}
                        			if(_btnTeamEdit) {
                        				_btnTeamEdit.SetActionFunction(() => {
                        					if(!_isNowPagingAnime) {
                        						SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel("team_edit"
                        						                                                       ,0.2f,-0.2f);
                        					}
                        				});
                        			}
                        			if(_btnTokkun) {
                        				_btnTokkun.SetActionFunction(() => {
                        					if(!_isNowPagingAnime) {
                        						SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel("training"
                        						                                                       ,0.2f,-0.2f);
                        					}
                        				});
                        			}
                        			if(_btnEnsei) {
                        				_btnEnsei.SetActionFunction(() => {
                        					if(!_isNowPagingAnime) {
                        						SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel("expedition"
                        						                                                       ,0.2f,-0.2f);
                        					}
                        				});
                        			}
                        			if(_btnManage) {
                        				_btnManage.SetActionFunction(() => {
                        					if(!_isNowPagingAnime) {
                        						SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel("manage"
                        						                                                       ,0.2f,-0.2f);
                        					}
                        				});
                        			}
                        			if(_btnMenu) {
                        				_btnMenu.SetActionFunction(() => {
                        					if(!_isNowPagingAnime) {
                        						SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel("menu"
                        						                                                       ,0.2f,-0.2f);
                        					}
                        				});
                        			}
                        			// Forces the UI visible at start, which matches the initial
                        			// value of _ui_view_flg.
                        			_UI_obj.SetActive(true);
                        			if(_btnUIView) {
                        				// The flag flips only when no paging slide is running, but
                        				// SetActive runs on every press. A press during a slide
                        				// therefore leaves the visibility as it is.
                        				_btnUIView.SetActionFunction(() => {
                        					if(!_isNowPagingAnime) {
                        						if(_ui_view_flg == true) {
                        							_ui_view_flg = false;
                        						} else {
                        							_ui_view_flg = true;
                        						}
                        					}
                        					_UI_obj.SetActive(_ui_view_flg);
                        				});
                        			}
                        			//　投票場解放フラグがオンなら
                        			if(_btnVote) {
                        				// The vote button is hidden when VoteStartFlg is 0, and
                        				// its action is attached only when the flag is non-zero,
                        				// so a hidden button has no handler.
                        				_btnVote.gameObject.SetActive( !(Singleton<UserInfo>.GetInstance().VoteStartFlg == 0) );
                        				if( Singleton<UserInfo>.GetInstance().VoteStartFlg != 0 ) {
                        					_btnVote.SetActionFunction( () => {						//　投票場解放フラグがオフの時は何も動作しない
                        						SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel("vote"
                        						                                                       ,0.2f,-0.2f);
                        					});
                        				}
                        			}

                        			// スキルミキサーオープン菓子フラグが立っていれば表示
                        			OpenSkillMixer( Singleton<UserInfo>.GetInstance().OpenSkillMixerFlg);

                        			// The info panel starts hidden. Setup runs on every press
                        			// before the panel is shown, so each time it is filled again
                        			// from current data.
                        			_onwerInfoDisp.gameObject.SetActive(false);
                        			_onwerInfoBtn.SetActionFunction( () => {
                        				_onwerInfoDisp.Setup();
                        				_onwerInfoDisp.gameObject.SetActive(true);
                        			});

                        			if(_btnLobiOfficialCommunity) {
                        				// Opens an external community page in the system browser.
                        				// Unlike the scene buttons, it is not blocked during
                        				// paging slides.
                        				_btnLobiOfficialCommunity.SetActionFunction( () => {
                        					Application.OpenURL("https://community.example/official");
                        				});
                        			}
                        		}

                        		// Update is called once per frame
                        		void Update ()
                        		{
                        			// Runs every frame. The heart count below is also polled every
                        			// frame, so changes to item "1" appear without calling
                        			// StartScene again.
                        			_yarukiInfo.UpdateMotivation();
                        			UserItemHolder itemHolder = Singleton<UserItemHolder>.GetInstance();
                        			int num = itemHolder.GetItemNum(1.ToString());		//　Vハートの数をitemListのname番号で取る
                        			_VHeartText.SetText(num.ToString());																		//　Vheartのテキストを変更

                        		}

                        		/// <summary>
                        		/// Expects two lists of dictionaries. Each main banner needs a
                        		/// Texture2D under "img" and may have "transition". Each event
                        		/// banner needs int-parsable "event_id" and "event_type", an "img",
                        		/// and the banner_ and transition_ phase keys. A missing or
                        		/// non-numeric id throws from int.Parse.
                        		/// </summary>
                        		public void StartScene(List<System.Collections.IDictionary> bannerDataList, List<System.Collections.IDictionary> bannerEventDataList ) {

                        			UserInfo user = Singleton<UserInfo>.GetInstance();
                        			//通知アイコン
                        			setupNoticeIconBtn(_presentNoticeIcon, "present", user.PresentNum);
                        			setupNoticeIconBtn(_scenarioNoticeIcon, "scenario_select", user.notYetReadScenarioNum);
                        			setupNoticeIconBtn(_friendNoticeIcon, "friend", user.FriendOffsetNum);

                        			setupNoticeIconBtn(_injuryNoticeIcon, "treatment", user.injuryPlayerNum);
                        			setupNoticeIconBtn(_btnChallenge, "challenge", user.challengeNum);

                        			// The calendar shows only for a non-zero MonthlyDay, and then
                        			// fills its "Day" and "Price" child texts. Both children must
                        			// exist.
                        			if(user.MonthlyDay != 0) {
                        				_calendarIcon.SetActive(true);
                        				TextUnit day = _calendarIcon.transform.FindChild("Day").GetComponent<TextUnit>();
                        				day.SetText(user.MonthlyDay.ToString());
                        				TextUnit price = _calendarIcon.transform.FindChild("Price").GetComponent<TextUnit>();
                        				price.SetText(user.SalePrice.ToString());
                        			} else {
                        				_calendarIcon.SetActive(false);
                        			}

                        			// 出席ボーナスhelp表示
                        			_attendenceInfo.GetComponent<help.HelpButtonAction>().SetCloseFunc(()=>{
                        				// お知らせ日付保存
                        				OwnerRoomInfoListData.setViewFlg(false);
                        				ShowInformation();
                        			});

                        			//メールは通知アイコン表示するかで決めるようにする
                        			GameObject newIcon = Common.GetFindGameObj(_mailNoticeIcon,"icon_new");
                        			// The "new" marker depends only on InformationNum being above
                        			// zero.
                        			if(user.InformationNum > 0) {
                        				newIcon.SetActive(true);
                        			} else {
                        				newIcon.SetActive(false);
                        			}
                        			// Closing the information page hides the marker, stores the
                        			// current time as last seen, zeroes the count and saves
                        			// today's yyyyMMdd as the boot date. Once the boot date is
                        			// saved, ShowAttendenceInfo and ShowInformation do nothing
                        			// again that day.
                        			_mailNoticeIcon.GetComponent<help.HelpButtonAction>().SetCloseFunc(()=>{
                        				newIcon.SetActive(false);
                        				// お知らせ日付保存
                        				OwnerRoomInfoListData.setViewFlg(false);
                        				DateTime time = TimeManager.GetNowDateTime();
                        				Singleton<UserInfo>.GetInstance().LastSawInformationTime = time;
                        				Singleton<UserInfo>.GetInstance().InformationNum = 0;	//　お知らせ件数を０とする
                        				UserData.setViewInfoDatetime(time);
                        				//立ち上がった日時を保存
                        				String nowTime = TimeManager.GetNowTime("yyyyMMdd");
                        				UserData.setBootTime(nowTime);
                        			});

                        			// The shop button is wired here rather than in Start, but it
                        			// is blocked during paging slides in the same way.
                        			if(_btnShop) {
                        				_btnShop.SetActionFunction( () => {
                        					if(!_isNowPagingAnime) {
                        						SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel("shop"
                        						                                                       ,0.2f,-0.2f);
                        					}
                        				});
                        			}


                        			_ownerNameText.SetText(UserData.GetOwnerName());
                        			// Hides every VIP child and then activates the one named after
                        			// VipLv; for example, VipLv 3 activates child "3". A child
                        			// must exist for each possible level.
                        			foreach(Transform child in _ownerVipLv.transform)
                        			{
                        				child.gameObject.SetActive(false);
                        			}
                        			int vipLv = user.VipLv;
                        			GameObject obj = Common.GetFindGameObj(_ownerVipLv,vipLv.ToString());
                        			obj.SetActive(true);
                        			//_ownerVipLvアイコン

                        			UserItemHolder itemHolder = Singleton<UserItemHolder>.GetInstance();
                        			int num = itemHolder.GetItemNum(1.ToString());		//　Vハートの数をitemListのname番号で取る
                        			_VHeartText.SetText(num.ToString());																		//　Vheartのテキストを変更
                        			_yarukiInfo.Init();
                        			// Passes the same heart count shown in the text, together with
                        			// 1, after Init has reset the motivation display.
                        			_yarukiInfo.SetAccountItemData(num, 1);
                        			_ownerLvText.SetText(UserData.GetOwnerLv().ToString());

                        			// ナビキャラ決定
                        			int _navi_chara_rate = UnityEngine.Random.Range(0, 100);
                        			Common.Log2("@@@@navi chara rate:" + _navi_chara_rate);
                        			
                        			if (_navi_chara_data != null) {
                        				Common.Log2("@@@@navi chara id:" + _navi_chara_data._chara_id);
                        			}
                        			else {
                        				_navi_chara_rate = -1;
                        			}
                        			
                        			// With no effective NpcRateData, the rate is 0 and tapping
                        			// stays enabled. Because the roll is never below 0, the real
                        			// character is then always shown unless the character data is
                        			// null.
                        			NpcRateData data = GetNpcRateData();
                        			int rate = 0;
                        			bool is_tap = true;
                        			if (data != null) {
                        				rate = data._rate;
                        				is_tap = data._is_tap;
                        			}
                        			// For example, with a rate of 30, a roll of 25 shows the
                        			// silhouette with its speech window, while a roll of 30 or
                        			// more shows the assigned character with the window hidden.
                        			if (_navi_chara_rate < rate) {
                        				// ナビキャラがシルエットで表示されるデータの方をみる
                        				_navi_chara.SetSerifForList(NaviChara.PLACE_ID.OWNER_ROOM, -1, null);
                        				_navi_chara.is_tap = is_tap;
                        				_navi_chara.ShowWindow();
                        				_navi_chara.UpdateComment(-1);
                        			}
                        			else {
                        				// Casts the extended data down to CharaData with as, then
                        				// loads lines for the assigned character's id.
                        				_navi_chara.SetChara((_navi_chara_data as StdChara.CharaData), StdChara.FACE.BASIC);
                        				_navi_chara.SetSerifForList(NaviChara.PLACE_ID.OWNER_ROOM, _navi_chara_data._chara_id, null);
                        				_navi_chara.HideWindow();
                        				_navi_chara.UpdateComment(-1);
                        				_navi_chara_name.SetText(_navi_chara_data._name);
                        			}

                        			// The icon is only ever switched on here, so an empty list
                        			// leaves it in whatever state the scene has set.
                        			if(0 < _guerrilla_id_list.Count) {
                        				_guerrillaExhi.SetActive(true);		//　ゲリラ開催アイコン表示
                        			}
                        			
                        			//バナーを情報の並びのまま表示し直すクラス
                        			List<OwnerRoomBanner.BannerInfo> bannerList = new List<OwnerRoomBanner.BannerInfo>();
                        			// Builds the list in the incoming order. If "transition" is
                        			// absent, _url keeps its default value.
                        			for( int i = 0; i < bannerDataList.Count; i++ ){
                        				OwnerRoomBanner.BannerInfo bannerInfo = new OwnerRoomBanner.BannerInfo();
                        				bannerInfo._tex = (Texture2D)bannerDataList[i]["img"];
                        				if(bannerDataList[i]["transition"] != null)
                        				{
                        					bannerInfo._url = bannerDataList[i]["transition"].ToString();
                        				}
                        				bannerList.Add( bannerInfo );
                        			}
                        			_bannerMain.Setup( bannerList );	//セットアップ
                        			// The review dialog is created here, before any notice runs,
                        			// so notice type 6 can open it.
                        			if( _userInfo.ReviewFlg == 1 ) {
	                        			GameObject obj2 = MonoBehaviour.Instantiate(Resources.Load("Prefabs/OwnerRoom/DialogHinaReview")) as GameObject;
			                        	_confirm_review = obj2.GetComponent<ConfirmHinaReview>();
			                        	_confirm_review.Init();
		                        	}

                        			//　イベントバナーを情報の並びのまま表示し直すクラス
                        			{
	                        			List<OwnerRoomBannerEvent.BannerInfo> bannerEventList = new List<OwnerRoomBannerEvent.BannerInfo>();
	                        			for( int i = 0; i < bannerEventDataList.Count; i++ ){
	                        				OwnerRoomBannerEvent.BannerInfo bannerInfo = new OwnerRoomBannerEvent.BannerInfo();
	                        				bannerInfo._id = int.Parse(bannerEventDataList[i]["event_id"].ToString());
	                        				bannerInfo._type = int.Parse(bannerEventDataList[i]["event_type"].ToString());
	                        				bannerInfo._tex = (Texture2D)bannerEventDataList[i]["img"];

		                        			// The first phase key whose value is non-null and
		                        			// non-empty decides the URL, in the order teaser,
		                        			// open, result, default. For example, an empty
		                        			// banner_teaser with a non-empty banner_open uses
		                        			// transition_open. If all four are empty, _url keeps
		                        			// its default.
		                        			if( (bannerEventDataList[i]["banner_teaser"] != null) && (! string.IsNullOrEmpty(bannerEventDataList[i]["banner_teaser"].ToString())) ) {		//近日開催中なら
			                        			bannerInfo._url = (bannerEventDataList[i]["transition_teaser"] != null) ? bannerEventDataList[i]["transition_teaser"].ToString() : null;
			                        		}
		                        			else if( (bannerEventDataList[i]["banner_open"] != null ) && ( ! string.IsNullOrEmpty(bannerEventDataList[i]["banner_open"].ToString())) ) {		//開催中なら
			                        			bannerInfo._url = (bannerEventDataList[i]["transition_open"] != null) ? bannerEventDataList[i]["transition_open"].ToString() : null;
			                        		}
		                        			else if( (bannerEventDataList[i]["banner_result"] != null ) && ( ! string.IsNullOrEmpty(bannerEventDataList[i]["banner_result"].ToString())) ) {		//終了済みなら
			                        			bannerInfo._url = (bannerEventDataList[i]["transition_result"] != null) ? bannerEventDataList[i]["transition_result"].ToString() : null;
			                        		}
		                        			else if( (bannerEventDataList[i]["banner_default"] != null) && ( ! string.IsNullOrEmpty(bannerEventDataList[i]["banner_default"].ToString())) ) {	//スケジュール未定
		                        				// A banner with only the default image gets no link.
		                        				bannerInfo._url = null;		//　URL先を空に
		                        			}

	                        				bannerEventList.Add( bannerInfo );
	                        			}
	                        			_bannerEventMain.Setup( bannerEventList );	//セットアップ
                        			}
                        		}



                        		/// <summary>
                        		/// The object must have both a NoticeIcon and a ButtonAction. For
                        		/// the scene name "information", only the count is set and no
                        		/// action is attached.
                        		/// </summary>
                        		private void setupNoticeIconBtn(GameObject obj, string sceneName, int num)
                        		{
                        			NoticeIcon icon = obj.GetComponent<NoticeIcon>();
                        			icon.setNum(num);
                        			ButtonAction btn = obj.GetComponent<ButtonAction>();

                        			if(sceneName != "information") {
                        				btn.SetActionFunction(() => {
                        					SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel(sceneName
                        					                                                       ,0.2f,-0.2f);
                        				});
                        			} else {
                        			}
                        		}

						    /// <summary>
						    /// Marks a slide as running. When the slide is heading to page 2, the
						    /// navi character is shown at once so it is visible while the page
						    /// moves in.
						    /// </summary>
						    public void OnAnimationStart(int beforePage, int afterPage){
											_isNowPagingAnime = true;
						      if(afterPage == 2){
										_navi_chara.ShowChara();
						      }else{
						      }
                        		}
                        		/// <summary>
                        		/// Clears the slide flag. Page 2 shows the navi character and the
                        		/// club house renderer, and every other page hides both, so
                        		/// _btnClubHouse must have a Renderer.
                        		/// </summary>
                        		public void OnAnimationEnd(int beforePage, int afterPage){
											_isNowPagingAnime = false;
						      if(afterPage == 2){
													_navi_chara.ShowChara();
													_btnClubHouse.GetComponent<Renderer>().enabled = true;
						      }else{
										_navi_chara.HideChara();
						        _btnClubHouse.GetComponent<Renderer>().enabled = false;
						      }
                        		}

                        		/**
                        		* 出席ボーナス表示処理
                        		*/
                        		public void ShowAttendenceInfo()
                        		{
                        			// 未通信だったら
                        			String nowTime = TimeManager.GetNowTime("yyyyMMdd");
                        			// Compares the stored boot date with today's yyyyMMdd. Nothing
                        			// here saves the boot date; closing the information page, or
                        			// ShowInformation reached through the attendance close
                        			// handler, saves it.
                        			String bootTime = UserData.getBootTime();
                        			if(bootTime != nowTime) {
                        				_attendenceInfo.GetComponent<help.HelpButtonAction>().ActionScene();
                        				// Setting the help view flag makes fncNoticeAnimeStartFlg
                        				// hold notices back while the help page is open.
                        				OwnerRoomInfoListData.setViewFlg(true);
                        			}
                        		}

                        		/**
                        		* お知らせ表示処理
                        		*/
                        		public void ShowInformation() {

                        			//立ち上がった日時を保存
                        			String nowTime = TimeManager.GetNowTime("yyyyMMdd");
                        			// Runs only on the first check of a new day. It saves the boot
                        			// date before opening the page, so a second call the same day
                        			// does nothing.
                        			String bootTime = UserData.getBootTime();
                        			if(bootTime != nowTime) {
                        				//お知らせ日付保存
                        				DateTime time = TimeManager.GetNowDateTime();
                        				Singleton<UserInfo>.GetInstance().LastSawInformationTime = time;
                        				Singleton<UserInfo>.GetInstance().InformationNum = 0;									//　お知らせ件数を０とする
                        				UserData.setViewInfoDatetime(time);
                        				//立ち上がった日時を保存
                        				String nowTime2 = TimeManager.GetNowTime("yyyyMMdd");
                        				UserData.setBootTime(nowTime2);
                        				// Opens the information page after the read state is
                        				// saved, then sets the help view flag so notices wait
                        				// until the page is closed.
                        				_mailNoticeIcon.GetComponent<help.HelpButtonAction>().ActionScene();
                        				OwnerRoomInfoListData.setViewFlg(true);
                        			}
                        		}
                        		public void setGuerrillaDataList(List<int> a_data_list) {
                        			// Stores the caller's list itself, so later changes to that
                        			// list are visible here.
                        			_guerrilla_id_list = a_data_list;
                        		}

                        		/**
                            		* フラグの設定
                            		*/
                        		public void setInfolistViewFlg(bool a_flg) {
                        			_info_list_view_flg = a_flg;
                        		}

                        		/**
                        		* フラグの確認
                        		*/
                        		public bool getInfolistViewFlg() {
                        			return _info_list_view_flg;
                        		}
                        		
                        		/**
                        		* レンタル報酬イメージ取得
                        		*/
                        		public int getRentalRewardImg() {
                        			// Returns -1 when there is no rental data. Otherwise it splits
                        			// on "|", takes the last record, splits that on ",", and
                        			// parses field 1; for example, "0,7,2|1,25,3" returns 25. A
                        			// record with fewer than two fields throws.
                        			int imgId = -1;
                        			//　レンタル報酬データがあって、値が空じゃないなら
                        			if(_userInfo.rental_reward_data != null && _userInfo.rental_reward_data != string.Empty) {
                        				//　「|」で分解して、一番後ろの
                        				List<string> rental = Common.SplitText(_userInfo.rental_reward_data, "|");
                        				string arg = rental[rental.Count - 1];
                        				//　「,」で分解して
                        				List<string> arg_data = Common.SplitText(arg, ",");
                        				//　２番目を返す
                        				imgId = int.Parse(arg_data[1]);
                        			}
                        			return imgId;
                        		}
                        		/**
                        		 * お知らせON/OFFアニメーション時処理
                        		 */
                        		public void fncNoticeAnimeStartFlg() {
                        			//フラグ管理
                        			bool bldMng = false;
                        			bool bldExp = false;
                        			bool expedFlg = false;
                        			bool scnrioFlg = false;
                        			bool rentalFlg = false;
                        			bool codeResultFlg = false;
                        			bool reviewFlg = false;
                        			// Skips choosing while a notice is already being shown.
                        			if(_anime_view_start_flg == false) {
                        				//---------
                        				//チュートリアル都合で、場合によっては出さない処理。
                        				bool tutorialResult = Singleton<SceneTutorialManager>.GetInstance().ShowSceneTutorial();
                        				bool tutorialResult2 = Singleton<SceneTutorialManager>.GetInstance().ShowSceneTutorialMidstream();
                        				// Starts held back (-999) and changes to -1 only when
                        				// neither scene tutorial was shown.
                        				_notice_view_type = -999;
                        				if(!tutorialResult && !tutorialResult2) {
                        					_notice_view_type = -1;
                        				}
                        				//ヘルプ起動のときは、出さない
                        				if(OwnerRoomInfoListData.getViewFlg()) {
                        					_notice_view_type = -999;
                        				}
                        				//---------
                        				if(_notice_view_type == -1) {
                        					//クリア処理
                        					_notice_view_detail_type = -1;
                        					_notice_view_detail_sub = -1;
                        					//-------------------------------
                        					//経営建造物
                        					//会社、スタジアム、クラブハウスの終了判定
                        					//「0：会社」「1:球場」「2：クラブハウス」を設定
                        					//　_notice_view_detail_sub
                        					//０：経営のみ
                        					//１：球場のみ
                        					//２：経営＆球場
                        					//３：ハウスのみ
                        					//４：経営＆ハウス
                        					//５：球場＆ハウス
                        					//６：経営＆球場＆ハウス
                        					if(_userInfo.ManageCompanyStartTime != null && _userInfo.ManageCompanyStartTime != string.Empty) {
                        						// A building counts as finished when IsPeriod
                        						// returns false for the current time against the
                        						// time built from its remaining seconds.
                        						string date = TimeManager.AddTimeSec(int.Parse(_userInfo.ManageCompanyRestTime));
                        						bool flgT = TimeManager.IsPeriod(TimeManager.GetNowDateTime(), TimeManager.String2DateTime(date));
                        						if(flgT == false) {
                        							_notice_view_detail_type = 0;
                        							bldMng = true;
                        							_notice_view_detail_sub = 0;
                        							//加算開放時、アイコン表示
                        							//解放建物数で比較する
                        							//加算後のデータで計算
                        							var add_param_comp = _userInfo.ManageCompanyLv + 1;
                        							var now_param_stadium = _userInfo.ManageStadiumLv + 1;
                        							var now_param_clubhouse = _userInfo.ManageClubhouseLv + 1;
                        							var now_comparison = GameMgr.GetInstance().GetManageBuildReleaseData(_userInfo.ManageCompanyLv , _userInfo.ManageStadiumLv , _userInfo.ManageClubhouseLv);
                        							var add_comparison = GameMgr.GetInstance().GetManageBuildReleaseData(add_param_comp , now_param_stadium , now_param_clubhouse);
                        							//数値が異なる場合　と、現在値2つ＝１ならおき値加算（上がるのは3つ list_dataの1＝>2つ0＝>以下）
                        							if(now_comparison.Count != add_comparison.Count && now_comparison.Count == 2)
                        							{
                        								bldExp = true;
                        							}
                        						}
                        					}
                        					if(_userInfo.ManageStadiumStartTime != null && _userInfo.ManageStadiumStartTime != string.Empty) {
                        						string date = TimeManager.AddTimeSec(int.Parse(_userInfo.ManageStadiumRestTime));
                        						bool flgS = TimeManager.IsPeriod(TimeManager.GetNowDateTime(), TimeManager.String2DateTime(date));
                        						if(flgS == false) {
                        							_notice_view_detail_type = 1;
                        							bldMng = true;
                        							// Company already finished (0) together with the
                        							// stadium gives 2; the stadium alone gives 1.
                        							if(0 <= _notice_view_detail_sub) {
                        								_notice_view_detail_sub = 2;
                        							} else {
                        								_notice_view_detail_sub = 1;
                        							}
                        							//加算開放時、アイコン表示
                        							//解放建物数で比較する
                        							//加算後のデータで計算
                        							var now_param_comp = _userInfo.ManageCompanyLv + 1;
                        							var add_param_stadium = _userInfo.ManageStadiumLv + 1;
                        							var now_param_clubhouse = _userInfo.ManageClubhouseLv + 1;
                        							var now_comparison = GameMgr.GetInstance().GetManageBuildReleaseData(_userInfo.ManageCompanyLv , _userInfo.ManageStadiumLv , _userInfo.ManageClubhouseLv);
                        							var add_comparison = GameMgr.GetInstance().GetManageBuildReleaseData(now_param_comp , add_param_stadium , now_param_clubhouse);
                        							//数値が異なる場合　と、現在値2つ＝１ならおき値加算（上がるのは3つ list_dataの1＝>2つ0＝>以下）
                        							if(now_comparison.Count != add_comparison.Count && now_comparison.Count == 1)
                        							{
                        								bldExp = true;
                        							}
                        						}
                        					}
                        					if(_userInfo.ManageClubhouseStartTime != null && _userInfo.ManageClubhouseStartTime != string.Empty) {
                        						string date = TimeManager.AddTimeSec(int.Parse(_userInfo.ManageClubhouseRestTime));
                        						bool flgH = TimeManager.IsPeriod(TimeManager.GetNowDateTime(), TimeManager.String2DateTime(date));
                        						if(flgH == false) {
                        							_notice_view_detail_type = 2;
                        							bldMng = true;
                        							// Adds the clubhouse to the code: 0 becomes 4, 1
                        							// becomes 5, 2 becomes 6, and the clubhouse alone
                        							// gives 3.
                        							if(0 <= _notice_view_detail_sub) {
                        								if(_notice_view_detail_sub == 0) {
                        									_notice_view_detail_sub = 4;
                        								} else if (_notice_view_detail_sub == 1) {
                        									_notice_view_detail_sub = 5;
                        								} else if (_notice_view_detail_sub == 2) {
                        									_notice_view_detail_sub = 6;
                        								}
                        							} else {
                        								_notice_view_detail_sub = 3;
                        							}
                        						}
                        					}
                        					//------------------------------
                        					//遠征帰還
                        					if(_userInfo.ExpeditionEndTime != null) {
                        						// The expedition counts as returned once its end
                        						// time is no longer in the period.
                        						// fncNoticeAnimeView sets the end time to null so
                        						// this does not fire again.
                        						bool flgE = TimeManager.IsPeriod(TimeManager.GetNowDateTime(), TimeManager.String2DateTime(_userInfo.ExpeditionEndTime));
                        						if(flgE == false) {
                        							expedFlg = true;
                        						}
                        					}
                        					//------------------------------
                        					//シナリオ解放
                        					bool scenarioFlg = LocalFlags.GetFlag(LocalFlags.FlagType.OWNERROOM_INFO_SCENARIO_RELEASE);
                        					if(scenarioFlg == true) {
                        						scnrioFlg = true;
                        					}
                        					//------------------------------
                        					//レンタル報酬貰った
                        					if(_userInfo.rental_reward_read_flg == 0) {
                        						if(_userInfo.rental_reward_data != null && _userInfo.rental_reward_data != string.Empty) {
                        							rentalFlg = true;
                        						}
                        					}
                        					//-------------------------------
                        					//コードガチャ入手
                        					int num = GameMgr.GetInstance().GetCodeDataNum();
                        					if(num > 0) {
                        						codeResultFlg = true;
                        					}
                        					//-------------------------------
                        					// レビュー依頼
                        					if( _userInfo.ReviewFlg == 1 ) {
                        						reviewFlg = true;
                        					}
                        					//-------------------------------

                        				}
                        				//優先順位
                        				// レビュー依頼
                        				if( reviewFlg == true ) {
                        					_notice_view_type = 6;
                        				}
                        				//コードガチャ入手
                        				if(codeResultFlg == true) {
                        					_notice_view_type = 5;
                        				}
                        				//経営施設作成終了
                        				if(bldMng == true) {
                        					_notice_view_type = 1;
                        				}
                        				//経営施設解放
                        				if(bldExp == true) {
                        					_notice_view_type = 0;
                        				}
                        				//遠征完了
                        				if(expedFlg == true) {
                        					_notice_view_type = 2;
                        				}
                        				//シナリオ解放
                        				if(scnrioFlg == true) {
                        					_notice_view_type = 3;
                        				}
                        				//レンタル報酬　貰った
                        				if(rentalFlg == true) {
                        					_notice_view_type = 4;
                        				}
                        			}
                        			//大元のによって表示を決める
                        			if(-1 < _notice_view_type) {
                        				_anime_view_start_flg = true;
                        			}
                        		}
                        		/**
                        		 * お知らせON/OFFアニメーション時処理
                        		 */
                        		public void fncNoticeAnimeEndFlg() {
                        		}
                        		/**
                        		 * お知らせON/OFFアニメーション時処理
                        		 */
                        		public void fncNoticeAnimeView() {
                        			// Does nothing until fncNoticeAnimeStartFlg has chosen a
                        			// notice.
                        			if (_anime_view_start_flg == true) {
                        				//一度だけ
                        				if(_anime_view_set_flg == false) {
                        					//---------
                        					//処理分岐後
                        					GameObject item_1_obj = null;
                        					TextUnit text_form_1 = null;
                        					string text_arg2 = string.Empty;

                        					// Applies the chosen notice's state changes and label
                        					// once. It also picks which notice object the step
                        					// below animates.
                        					switch(_notice_view_type)
                        					{
                        					case 0:
                        						//経営施設解放時
                        						notice_view_obj = _noticeManage;
                        						item_1_obj = Common.GetFindGameObj(notice_view_obj, "_dytext_name");
                        						text_form_1 = item_1_obj.GetComponent<TextUnit>();
                        						// Writes a fixed message into the manage notice
                        						// label.
                        						text_arg2 += "新的經營設施已解鎖。";
                        						text_form_1.SetText(text_arg2);
                        						// Changes levels only for detail types 0 and 1; a
                        						// clubhouse finish (type 2) changes no level in this
                        						// case.
                        						if(_notice_view_detail_type == 1)
                        						{
                        							_userInfo.ManageStadiumLv += 1;
                        							_userInfo.ManageCompanyLv = 1;		//　会社とスタジアムを作った、会社Lvが１になる
                        						}
                        						else if(_notice_view_detail_type == 0)
                        						{
                        							_userInfo.ManageCompanyLv += 1;
                        							_userInfo.ManageClubhouseLv = 1;		//　会社とクラブハウスを作った、会社Lvが１になる
                        						}
                        						//操作なし
                        						AudioManager.PlaySe("se_0112",null,false,null);
                        						break;
                        					case 1:
                        						//経営施設作成終了
                        						notice_view_obj = _noticeManage;
                        						item_1_obj = Common.GetFindGameObj(notice_view_obj, "_dytext_name");
                        						text_form_1 = item_1_obj.GetComponent<TextUnit>();
                        						text_arg2 += "經營設施已完成。";
                        						text_form_1.SetText(text_arg2);
                        						// Each finished building has its start time cleared,
                        						// so the finish check in fncNoticeAnimeStartFlg
                        						// skips it from then on, and its level goes up by
                        						// one. The case number is the combination code built
                        						// there.
                        						switch(_notice_view_detail_sub)
                        						{
                        						case 0:
                        							_userInfo.ManageCompanyStartTime = string.Empty;		//時間リセット
                        							_userInfo.ManageCompanyLv = _userInfo.ManageCompanyLv + 1;
                        							break;
                        						case 1:
                        							_userInfo.ManageStadiumStartTime = string.Empty;		//時間リセット
                        							_userInfo.ManageStadiumLv = _userInfo.ManageStadiumLv + 1;
                        							break;
                        						case 2:								//２：経営＆球場
                        							_userInfo.ManageCompanyStartTime = string.Empty;		//時間リセット
                        							_userInfo.ManageCompanyLv = _userInfo.ManageCompanyLv + 1;
                        							_userInfo.ManageStadiumStartTime = string.Empty;		//時間リセット
                        							_userInfo.ManageStadiumLv = _userInfo.ManageStadiumLv + 1;
                        							break;
                        						case 3:
                        							_userInfo.ManageClubhouseStartTime = string.Empty;		//時間リセット
                        							_userInfo.ManageClubhouseLv = _userInfo.ManageClubhouseLv + 1;
                        							break;
                        						case 4:								//４：経営＆ハウス
                        							_userInfo.ManageCompanyStartTime = string.Empty;		//時間リセット
                        							_userInfo.ManageCompanyLv = _userInfo.ManageCompanyLv + 1;
                        							_userInfo.ManageClubhouseStartTime = string.Empty;		//時間リセット
                        							_userInfo.ManageClubhouseLv = _userInfo.ManageClubhouseLv + 1;
                        							break;
                        						case 5:								//５：球場＆ハウス
                        							
                        							_userInfo.ManageStadiumStartTime = string.Empty;		//時間リセット
                        							_userInfo.ManageStadiumLv = _userInfo.ManageStadiumLv + 1;
                        							_userInfo.ManageClubhouseStartTime = string.Empty;		//時間リセット
                        							_userInfo.ManageClubhouseLv = _userInfo.ManageClubhouseLv + 1;
                        							break;
                        						case 6:								//６：経営＆球場＆ハウス
                        							_userInfo.ManageCompanyStartTime = string.Empty;		//時間リセット
                        							_userInfo.ManageCompanyLv = _userInfo.ManageCompanyLv + 1;
                        							_userInfo.ManageStadiumStartTime = string.Empty;		//時間リセット
                        							_userInfo.ManageStadiumLv = _userInfo.ManageStadiumLv + 1;
                        							_userInfo.ManageClubhouseStartTime = string.Empty;		//時間リセット
                        							_userInfo.ManageClubhouseLv = _userInfo.ManageClubhouseLv + 1;
                        							break;
                        						default:
                        							break;
                        						}
                        						//操作なし
                        						AudioManager.PlaySe("se_0112",null,false,null);
                        						break;
                        					case 2:
                        						//遠征完了
                        						notice_view_obj = _noticeExpedition;
                        						// Clearing the end time stops the expedition notice
                        						// from being chosen again.
                        						_userInfo.ExpeditionEndTime = null;
                        						//操作なし
                        						AudioManager.PlaySe("se_0112",null,false,null);
                        						break;
                        					case 3:
                        						//シナリオ解放
                        						notice_view_obj = _noticeScenario;
                        						item_1_obj = Common.GetFindGameObj(notice_view_obj, "_dytext_name");
                        						text_form_1 = item_1_obj.GetComponent<TextUnit>();
                        						text_arg2 += "有新開放的劇本。";
                        						text_form_1.SetText(text_arg2);
                        						//フラグ削除
                        						LocalFlags.SetFlag(LocalFlags.FlagType.OWNERROOM_INFO_SCENARIO_RELEASE, false);
                        						//操作なし
                        						AudioManager.PlaySe("se_0112",null,false,null);
                        						break;
                        					case 4:
                        						//レンタル報酬貰った
                        						notice_view_obj = _noticeRentalReward;
                        						// Reads the last rental record: field 0 is compared
                        						// with the character reward type, field 1 is the
                        						// icon id and field 2 is the count. The label
                        						// becomes the item name, "x" and the count, and the
                        						// read flag is set to 1.
                        						if(_userInfo.rental_reward_data != null && _userInfo.rental_reward_data != string.Empty) {
                        							//タイプをみて、区分わけして名前を取るidを設定して、アイコン表示もかえる。
                        							List<string> rental = Common.SplitText(_userInfo.rental_reward_data, "|");
                        							string arg = rental[rental.Count - 1];
                        							//　「,」で分解して
                        							List<string> arg_data = Common.SplitText(arg, ",");
                        							ObjectIcon.TYPE i_type = ObjectIcon.TYPE.ITEM;
                        							int icon_num = int.Parse(arg_data[1]);
                        							int icon_num_2 = int.Parse(arg_data[2]);
                        							if(int.Parse(arg_data[0]) == (int)AccountManager.Server.REWARD_TYPE.CHARA) {
                        								i_type = ObjectIcon.TYPE.CHARA;
                        							}
                        							GameObject icon_obj = Common.GetFindGameObj(notice_view_obj,"Icon");
                        							ObjectIcon icon = icon_obj.GetComponent<ObjectIcon>();
                        							icon.SetIcon(i_type, ObjectIcon.SIZE.SIZE_96, icon_num, 0, 0, ObjectIcon.FRAME.NOT_TOUCH);
                        							ObjectData rwData = GameMgr.GetInstance().GetObjectData2((int)i_type, icon_num, icon_num_2, -1, 10000L, false);
                        							text_arg2 = rwData._item_data._item_name + "x" + icon_num_2.ToString();
                        							item_1_obj = Common.GetFindGameObj(notice_view_obj, "_dytext_name");
                        							text_form_1 = item_1_obj.GetComponent<TextUnit>();
                        							text_form_1.SetText(text_arg2);
                        							_userInfo.rental_reward_read_flg = 1;
                        						}
                        						//操作なし
                        						AudioManager.PlaySe("se_0112",null,false,null);
                        						break;
                        					// Types 5 and 6 open dialogs and leave notice_view_obj
                        					// null, so the else branch below resets the notice
                        					// state at once.
                        					case 5:
                        						//コードガチャ入手
                        						AudioManager.PlaySe("se_0112",null,false,null);
						                        _noticeCodeResult.Open();
                        						break;
                        					case 6:
                        						//レビュー促進
                        						_confirm_review.Open();
                        						break;
                        					default:
                        						// Resets any value outside 0 to 6 so no notice
                        						// object is shown.
                        						_notice_view_type = -1;
                        						break;
                        					}
                        					// Marks the notice as applied so the switch above does
                        					// not run again during this display.
                        					_anime_view_set_flg = true;
                        				}

                        				//---------
                        				//実際ステップ
                        				if(notice_view_obj != null) {
                        					// Kept active on every call while the notice plays.
                        					// Its Animator's layer 0 state is read to tell when
                        					// the display is over.
                        					notice_view_obj.SetActive(true);

                        					Animator notice_view_anim = notice_view_obj.GetComponent<Animator>();
                        					AnimatorStateInfo state = notice_view_anim.GetCurrentAnimatorStateInfo(0);
                        					// A normalizedTime of 3.0 means the current state has
                        					// run for three times its length. Only then is the
                        					// notice hidden and all notice state reset, so the
                        					// next fncNoticeAnimeStartFlg can choose again.
                        					if(3.0f <= state.normalizedTime) {
                        						//起動前に消して終了
                        						_anime_view_start_flg = false;
                        						notice_view_obj.SetActive(false);
                        						_notice_view_type = -1;
                        						notice_view_obj = null;
                        						_anime_view_set_flg = false;
                        						Common.Log2("@@@@@anime end");
                        					}
                        				} else {
                        					//起動前に消して終了
                        					_anime_view_start_flg = false;
                        					_notice_view_type = -1;
                        					_anime_view_set_flg = false;
                        				}
                        				//---------

                        			}
                        		}
                        		public bool GetAnimeFlg()
                        		{
                        			// Lets callers know whether a notice is still being chosen or
                        			// shown.
                        			return _anime_view_start_flg;
                        		}
                        		/**
                        		* スキルミキサー開放
                        		*/
                        		public void OpenSkillMixer( bool is_open ) {
                        			// The button is shown and made valid only when open. A handler
                        			// is attached only in that case, and a closed button is both
                        			// hidden and marked invalid.
                        			if(_btnSkillMixer) {
                        				_btnSkillMixer.gameObject.SetActive(is_open);
                        				_btnSkillMixer._invalid_flg = ! is_open;
                        				// フラグが立っていたら押せるようにする
                        				if(is_open) {
                        					_btnSkillMixer.SetActionFunction( () => {
                        						SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel("skill_mixer"
                        						                                                       ,0.2f,-0.2f);
                        					});
                        				}
                        			}
                        		}
                        		
                        		//　NPCの特殊フラグ設定
                        		public void AddNpcRateData( NpcRateData a_data ) {
                        			// Nulls are ignored, and duplicates are kept.
                        			if( a_data != null ) {
                        				_npc_rate_data.Add(a_data);
                        			}
                        		}
                        		
                        		//　使うNPCの特殊フラグデータを取得
                        		public NpcRateData GetNpcRateData() {
                        			NpcRateData ret = null;

                        			foreach(NpcRateData now_a_data in _npc_rate_data) {
                        				if( ! now_a_data.IsEffective()) {
                        					continue;
                        				}

                        				if( (ret != null) && (ret._priority > now_a_data._priority) ) {
                        					continue;
                        				}

                        				ret = now_a_data;
                        			}

                        			return ret;
                        		}
                        	}
                        }
