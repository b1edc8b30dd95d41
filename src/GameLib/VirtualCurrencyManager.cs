namespace GameLib
{
	/// <summary>
	/// 仮想通貨の管理
	/// 通貨データはGameMgr.SetVitrualCurrancyDataが持つ
	/// </summary>
	public static class VirtualCurrencyManager
	{
		/// <summary>通貨データが更新された (表示側で見て下ろす)</summary>
		public static bool update;
	}
}
