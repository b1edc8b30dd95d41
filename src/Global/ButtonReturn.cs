/// <summary>
/// 戻るボタン（遷移先のシーンが無ければ前のシーンへ戻る）
/// </summary>
public class ButtonReturn : TopMenuButtonReturn
{
	/// <summary>
	/// 戻り先のシーンを設定する
	/// </summary>
	public void SetReturnScene(string a_scene)
	{
		SetScene(a_scene);
	}
}
