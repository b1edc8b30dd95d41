namespace Challenge
{
	/// <summary>
	/// スクロールの上に置くボタン（タブ）
	/// </summary>
	public class ScrollControlButton : ButtonAction
	{
	}
}
