/*
 * Drives the expedition scene through three phases picked by the scene type read from
 * StdExpedition: forming a party, waiting while it is away, and showing the result. The scene
 * hooks load shared assets and fetch expedition data from the server. Each phase has a setup
 * coroutine that loads its own asset group and clears _isNowLoading, after which the matching
 * panel is shown and filled. Flags shared across frames link the steps: _data_update_flg gates the
 * start and end checks around server calls, and _chk_anime_flg lets UpdateAfter wait for an SSP
 * animation before starting the expedition or revealing results. The nested ResultAnimationInfo
 * animates each member's level and experience bar on the result screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using GameLib;
using Team;
namespace Expedition {
	//*****************************************************************
	/**	遠征のマネージャー
	 */
	public class ExpeditionManager : CommonManager
	{
		//***********************************************************
		// 定数
		//***********************************************************
		const string ASSET_CTRL_KEY_SHARE = "Expedition_Share";
		/// <summary>
		/// Asset groups: SHARE holds the background and SSP files used in every phase. The other
		/// three each belong to one phase; each is released by the other two phases' setup
		/// coroutines, and DestoryScene releases all four.
		/// </summary>
		const string ASSET_CTRL_KEY_BEFORE = "Expedition_Before";
		const string ASSET_CTRL_KEY_NOW = "Expedition_Now";
		const string ASSET_CTRL_KEY_RESULT = "Expedition_Result";
		/// <summary>
		/// Sound effects loaded in InitScene and unloaded in DestoryScene; IsStartSceneOK waits on
		/// the audio manager's loading state before the scene may start.
		/// </summary>
		readonly string[] _load_se = {
			"se_0110","se_0111","se_0067","se_0080","se_0008","se_0009"
		};
		/// <summary>
		/// Character id whose league asset is loaded into the NOW group by
		/// ExpedtionNowSetupCoroutine; fnc_PlaySSPAnime also refers to it.
		/// </summary>
		const int _use_npc_chara_id = 3900;

		//***********************************************************
		// フィールド
		//***********************************************************
		// gameobjct
		[SerializeField] GameObject _expedition_main = null;
		[SerializeField] GameObject _expedition_now = null;
		[SerializeField] GameObject _expedition_result = null;
		[SerializeField] GameObject _expedition_chara_list_obj = null;
		[SerializeField] GameObject _expedition_chara_node = null;
		[SerializeField] GameObject _expedition_member_list_obj = null;
		[SerializeField] GameObject _expedition_member_node = null;
		[SerializeField] GameObject _expedition_now_member_list_obj = null;
		[SerializeField] GameObject _expedition_now_timer_obj = null;
		[SerializeField] GameObject _expedition_result_chara_obj = null;
		[SerializeField] GameObject _expedition_result_item_obj = null;
		[SerializeField] GameObject _member_remove_btn_obj = null;
		[SerializeField] GameObject _expedition_start_btn_obj = null;
		[SerializeField] GameObject _move_member_select_btn_obj = null;
		[SerializeField] GameObject _debug_next_btn_obj = null;
		[SerializeField] ButtonAction _button_sort = null;
		[SerializeField] TextUnit _text_sort = null;
		[SerializeField] GameObject _btn_can_put = null;
		/// <summary>
		/// Created from a prefab in ListSortParamInit; its callback is SortCallback, which rebuilds
		/// the staff list.
		/// </summary>
		private ConfirmSort _confirm_sort;

		[SerializeField] GameObject _charaDetailWindow = null;

		//ソートパラメータ
		private StdChara.SORT _sort = StdChara.SORT.NONE; //選択されているソートの種類
		/// <summary>
		/// _sort and _filter hold the last applied sort; ExeSortList skips all work when both
		/// already match the requested values.
		/// </summary>
		private StdChara.FILTER _filter = StdChara.FILTER.NONE; //選択されているフィルターの種類

		// 通信完了フラグ
		bool _data_update_flg = false;

		// 遠征シーンタイプ
		int _scene_type = 0;

		// 選択中の遠征のLv
		int _expedition_lv = 1;

		// 遠征終了時間
		string _expedition_end_time = null;

		// 基本の遠征情報
		List<ExpeditionBaseInfo> _base_expedition_data = null;
		
		// プレイヤーの遠征情報
		List<StdChara.CharaDataEx> _expedition_member_list = null;

		//ポジションのキャラ
		List<StdChara.CharaDataEx> _pos_user_chara_list = null;

		//リストを更新したかどうか
		bool _isDispCharaListUpdate = false;

		//現在表示してるキャラクター達
		List<StdChara.CharaDataEx> _dispCharaDataList = null;

		// 背景:SSP
		[SerializeField] GameObject _ssp_camera_obj = null;
		[SerializeField] GameObject _ssp_bg_obj = null;
		/// <summary>
		/// _ssp_obj is the loaded SSP resource, _ssp the unit playing it and _ssp_view_obj its
		/// view; fnc_PlaySSPAnime replaces all three on every call.
		/// </summary>
		GameObject _ssp_obj = null;
		SSPUnit _ssp = null;
		/// <summary>
		/// Filled by onEndLoadImg: the img key only on success, and isLoadEnd once the load
		/// finishes either way.
		/// </summary>
		Dictionary<string, System.Object> _ssp_bg_data = null;
				
		// その他フィールド
		bool _chk_anime_flg = false;
		/// <summary>
		/// Holds the 11 party slot nodes rebuilt by setMemberObjectData; fuc_view_selectChara
		/// indexes it with the selected member number.
		/// </summary>
		List<GameObject> _staff_obj = new List<GameObject>();
		[SerializeField] ConfirmRewardDetail _confirm_reward = null;
		int _staff_list_no = 0;
		bool _isNowLoading = false;

		//下位レアのみ絞り込み
		bool _isNarrowDown = false;

		// リザルト用アニメーション
		[SerializeField] ResultAnmRoot _resultAnmRoot = null;
		[SerializeField] ResultBackBehaviour _resultBack = null;
		/// <summary>
		/// Snapshot of all characters taken in Init; setResultMemberView looks members up in it by
		/// man id to get the before state for their result animation.
		/// </summary>
		Dictionary<int,StdChara.CharaDataEx> _prevAllChara = null;
		/// <summary>
		/// Set by StartEndScene so fnc_ExpeditionAnime stops restarting its non-repeating
		/// animations.
		/// </summary>
		bool _isSceneEnd = false;
		List<ResultAnimationInfo> _resultAnimationList = null;
		/// <summary>
		/// Counts ResultAnmCallback calls; the n-th call starts the bar of the n-th entry in
		/// _resultAnimationList.
		/// </summary>
		int _callbackCnt = 0;

		GameObject _ssp_view_obj = null; //遠征用のSSP画面

		int _chara_set_no = 0; //遠征中画面で表示するキャラクターを考慮する番号

		
		//***********************************************************
		// メソッド
		//***********************************************************
		override public void AwakeBefore(){
		}

		override public void AwakeAfter() {

		}


		// 初期化
		public override void Init()
		{	
			// All three phase panels start hidden; SetFirstScreen turns one on once the phase is
			// known.
			_expedition_main.SetActive(false);
			_expedition_now.SetActive(false);
			_expedition_result.SetActive(false);

			//静止画BG
			GameObject ssp_bg_img = Common.GetFindGameObj(_ssp_bg_obj,"img");
			ssp_bg_img.GetComponent<SpriteRenderer>().sprite = null;
			_ssp_bg_obj.SetActive(false);

			// The narrow-down toggle is drawn by two children, btn_narrow and btn_narrow-selected,
			// and only one of them is active. The action flips both, then filters the staff list
			// when the selected one ends up visible.
			Common.GetFindGameObj(_btn_can_put, "btn_narrow").SetActive(true);
			Common.GetFindGameObj(_btn_can_put, "btn_narrow-selected").SetActive(false);
			_btn_can_put.GetComponent<ButtonAction>().SetPlaySe("se_0001");
			_btn_can_put.GetComponent<ButtonAction>().SetActionFunction(() => {
				//トグル切り替え
				GameObject narrow_down_btn = Common.GetFindGameObj(_btn_can_put, "btn_narrow-selected");
				narrow_down_btn.SetActive(!narrow_down_btn.activeSelf);

				GameObject not_narrow_down_btn = Common.GetFindGameObj(_btn_can_put, "btn_narrow");
				not_narrow_down_btn.SetActive(!not_narrow_down_btn.activeSelf);

				//キャラリスト更新
				if (narrow_down_btn.activeSelf) {
					ChangeStaffListByDeck(true);
				} else {
					ChangeStaffListByDeck(false);
				}
			});


		    _resultAnmRoot.Init(this);
		    _resultBack.Init(this);
		    // Kept for setResultMemberView as the before state of each member's result animation.
		    _prevAllChara = GameMgr.GetInstance().GetCharaDataArray();
		}

		// リソースロード
		public override void InitScene() {
			// 遠征アプリデータの初期化
			StdExpedition.initExpeditionAppData();
			
			// 遠征DBデータの初期化
			StdExpedition.initExpeditionDBData();

			// 遠征情報取得
			StartCoroutine(getExpeditionData ());
			
			// シェア

			// 基本背景
			LoadBGAsset(ASSET_CTRL_KEY_SHARE);

			// アニメーション(ssp)
			Singleton<GameAssetMgr>.GetInstance().StartLoadAsset_Ssp(this,"ssp_amz1406_ensei_anim01",ASSET_CTRL_KEY_SHARE);
			Singleton<GameAssetMgr>.GetInstance().StartLoadAsset_Ssp(this,"ssp_ensei",ASSET_CTRL_KEY_SHARE);

			foreach (string key in _load_se) {
				AudioManager.LoadSe(key);
			}

			// Resets the staff scroll list and registers a hidden template with a count of 8. Both
			// the create and the update callbacks cast the row data to StdChara.CharaDataEx, so
			// rows must be supplied as that type, which fnc_updateStaffList does.
			ScrollControlList scrollcontrol = _expedition_chara_list_obj.GetComponent<ScrollControlList>();
			// リストの削除
			fnc_deleteStaffList();
			// ベースのオブジェクト作成
			GameObject add_obj = Instantiate(Resources.Load("Prefabs/Expedition/ExpeditionListOne")) as GameObject;
			// The template stays inactive; it serves only as the source for list rows.
			add_obj.SetActive(false);
			// 数の初期化
			scrollcontrol.SetNum(0);
			// ベースべスのオブジェクトの生成の準備
			scrollcontrol.SetUseBaseObject(true);
			scrollcontrol.SetReverseOffset(1);
			scrollcontrol.CreateBaseObject(add_obj, 8,(ScrollControlListObject a_self,object a_temp) => {
				StdChara.CharaDataEx create_data = (StdChara.CharaDataEx)a_temp;
				ExpeditionCharaListDetail set_tmp = a_self.gameObject.GetComponent<ExpeditionCharaListDetail>();
				set_tmp.SetCharaDetail(create_data);
			},(ScrollControlListObject a_self, object a_temp) => {
				StdChara.CharaDataEx update_data = (StdChara.CharaDataEx)a_temp;
				ExpeditionCharaListDetail set_dytext = a_self.gameObject.GetComponent<ExpeditionCharaListDetail>();
				set_dytext.SetCharaDetail(update_data);
			});
		}

		// シーンスタートの準備は整っているか？
		public override bool IsStartSceneOK() {

			// Start is allowed only when sound effects, the shared asset group and the
			// getExpeditionData response are all ready, checked in that order.
			if(!AudioManager.GetInstance().IsLoadingEnd()) {
				return false;
			}
			
			if(!Singleton<GameAssetMgr>.GetInstance().IsEndLoadAsset(ASSET_CTRL_KEY_SHARE)) {
				return false;
			}

			

			return _data_update_flg;
		}

		/// <summary>
		/// Copies StdExpedition state into fields, then builds the sort dialog, which needs
		/// _pos_user_chara_list from that copy.
		/// </summary>
		public override void StartScene() {
			// データセット
			
			fnc_setDBdata();
			
			// リストのソートの順序
			ListSortParamInit();
		}

		// 第二段階の遷移はここでする(ローディング画面を出た後)
		public override void InitScene_Step2() {
			// The setup coroutine started below clears this flag. With an unknown scene type none
			// is started, so IsStartSceneOK_Step2 keeps returning false.
			_isNowLoading = true;
			
			// シーンタイプにあったデータの取得
			switch (_scene_type) {
				case StdExpedition.EXPEDITION_TYPE.NOT_JOIN:
				// 編成前の画面
				StartCoroutine(ExpedtionBeforeSetupCoroutine());	
				break;
				case StdExpedition.EXPEDITION_TYPE.ON_EXPEDITION:
				// 遠征中の画面
				StartCoroutine(ExpedtionNowSetupCoroutine());
				break;
				case StdExpedition.EXPEDITION_TYPE.END_EXPEDITION:
				// 完了の画面
				StartCoroutine(ExpedtionResultSetupCoroutine());
				break;
				
				default:
				
				break;
			}

		}


		// StepSkipのタイプ2での戻り値がTRUEの場合の InitScene_Step2 が処理中の場合は「動作中」としてなければ「停止中」とする
		public override bool IsStartSceneOK_Step2() {
			// 読み込みが完了するまで
			if(_isNowLoading) {
				return false;
			}

			return true;
		}
		public override void StartScene_Step2() {
			// Runs after the phase assets are loaded. It sets the background and screen for
			// _scene_type and shows the login bonus notice only when the scene has no tutorial.
			Common.Log2("@@@@@chk start _scene_type:" + _scene_type);
			
			// 背景の切り替え
			SetupBG();
			
			// 遠征ページの表示
			SetFirstScreen();
			
			// ログインボーナスがあれば表示
			if(!SceneTutorialManager.GetInstance().IsSceneHaveTutorial) {
				ConfirmLoiginBonus.ShowLoginBonusNotification();
			}
		}

		// シーン終了の準備開始
		public override void Preparation() {
		}
		
		// シーン終了の準備最終段階
		public override void PreparationLast() {
			
		}
		
		// 非表示前
		public override void StartBefore() {
			
		}
		
		// 非表示後
		public override void StartAfter() {
			
		}

		// 初期画面
		void SetFirstScreen(){
			// Shows the phase panel, then fills it through fnc_setExpeditionViewData. For
			// END_EXPEDITION the panel call sets _chk_anime_flg first, so the result details stay
			// hidden until the closing animation ends.
			Common.Log2("@@@@@ Ready _scene_type:" + _scene_type);
			// 遠征ページの表示
			switch(_scene_type) {
				case StdExpedition.EXPEDITION_TYPE.NOT_JOIN:
				// 編成前の画面
				SetSceneExpeditionMain();
				break;
				case StdExpedition.EXPEDITION_TYPE.ON_EXPEDITION:
				// 遠征中の画面
				SetSceneExpeditionNow();
				break;
				case StdExpedition.EXPEDITION_TYPE.END_EXPEDITION:
				// 完了の画面
				SetSceneExpeditionResult();
				break;
				
				default:
				
				break;
			}
			fnc_setExpeditionViewData();

		}

		// 更新開始前
		public override void UpdateBefore()
		{
		}

		// 更新終了前
		public override void UpdateAfter()
		{
			// While _chk_anime_flg is set, this waits for the SSP animation to stop. In the
			// formation phase that moment starts the server call in StartExpedition; in the result
			// phase it reveals the result panels. The flag is cleared in both cases, so each
			// action runs once.
			switch (_scene_type) {
				case StdExpedition.EXPEDITION_TYPE.NOT_JOIN:
				// 編成前の画面
				// アニメーションアリ
				if(_chk_anime_flg) {

					if(!_ssp.AnimationCheckPlay()) {
						StartCoroutine(StartExpedition());
						_chk_anime_flg = false;
					}
				} else {
					// アニメーション無し
				}

				break;
				case StdExpedition.EXPEDITION_TYPE.ON_EXPEDITION:
				// 遠征中の画面
				break;
				case StdExpedition.EXPEDITION_TYPE.END_EXPEDITION:
				// 完了の画面
				// アニメーションアリ
				if(_chk_anime_flg) {

					if(!_ssp.AnimationCheckPlay()) {
						_chk_anime_flg = false;
						SetSceneExpeditionResult2();
					}
				}
				break;
				
				default:
				
				break;
			}
		}

		// 終了要求
		public override void StartEndScene()
		{
			// Set first so fnc_ExpeditionAnime does not restart an animation on the SSP deleted
			// below.
			_isSceneEnd = true;
			if(_ssp != null) {
				if(_ssp.AnimationCheckPlay()) {
					_ssp.AnimationStop();		
				}
				_ssp.Delete();
			}

			if(_ssp_view_obj != null) {
				Destroy(_ssp_view_obj);
			}

			// Sends the current party to the server. _data_update_flg is cleared inside, so
			// IsEndSceneOK holds the scene open until the response is stored.
			StartCoroutine("UpdateChangeMemberData");
			
		}
		
		// 終了チェック
		public override bool IsEndSceneOK()
		{
			bool is_result = true;

			if(!_data_update_flg) {
				is_result = false;
			}
			return is_result;
		}

		// シーン破棄
		public override void DestoryScene()
		{
			
			// Releases all four asset groups whatever phase was reached, then the sound effects
			// and character data.
			GameAssetMgr gaMgr = Singleton<GameAssetMgr>.GetInstance();
			gaMgr.ReleaseAsset(ASSET_CTRL_KEY_SHARE);
			gaMgr.ReleaseAsset(ASSET_CTRL_KEY_BEFORE);
			gaMgr.ReleaseAsset(ASSET_CTRL_KEY_NOW);
			gaMgr.ReleaseAsset(ASSET_CTRL_KEY_RESULT);
			
			foreach (string key in _load_se) {
				AudioManager.UnloadSe(key);
			}

			GameMgr.GetInstance().ReleaseChara();
		}

		/// <summary>
		/// Completion callback for the background texture request in ExpedtionNowSetupCoroutine;
		/// cbParam is _ssp_bg_data. isLoadEnd is written on failure too, so the waiting loop always
		/// ends. img exists only on success, and fnc_SetNowSceneData checks for it before building
		/// a sprite.
		/// </summary>
		private void onEndLoadImg(bool isSuccess, int type, string url, object loadingData, object cbParam)
		{
			var data = cbParam as IDictionary;
			if (isSuccess) {
				// Convert.
				var tex = loadingData as Texture;
				data["img"] = tex;
			}
			data["isLoadEnd"] = true;
		}

		//***********************************************************
		// コルーチン
		//***********************************************************

		// 遠征情報の取得
		private IEnumerator getExpeditionData() {
			// Cleared while the request is in flight so IsStartSceneOK waits for the response.
			_data_update_flg = false;

			// クエリセット
			Dictionary<string, object> set_query = new Dictionary<string, object> ();
			// debug_skip_flg is sent only when the stored scene type is not NOT_JOIN.
			if(StdExpedition.getSceneType() != StdExpedition.EXPEDITION_TYPE.NOT_JOIN) {
				set_query["debug_skip_flg"] = 1;
			}

			// ローダーの生成
			HttpLoader http_loader = new HttpLoader ();
			http_loader.Startup ();
			http_loader.AddRequest ("scene_start", Common.GetWebServerURL("web/expedition/get_expedition.php"), set_query , HttpRequest2.SIMPLE_MODE.NONE , true);
			http_loader.StartRequest ();
			
			// 待機
			while (http_loader.IsCmpAll () == false) {
				// Polls once per frame until every queued request has completed.
				yield return 0;
			}
			
			// レスポンスデータの取得
			Dictionary<string, object> result_data = http_loader.GetResponceData ("scene_start");
			
			// DBデータのセット
			StdExpedition.setExpeditionDBData(result_data);
			
			// DBデータのセット
			fnc_setDBdata();
			
			// 通信完了フラグ
			_data_update_flg = true;
		
		}
		
		// 一緒に冒険する からの開始
		private IEnumerator StartExpedition() {
			// 編成ビューのオン
			_expedition_main.SetActive(false);

			// Reached from UpdateAfter once the opening animation has finished; the formation
			// panel is hidden before the server is contacted.
			Common.Log2("@@@@@StartExpedition start");
			string update_man_id = string.Empty;
			string update_chara_id = string.Empty;
			// Builds two parallel comma lists: slot numbers counted from 1, and the man id in each
			// slot with -1 for an empty slot. Three slots holding 12, nothing and 7 give
			// deck_man_id 1,2,3 and chara_man_id 12,-1,7.
			for(int i=0;i < _expedition_member_list.Count;i++){
				if(i != 0) {
					update_man_id += ",";
					update_chara_id += ",";
				}
				update_man_id += (i+1).ToString();
				int set_list_man_id = -1;
				// A man id of zero or below is sent as -1.
				if(0 < _expedition_member_list[i]._man_id) {
					set_list_man_id = _expedition_member_list[i]._man_id;
				}
				update_chara_id += set_list_man_id.ToString();
			}

			// クエリセット
			Dictionary<string, object> set_query = new Dictionary<string, object> ();
			set_query["deck_man_id"] = update_man_id;
			set_query["chara_man_id"] = update_chara_id;

			// ローダーの生成
			HttpLoader http_loader = new HttpLoader ();
			http_loader.Startup ();
			http_loader.AddRequest ("scene_start_expedition", Common.GetWebServerURL("web/expedition/exe_start_expedition.php"), set_query , HttpRequest2.SIMPLE_MODE.NONE , true);
			http_loader.StartRequest ();
			
			// 待機
			while (http_loader.IsCmpAll () == false) {
				yield return 0;
			}
			
			// レスポンスデータの取得
			Dictionary<string, object> result_data = http_loader.GetResponceData ("scene_start_expedition");
			
			// DBデータのセット
			StdExpedition.setExpeditionDBData(result_data);
			
			// DBデータのセット
			fnc_setDBdata();
			
			// シーンタイプのアプデ
			StdExpedition.setSceneType(StdExpedition.EXPEDITION_TYPE.ON_EXPEDITION);
			
			Common.Log2("@@@@@fnc_Sucess_start expedition call_back!!");

			// ローディング画面の読み込み開始
			_isNowLoading = true;
			// Reuses the phase setup coroutine and waits on _isNowLoading instead of the scene's
			// Step2 checks. It then swaps the panel and closes the indicator panel that the start
			// button opened.
			StartCoroutine(ExpedtionNowSetupCoroutine());
			// ローディング画面の読み込み完了待ち
			while(_isNowLoading) {
				yield return 0;
			}
			
			// シーン切り替え
			SetSceneExpeditionNow();

			// ローディング画面消す
			GameMgr.GetInstance().EndIndicatorPanel();
		
		}
		
		// メンバーの入れ替え
		private IEnumerator UpdateChangeMemberData() {
			Common.Log2("@@@@@UpdateChangeMemberData start");
			
			// 通信完了フラグ
			_data_update_flg = false;
			
			string update_man_id = string.Empty;
			string update_chara_id = string.Empty;
			// Builds the same slot and man id lists as StartExpedition, so the server receives the
			// party as it stands when the scene ends; empty slots are sent as -1.
			for(int i=0;i < _expedition_member_list.Count;i++){
				if(i != 0) {
					update_man_id += ",";
					update_chara_id += ",";
				}
				update_man_id += (i+1).ToString();
				int set_list_man_id = -1;
				if(0 < _expedition_member_list[i]._man_id) {
					set_list_man_id = _expedition_member_list[i]._man_id;
				}
				update_chara_id += set_list_man_id.ToString();
			}

			// クエリセット
			Dictionary<string, object> set_query = new Dictionary<string, object> ();
			Common.Log2("update_man_id:" + update_man_id);
			Common.Log2("update_chara_id:" + update_chara_id);
			set_query["deck_man_id"] = update_man_id;
			set_query["chara_man_id"] = update_chara_id;

			// ローダーの生成
			HttpLoader http_loader = new HttpLoader();
			http_loader.Startup ();
			http_loader.AddRequest ("scene_change_member", Common.GetWebServerURL("web/expedition/exe_change_member.php"), set_query , HttpRequest2.SIMPLE_MODE.NONE , true);
			http_loader.StartRequest ();
			
			// 待機
			while (http_loader.IsCmpAll () == false) {
				yield return 0;
			}
			
			// レスポンスデータの取得
			Dictionary<string, object> result_data = http_loader.GetResponceData ("scene_change_member");
			
			// DBデータのセット
			StdExpedition.setExpeditionDBData(result_data);
			
			Common.Log2("@@@@@fnc_Sucess_change_member call_back!!");
				
			// 通信完了フラグ
			_data_update_flg = true;
			
		}
		
		// DBデータのセット
		void fnc_setDBdata() {
			// 遠征タイプを取得
			_scene_type = StdExpedition.getSceneType();
			
			// 現在の遠征のLV
			_expedition_lv = StdExpedition.getExpeditionLv();
			
			// 終了時間
			_expedition_end_time = StdExpedition.getExpeditionEndTime();
			
			// 編成できるメンバーの最大
			_base_expedition_data = StdExpedition.getExpeditionBaseData();
			
			// 遠征メンバー群
			_expedition_member_list = StdExpedition.getExpeditionMemberData();
			
			// スタッフ一覧
			_pos_user_chara_list =  StdExpedition.getUserPosCharaData();
			
		}
		
		// DBデータを見てシーンを書き換える
		void fnc_setExpeditionViewData() {
			// シーンタイプの取得
			switch (_scene_type) {
				case StdExpedition.EXPEDITION_TYPE.NOT_JOIN:
				// 遠征の編成前のビューセット
				fnc_SetMainSceneData();
				break;
				case StdExpedition.EXPEDITION_TYPE.ON_EXPEDITION:
				// 遠征中のビューセット
				fnc_SetNowSceneData();
				break;
				case StdExpedition.EXPEDITION_TYPE.END_EXPEDITION:
				// 遠征完了を見てないのビューセット
				GameObject alpha_dark = Common.GetFindGameObj(_expedition_result, "alpha_dark");
				GameObject title = Common.GetFindGameObj(_expedition_result, "result_title");
				GameObject exp = Common.GetFindGameObj(_expedition_result, "EXP");
				GameObject btn = Common.GetFindGameObj(_expedition_result, "btn_expedition");
				GameObject item = Common.GetFindGameObj(_expedition_result, "Item");
				alpha_dark.SetActive(false);
				title.SetActive(false);
				exp.SetActive(false);
				btn.SetActive(false);
				item.SetActive(false);

				Common.Log2("@@@@@chk result_view off!!");
				if(!_chk_anime_flg) {
					Common.Log2("@@@@@chk result_view on!!");
					alpha_dark.SetActive(true);
					title.SetActive(true);
					exp.SetActive(true);
					btn.SetActive(true);
					item.SetActive(true);


					fnc_SetResultSceneData();
				}
				
				break;
								
				default:
				break;
			}
		}
		
		//***********************************************************
		// 遠征前 編成画面
		//***********************************************************
		// 編成前
		void fnc_SetMainSceneData() {
			// キャラ編成ポジ
			fnc_view_member();
			
			// スタッフリスト
			fnc_view_list();
			
			
			// 選択中のキャラ
			fuc_view_selectChara();
		}
		
		/**
		 * スタッフリストの描画
		 */
		void fnc_view_list() {
			// 描画する時のみリストを更新する
			fnc_updateStaffList();
		}
		
		/**
		 * 選択中のキャラクターの表示
		 */
		void fuc_view_selectChara() {
			// Shows either the selected slot's character or the empty title, based on the man id
			// stored on the slot node. It depends on setMemberObjectData having filled _staff_obj,
			// and the selected member number must be below 11.
			GameObject _selected_chara_obj =  Common.GetFindGameObj(_expedition_main, "selected_player");
			GameObject _selected_empty_obj =  Common.GetFindGameObj(_expedition_main, "title(何も選択されていないorタブが切り替えられた時に表示)");
			
			_selected_chara_obj.SetActive(false);
			_selected_empty_obj.SetActive(false);
			
			
			ExpeditionSetMemberControl pos_chara = _staff_obj[StdExpedition.getSelectMemberNo()].GetComponent<ExpeditionSetMemberControl>();
			int chara_man_id = pos_chara.getCharaManId();
			if(0 < chara_man_id) {
				_selected_chara_obj.SetActive(true);
				ExpeditionCharaDetail use_obj = _selected_chara_obj.GetComponent<ExpeditionCharaDetail>();
				StdChara.CharaDataEx set_data = GameMgr.GetInstance().GetCharaData(chara_man_id);
				// Details come from GameMgr by man id, not from _expedition_member_list.
				use_obj.SetCharaDetail(set_data._chara_id,set_data._affiliation_position,true,false);
			} else {
				_selected_empty_obj.SetActive(true);
			}
		}
		
		//***********************************************************
		// 遠征中 メインページ
		//***********************************************************
		
		
		// タイマーのセット
		public void UpdateExpeditionTime() {
			// Registered as the ExpeditionTime timer callback. The duration comes from the base
			// data entry at level minus one, clamped at zero, so levels 0 and 1 both read entry 0.
			// Nothing is drawn until an end time is known.
			if(_expedition_end_time != null) {
				int set_exp_lv = _expedition_lv - 1;
				if(set_exp_lv < 0) {
					set_exp_lv = 0;
				}
				string set_time = Common.GetTimeLeft(0, 1, _expedition_end_time,_base_expedition_data[set_exp_lv].need_time,string.Empty, 0);
				Common.SetFindTextVal(_expedition_now_timer_obj,"_dytext_expedition_time",set_time,0);
			}
		}
		
		/**
		 * メンバーの編成画面で変更した時に呼び出し
		 */
		public void ChangeMemberData(int a_chara_man_id) {
			// Replaces the selected slot's character. The old entry's join flag is cleared, the
			// slot takes GameMgr's data for the new man id with the flag set, and the list is
			// stored back in StdExpedition; IsOutChara reads that flag when narrowing.
			Common.Log2("ChangeMemberData");
			Common.Log2("chara_man_id:" + a_chara_man_id);
			int tmp_select_no = StdExpedition.getSelectMemberNo();
			Common.Log2("@@@@select_no:" + tmp_select_no);
			_expedition_member_list[tmp_select_no]._expedition_join = 0;
			
			_expedition_member_list[tmp_select_no] = GameMgr.GetInstance().GetCharaData(a_chara_man_id);
			_expedition_member_list[tmp_select_no]._expedition_join = 1;
			
			StdExpedition.setExpeditionMemberData(_expedition_member_list);
			
			// With narrowing on, the filtered list is rebuilt so the changed join flags take
			// effect. The dirty flag makes fnc_view_list push it to the scroll list.
			if(_isNarrowDown) {
				_dispCharaDataList = GetListCharaList(_pos_user_chara_list);
				_isDispCharaListUpdate = true;
			}
			
			// Moves the selection to the next slot, wrapping to 0 after the last open one. With 3
			// open slots, slot 1 moves to 2 and slot 2 moves back to 0.
			if(tmp_select_no < _base_expedition_data[_expedition_lv - 1].member_num - 1) {
				StdExpedition.setSelectMemberNo(tmp_select_no+1);
			} else {
				StdExpedition.setSelectMemberNo(0);
			}
			
			fnc_view_member();
			// スタッフリスト
			fnc_view_list();

			// 選択中のキャラ
			fuc_view_selectChara();
		}
		
		
		/**
		 * メンバーの編成画面 メンバーを削除
		 */
		public void RemoveMember() {
			// Drops the selected slot's join flag and replaces it with an empty CharaDataEx; the
			// remove handler in fnc_view_member redraws afterwards.
			Common.Log2("RemoveMember");
			int tmp_select_no = StdExpedition.getSelectMemberNo();
			Common.Log2("@@@@select_no:" + tmp_select_no);
			_expedition_member_list[tmp_select_no]._expedition_join = 0;
			
			_expedition_member_list[tmp_select_no] = new StdChara.CharaDataEx();
			
			StdExpedition.setExpeditionMemberData(_expedition_member_list);
			
			if(_isNarrowDown) {
				_dispCharaDataList = GetListCharaList(_pos_user_chara_list);
				_isDispCharaListUpdate = true;
			}
		}

		public void ListSortParamInit() {
			// Builds a new sort dialog from its prefab. The data it sorts is keyed by position 0
			// to n-1, with each character's current data taken from GameMgr.
			GameObject dialogSort = (GameObject)Instantiate(Resources.Load("Prefabs/Confirm/DialogSort"));
			_confirm_sort = dialogSort.GetComponent<ConfirmSort>();

			Dictionary<int, StdChara.CharaDataEx> charaDatas = new Dictionary<int, StdChara.CharaDataEx>();
            for (int i = 0; i < _pos_user_chara_list.Count; i++) {
                StdChara.CharaDataEx src = GameMgr.GetInstance().GetCharaData(_pos_user_chara_list[i]._man_id);
                charaDatas.Add(i, src);
            }
            Common.Log2("sort set");
			_confirm_sort.Init(ConfirmSort.TYPE.MANAGE,
							   StdChara.SORT.GET_TIME_DESC,
							   StdChara.FILTER.ALL,
							   SortCallback,
							   charaDatas);
			_button_sort.SetDecisionState(ButtonAction.State.NONE);
			_button_sort.SetActionFunction(() => {
				_confirm_sort.On();
			});

			// Applies the sort type stored in StdExpedition with the shared list filter, so the
			// order persists across visits. The label reads _sort after ExeSortList, which keeps
			// the old value when sort and filter already match.
			StdChara.SORT sortType = StdExpedition.getUserPosCharaSortType();
			int[] sort_result = StdChara.SortCharaData(sortType, StdChara._list_filter, charaDatas);
			ExeSortList(sortType, StdChara._list_filter, sort_result);


			_text_sort.SetText(StdChara.SORT_NAME[_sort], 0);
		}
		/// <summary>
		/// Called back by the sort dialog; it reorders _pos_user_chara_list and rebuilds the staff
		/// list from it.
		/// </summary>
		public void SortCallback(StdChara.SORT a_sort, StdChara.FILTER a_filter, int[] a_sort_resut) {
			ExeSortList(a_sort, a_filter, a_sort_resut);

			_text_sort.SetText(StdChara.SORT_NAME[_sort], 0);

			fnc_createStaffList(_pos_user_chara_list);
		}
		private void ExeSortList(StdChara.SORT a_sort, StdChara.FILTER a_filter, int[] a_sort_resut) {
			// Nothing is reordered or stored when neither sort nor filter changed.
			if (_sort == a_sort && _filter == a_filter) {
				return;
			}

			_sort = a_sort;
			_filter = a_filter;
			int sortNo = 0;

			List<StdChara.CharaDataEx> sortListData = new List<StdChara.CharaDataEx>();
			// Rebuilds the list in the order of the ids in a_sort_resut, matched against _man_id.
			// For result 7,3 and list 3,7,9 the new list is 7,3. Characters whose id is absent
			// from the result are left out, and a repeated id adds its match again.
			for(int i = 0; i < a_sort_resut.Length; i++) {
				int makeIndex = System.Array.IndexOf(a_sort_resut, a_sort_resut[i]);
				for (int j = 0; j < _pos_user_chara_list.Count; j++) {
					if (_pos_user_chara_list[j]._man_id == a_sort_resut[i]) {
						sortListData.Add(_pos_user_chara_list[j]);
					}
				}
				sortNo++;
			}
			Common.Log2("@@@SortCharaList chara list");

			// The new order and sort type are stored and read back, so _pos_user_chara_list
			// becomes whatever StdExpedition returns.
			StdExpedition.setUserPosCharaSortType(a_sort);
			StdExpedition.setUserPosCharaData(sortListData);
			_pos_user_chara_list = StdExpedition.getUserPosCharaData();
		}


		// キャラクター詳細ウィンドウ
		public void ShowCharaDetailWindow(StdChara.CharaDataEx chara_data)
		{
			// Reloads the character by man id so the window shows GameMgr's current data. The
			// window's static asset key is set before opening, and the reward dialog is closed.
			StdChara.CharaDataEx charaData = GameMgr.GetInstance().GetCharaData(chara_data._man_id);
			_charaDetailWindow.SetActive(true);
			CharaDetailWindow.asset_key = ASSET_CTRL_KEY_BEFORE;
			_charaDetailWindow.GetComponent<CharaDetailWindow>().OpenDetailWindow(this, charaData, CharaDetailWindow.DETAIL_TYPE.STATUS, -1, null, false);

			_confirm_reward.Off();
		}
		
		public void setMemberObjectData() {
			
			// Rebuilds the 11 party slot nodes from scratch and places them in rows of three. Each
			// slot is marked open, locked, filled or selected from the current level's member_num
			// and _expedition_member_list.
			int ex_max = 0;
			int base_lv = 1;
			
			
			_staff_obj.Clear();
			
			// 開放のレベル一覧
			List<int> presetOpenLvList = StdExpedition.getMemberOpenLvData();
			
			float set_x = 0.0f;
			float set_y = 0.0f;
			int rety_num = 0;
			Common.DeleteChildAll(_expedition_member_list_obj);
			// Grid starts at the top left (-1.21, 1.889); columns step 1.19 to the right and rows
			// step 0.945 down. Slot 0 sits at (-1.21, 1.889), slot 4 at (-0.02, 0.944) and slot 10
			// at (-0.02, -0.946).
			for(int i = 0; i < 11; i++) {
				GameObject _expedition_member_node_data = (GameObject)Instantiate(_expedition_member_node);
				
				_expedition_member_node_data.transform.parent = _expedition_member_list_obj.transform;
				
				ExpeditionSetMemberControl _expedition_set_class = _expedition_member_node_data.GetComponent<ExpeditionSetMemberControl>();
				_expedition_set_class.setMemberObjNo(i);
				
				if(0 < i) {
					int chk_rety = i%3;
					// 2行目以降
					if(chk_rety == 0) {
						rety_num++;
						set_x = 0;
						set_y = (-0.945f * rety_num);
					}
					set_x = (1.19f *chk_rety);
					
				}
				
				float set_pos_x = -1.21f + set_x;
				float set_pos_y = 1.889f + set_y;
				float set_pos_z = 0.0f;
				_expedition_member_node_data.transform.localPosition = new Vector3(set_pos_x, set_pos_y ,set_pos_z);
				
				_staff_obj.Add(_expedition_member_node_data);
			}
			
			// 未開放、編成スペースのシーン制御
			for(int i = 0; i < _staff_obj.Count; i++) {
				GameObject btn_img = Common.GetFindGameObj(_staff_obj[i], "btn_paneled_empty");
				GameObject icon_obj = Common.GetFindGameObj(_staff_obj[i], "Icon");
				GameObject close_obj = Common.GetFindGameObj(_staff_obj[i], "Close");
				GameObject cursor_c = Common.GetFindGameObj(_staff_obj[i], "Cursor_c76");
				
				
				// 開放レベルの表示
				if(0 < presetOpenLvList.Count) {
					
					if(ex_max < presetOpenLvList.Count) {
						base_lv = presetOpenLvList[i];
						GameObject lv_tw = Common.GetFindGameObj(close_obj, "Lv");
						GameObject use_obj = Common.GetFindGameObj(lv_tw, "10");
						GameObject use_obj2 = Common.GetFindGameObj(lv_tw, "0");
						
						SpriteRenderer img_renderer = use_obj.GetComponent<SpriteRenderer>();
						SpriteRenderer img_renderer2 = use_obj2.GetComponent<SpriteRenderer>();
						ManageImgLvControl img_control = ((Component)img_renderer).gameObject.GetComponent<ManageImgLvControl>();
						img_renderer.sprite = img_control.getNumSprite(base_lv,1);
						img_control = ((Component)img_renderer2).gameObject.GetComponent<ManageImgLvControl>();
						img_renderer2.sprite = img_control.getNumSprite(base_lv,0);
					}
				}
				
				// 表示中btn
				bool view_btn_img = false;
				
				// アイコンの表示
				bool view_icon_obj = false;
				
				// 鍵の表示
				bool view_close_obj = false;
				
				// カーソルの表示
				bool view_cursor = false;
				
				// 編成位置を見る
				if(i < _base_expedition_data[_expedition_lv-1].member_num) {
					view_btn_img = true;
				} else {
					view_close_obj = true;
				}
				
				// 遠征開放LvのCount Max
				if(11 <= i) {
					_staff_obj[i].SetActive(false);
				}
				
				int set_rarity = 0;
				int tmp_set_rank = 0;
				// The inner loop matches only when it equals i, so the body runs for open slots.
				// It adds a collider and tap action if missing and stores the slot's man id. For a
				// filled slot it also sets the icon and hides the empty button and lock.
				for(int it = 0; it < _base_expedition_data[_expedition_lv-1].member_num; it++) {
					if(it == i) {
						
						ExpeditionSetMemberControl tmp_set_data = _staff_obj[i].GetComponent<ExpeditionSetMemberControl>();
						
						
						BoxCollider2D tmp_col = _staff_obj[i].GetComponent<BoxCollider2D>();
						if(tmp_col == null) {
							_staff_obj[i].AddComponent(typeof(BoxCollider2D));
						}
						
						ButtonAction tmp_act = _staff_obj[i].GetComponent<ButtonAction>();
						if(tmp_act == null) {
							_staff_obj[i].AddComponent(typeof(ButtonAction));
							tmp_act = _staff_obj[i].GetComponent<ButtonAction>();
							// Tapping a slot selects it and rebuilds all slots so the cursor
							// moves.
							tmp_act.SetActionFunction(() => {
								StdExpedition.setSelectMemberNo(tmp_set_data.getMemberObjNo());
							    setMemberObjectData();
								fuc_view_selectChara();
							});
							tmp_act.SetPlaySe("se_0008");
						}
						
						tmp_set_data.setCharaManId(_expedition_member_list[it]._man_id);
						
						if(0 < tmp_set_data.getCharaManId()) {
							
							
							StdChara.CharaDataEx tmp_data = GameMgr.GetInstance().GetCharaData(tmp_set_data.getCharaManId());
							set_rarity = tmp_data._rarity;
							tmp_set_rank = tmp_data._rank;
							
							
							ObjectIcon img_com = icon_obj.GetComponent<ObjectIcon>();
							img_com.SetIcon(tmp_data, ObjectIcon.SIZE.SIZE_76, ObjectIcon.FRAME.TOUCH,true);
							img_com.SetInjury(false);
							img_com.SetRarity(set_rarity,tmp_set_rank);
							img_com.SetBackActive(true);
							if(view_cursor) {
								img_com.SetBackActive(false);
							}
							
							view_icon_obj = true;
							view_btn_img = false;
							view_close_obj = false;
						}
						
						// The cursor is shown on the slot equal to the selected member number.
						if(StdExpedition.getSelectMemberNo() == it) {
							view_cursor = true;
						}
						
					}
				}
				
				btn_img.SetActive(view_btn_img);
				icon_obj.SetActive(view_icon_obj);
				close_obj.SetActive(view_close_obj);
				cursor_c.SetActive(view_cursor);
				_staff_obj[i].SetActive(true);
			}
		}
		
		//***********************************************************
		// 遠征完了 リザルト画面
		//***********************************************************
		
		// 結果画面のプレイヤー別表示
		public void setResultMemberView() {
			// Hides all 11 result slots, then fills one per member used in the expedition, in list
			// order; more than 11 members would run past the slot list.
			List<GameObject> set_member_obj = new List<GameObject>();
			
			List<StdChara.CharaDataEx> tmp_use_member_data = StdExpedition.getUseExpeditionMemberData();
			for(int j = 0; j < 11; j++){
				string tmp_set_obj = "animation_item" + (j+1).ToString();
				string tmp_use_obj = tmp_set_obj;
				GameObject tmp_use_member_obj = Common.GetFindGameObj(_expedition_result_chara_obj, tmp_use_obj);
				GameObject root_obj = Common.GetFindGameObj(tmp_use_member_obj, "animation_root");
				set_member_obj.Add(root_obj);
				set_member_obj[j].SetActive(false);
			}

			_resultAnimationList = new List<ResultAnimationInfo>();

			for(int i = 0;i < tmp_use_member_data.Count; i++){
				GameObject icon_obj = Common.GetFindGameObj(set_member_obj[i], "Icon");
				ObjectIcon tmp_icon = icon_obj.GetComponent<ObjectIcon>();
				tmp_icon.SetIcon(tmp_use_member_data[i], ObjectIcon.SIZE.SIZE_120, ObjectIcon.FRAME.TOUCH,true);
				tmp_icon.SetRarity(tmp_use_member_data[i]._rarity,tmp_use_member_data[i]._rank);
				
				// A control and man id are attached only when the icon lacks one. The tap handler
				// looks the member up by that man id and falls back to an empty CharaDataEx when
				// none matches.
				ExpeditionSetMemberControl set_tmp_ctl = icon_obj.GetComponent<ExpeditionSetMemberControl>();
				if(set_tmp_ctl == null) {
					icon_obj.AddComponent(typeof(ExpeditionSetMemberControl));
					set_tmp_ctl =icon_obj.GetComponent<ExpeditionSetMemberControl>();
					set_tmp_ctl.setCharaManId(tmp_use_member_data[i]._man_id);
				}
				
				BoxCollider2D tmp_col = icon_obj.GetComponent<BoxCollider2D>();
				if(tmp_col == null) {
					icon_obj.AddComponent(typeof(BoxCollider2D));
				}
				
				ButtonAction tmp_act = icon_obj.GetComponent<ButtonAction>();
				if(tmp_act == null) {
					icon_obj.AddComponent(typeof(ButtonAction));
					tmp_act = icon_obj.GetComponent<ButtonAction>();
					tmp_act.SetActionFunction(() => {
						if(set_tmp_ctl != null) {
							StdChara.CharaDataEx use_data = new StdChara.CharaDataEx();
							for(int j_sub = 0;j_sub < tmp_use_member_data.Count; j_sub++){
								if(tmp_use_member_data[j_sub]._man_id == set_tmp_ctl.getCharaManId()) {
									use_data = tmp_use_member_data[j_sub];
									break;
								}
							}
							ShowCharaDetailWindow(use_data);
						}
					});
					tmp_act.SetPlaySe("se_0008");
				}
				
				// The before state comes from the snapshot taken in Init; a member missing from it
				// makes the dictionary indexer throw KeyNotFoundException.
				int chara_id = tmp_use_member_data[i]._man_id;
				var before = _prevAllChara[chara_id];

		        var r = new ResultAnimationInfo(set_member_obj[i], tmp_use_member_data[i], before);
				_resultAnimationList.Add(r);
				set_member_obj[i].SetActive(true);
				
			}
			// Counting restarts at zero. Each ResultAnmCallback then starts the next member's bar,
			// while fnc_gageExp2 advances the bars every frame.
			_callbackCnt = 0;

	        StartCoroutine(fnc_gageExp2(_resultAnimationList));
	        
			// アイテムボーナス
			setResultRewardItemView();
		}

	    internal void ResultAnmCallback()
	    {
	        // Calls beyond the list length only raise the counter.
	        if (_callbackCnt < _resultAnimationList.Count) {
	            _resultAnimationList[_callbackCnt].SetBarAnimationStart();
	        }
	        _callbackCnt++;
	    }

	    internal void SetResultAnmEnd()
	    {
	        // Skips every bar to its final level and experience, then stops the looping bar sound
	        // in case fnc_gageExp2 had started it.
	        for (int i = 0; i < _resultAnimationList.Count; ++i) {
	            if (!_resultAnimationList[i].UpdateBarAnm()) {
	                _resultAnimationList[i].SetAnmEnd();
	            }
	        }
            AudioManager.StopSe("se_0080");
	    }

		/// <summary>
		/// Per-member animation on the result screen. The bar starts at the old level and
		/// experience from _back_param and climbs to the current values one level at a time, with a
		/// level-up effect at each step. A member whose old level is already at or above max shows
		/// the MAX label and counts as finished from the start.
		/// </summary>
		private class ResultAnimationInfo
		{
			private readonly GameObject _charaObj;
			private readonly StdChara.CharaDataEx _charaData;
			private readonly StdChara.CharaDataEx _prevChara;
			private readonly GameObject _expObj;
			private readonly GameObject _lvUpObj;
			private readonly GameObject _lvMaxObj;
			private readonly GameObject _barObj;
			private readonly TextUnit _lvText;
			private readonly SpriteUtil.BarSpriteRenderer _barSprite;
			private bool _isBarAnimationStart = false;
			private bool _isAnimationEnd = false;
			private bool _isAnimationNowLvUp = false;
			private bool _isAnimationNowBar = false;
			/// <summary>
			/// Delays the first bar movement by 30 update calls after SetBarAnimationStart.
			/// </summary>
			private int _barAnmStartCnt = 0;

	        private int _nowLv;
	        private int _nowExp;
	        private int _oldLv;
	        private int _oldExp;

		    private int _barAnimeLv;
		    private int _barNowExp;
		    private int _barMinExp;
		    private int _barMaxExp;
		    private int _maxLv;

	        public ResultAnimationInfo(GameObject a_chara_obj, StdChara.CharaDataEx a_chara_data, StdChara.CharaDataEx a_prevChara)
	        {
	            _charaObj = a_chara_obj;
	            _charaData = a_chara_data;
	            _prevChara = a_prevChara;
	            _expObj = Common.GetFindGameObj(a_chara_obj, "phase4_exp");
	            _lvUpObj = Common.GetFindGameObj(a_chara_obj, "Lvup");
	            _barObj = Common.GetFindGameObj(_expObj, "bar");
	            _barSprite = _barObj.GetComponent<SpriteUtil.BarSpriteRenderer>();
	            GameObject textObj = Common.GetFindGameObj(_expObj, "_dytext_lv");
	            _lvText = textObj.GetComponent<TextUnit>();
	            _lvMaxObj = Common.GetFindGameObj(_expObj, "_dytext_lvMAX");

	            _expObj.SetActive(true);
	            _lvUpObj.SetActive(false);

	            _isBarAnimationStart = false;
	            _isAnimationEnd = false;

	            _maxLv = a_chara_data._max_lv;

            	_nowLv = a_chara_data._lv;
            	_nowExp = a_chara_data._exp;
            	_oldLv = a_chara_data._back_param._lv;
            	_oldExp = a_chara_data._back_param._exp;

	            // Only a member below max level gets a bar, bounded by its old level. Old level 4
	            // uses the experience bases for levels 3 and 4 as min and max.
	            if (_oldLv < _maxLv) {
	                _barAnimeLv = _oldLv;
	                _barNowExp = _oldExp;
	                SetBarAnimationParam(_barAnimeLv, _barNowExp);
	                _lvText.SetText("Lv." + _barAnimeLv, 0);
	                _barSprite.SetParam(_barNowExp, _barMaxExp, _barMinExp, SpriteUtil.BarSpriteRenderer.DIR.HORIZONTAL);
		            _barSprite.UpdateSprite();
	                _isAnimationEnd = false;
	                _lvText.gameObject.SetActive(true);
	                _barObj.SetActive(true);
	                _lvMaxObj.SetActive(false);
	            }
	            else {
                    _barAnimeLv = _maxLv;
		            _isAnimationEnd = true;
	                _lvText.gameObject.SetActive(false);
	                _barObj.SetActive(false);
	                _lvMaxObj.SetActive(true);
	            }
	        }

		    public bool IsAnimationEnd { get { return _isAnimationEnd; } }

		    public bool IsAnimationNowLvUp { get { return _isAnimationNowLvUp; } }

		    public bool IsAnimationNowBar { get { return _isAnimationNowBar; } }

	        /// <summary>
	        /// Makes one step per call and returns true once this member is done. The NowBar and
	        /// NowLvUp flags are reset on each call and describe only this step, so fnc_gageExp2
	        /// can pick sounds per frame.
	        /// </summary>
	        public bool UpdateBarAnm()
	        {
	            _isAnimationNowLvUp = false;
	            _isAnimationNowBar = false;
	            if (_isAnimationEnd) { return true; }
	            if (!_isBarAnimationStart) { return false; }

	            if (_barAnmStartCnt < 30) {
	                _barAnmStartCnt++;
	                return false;
	            }

	            _isAnimationNowBar = true;

	            // A full bar means a level-up: the level rises and the bounds move to the new
	            // level, with the bar starting at the old maximum. The Lvup object is turned off
	            // and on so it becomes active again. Reaching max level ends the animation and
	            // shows MAX.
	            if (_barNowExp >= _barMaxExp) {
	                // レベルアップの最中
	                _isAnimationNowLvUp = true;
	                _barAnimeLv++;
	                SetBarAnimationParam(_barAnimeLv, _barMaxExp);
	                _lvUpObj.SetActive(false);
	                _lvUpObj.SetActive(true);
	                _lvText.SetText("Lv." + _barAnimeLv, 0);
	                if (_barAnimeLv >= _maxLv) {
	                    // アニメーション終わり
	                    _isAnimationEnd = true;
		                _lvText.gameObject.SetActive(false);
	                    _barObj.SetActive(false);
	                    _lvMaxObj.SetActive(true);
		                _barSprite.SetParam(0, 100, 0, SpriteUtil.BarSpriteRenderer.DIR.HORIZONTAL);
		                _barSprite.UpdateSprite();
	                }
	                else {
		                _barSprite.SetParam(_barNowExp, _barMaxExp, _barMinExp, SpriteUtil.BarSpriteRenderer.DIR.HORIZONTAL);
		                _barSprite.UpdateSprite();
	                }
	            }
	            else {
	                // バーを伸ばす途中
	                _barNowExp += (_barMaxExp - _barMinExp) / 20; // 勝手に増やしてる
					// Each step adds one twentieth of the current level's range; min 100 and max
					// 300 add 10 per step. The bar stops at the final experience. If that still
					// fills the bar, the next call levels up and the climb continues; otherwise
					// the animation ends.
					if (_barNowExp >= _nowExp) {
						_barNowExp = _nowExp;
						if (_barNowExp >= _barMaxExp) {
							// レベルアップ・ループ開始
						}
						else {
							// バー伸ばし終わり
							_isAnimationEnd = true;
						}
					}
		            _barSprite.SetParam(_barNowExp, _barMaxExp, _barMinExp, SpriteUtil.BarSpriteRenderer.DIR.HORIZONTAL);
		            _barSprite.UpdateSprite();
	            }

	            return _isAnimationEnd;
	        }

	        /// <summary>
	        /// A level's bounds are the experience bases of the previous and the current level from
	        /// StdChara.GetNextExpBase.
	        /// </summary>
	        private void SetBarAnimationParam(int animationLv, int animationExp)
	        {
	            _barMinExp = StdChara.GetNextExpBase(animationLv - 1, _maxLv);
	            _barMaxExp = StdChara.GetNextExpBase(animationLv,     _maxLv);
	            _barNowExp = animationExp;
	        }

	        public void SetBarAnimationStart()
	        {
	            _isBarAnimationStart = true;
	        }

	        /// <summary>
	        /// Jumps straight to the final level and experience. It returns at once when the member
	        /// has already finished, so repeated calls change nothing.
	        /// </summary>
	        public void SetAnmEnd()
	        {
	            if (_isAnimationEnd) { return; }
	            _isAnimationEnd = true;
	            _barAnimeLv = _nowLv;
                SetBarAnimationParam(_nowLv, _nowExp);
	            if (_barAnimeLv >= _maxLv) {
	                _lvText.gameObject.SetActive(false);
	                _barObj.SetActive(false);
	                _lvMaxObj.SetActive(true);
	                _barSprite.SetParam(0, 100, 0, SpriteUtil.BarSpriteRenderer.DIR.HORIZONTAL);
	                _barSprite.UpdateSprite();
	            }
                else {
                    _lvText.SetText("Lv." + _barAnimeLv, 0);
                    _lvUpObj.SetActive(false);
                    _barSprite.SetParam(_barNowExp, _barMaxExp, _barMinExp, SpriteUtil.BarSpriteRenderer.DIR.HORIZONTAL);
                    _barSprite.UpdateSprite();
                }
    	    }
		}


		// レベル変動のアニメーション
		private IEnumerator fnc_gageExp2(List<ResultAnimationInfo> resultAnimationList)
		{
		    // Advances every member's bar once per frame until all report finished. The looping
		    // bar sound starts on the first frame any bar moves and stops at the end. The level-up
		    // sound plays on frames with a level-up unless it is already playing.
		    bool isAllEnd = true;
		    for (int i = 0; i < resultAnimationList.Count; ++i) {
		        if (!resultAnimationList[i].IsAnimationEnd) {
		            isAllEnd = false;
		        }
		    }
   		    // When every member starts finished, for example all at max level, no sound plays and
   		    // the coroutine ends at once.
   		    if (isAllEnd) {
                Common.Log2("result animation already end");
                yield break;
            }

            bool isSe0080Play = false;
		    while (!isAllEnd) {
		        isAllEnd = true;
                bool isBarAnm = false;
                bool isLvUp = false;
		        for (int i = 0; i < resultAnimationList.Count; ++i) {
		            if (!resultAnimationList[i].UpdateBarAnm()) {
		                isAllEnd = false;
		            }
                    if (resultAnimationList[i].IsAnimationNowBar) {
                        isBarAnm = true;
                    }
                    if (resultAnimationList[i].IsAnimationNowLvUp) {
                        isLvUp = true;
                    }
		        }
                if (isBarAnm && !isSe0080Play) {
                    AudioManager.PlaySe("se_0080", "se_group", true);
                    isSe0080Play = true;
                }
                if (isLvUp && !AudioManager.IsPlaySe("se_0067")) {
                    AudioManager.PlaySe("se_0067");
                }
		        yield return null;
            }

            if (isSe0080Play) {
                AudioManager.StopSe("se_0080");
            }

		    Common.Log2("result animation end");
		}

		// アイテムの付与結果
		public void setResultRewardItemView() {
			// With rewards, the five item slots are hidden, then one is filled per reward entry,
			// read by keys 0 to Count-1; more than five rewards would run past the slots. Without
			// rewards the whole item root is hidden.
			List<GameObject> set_item_obj = new List<GameObject>();
			Dictionary<int,GameLib.ObjectData> tmp_reward_data = StdExpedition.getExpeditionRewardDetailData();
			if(0 < tmp_reward_data.Count) {
				GameObject root_obj = Common.GetFindGameObj(_expedition_result_item_obj, "animation_root");
				root_obj.SetActive(true);
				
				for(int i = 0;i < 5; i++){
					string tmp_set_obj = "animation_item" + (i+1).ToString();
					string tmp_use_obj = tmp_set_obj;
					GameObject tmp_use_item_obj = Common.GetFindGameObj(_expedition_result_item_obj, tmp_use_obj);
					GameObject use_obj = Common.GetFindGameObj(tmp_use_item_obj, "item");
					set_item_obj.Add(use_obj);
					Common.Log2("@@@@set_obj_name:" + tmp_use_obj);
					set_item_obj[i].SetActive(false);
				}
				
				
				for(int i = 0;i < tmp_reward_data.Count; i++){
					
					GameObject icon_obj = Common.GetFindGameObj(set_item_obj[i], "Icon");
					ObjectIcon tmp_icon = icon_obj.GetComponent<ObjectIcon>();
					tmp_icon.SetIcon (ObjectIcon.TYPE.ITEM, ObjectIcon.SIZE.SIZE_120, tmp_reward_data[i]._item_data._item_id , 0, 0, ObjectIcon.FRAME.TOUCH);
					
					
					
					// 個数
					GameObject number_obj = Common.GetFindGameObj_formPath(set_item_obj[i], "number");
					NumericObj num_obj = number_obj.GetComponent<NumericObj>();
					if(num_obj != null) {
						// The count is converted through its string form. The by object is moved
						// to the digit object at the count's length; 120 has three digits and uses
						// GetNumObjcet(3).
						int res_num = int.Parse( tmp_reward_data[i]._num.ToString() );
						num_obj.SetNum( res_num, null );
						
						GameObject num_last_obj = num_obj.GetNumObjcet(res_num.ToString().ToCharArray().Length);
						if(num_last_obj != null) {
							GameObject by_obj = Common.GetFindGameObj(number_obj, "by");
							by_obj.transform.localPosition = num_last_obj.transform.localPosition;
						}
					}

					
					// Each reward is attached to its button, and a tap opens the reward dialog for
					// that reward.
					ButtonAction tmp_act = set_item_obj[i].GetComponent<ButtonAction>();
					if(tmp_act != null) {
						tmp_act.SetDecisionState(ButtonAction.State.NONE);
						tmp_act.SetUserParamObj(tmp_reward_data[i]);
						tmp_act.SetActionFunction2((ButtonAction a_self) => {
							GameLib.ObjectData ojbdata = (GameLib.ObjectData)a_self.GetUserParamObj();
							_confirm_reward.Open(ojbdata);
						});
						
					}
					set_item_obj[i].SetActive(true);
				}
			} else {

				GameObject root_obj = Common.GetFindGameObj(_expedition_result_item_obj, "animation_root");
				root_obj.SetActive(false);
			}
		}
		
		//***********************************************************
		// 共通処理
		//***********************************************************
		
		// ssp 再生
		void fnc_PlaySSPAnime(string a_ssp_name,string a_ssp_play_name,int a_loop_type,int a_play_type = 0) {
			// Stops and deletes any playing SSP and its view before loading a new one, so only one
			// SSP animation exists at a time.
			if(_ssp != null) {
				_ssp.AnimationStop();
				_ssp.Delete();
				
			}
			if(_ssp_view_obj != null) {
				Destroy(_ssp_view_obj);
			}
			_ssp_obj = Singleton<GameAssetMgr>.GetInstance().Load2_ssp<GameObject>(a_ssp_name,a_ssp_play_name);
			_ssp_view_obj =  SSPUnit.CreateSSPViewObj(_ssp_camera_obj);
			_ssp = new SSPUnit();
			_ssp.LoadFile_fromResourceObj(_ssp_obj,false,_ssp_view_obj);
			_ssp._obj.transform.position = new Vector3(0.0f,0.3f,0.0f);
			_ssp._obj_ssp.transform.localScale = new Vector3(0.01f,0.01f,0.01f);
			
			
			List<StdChara.CharaDataEx> tmp_data = StdExpedition.getUseExpeditionMemberData();
			// Shuffles the member list from StdExpedition by swapping each position with a random
			// one anywhere in the list, so members land in different player slots on each play.
			for(int i = 0; i < tmp_data.Count; i++) {
				StdChara.CharaDataEx temp = tmp_data[i];
				int r = UnityEngine.Random.Range(0, tmp_data.Count);
				tmp_data[i] = tmp_data[r];
				tmp_data[r] = temp;
			}
			// With a positive play type, the first five members' face and uniform textures go into
			// SSP slots named by a two-digit index. Member 3 fills player_03_00, player_uf_03_00
			// and player_uf_03_01.
			if(0 < a_play_type) {
				int tmp_mem_lv = StdExpedition.getExpeditionMemberLv();
				tmp_mem_lv = tmp_data.Count;
				for(int i = 0; i < tmp_data.Count; i++) {
					int set_chara_id = tmp_data[i]._chara_id;
					
					Texture2D set_face_tex = Singleton<GameAssetMgr>.GetInstance().Load2_chara_league_face<Texture2D>(set_chara_id , "sd_face_00");
					
					StdChara.AppearanceData appearanceData = tmp_data[i]._now_appearance_data;
					int set_uniform_id = appearanceData.GetUniformId();
					set_uniform_id = 1;
					Texture2D tex_00 = Singleton<GameAssetMgr>.GetInstance().Load2_chara_uniform2<Texture2D>(set_uniform_id, "uniform_00");
					Texture2D tex_01 = Singleton<GameAssetMgr>.GetInstance().Load2_chara_uniform2<Texture2D>(set_uniform_id, "uniform_01");
					
					if(i < 5) {
						string set_number = i.ToString();
						if(i < 10) {
							set_number = "0" + i.ToString();
						}
						_ssp.SetTexture("player_" + set_number + "_00",set_face_tex );
						_ssp.SetTexture("player_uf_" + set_number + "_00",tex_00);
						_ssp.SetTexture("player_uf_" + set_number + "_01",tex_01);
					}
					
				}
				
				// 5人遠征だけNPCが入る
				if(tmp_mem_lv == 5 && tmp_data.Count == 4) {
					int set_npc_chara_id = _use_npc_chara_id;
					Texture2D set_npc_tex = Singleton<GameAssetMgr>.GetInstance().Load2_chara_league_face<Texture2D>(set_npc_chara_id , "sd_face_00");
					_ssp.SetTexture("player_04_00",set_npc_tex );
				}
			}
			
			_ssp.SetPos_Z(-1.0f); // 奥行きの調整
			
			// Starts clip 0 with the requested loop type; UpdateAfter and fnc_ExpeditionAnime
			// detect the end through AnimationCheckPlay.
			_ssp.AnimationPlay(0,a_loop_type,-1,0.0f);
			
		}
		
		/**
		 * ボタンの処理を変更
		 */
		void ChangeStaffListByDeck(bool isNarrowDown)
		{
			// Stores the toggle state before rebuilding, since GetListCharaList reads
			// _isNarrowDown.
			_isNarrowDown = isNarrowDown;
			fnc_createStaffList(_pos_user_chara_list);
		}
		/**
		 * ソートしてから処理を呼ぶ
		 */
		List<StdChara.CharaDataEx> GetListCharaList(List<StdChara.CharaDataEx> argList)
		{
			// デッキのキャラは除外する
			List<StdChara.CharaDataEx> tmpListCharaData = null;
			// When narrowed, returns a new list without the characters IsOutChara rejects.
			// Otherwise it returns the argument itself, not a copy.
			if (_isNarrowDown) {
				tmpListCharaData = new List<StdChara.CharaDataEx>();
				for (int i = 0; i < argList.Count; ++i) {
					if (!IsOutChara(argList[i])) {
						tmpListCharaData.Add(argList[i]);
					}
				}
			}
			else {
				tmpListCharaData = argList;
			}
			return tmpListCharaData;
		}

		public static bool IsOutChara(StdChara.CharaDataEx chara_data)
		{
			// A character is out when it is in a deck, already picked for this expedition, or has
			// affiliation 1, 2 or 3.
			return GameMgr.GetInstance().IsInDeck(chara_data._man_id) || // デッキに編成中
				   chara_data._expedition_join > 0 || // この遠征で選択中
				   chara_data._affiliation == 3 || // 強化
				   chara_data._affiliation == 2 || // 合成
				   chara_data._affiliation == 1; // 売却
		}

		/**
		 * リストを削除してリセット
		 */
		void fnc_deleteStaffList() {
			// Destroys the list's children and clears its object list, renderer list and count,
			// leaving it empty for InitScene to register the template.
			ScrollControlList scrollcontrol = _expedition_chara_list_obj.GetComponent<ScrollControlList>();
			// スタッフリストの初期化
			Common.DeleteChildAll(_expedition_chara_list_obj);
			scrollcontrol.ClearObjectList();
			scrollcontrol.ClearRendererList();
			scrollcontrol.SetNum(0);
			
			Common.Log2("リストリセット");
		}
		
		/**
		 * スタッフリストの作成
		 */
		void fnc_createStaffList(List<StdChara.CharaDataEx> src_list) {
			Debug.Log("fnc_createStaffList");
			ScrollControlList scrollcontrol = _expedition_chara_list_obj.GetComponent<ScrollControlList>();
			// The filtered list becomes the display list and is marked dirty, so the update below
			// pushes it to the scroll list.
			List<StdChara.CharaDataEx> tmpListCharaData = GetListCharaList(src_list);
			_dispCharaDataList = tmpListCharaData;
			_isDispCharaListUpdate = true;
			Common.Log2("リスト作成");
			
			
			
			// 数を決める
			scrollcontrol.SetNum(0);
			fnc_updateStaffList();
			
		}
		
		
		/**
		 * スタッフリストの更新
		 */
		void fnc_updateStaffList() {
			Debug.Log("fnc_updateStaffList");
			ScrollControlList scrollcontrol = _expedition_chara_list_obj.GetComponent<ScrollControlList>();
			// The display list is copied into a List<object> and set on the scroll list only when
			// marked dirty; the visible rows are refreshed on every call.
			if(_isDispCharaListUpdate){
				
				// 数を決める
				List<object> tmpDispCharaDataList = new List<object>();
				for(int i = 0; i < _dispCharaDataList.Count; i++) {
					tmpDispCharaDataList.Add(_dispCharaDataList[i]);
				}
				scrollcontrol.SetBaseObjectList(tmpDispCharaDataList);
				
				scrollcontrol.UpdatePos();
				_isDispCharaListUpdate = false;
			}
			
			scrollcontrol.UpdateBaseObject(true);
			Common.Log2("リスト更新");
		}
				
		// 帰還画面時の宝箱下部の背景
		string GetEnseiBackBG() {
			// Picks a background file by member level, with higher levels drawing from more
			// images. Levels 0 to 3 always give 001, level 4 gives 001 or 002, and level 7 or
			// above gives any of the five. Integer Random.Range excludes its upper bound.
			int set_no = 0;
			int chk_val = StdExpedition.getExpeditionMemberLv();
			switch(chk_val) {
				case 0:
				break;
				case 1:
				set_no = 0;
				break;
				case 2:
				set_no = 0;
				break;
				case 3:
				set_no = 0;
				break;
				case 4:
				set_no = UnityEngine.Random.Range(0, 2);
				break;
				case 5:
				set_no = UnityEngine.Random.Range(0, 3);
				break;
				case 6:
				set_no = UnityEngine.Random.Range(0, 4);
				break;
				case 7:
				set_no = UnityEngine.Random.Range(0, 5);
				break;
				default:
				set_no = UnityEngine.Random.Range(0, 5);
				break;
			}
			
			string[] set_back = {"001","002","003","004","005"};

			string use_bg = "expedition_background/"+ set_back[set_no] + ".png";

			return use_bg;
		}
		
		//***********************************************************
		// 各フェーズ(State)別　初期化とデータロード
		//***********************************************************
		// 不参加					
		IEnumerator ExpedtionBeforeSetupCoroutine() {
			// Releases the other phases' asset groups and starts loading an icon for every listed
			// character into the BEFORE group. It waits for icon loading and a final load check,
			// then clears _isNowLoading.
			GameAssetMgr gaMgr = Singleton<GameAssetMgr>.GetInstance();
			gaMgr.ReleaseAsset(ASSET_CTRL_KEY_NOW);
			gaMgr.ReleaseAsset(ASSET_CTRL_KEY_RESULT);
			yield return 0;
			{
				for(int i=0; i<_pos_user_chara_list.Count; i++) {
					StdChara.CharaDataEx chara_data = _pos_user_chara_list[i];
					gaMgr.StartLoadAsset_CharaIcon(this, chara_data._chara_id , chara_data._pose, chara_data._costume, ASSET_CTRL_KEY_BEFORE);
				}

				// res_obj リストから生成
				while(GameMgr.GetInstance().IsLoading_CharaIcon()) {
					yield return 0;
				}
				yield return 0;
			}
					
					
			// ロード待ち
			while(!Singleton<GameAssetMgr>.GetInstance().IsEndLoadAsset(ASSET_CTRL_KEY_RESULT)) {
				yield return 0;
			}

			// 以降の処理はこの関数を抜けてからすぐに実行される
			_isNowLoading = false;
		}
				
		// 不参加後		
		IEnumerator ExpedtionNowSetupCoroutine() {
			// Loads icon, league and uniform assets for each expedition member, plus the NPC
			// league asset, into the NOW group and requests the background image. It waits for
			// both the image callback and the group before clearing _isNowLoading.
			GameAssetMgr gaMgr = Singleton<GameAssetMgr>.GetInstance();
			gaMgr.ReleaseAsset(ASSET_CTRL_KEY_BEFORE);
			gaMgr.ReleaseAsset(ASSET_CTRL_KEY_RESULT);			
			yield return 0;
			
			// ローディング(リソース)
			List<StdChara.CharaDataEx> member_list = StdExpedition.getUseExpeditionMemberData();
			for(int i=0; i<member_list.Count; i++) {
				StdChara.CharaDataEx chara_data = member_list[i];
				
				// アイコン
				gaMgr.StartLoadAsset_CharaIcon(this, chara_data._chara_id , chara_data._pose, chara_data._costume, ASSET_CTRL_KEY_NOW);
				
				// CharaLeague
				gaMgr.StartLoadAsset_CharaLeague(this, chara_data._chara_id, ASSET_CTRL_KEY_NOW);
				
				// ユニフォーム
				StdChara.AppearanceData appearanceData = chara_data._now_appearance_data;
				int set_uniform_id = appearanceData.GetUniformId();
				set_uniform_id = 1;
				Singleton<GameAssetMgr>.GetInstance().StartLoadAsset_CharaUniform2(this, set_uniform_id, ASSET_CTRL_KEY_NOW);
				Debug.Log ("ExpedtionNowSetupCoroutine:"+chara_data._chara_id);
			}
			gaMgr.StartLoadAsset_CharaLeague(this, _use_npc_chara_id, ASSET_CTRL_KEY_NOW);

			yield return 0;

			// 静止画ロード
			string ssp_bg_path = GetEnseiBackBG();
			string set_url = Common.GetDataServerURL(ssp_bg_path,in_folder:"cmn/");
			_ssp_bg_data = new Dictionary<string, System.Object>();
			DataLoaderMgr.GetInstance().requestLoad(DataLoader.TYPE.TEXTURE, set_url, _ssp_bg_data, new DataLoaderMgr.onEndCb(onEndLoadImg));
			// onEndLoadImg writes isLoadEnd on both success and failure, so this loop ends either
			// way.
			while (!_ssp_bg_data.ContainsKey("isLoadEnd")) { 
				yield return 0; 
			}

			yield return 0;
			
			// ロード待ち
			while(!Singleton<GameAssetMgr>.GetInstance().IsEndLoadAsset(ASSET_CTRL_KEY_NOW)) {
				yield return 0;
			}

			// 以降の処理はこの関数を抜けてからすぐに実行される
			_isNowLoading = false;
		}
		
		// 完了
		IEnumerator ExpedtionResultSetupCoroutine() {
			// Loads one item asset per reward entry into the RESULT group and clears _isNowLoading
			// once the group is loaded.
			GameAssetMgr gaMgr = Singleton<GameAssetMgr>.GetInstance();
			gaMgr.ReleaseAsset(ASSET_CTRL_KEY_BEFORE);
			gaMgr.ReleaseAsset(ASSET_CTRL_KEY_NOW);
			yield return 0;
			{
				Dictionary<int,GameLib.ObjectData> tmp_reward_data = StdExpedition.getExpeditionRewardDetailData();

				for(int i = 0;i < tmp_reward_data.Count; i++)
				{
					gaMgr.StartLoadAsset_Item(this, tmp_reward_data[i]._item_data._item_id , ASSET_CTRL_KEY_RESULT);
				}
				yield return 0;
			}

			// ロード待ち
			while(!Singleton<GameAssetMgr>.GetInstance().IsEndLoadAsset(ASSET_CTRL_KEY_RESULT)) {
				yield return 0;
			}

			// 以降の処理はこの関数を抜けてからすぐに実行される
			_isNowLoading = false;
		}
				


		
		// シーン移動 - 初期画面
		private void SetSceneExpeditionMain() {
			// Shows only the formation panel, rebuilds the staff list from _pos_user_chara_list,
			// then fills the party, list and selection views.
			_expedition_main.SetActive(true);
			_expedition_now.SetActive(false);
			_expedition_result.SetActive(false);
			
			_staff_list_no = 0;
			fnc_createStaffList(_pos_user_chara_list);
			
			// 遠征ページの表示
			fnc_SetMainSceneData();
		}
		
		// シーン移動 - ページ2
		private void SetSceneExpeditionNow() {
			// Shows only the in-progress panel and starts its animation, timer and member display.
			_expedition_main.SetActive(false);
			_expedition_now.SetActive(true);
			_expedition_result.SetActive(false);
			
			// 遠征ページの表示
			fnc_SetNowSceneData();
		}
		
		
		// シーン移動 - ページ2
		private void SetSceneExpeditionResult() {
			// Shows the result panel with its details hidden and plays the closing animation.
			// Setting _chk_anime_flg makes UpdateAfter call SetSceneExpeditionResult2 once the
			// animation stops.
			_expedition_main.SetActive(false);
			_expedition_now.SetActive(false);
			_expedition_result.SetActive(true);
			// アニメーション
			_chk_anime_flg = true;
			fnc_PlaySSPAnime("ssp_amz1406_ensei_anim01","amz1406_ensei_syuryoh01",1,0);
			StartCoroutine(fnc_playSE(1));

			GameObject alpha_dark = Common.GetFindGameObj(_expedition_result, "alpha_dark");
			GameObject title = Common.GetFindGameObj(_expedition_result, "result_title");
			GameObject exp = Common.GetFindGameObj(_expedition_result, "EXP");
			GameObject btn = Common.GetFindGameObj(_expedition_result, "btn_expedition");
			GameObject item = Common.GetFindGameObj(_expedition_result, "Item");
			alpha_dark.SetActive(false);
			title.SetActive(false);
			exp.SetActive(false);
			btn.SetActive(false);
			item.SetActive(false);

		}

		// シーン移動 - ページ2
		private void SetSceneExpeditionResult2() {
			// Reached from UpdateAfter after the closing animation; reveals the result panels and
			// fills them.
			GameObject alpha_dark = Common.GetFindGameObj(_expedition_result, "alpha_dark");
			GameObject title = Common.GetFindGameObj(_expedition_result, "result_title");
			GameObject exp = Common.GetFindGameObj(_expedition_result, "EXP");
			GameObject btn = Common.GetFindGameObj(_expedition_result, "btn_expedition");
			GameObject item = Common.GetFindGameObj(_expedition_result, "Item");

			Common.Log2("@@@@@chk result_view on!!");
			alpha_dark.SetActive(true);
			title.SetActive(true);
			exp.SetActive(true);
			btn.SetActive(true);
			item.SetActive(true);

			// 遠征ページの表示
			fnc_SetResultSceneData();
		}



		//***********************************************************
		// リザルト画面
		//***********************************************************
		void fnc_SetResultSceneData() {

			// タイトルの表示
			GameObject result_title = Common.GetFindGameObj(_expedition_result, "result_title");
			// The title shows _expedition_lv, while the EXP line indexes base data with the level
			// read again from StdExpedition minus one.
			Common.SetFindTextVal(result_title,"_dytext_expeditionLv",_expedition_lv.ToString(),0);
			
			
			// EXP
			int set_num = StdExpedition.getExpeditionLv() - 1;
			string tmp_exp = "獲得經驗値(+ " + _base_expedition_data[set_num].reward_exp.ToString() +" exp)";
			Common.SetFindTextVal(_expedition_result_chara_obj,"_dytext_exp",tmp_exp,0);
			
			
			// キャラ表示処理
			setResultMemberView();
			
			
			// 編成画面に移項する処理
			ButtonAction next_btn_tmp = _move_member_select_btn_obj.GetComponent<ButtonAction>();
			// The next button finishes every bar at once, sets the stored scene type to NOT_JOIN
			// and returns to formation.
			next_btn_tmp.SetActionFunction(() => {
				SetResultAnmEnd();
				StdExpedition.setSceneType(StdExpedition.EXPEDITION_TYPE.NOT_JOIN);
				StartCoroutine(StartMainCoroutine());
			});
			
		}
		
		// メインseenに戻る
		IEnumerator StartMainCoroutine() {
			
			// fnc_setDBdata rereads the scene type from StdExpedition after it was set to
			// NOT_JOIN, so _scene_type follows the switch. The formation setup runs to completion
			// before the panel is shown.
			GameMgr.GetInstance().StartIndicatorPanel(0.5f);
			_expedition_result.SetActive(false);
			// DBデータのセット
			fnc_setDBdata();
			
			// 不参加
			yield return StartCoroutine(ExpedtionBeforeSetupCoroutine());	
			
			// シーン切り替え
			SetSceneExpeditionMain();
			
			// ローディング画面消す
			GameMgr.GetInstance().EndIndicatorPanel();
			
		}


		// メンバー編成画面 まとめ
		void fnc_view_member() {
			
			// 上の編成部分のリストをセット
			setMemberObjectData();
			
			// 削除ボタン制御
			ButtonAction btn_action = _member_remove_btn_obj.GetComponent<ButtonAction>();
			// The remove handler clears the selected slot and redraws the party slots, the list
			// and the selection.
			btn_action.SetActionFunction(() => {
				// リムーブ
			    RemoveMember();

				// 画面再描画
				fnc_view_member();
				// スタッフリスト
				fnc_view_list();
				// 選択中のキャラ
				fuc_view_selectChara();
			});
			
			// The start button appears only when at least one slot holds a character id above
			// zero.
			bool chk_all_member = false;
			for(int i=0;i < _expedition_member_list.Count;i++){
				if(0 < _expedition_member_list[i]._chara_id) {
					chk_all_member = true;
				}
			}
			
			_expedition_start_btn_obj.SetActive(false);
			
			if(chk_all_member) {
				Common.SetFindTextVal(_expedition_start_btn_obj,"_dytext_field_param","遠征Lv." + _expedition_lv,0);
				ButtonAction btn_action2 = _expedition_start_btn_obj.GetComponent<ButtonAction>();
				// Starting plays the opening SSP and its sound. fnc_playSE then sets
				// _chk_anime_flg, and UpdateAfter calls StartExpedition when the animation ends.
				// StartExpedition closes the indicator panel opened here.
				btn_action2.SetActionFunction(() => {
					fnc_PlaySSPAnime("ssp_amz1406_ensei_anim01","amz1406_ensei_kaishi01",1,0);
					StartCoroutine(fnc_playSE(0));
				    GameMgr.GetInstance().StartIndicatorPanel(0.0f);
				});
				_expedition_start_btn_obj.SetActive(true);
			}
		}
		
		/// <summary>
		/// Plays se_0110 for type 0 and se_0111 otherwise. With the limit at zero the do-while
		/// yields a single frame. For type 0 it then sets _chk_anime_flg, so UpdateAfter starts
		/// checking the opening animation one frame after it began.
		/// </summary>
		private IEnumerator fnc_playSE(int a_type) {
			int se_cnt = 0;
			int se_limit_cnt = 0;
			string use_se_name = string.Empty;
			if(a_type == 0) {
				use_se_name = "se_0110";
			} else {
				use_se_name = "se_0111";
			}
			
			AudioManager.PlaySe(use_se_name);
			do {
				se_cnt++;
				yield return null;
			} while (se_cnt < se_limit_cnt);
			
			if(a_type == 0) {
				_chk_anime_flg = true;
			}
			
			yield break;
		}
		
		// 遠征中 メインページ処理
		void fnc_SetNowSceneData() {
			// Chooses the in-progress animation by member level. Levels 1 to 4 map to ensei_01 to
			// ensei_04, level 0 keeps ensei_01, and level 5 or above uses ensei_05.
			string use_anme = "ensei_01";
			int chk_val = StdExpedition.getExpeditionMemberLv();
			
			List<StdChara.CharaDataEx> member_data =  StdExpedition.getUseExpeditionMemberData();
			Common.Log2("main anme");
			
			Common.Log2("get chk_val" + chk_val);
			switch(chk_val) {
				case 0:
				break;
				case 1:
				use_anme = "ensei_01";
				break;
				case 2:
				use_anme = "ensei_02";
				break;
				case 3:
				use_anme = "ensei_03";
				break;
				case 4:
				use_anme = "ensei_04";
				break;
				case 5:
				use_anme = "ensei_05";
				break;
				case 6:
				use_anme = "ensei_05";
				break;
				case 7:
				use_anme = "ensei_05";
				break;
				default:
				use_anme = "ensei_05";
				
				break;
			}
			
			// 静止画
			GameObject ssp_bg_img = Common.GetFindGameObj(_ssp_bg_obj,"img");
			// The sprite is built once from the downloaded texture and kept on later calls; no
			// sprite is built when the download failed.
			if(ssp_bg_img.GetComponent<SpriteRenderer>().sprite == null && _ssp_bg_data.ContainsKey("img")) {
				Dictionary<string, System.Object> d = _ssp_bg_data;
				Texture2D tex = d["img"] as Texture2D;
				Rect rect = new Rect (0, 0, tex.width, tex.height);
				Sprite sprite = Sprite.Create (tex, rect, new Vector2 (0.5f, 0.5f));
				ssp_bg_img.GetComponent<SpriteRenderer>().sprite = sprite;
			}
			_ssp_bg_obj.SetActive(true);
			
			// set no
			_chara_set_no = 0;
			// ssp
			StartCoroutine(fnc_ExpeditionAnime(use_anme));
			
			// タイマーのセット
			if(!TimeCounter.IsTimer("ExpeditionTime")) {
				// The timer is registered only if none with this name exists, so returning to this
				// screen does not add a second one.
				TimeCounter.StartTimer("ExpeditionTime", 1, UpdateExpeditionTime, true);
			}
			
			
			// スタッフの列制御
			string def_icon_obj_name = "Icon";
			string def_name_obj_name = "_dytext_name";
			
			// 最初のLvオブジェクトをOffにする処理から
			for(int i = 0;i < _base_expedition_data[_base_expedition_data.Count - 1].lv; i++){
				GameObject use_lv_obj = Common.GetFindGameObj(_expedition_now_member_list_obj,"lv" + ( i + 1 ) );
				use_lv_obj.SetActive(false);
			}
			
			chk_val = StdExpedition.getExpeditionMemberFaceLv();
			GameObject use_tmp_lv_obj = Common.GetFindGameObj(_expedition_now_member_list_obj,"lv" + chk_val);
			// Slots in the face-level group are named Icon, Icon1, Icon2 and so on, with
			// _dytext_name following the same pattern. Slots beyond the member count stay hidden.
			for(int i = 0;i < _base_expedition_data[chk_val - 1].member_num; i++){
				
				string add_bnutm = string.Empty;
				if(0 < i) {
					add_bnutm = i.ToString();
				}
				GameObject use_icon_obj = Common.GetFindGameObj(use_tmp_lv_obj,def_icon_obj_name + add_bnutm);
				GameObject use_chara_name_obj = Common.GetFindGameObj(use_tmp_lv_obj,def_name_obj_name + add_bnutm);
				use_icon_obj.SetActive(false);
				use_chara_name_obj.SetActive(false);
				
				if(i < member_data.Count) {
					ObjectIcon icon_com = use_icon_obj.GetComponent<ObjectIcon>();
					icon_com.SetIcon(member_data[i], ObjectIcon.SIZE.SIZE_76, ObjectIcon.FRAME.NOT_TOUCH,true);
					icon_com.SetInjury(false);
					icon_com.SetRarity(member_data[i]._rarity,member_data[i]._rank);
					
					
					TextUnit chara_name_tmp = use_chara_name_obj.GetComponent<TextUnit>();
					chara_name_tmp.SetText(member_data[i]._name,0);
					
					use_icon_obj.SetActive(true);
					use_chara_name_obj.SetActive(true);
					
					
				}
			}
			
			use_tmp_lv_obj.SetActive(true);
			
			
			
			
			_debug_next_btn_obj.SetActive(false);
		}
		
		
		/**
		 * 遠征中の背景の動きを考慮する
		 */
		IEnumerator fnc_ExpeditionAnime(string a_anme_name) {
			// ensei_06 and ensei_07 play once per run, and this coroutine restarts itself after
			// each run until the scene ends, stopping early if the scene type leaves
			// ON_EXPEDITION. Any other name is started once and left to the SSP's own loop
			// setting.
			Common.Log2("set_cor anime" + a_anme_name);
			
			
			// 特定のアニメーションは、リピートしない
			if(a_anme_name == "ensei_06" || a_anme_name == "ensei_07")
			{
				
				// 再生
				fnc_PlaySSPAnime("ssp_ensei",a_anme_name,1,1);
				
				// 再生中
				while(_ssp.AnimationCheckPlay()) {
					// 呼ばれていたら終わる
					if(_scene_type != StdExpedition.EXPEDITION_TYPE.ON_EXPEDITION) {
						// アニメを止めて
						_ssp.AnimationStop();
						yield break;
					}
					yield return null;
					
				}
				if(!_isSceneEnd) {
					StartCoroutine(fnc_ExpeditionAnime(a_anme_name));
				}
				
			} else {
				// 再生
				fnc_PlaySSPAnime("ssp_ensei",a_anme_name,0, 1);
			}
			
			
			
			yield break;
			
			
			
		}
				
						
	}
}
