/*
 * Uses the same lookup as SingletonMonoBehaviour, but through FindOrCreate(true), so a prefab copy
 * it creates survives scene loads. It keeps its own cache, separate from that class's cache.
 */
using UnityEngine;

/// <summary>
/// シングルトン (シーンをまたいで残るコンポーネント用)
/// シーンに無ければクラス名のプレハブから作り、シーン遷移で破棄しない
/// </summary>
public class SingletonMonoBehaviour2<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	public static T Instance
	{
		get {
			if (_instance == null) {
				_instance = SingletonMonoBehaviour<T>.FindOrCreate(true);
			}
			return _instance;
		}
	}

	public static T instance { get { return Instance; } }

	public static T GetInstance()
	{
		return Instance;
	}
}
