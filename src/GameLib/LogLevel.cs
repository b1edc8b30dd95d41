namespace GameLib {

	/// <summary>
	/// ログレベル（Common.Log2 に int で渡す）
	/// </summary>
	public enum LogLevel {
		DEBUG	= 0,
		INFO	= 1,
		WARN	= 2,
		ERROR	= 3,
	}
}
