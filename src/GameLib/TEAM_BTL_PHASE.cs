namespace GameLib {
	/// <summary>
	/// チーム対戦の開催段階.
	/// </summary>
	public enum TEAM_BTL_PHASE {
		NONE,		// 開催していない
		ENTRY,		// チーム選択（参加受付）中
		BTL,		// 対戦中
	}
}
