/*
 * Opens the league recording confirmation window through one manager object. The first call to
 * Open loads the manager prefab from Resources, instantiates it and initializes it. Every later
 * call reuses that object and only reopens the dialog. Init hides the dialog first, then either
 * takes the data path or shows it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Lobi録画確認ウィンドウの管理
/// </summary>
public class LobiLeagueRecManager : SingletonMonoBehaviour<LobiLeagueRecManager>
{
	[SerializeField]
	DialogLobiLeagueRecWindow   _confirm;			// 通知確認ウィンドウ

	/// <summary>
	/// Static, so it marks across the whole session whether the prefab has been instantiated yet.
	/// </summary>
	private static GameObject _objManager = null;

	#region static
	
	//外部インスタンスを作る、存在していればそのインスタンスに対して動作させる
	public static void Open(bool a_load = false)
	{
		if(_objManager == null)
		{
			_objManager = Instantiate(Resources.Load("Prefabs/League/LobiLeagueRecManager")) as GameObject;
			Instance.Init(a_load);
		}
		else
		{
			Instance.OpenConfirm();
		}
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

		// With a_load true the dialog stays closed after Init, because only the else branch opens
		// it.
		if(a_load)
		{
			// データ取得
			GetData();
		}
		else
		{
			OpenConfirm();
		}
	}
	
	public void GetData()
	{
	}
	
	public void OpenConfirm()
	{
		_confirm.Init();
		_confirm.On();
	}

	#endregion
}
