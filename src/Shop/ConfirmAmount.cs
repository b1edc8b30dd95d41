/*
 * Runs a purchase confirmation dialog with several stages, each a child object that SetStage shows
 * alone. Init wires every button once and keeps the caller's month-to-total dictionary by
 * reference, so totals added through AddAmount are also visible to the caller; Init must run
 * before Open. Open records the item and shows the buy stage. SetStageNext moves from the age
 * stage to an over-limit, parent, limit or buy stage, based on the chosen age and this month's
 * total. OK buttons advance, NG and over-limit buttons call Close, and the buy OK button passes
 * the item to ShopManager.ExeBuy.
 */
using UnityEngine;
namespace Shop{
	// 金額系のメッセージ表示管理
	public class ConfirmAmount : ConfirmBase {
		// ステージ
		public enum STAGE{
			/// <summary>
			/// Value before any stage is shown; SetStageNext maps it to CONFIRM_AGE.
			/// </summary>
			NONE = -1,		// なし
			CONFIRM_AGE,		// 年年齢確認
			CONFIRM_PARENT,		// 確認(保護者同意)
			CONFIRM_LIMIT,		// 確認(利用金額)
			/// <summary>
			/// Chosen from the age stage when an UNDER_16 purchase would pass its cap.
			/// </summary>
			LIMIT_OVER_CHILD,	// 上限到達(20歳未満)
			/// <summary>
			/// Chosen from the age stage when any other age would pass its cap.
			/// </summary>
			LIMIT_OVER_YOUNG,	// 上限到達(20歳未満)
			CONFIRM_BUY,		// 確認(購入)
		}
		// 年齢
		public enum AGE{
			NONE = -1,		// なし
			UNDER_16,		// 16歳未満
			ZONE_16_19,		// 16,17,18,19歳
			OVER_20,		// 20歳以上
		}

		/// <summary>
		/// Cap that IsLimitOver uses for AGE.UNDER_16; it is also shown on the parent and child
		/// over-limit stages.
		/// </summary>
		public const int LIMIT_AMOUNT_CHILD = 5000;		// 月額上限額(20歳以下)
		/// <summary>
		/// Cap for AGE.ZONE_16_19; OVER_20 has no cap.
		/// </summary>
		public const int LIMIT_AMOUNT_YOUNG = 20000;	// 月額上限額(20～30歳)

		// ステージ関連
		[SerializeField] 
		GameObject				_obj_confirm_age;		// 年齢確認用メインのオブジェクト
		[SerializeField]
		ButtonAction			_button_age_under_16;	// 年齢確認ボタン(16歳未満)
		[SerializeField]
		ButtonAction			_button_age_16_19;		// 年齢確認ボタン(16歳,17歳,18歳,19歳)
		[SerializeField]
		ButtonAction			_button_age_over_20;	// 年齢確認ボタン(20歳以上)

		[SerializeField]
		GameObject				_obj_confirm_parent;	// 保護者の同意メインのオブジェクト
		[SerializeField]
		ButtonAction			_button_parent_ok;		// 保護者OKボタン
		[SerializeField]
		ButtonAction			_button_parent_ng;		// 保護者NGボタン
		[SerializeField]
		TextUnit				_text_parent_limit;		// 月額上限額
		[SerializeField]
		TextUnit				_text_parent_price;		// 利用料金
		[SerializeField]
		TextUnit				_text_parent_amount_left;// 残り支払い可能額

		[SerializeField]
		GameObject				_obj_confirm_limit;		// 上限確認メインのオブジェクト
		[SerializeField]
		ButtonAction			_button_limit_ok;		// 上限OKボタン
		[SerializeField]
		ButtonAction			_button_limit_ng;		// 上限NGボタン
		[SerializeField]
		TextUnit				_text_limit_limit;		// 月額上限額
		[SerializeField]
		TextUnit				_text_limit_price;		// 利用料金
		[SerializeField]
		TextUnit				_text_limit_amount_left;// 残り支払い可能額

