using UnityEngine;

/// <summary>
/// シングルトン (シーンに置かないクラス用)
/// </summary>
public class Singleton<T> : Object where T : class, new()
{
	protected static T _instance;

	/// <summary>
	/// 唯一のインスタンスを取得 (無ければ作る)
	/// </summary>
	public static T GetInstance()
	{
		if (_instance == null) {
			_instance = new T();
		}
		return _instance;
	}
}
