/*
 * Gives each component type T one shared instance. Instance returns the cached one, otherwise one
 * found in the scene, otherwise a copy of the Resources prefab named after T. Awake caches the
 * first instance to wake, so a scene object becomes Instance before anyone asks for it.
 */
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
				_instance = FindOrCreate(false);
			}
			return _instance;
		}
	}

	/// <summary>
	/// シーンのコンポーネント、無ければクラス名のプレハブから作ったもの (a_keep_on_load:シーン遷移で破棄しない)
	/// </summary>
	internal static T FindOrCreate(bool a_keep_on_load)
	{
		T found = FindObjectOfType<T>();
		if (found != null) {
			return found;
		}
		GameObject obj = Instantiate(Resources.Load(typeof(T).Name)) as GameObject;
		obj.name = typeof(T).Name;
		if (a_keep_on_load) {
			DontDestroyOnLoad(obj);
		}
		return obj.GetComponent<T>();
	}

	protected void Awake()
	{
		if (_instance == null) {
			_instance = this as T;
		}
	}
}
