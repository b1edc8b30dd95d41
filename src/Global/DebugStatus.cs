using UnityEngine;

/// <summary>
/// デバッグ用の状態表示（ログに出す）
/// </summary>
public static class DebugStatus
{
	/// <summary>
	/// 1行目の状態
	/// </summary>
	public static void SetDebugString(string a_str)
	{
		Debug.Log("DebugStatus: " + a_str);
	}

	/// <summary>
	/// 2行目の状態
	/// </summary>
	public static void SetDebugString2(string a_str)
	{
		Debug.Log("DebugStatus2: " + a_str);
	}
}
