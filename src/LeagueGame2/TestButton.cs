/*
 * Attaches a button with its sound to the given object and exposes it, so a caller can set what
 * pressing does.
 */
using UnityEngine;

namespace LeagueGame2 {
	/// <summary>
	/// テスト用ボタン（押すたびに登録した関数を呼ぶ）
	/// </summary>
	public class TestButton {
		private ButtonAction _btn_action;

		public void Startup(LeagueGame2 a_league, GameObject a_obj) {
			_btn_action = LeagueUtil.CreateButtonAction(a_obj, "se_0001");
			_btn_action.SetDecisionState(ButtonAction.State.NONE);
		}

		public ButtonAction GetBtnAction() {
			return _btn_action;
		}
	}
}
