namespace StdItem
{
	/// <summary>
	/// アイテムID
	/// </summary>
	public enum ID
	{
		HEART = 1,	// ハート（クリスタル）
	}
}
