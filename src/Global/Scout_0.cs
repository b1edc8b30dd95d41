/*
 * Plays the opening scout animation and pauses it for a hit effect on flagged characters. Init
 * loads the main unit and two effect units (left and right), wires their end and user-data
 * callbacks, finds the twelve character nodes and the black backdrop, and applies face and body
 * textures. While the animation runs, Update plays alternating sounds at fixed frames, each at
 * most once. A user-data event naming a hit character pauses the main animation, shows only that
 * character and plays one effect, and the effect's end resumes it. The main animation's end goes
 * to the caller's callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class Scout_0 : MonoBehaviour
{
	private const string			SSP_URL						= "_scout";
	private const string			SSP_URL2					= "_scout";
	private	int						_layer;
	private	Library_SpriteStudio.FunctionCallBackPlayEnd _end_func;
	private	SSPUnit					_ssp					= new	SSPUnit();
	private	SSPUnit					_atu_ssp_L				= new	SSPUnit();
	private	SSPUnit					_atu_ssp_R				= new	SSPUnit();			// あたり演出用
	private	GameObject 				_blackBack;
	
	public	const int				SD_CHARA_NUM				= 12;
	private	const int				SD_MURE_TEMAE_NUM			= 1;
	private	const int				SD_MURE_OKU_NUM				= 3;
	private	const int				SD_MURE_TEMAE_OBJ_NUM		= 1;	// 奥、手前で出力をかえる
	private	const int				SD_MURE_OKU_OBJ_NUM			= 6;	// 奥、手前で出力をかえる
	
	/// <summary>
	/// While true, further user-data events are ignored, so only one hit effect runs at a time;
	/// EndAtuSSPCallback clears it.
	/// </summary>
	private	bool					_isFocus					= false;	// フォーカス中かどうか
	// 三女
	private	List<bool>				_call_se_flg				= new	List<bool>();	// すぎるとエラーになるため、フレームが飛んでも鳴らさない処理
	private	List<int> 				_call_se_frame				= new	List<int>();
	
	private	List<GameObject>		_focusChara					= new List<GameObject>();

	public static void LoadSSP( MonoBehaviour mono, string ASSET_LOAD_KEY )
	{
	}
	
	public void Init( int layer, Library_SpriteStudio.FunctionCallBackPlayEnd end_func  )
	{
		_end_func	= end_func;
		
		// 落ちた床のSSP生成 先に生成しないと、表に表示されてしまう
		GameObject	atu_ssp_obj_L	= Singleton<GameLib.GameAssetMgr>.GetInstance().Load2_scout_ssp< GameObject >( "_scout", "scout_gekiatu_roop2" );
		// Both effect units share EndAtuSSPCallback and SSPUserDataCallback, and stay hidden until
		// a hit is chosen.
		_atu_ssp_L.LoadFile_fromResourceObj(atu_ssp_obj_L);
		
		_atu_ssp_L._obj.transform.position = Vector3.zero;
		_atu_ssp_L._ssspr.FunctionPlayEnd = new Library_SpriteStudio.FunctionCallBackPlayEnd( EndAtuSSPCallback );
		
		// layerをexeScoutにあわせる
		_atu_ssp_L._obj.layer = layer;
		_atu_ssp_L._obj_ssp.transform.localScale = new Vector3( 0.01f, 0.01f, 0.01f );
		_atu_ssp_L.UserDataCallback = new SSPUnit.AnimationUserDataCallback(SSPUserDataCallback);
		
		_atu_ssp_L.SetActive( false );
		_atu_ssp_L.SetTextureAll( Singleton<ScoutProductionSaveData>.GetInstance()._ssp_texture );
		
		
		GameObject	atu_ssp_obj_R	= Singleton<GameLib.GameAssetMgr>.GetInstance().Load2_scout_ssp< GameObject >( "_scout", "scout_gekiatu_roop2-2" );
		_atu_ssp_R.LoadFile_fromResourceObj(atu_ssp_obj_R);
		
		_atu_ssp_R._obj.transform.position = Vector3.zero;
		_atu_ssp_R._ssspr.FunctionPlayEnd = new Library_SpriteStudio.FunctionCallBackPlayEnd( EndAtuSSPCallback );
		
		// layerをexeScoutにあわせる
		_atu_ssp_R._obj.layer = layer;
		_atu_ssp_R._obj_ssp.transform.localScale = new Vector3( 0.01f, 0.01f, 0.01f );
		_atu_ssp_R.UserDataCallback = new SSPUnit.AnimationUserDataCallback(SSPUserDataCallback);
		
		_atu_ssp_R.SetActive( false );
		_atu_ssp_R.SetTextureAll( Singleton<ScoutProductionSaveData>.GetInstance()._ssp_texture );
		
		// スカウトSSPを生成
		GameObject obj = Singleton<GameLib.GameAssetMgr>.GetInstance().Load2_scout_ssp< GameObject >( "_scout", "scout_0" );
		_ssp.LoadFile_fromResourceObj(obj);
		_ssp._obj.transform.position = Vector3.zero;
		_ssp._ssspr.FunctionPlayEnd = new Library_SpriteStudio.FunctionCallBackPlayEnd( EndCallback );
		
		// layerをexeScoutにあわせる
		_ssp._obj.layer = layer;
		_ssp._obj_ssp.transform.localScale = new Vector3( 0.01f, 0.01f, 0.01f );
		_ssp.UserDataCallback = new SSPUnit.AnimationUserDataCallback(SSPUserDataCallback);
		
		_ssp.SetTextureAll( Singleton<ScoutProductionSaveData>.GetInstance()._ssp_texture );
		
		// SS内で用いるSSオブジェクトをFind
		FindSD();
		SetSDTexture();
		
		// Playback starts only after FindSD has filled _focusChara and _blackBack, which user-data
		// events index.
		_ssp.AnimationPlay( 0, 1, -1, 0.0f  );
		// Frames that trigger a fall sound; order matters because even positions play one sound
		// and odd positions the other.
		_call_se_frame.Add( 4 );
		_call_se_frame.Add( 8 );
		_call_se_frame.Add( 13 );
		_call_se_frame.Add( 20 );
		_call_se_frame.Add( 27 );
		_call_se_frame.Add( 32 );
		_call_se_frame.Add( 38 );
		_call_se_frame.Add( 43 );
		_call_se_frame.Add( 47 );
		_call_se_frame.Add( 51 );
		_call_se_frame.Add( 55 );
		_call_se_frame.Add( 59 );
		
		for( int index = 0;index < _call_se_frame.Count;index++ ) {
			_call_se_flg.Add( true );
		}
	}
	
	void Update()
	{
		// 時間でないと、SS側でスキップされた瞬間にSEが流れるので、排除して
		for( int index = 0;index < _call_se_frame.Count;index++ ) {
			// Only the exact current frame matches. Example: entry 0 (frame 4) plays se_0090,
			// entry 1 (frame 8) plays se_0091, alternating up to frame 59.
			if( _ssp._ssspr.FrameNoNow == _call_se_frame[index] && _call_se_flg[index] == true) {
				// 三女くん
				if( index % 2 == 0 ) {
					AudioManager.PlaySe("se_0090", "fall");
				}else {
					AudioManager.PlaySe("se_0091", "fall");
				}
				_call_se_flg[index] = false;
			}
		}
	}
	
	// コールバック
	bool EndCallback(GameObject obj)
	{
		// Mainに終了を伝える
		_end_func.Invoke(obj);
		return true;
	}
	
	// 削除
	public void Delete()
	{
		_atu_ssp_L.Delete();
		_atu_ssp_R.Delete();
		_ssp.Delete();
	}

	/// <summary>
	/// Receives user-data events from all three units. The last two characters of the first comma
	/// field are a one-based character number, and the second field picks the side. Example:
	/// "xx05,L" gives index 4, and if GetIsAtari(4) is true, only character 4 is shown and the left
	/// effect plays.
	/// </summary>
	private void SSPUserDataCallback( string str )
	{
		if( _isFocus==true ) {return;}
		string[]	datas			= str.Split(',');
		string		userdata_str	= datas[0].Substring( datas[0].Length-2, 2 );
		int			work_int		= int.Parse( userdata_str )-1;
		
		if( Singleton<ScoutProductionSaveData>.GetInstance().GetIsAtari( work_int )==true ) {
			// The main animation stays paused until EndAtuSSPCallback resumes it.
			_ssp.AnimationPause( true );
			_blackBack.SetActive(true);
			for( int index = 0;index < SD_CHARA_NUM;index++ ) {
				_focusChara[index].SetActive( false );
			}
			_focusChara[work_int].SetActive( true );
			
			// 左右のどちらか
			if( datas[1] == "L" ) {
				_atu_ssp_L._obj.SetActive( true );
				_atu_ssp_L.AnimationPlay( 0, 1, -1, 0.0f );
			}else {
				_atu_ssp_R._obj.SetActive( true );
				_atu_ssp_R.AnimationPlay( 0, 1, -1, 0.0f );
			}
			// あたり音
			AudioManager.PlaySe("se_0082", "atari_2");
			_isFocus = true;
		}
		
	}
	
	/// <summary>
	/// Runs when either effect finishes. It undoes what SSPUserDataCallback set, hides both effect
	/// units whichever played, and lets the next hit through.
	/// </summary>
	private	bool EndAtuSSPCallback( GameObject ObjectControl )
	{
		_ssp.AnimationPause( false );
		_blackBack.SetActive(false);
		_atu_ssp_L._obj.SetActive( false );
		_atu_ssp_R._obj.SetActive( false );
		_isFocus = false;
		return true;
	}
	
	// SS中で使うキャラを探します
	private	void	FindSD()
	{
		Common.Log2(_ssp._obj.name);	// アニメーションを定めて、
		
		// SS_CHARAが_focusCharaへ格納
		for( int index = 0;index < SD_CHARA_NUM;index++ ) {
			// Paths run chara01_1 through chara12_1, so _focusChara[i] is character i+1, matching
			// the zero-based index from user data.
			string		find_path = string.Format( "scout_0(Clone)/camera/shake/chara{0:D2}_1", index+1 );
			GameObject found_obj = Common.GetFindGameObj_formPath( _ssp._obj, find_path );
			// 非アクティブにしておく
			found_obj.SetActive(false);
			_focusChara.Add( found_obj );
		}
		
		// ブラックを探します
		string find_path2 = string.Format( "scout_0(Clone)/camera/shake/sc_black_1" );
		_blackBack = Common.GetFindGameObj_formPath( _ssp._obj, find_path2 );
		_blackBack.SetActive(false);
	}
	
	/// <summary>
	/// Gives each of the twelve slots one face and two body textures. srand holds 0..11 in order,
	/// so slot i uses save-data entry i. Example: index 0 sets player_01_00, player_uf_01_00 and
	/// player_uf_01_01 from entry 0.
	/// </summary>
	private	void	SetSDTexture()
	{
		List<int> srand = new List<int>();
		for( int index = 0;index < SD_CHARA_NUM;index++ ) {
			srand.Add( index );
		}
		
		// 上が三女なので
		for( int index = 0;index < SD_CHARA_NUM;index++ ) {
			int value = srand[index];
			
			string path = string.Format( "player_{0:D2}_00", index+1 );
			_ssp.SetTexture( path, Singleton<ScoutProductionSaveData>.GetInstance()._tex_fase[value] );
			
			for( int a = 0;a < 2;a++ ) {
				string path2 = string.Format( "player_uf_{0:D2}_{1:D2}", index+1, a );
				_ssp.SetTexture( path2, Singleton<ScoutProductionSaveData>.GetInstance().GetBodyTexture(value,a) );
			}
		}
	}
	
	/// <summary>
	/// When activating, turning the object off first makes activation take effect even when it is
	/// already active.
	/// </summary>
	public	void	SetActive( bool active = true )
	{
		if( active ) {
			// 起動しなおすバグがあるので無理
			// とりあえず以下
			_ssp._obj.SetActive(false);
			_ssp._obj.SetActive(true);
		}else {
			_ssp._obj.SetActive( false );
		}
	}
}
