/*
 * Scene manager for the download screen, driven by a three-state machine in UpdateAfter. FIRST
 * waits for the installer's first step; if that step reports files to download, it shows the
 * progress gauge and the minigame and ends the loading panel. SECOND waits for the second step.
 * END waits for the after-install process, loads "caution" only when no files were downloaded, and
 * then stops further updates. DestoryScene ends the loading panel if it is still open and clears
 * DownloadingManager.Instance.
 */
using UnityEngine;
using GameLib;

public class DownLoadSceneManager : CommonManager {
		//進捗用のゲームオブジェクト
	[SerializeField] private GameObject _progrress_object;
	//カメラ動かすよ
	[SerializeField] private GameObject _camera;
	//インストールしてる雰囲気出すために
	[SerializeField] private GameObject _disp_obj;
	
	//ダウンロードが始まったかのフラグ
	private bool _start_flg;
	
	/// <summary>
	/// True once this scene has ended the loading panel, so DestoryScene doesn't end it a second
	/// time.
	/// </summary>
	private bool _isEndLoadingPanel;
	
	//シーンが始まったときにばら撒いた処理の後始末処理が終わったらtrue
	private bool _isProcessEnd;
	
	//データチェック
	DOWNLOAD_STATE _state;
	
	enum DOWNLOAD_STATE
	{
		FIRST,
		SECOND,
		END,
	}

	public override void InitScene()
	{
		_disp_obj.SetActive( false );
		
		var game_mgr = GameMgr.GetInstance();
		                                       
		game_mgr.StartLoadingPanel();
		
		_isEndLoadingPanel = false;
		
		//ここでユーザーデータも破壊されてたら直す
		UserData.SetUserData();
	}
	public override void StartScene()
	{
		SetupBG();
	}


	public override void Preparation()
	{
	}
	
	/// <summary>
	/// 各ファイルの実際ダウンロード
	/// </summary>
	void StartInstall()
	{
		// Guards against a second call, which would initialise the gauge again.
		if( _start_flg )
		{
			return;
		}
		_start_flg = true;
		
		_progrress_object.SetActive(true);
		Progress progress = _progrress_object.GetComponent<Progress>();
		progress.Initialize( Progress.eType.GAUGE );
		
		// From here the camera renders only the Interface layer.
		_camera.GetComponent<Camera>().cullingMask=1<<LayerMask.NameToLayer("Interface");
		
		_disp_obj.SetActive( true );
		var _dl_inst = _disp_obj.GetComponentInChildren<Downloading.DownloadingManager>();
		_dl_inst.setState( 1 );
		
	}
	
	/// <summary>
	/// 外部更新がない場合awakeが呼ばれないので
	/// updateで常時データ確認処理
	/// </summary>
	public override void UpdateAfter()
	{
		if( _isProcessEnd )
		{
			return;
		}
		
		// _state starts at FIRST, the enum's zero value, and only moves forward.
		switch( _state )
		{
		case DOWNLOAD_STATE.FIRST:
			{
				if( SingletonMonoBehaviour2<InstallMgr>.GetInstance().IsInstallFirstStepEnd )
				{
					if( SingletonMonoBehaviour2<InstallMgr>.GetInstance().GetDownloadFileNum != 0 )
					{
						StartInstall();
						GameMgr.GetInstance().EndLoadingPanel();
						_isEndLoadingPanel = true;	
					}
					_state = DOWNLOAD_STATE.SECOND;
				}
			}
			break;
		case DOWNLOAD_STATE.SECOND:
			{
				if( SingletonMonoBehaviour2<InstallMgr>.GetInstance().IsInstallSecondStepEnd )
				{
					_state = DOWNLOAD_STATE.END;

				}				
			}
			break;
		case DOWNLOAD_STATE.END:
			AfterInstall();
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// 更新前に必要な処理を実行する
	/// </summary>
	private void StartAfterInstallProcess()
	{
		//インストールルーチンからも呼ばれる可能性があるので
		//どちらで呼んでも問題ないように
		GameMgr.GetInstance().exeAfterInstallProcess();
	}
	
	private void AfterInstall()
	{
		if( GameMgr.GetInstance().isEndAfterInstall() )
		{
			//ダウンロード数が0ならシーン移動
			if( SingletonMonoBehaviour2<InstallMgr>.GetInstance().GetDownloadFileNum == 0 )
			{
				SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel( "caution", 0.2f , -0.2f);
			}
			_isProcessEnd = true;
		}
	}

	public override void DestoryScene()
	{
		if( !_isEndLoadingPanel )
		{
			var game_mgr = GameMgr.GetInstance();
			game_mgr.EndLoadingPanel();
		}
		base.DestoryScene();

		// Cleared so that no later code reaches this scene's manager through the static Instance.
		Downloading.DownloadingManager.Instance = null;
	}
}
