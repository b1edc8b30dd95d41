/*
 * Fills one exchange row with the entry's title and reward count, and assigns the buy button an
 * action when one is set.
 */
using UnityEngine;
namespace Shop{
	// リストの個別要素
	public class ExchangeListUnit : MonoBehaviour {
		// オブジェクト類

		[SerializeField]
		private ObjectIcon		_icon;				// アイコン
		[SerializeField]
		private TextUnit		_text_name;			// 名称
		[SerializeField]
		private TextUnit		_text_num;			// 個数
		[SerializeField]
		private TextUnit		_text_price;		// 価格
		[SerializeField]
		private ButtonAction	_button_buy;		// 購入ボタン

		//-----------------------------------------------------
		/*! @brief	情報を設定
		 *	@param	mananger		ショップマネージャ
		 *	@param	exchangeInfo	交換の情報
		 */
		public void Init( ShopManager mananger, ShopManager.ExchangeDataInfo exchangeInfo ){
			_text_name.SetText( exchangeInfo.Title,0,true);
			_text_num.SetText(exchangeInfo.RewardNum.ToString(),0,true);
			// The null check lets rows built without a buy button still initialise.
			if( _button_buy != null ){

				_button_buy.SetActionFunction(
							() => {
						});
			}
		}
	}
}