		[SerializeField]
		GameObject				_obj_limit_over_child;		// 上限到達メインのオブジェクト(20歳以下)
		[SerializeField]
		ButtonAction			_button_over_child_ok;		// 上限OKボタン
		[SerializeField]
		TextUnit				_text_over_child_limit;		// 月額上限額
		[SerializeField]
		TextUnit				_text_over_child_price;		// 利用料金
		[SerializeField]
		TextUnit				_text_over_child_amount_left;// 残り支払い可能額

		[SerializeField]
		GameObject				_obj_limit_over_young;		// 上限到達メインのオブジェクト(20～30歳)
		[SerializeField]
		ButtonAction			_button_over_young_ok;		// 上限OKボタン
		[SerializeField]
		TextUnit				_text_over_young_limit;		// 月額上限額
		[SerializeField]
		TextUnit				_text_over_young_price;		// 利用料金
		[SerializeField]
		TextUnit				_text_over_young_amount_left;// 残り支払い可能額

		[SerializeField]
		GameObject				_obj_confirm_buy;		// 購入確認メインのオブジェクト
		[SerializeField]
		ButtonAction			_button_buy_ok;			// 購入確認OKボタン
		[SerializeField]
		ButtonAction			_button_buy_ng;			// 購入確認NGボタン
		[SerializeField]
		TextUnit				_text_buy_num;			// コイン数
		[SerializeField]
		TextUnit				_text_buy_price;		// 価格
		[SerializeField]
		SpriteRenderer			_imgIcon;				// アイコン
		[SerializeField]
		TextUnit				_textProductName;		// 商品名
		[SerializeField]
		TextUnit				_textProductInfo;		// 商品詳細メッセージ

		/// <summary>
		/// Set by Open and cleared by Close; every stage that shows prices reads it, so those
		/// stages need Open to have run first.
		/// </summary>
		ShopManager.StoreItemInfo		_store_item = null;		// 購入商品情報
		/// <summary>
		/// Holds the stage last passed to SetStage, which SetStageNext branches on; Init resets it
		/// but Close does not.
		/// </summary>
		STAGE							_stage = STAGE.NONE;	// 現在のステージ
		/// <summary>
		/// Set only by the age buttons and read by IsLimitOver; it stays set after Close until the
		/// next Init.
		/// </summary>
		AGE								_age = AGE.NONE;		// 年齢
		// 各月の購入金額
		System.Collections.Generic.Dictionary<string, int>		_amount_total = new System.Collections.Generic.Dictionary<string, int>();


		//-----------------------------------------------------
		/*! @brief	初期化
		 *	@param	a_amount_total	各月の購入金額キャッシュ
		 */
		public void Init( System.Collections.Generic.Dictionary<string, int> a_amount_total ){
			// Resets the per-session state. The dictionary is then replaced by the caller's
			// instance rather than copied, so AddAmount writes into the caller's cache.
			_stage = STAGE.NONE;
			_age = AGE.NONE;
			_store_item = null;
			_amount_total = a_amount_total;		// キャッシュを受け取る

			// ボタンアクションの初期化
			_button_age_under_16.SetDecisionState( ButtonAction.State.NONE );
			// Each age button records the age before calling SetStageNext, so the transition and
			// IsLimitOver already see it.
			_button_age_under_16.SetActionFunction( () => {
				SetAge( AGE.UNDER_16 );
				SetStageNext();
			});
			_button_age_16_19.SetDecisionState( ButtonAction.State.NONE );
			_button_age_16_19.SetActionFunction( () => {
				SetAge( AGE.ZONE_16_19 );
				SetStageNext();
			});
			_button_age_over_20.SetDecisionState( ButtonAction.State.NONE );
			_button_age_over_20.SetActionFunction( () => {
				SetAge( AGE.OVER_20 );
				SetStageNext();
			});
	
			_button_parent_ok.SetDecisionState( ButtonAction.State.NONE );
			_button_parent_ok.SetActionFunction( () => {
				SetStageNext();
			});
			_button_parent_ng.SetDecisionState( ButtonAction.State.NONE );
			_button_parent_ng.SetActionFunction( () => {
				Close();
			});
	
			_button_limit_ok.SetDecisionState( ButtonAction.State.NONE );
			_button_limit_ok.SetActionFunction( () => {
				SetStageNext();
			});
			_button_limit_ng.SetDecisionState( ButtonAction.State.NONE );
			_button_limit_ng.SetActionFunction( () => {
				Close();
			});

			// Over-limit stages only offer closing; no purchase path leads on from them.
			_button_over_child_ok.SetDecisionState( ButtonAction.State.NONE );
			_button_over_child_ok.SetActionFunction( () => {
				Close();
			});
			_button_over_young_ok.SetDecisionState( ButtonAction.State.NONE );
			_button_over_young_ok.SetActionFunction( () => {
				Close();
			});

			_button_buy_ok.SetDecisionState( ButtonAction.State.NONE );
			_button_buy_ok.SetActionFunction( () => {
				// 購入実行
				(CommonManager.Instance as ShopManager).ExeBuy(_store_item);

				// Close must come after ExeBuy because it sets _store_item to null.
				Close();
			});
			_button_buy_ng.SetDecisionState( ButtonAction.State.NONE );
			_button_buy_ng.SetActionFunction( () => {
				Close();
			});

			// 初期化
			Off();
		}

