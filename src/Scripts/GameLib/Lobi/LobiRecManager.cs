/*
 * Opens the recording confirmation window through one manager object. The first Open loads and
 * instantiates the manager prefab and initializes it. Later calls reuse that object and reopen the
 * dialog, passing the value last stored through the write-only update property.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Lobi録画確認ウィンドウの管理
/// </summary>
public class LobiRecManager : SingletonMonoBehaviour<LobiRecManager>
{
	[SerializeField]
	DialogLobiRecWindow   _confirm;			// 通知確認ウィンドウ

	private static GameObject _objManager = null;
	/// <summary>
	/// Defaults to false until the update setter is called; read only when Open reopens an existing
	/// instance.
	/// </summary>
	private static bool _update;

	#region static
	
	//外部インスタンスを作る、存在していればそのインスタンスに対して動作させる
	public static void Open(bool a_load = false)
	{
		if(_objManager == null)
		{
			_objManager = Instantiate(Resources.Load("Prefabs/Other/LobiRecManager")) as GameObject;
			Instance.Init(a_load);
		}
		else
		{
			Instance.OpenConfirm(_update);
		}
	}

	public static bool update
	{
		set{_update = value;}
	}

	#endregion


	#region public methods
	
	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(bool a_load)
	{
		// 閉じておく
		_confirm.Off();

		if(a_load)
		{
			// データ取得
			GetData();
		}
		else
		{
			// A first-time open always passes true, whatever value update holds.
			OpenConfirm(true);
		}
	}
	
	public void GetData()
	{
	}
	
	public void OpenConfirm(bool a_update = false)
	{
		_confirm.Init();
		_confirm.On();
	}

	#endregion
}
