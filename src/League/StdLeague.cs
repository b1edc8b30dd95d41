namespace League {
	/// <summary>
	/// リーグ戦の共通処理
	/// </summary>
	public static class StdLeague {
		private static int _league_key_id;		// 試合のキー（exe_start_league*.php の league_key_id、結果と一緒に送り返す）

		/// <summary>
		/// 試合のキーを記憶する
		/// </summary>
		public static void SetLeagueKeyId(int a_league_key_id) {
			_league_key_id = a_league_key_id;
		}

		/// <summary>
		/// 試合のキー
		/// </summary>
		public static int GetLeagueKeyId() {
			return _league_key_id;
		}
	}
}