		//=====================================================
		// 共通
		//=====================================================

		//-----------------------------------------------------
		/*! @brief	開く
		 *	@param	a_store_item	操作したストア商品情報
		 */
		public void Open( ShopManager.StoreItemInfo a_store_item ){
			_store_item = a_store_item;

			// Opening goes straight to the buy stage; the age, parent and limit stages are reached
			// only through SetStageNext.
			SetStage( STAGE.CONFIRM_BUY );

			On();
		}

		//-----------------------------------------------------
		/*! @brief	閉じる
		 */
		public void Close(){
			// Clears the item but leaves _stage and _age as they were.
			_store_item = null;
			Off();
		}

		//-----------------------------------------------------
		//! 年齢を記録
		void SetAge( AGE a_age ){
			_age = a_age;
		}

		//-----------------------------------------------------
		/*! @brief	ステージを切り替える
		 *	@note	何も考えずに現在表示しているステージ以外全て非表示にしています
		 */
		void SetStage( STAGE a_stage ){
			_stage = a_stage;

			// Every stage object is toggled, so exactly one is active, or none when the stage is
			// NONE.
			_obj_confirm_age.SetActive( _stage == STAGE.CONFIRM_AGE );
			_obj_confirm_parent.SetActive( _stage == STAGE.CONFIRM_PARENT );
			_obj_confirm_limit.SetActive( _stage == STAGE.CONFIRM_LIMIT );
			_obj_limit_over_child.SetActive( _stage == STAGE.LIMIT_OVER_CHILD );
			_obj_limit_over_young.SetActive( _stage == STAGE.LIMIT_OVER_YOUNG );
			_obj_confirm_buy.SetActive( _stage == STAGE.CONFIRM_BUY );

			// Each price stage fills its texts from a cap constant, _store_item and this month's
			// total from GetAmount.
			switch( _stage ){
			case STAGE.CONFIRM_AGE:
				// ステージ遷移中は閉じるボタンを非表示
				SetFunctionCloseButton( null );
				break;

			case STAGE.CONFIRM_PARENT:
				// ステージ遷移中は閉じるボタンを非表示
				SetFunctionCloseButton( null );
				// {0:#,0} adds group separators, so under a comma-grouping culture 20000 becomes
				// "20,000", and zero still prints as "0".
				_text_parent_limit.SetText(		// 月額上限額
					string.Format("{0:#,0}",LIMIT_AMOUNT_CHILD)+"元", 0, false );
				_text_parent_price.SetText(		// 利用料金
					string.Format("{0:#,0}",_store_item.SalePrice)+"元", 0, false );
				// The remaining amount is clamped at zero: with 6000 spent this month, 5000 - 6000
				// = -1000 is shown as 0.
				_text_parent_amount_left.SetText(// 残り支払い可能額
					string.Format("{0:#,0}",Mathf.Max(0, LIMIT_AMOUNT_CHILD - GetAmount()))+"元", 0, false );
				break;

			case STAGE.CONFIRM_LIMIT:
				// ステージ遷移中は閉じるボタンを非表示
				SetFunctionCloseButton( null );
				_text_limit_limit.SetText(		// 月額上限額
					string.Format("{0:#,0}",LIMIT_AMOUNT_YOUNG)+"元", 0, false );
				_text_limit_price.SetText(		// 利用料金
					string.Format("{0:#,0}",_store_item.SalePrice)+"元", 0, false );
				_text_limit_amount_left.SetText(// 残り支払い可能額
					string.Format("{0:#,0}",Mathf.Max(0, LIMIT_AMOUNT_YOUNG - GetAmount()))+"元", 0, false );
				break;

			case STAGE.LIMIT_OVER_CHILD:
				// ステージ遷移中は閉じるボタンを非表示
				SetFunctionCloseButton( null );
				_text_over_child_limit.SetText(		// 月額上限額
					string.Format("{0:#,0}",LIMIT_AMOUNT_CHILD)+"元", 0, false );
				_text_over_child_price.SetText(		// 利用料金
					string.Format("{0:#,0}",_store_item.SalePrice)+"元", 0, false );
				_text_over_child_amount_left.SetText(// 残り支払い可能額
					string.Format("{0:#,0}",Mathf.Max(0, LIMIT_AMOUNT_CHILD - GetAmount()))+"元", 0, false );
				break;

			case STAGE.LIMIT_OVER_YOUNG:
				// ステージ遷移中は閉じるボタンを非表示
				SetFunctionCloseButton( null );
				_text_over_young_limit.SetText(		// 月額上限額
					string.Format("{0:#,0}",LIMIT_AMOUNT_YOUNG)+"元", 0, false );
				_text_over_young_price.SetText(		// 利用料金
					string.Format("{0:#,0}",_store_item.SalePrice)+"元", 0, false );
				_text_over_young_amount_left.SetText(// 残り支払い可能額
					string.Format("{0:#,0}",Mathf.Max(0, LIMIT_AMOUNT_YOUNG - GetAmount()))+"元", 0, false );
				break;

			case STAGE.CONFIRM_BUY:
		// A missing sale text shows as empty and a missing name falls back to a fixed title;
		// unlike the other stages, this stage leaves the close-button setting untouched.
		if(_store_item.SaleText != null){
			_textProductInfo.SetText(_store_item.SaleText, 0, false );
		}else{
			_textProductInfo.SetText( string.Empty, 0, false );
		}
		if(_store_item.SaleName != null){
			_textProductName.SetText(_store_item.SaleName, 0, false );
		}else{
			_textProductName.SetText("戀愛之心", 0, false );
		}
				_text_buy_num.SetText( string.Empty+_store_item.SaleNum, 0, true );
				// Here the price gets an NT$ prefix, while the other stages append a suffix
				// instead.
				_text_buy_price.SetText( "NT$"+string.Format("{0:#,0}",_store_item.SalePrice), 0, false );
				break;
			}
		}

