/*
 * Debug scene that previews one SSP animation. InitScene starts loading the asset bundle under the
 * key "ssp_test", and IsStartSceneOK holds the scene until that load has ended. StartScene sets up
 * the scroll. When _path is set, it also loads the object at "ssp/" plus the bundle name plus "/"
 * plus _path, plays animation _play_no with count _play_num, and attaches the object to the
 * window.
 */
using UnityEngine;
using GameLib;

public class DebugSspManager : CommonManager
{
	[SerializeField]
	ScrollControl _scroll;

	[SerializeField]
	GameObject _obj_window;		//生成対象のウィンドウ

	[SerializeField]
	int _play_no;
	[SerializeField]
	int _play_num;
	
	[SerializeField]
	string _path = string.Empty;
	[SerializeField]
	[Tooltip("_is_old_type=trueの時の使用するデータ名(.datはいらない)")]
	string _asset_bundle_name = "ssp_amz1406_request_anim01";

	SSPUnit	_ssp = new SSPUnit();

	/// <summary>
	/// 起動時呼び出し
	/// </summary>
	void Awake()
	{
		base.Awake();
	}

	/// <summary>
	/// シーン開始時の呼び出し
	/// </summary>
	public override void  InitScene()
	{
		GameAssetMgr gm = Singleton<GameAssetMgr>.GetInstance();
		gm.StartLoadAsset( (MonoBehaviour)this , "ssp/" + _asset_bundle_name , "ssp_test" , false , 0 );
	}
	
	/// <summary>
	/// シーン開始してよいかどうかの呼び出し
	/// </summary>
	/// <returns>シーン遷移して良いならtrue</returns>
	public override bool IsStartSceneOK()
	{
		GameAssetMgr gm = Singleton<GameAssetMgr>.GetInstance();
		return gm.IsEndLoadAsset( "ssp_test" );
	}

	/// <summary>
	/// シーン開始時の呼び出し
	/// </summary>
	public override void StartScene()
	{
		_scroll.Init(0, true);
		_scroll.ScrollIn(0);

		// With an empty path no animation is loaded, and only the scroll is set up.
		if( _path != string.Empty )
		{
			GameAssetMgr gm = Singleton<GameAssetMgr>.GetInstance();
			Object obj0 = gm.Load<Object>( "ssp/" + _asset_bundle_name + "/" + _path );
			_ssp.LoadFile_fromResourceObj( obj0 , false );
			// The position is zeroed before the object is reparented below, so it keeps the world
			// origin rather than the window's local origin.
			_ssp._obj.transform.position = Vector3.zero;
			_ssp.SetSortingLayer( "middle" , 10 );
			_ssp.AnimationPlay( _play_no , _play_num );

			//layerを指定しないとカウンタが見えず
			_ssp._obj.layer = _obj_window.layer;
			
			//親を設定しないとスクロールとかで位置がずれる
			_ssp._obj.transform.parent = _obj_window.transform;
		}
	}
	
	/// <summary>
	/// 毎フレーム処理
	/// </summary>
	void Update()
	{
		base.Update();
	}
}
