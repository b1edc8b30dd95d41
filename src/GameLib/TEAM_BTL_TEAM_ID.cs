namespace GameLib {
	/// <summary>
	/// チーム対戦のチームID（値はマスターデータ・サーバーの team_id）.
	/// </summary>
	public enum TEAM_BTL_TEAM_ID {
	}
}