		//-----------------------------------------------------
		/*! @brief	ステージを次に進める
		 *	@note	各ステージと年齢による組み合わせで次のステージを決定する
		 */
		void SetStageNext(){
			// Stages not listed, such as the buy and over-limit stages, leave the dialog
			// unchanged.
			switch( _stage ){
			case STAGE.NONE:
				SetStage( STAGE.CONFIRM_AGE );
				break;

			case STAGE.CONFIRM_AGE:
				// Example: UNDER_16 with 3000 spent this month and a 2500 item gives 5500 > 5000,
				// so LIMIT_OVER_CHILD; a 2000 item gives exactly 5000, which is not over, so
				// CONFIRM_PARENT.
				if( IsLimitOver( _store_item.SalePrice ) ){			// 上限額をオーバー
					if( _age == AGE.UNDER_16 ){						// 20歳以下
						SetStage(STAGE.LIMIT_OVER_CHILD);
					}else{											// 20歳以上
						// OVER_20 never reaches this line because IsLimitOver returns false for
						// it.
						SetStage(STAGE.LIMIT_OVER_YOUNG);
					}
				}else if( _age == AGE.UNDER_16 ){					// 20歳以下
					SetStage( STAGE.CONFIRM_PARENT );
				}else if( _age == AGE.ZONE_16_19 ){					// 20歳～30歳
					SetStage( STAGE.CONFIRM_LIMIT );
				}else{												// 20歳以上
					// OVER_20 goes straight to the buy stage with no extra confirmation.
					SetStage( STAGE.CONFIRM_BUY );
				}
				break;

			// Parent consent and limit OK both lead to the buy stage.
			case STAGE.CONFIRM_PARENT:		// 保護者同意んい進む
			case STAGE.CONFIRM_LIMIT:		// 20歳～30歳用ののOKの時は購入確認に進む
				SetStage( STAGE.CONFIRM_BUY );
				break;
			}
		}


