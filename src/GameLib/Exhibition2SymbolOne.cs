/*
 * Shows one exhibition choice. Startup stores the window and master row, writes the id, wires the
 * button to hand the row to SetSelectExhibition, and calls UpdateParam. UpdateParam shows the
 * action cost and shows a shortage mark when the current motivation is below that cost.
 */
using UnityEngine;
using League2Select;

namespace GameLib {
	/// <summary>
	/// 交流戦の一覧のシンボル1つ（押すとその交流戦を選ぶ）
	/// </summary>
	public class Exhibition2SymbolOne : MonoBehaviour {
		private SubWnd_ExhibitionSelect _sub_wnd;
		private Exhibition2DataM _exhibition_data_m;

		public Exhibition2DataM GetExhibitionDataM() { return _exhibition_data_m; }

		public void Startup(Main_League2Select a_root, SubWnd_ExhibitionSelect a_sub_wnd, Exhibition2DataM a_exhibition_data_m) {
			_sub_wnd = a_sub_wnd;
			_exhibition_data_m = a_exhibition_data_m;
			Common.SetFindTextVal2(gameObject, "_dytext_exhibition_id", a_exhibition_data_m._exhibition_id.ToString());
			Common.GetFindGameObj_formPath(gameObject, "btn_select").GetComponent<ButtonAction>().SetActionFunction(() => { _sub_wnd.SetSelectExhibition(_exhibition_data_m); });
			UpdateParam();
		}

		/// <summary>
		/// 消費行動力と、足りるかの表示
		/// </summary>
		public void UpdateParam() {
			Common.SetFindTextVal2(gameObject, "_dytext_need_actionP", "行動力 " + _exhibition_data_m._use_act);
			// Equal values do not show the mark, e.g. 10 motivation against a cost of 10.
			Common.GetFindGameObj_formPath(gameObject, "_if_lack_actionP").SetActive(UserData.GetMotivationNow(false) < _exhibition_data_m._use_act);
		}
	}
}
