/// <summary>
/// 画面ごとに作る GUIScaler（作成時にスケーリング情報をセットする）
/// </summary>
public class GuiScaler : GUIScaler
{
	/// <summary>
	/// The base Init receives the fixed size and orientation as soon as the object is built.
	/// </summary>
	public GuiScaler(int a_fix_width, int a_fix_height, bool a_is_portrait) {
		Init(a_fix_width, a_fix_height, a_is_portrait);
	}
}
