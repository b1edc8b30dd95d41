/*
 * Keeps the last result dictionary in a static field and reads the post-match scenario id from it.
 */
using System.Collections.Generic;

namespace League {
	/// <summary>
	/// 試合結果の受信データ（結果画面が読む）
	/// </summary>
	public static class StdLeagueResult {
		private static Dictionary<string, object> _result_data;

		/// <summary>
		/// exe_result_league_game.php の応答を記憶する
		/// </summary>
		public static void SetLeagueResultDBData(Dictionary<string, object> a_result_data) {
			_result_data = a_result_data;
		}

		/// <summary>
		/// 試合の後に流すシナリオ（なければnull）
		/// </summary>
		public static string GetLeagueEndAdvId() {
			// Returns null before any data is set or when the key is missing; otherwise the
			// value's string form.
			return _result_data != null && _result_data.ContainsKey("end_adv_id") ? _result_data["end_adv_id"].ToString() : null;
		}
	}
}