		//=====================================================
		//! 金額周りの処理
		//=====================================================

		//-----------------------------------------------------
		/*! @brief	購入金額を増やす
		 *	@param	a_add	追加金額
		 */
		public void AddAmount( int a_add ){
			// 各月の合計を記録
			string year_month = TimeManager.GetNowTime( "yyyyMM" );
			// Totals are keyed by the current year and month from TimeManager, so a new month
			// starts a fresh key while older months stay in the dictionary.
			if( _amount_total.ContainsKey( year_month ) ){
				_amount_total[year_month] += a_add;
			}else{
				_amount_total.Add( year_month, a_add );
			}
		}

		//-----------------------------------------------------
		//! 今月の購入済金額を取得
		int GetAmount(){
			string year_month = TimeManager.GetNowTime( "yyyyMM" );
			// A month with no purchases yet reads as 0.
			return _amount_total.ContainsKey( year_month ) ? _amount_total[year_month] : 0;
		}

		//-----------------------------------------------------
		/*! @brief	与えられた金額で購入すると上限を超えるかどうか
		 *	@param	a_price	商品金額
		 */
		bool IsLimitOver( int a_price ){
			// OVER_20 returns before any total is read.
			if( _age == AGE.OVER_20 ){		// 20歳以上は制限を超えることはない
				return false;
			}

			// If _age is still NONE, the cap stays 0, so any positive price counts as over.
			int limit_amount = 0;
			int amount = GetAmount();
			if( _age == AGE.UNDER_16 ){			// 16歳未満
				limit_amount = LIMIT_AMOUNT_CHILD;
			}else if( _age == AGE.ZONE_16_19 ){	// 16歳～20歳
				limit_amount = LIMIT_AMOUNT_YOUNG;
			}

			// The test is strictly greater, so reaching the cap exactly is allowed. Example:
			// ZONE_16_19 with 18000 spent; a 2000 item gives 20000 and is not over, while a 2001
			// item is over.
			return (amount + a_price > limit_amount) ? true : false;
		}

		//=====================================================
		// 本体
		//=====================================================

		//-----------------------------------------------------
		/*! @brief	初期化
		 *	@note	初期化しないと値が入らず例外を吐く要素は、Init()にて初期化する
		 */
		void Awake(){
			// Awake, Start and Update only forward to ConfirmBase; Init, not Awake, sets up the
			// buttons.
			base.Awake();
		}

		//-----------------------------------------------------
		//! Awake()の後に呼ばれる関数
		void Start () {
			base.Start();
		}

		//-----------------------------------------------------
		//! 毎フレーム毎に行う間欠処理
		void Update () {
			base.Update();
		}
	}
}
