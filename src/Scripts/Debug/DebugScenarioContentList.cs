using UnityEngine;

/// <summary>
/// Holds no state; all its Unity callbacks are empty.
/// </summary>
public class DebugScenarioContentList : MonoBehaviour {

	/// <summary>
	/// 起動時呼び出し
	/// </summary>
	private void Awake()
	{
	}

	/// <summary>
	/// 最初のUpdate直前の呼び出し
	/// </summary>
	private void Start()
	{
	}

	/// <summary>
	/// 毎フレーム処理
	/// </summary>
	private void Update()
	{
	}
}
