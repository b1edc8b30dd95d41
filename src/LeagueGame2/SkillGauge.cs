/*
 * Each frame writes the league's SP points for the 1P side (GetSPPoint(false)) into the sp_point
 * text; Startup must run before the first Update.
 */
using UnityEngine;

namespace LeagueGame2 {
	/// <summary>
	///  UnityEngine.MonoBehaviour:スペシャルゲージ（1Pの必殺技ポイント）
	/// </summary>
	public class SkillGauge : MonoBehaviour {
		private LeagueGame2 _league;

		public void Startup(LeagueGame2 a_league) {
			_league = a_league;
		}

		private void Update() {
			Common.SetFindTextVal(gameObject, "sp_point", _league.GetSPPoint(false).ToString());
		}
	}
}
