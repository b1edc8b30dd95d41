namespace LeagueGame2 {
	/// <summary>
	/// ゲージに出す能力
	/// </summary>
	public enum STATUS_INDEX {
		NONE,
		DRIBBLE,
		TEC,
	}
}
