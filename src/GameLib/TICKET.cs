namespace GameLib {
	/// <summary>
	/// 投票券の種類
	/// </summary>
	public enum TICKET {
		NORMAL = 1,
	}
}
