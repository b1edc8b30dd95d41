/*
 * Runs the shop scene. One server call fills four sale lists, the user's VIP state and the VIP
 * rank table. Item icons, character icons and banner images are then queued under the
 * "ShopManager" tag, and the scene starts once those loads, the fetch and the payment plugin setup
 * have all finished. Tab 0 sells store products through the payment plugin, whose result comes
 * back in PaymentCallback. Tabs 1 and 2 sell for hearts (item 1) or gold through a confirm dialog
 * that UpdateAfter redraws, then a coroutine posts the purchase and rebuilds the list from the
 * response. VIP level-up and goods reset run as coroutines that refetch, reload assets and hand
 * display work to fnc_VipUpdate through boolean fields read on later frames.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ショップシーンのクラス
/// </summary>
namespace Shop {
	public class ShopManager : CommonManager {
		/// <summary>
		/// スクロールコントロールのプレハブ
		/// </summary>
		[SerializeField]
		private ScrollControl _scroll = null;

		/// <summary>
		/// タブのプレハブ
		/// </summary>
		[SerializeField]
		private TabControl _tabCtrl = null;

		/// <summary>
		/// タブのオブジェクト
		/// </summary>
		[SerializeField]
		private GameObject _tabObj = null;

		/// <summary>
		/// アカウントポイントのオブジェクト
		/// </summary>
		[SerializeField]
		private GameObject _account_point = null;

		/// <summary>
		/// キャラの金の点のオブジェクト
		/// </summary>
		[SerializeField]
		private GameObject _chara_gold_point = null;

		/// <summary>
		/// 金の点のオブジェクト
		/// </summary>
		[SerializeField]
		private GameObject _gold_point = null;

		/// <summary>
		/// ナビキャラのオブジェクト
		/// </summary>
		[SerializeField]
		private NaviChara _navi_chara = null;

		/// <summary>
		/// 購入確認ダイアログ
		/// </summary>
		[SerializeField]
		private GameObject _confirm_gold_dialog = null;

		/// <summary>
		/// 購入結果ダイアログ
		/// </summary>
		[SerializeField]
		private GameObject _result_gold_dialog = null;

		/// <summary>
		/// 数量変更
		/// </summary>
		[SerializeField]
		private PlusMinusBehaviour _gold_plus_minus = null;

		/// <summary>
		/// 販売アイテムの表示リスト
		/// </summary>
		[SerializeField]
		private StoreItemList _storeItemList = null;

		/// <summary>
		/// 戀愛之心アイテムの表示リスト
		/// </summary>
		[SerializeField]
		private StoreItemList _storeVHeartItemList = null;

		/// <summary>
		/// ゴールドアイテムの表示リスト
		/// </summary>
		[SerializeField]
		private StoreItemList _storeGoldItemList = null;

		/// <summary>
		/// 個数確認ダイアログ
		/// </summary>
		private ConfirmAmount _confirm_amount = null;

		/// <summary>
		/// アカウントポイントのリスト
		/// </summary>
		[SerializeField]
		private GameObject _account_item_list = null;

		/// <summary>
		/// 戀愛之心のリスト
		/// </summary>
		[SerializeField]
		private GameObject _vheart_item_list = null;

		/// <summary>
		/// ゴールドのリスト
		/// </summary>
		[SerializeField]
		private GameObject _gold_item_list = null;

		/// <summary>
		/// VIPのオブジェクト
		/// </summary>
		[SerializeField]
		private GameObject _vip_obj = null;

		/// <summary>
		/// 確認ダイアログ（ここから）
		/// </summary>
		[SerializeField]
		private GameObject _vip_dialog_confirm_obj = null;

		/// <summary>
		/// レベルアップ報酬の表示欄
		/// </summary>
		[SerializeField]
		private GameObject _vip_confirm_reward_list_obj = null;

		/// <summary>
		/// 購入結果ダイアログ（ここから）
		/// </summary>
		[SerializeField]
		private GameObject _vip_dialog_result_obj = null;

		/// <summary>
		/// レベルアップ報酬の表示欄
		/// </summary>
		[SerializeField]
		private GameObject _vip_result_reward_list_obj = null;

		/// <summary>
		/// 商品更新ダイアログ
		/// </summary>
		[SerializeField]
		private GameObject _vip_dialog_goods_reset_obj = null;

		/// <summary>
		/// VIPレベルアップアニメ
		/// </summary>
		[SerializeField]
		private GameObject _vip_anime_vip_lvup_obj = null;

		/// <summary>
		/// 商品更新アニメ
		/// </summary>
		[SerializeField]
		private GameObject _vip_anime_goods_reset_obj = null;

		/// <summary>
		/// 商品更新モーダル
		/// </summary>
		[SerializeField]
		private GameObject _goods_reset_mask_obj = null;

		/// <summary>
		/// VIP商品更新ボタン
		/// </summary>
		[SerializeField]
		private GameObject _goods_reset_obj = null;

		/// <summary>
		/// フッター
		/// </summary>
		[SerializeField]
		private Footer _footer_bar = null;

		/// <summary>
		/// 購入エラーダイアログ
		/// </summary>
		[SerializeField]
		private ConfirmShopError _purchaseErrorDialog = null;

		/// <summary>
		/// 所持している「愛心」の数のオブジェクト
		/// </summary>
		[SerializeField]
		private NumberDisp _numberDispHeart = null;

		/// <summary>
		/// セーブデータに反映されている所持しているアイテム情報
		/// </summary>
		private UserItemHolder item_holder = UserItemHolder.GetInstance();

		/// <summary>
		/// アイテムリスト
		/// </summary>
		private List<StoreItemInfo> _saleItemList = null;

		/// <summary>
		/// ゴールドアイテムリスト
		/// </summary>
		private List<StoreItemInfo> _saleGoldItemList = null;

		/// <summary>
		/// ゴールド購入キャラクターリスト
		/// </summary>
		private List<StoreItemInfo> _saleGoldCharaItemList = null;

		/// <summary>
		/// 戀愛之心アイテムリスト
		/// </summary>
		private List<StoreItemInfo> _saleVHeartItemList = null;

		/// <summary>
		/// 購入処理中フラグ
		/// </summary>
		private bool _isNowBuyProcess = false;

		/// <summary>
		/// 購入対象のアイテム
		/// </summary>
		private StoreItemInfo _buyStoreItem = null;

		/// <summary>
		/// 購入ボタンが押された時間
		/// </summary>
		private System.DateTime _pressBuyBtnTime = System.DateTime.MinValue;

		/// <summary>
		/// 日付別の購入金額合計
		/// </summary>
		private Dictionary<string, int> _amount_total = new Dictionary<string, int>();

		/// <summary>
		/// ロード終了フラグ
		/// </summary>
		private bool _isLoadEnd = false;

		/// <summary>
		/// 確認ダイアログ表示フラグ
		/// </summary>
		private bool _confirm_dialog_view_flg = false;

		/// <summary>
		/// 結果ダイアログ表示フラグ
		/// </summary>
		private bool _result_dialog_view_flg = false;

		/// <summary>
		/// 購入数
		/// </summary>
		private int _set_buy_num = 0;

		/// <summary>
		/// "商品更新リセットに必要な戀愛之心"
		/// </summary>
		private int _reset_use_heart_num = 100;

		//バナー画像
		private List<object> _bana_data_list = null;

		//交換情報リスト
		private List<ExchangeDataInfo> _exchangeDataList = new List<ExchangeDataInfo> ();

		/// <summary>
		/// ハーフタイムから表示したか
		/// </summary>
		private bool _shopIsHalfTime = false;
		
		//VIP用
		/// <summary>
		/// VIPの遠征情報
		/// </summary>
		private static List<ExpeditionBaseInfo> _base_expedition_data = null;

		/// <summary>
		/// VIPのユーザー情報
		/// </summary>
		private static UserVipInfo _vip_user_data = null;

		/// <summary>
		/// VIP確認ダイアログ表示フラグ
		/// </summary>
		private bool _vip_comfirm_dialog_view_flg = false;

		/// <summary>
		/// VIP結果ダイアログ表示フラグ
		/// </summary>
		private bool _vip_result_dialog_view_flg = false;

		/// <summary>
		/// VIPリセットダイアログ表示フラグ
		/// </summary>
		private bool _vip_goods_reset_dialog_view_flg = false;

		/// <summary>
		/// VIPレベルアップアニメーション表示フラグ
		/// </summary>
		private bool _vip_lvup_anime_view_flg = false;

		/// <summary>
		/// VIP商品更新成功アニメーション表示フラグ
		/// </summary>
		private bool _vip_goods_reset_anime_view_flg = false;

		/// <summary>
		/// VIP商品更新確認フラグ
		/// </summary>
		private bool _do_reset_gold_data_flg = false;

		/// <summary>
		/// VIPレベルアップ確認フラグ
		/// </summary>
		private bool _do_vip_lvup_flg = false;

		/// <summary>
		/// モーダル表示フラグ
		/// </summary>
		private bool _mask_flg = false;

		/// <summary>
		/// モーダル表示カウンター
		/// </summary>
		private int _maskCounter = 0;

		/// <summary>
		/// モーダル消去判定用カウンター
		/// </summary>
		private int _waitCount = 0;

		/// <summary>
		/// 読込対象SE一覧
		/// </summary>
		private readonly string[] _load_se = 
		{
			"se_0107",
		};

		/// <summary>
		/// One sale entry shared by all four lists. The dictionary constructor fills it from a row
		/// of sale_data. The two Set methods fill it from gold or heart rows, whose item list is
		/// packed into item_data and whose missing limit is replaced by BASE_MAX_NUM.
		/// </summary>
		public class StoreItemInfo
		{
			public string   Id {
				get;
				set;
			}

			public string   SaleName {
				get;
				set;
			}
			
			public string   SaleItemId {
				get;
				set;
			}

			public string   SaleItemIconId {
				get;
				set;
			}
			
			public int      SaleItemListNum {
				get;
				set;
			}
			
			public int      SaleNum {
				get;
				set;
			}
			
			public int      SalePrice {
				get;
				set;
			}
			
			public string   StoreId {
				get;
				set;
			}

			public int      LimitCount {
				get;
				set;
			}
			
			public int      BuyCount {
				get;
				set;
			}

			public int      BuyLv {
				get;
				set;
			}

			public int      IsHighOrLow {
				get;
				set;
			}

			public int      ResetFlg {
				get;
				set;
			}

			public int      BanaViewFlg {
				get;
				set;
			}

			public int      BanaViewType {
				get;
				set;
			}

			public string   BanaName {
				get;
				set;
			}

			public int      BanaStrViewFlg {
				get;
				set;
			}

			public int      SortNo {
				get;
				set;
			}

			public int      SaleType {
				get;
				set;
			}

			public string   SaleText {
				get;
				set;
			}

			public string   LimitStart {
				get;
				set;
			}

			public string   LimitEnd {
				get;
				set;
			}

			public string   LimitTextColor
			{
				get;
				set;
			}

			public bool     IsUseGold
			{
				get;
				set;
			}

			public string   ExtraHeart
			{
				get;
				set;
			}

			/// <summary>
			/// 商品の取得数に絡まない商品（回数制限付き脱走キャラ復帰券）
			/// </summary>
			public int SaleProductType
			{
				get;
				set;
			}
			
			/// <summary>
			/// The confirm dialogs treat a LimitCount of exactly 100 as unlimited and show no
			/// remaining count. Rows with a negative limit_count are set to this value with
			/// BuyCount 0, so that check catches them.
			/// </summary>
			public const int BASE_MAX_NUM = 100; //これ以下は制限付きとする
			
			public StoreItemInfo() {
			}
			
			/// <summary>
			/// Every key read with a plain indexer must be present, or the lookup throws. int.Parse
			/// throws on non-numeric text. Only bana_image_name, limit_start, limit_end and
			/// limit_text_color may hold null; they fall back to an empty string.
			/// </summary>
			public StoreItemInfo(Dictionary<string,object> data) {
				Id             = data["sale_id"].ToString();
				SaleName       = data["sale_name"].ToString();
				SaleItemId     = data["item_id"].ToString();
				SaleItemIconId = SaleItemId;
				SaleNum        = int.Parse(data["sale_num"].ToString());
				SalePrice      = int.Parse(data["sale_price"].ToString());
				SaleItemListNum = 1;
				StoreId        = data["store_item_id"].ToString();
				LimitCount     = int.Parse(data["limit_count"].ToString());
				BuyCount       = int.Parse(data["count"].ToString());
				BanaViewFlg    = int.Parse(data["bana_view_flg"].ToString());
				BanaViewType   = int.Parse(data["bana_view_type"].ToString());
				// SceneAssetLoad requests a banner texture only when BanaName is not empty, so a
				// null image name means no banner download for this entry.
				BanaName       = string.Empty;
				if(data["bana_image_name"] != null)
				{
					BanaName       = data["bana_image_name"].ToString();
				}
				BanaStrViewFlg = int.Parse(data["bana_str_view_flg"].ToString());
				Common.Log2("BanaName:"+BanaName , 1);
				Common.Log2("BanaStrViewFlg:"+BanaStrViewFlg , 1);
				SortNo         = int.Parse(data["sort_no"].ToString());
				LimitStart     = string.Empty;
				if(data["limit_start"] != null)
				{
					LimitStart     = data["limit_start"].ToString();
				}
				LimitEnd       = string.Empty;
				if(data["limit_end"] != null)
				{
					LimitEnd       = data["limit_end"].ToString();
				}

				LimitTextColor = string.Empty;
				if(data["limit_text_color"]!=null) {
					LimitTextColor = data["limit_text_color"].ToString();
				}

				// extra_num may be absent or null. In that case ExtraHeart stays null, unlike the
				// other optional strings, which default to empty.
				if(data.ContainsKey("extra_num") && data["extra_num"] != null)
				{
					ExtraHeart = data["extra_num"].ToString();
				}

				SaleProductType = int.Parse(data["sale_product_type"].ToString());
				Common.Log2("SaleProductType:"+SaleProductType , 1);

				SaleText       = data["sale_text"].ToString();
			}

			/// <summary>
			/// ゴールドアイテム情報設定
			/// </summary>
			/// <param name="data">Data.</param>
			public void SetStoreGoldItemInfo(Dictionary<string,object> data)
			{
				Id             = data["sale_id"].ToString();
				SaleName       = data["sale_name"].ToString();

				// item_data holds entries separated by "|", each a comma list. SaleItemListNum
				// counts the entries, and SaleItemId takes the second field of the first entry
				// only, because the loop breaks after one pass. For "1,305|1,306" the count is 2
				// and SaleItemId is "305".
				string tmp_data = data["item_data"].ToString();
				List<string> itemNumList = Common.SplitText(tmp_data,"|");
				SaleItemListNum = itemNumList.Count;
				foreach (var item in itemNumList)
				{
					List<string> tmp_num = Common.SplitText(item,",");
					SaleItemId     = tmp_num[1];
					break;
				}

				SaleItemIconId = data["item_icon_id"].ToString();
				SaleNum        = int.Parse(data["sale_num"].ToString());
				SalePrice      = int.Parse(data["sale_price"].ToString());
				StoreId        = string.Empty;
				LimitCount     = int.Parse(data["limit_count"].ToString());
				BuyCount       = int.Parse(data["count"].ToString());
				BuyLv          = int.Parse(data["buy_lv"].ToString());
				IsHighOrLow    = int.Parse(data["is_high_or_low"].ToString());
				ResetFlg       = int.Parse(data["reset_flg"].ToString());
				// A negative limit_count becomes BASE_MAX_NUM with BuyCount reset to 0. The
				// remaining count LimitCount - BuyCount is then 100, which is also the value
				// fnc_ResetPlusMinusButton uses as the quantity maximum.
				if ( LimitCount < 0 ) {
					LimitCount = StoreItemInfo.BASE_MAX_NUM;
					BuyCount = 0;
				}
				SortNo         = int.Parse(data["sort_no"].ToString());
				SaleType       = int.Parse(data["sale_type"].ToString());
				SaleText       = data["sale_text"].ToString();
				IsUseGold	   = true;
			}

			/// <summary>
			/// 戀愛之心アイテム情報設定
			/// </summary>
			/// <param name="data">Data.</param>
			public void SetStoreUseVHeartItemInfo(Dictionary<string,object> data)
			{
				Id             = data["sale_id"].ToString();
				SaleName       = data["sale_name"].ToString();

				// Parses item_data the same way as SetStoreGoldItemInfo: the entry count goes into
				// SaleItemListNum and the second field of the first entry into SaleItemId.
				string tmp_data = data["item_data"].ToString();
				List<string> itemNumList = Common.SplitText(tmp_data ,"|");
				SaleItemListNum = itemNumList.Count;
				foreach (var item in itemNumList)
				{
					List<string> tmp_num = Common.SplitText(item,",");
					SaleItemId     = tmp_num[1];
					break;
				}
				SaleItemIconId = data["item_icon_id"].ToString();;
				SaleNum        = int.Parse(data["sale_num"].ToString());
				SalePrice      = int.Parse(data["sale_price"].ToString());
				StoreId        = string.Empty;
				LimitCount     = int.Parse(data["limit_count"].ToString());
				BuyCount       = int.Parse(data["count"].ToString());
				BuyLv          = int.Parse(data["buy_lv"].ToString());
				IsHighOrLow    = int.Parse(data["is_high_or_low"].ToString());
				ResetFlg       = int.Parse(data["reset_flg"].ToString());
				if ( LimitCount < 0 ) {
					LimitCount = StoreItemInfo.BASE_MAX_NUM;
					BuyCount = 0;
				}
				SortNo         = int.Parse(data["sort_no"].ToString());
				SaleType       = int.Parse(data["sale_type"].ToString());
				SaleText       = data["sale_text"].ToString();
				IsUseGold	   = false;
				// limit_end and limit_text_color are copied only when limit_date is present and
				// greater than zero. Otherwise LimitEnd and LimitTextColor stay at whatever the
				// object already held, which is null for a fresh instance.
				if(data.ContainsKey("limit_date") && int.Parse(data["limit_date"].ToString()) > 0) {
					LimitEnd       = data["limit_end"].ToString();
					LimitTextColor = string.Empty;
					if(data.ContainsKey("limit_text_color")&&data["limit_text_color"]!=null) {
						LimitTextColor = data["limit_text_color"].ToString();
					}
				}
			}
		}

		/// <summary>
		/// VIPのユーザー情報
		/// </summary>
		public class UserVipInfo
		{
			/// <summary>
			/// 現在のレベル
			/// </summary>
			public int lv {get; set;}
			
			/// <summary>
			/// 次のレベル
			/// </summary>
			public int next_lv {get; set;}
			
			/// <summary>
			/// 更新回次
			/// </summary>
			public int update_num {get; set;}

			/// <summary>
			/// 課金レート
			/// </summary>
			public int pay_point {get; set;}

			/// <summary>
			/// レベルアップ確認フラグ
			/// </summary>
			public int lvUp_flg {get; set;}

			/// <summary>
			/// 更新回次
			/// </summary>
			public int common_update_num {get; set;}
		}

		/// <summary>
		/// 交換情報
		/// </summary>
		public class ExchangeDataInfo
		{
			/// <summary>
			/// 交換ID
			/// </summary>
			public string Id {get; set;}

			/// <summary>
			/// 交換タイトル
			/// </summary>
			public string Title {get; set;}

			/// <summary>
			/// 交換内容
			/// </summary>
			public string Explain {get; set;}

			/// <summary>
			/// 交換品分類
			/// </summary>
			public string RewardType {get; set;}
			
			/// <summary>
			/// 交換品数
			/// </summary>
			public string RewardNum {get; set;}

			/// <summary>
			/// 交換制限
			/// </summary>
			public int LimitNum {get; set;}

			/// <summary>
			/// 交換済
			/// </summary>
			public int Remain {get; set;}

			/// <summary>
			/// 交換に使用するアイテムID
			/// </summary>
			public int NeedItemId {get; set;}

			/// <summary>
			/// 交換に使用するアイテム数
			/// </summary>
			public int NeedItemNum {get; set;}

			/// <summary>
			/// 交換リスト表示用StoreID
			/// </summary>
			public string StoreId {get; set;}
			
			public ExchangeDataInfo() {}
			
			/// <summary>
			/// Every key must be present and the four numeric ones must parse as integers.
			/// RewardType and RewardNum are kept as strings, and StoreId is not set here.
			/// </summary>
			public ExchangeDataInfo(Dictionary<string, object> data) {
				Id 				= data["exchange_id"].ToString();
				Title        	= data["text1"].ToString();
				Explain       	= data["text2"].ToString();
				RewardType		= data["reward_type"].ToString();
				RewardNum       = data["reward_num"].ToString();
				LimitNum   	    = int.Parse(data["limit_num"].ToString());
				Remain 	   	    = int.Parse(data["remain"].ToString());
				NeedItemId      = int.Parse(data["need_item_id"].ToString());
				NeedItemNum		= int.Parse(data["need_item_num"].ToString());
			}
		}

		/// <summary>
		/// シーン初期化
		/// </summary>
		public override void InitScene()
		{
			// When the scene was entered from the league halftime scene, the footer switches to
			// the default type and the header menu is hidden. _shopIsHalfTime is set so that
			// StartScene hides the tab bar and skips the login bonus notification.
			string back_scene = FadeManager.GetInstance().GetBackScenePeek();
			if ( back_scene == "league_game_halftime" )
			{
				//フッターを切り替え
				_footer_bar.setFooterType( Footer.TYPE.DEFAULT );
				_footer_bar.Init( Footer.TYPE.DEFAULT );
				_shopIsHalfTime = true;

				//ヘッダーメニューを非表示
				GameObject header_menu = Common.GetFindGameObj_formPath(_footer_bar.gameObject, "Footer/header_menu");
				header_menu.SetActive(false);
			}

			// StartCoroutine with a string looks the method up by name, so renaming
			// sceneInitCoroutine breaks this call without a compile error. _isLoadEnd is cleared
			// here and only the coroutine's last step sets it, which keeps IsStartSceneOK false
			// until setup ends.
			StartCoroutine("sceneInitCoroutine");
			_isLoadEnd = false;
		}

		/// <summary>
		/// シーン初期化コルーチン
		/// </summary>
		/// <returns>The init coroutine.</returns>
		private IEnumerator sceneInitCoroutine()
		{
			// Loads in a fixed order. First the shop fetch and the navigation character lines run
			// together, and both are awaited. Then SetData parses the response, and only then can
			// SceneAssetLoad run, because it reads the lists and VIP table SetData builds. Last,
			// the payment plugin is set up and polled.
			HttpLoader http_loader = new HttpLoader();
			Dictionary<string,object>set_query1 = new Dictionary<string,object>();
			set_query1["platform"] = (int)Common.GetPlatformType();
			// Starts loading the navigation character's lines in parallel with the HTTP request.
			// The loop further down waits for it, because ParamInit later calls SetSerifForList.
			NaviChara.LoadSerifData(this, new List<int>{ -1 }, 102);

			http_loader.Startup();
			http_loader.AddRequest("get_shop", Common.GetWebServerURL("web/shop/get_shop.php"), set_query1);
			http_loader.StartRequest();
			while (!http_loader.IsCmpAll()) yield return 0;

			while (NaviChara.IsLoadingSerifData())
			{
				yield return 0;
			}

			yield return 0;
			// GetResponceData is read only after IsCmpAll reports completion. SetData casts
			// several keys to dictionaries and throws if any of them is missing.
			Dictionary<string,object>ret_data1 = http_loader.GetResponceData("get_shop");
			SetData(ret_data1);

			yield return 0;
			// Queues asset loads under the "ShopManager" tag. IsStartSceneOK waits on that tag, so
			// the scene does not start until these icons are ready.
			SceneAssetLoad();

			// PaymentCallback is registered once here and receives the result of every store
			// purchase started in ExeBuy for the life of the scene. DestoryScene ends the plugin.
			PurchasePlugin.SetupPaymentPlugin(this, PaymentCallback);
			while (true)
			{
				try
				{
					// Polls once per frame until the plugin reports setup ended. An exception is
					// written to the debug display and the poll retries on the next frame instead
					// of ending the coroutine.
					if(PurchasePlugin.IsSetupEnd()) break;
				}
				catch (System.Exception e)
				{
					DebugStatus.SetDebugString2(e.Message);
				}
				yield return 0;
			}
			yield return 0;
			_isLoadEnd = true;
		}

		/// <summary>
		/// シーン開始準備完了判定
		/// </summary>
		/// <returns>The start sceme.</returns>
		public override bool IsStartSceneOK()
		{
			// The scene may start only when three things hold: the init coroutine has finished
			// (_isLoadEnd), every asset tagged "ShopManager" has loaded, and the data loader has
			// no banner downloads pending.
			bool is_load_asset = GameLib.GameAssetMgr.GetInstance().IsEndLoadAsset("ShopManager");
			if ( _isLoadEnd && is_load_asset && DataLoaderMgr.GetInstance().isLoadingEnd() ) {
				return true;
			}

			return false;
		}

		/// <summary>
		/// シーン開始
		/// </summary>
		public override void StartScene()
		{
			// The scroll is initialised only when its object is active in the hierarchy. ParamInit
			// then pushes the already parsed lists into the list views.
			if (_scroll != null)
			{
				if (_scroll.gameObject.activeSelf)
				{
					_scroll.Init(0, true);
					_scroll.ScrollIn(0.0f);
				}
			}
			SetupBG();
			ParamInit();

			// Opens tab 0, the store product list. In halftime mode the tab bar is then hidden, so
			// the user stays on that tab.
			_tabCtrl.ChangeTab(0);

			if(_shopIsHalfTime && _tabCtrl != null){
				_tabObj.SetActive(false);
			}

			// Must run after SetData, because it indexes _base_expedition_data with values from
			// _vip_user_data.
			fnc_VipParamInit();

			// The login bonus notification is skipped when coming from halftime and when the scene
			// has a tutorial.
			if( !_shopIsHalfTime && ! SceneTutorialManager.GetInstance().IsSceneHaveTutorial )
			{
				ConfirmLoiginBonus.ShowLoginBonusNotification();
			}
		}

		#region 購入完了処理

		/// <summary>
		/// ゴールドで購入する。
		/// </summary>
		/// <returns>The exe gold buy item.</returns>
		private IEnumerator fnc_exeGoldBuyItem()
		{
			//制御用オブジェクト
			_confirm_gold_dialog.SetActive(false);

			// Sends a gold purchase and refreshes the matching gold list from the response. It
			// runs from the OK button that fnc_ConfirmDialogView wires up, with _buyStoreItem set
			// earlier by ExeBuy.
			HttpLoader http_loader = new HttpLoader();
			Dictionary<string,object>query1 = new Dictionary<string,object>();

			query1["platform"] = (int)Common.GetPlatformType();

			//商品情報(新規購入ショップ)
			query1["sale_id"] = _buyStoreItem.Id;
			query1["sale_type"] = _buyStoreItem.SaleType;
			int set_price = _buyStoreItem.SalePrice;

			// SaleType 1 entries are characters, and they are always bought one at a time whatever
			// the quantity control shows.
			int set_buy_num = _gold_plus_minus.Val;
			if(_buyStoreItem.SaleType == 1 ){ set_buy_num = 1; }
			query1["buy_num"] = set_buy_num;
			// The total gold sent is price times quantity: a price of 1200 with quantity 3 sends
			// 3600.
			query1["use_gold"] = set_price * set_buy_num;

			string tmp_item_list = string.Empty;
			string tmp_chara_list = string.Empty;

			// Joins the Ids of the whole current gold item list with commas, so for Ids 11, 12 and
			// 13 the value is "11,12,13". The same is done for the character list below, and both
			// strings go into the request.
			for (int i = 0 ; i < _saleGoldItemList.Count ; i++)
			{
				if(i != 0)
				{
					tmp_item_list = tmp_item_list +","+_saleGoldItemList[i].Id;
				}
				else
				{
					tmp_item_list += _saleGoldItemList[i].Id;
				}
			}

			for (int i = 0 ; i < _saleGoldCharaItemList.Count ; i++)
			{
				if(i != 0)
				{
					tmp_chara_list = tmp_chara_list +","+_saleGoldCharaItemList[i].Id;
				}
				else
				{
					tmp_chara_list += _saleGoldCharaItemList[i].Id;
				}
			}

			query1["buy_item_list"]  = tmp_item_list;
			query1["buy_chara_list"]  = tmp_chara_list;

			http_loader.Startup();
			http_loader.AddRequest("exe_gold_buy", Common.GetWebServerURL("web/shop/exe_buy_gold.php"), query1);
			http_loader.StartRequest();
			while (!http_loader.IsCmpAll()) yield return 0;

			Dictionary<string,object>ret_data = http_loader.GetResponceData("exe_gold_buy");

			// The response's sale_gold_data replaces the gold item list when SaleType is 0 and the
			// gold character list otherwise. The old views are removed before the list is rebuilt.
			if(_buyStoreItem.SaleType == 0)
			{
				//ゴールド購入アイテム
				_saleGoldItemList.Clear();
				_saleGoldItemList = new List<StoreItemInfo>();

				Dictionary<string, object> sale_gold_data = (Dictionary<string,object>)ret_data["sale_gold_data"];
				foreach(object data in sale_gold_data.Values)
				{
					StoreItemInfo storeGoldItem = new StoreItemInfo();
					storeGoldItem.SetStoreGoldItemInfo((Dictionary<string,object>)data);
					_saleGoldItemList.Add(storeGoldItem);
				}

				if ( ( 0 < _saleGoldItemList.Count ) ) {
					// Sorts ascending by SortNo through subtraction, the same ordering SetData
					// uses.
					_saleGoldItemList.Sort( (StoreItemInfo a, StoreItemInfo b) => a.SortNo - b.SortNo );
				}
				Common.DeleteChildAll(_gold_item_list);
				_storeGoldItemList.SetData(_saleGoldItemList);
			}
			else
			{
				//ゴールド(キャラ)ショップ
				//ゴールド購入アイテム
				_saleGoldCharaItemList.Clear();
				_saleGoldCharaItemList = new List<StoreItemInfo>();
				
				Dictionary<string, object> sale_gold_chara_data = (Dictionary<string,object>)ret_data["sale_gold_data"];
				foreach(object data in sale_gold_chara_data.Values)
				{
					StoreItemInfo storeGoldCharaItem = new StoreItemInfo();
					storeGoldCharaItem.SetStoreGoldItemInfo((Dictionary<string,object>)data);
					_saleGoldCharaItemList.Add(storeGoldCharaItem);
				}
				
				if ( ( 0 < _saleGoldCharaItemList.Count ) ) {
					_saleGoldCharaItemList.Sort( (StoreItemInfo a, StoreItemInfo b) => a.SortNo - b.SortNo );
				}
				Common.DeleteChildAll(_vheart_item_list);
			}

			// The gold balance comes from UserData after the request. Both gold labels are
			// refreshed so they show the value after the purchase.
			Common.SetFindTextVal(_chara_gold_point , "_dytext_gold" , UserData.GetGold(false).ToString("#,0") , 0 );
			Common.SetFindTextVal(_gold_point       , "_dytext_gold" , UserData.GetGold(false).ToString("#,0") , 0 );

			// Sets the quantity and _set_buy_num to the same minimum. UpdateAfter therefore sees
			// no change and does not reopen the confirm dialog on the next frame.
			_gold_plus_minus.Val = _gold_plus_minus.MinVal;
			_set_buy_num         = _gold_plus_minus.MinVal;

			// Fills the result dialog from _buyStoreItem before it is shown.
			fnc_ResultDialogView();
			
			//制御用オブジェクト
			_result_gold_dialog.SetActive(true);
			_result_dialog_view_flg = false;

			GameObject text_obj = Common.GetFindGameObj_formPath(_result_gold_dialog.gameObject , "Dialog/text_title");
			TextUnit    text_title = text_obj.GetComponent<TextUnit>();
			text_title.SetText("用金幣購買商品完畢" , 0 , false);
		}

		/// <summary>
		/// 戀愛之心で購入する。
		/// </summary>
		/// <returns>The exe gold buy item.</returns>
		private IEnumerator fnc_exeVHeartBuyItem()
		{
			//制御用オブジェクト
			_confirm_gold_dialog.SetActive(false);

			// Heart counterpart of fnc_exeGoldBuyItem. Only the sale id, type and quantity are
			// sent; no total price is included.
			HttpLoader http_loader = new HttpLoader();
			Dictionary<string,object>query1 = new Dictionary<string,object>();

			query1["platform"] = (int)Common.GetPlatformType();

			//商品情報(新規購入ショップ)
			query1["sale_id"] = _buyStoreItem.Id;
			query1["sale_type"] = _buyStoreItem.SaleType;
			int set_price = _buyStoreItem.SalePrice;

			// As with gold, character entries (SaleType 1) force a quantity of 1.
			int set_buy_num = _gold_plus_minus.Val;
			if(_buyStoreItem.SaleType == 1 ){ set_buy_num = 1; }
			query1["buy_num"] = set_buy_num;

			http_loader.Startup();
			http_loader.AddRequest("exe_vheart_buy", Common.GetWebServerURL("web/shop/exe_buy_vheart.php"), query1);
			http_loader.StartRequest();
			while (!http_loader.IsCmpAll()) yield return 0;

			Dictionary<string,object>ret_data = http_loader.GetResponceData("exe_vheart_buy");
			// The server flags a sale that has left its selling period with is_out_period not 0.
			// That path is routed into PaymentCallback as OUT_PERIOD_ERROR, whose error dialog
			// reloads the lists when closed.
			if ( int.Parse(ret_data["is_out_period"].ToString()) == 0 )
			{
				if(_buyStoreItem.SaleType == 2)
				{

					//ゴールド購入アイテム
					_saleVHeartItemList.Clear();
					_saleVHeartItemList = new List<StoreItemInfo>();

					Dictionary<string, object> sale_item_data = (Dictionary<string,object>)ret_data["sale_item_data"];
					foreach(object data in sale_item_data.Values)
					{
						StoreItemInfo storeVHeartItem = new StoreItemInfo();
						storeVHeartItem.SetStoreUseVHeartItemInfo((Dictionary<string,object>)data);
						_saleVHeartItemList.Add(storeVHeartItem);
					}

					if ( ( 0 < _saleVHeartItemList.Count ) ) {
						_saleVHeartItemList.Sort( (StoreItemInfo a, StoreItemInfo b) => a.SortNo - b.SortNo );
					}
					Common.DeleteChildAll(_vheart_item_list);
					_storeVHeartItemList.SetData(_saleVHeartItemList);
				}

				// Refreshes the stored virtual currency data and the heart counter only when the
				// response carries it.
				if(ret_data.ContainsKey("virtual_currancy_data")) {
					GameLib.GameMgr.GetInstance().SetVitrualCurrancyData(ret_data["virtual_currancy_data"]);
					_numberDispHeart.updateDisp();
				}

				_gold_plus_minus.Val = _gold_plus_minus.MinVal;
				_set_buy_num         = _gold_plus_minus.MinVal;

				fnc_ResultDialogView();
			
				//制御用オブジェクト
				_result_gold_dialog.SetActive(true);
				_result_dialog_view_flg = false;

				GameObject text_obj = Common.GetFindGameObj_formPath(_result_gold_dialog.gameObject , "Dialog/text_title");
				TextUnit    text_title = text_obj.GetComponent<TextUnit>();
				text_title.SetText("用戀愛之心購買商品完畢" , 0 , false);
			}
			else
			{
				// Because PaymentCallback is called here with false, it also clears
				// _do_vip_lvup_flg, runs the VIP check without adding points and refreshes the
				// token labels.
				PaymentCallback(false,PurchasePlugin.PurchaseErrorCode.OUT_PERIOD_ERROR);
			}
		}

		#endregion

		/// <summary>
		/// データセット
		/// </summary>
		public void SetData(Dictionary<string,object>ret_data)
		{
			//販売アイテム
			_saleItemList = new List<StoreItemInfo>();
			
			// Rebuilds every list and the VIP data from a get_shop response; sceneInitCoroutine
			// and fnc_ResetItemList both call it. Each list is replaced with a new instance, so
			// views keep the old list until SetData is called on them again.
			Dictionary<string, object> sale_data = (Dictionary<string,object>)ret_data["sale_data"];
			StoreItemInfo storeItem;

			foreach(object data in sale_data.Values)
			{
				storeItem = new StoreItemInfo((Dictionary<string,object>)data);

				// Entries with a banner view type above 0 are dropped once BuyCount reaches
				// LimitCount, unless SaleProductType is 1. For example, with limit 1 and count 1
				// the entry is hidden. Entries with type 0 are always kept.
				if(storeItem.BanaViewType > 0)
				{
					if(storeItem.BuyCount < storeItem.LimitCount || storeItem.SaleProductType == 1)
					{
						_saleItemList.Add(storeItem);
					}
				}
				else
				{
					_saleItemList.Add(storeItem);
				}
			}
			
			if ( ( 0 < _saleItemList.Count ) ) {
				// The comparator subtracts SortNo values, so lower numbers come first. Ties keep
				// no guaranteed order, because List.Sort is not stable.
				_saleItemList.Sort( (StoreItemInfo a, StoreItemInfo b) => a.SortNo - b.SortNo );
			}
			
			//ゴールド購入アイテム
			_saleGoldItemList = new List<StoreItemInfo>();
			
			Dictionary<string, object> sale_gold_data = (Dictionary<string,object>)ret_data["sale_gold_data"];
			foreach(object data in sale_gold_data.Values)
			{
				StoreItemInfo storeGoldItem = new StoreItemInfo();
				storeGoldItem.SetStoreGoldItemInfo((Dictionary<string,object>)data);
				_saleGoldItemList.Add(storeGoldItem);
			}
			
			if ( ( 0 < _saleGoldItemList.Count ) ) {
				_saleGoldItemList.Sort( (StoreItemInfo a, StoreItemInfo b) => a.SortNo - b.SortNo );
			}
			
			//ゴールドで購入可能なキャラクターリスト
			_saleGoldCharaItemList = new List<StoreItemInfo>();
			
			Dictionary<string, object> sale_gold_chara_data = (Dictionary<string,object>)ret_data["sale_gold_chara_data"];
			foreach(object data in sale_gold_chara_data.Values)
			{
				StoreItemInfo storeGoldCharaItem = new StoreItemInfo();
				storeGoldCharaItem.SetStoreGoldItemInfo((Dictionary<string,object>)data);
				_saleGoldCharaItemList.Add(storeGoldCharaItem);
			}
			
			if ( ( 0 < _saleGoldCharaItemList.Count ) ) {
				_saleGoldCharaItemList.Sort( (StoreItemInfo a, StoreItemInfo b) => a.SortNo - b.SortNo );
			}
			
			//戀愛之心購入アイテム
			_saleVHeartItemList = new List<StoreItemInfo>();

			Dictionary<string, object> sale_vheart_data = (Dictionary<string,object>)ret_data["sale_item_data"];
			foreach(object data in sale_vheart_data.Values)
			{
				StoreItemInfo storeVHeartItem = new StoreItemInfo();
				storeVHeartItem.SetStoreUseVHeartItemInfo((Dictionary<string,object>)data);
				_saleVHeartItemList.Add(storeVHeartItem);
			}

			if ( ( 0 < _saleVHeartItemList.Count ) ) {
				_saleVHeartItemList.Sort( (StoreItemInfo a, StoreItemInfo b) => a.SortNo - b.SortNo );
			}

			//VIP情報設定
			_vip_user_data = new UserVipInfo();
			// next_lv starts as lv + 1 and is clamped below once the rank table size is known.
			Dictionary<string,object> set_vip_user_data = (Dictionary<string,object>)ret_data["user_vip_data"];
			_vip_user_data.lv = int.Parse(set_vip_user_data["vip_lv"].ToString());
			_vip_user_data.next_lv = _vip_user_data.lv + 1;
			_vip_user_data.update_num = int.Parse(set_vip_user_data["update_num"].ToString());
			_vip_user_data.pay_point = int.Parse(set_vip_user_data["pay_point"].ToString());
			_vip_user_data.lvUp_flg = int.Parse(set_vip_user_data["vip_lvup_flg"].ToString());
			_vip_user_data.common_update_num = int.Parse(set_vip_user_data["common_update_num"].ToString());
			//遠征マスタ
			_base_expedition_data = new List<ExpeditionBaseInfo>();
			Dictionary<string, object> set_base_expedition_data = (Dictionary<string,object>)ret_data["vip_base_data"];
			// Each value in vip_base_data becomes one rank row. Other methods use index lv - 1 for
			// the current rank and next_lv - 1 for the next, so the rows are expected in level
			// order starting at level 1.
			foreach(Dictionary<string,object> data in set_base_expedition_data.Values)
			{
				ExpeditionBaseInfo set_base_data = new ExpeditionBaseInfo();
				set_base_data.lv = int.Parse(data["expedition_lv"].ToString());
				set_base_data.member_num = int.Parse(data["member_num"].ToString());
				set_base_data.boost_param = int.Parse(data["boost_param"].ToString());
				set_base_data.need_use_charge = int.Parse(data["need_use_charge"].ToString());
				set_base_data.goods_update_limit = int.Parse(data["goods_update_limit"].ToString());
				set_base_data.common_update_limit = int.Parse(data["common_update_limit"].ToString());
				set_base_data.common_reset_use_num = int.Parse(data["common_reset_use_num"].ToString());
				set_base_data.need_time = int.Parse(data["need_time"].ToString());
				set_base_data.reward_exp = int.Parse(data["reward_exp"].ToString());
				if(data["reward_item"] != null)
				{
					set_base_data.reward_item = data["reward_item"].ToString();
				}
				if(data["lv_up_reward_item"] != null)
				{
					set_base_data.lv_up_reward_item = data["lv_up_reward_item"].ToString();
				}
				_base_expedition_data.Add(set_base_data);
			}

			// Caps next_lv at the table size so next_lv - 1 stays a valid index. With 5 rows and
			// lv 5, next_lv would be 6 and becomes 5.
			if(_vip_user_data.next_lv >= _base_expedition_data.Count)
			{
				_vip_user_data.next_lv = _base_expedition_data.Count;
			}

			// Item 1 is the heart count, shown in both heart labels and used as the currency in
			// the heart confirm dialog.
			int num = item_holder.GetItemNum(1.ToString());
			
			Common.SetFindTextVal(_account_point , "_dytext_own_hearts" , (num).ToString("#,0") , 0 );
			Common.SetFindTextVal(_chara_gold_point , "_dytext_gold" , UserData.GetGold(false).ToString("#,0") , 0 );
			Common.SetFindTextVal(_gold_point , "_dytext_gold" , UserData.GetGold(false).ToString("#,0") , 0 );
			Common.SetFindTextVal(_chara_gold_point , "_dytext_own_hearts" , (num).ToString("#,0") , 0 );

			// The per-date purchase totals are replaced only when the response has amount_data;
			// otherwise the previous totals stay. Dictionary.Add throws if two rows carry the same
			// amount_date.
			if( ret_data.ContainsKey("amount_data") )
			{
				_amount_total = new Dictionary<string, int>();
				if( ret_data["amount_data"] != null )
				{
					Dictionary<string, object> set_amount_data = (Dictionary<string,object>)ret_data["amount_data"];
					foreach(Dictionary<string,object> count_data in set_amount_data.Values)
					{
						_amount_total.Add(count_data["amount_date"].ToString() , int.Parse(count_data["amount"].ToString()));
					}
				}
			}
		}

		/// <summary>
		/// シーン内アセットロード
		/// </summary>
		private void SceneAssetLoad()
		{
			// Collects unique item ids and character ids from every list and from all VIP reward
			// strings, then starts one asset load per id under the "ShopManager" tag. The Contains
			// checks keep each id to a single load.
			LoadBGAsset("ShopManager");

			foreach(string se_id in _load_se)
			{
				AudioManager.LoadSe(se_id);
			}

			//ゴールド購入
			List<int> listitemId = new List<int>();
			List<int> listCharaId = new List<int>();
			//バナー画像
			_bana_data_list = new List<object>();

			foreach(var item in _saleItemList)
			{
				int tmpitemID = int.Parse(item.SaleItemId);
				if(!listitemId.Contains(tmpitemID))
				{
					listitemId.Add(tmpitemID);
				}

				// Each banner gets an empty dictionary, which is added to _bana_data_list right
				// away. onEndLoadImg later puts the texture into that same dictionary, so the list
				// views see images as downloads finish.
				if(item.BanaName != string.Empty)
				{
					string strKey = "shop_list_banner/"+item.BanaName+".png";
					string tmpBanaUrl = Common.GetDataServerURL(strKey , "cmn/" , null);
					Dictionary<string,object> tmpdata = new Dictionary<string, object> ();
					_bana_data_list.Add(tmpdata);

					// Loads run through DataLoaderMgr, so IsStartSceneOK and fnc_ResetItemList
					// also wait on isLoadingEnd for banners.
					DataLoaderMgr.GetInstance().requestLoad(1, tmpBanaUrl , tmpdata , onEndLoadImg);
				}
			}

			// Gold and heart entries load by their icon id, while store and character entries load
			// by SaleItemId.
			foreach(var item in _saleGoldItemList)
			{
				int tmpitemID = int.Parse(item.SaleItemIconId);
				if(!listitemId.Contains(tmpitemID))
				{
					listitemId.Add(tmpitemID);
				}
			}

			foreach(var item in _saleGoldCharaItemList)
			{
				Common.Log2("itemId:"+item.SaleItemId+",SaleType:"+item.SaleType , 1);

				int tmpitemID = int.Parse(item.SaleItemId);
				if(!listCharaId.Contains(tmpitemID))
				{
					listCharaId.Add(tmpitemID);
				}
			}

			foreach(var item in _saleVHeartItemList)
			{
				int tmpitemID = int.Parse(item.SaleItemIconId);
				if(!listitemId.Contains(tmpitemID))
				{
					listitemId.Add(tmpitemID);
				}
			}

			//渡す可能性のあるアイテム
			int set_base = _vip_user_data.next_lv - 1;
			// Every rank's level-up reward string is scanned, not just the next one, so any reward
			// the dialogs may show is already loaded. Each entry is "type,id,count", separated by
			// "|".
			for ( int i = 0; i < _base_expedition_data.Count; i++ )
			{
				string tmp_reward_data 	= _base_expedition_data[i].lv_up_reward_item;
				List<string> tmpRewardList	= Common.SplitText(tmp_reward_data , "|");
				foreach(var item in tmpRewardList)
				{
					Common.Log2("@@@@tmp_reward_data:"+item , 1);
					List<string> tmp_reward_list = Common.SplitText( item, "," );
					GameLib.ObjectData tmpObjectData = GameLib.GameMgr.GetInstance().GetObjectData2(
						int.Parse(tmp_reward_list[0].ToString()),
						int.Parse(tmp_reward_list[1].ToString()),
						int.Parse(tmp_reward_list[2].ToString()),
						-1,10000,false
					);

					// Type 1 rewards load a character icon and type 2 load the item's icon. Type 3
					// adds item id 4 to the item loads.
					if(tmpObjectData._type == 1)
					{
						if(!listCharaId.Contains(tmpObjectData._id))
						{
							listCharaId.Add(tmpObjectData._id);
						}
					}
					else if(tmpObjectData._type == 2)
					{
						if(!listitemId.Contains(tmpObjectData._item_data._item_id))
						{
							listitemId.Add(tmpObjectData._item_data._item_id);
						}
					}
					else if(tmpObjectData._type == 3)
					{
						if(!listitemId.Contains(4))
						{
							listitemId.Add(4);
						}
					}
				}
			}

			foreach(int ItemID in listitemId)
			{
				Common.Log2("itemId:"+ItemID , 1);
				GameLib.GameAssetMgr.GetInstance().StartLoadAsset_Item(this, ItemID, "ShopManager");
			}

			foreach(int charaID in listCharaId)
			{
				Dictionary<string, int> info = StdChara.CharaFormat(charaID);
				GameLib.GameAssetMgr.GetInstance().StartLoadAsset_CharaIcon(this, info["chara_id"], info["pose"] , info["costume"] , "ShopManager");
			}
		}

		/// <summary>
		/// シーン内アセットロード
		/// </summary>
		private void SceneRewardAssetLoad()
		{
			//ゴールド購入
			List<int> listitemId = new List<int>();
			// Loads icons for the rewards of row next_lv - 1 and, when present, row next_lv - 2.
			// It runs after a level-up, when next_lv has just moved. Unlike SceneAssetLoad, only
			// types 1 and 2 are handled.
			List<int> listCharaId = new List<int>();

			//渡す可能性のあるアイテム
			int set_base = _vip_user_data.next_lv - 1;
			Common.Log2("@@@@set_base_data_no:"+set_base , 1);
			string next_lv_up_reward = string.Empty;
			// The row below is read only when set_base - 1 is not negative, so at the lowest rank
			// only the current row's rewards are used.
			if(0 <= (set_base-1) )
			{
				next_lv_up_reward   = _base_expedition_data[set_base-1].lv_up_reward_item;
			}
			string cur_lv_up_reward 	= _base_expedition_data[set_base].lv_up_reward_item;
			cur_lv_up_reward += next_lv_up_reward;
			List<string> tmpRewardList	= Common.SplitText(cur_lv_up_reward , "|");
			foreach(var item in tmpRewardList)
			{
				Common.Log2("@@@@tmp_reward_data:"+item , 1);
				List<string> tmp_reward_list = Common.SplitText( item, "," );
				GameLib.ObjectData tmpObjectData = GameLib.GameMgr.GetInstance().GetObjectData2(
					int.Parse(tmp_reward_list[0].ToString()),
					int.Parse(tmp_reward_list[1].ToString()),
					int.Parse(tmp_reward_list[2].ToString()),
					-1,10000,false
				);
				if(tmpObjectData._type == 1)
				{
					if(!listCharaId.Contains(tmpObjectData._id))
					{
						listCharaId.Add(tmpObjectData._id);
					}
				}
				else if(tmpObjectData._type == 2)
				{
					if(!listitemId.Contains(tmpObjectData._item_data._item_id))
					{
						listitemId.Add(tmpObjectData._item_data._item_id);
					}
				}
			}

			foreach(int ItemID in listitemId)
			{
				Common.Log2("itemId:"+ItemID , 1);
				GameLib.GameAssetMgr.GetInstance().StartLoadAsset_Item(this, ItemID, "ShopManager");
			}

			foreach(int charaID in listCharaId)
			{
				Dictionary<string, int> info = StdChara.CharaFormat(charaID);
				GameLib.GameAssetMgr.GetInstance().StartLoadAsset_CharaIcon(this, info["chara_id"], info["pose"] , info["costume"] , "ShopManager");
			}
		}

		/// <summary>
		/// テクスチャロード完了イベント
		/// </summary>
		private void onEndLoadImg(bool isSuccess , int type , string url , object loadingData , object cbParam)
		{
			// cbParam is the dictionary registered in SceneAssetLoad for this banner. On success
			// the texture goes under "img"; a failed load leaves the dictionary empty.
			if(isSuccess)
			{
				IDictionary data = cbParam as IDictionary;
				Texture img = loadingData as Texture;
				data["img"] = img;
			}
		}

		/// <summary>
		/// シーン毎の更新後処理
		/// </summary>
		public override void UpdateAfter()
		{
			// Runs every frame. On tabs 1 and 2 it opens or redraws the confirm dialog whenever
			// ExeBuy has set _confirm_dialog_view_flg, or the quantity control's value differs
			// from the last one seen. This keeps the totals and limit text in step with the
			// quantity.
			if ( _tabCtrl.getTabIndex() == 1 )
			{
				// _set_buy_num holds the value seen on the previous frame. Any change is treated
				// as a request to redraw.
				if( _set_buy_num != _gold_plus_minus.Val)
				{
					_set_buy_num = _gold_plus_minus.Val;
					_confirm_dialog_view_flg = true;
				}

				if( _confirm_dialog_view_flg )
				{
					fnc_ConfirmDialogViewVHeart();

					//制御用オブジェクト
					_confirm_gold_dialog.SetActive(true);
					_confirm_dialog_view_flg = false;

					GameObject text_obj = Common.GetFindGameObj_formPath(_confirm_gold_dialog.gameObject , "Dialog/text_title");
					TextUnit    text_title = text_obj.GetComponent<TextUnit>();
					text_title.SetText("用戀愛之心購買商品" , 0 , false);

					GameObject icon_gold = Common.GetFindGameObj_formPath(_confirm_gold_dialog.gameObject , "Dialog/gold_confirm/icon_coin");
					GameObject icon_heart = Common.GetFindGameObj_formPath(_confirm_gold_dialog.gameObject , "Dialog/gold_confirm/icon_heart");
					
					icon_gold.SetActive(false);
					icon_heart.SetActive(true);
				}
			}
			else if ( _tabCtrl.getTabIndex() == 2 )
			{
				// Tab 2 is the gold tab: same flow as tab 1, but with the gold texts and the coin
				// icon.
				if( _set_buy_num != _gold_plus_minus.Val)
				{
					_set_buy_num = _gold_plus_minus.Val;
					_confirm_dialog_view_flg = true;
				}
				
				if( _confirm_dialog_view_flg )
				{
					fnc_ConfirmDialogView();

					//制御用オブジェクト
					_confirm_gold_dialog.SetActive(true);
					_confirm_dialog_view_flg = false;

					GameObject text_obj = Common.GetFindGameObj_formPath(_confirm_gold_dialog.gameObject , "Dialog/text_title");
					TextUnit    text_title = text_obj.GetComponent<TextUnit>();
					text_title.SetText("用金幣購買商品" , 0 , false);

					GameObject icon_gold = Common.GetFindGameObj_formPath(_confirm_gold_dialog.gameObject , "Dialog/gold_confirm/icon_coin");
					GameObject icon_heart = Common.GetFindGameObj_formPath(_confirm_gold_dialog.gameObject , "Dialog/gold_confirm/icon_heart");
					
					icon_gold.SetActive(true);
					icon_heart.SetActive(false);
				}
			}
			//VIPの更新処理
			fnc_VipUpdate();
		}

		/// <summary>
		/// シーン削除直前処理
		/// </summary>
		public override void DestoryScene()
		{
			// Releases what this scene took: the payment plugin, every asset tagged "ShopManager",
			// the loaded sound effects and the navigation lines.
			PurchasePlugin.EndPaymentPlugin();
			GameLib.GameAssetMgr.GetInstance().ReleaseAsset("ShopManager", false);

			foreach(string se_id in _load_se)
			{
				AudioManager.UnloadSe(se_id);
			}

			// ExeBuy turns this off during a store purchase. It is set back to true here so that
			// leaving the scene mid-purchase does not keep HTTP resume disabled.
			GameLib.GameMgr.GetInstance().IsAllowResumeHttpRequest = true;
			NaviChara.ReleaseAssetSerifData();

		}

		/// <summary>
		/// パラメータ初期化
		/// </summary>
		public void ParamInit()
		{
			//バナー画像
			_storeItemList.getBannerDataList(_bana_data_list);
			// The banner list is handed over before SetData, so the store list view already has
			// the banner dictionaries when it builds its rows.
			_storeItemList.SetData( _saleItemList );
			_storeVHeartItemList.SetData( _saleVHeartItemList );
			_storeGoldItemList.SetData( _saleGoldItemList );

			//ナビキャラ対応
			_navi_chara.SetSerifForList(NaviChara.PLACE_ID.SHOP, -1, null);
			_navi_chara.UpdateComment(-1);

			//個数指定ダイアログ読み込み
			GameObject confirmAmountGameObj = Instantiate(Resources.Load("Prefabs/Confirm/DialogAmount")) as GameObject;
			// The amount dialog is created from a Resources prefab every time ParamInit runs.
			// ExeBuyConfirm opens it for tab 0 purchases.
			_confirm_amount = confirmAmountGameObj.GetComponent<ConfirmAmount>();
			// Gives the dialog the per-date totals from SetData. PaymentCallback later adds each
			// successful purchase price through AddAmount.
			_confirm_amount.Init(_amount_total);

			fnc_ResetPlusMinusButton();

			SetLoadTask("Initialize",true);
		}

		/// <summary>
		/// 戀愛之心、ゲーム内通貨の表示を更新
		/// </summary>
		private void updateGameTokenDisp()
		{
			// Refreshes the heart labels and the remaining spend to the next VIP rank after a
			// payment result.
			int num = item_holder.GetItemNum(1.ToString());
			Common.SetFindTextVal(_account_point , "_dytext_own_hearts" , (num).ToString("#,0") , 0 );
			Common.SetFindTextVal(_chara_gold_point , "_dytext_own_hearts" , (num).ToString("#,0") , 0 );

			//VIPネクストも
			int set_base = _vip_user_data.next_lv - 1;
			// The remaining spend is the next rank's need_use_charge minus pay_point, floored at
			// 0, and 0 at the top rank. A need of 500 with 320 paid shows 180.
			int set_next_charge = _base_expedition_data[set_base].need_use_charge - _vip_user_data.pay_point;
			if(_base_expedition_data.Count <= _vip_user_data.lv)
			{
				set_next_charge = 0;
			}
			
			if(set_next_charge <= 0)
			{
				set_next_charge = 0;
			}

			GameObject vip_rank = Common.GetFindGameObj(_vip_obj , "Next" );
			Common.SetFindTextVal( vip_rank , "_dytext_next" , set_next_charge.ToString() , 0 );
		}

		/// <summary>
		/// 購入実行
		/// </summary>
		/// <param name="StoreItem"></param>
		public void ExeBuyConfirm(StoreItemInfo StoreItem)
		{
			// Purchases are ignored while _do_vip_lvup_flg is set. ExeBuy sets it when a store
			// purchase starts, and it is cleared by the payment result or by the end of the
			// level-up coroutine.
			Common.Log2("@@!!button _do_vip_lvup_flg:"+_do_vip_lvup_flg , 1);
			if(_do_vip_lvup_flg == false)
			{
				// Store products on tab 0 go through the amount dialog first. The gold and heart
				// tabs go straight to ExeBuy, which only queues the confirm dialog.
				if (_tabCtrl.getTabIndex() == 0)
				{
					_confirm_amount.Open(StoreItem);
				}
				else
				{
					ExeBuy(StoreItem);
				}
			}
		}

		/// <summary>
		/// 購入実行
		/// </summary>
		/// <param name="StoreItem"></param>
		public void ExeBuy(StoreItemInfo StoreItem)
		{
			// A second press while a purchase is in flight is ignored for 5 seconds after the last
			// press. After that the press is accepted again even if no result has arrived.
			if (_isNowBuyProcess)
			{
				System.TimeSpan timeSpan = TimeManager.GetNowDateTime() - _pressBuyBtnTime;
				if (5 > timeSpan.TotalSeconds)
				{
					return;
				}
			}

			Common.Log2("tab_index:"+_tabCtrl.getTabIndex() , 1);

			if ( _tabCtrl.getTabIndex() == 0 )
			{
				// Shows the modal mask and blocks HTTP resume until PaymentCallback runs. The item
				// and time are stored for the callback and the repeat-press guard.
				SetMaskFlg (true);
				GameLib.GameMgr.GetInstance().IsAllowResumeHttpRequest = false;
				_isNowBuyProcess = true;
				_buyStoreItem = StoreItem;
				_pressBuyBtnTime = TimeManager.GetNowDateTime();
				bool is_setup_error = PurchasePlugin.IsSetupError();
				Common.Log("is_setup_error :" + is_setup_error );
				// The purchase starts only when plugin setup reported no error.
				if ( ! is_setup_error ) {
					//ストア別の購入方式で動く
					//	想定ストア：Google、qooApp、iOS（AppStore）
					_maskCounter = 0;
					// Sets the mask counters to 5 seconds' worth of frames at the target frame
					// rate; at 60 fps that is 300.
					_waitCount = 5 * Application.targetFrameRate;
					_do_vip_lvup_flg = true;
					PurchasePlugin.StartPurchaseUnity(_buyStoreItem.StoreId);
				}
			}
			else if ( 1 <= _tabCtrl.getTabIndex() )
			{
				Common.Log2("view dialog" , 1);

				// On tabs 1 and 2 nothing is sent yet. UpdateAfter sees the flag on the next frame
				// and draws the confirm dialog for this item.
				_buyStoreItem = StoreItem;
				_pressBuyBtnTime = TimeManager.GetNowDateTime();
				_confirm_dialog_view_flg = true;
			}
		}

		/// <summary>
		/// ストアサーバへの決済情報登録処理完了コールバック
		/// </summary>
		/// <param name="result">Result.</param>
		private void PaymentCallback(bool isSuccess, PurchasePlugin.PurchaseErrorCode errorCode)
		{
			//resume http reqest
			DebugStatus.SetDebugString("PaymentCallback :"+isSuccess);
			// Called by the payment plugin and by fnc_exeVHeartBuyItem for out-of-period sales.
			// HTTP resume is re-enabled first, whatever the outcome.
			GameLib.GameMgr.GetInstance().IsAllowResumeHttpRequest = true;
			if (isSuccess) {
				AdvertiseTapjoy.GetInstance().TrackPurchase(_buyStoreItem.StoreId, _buyStoreItem.SalePrice);
				Advertise.PartyTrackPaymentObserve(_buyStoreItem.SaleName, 1, _buyStoreItem.SalePrice, 0);

				Common.Log2("ShopManager PaymentCallback  Successed:" , 1);

				// Adds the price to the amount dialog's running total.
				_confirm_amount.AddAmount(_buyStoreItem.SalePrice);

				bool flg = false;
				List<StoreItemInfo> listStoreItem = new List<StoreItemInfo>();
				// Copies the list into a new one and adds one to BuyCount on the entry with the
				// bought Id. When that entry has SaleProductType 1, every other type 1 entry also
				// gains one for each such matching entry. flg records whether the Id was found,
				// and only then is the store view rebuilt.
				for (int i = 0 ; i < _saleItemList.Count ; i++)
				{
					if(_saleItemList[i].Id == _buyStoreItem.Id)
					{
						Common.Log2("chk StoreId:"+_saleItemList[i].Id , 1);
						_saleItemList[i].BuyCount +=1;
						flg = true;

						listStoreItem.Add(_saleItemList[i]);
					}
					else
					{
						if(_saleItemList[i].SaleProductType == 1)
						{
							for (int cnt = 0 ; cnt < _saleItemList.Count ; cnt++)
							{
								if(_saleItemList[cnt].Id == _buyStoreItem.Id && _saleItemList[cnt].SaleProductType == 1)
								{
									_saleItemList[i].BuyCount +=1;
								}
							}
						}

						listStoreItem.Add(_saleItemList[i]);
					}
				}

				_saleItemList = listStoreItem;

				if(flg)
				{
					Common.DeleteChildAll(_account_item_list);
					_storeItemList.getBannerDataList(_bana_data_list);
					_storeItemList.SetData( _saleItemList );
				}

				SetMaskFlg (false);
			} else {
				Common.Log2("ShopManager PaymentCallback  Failed:" + errorCode.ToString(), 1);
				string errorName = string.Empty;
				string errorDetail = string.Empty;
				// Each error sets a title, a message and a close handler. The handler removes
				// itself and clears the mask, and for OUT_PERIOD_ERROR it also reloads the lists
				// with flag 0. The QooApp cancel code clears the mask at once and shows no dialog.
				switch (errorCode) {
				case PurchasePlugin.PurchaseErrorCode.USER_CANCELED:
					errorName = "取消";
					errorDetail = "取消購買";
					_purchaseErrorDialog.SetFunctionCloseButton(() => { _purchaseErrorDialog.SetFunctionCloseButton(null); SetMaskFlg (false);});
					break;
				case PurchasePlugin.PurchaseErrorCode.CONNECTION_ERROR:
				case PurchasePlugin.PurchaseErrorCode.CONNECTION_APPSERVER_ERROR:
					errorName = "購買時發生錯誤";
					errorDetail = "處理購買時發生錯誤";
					_purchaseErrorDialog.SetFunctionCloseButton(() => { _purchaseErrorDialog.SetFunctionCloseButton(null); SetMaskFlg (false);});
					break;
				case PurchasePlugin.PurchaseErrorCode.INVALID_ITEM_ID:
					errorName = "道具ID錯誤";
					errorDetail = "您無法購買此道具";
					_purchaseErrorDialog.SetFunctionCloseButton(() => { _purchaseErrorDialog.SetFunctionCloseButton(null); SetMaskFlg (false);});
					break;
				case PurchasePlugin.PurchaseErrorCode.OUT_PERIOD_ERROR:
					errorName = "期限外錯誤";
					errorDetail = "購買時間已結束";
					_purchaseErrorDialog.SetFunctionCloseButton(() => { StartCoroutine(fnc_ResetItemList(0 , true)); _purchaseErrorDialog.SetFunctionCloseButton(null); SetMaskFlg (false);});
					break;
				case PurchasePlugin.PurchaseErrorCode.QOOAPP_CANCELED:
					SetMaskFlg (false);
					break;
				default:
					break;
				}
				if ( errorCode != PurchasePlugin.PurchaseErrorCode.QOOAPP_CANCELED ) {
					_purchaseErrorDialog.SetText( errorName, errorDetail );
					_purchaseErrorDialog.On();
				}
				_do_vip_lvup_flg = false;
			}
			
			// On success the VIP check adds SaleNum to pay_point and may start the level-up
			// coroutine. On failure it only compares the stored points with the table.
			fnc_VipLvUpChk(isSuccess);

			updateGameTokenDisp();

			_isNowBuyProcess = false;
		}

		#region ゴールド購入
		/// <summary>
		/// 金の個数指定ダイアログの表示
		/// </summary>
		private void fnc_ConfirmDialogView()
		{
			bool play_se_0018 = true; //決定音再生フラグ
			
			//アイテムによっても表示を変える。
			GameObject set_info = Common.GetFindGameObj(_confirm_gold_dialog , "Set" );
			GameObject set_body_obj = Common.GetFindGameObj(set_info , "Icon" );
			GameObject close_buy_dialog_obj = Common.GetFindGameObj(set_info , "OkBtn" );
			
			GameObject set_player_info = Common.GetFindGameObj(_confirm_gold_dialog , "Set_player" );
			GameObject set_player_obj = Common.GetFindGameObj(set_player_info , "Icon" );
			
			GameObject set_status_info = Common.GetFindGameObj(_confirm_gold_dialog , "status" );
			
			//キャラかアイテムかのチェック
			set_info.SetActive(true);
			set_player_info.SetActive(false);
			
			// Character entries (SaleType 1) use the Set_player panel and its own OK button, so
			// the purchase handler below is attached to the button that is visible.
			if ( _buyStoreItem.SaleType == 1 ){
				close_buy_dialog_obj = Common.GetFindGameObj(set_player_info , "OkBtn" );
				set_info.SetActive(false);
				set_player_info.SetActive(true);
			}
			
			//購入リミット数取得
			bool buy_gold_flg = true;
			// Remaining purchases = LimitCount - BuyCount. It becomes the quantity maximum, and at
			// 0 or below the buttons are disabled and buying is blocked.
			int set_limit_num = _buyStoreItem.LimitCount - _buyStoreItem.BuyCount;
			
			//購入リミット数がぷらすまいなすの範囲外の場合は（買い物できない設定）
			_gold_plus_minus.MaxVal = set_limit_num;
			if(set_limit_num <= 0)
			{
				_gold_plus_minus.MaxVal = _gold_plus_minus.MinVal;
				_gold_plus_minus.fncButtonOff();
				buy_gold_flg = false;
			}
			
			// With a single allowed value, such as one purchase left, the plus/minus buttons are
			// disabled.
			if ( _gold_plus_minus.MinVal == _gold_plus_minus.MaxVal )
			{
				_gold_plus_minus.fncButtonOff();
			}

			//購入数取得
			int buy_num = _gold_plus_minus.Val;
			// The quantity is forced to 1 for characters and pushed back into the control, so the
			// control shows the value the cost is computed from.
			if(_buyStoreItem.SaleType == 1 ){ buy_num = 1; }
			
			//現在のゴールド数取得

			long num_user_gold = UserData.GetGold(false);
			// The product is computed in long so a large quantity times price cannot overflow int.
			// For example, with 5000 gold, price 1200 and quantity 3 the balance after is 1400,
			// while quantity 5 gives -1000.
			long num_buy_gold  = (long)_buyStoreItem.SalePrice * buy_num;
			long num_total_gold = num_user_gold - num_buy_gold;
			
			//ぷらすまいなすのボタンのセット

			_gold_plus_minus.SetVal(buy_num);
			
			//アイコンを設定する。

			int set_item_icon_id = int.Parse( _buyStoreItem.SaleItemIconId );

			ItemManager.ItemData set_icon_item_data = ItemManager.GetItemData(set_item_icon_id);

			string buy_limit_mess = "(數量限定:無)";
			// Limit text appears only for real limits: LimitCount above 0 and not the 100 used for
			// unlimited. With limit 5, 2 bought and quantity 1 it shows 3→2.
			if(0 < _buyStoreItem.LimitCount && _buyStoreItem.LimitCount != 100)
			{
				buy_limit_mess = "(數量限定:"+set_limit_num.ToString()+ "→" + (set_limit_num - _gold_plus_minus.Val).ToString()+")";
				if(set_limit_num <= 0)
				{
					buy_limit_mess = "(數量限定:0)";
				}
			}
			
			if ( _buyStoreItem.SaleType == 1 ){
				ObjectIcon ObjectIcon = set_player_obj.GetComponent<ObjectIcon>();
				
				Dictionary<string, int> set_chara_data = StdChara.CharaFormat(set_item_icon_id);
				ObjectIcon.SetIcon(ObjectIcon.TYPE.CHARA_ICON, ObjectIcon.SIZE.SIZE_96,
				                   set_chara_data["chara_id"], set_chara_data["pose"] , set_chara_data["costume"] , ObjectIcon.FRAME.NOT_TOUCH);
				
				Common.SetFindTextVal(set_player_info , "_dytext_item_name"   , _buyStoreItem.SaleName , 0 );
				Common.SetFindTextVal(set_player_info , "_dytext_cloth_name"  , _buyStoreItem.SaleText , 22 );
			}
			else{
				//アイテム
				ObjectIcon ObjectIcon = set_body_obj.GetComponent<ObjectIcon>();
				ObjectIcon.SetIcon(ObjectIcon.TYPE.ITEM, ObjectIcon.SIZE.SIZE_96, set_item_icon_id, 0, 0, ObjectIcon.FRAME.NOT_TOUCH);
				
				GameObject set_sentense = Common.GetFindGameObj(set_info , "_case_statusNotUp_item(ステータスアップが絡まないアイテム用))" );
				
				Common.SetFindTextVal(set_info , "_dytext_item_name" ,ItemManager.GetCategoryHeadName(set_icon_item_data._item_category) +set_icon_item_data._item_name , 0 );
				Common.SetFindTextVal(set_sentense , "_dytext_item_explain"   , set_icon_item_data._item_text , 22 );
				Common.SetFindTextVal(set_info , "_dytext_item_name_count"   , buy_limit_mess , 0 );
			}
			
			//金マイナスするセット
			set_status_info.SetActive(false);
			GameObject sheet_confirm_gold = Common.GetFindGameObj(_confirm_gold_dialog , "gold_confirm" );
			
			Common.SetFindTextVal(sheet_confirm_gold , "_dytext_heart_before" , num_user_gold.ToString("#,0") , 0 );
			Common.SetFindTextVal(sheet_confirm_gold , "_dytext_heart_after"  , num_total_gold.ToString("#,0") , 0 );
			string tmp_amount = "價格合計：" + num_buy_gold.ToString("#,0")+"G";
			
			if ( set_limit_num <= 0 )
			{
				tmp_amount = "無法再購買更多了。";
			}
			
			// A negative balance after purchase overrides the other totals text and hides the OK
			// button. The limit check above can also hide it.
			if ( num_total_gold < 0 )
			{
				tmp_amount = "金幣不足，無法購買。";
				buy_gold_flg = false;
			}
			
			Common.SetFindTextVal(_confirm_gold_dialog , "_dytext_amount" ,tmp_amount, 0 );
			
			//ダイアログを閉じる
			GameObject set_close_btn = Common.GetFindGameObj(_confirm_gold_dialog , "ButtonClose" );
			ButtonAction close_btn   = set_close_btn.GetComponent<ButtonAction>();
			close_btn.SetPlaySe("se_0002");
			// Closing resets the quantity to 1..100 and hides the dialog.
			close_btn.SetActionFunction( () => {
				fnc_ResetPlusMinusButton();
				_confirm_gold_dialog.SetActive(false);
				close_btn.OnMouseExit();
			});
			
			//購入
			
			ButtonAction buy_btn = close_buy_dialog_obj.GetComponent<ButtonAction>();
			// The OK button starts the gold purchase coroutine by name, so renaming
			// fnc_exeGoldBuyItem breaks this without a compile error.
			buy_btn.SetActionFunction (() =>
			                           {
				StartCoroutine("fnc_exeGoldBuyItem");
				buy_btn.OnMouseExit();
			});
			
			// The OK button is hidden first and shown again only when both the limit and the
			// balance allow the purchase.
			close_buy_dialog_obj.SetActive(false);
			if ( buy_gold_flg ) {
				close_buy_dialog_obj.SetActive(true);
			}
		}

		/// <summary>
		/// 戀愛之心の個数指定ダイアログの表示
		/// </summary>
		private void fnc_ConfirmDialogViewVHeart()
		{
			bool play_se_0018 = true; //決定音再生フラグ
			
			//アイテムによっても表示を変える。
			
			GameObject set_info = Common.GetFindGameObj( _confirm_gold_dialog , "Set" );
			GameObject set_body_obj = Common.GetFindGameObj( set_info , "Icon" );
			GameObject close_buy_dialog_obj = Common.GetFindGameObj( set_info , "OkBtn" );
			
			GameObject set_player_info = Common.GetFindGameObj( _confirm_gold_dialog , "Set_player" );
			GameObject set_player_obj = Common.GetFindGameObj( set_player_info , "Icon" );
			
			GameObject set_status_info = Common.GetFindGameObj( _confirm_gold_dialog , "status" );
			
			//キャラかアイテムかのチェック
			set_info.SetActive(true);
			set_player_info.SetActive(false);
			
			if ( _buyStoreItem.SaleType == 1 ){
				close_buy_dialog_obj = Common.GetFindGameObj(set_player_info , "OkBtn" );
				set_info.SetActive(false);
				set_player_info.SetActive(true);
			}
			
			//購入リミット数取得
			bool buy_gold_flg = true;

			// Same limit handling as the gold dialog: the remaining count caps the quantity, and
			// at 0 or below buying is blocked.
			int set_limit_num = _buyStoreItem.LimitCount - _buyStoreItem.BuyCount;
			//購入リミット数がぷらすまいなすの範囲外の場合は（買い物できない設定）
			_gold_plus_minus.MaxVal = set_limit_num;
			if ( set_limit_num <= 0 )
			{
				_gold_plus_minus.MaxVal = _gold_plus_minus.MinVal;
				_gold_plus_minus.fncButtonOff();
				buy_gold_flg = false;
			}
			
			if ( _gold_plus_minus.MinVal == _gold_plus_minus.MaxVal )
			{
				_gold_plus_minus.fncButtonOff();
			}

			//購入数取得
			int buy_num = _gold_plus_minus.Val;
			// The heart balance is item 1's count, and the cost is computed in int. Unlike the
			// gold dialog, the quantity is not forced to 1 for characters here.
			int num_user_gold = item_holder.GetItemNum(1.ToString());
			int num_buy_gold  = _buyStoreItem.SalePrice * buy_num;
			int num_total_gold = num_user_gold - num_buy_gold;

			int set_item_icon_id = int.Parse(_buyStoreItem.SaleItemIconId);
			int set_item_list_num = _buyStoreItem.SaleItemListNum;

			ItemManager.ItemData set_icon_item_data = ItemManager.GetItemData(set_item_icon_id);

			string buy_limit_mess = "(數量限定:無)";
			if(0 < _buyStoreItem.LimitCount && _buyStoreItem.LimitCount != 100)
			{
				buy_limit_mess = "(數量限定:"+set_limit_num.ToString()+ "→" + (set_limit_num - _gold_plus_minus.Val).ToString()+")";
				if(set_limit_num <= 0)
				{
					buy_limit_mess = "(數量限定:0)";
				}
			}
			
			if ( _buyStoreItem.SaleType == 1 ){
				ObjectIcon ObjectIcon = set_player_obj.GetComponent<ObjectIcon>();
				
				Dictionary<string, int> set_chara_data = StdChara.CharaFormat(set_item_icon_id);
				ObjectIcon.SetIcon(ObjectIcon.TYPE.CHARA_ICON, ObjectIcon.SIZE.SIZE_96,
				                   set_chara_data["chara_id"], set_chara_data["pose"] , set_chara_data["costume"] , ObjectIcon.FRAME.NOT_TOUCH);
				
				Common.SetFindTextVal( set_player_info , "_dytext_item_name"   , _buyStoreItem.SaleName , 0 );
				Common.SetFindTextVal( set_player_info , "_dytext_cloth_name"  , _buyStoreItem.SaleText , 22 );
			}
			else{
				//アイテム
				ObjectIcon ObjectIcon = set_body_obj.GetComponent<ObjectIcon>();
				ObjectIcon.SetIcon(ObjectIcon.TYPE.ITEM, ObjectIcon.SIZE.SIZE_96, set_item_icon_id, 0, 0, ObjectIcon.FRAME.NOT_TOUCH);
				
				GameObject set_sentense = Common.GetFindGameObj( set_info , "_case_statusNotUp_item(ステータスアップが絡まないアイテム用))" );
				
				Common.SetFindTextVal( set_info , "_dytext_item_name" ,ItemManager.GetCategoryHeadName(set_icon_item_data._item_category) +set_icon_item_data._item_name , 0 );
				Common.SetFindTextVal( set_sentense , "_dytext_item_explain"   , set_icon_item_data._item_text , 22 );
				Common.SetFindTextVal( set_info , "_dytext_item_name_count"   ,buy_limit_mess, 0 );
			}
			
			//金マイナスするセット
			set_status_info.SetActive(false);
			
			GameObject sheet_confirm_gold = Common.GetFindGameObj( _confirm_gold_dialog , "gold_confirm" );
			
			Common.SetFindTextVal( sheet_confirm_gold , "_dytext_heart_before" , num_user_gold.ToString("#,0"), 0 );
			Common.SetFindTextVal( sheet_confirm_gold , "_dytext_heart_after"  , num_total_gold.ToString("#,0") , 0 );
			string tmp_amount = "消耗合計：" + num_buy_gold.ToString("#,0") + "個";
			
			if ( set_limit_num <= 0 )
			{
				tmp_amount = "無法再購買更多了。";
			}
			
			if ( num_total_gold < 0 )
			{
				tmp_amount = "戀愛之心不足，無法購買。";
				buy_gold_flg = false;
			}
			
			Common.SetFindTextVal( _confirm_gold_dialog , "_dytext_amount" ,tmp_amount , 0 );
			
			//ダイアログを閉じる
			GameObject set_close_btn = Common.GetFindGameObj( _confirm_gold_dialog , "ButtonClose" );
			ButtonAction close_btn   = set_close_btn.GetComponent<ButtonAction>();
			close_btn.SetPlaySe("se_0002");
			close_btn.SetActionFunction( () => {
				fnc_ResetPlusMinusButton();
				_confirm_gold_dialog.SetActive(false);
				close_btn.OnMouseExit();
			});
			
			//購入
			
			ButtonAction buy_btn = close_buy_dialog_obj.GetComponent<ButtonAction>();
			buy_btn.SetActionFunction (() =>
			                           {
				StartCoroutine("fnc_exeVHeartBuyItem");
				buy_btn.OnMouseExit();
			});
			
			close_buy_dialog_obj.SetActive(false);
			if(buy_gold_flg){
				close_buy_dialog_obj.SetActive(true);
			}
		}

		/// <summary>
		/// 金購入結果ダイアログの表示
		/// </summary>
		private void fnc_ResultDialogView()
		{
			//SE
			AudioManager.PlaySe("se_0107");

			// Shows what was bought, using the character panel for SaleType 1 and the item panel
			// otherwise. Its close button also resets the quantity control.
			GameObject set_info     = Common.GetFindGameObj( _result_gold_dialog , "Set" );
			GameObject set_body_obj = Common.GetFindGameObj( set_info , "Icon" );
			
			GameObject set_player_info = Common.GetFindGameObj( _result_gold_dialog , "Set_player" );
			GameObject set_player_obj  = Common.GetFindGameObj( set_player_info , "Icon" );
		
			GameObject set_icon_type = set_body_obj;

			//キャラかアイテムかのチェック
			set_info.SetActive(true);
			set_player_info.SetActive(false);
			
			if ( _buyStoreItem.SaleType == 1 ){
				set_icon_type = set_player_obj;
				set_info.SetActive(false);
				set_player_info.SetActive(true);
			}
		
			//アイコンを設定する。

			ObjectIcon ObjectIcon = set_icon_type.GetComponent<ObjectIcon>();

			int set_item_icon_id = int.Parse(_buyStoreItem.SaleItemIconId);
			ItemManager.ItemData set_icon_item_data = ItemManager.GetItemData(set_item_icon_id);

			// For items, the owned count of the icon's item id is shown, floored at 0 if the
			// holder reports a negative number.
			int usable_price = item_holder.GetItemNum(set_item_icon_id.ToString());
			if(usable_price < 0)
			{
				usable_price = 0;
			}
			
			if(_buyStoreItem.SaleType == 1 )
			{
				Dictionary<string,int> set_chara_data = StdChara.CharaFormat(set_item_icon_id);
				ObjectIcon.SetIcon(ObjectIcon.TYPE.CHARA_ICON, ObjectIcon.SIZE.SIZE_96,
				                   set_chara_data["chara_id"], set_chara_data["pose"] , set_chara_data["costume"] , ObjectIcon.FRAME.NOT_TOUCH);

				Common.SetFindTextVal(set_player_info , "_dytext_item_name"    , _buyStoreItem.SaleName , 0 );
				Common.SetFindTextVal(set_player_info , "_dytext_cloth_name"   , _buyStoreItem.SaleText , 22 );
			}
			else
			{
				ObjectIcon.SetIcon(ObjectIcon.TYPE.ITEM, ObjectIcon.SIZE.SIZE_96,
				                   set_item_icon_id, 0, 0, ObjectIcon.FRAME.NOT_TOUCH);

				GameObject set_sentense = Common.GetFindGameObj( set_info , "_case_statusNotUp_item(ステータスアップが絡まないアイテム用))" );

				Common.SetFindTextVal(set_info , "_dytext_item_name" , ItemManager.GetCategoryHeadName(set_icon_item_data._item_category)+set_icon_item_data._item_name , 0 );
				Common.SetFindTextVal(set_sentense , "_dytext_item_explain"    , set_icon_item_data._item_text , 22 );
				Common.SetFindTextVal(set_info , "_dytext_item_name_count"    , "(残:"+usable_price.ToString()+")" , 0 );
			}

			GameObject set_close_btn = Common.GetFindGameObj( _result_gold_dialog , "ButtonClose" );
			ButtonAction close_btn   = set_close_btn.GetComponent<ButtonAction>();
			close_btn.SetPlaySe("se_0002");
			close_btn.SetActionFunction( () => {
					fnc_ResetPlusMinusButton();
					_result_gold_dialog.SetActive(false);
					close_btn.OnMouseExit();
				}
			);
		}

		/// <summary>
		/// ぷらすまいなす値のリセット
		/// </summary>
		private void fnc_ResetPlusMinusButton()
		{
			// Resets the quantity control to a range of 1 to 100 at value 1. _set_buy_num matches
			// it so UpdateAfter does not count the reset as a change.
			_gold_plus_minus.MinVal = 1;
			_gold_plus_minus.MaxVal = 100;
			_gold_plus_minus.Val = _gold_plus_minus.MinVal;
			_set_buy_num = _gold_plus_minus.MinVal;
		}

		/// <summary>
		/// 交換リスト取得
		/// </summary>
		/// <param name="exchange_data"></param>
		private void SetExchangeData( Dictionary<string,object> exchange_data )
		{
			// Replaces _exchangeDataList with one ExchangeDataInfo per value of the given
			// dictionary, in the dictionary's order.
			_exchangeDataList = new List<ExchangeDataInfo>();
			foreach( var data in exchange_data.Values)
			{
				ExchangeDataInfo set_exchange_data = new ExchangeDataInfo( (Dictionary<string,object>) data );
				_exchangeDataList.Add(set_exchange_data);
			}
		}
		#endregion

		public void EndTapjoyContents()
		{
			// Starts a coroutine that sends one request and waits for it to finish.
			StartCoroutine (updateItemWhenEndTapjoy());
		}

		IEnumerator updateItemWhenEndTapjoy()
		{
			// isEnd is captured by the second callback, and the loop yields each frame until that
			// callback has run.
			bool isEnd = false;
			HttpRequest2 http = new HttpRequest2 ();
			http.Startup ();
			http.Url = Common.RequestDomain + "web/common/do_nothing.php";
			http.ChkTokenFlg = true;
			http.IsItemUpdateFlag = true;
			// The request goes to the common do_nothing endpoint with the token check and
			// IsItemUpdateFlag set. The first callback is empty.
			http.SetCallBack( (HttpRequest2 HttpRequest2)=>{
			},(HttpRequest2 HttpRequest2)=>{
				isEnd = true;
			});
			http.ConnectionWithRequest();
			yield return 0;
			while(!isEnd)
			{
				yield return 0;
			}
		}

		#region VIPメソッド
		/// <summary>
		/// VIP関係の初期化
		/// </summary>
		private void fnc_VipParamInit()
		{
			// Shows only the rank object whose child name equals the current level, looked up by
			// the names "1" to the table size.
			for(int no = 0; no < _base_expedition_data.Count; no++)
			{
				string lv = (no+1).ToString();
				GameObject vip_rank = Common.GetFindGameObj(_vip_obj , lv );
				vip_rank.SetActive(false);
				if(_vip_user_data.lv == no+1)
				{
					vip_rank.SetActive(true);
				}
			}

			//VIPネクスト分
			int set_base = _vip_user_data.next_lv - 1;
			// Unlike updateGameTokenDisp, this value is set to 0 only at the top rank, not when it
			// is negative.
			int set_next_charge = _base_expedition_data[set_base].need_use_charge - _vip_user_data.pay_point;
			if(_base_expedition_data.Count <= _vip_user_data.lv)
			{
				set_next_charge = 0;
			}
			
			GameObject vip_next_rank = Common.GetFindGameObj(_vip_obj , "Next" );
			Common.SetFindTextVal( vip_next_rank , "_dytext_next" , set_next_charge.ToString() , 0 );

			GameObject get_vip_level_btn = Common.GetFindGameObj(_vip_obj , "vip_level_btn" );
			ButtonAction btn   = get_vip_level_btn.GetComponent<ButtonAction>();
			// The VIP and reset buttons only set flags. fnc_VipUpdate opens the dialogs on the
			// next UpdateAfter.
			btn.SetActionFunction( () => {
				_vip_comfirm_dialog_view_flg = true;
			});

			//商品更新リセットボタン
			GameObject get_button_reset_obj = Common.GetFindGameObj(_goods_reset_obj , "icon_hearts_count");
			ButtonAction reset_btn   = _goods_reset_obj.GetComponent<ButtonAction>();
			reset_btn.SetActionFunction( () => {
				_vip_goods_reset_dialog_view_flg = true;
			});
			
			//商品更新の残回数をセット
			int get_num = 0;

			int set_gold_base = _vip_user_data.lv - 1;
			// Free resets left = the current rank's goods_update_limit minus update_num, floored
			// at 0. The shared reset count uses common_update_limit and common_update_num the same
			// way.
			int gold_list_reset_num = _base_expedition_data[set_gold_base].goods_update_limit - _vip_user_data.update_num;	//ゴールド購入アイテムの残回数から
			if( gold_list_reset_num < 0 ) { gold_list_reset_num = 0; }

			int chara_list_reset_num = _base_expedition_data[set_gold_base].common_update_limit - _vip_user_data.common_update_num;	//キャラクター＆戀愛之心購入アイテムの残回数から
			if( chara_list_reset_num < 0 ) { chara_list_reset_num = 0; }

			get_num = gold_list_reset_num;

			//ゴールド購入アイテムの残回数が０になった場合は、
			//キャラ＆戀愛之心購入アイテムの残回数へ切り替え
			string costStr = "免費";
			// When no free resets remain, the button shows the shared count and the rank's
			// common_reset_use_num as the cost. For example, a limit of 3 with 3 used switches to
			// the shared count.
			if(get_num <= 0){
				costStr = _base_expedition_data[set_gold_base].common_reset_use_num.ToString();
				get_num = chara_list_reset_num;
			}

			Common.SetFindTextVal(_goods_reset_obj , "_dytext_leave" , get_num.ToString() , 0 );
			Common.SetFindTextVal(_goods_reset_obj , "text_hearts" , costStr , 0 );
		}

		/// <summary>
		/// VIP変更する？
		/// </summary>
		private void fnc_VipComfirmDialogView()
		{
			Common.SetFindTextVal(_vip_dialog_confirm_obj , "_dytext_level" , _vip_user_data.next_lv.ToString() , 0 );
			int set_base = _vip_user_data.next_lv - 1;
			//公式の残り使用数 - ユーザーの使用数
			int set_charge = _base_expedition_data[set_base].need_use_charge - _vip_user_data.pay_point;
			// Shows the points still needed for the next rank. At the top rank the text is
			// replaced by the max-rank message.
			string tmp_txt = "(再購買戀愛之心" +set_charge.ToString()+ "個，即可成為VIP" +_base_expedition_data[set_base].lv.ToString()+ ")";
			if(_base_expedition_data.Count <= _vip_user_data.lv)
			{
				tmp_txt = "VIP Lv已達最高。道具已取得。";
			}
			Common.SetFindTextVal(_vip_dialog_confirm_obj , "_dytext_next_vip" , tmp_txt , 0 );

			//報酬リストをセットする
			fnc_createRewardList(_vip_confirm_reward_list_obj);

			GameObject set_close_btn = Common.GetFindGameObj( _vip_dialog_confirm_obj , "ButtonClose" );
			ButtonAction close_btn   = set_close_btn.GetComponent<ButtonAction>();
			close_btn.SetPlaySe("se_0002");
			close_btn.SetActionFunction( () => {
				_vip_dialog_confirm_obj.SetActive(false);
			});
			
			_vip_dialog_confirm_obj.SetActive(true);
		}

		//リストを削除する
		private void fnc_deleteRewardList(GameObject a_list_obj)
		{
			// Destroys the child rows and resets the scroll list's object list, renderer list and
			// count to 0, so rows can be rebuilt from index 0.
			ScrollControlList scrollControlList = a_list_obj.GetComponent<ScrollControlList>();
			Common.DeleteChildAll(a_list_obj);
			scrollControlList.ClearObjectList();
			scrollControlList.ClearRendererList();
			scrollControlList.SetNum(0);
			Debug.Log( "リストリセット" );
		}

		//報酬リストを作成する
		//a_type 0:次のレベルまで 1:現在のレベルまで
		private void fnc_createRewardList(GameObject a_list_obj , int a_type = 0)
		{
			// Builds one row per reward of the chosen rank, plus a header row for the expedition
			// level and, when the rank allows free resets, a row for the reset count. a_type 1
			// uses the current level, otherwise the next level.
			int set_base = _vip_user_data.next_lv - 1;
			if(a_type == 1)
			{
				set_base = _vip_user_data.lv - 1;
			}

			//商品更新回数
			int get_reset_num = _base_expedition_data[set_base].goods_update_limit;
			string tmp_reward_data 	= _base_expedition_data[set_base].lv_up_reward_item;
			List<string> tmpRewardList	= Common.SplitText( tmp_reward_data , "|" );

			ScrollControlList scrollControlList = a_list_obj.GetComponent<ScrollControlList>();
			fnc_deleteRewardList(a_list_obj);

			// With 3 rewards and goods_update_limit 2 there are 5 rows, and the rewards fill rows
			// 2 to 4 (index listCnt - 2). With a limit of 0 there are 4 rows, and the rewards
			// start at row 1.
			int base_plus = 2;
			if(get_reset_num == 0)
			{
				base_plus = 1;
			}
			int create_num = tmpRewardList.Count + base_plus;
			
			for(int listCnt=0; listCnt < create_num ; listCnt++)
			{
				GameObject listNode = Instantiate(Resources.Load("Prefabs/Shop/VIP_reward_one")) as GameObject;
				listNode.SetActive(true);
				string tmp_txt = string.Empty;
				// Rows 0 and 1 pass fixed label strings that fnc_createRewardListNode matches
				// exactly to pick the row type, so those literals must stay the same in both
				// methods.
				if(listCnt == 0)
				{
					tmp_txt = "遠征等級";
				}
				else if(listCnt == 1)
				{
					if(base_plus == 2)
					{
						tmp_txt = "商店更新回數";
					}
					else
					{
						int set_cnt = listCnt - base_plus;
						tmp_txt = tmpRewardList[set_cnt];
					}
				}
				else
				{
					int set_cnt = listCnt - base_plus;
					tmp_txt = tmpRewardList[set_cnt];
				}
				fnc_createRewardListNode(listNode,tmp_txt,a_type);
				// Each row is registered at the list's current count before AddNum, so rows are
				// indexed in creation order.
				scrollControlList.SetObjectParam(ref listNode,scrollControlList.GetNum());
				scrollControlList.AddNum(listNode);
			}

			ScrollControlListBar barobj = scrollControlList.GetBar();

			//リストバーのリスト数再計算
			if(barobj != null)
			{
				barobj.SetScale();
			}

			Debug.Log( "リスト作成" );
		}

		private void fnc_createRewardListNode(GameObject tmp_obj , string reward_data , int a_type = 0)
		{
			// Hides all three icons, then shows the one that matches the row type: expedition
			// icon, reset icon or reward item icon.
			GameObject set_icon_item = Common.GetFindGameObj(tmp_obj , "Icon" );
			GameObject set_player_icon_item = Common.GetFindGameObj(tmp_obj , "icon_expedition" );
			GameObject set_reset_icon_item = Common.GetFindGameObj(tmp_obj , "icon_reset" );
			
			set_icon_item.SetActive(false);
			set_player_icon_item.SetActive(false);
			set_reset_icon_item.SetActive(false);

			// a_type must match the value used by fnc_createRewardList, so the text refers to the
			// same rank as the rows.
			int set_vip_lv = _vip_user_data.next_lv;
			if(a_type == 1)
			{
				set_vip_lv = _vip_user_data.lv;
			}

			string tmp_recieve_text = string.Empty;
			// A row label is one of the two fixed labels or a "type,id,count" reward entry. The
			// reset row reads goods_update_limit of row level - 1.
			if(reward_data == "遠征等級")
			{
				tmp_recieve_text = "遠征等級"+set_vip_lv+"到達";
				set_player_icon_item.SetActive(true);
			}
			else if(reward_data == "商店更新回數")
			{
				int set_vip_base = set_vip_lv - 1;
				tmp_recieve_text = "商店免費更新回數１日" + _base_expedition_data[set_vip_base].goods_update_limit + "回為止";
				set_reset_icon_item.SetActive(true);
			}
			else if(reward_data != null)
			{
				// The reward entry is resolved to object data and always drawn as an item icon
				// from _item_data.
				List<string> tmp_reward_list	= Common.SplitText( reward_data, "," );
				GameLib.ObjectData set_reward_item = GameLib.GameMgr.GetInstance().GetObjectData2(
					int.Parse(tmp_reward_list[0].ToString()),
					int.Parse(tmp_reward_list[1].ToString()),
					int.Parse(tmp_reward_list[2].ToString()),
					-1,10000,false
				);
				
				ObjectIcon set_reward_icon = set_icon_item.GetComponent<ObjectIcon>();
				
				set_reward_icon.SetIcon( ObjectIcon.TYPE.ITEM
			                        , ObjectIcon.SIZE.SIZE_96
			                        , set_reward_item._item_data._item_id, 0 , 0, ObjectIcon.FRAME.NOT_TOUCH );
				set_icon_item.SetActive(true);

				// Type 2 rewards append the count with an item suffix and type 3 with a G suffix.
				// Other types leave the text empty, and exceptions while building it are only
				// logged.
				int get_type = int.Parse(tmp_reward_list[0].ToString());
				try
				{
					if ( get_type == 2 ) {
						tmp_recieve_text = ItemManager.GetCategoryHeadName(set_reward_item._item_data._item_category ) + set_reward_item._item_data._item_name + " x " + tmp_reward_list[2].ToString() + "個";
					}
					else if ( get_type == 3 ) {
						tmp_recieve_text = ItemManager.GetCategoryHeadName(set_reward_item._item_data._item_category ) + set_reward_item._item_data._item_name + " x " + tmp_reward_list[2].ToString() + "G";
					}
				}
				catch (System.Exception e)
				{
					Debug.Log( ""+e.StackTrace );
				}
			}
			Common.SetFindTextVal(tmp_obj , "_dytext_recieve_item" , tmp_recieve_text , 0 );
		}

		/// <summary>
		/// VIP変更した結果
		/// </summary>
		private void fnc_VipResultDialogView()
		{
			// Shows the new level and the rewards of the current rank (a_type 1). fnc_VipUpdate
			// opens it after the level-up animation.
			Common.SetFindTextVal(_vip_dialog_result_obj , "_dytext_level" , _vip_user_data.lv.ToString() , 0 );

			fnc_createRewardList(_vip_result_reward_list_obj , 1);

			GameObject set_close_btn = Common.GetFindGameObj( _vip_dialog_result_obj , "ButtonClose" );
			ButtonAction close_btn   = set_close_btn.GetComponent<ButtonAction>();
			close_btn.SetPlaySe("se_0002");
			close_btn.SetActionFunction( () => {
				_vip_dialog_result_obj.SetActive(false);
			});
			
			_vip_dialog_result_obj.SetActive(true);
		}

		/// <summary>
		/// 商品をリセットする？
		/// </summary>
		private void fnc_GoodsResetDialogView()
		{
			// count is the number of free resets left, or the shared resets when no free ones are
			// left. The after-count is count - 1, floored at 0.
			int count = 0;
			int set_base = _vip_user_data.lv - 1;
			//公式 ゴールド購入アイテムの残回数
			int gold_list_reset_num = _base_expedition_data[set_base].goods_update_limit - _vip_user_data.update_num;	//ゴールド購入アイテムの残回数から
			if( gold_list_reset_num < 0 ) { gold_list_reset_num = 0; }
			
			//公式 キャラクター＆戀愛之心購入アイテムの残回数
			int chara_list_reset_num = _base_expedition_data[set_base].common_update_limit - _vip_user_data.common_update_num ;	//キャラクター＆戀愛之心購入アイテムの残回数から
			if( chara_list_reset_num < 0 ) { chara_list_reset_num = 0; }
			
			//ゴールド購入アイテムの残回数が０になった場合は、
			//キャラクター＆戀愛之心購入アイテムの残回数へ切り替え
			count = gold_list_reset_num;
			if( gold_list_reset_num <= 0 ){
				count = chara_list_reset_num;
			}

			Common.SetFindTextVal(_vip_dialog_goods_reset_obj , "_dytext_before_count" , count.ToString() , 0 );

			int remain_num = count - 1;
			if( remain_num <= 0 ) { remain_num = 0; }
			Common.SetFindTextVal(_vip_dialog_goods_reset_obj , "_dytext_after_count" , remain_num.ToString() , 0 );

			//ゴールド購入アイテムの残回数が０になった場合は、
			//キャラ＆戀愛之心残り使用数を見に行く
			GameObject heart_obj = Common.GetFindGameObj(_vip_dialog_goods_reset_obj , "heart_confirm");

			int num = item_holder.GetItemNum(1.ToString());
			Common.SetFindTextVal(heart_obj , "_dytext_heart_before" , num.ToString("#,0") , 0 );
			// The heart cost uses the fixed _reset_use_heart_num (100). With 250 hearts the after
			// value is 150.
			int remain_vheart_num = num - _reset_use_heart_num;
			Common.SetFindTextVal(heart_obj , "_dytext_heart_after" , remain_vheart_num.ToString("#,0") , 0 );
			
			GameObject _case_enough_heart = Common.GetFindGameObj(_vip_dialog_goods_reset_obj , "_case_enough_heart" );
			GameObject _case_lack_heart = Common.GetFindGameObj(_vip_dialog_goods_reset_obj , "_case_lack_heart" );
			
			// Three outcomes: no resets left shows the lack message; free resets left hide the
			// heart cost and show the reset button; shared resets show the heart cost and offer
			// the button only when hearts stay at 0 or above.
			_case_enough_heart.SetActive(false);
			_case_lack_heart.SetActive(false);

			//更新回数が残っていない
			if ( count == 0 )
			{
				Common.SetFindTextVal(_case_lack_heart , "_dytext_heart_after" , "更新回数が残っていません" , 0 );
				_case_lack_heart.SetActive(true);
			}
			//ゴールド購入アイテムの残回数がある場合
			//使用戀愛之心足りずで課金できないケースはボタン表示させない
			else if(0 < gold_list_reset_num)
			{
				// Both reset buttons call fnc_ResetItemList with flag 1 and the success animation.
				heart_obj.SetActive(false);
				
				GameObject go_obj = Common.GetFindGameObj(_case_enough_heart , "btn_reset" );
				ButtonAction go_btn   = go_obj.GetComponent<ButtonAction>();
				go_btn.SetActionFunction( () => {
					StartCoroutine(fnc_ResetItemList(1 , true));
				});
				_case_enough_heart.SetActive(true);
			}
			//キャラクター＆戀愛之心購入アイテムの残回数がある場合
			else
			{
				heart_obj.SetActive(true);//戀愛之心を足す
				
				if ( remain_vheart_num < 0 )
				{
					Common.SetFindTextVal(_case_lack_heart , "_dytext_heart_after" , "戀愛之心不足。" , 0 );
					_case_lack_heart.SetActive(true);
				}
				else{
					GameObject go_obj = Common.GetFindGameObj(_case_enough_heart , "btn_reset" );
					ButtonAction go_btn   = go_obj.GetComponent<ButtonAction>();
					go_btn.SetActionFunction( () => {
						StartCoroutine(fnc_ResetItemList(1, true));
					});
					_case_enough_heart.SetActive(true);
				}
			}
			
			GameObject set_close_btn = Common.GetFindGameObj( _vip_dialog_goods_reset_obj , "ButtonClose" );
			ButtonAction close_btn   = set_close_btn.GetComponent<ButtonAction>();
			close_btn.SetPlaySe("se_0002");
			close_btn.SetActionFunction( () => {
				_vip_dialog_goods_reset_obj.SetActive(false);
			});
			
			_vip_dialog_goods_reset_obj.SetActive(true);
		}

		/// <summary>
		/// VIPアップデート
		/// </summary>
		private void fnc_VipUpdate()
		{
			// Runs each frame from UpdateAfter. Each dialog flag opens its dialog once and is then
			// cleared, so setting a flag from a button or coroutine shows the dialog on the next
			// frame.
			if(_vip_comfirm_dialog_view_flg)
			{
				fnc_VipComfirmDialogView();
				_vip_comfirm_dialog_view_flg = false;
			}

			if(_vip_result_dialog_view_flg)
			{
				fnc_VipResultDialogView();
				_vip_result_dialog_view_flg = false;
			}

			if(_vip_goods_reset_dialog_view_flg)
			{
				fnc_GoodsResetDialogView();
				_vip_goods_reset_dialog_view_flg = false;
			}

			//vipレベルアップ演出
			if ( _vip_lvup_anime_view_flg ) {
				// The level-up animation stays active until normalizedTime reaches 3 on layer 0,
				// which for a looping state means three full plays. It then hides and queues the
				// result dialog.
				_vip_anime_vip_lvup_obj.SetActive(true);
				Animator anime = _vip_anime_vip_lvup_obj.GetComponent<Animator>();
				
				AnimatorStateInfo info = anime.GetCurrentAnimatorStateInfo( 0 );
				if ( 3f <= info.normalizedTime ) {
					_vip_lvup_anime_view_flg = false;
					_vip_anime_vip_lvup_obj.SetActive(false);
					_vip_result_dialog_view_flg = true;
				}
			}
			// The modal mask is shown while a reset is running or while _mask_flg is set by a
			// store purchase or SetAliveCallback.
			_goods_reset_mask_obj.SetActive (_do_reset_gold_data_flg || _mask_flg);

			//商品更新成功演出
			if ( _vip_goods_reset_anime_view_flg ) {
				// The reset success animation also clears the reset-in-progress flag. The object
				// closes together with the reset dialog once normalizedTime reaches 3.
				_do_reset_gold_data_flg = false;

				_vip_anime_goods_reset_obj.SetActive(true);
				Animator anime = _vip_anime_goods_reset_obj.GetComponent<Animator>();
				
				AnimatorStateInfo info = anime.GetCurrentAnimatorStateInfo( 0 );
				if ( 3f <= info.normalizedTime ) {
					_vip_goods_reset_anime_view_flg = false;
					_vip_dialog_goods_reset_obj.SetActive(false);
					_vip_anime_goods_reset_obj.SetActive(false);
				}
			}
		}

		/// <summary>
		/// 画面情報のモーダル制御
		/// </summary>
		/// <param name="waitSec">Wait sec.</param>
		private void SetAliveCallback(int waitSec) {
			// Turns the mask on and sets _waitCount to waitSec times the target frame rate.
			_maskCounter = 0;
			_waitCount   = waitSec * Application.targetFrameRate;
			SetMaskFlg(true);
		}
		
		//VIPレベルアップチェック
		//a_buy_flg false:初回起動からの更新チェック true:購入処理からの更新チェック
		private void fnc_VipLvUpChk(bool a_buy_flg) {
			// Finds the new rank as the lv of the last table row whose need_use_charge is at most
			// the points, starting from 1. With needs 0, 100 and 500 for ranks 1 to 3 and 250
			// points, the rank is 2.
			int set_pay_point = _vip_user_data.pay_point;			//獲得したpay_point
			if(a_buy_flg)
			{
				set_pay_point = _vip_user_data.pay_point + _buyStoreItem.SaleNum;
				_vip_user_data.pay_point = set_pay_point;
			}
			int set_vip_level = _vip_user_data.lv;
			int set_vip_new_level = 1;
			
			// The loop keeps overwriting on every match, so rows must be in ascending need order
			// for the last match to be the highest rank reached.
			for ( int i = 0; i < _base_expedition_data.Count; i++ ) {	//基礎情報
				if(_base_expedition_data[i].need_use_charge <= set_pay_point)
				{
					set_vip_new_level = _base_expedition_data[i].lv;
				}
			}
			
			// The lock on new purchases is released here unless a level-up is found. In that case
			// it stays set until fnc_VipLvUP finishes.
			_do_vip_lvup_flg = false;
			if( set_vip_level < set_vip_new_level ) {
				Debug.Log( "VIP LvUp" );
				//VIPレベルアップ演出
				_do_vip_lvup_flg = true;
				StartCoroutine("fnc_VipLvUP");
			}
		}

		/// <summary>
		/// VIPセットデータ（ユーザー情報以外はnullのはず）
		/// </summary>
		/// <returns></returns>
		private void SetUserVipData( Dictionary<string,object> ret_data)
		{
			//VIP情報設定
			_vip_user_data = new UserVipInfo();
			// Rebuilds the user's VIP data from a level-up response. next_lv is clamped to the
			// table size, as in SetData.
			Dictionary<string,object> set_vip_user_data = (Dictionary<string,object>)ret_data["user_vip_data"];
			_vip_user_data.lv = int.Parse(set_vip_user_data["vip_lv"].ToString());
			_vip_user_data.next_lv = _vip_user_data.lv + 1;
			if(_base_expedition_data.Count <= _vip_user_data.next_lv)
			{
				_vip_user_data.next_lv = _base_expedition_data.Count;
			}
			_vip_user_data.update_num = int.Parse(set_vip_user_data["update_num"].ToString());
			_vip_user_data.pay_point = int.Parse(set_vip_user_data["pay_point"].ToString());
			_vip_user_data.lvUp_flg = int.Parse(set_vip_user_data["vip_lvup_flg"].ToString());
		}

		//VIPレベルアップ処理.
		private IEnumerator fnc_VipLvUP()
		{
			Debug.Log( "VIP LvUp処理開始" );
			Dictionary<string,object> set_query = new Dictionary<string,object>();
			HttpLoader _http_loader = new HttpLoader();
			
			_http_loader.Startup();
			_http_loader.AddRequest("scene_vip_lvup", Common.GetWebServerURL("web/shop/exe_vip_lvup.php"), set_query);
			_http_loader.StartRequest();
			while (!_http_loader.IsCmpAll()) yield return 0;
			
			yield return 0;
			Dictionary<string,object>ret_data = _http_loader.GetResponceData("scene_vip_lvup");
			// The server's level-up result replaces the local VIP data before assets are loaded
			// for the new rank.
			SetUserVipData(ret_data);
			
			//キャラとか画像取ってこないと。って状態
			//やることリストの取得が終わるか
			SceneRewardAssetLoad();
			// _isLoadEnd doubles as the loop condition: it is cleared once the tagged assets are
			// loaded, and set back to true at the end. IsStartSceneOK also reads it, so it reports
			// false during this wait.
			while (_isLoadEnd)
			{
				bool is_load_asset = GameLib.GameAssetMgr.GetInstance().IsEndLoadAsset("ShopManager");
				if (_isLoadEnd && is_load_asset)
				{
					_isLoadEnd = false;
				}
				Debug.Log("@@@chk img get@@@");
				yield return 0;
			}
			// Redraws the rank display and reset counts for the new level, then raises the
			// animation flag that fnc_VipUpdate plays.
			fnc_VipParamInit();
			
			//VIPレベルアップ演出
			_vip_lvup_anime_view_flg = true;
			
			//更新確認フラグ戻す
			_do_vip_lvup_flg = false;

			_isLoadEnd = true;

			Debug.Log( "VIP LvUp　処理完全終了" );
		}

		//商品更新処理
		//gold_list_reset_flg 0:立ち回り中 1:最後まで回数使用済み
		private IEnumerator fnc_ResetItemList( int gold_list_reset_flg = 1 , bool reset_anime_view_flg = true)
		{
			// _do_reset_gold_data_flg prevents overlapping resets. A second call while one runs
			// ends at once, and fnc_VipUpdate keeps the mask up while the flag is set.
			if(_do_reset_gold_data_flg)
			{
				yield break;
			}
			//商品更新確認中は商品更新しない様に進行フラグを立てておく
			_do_reset_gold_data_flg = true;

			Dictionary<string,object> set_query = new Dictionary<string,object>();
			// Reuses the get_shop endpoint with list_reset_flg and the heart cost. Flag 1 is sent
			// from the reset dialog, and 0 after an out-of-period error.
			set_query["platform"] = (int)Common.GetPlatformType();
			set_query["list_reset_flg"] = gold_list_reset_flg;
			set_query["use_heart_num"] = _reset_use_heart_num.ToString();

			HttpLoader _http_loader = new HttpLoader();
			
			_http_loader.Startup();
			_http_loader.AddRequest("scene_item_reset", Common.GetWebServerURL("web/shop/get_shop.php"), set_query);
			_http_loader.StartRequest();
			while (!_http_loader.IsCmpAll()) yield return 0;
			
			// The list views and lists are cleared before the response is parsed. SetData then
			// assigns new lists, and the views are refilled only after assets load.
			Common.DeleteChildAll(_account_item_list);
			Common.DeleteChildAll(_vheart_item_list);
			Common.DeleteChildAll(_gold_item_list);
			_saleItemList.Clear();
			_saleVHeartItemList.Clear();
			_saleGoldItemList.Clear();
			
			//取得したデータからアイテムリストを作る
			yield return 0;
			
			Dictionary<string,object>ret_data = _http_loader.GetResponceData("scene_item_reset");
			// Parses the response the same way as the first load, including VIP data and amount
			// totals.
			SetData(ret_data);
			
			yield return 0;
			
			//キャラとか画像取ってこないと。って状態	//やることリストの取得が終わるか
			SceneAssetLoad();

			// Waits for both the tagged assets and the banner downloads before refilling the
			// views, with _isLoadEnd used as the loop flag as in fnc_VipLvUP.
			while (_isLoadEnd)
			{
				bool is_load_asset = GameLib.GameAssetMgr.GetInstance().IsEndLoadAsset("ShopManager");
				if (_isLoadEnd && is_load_asset && DataLoaderMgr.GetInstance().isLoadingEnd())
				{
					_isLoadEnd = false;
				}
				Debug.Log("@@@chk img get@@@");
				yield return 0;
			}

			//バナー
			_storeItemList.getBannerDataList(_bana_data_list);
			yield return 0;
			// Refills all three list views from the rebuilt lists after the banner list has been
			// handed over.
			_storeItemList.SetData( _saleItemList );
			_storeVHeartItemList.SetData( _saleVHeartItemList );
			_storeGoldItemList.SetData( _saleGoldItemList );
			
			yield return 0;
			//キャラとか画像取ってこないと。って状態
			fnc_VipParamInit();
			_isLoadEnd = true;
			
			//商品更新演出フラグチェック
			_vip_goods_reset_anime_view_flg = reset_anime_view_flg;
			
			//更新確認フラグ戻す
			_do_reset_gold_data_flg = false;

			// Clears the purchase mask after the reset flag, so the mask in fnc_VipUpdate turns
			// off on the next frame.
			SetMaskFlg(false);
		}

		/// <summary>
		/// モーダル情報設定
		/// </summary>
		/// <param name="flg"></param>
		public void SetMaskFlg(bool flg) {
			// Only stores the flag. fnc_VipUpdate applies it to the mask object on the next
			// UpdateAfter.
			_mask_flg = flg;
		}
		#endregion
	}
}
