/*
 * Runs a Unity scene for managing three facility types (company, stadium, clubhouse). It loads
 * facility and staff data from web endpoints into StdManage, draws a select, detail or staff
 * screen, and lets the player extend a facility or assign characters to its staff slots. The
 * CommonManager lifecycle calls InitScene, then StartScene and the Step2 methods once assets and
 * the first request finish. ManageUpdate then works as a state machine keyed on StdManage's scene
 * type: it starts coroutines that post to the server and redraws whenever _chk_view_update_flg is
 * set. On scene end the staff deck is uploaded before IsEndSceneOK lets the scene close.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using UnityEngine.UI; 

using System;

namespace Manage
{
public class ManageManager : CommonManager
{
	/// <summary>
	/// Key of the asset group this scene registers in InitScene, loads in InitScene_Step2, polls in
	/// both start checks and releases in DestoryScene; the character detail window also receives
	/// it.
	/// </summary>
	private const string ASSET_CTRL_KEY = "ManageManager";
	private const int INIT_LIST_NUM = 50;

	[SerializeField]
	private GameObject _manage_select;
	[SerializeField]
	private GameObject _manage_dialog;
	[SerializeField]
	private GameObject _manage_short_dialog;
	[SerializeField]
	private GameObject _manage_view_dialog;
	[SerializeField]
	private GameObject _manage_short_view_dialog;
	[SerializeField]
	private GameObject _footer_interface;
	[SerializeField]
	private GameObject _manage_detail;
	[SerializeField]
	private GameObject _manage_staff;
	[SerializeField]
	private GameObject _manage_act_log_list;
	[SerializeField]
	private GameObject _manage_act_log_node_org;
	[SerializeField]
	private GameObject _manage_staff_list;
	[SerializeField]
	private GameObject _manage_staff_node_org;
	[SerializeField]
	private GameObject _left_area;
	[SerializeField]
	private GameObject _right_area;
	[SerializeField]
	private GameObject _panel_staff;
	[SerializeField]
	private GameObject _staff_select_tab;
	[SerializeField]
	private ButtonAction _button_sort;
	[SerializeField]
	private TextUnit _text_sort;
	[SerializeField]
	private GameObject _btn_can_put;

	/// <summary>
	/// Characters keyed by their _man_id, rebuilt by ChangeStaffList on each call as the input to
	/// StdChara.SortCharaData.
	/// </summary>
	private Dictionary<int, StdChara.CharaDataEx> sort_chara_list;
	[SerializeField]
	private GameObject _charaDetailWindow;
	/// <summary>
	/// Character shown in the right-hand selected-staff panel; null when the focused slot is empty,
	/// in which case the empty-slot button does nothing.
	/// </summary>
	private StdChara.CharaDataEx _detail_chara_data;

	/// <summary>
	/// The static fields below outlive this instance and are shared with the static helpers
	/// (fnc_staff_param_value, fnc_getStaffCharaSumParam, fnc_chkManageExtend,
	/// fnc_setStaffCharaData). Each request coroutine replaces _http_loader with a new loader.
	/// </summary>
	private static HttpLoader _http_loader;
	/// <summary>
	/// Per-type selections taken from the lists below at index _mg_manage_type by
	/// fnc_setManagerUserData; the "next" lists hold the data for the following level, which
	/// supplies extend cost, build time and heart cost.
	/// </summary>
	private static StdManage.ManageBuildUserData _mg_manage_user_data;
	private static List<StdManage.ManageBuildUserData> _mg_manage_user_data_list;
	private static StdManage.ManageBaseBuildData _mg_manage_base_data;
	private static StdManage.ManageBaseBuildData _mg_next_manage_base_data;
	private static List<StdManage.ManageBaseBuildData> _mg_manage_base_data_list;
	private static List<StdManage.ManageBaseBuildData> _mg_next_manage_base_data_list;
	/// <summary>
	/// Deck slots of the current facility type; a slot whose _man_id is not positive counts as
	/// empty in the staff counts and sums.
	/// </summary>
	private static List<StdManage.ManageDeckCharaData> _mg_staff_chara_list;
	/// <summary>
	/// Characters available for the staff list, in display order; ExeSortList replaces it with the
	/// sorted, optionally narrowed, list stored in StdManage.
	/// </summary>
	private static List<StdManage.ManageDeckCharaData> _mg_user_chara_list;
	private List<StdManage.ManageDeckCharaData> _mg_staff_chara_view_list;
	private List<GameObject> _mg_staff_node_list;
	/// <summary>
	/// Last scene type seen by ManageUpdate; a difference from StdManage.getAppSceneType() raises
	/// _scene_change_flg so the entry work of the new scene runs once.
	/// </summary>
	private static int _mg_scene_type;
	private static int _mg_manage_type;
	private bool _mg_manage_dialog_flg;
	private bool _start_scene_chk;
	/// <summary>
	/// True from StartScene_Step2 until UpdateChangeStaffData finishes; ManageUpdate does nothing
	/// while it is false, and IsEndSceneOK waits for it to drop.
	/// </summary>
	private bool _chk_scene_flg;
	/// <summary>
	/// When set, ManageUpdate rebuilds the whole view through fnc_setManageViewData at the end of
	/// the call.
	/// </summary>
	private bool _chk_view_update_flg;
	/// <summary>
	/// Frame counter for the select screen navi text; it is compared against 180 so the message
	/// rotates after 181 increments.
	/// </summary>
	private int _mg_update_cnt;
	private int _mg_navi_type;
	/// <summary>
	/// Last time-left string from UpdateBuildingTime; the campaign dialog shows it. With several
	/// facilities building, it holds the value of the last type checked.
	/// </summary>
	private string _build_time;
	private bool _scene_change_flg;
	/// <summary>
	/// Under-construction objects (or the short dialog) into which UpdateBuildingTime writes the
	/// countdown text for each type.
	/// </summary>
	private GameObject _mg_tmp_com_obj;
	private GameObject _mg_tmp_sta_obj;
	private GameObject _mg_tmp_club_obj;
	private int _staff_list_no;
	private Dictionary<int, GameObject> _player_list_obj;
	/// <summary>
	/// Set while UpdateManageExtendData runs so the DETAIL branch of ManageUpdate does not start a
	/// second extend request.
	/// </summary>
	private bool _isLoading;
	/// <summary>
	/// True while the narrow-down toggle is on; it makes the list drop characters that IsOutChara
	/// rejects.
	/// </summary>
	private bool _isNarrowDown;
	private int _list_num;
	/// <summary>
	/// Tells fnc_updateStaffList to push _dispCharaDataList into the scroll list before refreshing
	/// the pooled nodes.
	/// </summary>
	private bool _isDispCharaListUpdate;
	private List<StdChara.CharaDataEx> _dispCharaDataList;
	/// <summary>
	/// Set when a list item is picked; the next staff view build uses it to advance the focused
	/// slot, then clears it.
	/// </summary>
	private bool isListBtnPush;
	/// <summary>
	/// Sound effects loaded in InitScene_Step2 and unloaded in DestoryScene.
	/// </summary>
	private readonly string[] _load_se = new string[]{"se_0008", "se_0009"};
	/// <summary>
	/// Gates ManageUpdate from UpdateAfter; fnc_SetSceneData clears it for every known scene type,
	/// so after the first view build further updates come from explicit ManageUpdate calls.
	/// </summary>
	private bool _update_manage = true;
	private UserItemHolder item_holder = Singleton<UserItemHolder>.GetInstance();
	/// <summary>
	/// Whether the completion button and the campaign dialog's OK button are shown; it is raised
	/// when a build timer starts and dropped when a countdown reaches "0:00" or its timer stops.
	/// </summary>
	private bool _extend_btn_view_flg = true;
	private List<GameObject> _scroll_obj_list = new List<GameObject>();

	public override  void  AwakeBefore (){}

	public override  void  AwakeAfter (){}

	public override  void  Init ()
	{
		// Resets per-instance state; _mg_update_cnt starts at 180, so the first select-scene tick
		// passes the 180 threshold at once.
		_mg_scene_type = 0;
		_mg_manage_type = 0;
		_mg_manage_dialog_flg = false;
		_start_scene_chk = false;
		_chk_scene_flg = false;
		_chk_view_update_flg = false;
		_mg_update_cnt = 180;
		_mg_navi_type = 0;

		_mg_tmp_com_obj = null;
		_mg_tmp_sta_obj = null;
		_mg_tmp_club_obj = null;

		_staff_list_no = 0;

		_isNarrowDown = false;
		// The narrow-down button has two child states, "narrow" and "narrow-selected"; it starts
		// in the unselected one.
		Common.GetFindGameObj(_btn_can_put,"narrow").SetActive(true);
		Common.GetFindGameObj(_btn_can_put,"narrow-selected").SetActive(false);
		_btn_can_put.GetComponent<ButtonAction>().SetPlaySe("se_0001");
		// Each click flips both children, so exactly one stays active. The selected one decides
		// whether the list is narrowed, and the scroll position is then reset to rate 0.
		_btn_can_put.GetComponent<ButtonAction>().SetActionFunction(()=>{
			GameObject node_sel=Common.GetFindGameObj(_btn_can_put,"narrow-selected");
			node_sel.SetActive(!node_sel.activeSelf);
			GameObject node_nom=Common.GetFindGameObj(_btn_can_put,"narrow");
			node_nom.SetActive(!node_nom.activeSelf);
			if (node_sel.activeSelf) {
				ChangeStaffListByDeck(true);
			} else {

				ChangeStaffListByDeck(false);
			}
			_manage_staff_list.GetComponent<ScrollControlList>().SetPosY_fromRate(0,true,true);
		});
	}

	public override  void  InitScene ()
	{
		// Registers the manage scene event, resets StdManage's app and DB data, and starts the
		// first server request; IsStartSceneOK waits for that request through _start_scene_chk.
		AdvertiseTapjoy.GetInstance().TrackEvent("vev","manage",1);

		StdManage.initManageAppData();
		StdManage.initManageDBData();
		StartCoroutine("InitManageData");

		// 外部からコントロールするアセットグループの登録
		LoadBGAsset(ASSET_CTRL_KEY);

		//最初はリストを空にしておく
		ScrollControlList tmp_scl = _manage_staff_list.GetComponent<ScrollControlList>();
		// Empties the staff list and sets up its pooled base objects; the list stays empty until
		// the STAFF scene fills it.
		fnc_deleteStaffList();

			//リストの基準オブジェクトを作る
		GameObject node = (GameObject)Instantiate(Resources.Load("Prefabs/Manage/PlayerList")) as GameObject;
		// The template node stays inactive; CreateBaseObject builds the 8 pooled nodes from it.
		node.SetActive(false);
		
		tmp_scl.SetNum(0);		//Num設定しないと UpdateBaseObject が動かないので、ゼロを設定。終了時には更新されている
		tmp_scl.SetUseBaseObject(true);

		tmp_scl.SetReverseOffset(1); // スクロールを反転させる

		// The first callback refreshes a pooled node with its CharaDataEx. The second wires up a
		// node from the deck entry at the node's index in _mg_user_chara_list, with a selection
		// callback that puts that character into the focused slot.
		tmp_scl.CreateBaseObject(
			node,
			8,
			(ScrollControlListObject a_self,object a_temp)=>{

				StdChara.CharaDataEx t=(StdChara.CharaDataEx)a_temp;
				
				ManageListUnit n = a_self.gameObject.GetComponent<ManageListUnit>();
				n.SetCharaDetail(t);

			},
			(ScrollControlListObject a_self,object a_temp)=>{
				// 基準オブジェクト作成用の関数

				StdChara.CharaDataEx chara_data=(StdChara.CharaDataEx)a_temp;

				StdManage.ManageDeckCharaData deck_chara = _mg_user_chara_list[a_self.index];
				fnc_setupStaffNode( a_self.gameObject,deck_chara,
					(StdManage.ManageDeckCharaData target_chara)=>{
						
						// The slot to change is chosen by the current app manage type and the
						// focused slot number. The picked character's _man_id is stored as the
						// change reference, ChangeStaffData applies it, and ManageUpdate redraws.
						StdManage.ManageDeckUserData change_deck_data = StdManage.getChangeStaffDeckData(StdManage.getAppManageType(),StdManage.getManageDeckChangeManId());
						StdManage.setChangeStaffReferenceData(change_deck_data,target_chara._man_id);
						
						ChangeStaffData();
						AudioManager.PlaySe("se_0009");
						ManageUpdate(true);
						
					}
				);

			});

	}

	public override  bool  IsStartSceneOK ()
	{
		// The first start stage waits for both the asset group and InitManageData, which sets
		// _start_scene_chk only after the server reply has been stored.
		if (!Singleton<GameLib.GameAssetMgr>.GetInstance().IsEndLoadAsset(ASSET_CTRL_KEY))
			return false;

		return _start_scene_chk;
	}

	public override  void  StartScene ()
	{
		SetupBG();
	}

	public override  void  InitScene_Step2 ()
	{
		// Loads character icons, the assets of all three facility types under this scene's key,
		// and the sound effects; IsStartSceneOK_Step2 polls all three.
		GameLib.GameMgr.GetInstance().StartLoad_CharaIcon();
		Singleton<GameLib.GameAssetMgr>.GetInstance().StartLoadAsset_ManageAll(this, (int)ManageType.COMPANY,ASSET_CTRL_KEY);
		Singleton<GameLib.GameAssetMgr>.GetInstance().StartLoadAsset_ManageAll(this, (int)ManageType.STADIUM,ASSET_CTRL_KEY);
		Singleton<GameLib.GameAssetMgr>.GetInstance().StartLoadAsset_ManageAll(this, (int)ManageType.CLUBHOUSE,ASSET_CTRL_KEY);
		foreach (var se_name in _load_se) {
			AudioManager.LoadSe(se_name);
		}
	}

	public override  bool  IsStartSceneOK_Step2 ()
	{
		if (GameLib.GameMgr.GetInstance().IsLoading_CharaIcon())
			return false;

		if (!Singleton<GameLib.GameAssetMgr>.GetInstance().IsEndLoadAsset(ASSET_CTRL_KEY))
			return false;
		if (!AudioManager.GetInstance().IsLoadingEnd())
			return false;

		return true;
	}

	public override  void  StartScene_Step2 ()
	{
		// The first full view build happens here, before _chk_scene_flg enables ManageUpdate. The
		// login bonus notice is shown only when the scene has no tutorial.
		fnc_setManageViewData();
		_chk_scene_flg = true;
		ManageUpdate(true);
		if (!Singleton<SceneTutorialManager>.GetInstance().IsSceneHaveTutorial) {
			ConfirmLoiginBonus.ShowLoginBonusNotification();
		}
	}

	public override  void  Preparation ()
	{
	}

	public override  void  PreparationLast ()
	{
	}

	public override  void  StartBefore ()
	{
	}

	public override  void  StartAfter (){}

	public override  void  Ready ()
	{
	}

	public override  void  UpdateBefore ()
	{
	}

	public override  void  UpdateAfter (){
		if (_update_manage) {
			// Runs only while _update_manage is true; the first fnc_SetSceneData call turns it
			// off.
			ManageUpdate(_chk_scene_flg);
		}
	}

	public override  void  StartEndScene ()
	{
		// Uploads the staff deck; _chk_scene_flg drops when the upload ends, or at once if there
		// is no deck data, and IsEndSceneOK waits for that.
		StartCoroutine("UpdateChangeStaffData");
	}

	public override  bool  IsEndSceneOK ()
	{
		// The scene may end only after UpdateChangeStaffData has cleared _chk_scene_flg.
		bool tmp_bool = true;
		if (_chk_scene_flg) {
			tmp_bool = false;
		}
		return tmp_bool;
	}

	public override  void  DestoryScene ()
	{
		// 外部からコントロールするアセットグループを開放
		GameLib.GameAssetMgr cInstance	= Singleton<GameLib.GameAssetMgr>.GetInstance();
		// Releases the asset group, the sound effects and the loaded character data taken in
		// InitScene_Step2.
		cInstance.ReleaseAsset( ASSET_CTRL_KEY, false );
		foreach (var se_name in _load_se) {
			AudioManager.UnloadSe(se_name);
		}
		GameLib.GameMgr.GetInstance().ReleaseChara();
	}

	/// <summary>
	/// Sort dialog created by ListSortParamInit; ChangeStaffList reads its sort and filter, so
	/// ListSortParamInit must run first, which happens on entering the STAFF scene.
	/// </summary>
	private ConfirmSort _confirm_sort;

	public void ManageUpdate( bool a_start_chk)
	{
		// False until the scene has started, so early calls from UpdateAfter do nothing.
		if( a_start_chk == false)	{ return; }

		//Scene状態遷移
		int scene_type = StdManage.getAppSceneType();
		if (_mg_scene_type != scene_type) {
			_mg_scene_type = scene_type;
			_scene_change_flg = true;
		}


		// Each scene type does its entry work once, when _scene_change_flg is set, and its
		// per-call work every time. CheakUpdateManageData calls back into this method, but by then
		// the flag is cleared, so it does not loop.
		switch (_mg_scene_type) {
			case (int)SceneType.SELECT:
				if (_scene_change_flg) {
					// Entering SELECT clears the type selection, reloads user data, focuses slot
					// 1, clears the act log and resets the navi counter to 0.
					StartCoroutine("CheakUpdateManageData");
					//条件修正
					_mg_manage_type = (int)ManageType.NON;
					fnc_setManagerUserData();
					StdManage.setManageDeckChangeManId(1);
					StdManage.setManageStaffListCreateFlg(false);
					fnc_deleteActLogList();
					_mg_update_cnt = 0;

					_chk_view_update_flg = true;
					_scene_change_flg = false;

				}
				//ここから背景演出
				_mg_update_cnt++;
				// Example: from 0 the counter reaches 181 after 181 calls; the navi text then
				// advances and the counter restarts at 0.
				if (180 < _mg_update_cnt) {
					fnc_SetManageSelectNaviViewData();
					_mg_update_cnt = 0;
				}
				//ここまで背景演出
				break;
			case (int)SceneType.DETAIL:
				if (_scene_change_flg) {
					int manage_type = StdManage.getAppManageType();
					// Adopts the manage type chosen before entering DETAIL so the detail view
					// shows that facility.
					if (_mg_manage_type != manage_type) {
						//詳細画面に入ってからタイプが変更された時に表示されないための処理
						_mg_manage_type = manage_type;
					}
					StartCoroutine("CheakUpdateManageData");
					_scene_change_flg = false;
				}
				//サーバによる拡張処理*ここから*
				if (StdManage.getManageUpdateDataFlg()&&!_isLoading) {
					StartCoroutine("UpdateManageExtendData");
					StdManage.setManageUpdateDataFlg(false,StdManage.UpdateType.NONE);
				}
				//サーバによる拡張処理*ここまで*

				//拡張画面の処理*ここから*
				bool manage_dialog = StdManage.getAppDialogViewFlg();
				// A change in the dialog flag forces a redraw so the extend or campaign dialog
				// opens or closes.
				if (_mg_manage_dialog_flg != manage_dialog) {
					_mg_manage_dialog_flg = manage_dialog;
					_chk_view_update_flg = true;
					Singleton<SceneTutorialManager>.GetInstance().IsTutorialStop = false;
				}
				//拡張画面表示処理*ここまで*
				break;
			case (int)SceneType.STAFF:
				
				TabControl tmp_tab_set = _staff_select_tab.gameObject.GetComponent<TabControl>();
				// Entering STAFF selects the tab of the current type, focuses slot 1, creates the
				// sort dialog and builds the list from _mg_user_chara_list; ListSortParamInit must
				// come before the list build because it re-sorts that list.
				if (_scene_change_flg) {
					//condition修正
					tmp_tab_set = _staff_select_tab.gameObject.GetComponent<TabControl>();
					tmp_tab_set.ChangeTab((int)_mg_manage_type);
					StdManage.setManageDeckChangeManId(1);

					_chk_view_update_flg = true;
					_scene_change_flg = false;
					ListSortParamInit();
					_staff_list_no=0;
					fnc_createStaffList(_mg_user_chara_list);
				}

				//タブの切り替え*ここから*
				int tab_index = tmp_tab_set.getTabIndex();

				// A tab change switches the manage type, reloads that type's data and resets the
				// focus to slot 1.
				if (_mg_manage_type != tab_index) {       //変更があったときにスタッフリストを更新する
					_mg_manage_type = tab_index;
					StdManage.setAppManageType((int)_mg_manage_type);
					fnc_setManagerUserData();
					StdManage.setManageDeckChangeManId(1);
					_staff_list_no=0;
					_chk_view_update_flg = true;
				}
				//タブの切り替え*ここまで*


				if(    StdManage.getManageUpdateDataFlg()  ){
					StdManage.setManageUpdateDataFlg(false,StdManage.UpdateType.NONE);
				}

				// Other code requests a list rebuild through this flag; it is cleared before the
				// rebuild.
				if (StdManage.getManageStaffListCreateFlg()) {
					StdManage.setManageStaffListCreateFlg(false);
					fnc_updateStaffList();
				}
				break;
			default:
				break;
		}

		if (_chk_view_update_flg) {
			fnc_setManageViewData();
		}

		// Starts or stops the per-facility build timers on each pass, including passes where
		// nothing else changed.
		ChkManageTimerAct();
	}

	/**
 * マネージ処理用の初期化処理
 */
	IEnumerator InitManageData()
	{
		Dictionary<string, object> set_query = new Dictionary<string, object>();

		// The tutorial flag is sent only when the scene has a tutorial.
		if (Singleton<SceneTutorialManager>.GetInstance().IsSceneHaveTutorial) {
			set_query["tutorial_flg"] = 1;
			Debug.Log("manage tutorial flg:" + set_query["tutorial_flg"]);
		}


		_http_loader = new HttpLoader();
		_http_loader.Startup();
		_http_loader.AddRequest(
				"scene_start",
				Common.GetWebServerURL("web/manage/get_manage_data.php"),
				set_query,
				HttpRequest2.SIMPLE_MODE.NONE,
				true
		);
		_http_loader.StartRequest();
		// Polls once per frame until the request completes; the response is then read under the
		// same key it was added with.
		while(!_http_loader.IsCmpAll()) {
			yield return 0;
		}
		Dictionary<string, object> result_data = _http_loader.GetResponceData("scene_start");

		// Stores the reply in StdManage first, because the common and user data getters below read
		// from it.
		StdManage.setManageDBData(result_data);
		fnc_setManagerCommonData();
		fnc_setManagerUserData();

		int chk_num = _mg_next_manage_base_data_list[_mg_manage_type]._speed_use_num;
		// Opens the first start check; IsStartSceneOK returns true once the asset group has also
		// finished.
		_start_scene_chk = true;                        // シーンのスタートチェックOK
	}

	IEnumerator UpdateManageExtendData()
	{
		_isLoading=true;
		Dictionary<string, object> set_query = new Dictionary<string, object>();
		// The extend request carries the dialog type, facility type and heart cost of the next
		// level, together with the current deck.
		set_query["update_type"] = StdManage.getDialogManageType();
		set_query["type"] = _mg_manage_type;
		set_query["use_item_num"] = _mg_next_manage_base_data._speed_use_num;

		List<StdManage.ManageDeckUserData> tmp_all_deck_data =StdManage.getAllStaffDeckData();
		string  update_type = string.Empty;
		string update_man_id = string.Empty;
		string update_chara_id = string.Empty;
		
		// Joins the deck entries into three comma-separated strings in the same order. Example:
		// entries (type 0, man 1, chara 15) and (type 0, man 2, chara 22) give "0,0", "1,2" and
		// "15,22".
		for (int i = 0; i < tmp_all_deck_data.Count; i++) {
			if (i != 0) {
				update_type += ",";
				update_man_id += ",";
				update_chara_id += ",";
			}
			update_type += tmp_all_deck_data[i]._type.ToString();
			update_man_id += tmp_all_deck_data[i]._man_id.ToString();
			update_chara_id += tmp_all_deck_data[i]._chara_id.ToString();
	
		}
		Debug.Log("update_type:"+update_type);
		Debug.Log("update_man_id:"+update_man_id);
		Debug.Log("update_chara_id:"+update_chara_id);
		set_query["deck_type"] = update_type;
		set_query["deck_man_id"] = update_man_id;
		set_query["chara_man_id"] = update_chara_id;

		_http_loader = new HttpLoader();
		_http_loader.Startup();
		_http_loader.AddRequest(
				"scene_extend",
				Common.GetWebServerURL("web/manage/exe_manage_extend.php"),
				set_query,
				HttpRequest2.SIMPLE_MODE.NONE,
				true
		);
		_http_loader.StartRequest();
		while(!_http_loader.IsCmpAll()) {
			yield return 0;
		}
		Dictionary<string, object> result_data = _http_loader.GetResponceData("scene_extend");

		// After the reply the dialog is closed both in StdManage and locally, the tutorial
		// resumes, and ManageUpdate redraws before _isLoading is released.
		StdManage.setManageExtendDBData(result_data);
		fnc_setManagerUserData();
		StdManage.setAppDialogViewFlg(false);
		_mg_manage_dialog_flg = false;
		_chk_view_update_flg = true;
		Singleton<SceneTutorialManager>.GetInstance().IsTutorialStop = false;

		Common.Log2("fnc_Sucess_extend call_back!!");
		ManageUpdate(true);
		_isLoading=false;
	}

	IEnumerator UpdateChangeStaffData()
	{
		//スタッフ変更した際の処理
		
		List<StdManage.ManageDeckUserData> tmp_all_deck_data =StdManage.getAllStaffDeckData();
		string  update_type = string.Empty;
		string update_man_id = string.Empty;
		string update_chara_id = string.Empty;

		for (int i = 0; i < tmp_all_deck_data.Count; i++) {
			if (i != 0) {
				update_type += ",";
				update_man_id += ",";
				update_chara_id += ",";
			}
			update_type += tmp_all_deck_data[i]._type.ToString();
			update_man_id += tmp_all_deck_data[i]._man_id.ToString();
			update_chara_id += tmp_all_deck_data[i]._chara_id.ToString();
		}
		Dictionary<string, object> set_query = new Dictionary<string, object>();
		Debug.Log("update_type:"+update_type);
		Debug.Log("update_man_id:"+update_man_id);
		Debug.Log("update_chara_id:"+update_chara_id);

		set_query["type"] = update_type;
		set_query["deck_man_id"] = update_man_id;
		set_query["chara_man_id"] = update_chara_id;
		// No deck entries means an empty type string, so no request is made and the scene may end
		// at once.
		if (update_type != string.Empty) {
			_http_loader = new HttpLoader();
			_http_loader.Startup();
			_http_loader.AddRequest(
					"scene_change_staff",
					Common.GetWebServerURL("web/manage/exe_change_staff.php"),
					set_query,
					HttpRequest2.SIMPLE_MODE.NONE,
					true
			);
			_http_loader.StartRequest();
			while(!_http_loader.IsCmpAll()) {
				yield return 0;
			}
			Dictionary<string, object> result_data = _http_loader.GetResponceData("scene_change_staff");

			StdManage.setManageStaffDBData(result_data);
			fnc_setManagerUserData();
			StdManage.getManageDeckUserData(_mg_manage_type);

			StdManage.setAppDialogViewFlg(false);
			// Clears _chk_scene_flg, which lets IsEndSceneOK return true, and asks for a list
			// rebuild.
			StdManage.setManageStaffListCreateFlg(true);

			_chk_scene_flg = false;
			Debug.Log("fnc_Sucess_change_staff call_back!!");
		}else{
			_chk_scene_flg = false;
			yield return 1;
		}
	}

	IEnumerator CheakUpdateManageData()
	{

		Dictionary<string, object> set_query = new Dictionary<string, object>();
		// Update type 1 (SELECT) skips the request; DETAIL and STAFF use 0 and ask the server for
		// changes.
		int set_update_type = 0;
		if (_mg_scene_type == (int)SceneType.SELECT) {               //スレクトシーンの時
			set_update_type = 1;   //何もしない
		} else 
		if (_mg_scene_type == (int)SceneType.DETAIL) {               //詳細シーンの時
			set_update_type = 0;   //詳細の更新
		} else
		if (_mg_scene_type == (int)SceneType.STAFF) {               //スタッフシーンの時
			set_update_type = 0;   //スレと一緒の処理
		}
		fnc_setManagerCommonData();
		fnc_setManagerUserData();


		bool start_load_panel = false;

		if (set_update_type == 0) {            //詳細とスタッフ用の処理

			// The loading panel is shown for DETAIL and STAFF whether or not a request is needed,
			// and hidden at the end.
			GameLib.GameMgr.GetInstance().StartLoadingPanel();
			start_load_panel = true;
			// The request is sent only when StdManage reports that the stored facility data needs
			// refreshing. It sends the facility type and the current level.
			bool update = StdManage.IsUpdateManageData(_mg_manage_user_data_list);
			if (update) {

				set_query["update_type"] = set_update_type;
				set_query["type"] = _mg_manage_type;
				set_query["lv"] = _mg_manage_user_data._lv;
				_http_loader = new HttpLoader();
				_http_loader.Startup();
				_http_loader.AddRequest(
						"chk_update",
						Common.GetWebServerURL("web/manage/exe_chk_manage_data.php"),
						set_query,
						HttpRequest2.SIMPLE_MODE.NONE,
						true
				);
				_http_loader.StartRequest();
				while(!_http_loader.IsCmpAll()) {
					yield return 0;
				}
				Dictionary<string, object> result_data = _http_loader.GetResponceData("chk_update");


				// After the reply, character icons are reloaded before the act log is rebuilt,
				// because the log nodes show those icons.
				StdManage.cheakManageDBData(result_data);

				//くるくるアイコンダウンロード
				GameLib.GameMgr.GetInstance().StartLoad_CharaIcon();
				while (GameLib.GameMgr.GetInstance().IsLoading_CharaIcon()) {
					yield return 0;
				}
				Singleton<SceneTutorialManager>.GetInstance().IsTutorialStop = false;
				fnc_deleteActLogList();
				UpdateActLogListData();

			}
		} else {
			// SELECT waits one frame and then redraws like the other scenes.
			yield return 1;
		}

		// Redraws, refreshes the countdown text and then closes the loading panel if this call
		// opened it.
		_chk_view_update_flg = true;
		ManageUpdate(true);
		UpdateBuildingTime();
		if (start_load_panel) {
			GameLib.GameMgr.GetInstance().EndLoadingPanel();
		}
		Debug.Log("chk call back end");
	}

	/**
	 * リストのリセットを行う
	 * @param	void なし
	 * @return	void なし
	 */
	private void fnc_deleteStaffList()
	{
		ScrollControlList tmp_scl = _manage_staff_list.GetComponent<ScrollControlList>();
		
		// Destroys the child nodes and clears the list's bookkeeping so CreateBaseObject or a
		// later rebuild starts from zero.
		Common.DeleteChildAll(_manage_staff_list);
		tmp_scl.ClearObjectList();
		tmp_scl.ClearRendererList();
		tmp_scl.SetNum(0);		// 先にNumを 0 にしておかないと、UpdateBaseObjectの時にClearRendererListと

		Common.Log2("リストリセット");

	}


	/**
	 * リストの作成。最初に一回だけ作る
	 * @param	void なし
	 * @return	void なし
	 */
	private void fnc_createStaffList(List<StdManage.ManageDeckCharaData> src_list)
	{

		Debug.Log("fnc_createStaffList");
		ScrollControlList tmp_scl = _manage_staff_list.GetComponent<ScrollControlList>();

		// The display list is the character data of src_list, reduced by IsOutChara when narrowing
		// is on; the update flag makes fnc_updateStaffList push it.
		List<StdChara.CharaDataEx> tmp_list= GetListCharaList(src_list);
		
		_dispCharaDataList=tmp_list;
		
		_isDispCharaListUpdate=true;

		
		Common.Log2("リスト作成");


		tmp_scl.SetNum(0);

		//リストの項目数変更
		fnc_updateStaffList();
		
	}

	public void fnc_updateStaffList()
	{

		Debug.Log("fnc_updateStaffList");
		ScrollControlList tmp_scl = _manage_staff_list.GetComponent<ScrollControlList>();
		
		
		// Pushes the display list into the scroll list only when it changed. UpdateBaseObject runs
		// on every call so the pooled nodes redraw from the current data.
		if(_isDispCharaListUpdate){
			List<System.Object> dispList = new List<System.Object>();
			
			for(int i=0;i<_dispCharaDataList.Count;i++){

				dispList.Add(_dispCharaDataList[i]);

			}

			tmp_scl.SetBaseObjectList(dispList);

			tmp_scl.UpdatePos();
			_isDispCharaListUpdate =false;
		}

		tmp_scl.UpdateBaseObject();          //リストの項目数変更処理が終わったあとに作成する
		
		Common.Log2("リスト更新");
	}



	/**
	 * リストの中身の作成
	 * @param	staff_node		作成するリストの中身node
	 * @param	src_data		表示するデータ
	 * @param	delegate_func	処理に対応した関数
	 * @return	void なし
	 */
	private void fnc_setupStaffNode(GameObject staff_node,StdManage.ManageDeckCharaData src_data,System.Action<StdManage.ManageDeckCharaData> select_callback)
	{
		// Sets up one pooled list node. The icon becomes the tap target, and placement,
		// selectability and detail button depend on where the character already is.
		ManageListUnit chara_list_unit= staff_node.GetComponent<ManageListUnit>();
		StdChara.CharaDataEx tmp_chara_data =src_data._chara_data;
		
		GameObject btn_node1=Common.GetFindGameObj_formPath(staff_node,"Icon");
		ObjectIcon tmp_icon = btn_node1.GetComponent<ObjectIcon>();
		BoxCollider2D bc2d = btn_node1.GetComponent<BoxCollider2D>();
		// The icon needs a BoxCollider2D for ButtonAction to receive taps; one is added only when
		// missing.
		if(bc2d==null){
			btn_node1.AddComponent(typeof(BoxCollider2D));
		}

		ButtonAction tmp_btn_act = Common.Add_OR_GetComponent<ButtonAction>(btn_node1);
		if (tmp_btn_act != null) {
			tmp_btn_act._invalid_flg = false;
			tmp_btn_act.SetUserParamObj(src_data);
			
			// The node's deck entry is stored on the button, so a tap reports the entry bound at
			// setup time. isListBtnPush tells the next staff view build to advance the focused
			// slot.
			tmp_btn_act.SetActionFunction2((ButtonAction a_btn)=> {
			
				StdManage.ManageDeckCharaData deck_chara =(StdManage.ManageDeckCharaData)a_btn.GetUserParamObj();
				
				if(select_callback!=null ){
					isListBtnPush=true;
					select_callback(deck_chara);
				}


			});
		}

		
		//所属場所によって変更するノードを一先ず削除
		
		chara_list_unit._in_company_obj.SetActive(false);
		chara_list_unit._in_stadium_obj.SetActive(false);
		chara_list_unit._in_clubhouse_obj.SetActive(false);
		
		// Shows the badge of the facility the character is placed in; deck type 0, 1 and 2 pick
		// the company, stadium and clubhouse badge, and any other value shows none.
		switch(src_data._equip_deck_type) {
			case 0:	//会社
				chara_list_unit._in_company_obj.SetActive(true);
				break;
			case 1:	//球場
				chara_list_unit._in_stadium_obj.SetActive(true);
				break;
			case 2:	//クラブハウス
				chara_list_unit._in_clubhouse_obj.SetActive(true);
				break;
			default:
				break;
		}

		// A character already placed in any facility is disabled and marked as not selectable.
		if(src_data._equip_deck_type!=(int)StdDeck.TYPE.NONE){
			//他の施設にセット済みは選択出来ない
			tmp_btn_act._invalid_flg =true;
			chara_list_unit._no_select_list_obj.SetActive(true);
			chara_list_unit._no_select_staff_obj.SetActive(true);
		}

		tmp_icon.SetExpeditionActive(false);
		tmp_icon.SetDeckParamActive(false);
		tmp_icon.SetInjury(false);
		tmp_icon.SetRarity(src_data._chara_data._rarity,src_data._chara_data._rank);
		
		
		tmp_icon.SetBackActive(true);
			
		//詳細
		if(chara_list_unit._detail_btn){
			chara_list_unit._detail_btn.SetActionFunction(()=>{
				ShowCharaDetailWindow(tmp_chara_data);
			});
			
		}

		// The detail button is hidden when the character cannot be picked: flagged by the list,
		// already placed, or on an expedition.
		if(src_data._view_list_flg!=(int)StdChara.SORT_NOT_SELECT.NONE||src_data._equip_deck_type!=(int)StdDeck.TYPE.NONE||src_data._chara_data._expedition_join>0){
			//凡例で選択不能状態なら非表示
			chara_list_unit._detail_btn.gameObject.SetActive(false);
		}else{
			chara_list_unit._detail_btn.gameObject.SetActive(true);
		}
		//凡例テキスト表示
		if(src_data._view_list_flg==(int)StdChara.SORT_NOT_SELECT.FULL_NUM) {
			tmp_btn_act._invalid_flg =true;
			chara_list_unit._no_select_team_obj.SetActive(true);
			chara_list_unit._no_select_list_obj.SetActive(true);
		}
		else if(src_data._view_list_flg==(int)StdChara.SORT_NOT_SELECT.INJURY) {
			tmp_btn_act._invalid_flg =true;
			chara_list_unit._no_select_injury_obj.SetActive(true);
			chara_list_unit._no_select_list_obj.SetActive(true);
		}else if(src_data._chara_data._expedition_join>0) {
			tmp_btn_act._invalid_flg =true;
			chara_list_unit._no_select_expedition_obj.SetActive(true);
			chara_list_unit._no_select_list_obj.SetActive(true);
		}
		
	}


	private void fnc_deleteActLogList()
	{
		ScrollControlList tmp_scl = _manage_act_log_list.GetComponent<ScrollControlList>();
		
		
		// Besides clearing the nodes, it resets the scroll offset and points the list camera back
		// at this list so the next log starts at the top.
		Common.DeleteChildAll(_manage_act_log_list);
		tmp_scl.ClearObjectList();
		tmp_scl.ClearRendererList();
		tmp_scl.SetNum(0);		// 先にNumを 0 にしておかないと、UpdateBaseObjectの時にClearRendererListと

		//リストのオフセット位置も初期化
		tmp_scl.SetParentOffset(Vector3.zero);			//スクロール位置リセット
		tmp_scl.GetCamera().SetTarget(tmp_scl);

	}

	/**
	 * リストの作成。最初に一回だけ作る
	 * @param	void なし
	 * @return	void なし
	 */
	private void fnc_createActLogList(List<StdManage.ManageCharaActLogData> src_list)
	{
		ScrollControlList tmp_scl = _manage_act_log_list.GetComponent<ScrollControlList>();
		
		fnc_deleteActLogList();
		
		// Entries with a non-positive _chara_id are skipped. Each other entry gets a copy of the
		// template, stored on the entry's _work_obj, and is appended at the list's current count.
		for (int i = 0;i < src_list.Count;i++ ) {
			if (src_list[i]._chara_id <= 0) {
				continue;
			}
			GameObject new_node=(GameObject)Instantiate(_manage_act_log_node_org);
			StdManage.ManageCharaActLogData a_data = src_list[i];
			a_data._work_obj = new_node;
			new_node.SetActive(true);
			fnc_setupActLogNode(new_node, src_list[i]);
			tmp_scl.SetObjectParam(ref new_node,tmp_scl.GetNum());
			tmp_scl.AddNum(new_node,-1,-1);
		}
		// Rescales the scroll bar to the new number of entries when the list has one.
		ScrollControlListBar tmp_sclb = tmp_scl.GetBar();
		if (tmp_sclb != null) {
			tmp_sclb.SetScale();
		}


	}

	/**
	 * リストの中身の作成
	 * @param	log_node		作成するリストの中身node
	 * @param	src_data		表示するデータ
	 * @return	void なし
	 */
	private static void fnc_setupActLogNode(GameObject log_node,StdManage.ManageCharaActLogData src_data )
	{
		GameObject icon_node = Common.GetFindGameObj(log_node,"Icon");
		ObjectIcon tmp_icon = icon_node.GetComponent<ObjectIcon>();
		// Looks up the character by id for the icon; the time fields and three message lines are
		// then written into the normal layout.
		StdChara.CharaDataEx tmp_chara_data = GameLib.GameMgr.GetInstance().GetCharaData_fromCharaId(src_data._chara_id);
		tmp_icon.SetIcon(	tmp_chara_data,ObjectIcon.SIZE.SIZE_76,ObjectIcon.FRAME.TOUCH,true);

		tmp_icon.SetExpeditionActive(false);
		tmp_icon.SetDeckParamActive(false);
		tmp_icon.SetInjury(false);
		tmp_icon.SetBackActive(true);

		//文字列を設定するオブジェクトを取得
		GameObject case_normal = Common.GetFindGameObj(log_node,"_case_normal_message");
		GameObject case_lvup = Common.GetFindGameObj(log_node,"_case_lvup_message");
		GameObject day_node =Common.GetFindGameObj(case_normal,"_dytext_message_day");

		// Both layouts start hidden; only the normal one is shown again, and the day field is
		// hidden when the entry's day flag is off.
		case_normal.SetActive(false);
		case_lvup.SetActive(false);

		if (!src_data._act_day_view_flg) {
			day_node.SetActive(false);
		}
		Common.SetFindTextVal(case_normal,"_dytext_message_day",src_data._act_day,0);
		Common.SetFindTextVal(case_normal,"_dytext_message_time",src_data._act_time,0);
		Common.SetFindTextVal(case_normal,"_dytext_message1",src_data._act_message_01,0);
		Common.SetFindTextVal(case_normal,"_dytext_message2",src_data._act_message_02,0);
		Common.SetFindTextVal(case_normal,"_dytext_message3",src_data._act_message_03,0);
		
		
		
		
		case_normal.SetActive(true);

	}

	/**
	 * リストの選択処理
	 * @param	staff_node		作成するリストの中身node
	 * @return	void なし
	 */
	private void fnc_SelectStaffNode(GameObject staff_node)
	{
		// Fills the selected-staff panel from _detail_chara_data, so the caller must set a
		// non-null character first.
		GameObject normal_obj = Common.GetFindGameObj(staff_node,"Normal(非選択時に表示)");
		GameObject selected_obj = Common.GetFindGameObj(staff_node,"Selected(選択時に表示)");

		GameObject node_LEVELMAX= Common.GetFindGameObj_formPath(staff_node,"Chara_name1/texts/text_LEVELMAX");
		GameObject node_next= Common.GetFindGameObj_formPath(staff_node,"Chara_name1/texts/text_next");

		normal_obj.SetActive(true);
		selected_obj.SetActive(false);
		// スタッフデータの詳細

		StdChara.CharaDataEx tmp_chara_data = _detail_chara_data;

		Common.SetFindTextVal(staff_node, "_dytext_name", tmp_chara_data._name, 0);
		Common.SetFindTextVal(staff_node, "_dytext_furigana", tmp_chara_data._furigana, 0);
		Common.SetFindTextVal(staff_node, "_dytext_lv", tmp_chara_data._lv.ToString(), 0);

		//次のレベルまで必要な孟検事
		int next_exp = StdChara.GetNextExp(tmp_chara_data);

		// GetNextExp returning -1 means the character is at max level: the level-max marker
		// replaces the next-exp text, which is cleared.
		if (next_exp == -1) {
			if(node_LEVELMAX!=null){
				node_LEVELMAX.SetActive(true);
			}
			if(node_next!=null){
				node_next.SetActive(false);
			}
			Common.SetFindTextVal(staff_node, "_dytext_next",string.Empty, 0);
		} else {
			if(node_LEVELMAX!=null){
				node_LEVELMAX.SetActive(false);
			}
			if(node_next!=null){
				node_next.SetActive(true);
			}
			Common.SetFindTextVal(staff_node, "_dytext_next", next_exp.ToString(), 0);
		}


		//会社適正
		Common.SetFindTextVal(staff_node,"_dytext_status4",tmp_chara_data._company.ToString(),0);
		//スタジアム適正
		Common.SetFindTextVal(staff_node,"_dytext_status5",tmp_chara_data._stadium.ToString(),0);
		//クラブハウス適正
		Common.SetFindTextVal(staff_node,"_dytext_status6",tmp_chara_data._clubhouse.ToString(),0);


		// Writes the gain this character would give the current facility type, then redraws the
		// icon on the middle layer of the Scroll sort layer.
		fnc_SelectStaffNode_Param(staff_node,_detail_chara_data);
		GameObject icon_node =Common.GetFindGameObj(staff_node,"Icon");
		ObjectIcon tmp_icon = icon_node.GetComponent<ObjectIcon>();
		tmp_icon.SetIcon(_detail_chara_data,ObjectIcon.SIZE.SIZE_76,ObjectIcon.FRAME.NOT_TOUCH,true);

		tmp_icon.SetExpeditionActive(false);
		tmp_icon.SetDeckParamActive(false);
		tmp_icon.SetInjury(false);
		tmp_icon.SetRarity(_detail_chara_data._rarity,_detail_chara_data._rank);
		
		
		tmp_icon.SetBackActive(true);
		tmp_icon.SetLayer("Scroll","middle",10);
		GameObject detail_node = Common.GetFindGameObj(staff_node,"btn_detail");

		ButtonAction detail_act = detail_node.GetComponent<ButtonAction>();
		
		detail_act.SetActionFunction(()=>{
			ShowCharaDetailWindow(_detail_chara_data);
		});


	}
	/**
	 * リストの選択処理
	 * @param	staff_node		作成するリストの中身node
	 * @param	chara_data		表示するデータ
	 * @return	void なし
	 */
	public void fnc_SelectStaffNode_Param( GameObject staff_node,StdChara.CharaDataEx chara_data)
	{
		string point = "0";
		string status_text = "獲得數值";
		
		// The gain comes from fnc_staff_param_value using the stat that matches the facility, with
		// a unit suffix per type. Example: a value of 1234 formats as "+1,234" before the suffix.
		switch (_mg_manage_type) {
			case (int)ManageType.COMPANY:
				point = "+" + fnc_staff_param_value((int)ManageType.COMPANY,chara_data._company).ToString("#,0") + "G";
				status_text = "金幣";
				break;
			case (int)ManageType.STADIUM:
				point = "+" + fnc_staff_param_value((int)ManageType.STADIUM,chara_data._stadium).ToString("#,0") + "人";
				status_text = "球迷數";
				break;
			case (int)ManageType.CLUBHOUSE:
				point = "+" + fnc_staff_param_value((int)ManageType.CLUBHOUSE,chara_data._clubhouse).ToString("#,0") + "exp";
				status_text = "經驗値";
				break;
			default:
				break;
		}
		// Nodes with a ManageListUnit get their text through its fields; others are looked up by
		// child name. The {0,-3} format pads text shorter than three characters on the right.
		ManageListUnit tmp_mu = staff_node.GetComponent<ManageListUnit>();
		if (tmp_mu != null) {
			tmp_mu._manage_status_title_text.SetText((string.Format("{0,-3}",status_text)),0);
			tmp_mu._manage_status_num_text.SetText((string.Format("{0,-3}",point)),0);
		}else{
			Common.SetFindTextVal(staff_node,"text_status_title",(string.Format("{0,-3}",status_text)),0);
			Common.SetFindTextVal(staff_node,"_dytext_count",(string.Format("{0,-3}",point)),0);
		}
	}

	/**
	 * マネージ用データ
	 * @param	void なし
	 * @return	void なし
	 */
	private void fnc_setManagerCommonData()
	{
		// Copies scene type, facility type and dialog flag from StdManage; both request coroutines
		// call this before reading user data.
		_mg_scene_type = StdManage.getAppSceneType();           // シーン状態を取ってくる
		_mg_manage_type = StdManage.getAppManageType();         // 選択したマネージのタイプを取ってくる
		_mg_manage_dialog_flg = StdManage.getAppDialogViewFlg();// 拡張ダイアログの状態を受け取る
	}
	/**
	 * マネージ用データをセット
	 * @param	void なし
	 * @return	void なし
	 */
	private void fnc_setManagerUserData()
	{
		_mg_manage_user_data_list =StdManage.getManageUserDataList();
		_mg_manage_base_data_list =StdManage.getManageBuildDataList(0);
		_mg_next_manage_base_data_list  =StdManage.getManageBuildDataList(1);
		
		// A negative type leaves the single-type selections unchanged; the lists are refreshed in
		// either case, and so are staff and user character data.
		if (0 <= _mg_manage_type) {

			_mg_manage_user_data =_mg_manage_user_data_list[_mg_manage_type];
			_mg_manage_base_data =_mg_manage_base_data_list[_mg_manage_type];
			_mg_next_manage_base_data =_mg_next_manage_base_data_list[_mg_manage_type];
		}
		fnc_setStaffCharaData();
		fnc_setUserCharaData();
	}
	/**
	 * 拡張するために必要な処理
	 * @param	void なし
	 * @return	void なし
	 */

	private static void fnc_chkManageExtend()
	{
		// Extension is allowed only when a next level exists, that is the next level differs from
		// the current one, and the gold held is at least its cost.
		if (_mg_manage_base_data._lv != _mg_next_manage_base_data._lv) {
			if (_mg_next_manage_base_data._need_gold <= UserData.GetGold(false)) {  
				StdManage.setAppManageExtendFlg(true);
			} else {
				StdManage.setAppManageExtendFlg(false);
			}
		} else {
			StdManage.setAppManageExtendFlg(false);
		}
	}
	/**
	 * スタッフのデータをセット
	 * @param	void なし
	 * @return	void なし
	 */
	private static void fnc_setStaffCharaData()
	{
		_mg_staff_chara_list = StdManage.getManageDeckUserData(_mg_manage_type);
	}
	private void fnc_setUserCharaData()
	{
		List<StdManage.ManageDeckCharaData> user_data_all = StdManage.getUserCharaData();
		List<StdManage.ManageDeckCharaData> user_sort_list=StdManage.getManageStaffSortCharaDatalist();

		// On the STAFF screen a sort stored in StdManage keeps the existing display order;
		// otherwise the list is re-sorted for the current facility type.
		if (_mg_scene_type == (int)SceneType.STAFF) {
			if(user_sort_list.Count >0){
				//リストに保存してある場合はこちら クリアされるまで保存される
				Dictionary<int,StdChara.CharaDataEx> sort_set_list= new Dictionary<int, StdChara.CharaDataEx> ();
				for (int i=0; i<user_data_all.Count; i++) {
					sort_set_list.Add(i,user_data_all[i]._chara_data);
				}
				Common.Log2("@@@fnc_setUserCharaData chara list use sort data");

			}else{
				_mg_user_chara_list = StdManage.getSortUserCharaData(user_data_all,_mg_manage_type);	
				Common.Log2("@@@fnc_setUserCharaData chara list normal");
			}

		}else{
			_mg_user_chara_list = StdManage.getSortUserCharaData(user_data_all,_mg_manage_type);
		}


	}


	/**
	 * スタッフのパラメータ
	 * @param	a_type スタッフのタイプ
	 * @return	void なし
	 */
	private static long fnc_getStaffCharaSumParam( int a_type)
	{
		// Sums the gain of each occupied slot (positive _man_id) of the given facility type, using
		// the stat that matches that type; an unknown type gives 0.
		long sum_param = 0;
		List<StdManage.ManageDeckCharaData> tmp_staff_list = StdManage.getManageDeckUserData(a_type);
		switch (a_type) {
			case (int)ManageType.COMPANY:
				
				for (int i = 0;i < tmp_staff_list.Count;i++ ) {
					if (0 < tmp_staff_list[i]._man_id) {
						sum_param += fnc_staff_param_value(a_type, tmp_staff_list[i]._chara_data._company);
					}
				}
				break;
			case (int)ManageType.STADIUM:
				for (int i = 0;i < tmp_staff_list.Count;i++ ) {
					if (0 < tmp_staff_list[i]._man_id) {
						sum_param += fnc_staff_param_value(a_type, tmp_staff_list[i]._chara_data._stadium);
					}
				}
				break;
			case (int)ManageType.CLUBHOUSE:
				for (int i = 0;i < tmp_staff_list.Count;i++ ) {
					if (0 < tmp_staff_list[i]._man_id) {
						sum_param += fnc_staff_param_value(a_type, (int)tmp_staff_list[i]._chara_data._clubhouse);
					}
				}
				break;
			default:
				break;
			
		}
		return sum_param;
	}
	private static int fnc_staff_param_value( int a_type,int a_param)
	{
		int ret = 0;
		// The stat is scaled against 99 and a per-type rate, with the rate array indexed by the
		// type value. Example: stat 50, rate 0.08, base value 1000 gives 50/99 × 0.08 × 1000 ≈
		// 40.4, rounded up to 41; stat 99 gives 80.
		float max_param = 99;
		float[] rank_param = {
			0.08f,
			0.05f,
			0.03f
		};
		float percent = (float)a_param / (float)max_param;
		float upper = percent * rank_param[a_type];
		float sum = (float)_mg_manage_base_data_list[a_type]._base_val * upper;
		ret = (int)System.Math.Ceiling(sum);
		return ret;
	}
	
	/**
	 * 表示
	 * @param	void なし
	 * @return	void なし
	 */
	private void fnc_setManageViewData()
	{
		// Order matters: the scene panel is chosen first, then its data is drawn, then the dialog
		// state is applied on top.
		SetupBG();
		fnc_SetSceneData(_mg_scene_type);
		fnc_setManageParamViewData();
		fnc_SetManageDialogViewData(_mg_manage_dialog_flg);
	}
	/**
	 * シーンの状態作製
	 * @param	a_scene_type 状態シーンタイプ
	 * @return	void なし
	 */
	private void fnc_SetSceneData( int a_scene_type)
	{
		switch (a_scene_type) {
			case (int)SceneType.SELECT:
				// コンテンツ表示
				_manage_select.SetActive(true);
				_manage_detail.SetActive(false);
				_manage_staff.SetActive(false);

				// Every scene type turns off the per-frame ManageUpdate call from UpdateAfter.
				_update_manage = false;

				break;
			case (int)SceneType.DETAIL:
				_manage_select.SetActive(false);
				_manage_detail.SetActive(true);
				_manage_staff.SetActive(false);

				_update_manage = false;
				break;
			case (int)SceneType.STAFF:
				_manage_select.SetActive(false);
				_manage_detail.SetActive(false);
				_manage_staff.SetActive(true);
				_update_manage = false;

				break;
			default:
				break;
		}
	}
	/**
	 * シーンの状態作製
	 * @param	void なし
	 * @return	void なし
	 */
	private void fnc_setManageParamViewData()
	{
		switch (_mg_scene_type) {
			case (int)SceneType.SELECT:
				fnc_SetManageSelectViewData();
				break;
			case (int)SceneType.DETAIL:
				GameObject tmp_obj = Common.GetFindGameObj(_manage_detail, "Footer");
				Footer tmp_footer = tmp_obj.GetComponent<Footer>();
				string tmp_str = string.Empty;
				// Sets the footer help text of the current facility type.
				switch (_mg_manage_type) {
					case (int)ManageType.COMPANY:
						tmp_str = "強化公司後，設施等級將會提高，比賽後獲得的金幣將會増加";
						break;
					case (int)ManageType.STADIUM:
						tmp_str = "強化體育場後，設施等級將會提高，比賽後獲得的球迷將會増加";
						break;
					case (int)ManageType.CLUBHOUSE:
						tmp_str = "強化俱樂部會所後，設施等級將會提高，比賽後獲得的經驗值將會増加";
						break;
				}


					
				tmp_footer.SetMessageText(tmp_str);
				// Must run before the build view, which reads the extend flag this sets.
				fnc_chkManageExtend();
				fncSetManageBuildViewData();

				break;
			case (int)SceneType.STAFF:
				fnc_SetManageStaffViewData();

				break;
			default:
				break;
		}
	}


	/**
	 * 戻るボタンの状態の作製
	 * @param	a_type_scene	飛ぶ状態シーンタイプ
	 * @return	void なし
	 */
	private void fnc_SetBackBottonData( int a_type_scene)
	{
		GameObject tmp_obj = _footer_interface;
		GameObject tmp_back_obj = Common.GetFindGameObj(tmp_obj,"Textwin0");
		GameObject tmp_top_obj = Common.GetFindGameObj(tmp_back_obj,"header_back");
		// Removes any existing ManageBackButton; every scene except SELECT then gets a new one
		// with a 3-second float time and a sound.
		ManageBackButton null_back_button = tmp_top_obj.GetComponent<ManageBackButton>();
		if (null_back_button != null) {
			Destroy(null_back_button);
		}
		switch (a_type_scene) {
			case (int)SceneType.SELECT:
				
				break;
			default:
				GameObject back_button_node = tmp_top_obj;
				ManageBackButton tmp_button = new ManageBackButton();
				back_button_node.AddComponent(typeof(ManageBackButton));
				tmp_button = back_button_node.GetComponent<ManageBackButton>();
				float speed = 3.0f;           // 戻るボタン浮かぶ時間
				tmp_button.SetMoveSpeed(speed);
				tmp_button.SetPlaySe("se_0003");


				
				break;
		}
		
	}
	
	/**
	 * セレクトシーンの表示処理
	 * @param	void なし
	 * @return	void なし
	 */
	private void fnc_SetManageSelectViewData()
	{
		long tmp_gold_num = 0;
		// Gold is padded with full-width spaces by getSpaceString so amounts of different lengths
		// line up.
		tmp_gold_num = long.Parse(UserData.GetGold(false).ToString());
		string tmp_str = getSpaceString( tmp_gold_num.ToString().Length);
		string tmp_gold = tmp_str + tmp_gold_num.ToString("#,0");
		GameObject tmp_obj = _manage_select.gameObject.transform.FindChild("G").gameObject;
		GameObject tmp_obj2 = tmp_obj.gameObject.transform.FindChild("_dytext_gold").gameObject;
		_text_pos_gp = tmp_obj2.GetComponent<TextUnit>();
		_text_pos_gp.SetText(tmp_gold, 0);
		
		GameObject tmp_com = Common.GetFindGameObj(_manage_select, "Company");
		GameObject tmp_sta = Common.GetFindGameObj(_manage_select, "Stadium");
		GameObject tmp_club = Common.GetFindGameObj(_manage_select, "Clubhouse");

		fnc_SetManageBuild(tmp_com, (int)ManageType.COMPANY);
		fnc_SetManageBuild(tmp_sta, (int)ManageType.STADIUM);
		fnc_SetManageBuild(tmp_club, (int)ManageType.CLUBHOUSE);

		UpdateBuildingTime();
	}
	
	/// <summary>
	/// Shared text units; the select view stores its gold text in _text_pos_gp.
	/// </summary>
	private static TextUnit _text_build_lv;
	private static TextUnit _text_build_base;
	private static TextUnit _text_build_boost;
	private static TextUnit _text_pos_gp;
	private static TextUnit _text_use_gp;
	private static TextUnit _text_remain_gp;
	private static TextUnit _text_before_build_lv;
	private static TextUnit _text_before_build_base;
	private static TextUnit _text_before_staff_num;
	private static TextUnit _text_after_build_lv;
	private static TextUnit _text_after_build_base;
	private static TextUnit _text_after_staff_num;
	private static TextUnit _navi_text_01;
	private static TextUnit _navi_text_02;
	
	/**
	 * ナビの処理
	 * @param	void なし
	 * @return	void なし
	 */
	private void fnc_SetManageSelectNaviViewData()
	{
		GameObject tmp_obj = Common.GetFindGameObj(_manage_select, "Navi");
		GameObject casenode = Common.GetFindGameObj(tmp_obj, "_case_stadium_texts");
		GameObject _case_normal = Common.GetFindGameObj(casenode,"_case_normal");
		string naviMessage = string.Empty;
		// Cycles the three navi messages 0, 1, 2 and back to 0; the index is checked before use so
		// it wraps on the call after 2.
		if (2 < _mg_navi_type) {
			_mg_navi_type = 0;
		}
		switch (_mg_navi_type) {
		case 0:
			naviMessage = "讓公司變大，\n比賽後獲得的金幣\n就會增加喔♪";
			break;
		case 1:
			naviMessage = "發展體育場，\n讓比賽後獲得的球迷數\n增加吧♪";
			break;
		case 2:
			naviMessage = "如果想要讓\n比賽後獲得的經驗値變得更多，\n就要發展俱樂部會所♪";
			break;
		default:
			break;
		}
		Common.SetFindTextVal(_case_normal,"text_place",naviMessage,0);

		_mg_navi_type++;
	}
	
	/**
	 * 建物のタイプの設定
	 * @param	a_obj		セットするオブジェクト
	 *			a_manage_type	セットするタイプ
	 * @return	void なし
	 */
	private void fnc_SetManageBuild( GameObject a_obj,int a_manage_type)
	{
		// Draws one facility card on the select screen: symbol or construction placeholder, level
		// sprites, max marker, entry button, construction state, and gain total.
		List<GameObject> symbol_list = new List<GameObject>();
		GameObject tmp_symbol = Common.GetFindGameObj(a_obj, "Symbol");
		GameObject tmp_count = Common.GetFindGameObj(a_obj, "Count");
		
		//シンボルの処理
		GameObject normal_node =Common.GetFindGameObj(tmp_symbol,"Symbol");
		GameObject under_construction =Common.GetFindGameObj(tmp_symbol,"underconstruction");
		normal_node.SetActive(true);
		under_construction.SetActive(false);
		int asset_id = 0;
		// A level above 0 shows the facility symbol and gain count; level 0 shows the placeholder
		// with its text and timer hidden.
		if (asset_id < _mg_manage_user_data_list[a_manage_type]._lv) {
			ManageSymbolControl symbol_ctrl = normal_node.GetComponent<ManageSymbolControl>();
			symbol_list.Add(normal_node);
			symbol_ctrl.setSymbolManageType(a_manage_type);
			symbol_ctrl.setSymbolObgect(symbol_list);
			symbol_ctrl.setSymbolLv(_mg_manage_user_data_list[a_manage_type]._lv);
			symbol_ctrl.setSymbolData(1);
			tmp_count.SetActive(true);
		}else {                //デフォ画像設定の中身
			GameObject text_node=Common.GetFindGameObj(under_construction,"text_underconstruction");
			GameObject left_time_node=Common.GetFindGameObj(under_construction,"left_time");
			
			text_node.SetActive(false);
			left_time_node.SetActive(false);
			tmp_count.SetActive(false);
			under_construction.SetActive(true);
		}


		GameObject manage_level = a_obj.gameObject.transform.FindChild("Lv").gameObject;
		GameObject spr_0 = manage_level.gameObject.transform.FindChild("10").gameObject;
		GameObject spr_1 = manage_level.gameObject.transform.FindChild("0").gameObject;
		GameObject lvmax = manage_level.gameObject.transform.FindChild("lvmax").gameObject;
		lvmax.SetActive(false);
		// The level sprites come from ManageImgLvControl: the node named "10" gets index 1 and the
		// node named "0" gets index 0. They are hidden at level 0.
		if (0 < _mg_manage_user_data_list[a_manage_type]._lv) {
			manage_level.SetActive(true);
			SpriteRenderer spr00 = spr_0.GetComponent<SpriteRenderer>();
			SpriteRenderer spr11 = spr_1.GetComponent<SpriteRenderer>();
			ManageImgLvControl img_lv = spr00.gameObject.GetComponent<ManageImgLvControl>();
			spr00.sprite = img_lv.getNumSprite(_mg_manage_user_data_list[a_manage_type]._lv, 1);
			img_lv = spr11.gameObject.GetComponent<ManageImgLvControl>();
			spr11.sprite = img_lv.getNumSprite(_mg_manage_user_data_list[a_manage_type]._lv, 0);
			
		} else {
			manage_level.SetActive(false);
		}

		int max_lv = StdManage.getManageBuildMaxLvData(a_manage_type);
		if (max_lv <= _mg_manage_user_data_list[a_manage_type]._lv) {
			lvmax.SetActive(true);
		

		}
		
		ManageButtonAction btn_action = a_obj.GetComponent<ManageButtonAction>();
		// A facility at level 0 cannot be entered; otherwise its button leads into that facility's
		// detail scene.
		if (_mg_manage_user_data_list[a_manage_type]._lv <= 0) {
			btn_action._invalid_flg = true;
		} else {
			btn_action.SetPlaySe("se_0001");
			btn_action._invalid_flg = false;
			btn_action.setBtnType((int)ManageButtonAction.Type.go_in);
			btn_action.setSceneType(_mg_scene_type);
			btn_action.setManageType(a_manage_type);
		}

		// While building, the placeholder is remembered per type so UpdateBuildingTime writes the
		// countdown into it. All its children are shown and the symbol is hidden.
		if (0 < _mg_manage_user_data_list[a_manage_type]._rest_time) {

			switch (a_manage_type) {
				case (int)ManageType.COMPANY:
					_mg_tmp_com_obj = under_construction;
					break;
				case (int)ManageType.STADIUM:
					_mg_tmp_sta_obj = under_construction;
					break;
				case (int)ManageType.CLUBHOUSE:
					_mg_tmp_club_obj = under_construction;
					break;
			}



			foreach(Transform obj in under_construction.transform){
				obj.gameObject.SetActive(true);
			}

			under_construction.SetActive(true);
			normal_node.SetActive(false);
		}
		
		// The type with value 1 has no under_limit marker handling; for the other types the marker
		// shows at level 0.
		if (a_manage_type != 1) {

			GameObject under_limit=Common.GetFindGameObj(tmp_symbol,"under_limit");
			under_limit.SetActive(false);
			if(_mg_manage_user_data_list[a_manage_type]._lv <=0){
				under_limit.SetActive(true);
			}

		}
		//+
		long point =(long)_mg_manage_base_data_list[a_manage_type]._base_val 
			+ (long)fnc_getStaffCharaSumParam(a_manage_type);
		Common.SetFindTextVal(tmp_count,"_dytext_count", "+" + point.ToString("#,0"), 0);
	}

	/**
	 * セレクトシーンの表示処理
	 * @param	void なし
	 * @return	void なし
	 */
	private void fncSetManageBuildViewData()
	{
		//左上固定部分の表示
		GameObject manage_select_board = Common.GetFindGameObj(_left_area, "manage_type(３つから１つを選択)");
		
		GameObject com_back = Common.GetFindGameObj(manage_select_board, "company");
		GameObject sta_back = Common.GetFindGameObj(manage_select_board, "stadium");
		GameObject club_back = Common.GetFindGameObj(manage_select_board, "clubhouse");
		

		
		GameObject btn_node = Common.GetFindGameObj(_left_area, "btn_addstuff");
		GameObject btn_extend = Common.GetFindGameObj(_left_area, "btn_extent(お金が足りてて工事中でない)");
		GameObject btn_cannot_extend = Common.GetFindGameObj(_left_area, "cannnot_extent(お金が足りない)");
		GameObject btn_max = Common.GetFindGameObj(_left_area, "btn_lvMAX");
		btn_max.SetActive(false);
		com_back.SetActive(false);
		sta_back.SetActive(false);
		club_back.SetActive(false);
		btn_cannot_extend.SetActive(false);

		GameObject manage_status = com_back;
		string f_text = "+";
		switch (_mg_manage_type) {
			case (int)ManageType.COMPANY:
				manage_status = com_back;
				f_text += _mg_manage_base_data._base_val.ToString("#,0");
				com_back.SetActive(true);
				break;
			case (int)ManageType.STADIUM:
				manage_status = sta_back;
				f_text += _mg_manage_base_data._base_val.ToString("#,0");
				sta_back.SetActive(true);
				break;
			case (int)ManageType.CLUBHOUSE:
				manage_status = club_back;
				f_text += _mg_manage_base_data._base_val.ToString("#,0");
				club_back.SetActive(true);
				break;
		}
		
		
		int cur_staff = 0;
		// Counts occupied slots for the "current/capacity" staff text. Example: 2 filled of 3
		// shows "2/3".
		for (int i = 0; i < _mg_staff_chara_list.Count; i++) {
			if (0 < _mg_staff_chara_list[i]._man_id) {
				cur_staff++;
			}
		}
		
		string b_text = cur_staff.ToString("#,0") + "/" + _mg_manage_user_data._staff_num.ToString("#,0");
		string c_text = _mg_next_manage_base_data._need_gold.ToString("#,0") + "G";

		//設置中スタッフの合計値
		long tmp_point = fnc_getStaffCharaSumParam(_mg_manage_type);
		string d_text = "+" + tmp_point.ToString("#,0");

		Common.SetFindTextVal(manage_status, "_dytext_facility", f_text, 0);
		Common.SetFindTextVal(manage_status, "_dytext_staff", d_text, 0);
		
		Common.SetFindTextVal(btn_node, "_dytext_staff_count", b_text, 0);
		Common.SetFindTextVal(btn_extend, "_dytext_cost", c_text, 0);
		
		//縦状態
		GameObject manage_level = Common.GetFindGameObj(_left_area, "Level(右揃え)");

		GameObject spr_0 = Common.GetFindGameObj(manage_level,"10");
		GameObject spr_1 = Common.GetFindGameObj(manage_level,"0");
		GameObject lvmax = Common.GetFindGameObj(manage_level,"lvmax");
		
		SpriteRenderer spr00 = spr_0.GetComponent<SpriteRenderer>();
		SpriteRenderer spr11 = spr_1.GetComponent<SpriteRenderer>();
		ManageImgLvControl img_lv = spr00.gameObject.GetComponent<ManageImgLvControl>();
		spr00.sprite = img_lv.getNumSprite(_mg_manage_user_data._lv, 1);
		img_lv = spr11.gameObject.GetComponent<ManageImgLvControl>();
		spr11.sprite = img_lv.getNumSprite(_mg_manage_user_data._lv, 0);
		lvmax.SetActive(false);
		if (StdManage.getManageBuildMaxLvData(_mg_manage_type) <= _mg_manage_user_data._lv) {
			lvmax.SetActive(true);
		
		}

		GameObject symbol_left_top =Common.GetFindGameObj(manage_status,"0001");
		GameObject tmp_under_construction =Common.GetFindGameObj(manage_status,"underconstruction");
		tmp_under_construction.SetActive(false);
		// While building, a one-second repeating timer per type drives UpdateBuildingTime, and the
		// completion button, which is typed as the campaign action, appears when
		// _extend_btn_view_flg is set. Otherwise the facility symbol is drawn.
		if (0 < _mg_manage_user_data_list[_mg_manage_type]._rest_time) {
			tmp_under_construction.SetActive(true);
			switch (_mg_manage_type) {
				case (int)ManageType.COMPANY:
					_mg_tmp_com_obj = tmp_under_construction;
					if (!TimeCounter.IsTimer("C_BuildingTime")) {
						TimeCounter.StartTimer("C_BuildingTime", 1, UpdateBuildingTime, true );
						_extend_btn_view_flg = true;
					}else{
						_extend_btn_view_flg = true;
					}
					break;
				case (int)ManageType.STADIUM:
					_mg_tmp_sta_obj = tmp_under_construction;
					if (!TimeCounter.IsTimer("S_BuildingTime")) {
						TimeCounter.StartTimer("S_BuildingTime", 1, UpdateBuildingTime, true );
						_extend_btn_view_flg = true;
					}else{
						_extend_btn_view_flg = true;
					}
					break;
				case (int)ManageType.CLUBHOUSE:
					_mg_tmp_club_obj = tmp_under_construction;
					if (!TimeCounter.IsTimer("CL_BuildingTime")) {
						TimeCounter.StartTimer("CL_BuildingTime", 1, UpdateBuildingTime, true );
						_extend_btn_view_flg = true;
					}else{
						_extend_btn_view_flg = true;
					}
					break;
			}
			GameObject complete_btn = Common.GetFindGameObj(tmp_under_construction,"btn_completing");
			complete_btn.SetActive(false);
			Debug.Log("@@@extend_btn_view_flg:"+_extend_btn_view_flg); 
			if(_extend_btn_view_flg){
				ManageButtonAction btn_action = complete_btn.GetComponent<ManageButtonAction>();
				btn_action.setBtnType((int)ManageButtonAction.Type.campaign);
				btn_action.setSceneType(_mg_scene_type);
				complete_btn.SetActive(true);
				Debug.Log("拡張用ボタン表示");
			}
			symbol_left_top.SetActive(false);
			
		} else {
			List<GameObject> symbol_list = new List<GameObject>();
			symbol_left_top.SetActive(true);
			ManageSymbolControl symbol_ctrl = symbol_left_top.GetComponent<ManageSymbolControl>();
			symbol_list.Add(symbol_left_top);
			symbol_ctrl.setSymbolManageType(_mg_manage_type);
			symbol_ctrl.setSymbolObgect(symbol_list);
			symbol_ctrl.setSymbolLv(_mg_manage_user_data_list[_mg_manage_type]._lv);
			symbol_ctrl.setSymbolData(1);
		}
		
		
		//以下ボタン回り・上側
		ManageButtonAction btn_act = btn_node.GetComponent<ManageButtonAction>();
		btn_act.setBtnType((int)ManageButtonAction.Type.staff);
		// Extend button states: hidden while building. When extension is allowed and gold is
		// enough, the confirm button shows. When gold is short, the disabled button shows the
		// cost. When no next level exists, the disabled button shows the max message.
		if (0 < _mg_manage_user_data_list[_mg_manage_type]._rest_time) {
			btn_extend.SetActive(false);
		} else {
			float gold = float.Parse(UserData.GetGold(false).ToString());
			if (StdManage.getAppManageExtendFlg()) {
				//拡張可能？
				if (_mg_next_manage_base_data._need_gold <= gold) {
					//お金足りてる
					btn_extend.SetActive(true);
					ManageButtonAction ext_btn_con = btn_extend.GetComponent<ManageButtonAction>();
					ext_btn_con.setBtnType((int)ManageButtonAction.Type.confirm);
					ext_btn_con.setSceneType(_mg_scene_type);
				} else {        //お金が足りていない場合
					float n_lv_gold = _mg_next_manage_base_data._need_gold;
					Common.SetFindTextVal(btn_cannot_extend,"_dytext_cost",n_lv_gold.ToString("#,0")+"G",0);
					btn_extend.SetActive(false);
					btn_cannot_extend.SetActive(true);
				}
			} else {
				if (_mg_manage_base_data._lv == _mg_next_manage_base_data._lv) {
					// Moves the disabled button up by 0.3 only while it sits below -1.6. Example:
					// y −1.8 becomes −1.5, and later calls leave −1.5 unchanged.
					float cur_y_pos = btn_cannot_extend.transform.position.y;
					if (cur_y_pos < -1.6f) {
						cur_y_pos += 0.3f;
					}
					btn_cannot_extend.transform.position = new Vector3(btn_cannot_extend.transform.position.x, cur_y_pos,btn_cannot_extend.transform.position.z);
					string n_lv_gold = string.Empty;
					string n_lv_gold2 = "已達最大Lv";
					Common.SetFindTextVal(btn_cannot_extend,"text_cost",n_lv_gold,0);
					Common.SetFindTextVal(btn_cannot_extend,"_dytext_cost",n_lv_gold2,0);
					btn_extend.SetActive(false);
					btn_cannot_extend.SetActive(true);
				} else {
					float n_lv_gold = _mg_next_manage_base_data._need_gold;
					Common.SetFindTextVal(btn_cannot_extend,"_dytext_cost",n_lv_gold.ToString("#,0")+"G",0);
					btn_extend.SetActive(false);
					btn_cannot_extend.SetActive(true);
				}
			}
		}
		//レベルの上限に達しているとき
		if (StdManage.getManageBuildMaxLvData(_mg_manage_type) <= _mg_manage_user_data._lv) {
			btn_extend.SetActive(false);
			btn_cannot_extend.SetActive(false);
			btn_max.SetActive(true);
		}
		
		//以下現在の所持数回りいちばん下
		long gold_num = long.Parse(UserData.GetGold(false).ToString());
		Common.SetFindTextVal(_right_area, "_dytext_gold", gold_num.ToString("#,0"), 0);
		GameObject show_images = Common.GetFindGameObj(_right_area, "manage_type(３つから１つを選択)");
		GameObject com_back2 = Common.GetFindGameObj(show_images, "company");
		GameObject sta_back2 = Common.GetFindGameObj(show_images, "stadium");
		GameObject club_back2 = Common.GetFindGameObj(show_images, "clubhouse");
		com_back2.SetActive(false);
		sta_back2.SetActive(false);
		club_back2.SetActive(false);
		switch (_mg_manage_type) {
			case (int)ManageType.COMPANY:
				com_back2.SetActive(true);
				break;
			case (int)ManageType.STADIUM:
				sta_back2.SetActive(true);
				break;
			case (int)ManageType.CLUBHOUSE:
				club_back2.SetActive(true);
				break;
		}
	}

	/**
	 * スタッフシーンの表示処理
	 * @param	void なし
	 * @return	void なし
	 */
	private void fnc_SetManageStaffViewData()
	{
		//タブの名前書き換え
		for (int i = 0; i < _mg_manage_user_data_list.Count; i++) {
			// Tabs are named Tab1, Tab2 and Tab3 by list index plus one; a tab appears only when
			// that facility's level is above 0.
			string type_up = (i + 1).ToString();
			GameObject tmp_obj = Common.GetFindGameObj(_staff_select_tab, "Tab"+type_up);
			tmp_obj.SetActive(false);
			if (0 < _mg_manage_user_data_list[i]._lv) {
				tmp_obj.SetActive(true);
			}
		}
		//変更対象を現在のデッキ情報取得で設定する
		if (StdManage.getManageDeckChangeManId() == 0) {
			for (int i = 0; i < _mg_staff_chara_list.Count; i++) {
				if (_mg_staff_chara_list[i]._man_id == -1) {
					StdManage.setManageDeckChangeManId(i+1);
					break;
				}
			}
			if (StdManage.getManageDeckChangeManId() == 0) {
				StdManage.setManageDeckChangeManId(1);
			}
		}

		//各スタッフパネルの制御

		List<StdManage.ManageBaseBuildData> tmp_build_list = StdManage.getManageBuildMasterDataList(_mg_manage_type);
		// Collects the levels at which the master data raises the staff count, for the staff panel
		// to show.
		List<int> push_up_lv = new List<int>();
		for (int i=0;i<tmp_build_list.Count;i++) {
			if (tmp_build_list[i]._extend_flg == (int)StdManage.ManageExtendFlg.UP) {
				push_up_lv.Add(tmp_build_list[i]._lv);
			}
		}
		ManageSetStaffControl manage_set_staff_ctrl = _panel_staff.gameObject.GetComponent<ManageSetStaffControl>();

		manage_set_staff_ctrl.setManageUserData(_mg_manage_user_data);
		manage_set_staff_ctrl.setManageStaffList(_mg_staff_chara_list);

		manage_set_staff_ctrl.setSelectStaffNo(StdManage.getManageDeckChangeManId());
		manage_set_staff_ctrl.setStaffUpLvData(push_up_lv);
		manage_set_staff_ctrl.setObjectData();

		GameObject com_view = Common.GetFindGameObj(_manage_staff, "manage_type(３つから１つを選択)");
		GameObject com_back = Common.GetFindGameObj(com_view, "company");
		GameObject sta_back = Common.GetFindGameObj(com_view, "stadium");
		GameObject club_back = Common.GetFindGameObj(com_view, "clubhouse");
		com_back.SetActive(false);
		sta_back.SetActive(false);
		club_back.SetActive(false);

		switch (_mg_manage_type) {
			case (int)ManageType.COMPANY:
				com_back.SetActive(true);
				fnc_SetManageStaffParamView(com_back); 
				break;
			case (int)ManageType.STADIUM:
				sta_back.SetActive(true);
				fnc_SetManageStaffParamView(sta_back);
				break;
			case (int)ManageType.CLUBHOUSE:
				club_back.SetActive(true);
				fnc_SetManageStaffParamView(club_back);
				break;
		}
		//リストに戻るボタン
		GameObject back_node = Common.GetFindGameObj(_manage_staff, "ButtonReturn");
		ManageButtonAction back_act = back_node.GetComponent<ManageButtonAction>();
		back_act.setBtnType((int)ManageButtonAction.Type.staff_back);

		GameObject node_none = Common.GetFindGameObj(_manage_staff, "title(何も選択されていないorタブが切り替えられた時に表示)");
		GameObject node_select = Common.GetFindGameObj(_manage_staff, "SelectedPlayer(左のリストの誰かが選択された)");
		GameObject node_empty = Common.GetFindGameObj(_manage_staff, "btn_do_empty");
		node_none.SetActive(false);
		node_select.SetActive(false);

		if(isListBtnPush){
			// リストのスタッフ選択された場合は、右下のスタッフスロットの数より "1" 多い数まで数値が加算し、リストの数を超過した場合は0以下なので、スロットは 1番目にフォーカスされる。
			if (StdManage.getManageDeckChangeManId() < _mg_manage_user_data_list[_mg_manage_type]._staff_num) {
				StdManage.setManageDeckChangeManId(StdManage.getManageDeckChangeManId() + 1);
			} else {
				StdManage.setManageDeckChangeManId(1);
			}
			isListBtnPush=false;
		}


		int f_man_id = StdManage.getManageDeckChangeManId();
		SetStaffFocus(f_man_id);

		StdManage.ManageDeckUserData tmp_manage_user_data = StdManage.getChangeStaffDeckData(_mg_manage_type, f_man_id);
		StdManage.ManageDeckCharaData tmp_manage_chara_data = StdManage.getChangeStaffData(tmp_manage_user_data._chara_id);

		// A slot with man_id −1 shows the empty title; otherwise its character fills the selected
		// panel.
		if (tmp_manage_chara_data._man_id == -1) {
			_detail_chara_data=null;
			node_none.SetActive(true);
		} else {
			_detail_chara_data = tmp_manage_chara_data._chara_data;
			fnc_SelectStaffNode(node_select);
			node_select.SetActive(true);
		}
		
		ButtonAction detail_act = node_empty.GetComponent<ButtonAction>();
		// Empties the focused slot: the character's affiliation is cleared, the slot's own
		// character id is set as the change reference, and ChangeStaffData applies it. When
		// narrowing is on, the list is recomputed before ManageUpdate redraws.
		detail_act.SetActionFunction(()=>{
			if(_detail_chara_data==null){
				return;
			}
			StdChara.CharaDataEx chara = GameLib.GameMgr.GetInstance().GetCharaData(_detail_chara_data._man_id);
			if (chara != null) {
				chara._affiliation = (int)StdChara.AFFILIATION.NONE;
				GameLib.GameMgr.GetInstance().UpdateCharaData(chara);
			}
			StdManage.setChangeStaffReferenceData(tmp_manage_user_data,tmp_manage_user_data._chara_id);
			ChangeStaffData();
			
			StdManage.setManageStaffListCreateFlg(true);
			if(_isNarrowDown){
				_dispCharaDataList= GetListCharaList(_mg_user_chara_list);
				_isDispCharaListUpdate=true;
			}
			ManageUpdate(true);
		});

	}
	
	/**
	 * スタッフシーンの表示処理
	 * @param	a_obj	対象のオブジェクト
	 * @return	void なし
	 */
	private void fnc_SetManageStaffParamView(GameObject a_obj)
	{
		// Shows the summed staff gain of the current type with its unit suffix.
		long tmp_param = fnc_getStaffCharaSumParam(_mg_manage_type);
		string tmp_str = "+"+ tmp_param.ToString("#,0");
		switch(_mg_manage_type){
			case (int) ManageType.COMPANY:
				tmp_str +="G";
				break;
			case (int)ManageType.STADIUM:
				tmp_str +="人";
				break;
			case (int)ManageType.CLUBHOUSE:
				tmp_str +="exp";
				break;

		}
		Common.SetFindTextVal(a_obj,"_dytext_addition",tmp_str,0);
	}
	
	/**
	 * ダイアログの処理
	 * @param	a_chk_flg	表示フラグ
	 * @return	void なし
	 */
	private void fnc_SetManageDialogViewData(bool a_chk_flg)
	{
		
		// Both dialogs start hidden and only the one matching the dialog type is shown; any other
		// type clears _build_time.
		_manage_dialog.SetActive(false);
		_manage_short_dialog.SetActive(false);
		if (a_chk_flg) {
			if (StdManage.getDialogManageType() == (int)StdManage.getDialogUpdateType.manage_up) {
				GameObject tmp_obj = Common.GetFindGameObj(_manage_view_dialog, "Dialog");
				GameObject before_node = Common.GetFindGameObj(tmp_obj, "before");
				GameObject after_node = Common.GetFindGameObj(tmp_obj, "after");
				
				fnc_SetManageDialogBuildView(before_node, (int)BuildViewType.before, _mg_manage_type);
				fnc_SetManageDialogBuildView(after_node, (int)BuildViewType.after, _mg_manage_type);
				
				int gold_length = (UserData.GetGold(false).ToString()).Length;
				// The "after" gold is current gold minus the next level's cost, and each side is
				// padded by its own digit count.
				long tmp_gold_num = UserData.GetGold(false) - _mg_next_manage_base_data._need_gold;
				int next_gold_length = tmp_gold_num.ToString().Length;
				
				string tmp_str = getSpaceString( gold_length);
				string now_gold = tmp_str + UserData.GetGold(false).ToString("#,0");
				
				tmp_str = getSpaceString( next_gold_length);
				string next_gold = tmp_str + tmp_gold_num.ToString("#,0");
				
				GameObject tmp_gold_node = Common.GetFindGameObj(tmp_obj, "money");
				Common.SetFindTextVal(tmp_gold_node,"_dytext_money_before",now_gold,0);
				Common.SetFindTextVal(tmp_gold_node,"_dytext_money_after",next_gold,0);
				
				GameObject tmp_btn_node =Common.GetFindGameObj(tmp_obj,"manage_btn");
				GameObject close_btn_node =Common.GetFindGameObj(tmp_obj,"ButtonClose");
				
				ManageButtonAction dialog_btn = tmp_btn_node.GetComponent<ManageButtonAction>();
				dialog_btn.setBtnType((int)ManageButtonAction.Type.extend);
				dialog_btn.setSceneType(_mg_scene_type);
				
				ManageButtonAction close_btn = close_btn_node.GetComponent<ManageButtonAction>();
				close_btn.setBtnType((int)ManageButtonAction.Type.extend_close);
				close_btn.setSceneType(_mg_scene_type);
				close_btn .SetPlaySe("se_0002");
				_manage_dialog.SetActive(true);
				
				
			} else if (StdManage.getDialogManageType() == (int)StdManage.getDialogUpdateType.campaign) {
				GameObject tmp_obj = Common.GetFindGameObj(_manage_short_view_dialog, "Dialog");
				// The campaign dialog spends hearts: the remainder is held hearts minus the next
				// level's heart cost. Example: 10 hearts and a cost of 3 leave 7; a negative
				// remainder shows the shop branch instead of OK.
				int all_hearts_num = item_holder.GetItemNum(((int)StdItem.ID.HEART).ToString());
				int rest_gold = all_hearts_num - _mg_next_manage_base_data_list[_mg_manage_type]._speed_use_num;
				Common.SetFindTextVal(tmp_obj,"_dytext_need_hearts",(string.Format("{0,-3}",_mg_next_manage_base_data_list[_mg_manage_type]._speed_use_num.ToString("#,0"))),0);

				Common.SetFindTextVal(tmp_obj,"_dytext_underconstruction_time",_build_time,0);
				string all_gold_str = getSpaceString( all_hearts_num.ToString().Length);

				Common.SetFindTextVal(tmp_obj,"_dytext_money_before",all_gold_str+all_hearts_num.ToString("#,0"),0);

				all_gold_str= getSpaceString( rest_gold.ToString().Length);
				Common.SetFindTextVal(tmp_obj,"_dytext_money_after",all_gold_str+rest_gold.ToString("#,0"),0);
				// The countdown target for this type is redirected to the dialog so
				// UpdateBuildingTime updates the time shown in it.
				switch (_mg_manage_type) {
					case (int)ManageType.COMPANY:
						_mg_tmp_com_obj = _manage_short_view_dialog;
						break;
					case (int)ManageType.STADIUM:
						_mg_tmp_sta_obj = _manage_short_view_dialog;
						break;
					case (int)ManageType.CLUBHOUSE:
						_mg_tmp_club_obj = _manage_short_view_dialog;
						break;
				}
				GameObject yes_action = Common.GetFindGameObj(tmp_obj,"_case_enough_hearts(ハートが足りている)");
				GameObject shop_action = Common.GetFindGameObj(tmp_obj,"_case_lack_hearts(ハートが足りていない)");
				GameObject yes_btn_node = Common.GetFindGameObj(yes_action,"btn_ok");
				GameObject shop_btn_node = Common.GetFindGameObj(shop_action,"btn_goto_shop 1");
				GameObject close_btn_node =Common.GetFindGameObj(tmp_obj,"ButtonClose");
				yes_action.SetActive(false);
				shop_action.SetActive(false);
				if(rest_gold < 0){
					//halt shop
					ManageButtonAction shop_btn = shop_btn_node.GetComponent<ManageButtonAction>();
					shop_btn.setBtnType((int)ManageButtonAction.Type.goto_shop);
					shop_btn.setSceneType(_mg_scene_type);
					GameObject tmp_heart = Common.GetFindGameObj(tmp_obj,"money");

					tmp_heart.SetActive(false);
					shop_action.SetActive(true);
				}else{
					ManageButtonAction tmp_btn = yes_btn_node.GetComponent<ManageButtonAction>();
					tmp_btn.setBtnType((int)ManageButtonAction.Type.yes_btn);
					tmp_btn.setSceneType(_mg_scene_type);
					
					// OK is visible only while the build countdown has not reached its end.
					yes_btn_node.SetActive(_extend_btn_view_flg);
					yes_action.SetActive(true);

				}

				ManageButtonAction close_btn = close_btn_node.GetComponent<ManageButtonAction>();
				close_btn.setBtnType((int)ManageButtonAction.Type.extend_close);
				close_btn.setSceneType(_mg_scene_type);

				close_btn .SetPlaySe("se_0002");
				_manage_short_dialog.SetActive(true);
				
				
			} else {
				_build_time = string.Empty;
			}
		}
	}
	
	/**
	 * 建物のタイプの設定
	 * @param	a_obj		セットするオブジェクト
	 *			a_view_type	セットする表示タイプ
	 *			a_manage_type マネージタイプ
	 * @return	void なし
	 */
	private void fnc_SetManageDialogBuildView( GameObject a_obj,int a_view_type,int a_manage_type)
	{
		// The before view uses current values. The after view uses the next level's base value,
		// level + 1 and the staff count, raised by one when that level adds a slot. Example: 3
		// staff with an UP flag shows "4".
		int status_num = _mg_manage_base_data._base_val;
		int tmp_lv = _mg_manage_user_data._lv;
		string staff_number = _mg_manage_user_data._staff_num.ToString("#,0");
		if (a_view_type == (int)BuildViewType.after) {
			status_num = _mg_next_manage_base_data._base_val;
			tmp_lv = _mg_manage_user_data._lv + 1;
			int add_num = _mg_manage_user_data._staff_num;
			if (_mg_next_manage_base_data._extend_flg == (int)StdManage.ManageExtendFlg.UP) {
				//スタッフ数を増やす場合
				add_num++;
			}
			staff_number = add_num.ToString("#,0");
		}
		List<GameObject> symbol_list = new List<GameObject>();
		GameObject tmp_symbol = Common.GetFindGameObj(a_obj, "Symbol");

		ManageSymbolControl symbol_ctrl = tmp_symbol.GetComponent<ManageSymbolControl>();
		symbol_list.Add(tmp_symbol);
		symbol_ctrl.setSymbolManageType(_mg_manage_type);
		symbol_ctrl.setSymbolObgect(symbol_list);
		symbol_ctrl.setSymbolLv(tmp_lv);
		symbol_ctrl.setSymbolData(1);

		//縦状態
		GameObject manage_level = Common.GetFindGameObj(a_obj, "Lv");
		
		GameObject spr_0 = Common.GetFindGameObj(manage_level,"10");
		GameObject spr_1 = Common.GetFindGameObj(manage_level,"0");
		SpriteRenderer spr00 = spr_0.GetComponent<SpriteRenderer>();
		SpriteRenderer spr11 = spr_1.GetComponent<SpriteRenderer>();
		ManageImgLvControl img_lv = spr00.gameObject.GetComponent<ManageImgLvControl>();
		spr00.sprite = img_lv.getNumSprite(tmp_lv, 1);
		img_lv = spr11.gameObject.GetComponent<ManageImgLvControl>();
		spr11.sprite = img_lv.getNumSprite(tmp_lv, 0);
		
		GameObject com_back = Common.GetFindGameObj(a_obj, "company");
		GameObject sta_back = Common.GetFindGameObj(a_obj, "stadium");
		GameObject club_back = Common.GetFindGameObj(a_obj, "clubhouse");
		com_back.SetActive(false);
		sta_back.SetActive(false);
		club_back.SetActive(false);
		string point = string.Empty;

		switch (a_manage_type) {
			case (int)ManageType.COMPANY:
				com_back.SetActive(true);
				point = "G";
				break;
			case (int)ManageType.STADIUM:
				sta_back.SetActive(true);
				point = "人";
				break;
			case (int)ManageType.CLUBHOUSE:
				club_back.SetActive(true);
				point = "exp";
				break;
		}
		
		Common.SetFindTextVal(a_obj,"_dytext_count","+"+status_num.ToString("#,0")+point,0);
		Common.SetFindTextVal(a_obj,"_dytext_staff_count",staff_number+"人",0);
	}
	
	/*** 建築ステータスの更新*/
	public void UpdateBuildingTime()
	{
		// Each facility with a build start time gets its time-left text rewritten; a result of
		// "0:00" hides the completion button and forces a redraw.
		if (_mg_manage_user_data_list[(int)ManageType.COMPANY]._build_start_time != null) {
			_build_time = Common.GetTimeLeft(0, 1, _mg_manage_user_data_list[(int)ManageType.COMPANY]._build_end_time, _mg_next_manage_base_data_list[(int)ManageType.COMPANY]._build_time, string.Empty);
			Common.SetFindTextVal(_mg_tmp_com_obj,"_dytext_underconstruction_time",_build_time,0);

			if(_build_time=="0:00"){
				_extend_btn_view_flg=false;
				_chk_view_update_flg = true;
			}
		}
		if (_mg_manage_user_data_list[(int)ManageType.STADIUM]._build_start_time != null) {
			_build_time = Common.GetTimeLeft(0, 1, _mg_manage_user_data_list[(int)ManageType.STADIUM]._build_end_time, _mg_next_manage_base_data_list[(int)ManageType.STADIUM]._build_time, string.Empty);
			Common.SetFindTextVal(_mg_tmp_sta_obj,"_dytext_underconstruction_time",_build_time,0);
			if(_build_time=="0:00"){
				_extend_btn_view_flg=false;
				_chk_view_update_flg = true;
			}
		}
		if (_mg_manage_user_data_list[(int)ManageType.CLUBHOUSE]._build_start_time != null) {
			_build_time = Common.GetTimeLeft(0, 1, _mg_manage_user_data_list[(int)ManageType.CLUBHOUSE]._build_end_time, _mg_next_manage_base_data_list[(int)ManageType.CLUBHOUSE]._build_time, string.Empty);
			Common.SetFindTextVal(_mg_tmp_club_obj,"_dytext_underconstruction_time",_build_time,0);
			if(_build_time=="0:00"){
				_extend_btn_view_flg=false;
				_chk_view_update_flg = true;
			}
		}
	}
	
	/*** 建築中ステータスの有無*/
	private void ChkManageTimerAct()
	{
		// Keeps one named one-second timer per facility type: started while rest time is positive,
		// stopped and redrawn once it reaches zero. Timer names tell types apart, so a running
		// timer is not restarted.
		for (int i = 0; i < _mg_manage_user_data_list.Count; i++) {
			if (0 < _mg_manage_user_data_list[i]._rest_time) {
					switch (i) {
						case (int)ManageType.COMPANY:
							if (!TimeCounter.IsTimer("C_BuildingTime")) {
								TimeCounter.StartTimer("C_BuildingTime", 1, UpdateBuildingTime, true );
								_extend_btn_view_flg = true;
							}
							break;
						case (int)ManageType.STADIUM:
							if (!TimeCounter.IsTimer("S_BuildingTime")) {
								TimeCounter.StartTimer("S_BuildingTime", 1, UpdateBuildingTime, true );
								_extend_btn_view_flg = true;
							}
							break;
						case (int)ManageType.CLUBHOUSE:
							if (!TimeCounter.IsTimer("CL_BuildingTime")) {
								TimeCounter.StartTimer("CL_BuildingTime", 1, UpdateBuildingTime, true );
								_extend_btn_view_flg = true;
							}
							break;
					}
			} else {
				switch (i) {
					case (int)ManageType.COMPANY:
						if (TimeCounter.IsTimer("C_BuildingTime")) {
							TimeCounter.StopTimer("C_BuildingTime");
							_extend_btn_view_flg = false;
							_chk_view_update_flg = true;
						}
						break;
					case (int)ManageType.STADIUM:
						if (TimeCounter.IsTimer("S_BuildingTime")) {
							TimeCounter.StopTimer("S_BuildingTime");
							_extend_btn_view_flg = false;
							_chk_view_update_flg = true;
						}
						break;
					case (int)ManageType.CLUBHOUSE:
						if (TimeCounter.IsTimer("CL_BuildingTime")) {
							TimeCounter.StopTimer("CL_BuildingTime");
							_extend_btn_view_flg = false;
							_chk_view_update_flg = true;
						}
						break;
				}
			}
		}
	}

	/**
	 * ログデータを作る（リストの中身作る）
	 * @param	void なし
	 * @return	void なし
	 */
	private bool UpdateActLogListData(  )
	{
		// Builds the log list only when there are entries; with none, the caller's earlier clear
		// leaves it empty and false is returned.
		List<StdManage.ManageCharaActLogData> tmp_list = StdManage.getCharaActLogDataList(_mg_manage_type);
		Common.Log2("log count:"+tmp_list.Count);
		if(0<tmp_list.Count){
			fnc_createActLogList(tmp_list);

			return true;
		}
		return false;

	}

	/**
	* 空白ステータス決め
	* @param a_now_num 現在の最大文字数
	* @return String 空白文字列
	*/
	private string getSpaceString( int a_now_num)
	{
		string spaceString = string.Empty;
		// The target width is the length of 9999999999, 10 digits; one full-width space is added
		// per missing digit. Example: gold 12345 (5 digits) gets 5 spaces, and 10 or more digits
		// get none.
		long tmp_gold_num = 9999999999;
		int maxGoldLength = (tmp_gold_num).ToString().Length;
		for (int j = 0; j < maxGoldLength - a_now_num ; j++) {
			spaceString += "　";
		}
		return spaceString;
	}

	/**
	 * スタッフ交換
	 * @return	void なし
	 */
	private void ChangeStaffData()
	{
		Common.Log2("ChangeStaffData");
		// Writes the stored change reference into the current type's deck, then reloads the deck
		// slots and the full character list before re-sorting.
		StdManage.ManageChangeStaffReferenceData c_data = StdManage.getChangeStaffDeckReferenceData();
		StdManage.UpdateStaffDeckData(_mg_manage_type,c_data._deck_man_id, c_data._list_chara_man_id);
		//auto Equipment
		StdManage.UpdateStaffDeckCharaData();
		_mg_staff_chara_list = StdManage.getManageDeckUserData(_mg_manage_type);
		_mg_user_chara_list = StdManage.getUserCharaData();
		// Re-sorts in both cases; with narrowing on, the display list is also recomputed so the
		// next list build drops placed characters.
		if(_isNarrowDown){
			ChangeStaffList();
			_dispCharaDataList= GetListCharaList(_mg_user_chara_list);
			_isDispCharaListUpdate=true;
		}else{
			ChangeStaffList();
		}

		StdManage.setManageStaffListCreateFlg(true);
		_chk_view_update_flg = true;
	}

	private void ChangeStaffListByDeck(bool isNarrowDown){
		_isNarrowDown=isNarrowDown;
		// Turning narrowing off reloads the unfiltered list from StdManage first; the re-sort and
		// list rebuild then follow in both cases.
		if(!_isNarrowDown){
			_mg_user_chara_list = StdManage.getUserCharaData();
		}
		ChangeStaffList();
		fnc_createStaffList(_mg_user_chara_list);

	}
	public void ShowCharaDetailWindow(StdChara.CharaDataEx chara_data){    // キャラ詳細ウインドウ表示


		this._charaDetailWindow.SetActive(true);

				Team.CharaDetailWindow window = this._charaDetailWindow.GetComponent<Team.CharaDetailWindow>();

				// Sets the window's shared asset key to this scene's group before opening the
				// status page.
				Team.CharaDetailWindow.asset_key = ASSET_CTRL_KEY;
            window.OpenDetailWindow(this, chara_data, Team.CharaDetailWindow.DETAIL_TYPE.STATUS, -1);

	}

	/**
	 * スタッフのフォーカス
	 * @param	a_man_id	フォカスのID
	 * @return	void なし
	 */
	public void SetStaffFocus(int a_man_id)
	{
		ManageSetStaffControl manage_set_staff_ctrl = _panel_staff.gameObject.GetComponent<ManageSetStaffControl>();

		manage_set_staff_ctrl.SetFocus(a_man_id);
	}

	public void ChangeStaffList(){
		// Keys characters by _man_id, so Dictionary.Add throws if two entries share an id. The
		// current sort and filter of the dialog then order them through ExeSortList.
		sort_chara_list = new Dictionary<int, StdChara.CharaDataEx>();
		for(int i=0;i<_mg_user_chara_list.Count;i++){
			sort_chara_list.Add(_mg_user_chara_list[i]._chara_data._man_id, _mg_user_chara_list[i]._chara_data);
		}
		int[] tmp_id =StdChara.SortCharaData( _confirm_sort.GetSort(),_confirm_sort.GetFilter() ,sort_chara_list);

		ExeSortList(_confirm_sort.GetSort(),_confirm_sort.GetFilter(),tmp_id);

	}

	public void ListSortParamInit()
	{   
		// Creates a new sort dialog on each call. Its candidates are keyed by list index, and the
		// sort button opens it.
		GameObject prefab = Instantiate(Resources.Load("Prefabs/Confirm/DialogSort")) as GameObject;
		_confirm_sort = prefab.GetComponent<ConfirmSort>();
		// ソート・フィルター更新
				Dictionary<int, StdChara.CharaDataEx> floater = new Dictionary<int, StdChara.CharaDataEx>();
				for (int i=0; i<_mg_user_chara_list.Count; i++) {
					floater.Add(i, _mg_user_chara_list[i]._chara_data);
				}
				Common.Log2("sort set");
				_confirm_sort.Init(ConfirmSort.TYPE.MANAGE,StdChara.SORT.GET_TIME_DESC,StdChara.FILTER.ALL, SortCallback, floater);


		_button_sort.SetDecisionState(ButtonAction.State.NONE);
				_button_sort.SetActionFunction(delegate() {
			            _confirm_sort.On();
            });
		
		// 編成エリアのソート設定取得
		StdChara.SORT sort_type = StdManage.getManageStaffSortCharaType();
		// The initial order uses the sort type stored in StdManage, while the recorded sort and
		// the label are set to GET_TIME_DESC.
		int[] tmp_id = StdChara.SortCharaData(sort_type, StdChara._list_filter, floater);
		ExeSortList(StdChara.SORT.GET_TIME_DESC,StdChara.FILTER.ALL,tmp_id);
		_text_sort.SetText(StdChara.SORT_NAME[_sort], 0);

	}
	StdChara.SORT _sort = StdChara.SORT.NONE;
	StdChara.FILTER _filter =StdChara.FILTER.NONE;
	public void ExeSortList(StdChara.SORT a_sort,StdChara.FILTER a_filter,int[] a_sort_resut)
	{
		_sort = a_sort;
		_filter=a_filter;

		//ここから Dictionary<int userCharaMan_id, CharaDataEx charadataex> → List<CharaDataEx> の変換処理
		
		List<StdManage.ManageDeckCharaData> managerDeckCharaDataList =new List<StdManage.ManageDeckCharaData>();
		
		// Walks the sort result in order and appends the matching entry by _man_id. With narrowing
		// on, entries IsOutChara rejects are dropped; ids with no match add nothing.
		for (int i=0; i<a_sort_resut.Length; i++) {
			foreach(StdManage.ManageDeckCharaData managerDeckData in _mg_user_chara_list){
				if(managerDeckData._man_id==a_sort_resut[i]){
					if(_isNarrowDown && IsOutChara(managerDeckData._chara_data)){
						break;
					}
					managerDeckCharaDataList.Add(managerDeckData);
					break;
				}
			}

		}
		Common.Log2("@@@SortCharaList chara list");
		StdManage.SetManageStaffSortCharaType(a_sort);
		// The sorted list is stored in StdManage and read back, so _mg_user_chara_list and the
		// stored sort stay in step.
		StdManage.setManageStaffSortData(a_sort,managerDeckCharaDataList);
		
		_mg_user_chara_list = StdManage.getManageStaffSortCharaDatalist();

	}


	
		/**
	 * ソート・フィルターのコールバック
	 * @param	a_sort	 ソート設定
	 * @param	a_filter フィルター設定
	 * @param	a_sort_resut ソート結果
	 * @return	void なし
	 */
	public void SortCallback(StdChara.SORT a_sort, StdChara.FILTER a_filter, int[] a_sort_resut )
	{
		// Called by the sort dialog: applies its result, updates the sort label and rebuilds the
		// list.
		ExeSortList(a_sort,a_filter,a_sort_resut);

		 _text_sort.SetText(StdChara.SORT_NAME[_sort], 0);
		fnc_createStaffList(_mg_user_chara_list);
	}

	private bool IsOutChara(StdChara.CharaDataEx chara_data){

		// A character is excluded from the narrowed list when it is in a deck, on an expedition,
		// or affiliated with the expedition, laboratory or plant.
		return GameLib.GameMgr.GetInstance().IsInDeck(chara_data._man_id)||chara_data._expedition_join>0
			||chara_data._affiliation==(int)StdChara.AFFILIATION.EXPEDITION
			||chara_data._affiliation== (int)StdChara.AFFILIATION.LABORATORY
			||chara_data._affiliation== (int)StdChara.AFFILIATION.PLANT		;

	}

	private List<StdChara.CharaDataEx> GetListCharaList(   List<StdManage.ManageDeckCharaData> argList){
	
		List<StdChara.CharaDataEx> tmp_list=null;
		// Narrowed mode keeps only characters IsOutChara accepts; otherwise every entry's
		// character data is copied over in order.
		if (_isNarrowDown) {
			tmp_list = new List<StdChara.CharaDataEx>();
			for(int i=0;i<argList.Count;i++){
				if(!IsOutChara(argList[i]._chara_data)){
					tmp_list.Add(argList[i]._chara_data);
				}
			}
		}else{
			List<StdChara.CharaDataEx> tmp_tmp_list = new List<StdChara.CharaDataEx>();
			for(int i=0;i<argList.Count;i++){
				tmp_tmp_list.Add(argList[i]._chara_data);
			}
			tmp_list=tmp_tmp_list;
		}
		return  tmp_list;
	
	}

}

}
