using UnityEngine;

namespace GameLib
{
	/// <summary>
	/// ナビゲーションのテキスト表示（吹き出し）
	/// </summary>
	public class Message : MonoBehaviour
	{
	}
}
