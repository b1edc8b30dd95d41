namespace GameData
{
	/// <summary>
	/// バナー画像に付けるボタン
	/// </summary>
	public class ButtonActionParent : ButtonAction
	{
	}
}
