/*
 * Toggles the match between normal and high speed when its button is pressed, and shows the
 * current mode as text.
 */
using UnityEngine;

namespace LeagueGame2 {
	/// <summary>
	///  UnityEngine.MonoBehaviour:試合の速さの切り替えボタン（通常・高速）
	/// </summary>
	public class GameSpeed : MonoBehaviour {
		public void Startup(LeagueGame2 a_league, bool a_is_hi_speed) {
			ButtonAction button = LeagueUtil.CreateButtonAction(gameObject, "se_0003");
			button.SetDecisionState(ButtonAction.State.NONE);
			button.SetActionFunction(delegate() {
				// The mode is read before the change to pick the other rate, and read again
				// afterwards for the label.
				a_league.SetGameSpeedRate(a_league.IsHiSpeedMode() ? Def.GAME_SPEED : Def.GAME_SPEED_HI);
				UpdateDisp(a_league.IsHiSpeedMode());
			});
			UpdateDisp(a_is_hi_speed);
		}

		/// <summary>
		/// 今の速さを表示
		/// </summary>
		private void UpdateDisp(bool a_is_hi_speed) {
			Common.SetFindTextVal(gameObject, "text", a_is_hi_speed ? "高速" : "通常");
		}
	}
}
