/*
 * Test scene that plays an SSP prefab on demand. InitScene loads the prefab into an SSPUnit under
 * this object, wires the button to toggle play and stop, and starts the installer. IsStartSceneOK
 * stays false until both the install and the after-install process have finished.
 */
using UnityEngine;
using System.Collections;
using GameLib;

/// <summary>
/// ローダー管理
/// </summary>
public class SspTestManager : CommonManager
{
	/// <summary>
	/// 読み込むSSPプレハブ
	/// </summary>
	[SerializeField] [Header("読み込むSSPプレハブ")] GameObject _ssp_obj;

	/// <summary>
	/// 再生番号
	/// </summary>
	[SerializeField] [Header("再生番号")] int _play_no;

	/// <summary>
	/// 再生回数(-1でループ)
	/// </summary>
	[SerializeField] [Header("再生回数(-1でループ)")] int _play_count = 1;

	[SerializeField] [Header("================")] ButtonAction _button;

	SSPUnit _ssp;
	
	bool _install_end = false;
	
	public override void InitScene()
	{
		// 登録
		_ssp = new SSPUnit();
		_ssp.LoadFile_fromResourceObj( _ssp_obj ,  false  );		//ゲームオブジェクトから取る場合
		_ssp._obj.transform.parent = gameObject.transform;
		_ssp._obj.transform.localPosition = Vector3.zero;
		_ssp.SetSortingLayer( "front" , 0 );
		_ssp.SetLayer( gameObject );

		//押したら再生
		_button.SetDecisionState( ButtonAction.State.NONE );//アクション開始時の画像変更無し
		_button.SetActionFunction( delegate() {
			// A press during playback stops it; otherwise it plays _play_no with count
			// _play_count.
			if( _ssp.AnimationCheckPlay() )
			{
				_ssp.AnimationStop();
			}
			else
			{
				_ssp.AnimationPlay( _play_no , _play_count );
			}
		} );
		
		StartCoroutine( InstallCoroutine() );
	}

	public override bool IsStartSceneOK()
	{
		if( !_install_end )
		{
			return false;
		}
		return true;
	}
	
	public override void StartScene()
	{
	}

	
	private IEnumerator InstallCoroutine()
	{
		var install = SingletonMonoBehaviour2<InstallMgr>.GetInstance();
		
		install.StartInstall();
		//数フレ待機させないと始まってない
		yield return 0;
		// The first check comes one yielded frame after StartInstall, because the install is not
		// seen as started on the same frame.
		while( !install.IsEndInstall() )
		{
			yield return 0;
		}
		
		var game_mgr = GameMgr.GetInstance();
		
		game_mgr.exeAfterInstallProcess();
		while( !game_mgr.isEndAfterInstall() )
		{
			yield return 0;
		}
		
		// This is set last, so the scene can start only after both waits have ended.
		_install_end = true;
	}
}
