namespace LeagueGame2 {
	/// <summary>
	/// デモのコマンドの種類
	/// </summary>
	public enum DEMO_CMD_TYPE {
		SE,
	}
}
