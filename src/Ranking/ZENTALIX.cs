namespace Ranking
{
	/// <summary>
	/// ランキング画面の表示の設定
	/// </summary>
	public static class ZENTALIX
	{
		/// <summary>
		/// スクロールの最初の表示位置（枠の番号）
		/// </summary>
		public static class SafeBorderID
		{
			public const int None = 0;
		}
	}
}
