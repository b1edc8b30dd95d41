using UnityEngine;

/// <summary>
/// シングルトン (シーンに置くコンポーネント用)
/// シーンに無ければクラス名のプレハブから作る
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	public static T Instance
	{
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<T>();
			}
			if (_instance == null) {
				GameObject obj = Instantiate(Resources.Load(typeof(T).Name)) as GameObject;
				obj.name = typeof(T).Name;
				_instance = obj.GetComponent<T>();
			}
			return _instance;
		}
	}

	protected void Awake()
	{
		if (_instance == null) {
			_instance = this as T;
		}
	}
}
