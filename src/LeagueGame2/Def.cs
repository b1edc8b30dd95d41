namespace LeagueGame2 {
	/// <summary>
	/// 試合の定義（デバッグ画面から切り替える設定）
	/// </summary>
	public static class Def {
		/// <summary>
		/// 1P（自チーム）のユニフォームのメモリ最大チェックを行う
		/// </summary>
		public static bool ENABLE_UNIFORM_MEM_PLAYER_CHECK = false;
		/// <summary>
		/// 2P（相手チーム）のユニフォームのメモリ最大チェックを行う
		/// </summary>
		public static bool ENABLE_UNIFORM_MEM_ENEMY_CHECK = false;
	}
}
