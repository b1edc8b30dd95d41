/*
 * Registers, in Start, a tap action that asks FadeManager to load _scene_name with the fade
 * arguments 0.2 and -0.2.
 */
using UnityEngine;

/// <summary>
/// 押すとシーンデータで設定したシーンへ移るボタン
/// </summary>
public class ButtonScene : ButtonAction
{
	[SerializeField] protected string _scene_name;	// 移り先のシーン名

	protected new void Start()
	{
		base.Start();
		SetActionFunction(() => {
			SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel(_scene_name, 0.2f, -0.2f);
		});
	}
}
