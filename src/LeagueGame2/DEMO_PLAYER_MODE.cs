namespace LeagueGame2 {
	/// <summary>
	/// デモプレイヤーのモード
	/// </summary>
	public enum DEMO_PLAYER_MODE {
		NONE,
		DEMO_PLAYER,
		FATE_PLAYER,
	}
}
