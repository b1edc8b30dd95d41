/*
 * Runs the character detail scene. It first fetches the shared character data and the selected
 * tab's data, then starts sound, line, icon and item asset loads. Once those report done, it sets
 * up the background and initializes each tab panel for StdChara._man_id. After that, tab changes
 * go through ChangeTab, which moves the scroll page, refreshes one panel through UpdateData's bit
 * flags and fills the footer from FOOTER_DATA. Panels reach back into this manager through
 * CommonManager.Instance, and teardown unloads the same sound list and the "CharaManager" item
 * assets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameLib;

namespace Chara
{
	/// <summary>
	/// マネージャ
	/// </summary>
	public class CharaManager : CommonManager
	{
		#region 定義
		public enum TYPE
		{
			DEFAULT,
			PLAYERS_BOOK,
		}
		
		// バッファ更新フラグ
		public const int UPDATE_STATUS = 1 << 0;
		public const int UPDATE_APPEARANCE = 1 << 1;
		public const int UPDATE_SKILL = 1 << 2;
		public const int UPDATE_PRESENT = 1 << 3;
		public const int UPDATE_SCENARIO = 1 << 4;
		public const int UPDATE_TRAINING = 1 << 5;
		#endregion
		
		#region メンバ変数
		[SerializeField]
		private ScrollControl _scroll = null;
		[SerializeField]
		private CharaStatus _chara_status = null;
		[SerializeField]
		private CharaAppearance _chara_appearance = null;
		[SerializeField]
		private CharaSkill _chara_skill = null;
		[SerializeField]
		private CharaPresent _chara_present = null;
		[SerializeField]
		private CharaScenario _chara_scenario = null;
		[SerializeField]
		private CharaTraining _chara_training = null;
		[SerializeField]
		private ConfirmCharaHelp _confirm_help = null;
		[SerializeField]
		private Footer _footer = null;

		/// <summary>
		/// InitScene_Step2 loads these sound effects and DestoryScene unloads them. Both walk this
		/// same array, so every entry added here is loaded and released as a pair.
		/// </summary>
		private readonly string[] _load_se = new string[]{
			"se_0021",
			"se_0022",
			"se_0023",
			"se_0024",
			"se_0025",
			"se_0026",
			"se_0027",
			"se_0028",
			"se_0029",
			"se_0030",
			"se_0031",
			"se_0032",
			"se_0033",
			"se_0034",
			"se_0035",
			"se_0036",
			"se_0037",
			"se_0103",
			"se_0105",
			"se_0109",
			"se_0113",
			"se_0107",
		};

		/// <summary>
		/// One loader serves the initial get_chara request and is also handed to the status panel
		/// for its end-of-scene work in StartEndScene and IsEndSceneOK.
		/// </summary>
		private HttpLoader _http_loader = new HttpLoader();
		
		/// <summary>
		/// Only the end of GetDataCoroutine sets this flag, and IsStartSceneOK returns false until
		/// it is set.
		/// </summary>
		private bool _loaded = false;
		
		/// <summary>
		/// ChangeTab writes the current tab here, and SetFooterMessage reads it to pick the default
		/// footer text.
		/// </summary>
		private CharaMenu.MENU _footer_menu = CharaMenu.MENU.STATUS;
		#endregion
		
		#region プロパティ
		/// <summary>
		/// Footer text and help page for each tab. STATUS has no entry, so ChangeTab and
		/// SetFooterMessage check for STATUS before indexing; any other menu passed to them must
		/// have an entry here or the lookup throws KeyNotFoundException. Values are stored as
		/// object and cast back with (string) and (int).
		/// </summary>
		private static Dictionary<CharaMenu.MENU, Dictionary<string, object>> FOOTER_DATA = new Dictionary<CharaMenu.MENU, Dictionary<string, object>>()
		{
			{ CharaMenu.MENU.APPEARANCE, new Dictionary<string, object>() { { "text", "可裝備已有服飾" }, { "help_url", "web/html/help/help_costume.html" }, { "help_id", -1 }, } },
			{ CharaMenu.MENU.SKILL, new Dictionary<string, object>() { { "text", "選擇裝備的技能，進行技能調整吧！" }, { "help_url", "web/html/help/help_skill.html" }, { "help_id", -1 }, } },
			{ CharaMenu.MENU.PRESENT, new Dictionary<string, object>() { { "text", "給選手發喜歡的禮物提高好感度吧！" }, { "help_url", "web/html/help/help_chara.html" }, { "help_id", -1 }, } },
			{ CharaMenu.MENU.SCENARIO, new Dictionary<string, object>() { { "text", "可確認角色的背景故事" }, { "help_url", "web/html/help/help_scenario.html" }, { "help_id", -1 }, } },
			{ CharaMenu.MENU.TRAINING, new Dictionary<string, object>() { { "text", "通過特訓，強化選手吧！" }, { "help_url", "web/html/help/help_training.html" }, { "help_id", -1 }, } },
		};
		
		// 一度でもセリフのロードが始まったか
		public static bool _update_navi_serif = false;
		#endregion
		
		#region メソッド
		///
		/// パラメータ初期化
		///
		public void ParamInit()
		{
			// Resets the footer return button and reinstalls the default return action, then
			// initializes every panel with the same man id. The final ChangeTab shows the tab
			// stored in StdChara._select_menu.
			this._footer.SetReturnDecisionState(ButtonAction.State.NONE);
			this.SetFooterReturnFunction();
			
			_chara_status.Init(StdChara._man_id);
			_chara_appearance.Init(StdChara._man_id);
			_chara_skill.Init(StdChara._man_id);
			_chara_present.Init(StdChara._man_id);
			_chara_scenario.Init(StdChara._man_id);
			_chara_training.Init(StdChara._man_id);
			_confirm_help.Init();
			
			this.ChangeTab(StdChara._select_menu);
		}
		
		///
		/// 初期化
		///
		private IEnumerator GetDataCoroutine()
		{
			// 初期データの取得
			object temp_extend_data = Singleton<DataCache>.GetInstance().getData("training_menu_extend_data");
			// get_chara is requested only when no extend data is cached. After a response carrying
			// extend_data, later entries to the scene skip the request, and IsRarityFragment keeps
			// whatever value it already had.
			if(temp_extend_data == null)
			{
				_http_loader.Startup();
				_http_loader.AddRequest("get_chara", Common.GetWebServerURL("web/chara/get_chara.php"),
					new Dictionary<string, object>(){
						{"man_id", StdChara._man_id},
				});
				_http_loader.StartRequest();
				while(!_http_loader.IsCmpAll())
				{
					yield return 0 ;
				}
				
				Dictionary<string, object> ret_data = _http_loader.GetResponceData("get_chara");
				// Each response field is optional; a missing key leaves the cache or the flag
				// unchanged.
				if(ret_data.ContainsKey("extend_data"))
				{
					Singleton<DataCache>.GetInstance().addData("training_menu_extend_data", ret_data["extend_data"]);
				}
				
				//所持カードがレアリティのかけらか
				if(ret_data.ContainsKey("is_use_rarity_fragment"))
				{
					// The flag is true only when the field's string form is exactly "1"; "0",
					// "true" or any other value gives false.
					_chara_present.IsRarityFragment = ret_data["is_use_rarity_fragment"].ToString() == "1";
				}
			}
			
			// Only PRESENT, SCENARIO and TRAINING start a fetch. For any other tab GetLoaded
			// returns true at once, so the loop exits without yielding.
			GetData(StdChara._select_menu);
			while(! GetLoaded(StdChara._select_menu))
			{
				yield return 0 ;
			}
			// The scroll is reset to page 0 only when it exists and is active; the later ChangeTab
			// moves it to the tab's own page.
			if(_scroll!=null && _scroll.gameObject.activeSelf){
				_scroll.Init(0);
				_scroll.ScrollIn(0);
			}
			
			_loaded = true;
		}
		
		/// 初期化
		public override void InitScene()
		{
			AdvertiseTapjoy.GetInstance().TrackEvent( "vev", "chara_ikusei", 1 );
			
			//チュートリアル
			bool isTuto = SceneTutorialManager.GetInstance().ShowSceneTutorial();
			// While the scene tutorial is shown, the selected tab is forced to STATUS before
			// loading, so both the data fetch and the first ChangeTab use the detail tab.
			if(isTuto){
				StdChara._select_menu = CharaMenu.MENU.STATUS;	
			}
			
			StartCoroutine(GetDataCoroutine());
		}
		
		/// 1フレーム目から再生開始できるか.
		public override bool IsStartSceneOK()
		{
			if(! _loaded)
				return false ;

			return true ;
		}
		
		public override void StartScene()
		{
		}

		#region エフェクトの読み込み
		/// <summary>
		/// 今回の画面で使いたいデータのロードを開始する
		/// </summary>
		public override void InitScene_Step2()
		{
			LoadBGAsset("CharaManager");

			//選択中のキャラ
			StdChara.CharaDataEx charaData = GameLib.GameMgr.GetInstance().GetCharaData(StdChara._man_id);
			NaviChara.LoadSerifData(this, new List<int>(){charaData._chara_id});
			GameMgr.GetInstance().StartLoad_Chara("CharaManager", new int[]{StdChara._man_id});
			
			//キャラアイコン
			GameMgr.GetInstance().StartLoad_CharaIcon();
			
			_chara_status.LoadCharaStatusInfo(charaData._chara_id, this, "CharaManager");
			
			// Item ids come from the present panel's current list and are deduplicated so each
			// asset is requested once under the "CharaManager" tag. If UpdateItemList has not
			// filled that list yet, GetItemIdList returns an empty array and no item asset is
			// started.
			List<int> item_id_list = new List<int>();
			foreach(int item_id in _chara_present.GetItemIdList())
			{
				if( !item_id_list.Contains(item_id) )
					item_id_list.Add(item_id);
			}
			foreach(int item_id in item_id_list)
			{
				Singleton<GameAssetMgr>.GetInstance().StartLoadAsset_Item(this, item_id, "CharaManager");
			}

			foreach( var se in _load_se ){
				AudioManager.LoadSe(se);
			}
		}
		
		/// <summary>
		/// 今回の画面で使いたいデータのロードが完了したか
		/// </summary>
		/// <returns></returns>
		public override bool IsStartSceneOK_Step2()
		{
			// Returns false as soon as any load is still running. The sound, navi line, icon and
			// tagged-asset checks must all pass before this returns true.
			if(! SingletonMonoBehaviour2<AudioManager>.GetInstance().IsLoadingEnd())
				return false ;
				
			if(NaviChara.IsLoadingSerifData())
				return false ;
				
			if(GameLib.GameMgr.GetInstance().IsLoading_CharaIcon())
				return false;
				
			// アセット
			if(! Singleton<GameLib.GameAssetMgr>.GetInstance().IsEndLoadAsset("CharaManager"))
				return false ;
				
			return true ;
		}
		
		/// <summary>
		/// 今回の画面に必要な全てのデータの読み込みが完了したとき。この関数がコールされて画面が表示される
		/// 既存データの整理など。データを使い回している場合などここで参照が変わるのでSequenceを記述する際は注意する
		/// </summary>
		public override void StartScene_Step2()
		{
			// ParamInit runs here, after every Step2 check has passed, so the panels' Init calls
			// and the first ChangeTab can use the loaded data.
			SetupBG();
			ParamInit();
			
			//ログインボーナスの通知
			if(! SceneTutorialManager.GetInstance().IsSceneHaveTutorial)
				ConfirmLoiginBonus.ShowLoginBonusNotification();
		}
		
		///
		/// 終了Ready開始
		///
		public override void StartEndScene()
		{
			// End-of-scene work is handed to the status panel together with the shared loader, and
			// IsEndSceneOK returns whatever that panel reports.
			_chara_status.StartEndScene(_http_loader);
		}
		
		///
		/// 終了Ready完了か
		///
		public override bool IsEndSceneOK()
		{
			return _chara_status.IsEndSceneOK(_http_loader);
		}
		
		public override void DestoryScene()
		{
			// Releases what InitScene_Step2 started: the same sound list, the status info, the
			// assets tagged "CharaManager" and the navi lines. The character is then looked up
			// again by StdChara._man_id so its ranking data can be removed by chara id.
			foreach( var se in this._load_se ){
				AudioManager.UnloadSe(se);
			}
			
			_chara_status.ReleaseCharaStatusInfo();
			Singleton<GameLib.GameAssetMgr>.GetInstance().ReleaseAsset("CharaManager", false);
			
			NaviChara.ReleaseAssetSerifData();
			
			StdChara.CharaDataEx charaData = GameLib.GameMgr.GetInstance().GetCharaData(StdChara._man_id);
			GameLib.GameMgr.GetInstance().RemoveCharaRankingData(charaData._chara_id);
		}
		#endregion
		
		///
		/// フッターの戻る先の設定
		///
		public void SetFooterReturnFunction(ButtonAction.DelegateFunc a_func = null)
		{
			// With no argument, the return button goes back to the STATUS tab. A caller can pass
			// its own action, which lasts until ParamInit or another call installs the default
			// again.
			if(a_func == null)
			{
				a_func = delegate(){
					(CommonManager.Instance as CharaManager).ChangeTab(CharaMenu.MENU.STATUS);
				};
			}
			
			this._footer.SetReturnActionFunction(a_func);
		}
		
		///
		/// タブの切り替え
		///
		public void ChangeTab(CharaMenu.MENU a_menu, object a_param = null)
		{
			// Any navi voice is stopped first so a line from the previous tab does not keep
			// playing. Each tab's scroll page is its MENU value plus one: STATUS (-1) maps to page
			// 0 and TRAINING (4) maps to page 5. Only the chosen tab's panel is refreshed.
			_chara_status.StopNaviVoice();
			_footer_menu = a_menu;

			switch(_footer_menu)
			{
			case CharaMenu.MENU.STATUS:
				this._scroll.ListMoveIndex(0);
				UpdateData(UPDATE_STATUS);
				break;
			case CharaMenu.MENU.APPEARANCE:
				this._scroll.ListMoveIndex(1);
				UpdateData(UPDATE_APPEARANCE);
				break;
			case CharaMenu.MENU.SKILL:
				this._scroll.ListMoveIndex(2);
				UpdateData(UPDATE_SKILL);
				break;
			case CharaMenu.MENU.PRESENT:
				// a_param is read only for PRESENT and must then be an ItemManager.CATEGORY. Null
				// means NONE, which makes CharaPresent show every owned item.
				if(a_param == null)
					StdChara._present_category = ItemManager.CATEGORY.NONE;
				else
					StdChara._present_category = (ItemManager.CATEGORY)a_param;
				this._scroll.ListMoveIndex(3);
				UpdateData(UPDATE_PRESENT);
				break;
			case CharaMenu.MENU.SCENARIO:	this._scroll.ListMoveIndex(4);  UpdateData(UPDATE_SCENARIO); break;
			case CharaMenu.MENU.TRAINING:	this._scroll.ListMoveIndex(5);  UpdateData(UPDATE_TRAINING); break;
			}
			
			// The footer is hidden on STATUS. On every other tab, its text and help link come from
			// FOOTER_DATA.
			if(_footer_menu != CharaMenu.MENU.STATUS)
			{
				this._footer.gameObject.SetActive(true);
				this._footer.SetMessageText((string)FOOTER_DATA[_footer_menu]["text"]);
				this._footer.help_url = (string)FOOTER_DATA[_footer_menu]["help_url"];
				this._footer.help_id = (int)FOOTER_DATA[_footer_menu]["help_id"];
				this._footer.SetType(Footer.TYPE.DEFAULT);
			}
			else
			{
				this._footer.gameObject.SetActive(false);
			}
		}
		
		///
		/// データの更新
		///
		public void UpdateData(int a_update)
		{
			// Each flag is one bit, so callers can OR them together. For example, UPDATE_STATUS |
			// UPDATE_PRESENT is 1 | 8 = 9, which refreshes both panels in this fixed order.
			if((a_update & UPDATE_STATUS)		!= 0)	_chara_status.UpdateData();
			if((a_update & UPDATE_APPEARANCE)	!= 0)	_chara_appearance.UpdateData();
			if((a_update & UPDATE_SKILL)		!= 0)	_chara_skill.UpdateData(StdChara._man_id);
			if((a_update & UPDATE_PRESENT)		!= 0)	_chara_present.UpdateData(StdChara._man_id);
			if((a_update & UPDATE_SCENARIO)		!= 0)	_chara_scenario.UpdateData();
			if((a_update & UPDATE_TRAINING)		!= 0)	_chara_training.UpdateData(StdChara._man_id);
		}
		
		///
		/// データ取得
		///
		public void GetData(CharaMenu.MENU a_menu)
		{
			// Starts an async fetch only for the three tabs that load their own data; any other
			// menu does nothing here.
			switch(a_menu)
			{
			case CharaMenu.MENU.PRESENT :	_chara_present.GetData(StdChara._man_id) ;	break ;
			case CharaMenu.MENU.SCENARIO :	_chara_scenario.GetData(StdChara._man_id) ;		break ;
			case CharaMenu.MENU.TRAINING :	_chara_training.GetData() ;		break ;
			}
		}
		
		///
		/// データ受け取り完了か
		///
		public bool GetLoaded(CharaMenu.MENU a_menu)
		{
			// Defaults to true so tabs without a fetch never block GetDataCoroutine. For the three
			// fetching tabs, it returns the matching panel's loaded flag.
			bool is_loaded = true;
			switch(a_menu)
			{
			case CharaMenu.MENU.PRESENT :	is_loaded = _chara_present.loaded ;		break ;
			case CharaMenu.MENU.SCENARIO :	is_loaded = _chara_scenario.loaded ;	break ;
			case CharaMenu.MENU.TRAINING :	is_loaded = _chara_training.loaded ;	break ;
			}
			return is_loaded;
		}

		///
		/// ヘルプを開く
		///
		public void OpenHelp(ConfirmCharaHelp.TYPE a_type)
		{
			_confirm_help.Open(a_type);
		}
		
		///
		/// フッターのメッセージを設定する
		///
		public void SetFooterMessage(string a_message)
		{
			// Null restores the current tab's default text. That is empty on STATUS, and otherwise
			// the FOOTER_DATA text; on PRESENT, for example, a temporary message is replaced by
			// the present hint.
			if(a_message == null)
			{
				if(_footer_menu == CharaMenu.MENU.STATUS)
					a_message = string.Empty;
				else
					a_message = (string)FOOTER_DATA[_footer_menu]["text"];
			}
			
			_footer.SetMessageText(a_message);
		}
		#endregion
	}
}
