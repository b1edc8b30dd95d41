using UnityEngine;

/// <summary>
/// スクロールリストの使い回しオブジェクト（表示中のデータ番号を持つ）
/// </summary>
public class ScrollControlListObject : MonoBehaviour
{
	/// <summary>表示中のデータ番号（-1で未設定）</summary>
	public int index { get; set; } = -1;
}
