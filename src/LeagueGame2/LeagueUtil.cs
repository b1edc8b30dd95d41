using GameLib;

namespace LeagueGame2 {
	/// <summary>
	/// リーグ戦の便利関数
	/// </summary>
	public static class LeagueUtil {
		/// <summary>
		/// リーグ戦マンID（"種類:リーグID:ディビジョンID:状態"、League2Util.PauseLeagueManIdで分解する）
		/// </summary>
		public static string CreateLeagueManId(LEAGUE_TYPE a_league_type, int a_league_id, int a_division_id, int a_status_flg) {
			return string.Format("{0}:{1}:{2}:{3}", (int)a_league_type, a_league_id, a_division_id, a_status_flg);
		}
	}
}
