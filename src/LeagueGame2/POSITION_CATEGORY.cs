namespace LeagueGame2 {
	/// <summary>
	/// ポジションの分類
	/// </summary>
	public enum POSITION_CATEGORY {
		NONE,
		GK,
		DF,
		MF,
		FW,
	}
}
