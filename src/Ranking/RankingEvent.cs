namespace Ranking {
	/// <summary>
	/// イベントランキング（ranking_event）へ渡す値
	/// </summary>
	public static class RankingEvent {
		public static int _get_init_event_id = -1;	// 最初に見せるイベントID
	}
}
