namespace LeagueGame2 {
	/// <summary>
	/// 試合画面（残りの部分）
	/// </summary>
	public partial class LeagueGame2 : CommonManager {
		/// <summary>
		/// 試合のシーン名
		/// </summary>
		public static string GetSceneName() {
			return "league_game";
		}
	}
}
