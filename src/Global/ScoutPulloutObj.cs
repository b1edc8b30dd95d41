/*
 * Shows one SpriteStudio animation that follows this component's GameObject. LoadSSP queues the
 * asset under the caller's load key, and Init runs once that asset is loaded to build the unit
 * hidden and shrunk. SetActive shows it and plays a sound. Each frame, Update moves it to this
 * object's position and hides it when ScoutCharaPullOut reports this object as out of display.
 */
using UnityEngine;

public class ScoutPullOutObj : MonoBehaviour
{
	private const string _SE_NAME = "se_0090";
	
	private	const string SSP_URL = "scout_pyon";
	private	SSPUnit				_ssp;
	private	Library_SpriteStudio.FunctionCallBackPlayEnd _end_func;
	
	// ロード
	public static void LoadSSP( MonoBehaviour mono, string ASSET_LOAD_KEY )
	{
		// アセットマネージャーからローディングを予約する
		GameLib.GameAssetMgr asset_mgr = Singleton<GameLib.GameAssetMgr>.GetInstance();
		asset_mgr.StartLoadAsset_Ssp( mono, SSP_URL, ASSET_LOAD_KEY);
	}
	
	public void Init( int layer )
	{
		_ssp = new SSPUnit();
		
		GameLib.GameAssetMgr asset_mgr = Singleton<GameLib.GameAssetMgr>.GetInstance();
		GameObject obj		= asset_mgr.Load2_ssp<GameObject>( SSP_URL, SSP_URL );
		_ssp.LoadFile_fromResourceObj( obj );
		
		_ssp._obj.transform.position = Vector3.zero;
		_ssp.AnimationPlay( 0, 1, -1, 0.0f );
		_ssp._obj.layer = layer;
		_ssp._obj.SetActive(false);
		_ssp._obj_ssp.transform.localScale = new Vector3( 0.01f, 0.01f, 0.01f );
	}
	
	void Update()
	{
		// Update can run before Init has built the unit, so it does nothing until then.
		if(_ssp==null||_ssp._obj==null){return;}
		// 位置を合わせる
		_ssp._obj.transform.position = transform.position;
		
		if( SingletonMonoBehaviour<ScoutCharaPullOut>.Instance.isOutDisp( gameObject ) ) {
			_ssp._obj.SetActive(false);
		}
		
	}
	
	// 脱出をさせる
	public void SetActive(bool active = true)
	{
		_ssp._obj.SetActive(active);
		if( active ) {
			AudioManager.PlaySe(_SE_NAME, "pull_out");
		}
	}
	
	// 削除
	public void Delete()
	{
		_ssp.Delete();
	}
}
