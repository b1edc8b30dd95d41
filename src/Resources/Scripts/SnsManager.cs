/*
 * Singleton entry point for the invite dialog. The first Open instantiates the dialog prefab from
 * Resources and runs Init; later calls only reopen the window. The static _objManager records
 * whether the prefab already exists. Init turns the window off first; with a_load false it
 * activates this object and opens the window, and OpenConfirm fills the window's texts before
 * showing it.
 */
using UnityEngine;
using UnityEngine.UI;

using GameLib;

public class SnsManager : SingletonMonoBehaviour< SnsManager >
{
	/// <summary>
	/// 確認
	/// </summary>
	[SerializeField]
	SnsDetailWindow				_confirmSnsDetail;

	static GameObject _objManager = null;

	/// <summary>
	/// シーン上にこのアタッチメントをつけたGameObjectを配置しOpen()する。
	/// </summary>
	public static void Open( MonoBehaviour a_mono_behaviour, bool a_load = false )
	{
		// The prefab is instantiated once per process, since _objManager is static and never
		// cleared here.
		if( _objManager == null ){
			
			_objManager = GameObject.Instantiate(Resources.Load( "Prefabs/Sns/dialog_friend_invite" )) as GameObject;

			Instance.Init( a_mono_behaviour, a_load );

		}else{

			Instance.OpenConfirm( a_mono_behaviour );

		}
	}

	/// <summary>
	/// 初期化する（破棄するときは後片付けもする）
	/// </summary>
	public void Init( MonoBehaviour a_mono_behaviour, bool a_load = false ){

		_confirmSnsDetail.Off();

		if( a_load ){

			GetData();

		}else{

			this.gameObject.SetActive( true );
			OpenConfirm( a_mono_behaviour );
			
		}

	}

	public void GetData(){

	}

	/// <summary>
	/// 確認ウィンドウオープン
	/// </summary>
	public	void OpenConfirm( MonoBehaviour a_mono_behaviour ){
	
		// Init runs before On so the window's texts and buttons are set before it becomes visible.
		_confirmSnsDetail.Init( a_mono_behaviour );
		
		_confirmSnsDetail.On();
		
	}
}
