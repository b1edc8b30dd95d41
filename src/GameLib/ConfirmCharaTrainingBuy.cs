/*
 * Shows a list of chosen training menus with their summed price. Init only hides the dialog. Open
 * clears and refills the dialog's scroll list with one CharaTrainingMenuSaleUnit per menu and adds
 * each _buy_price to the total. It then rescales the bar, resets the scroll position to rate 0 and
 * shows the dialog.
 */
using System.Collections.Generic;
using UnityEngine;
using Chara;

namespace GameLib
{
	/// <summary>
	/// 特訓メニュー売却の確認ダイアログ（選んだメニューと売却額の合計）
	/// 売却の通信先が無いので、表示して閉じるだけ
	/// </summary>
	public class ConfirmCharaTrainingBuy : ConfirmBase
	{
		[SerializeField] private ScrollControlListCamera	_scroll_list_camera;
		[SerializeField] private TextUnit					_text_total_price;		// 売却額の合計

		/// <summary>
		/// 初期化
		/// </summary>
		public void Init(CharaTraining a_parent)
		{
			Off();
		}

		/// <summary>
		/// 売却するメニューを指定して開く
		/// </summary>
		public void Open(List<TrainingData.TrainingMenu> a_menu_list)
		{
			_scroll_list.RemoveObjectList();
			_scroll_list.SetNum(0);
			_scroll_list_camera.SetTarget(_scroll_list);

			int total_price = 0;
			foreach(TrainingData.TrainingMenu menu_data in a_menu_list)
			{
				GameObject load_prefab = Instantiate(Resources.Load("Prefabs/Chara/CharaTrainingMenuSaleUnit")) as GameObject;
				_scroll_list.SetObjectParam(ref load_prefab, _scroll_list.GetNum());
				load_prefab.GetComponent<CharaTrainingMenuSaleUnit>().Init(menu_data);
				_scroll_list.AddNum(load_prefab);

				// An empty list shows a total of 0, and prices 100 and 250 show 350.
				total_price += menu_data._buy_price;
			}

			ScrollControlListBar bar = _scroll_list.GetBar();
			if(bar != null)
			{
				bar.SetScale();
			}
			_scroll_list.SetPosY_fromRate(0, true, true);

			_text_total_price.SetText(total_price.ToString(), 0, true);

			On();
		}
	}
}
