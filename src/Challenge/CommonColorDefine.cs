namespace Challenge
{
	/// <summary>
	/// ログの色
	/// </summary>
	public static class CommonColorDefine
	{
		/// <summary>
		/// Passed to Common.Log2 as an int, so BLUE is 0.
		/// </summary>
		public enum eCOLOR_DEFINE
		{
			BLUE,
		}
	}
}
