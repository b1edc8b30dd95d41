/*
 * Debug panel that replaces the local user data with another user's data fetched from the server.
 * OnGUI draws a label, a numeric input that starts at "1", and a "go" button. Input that is
 * non-empty and parses as an int starts ExeUserOverRide with that id. The coroutine posts
 * target_user_id to the debug user-data endpoint and polls each frame until its loader reports
 * every request complete. If the response has a "user_data" entry, it passes that to
 * UserData.SetUserData_fromMetaData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameLib;

public class DebugUserOverRide : DebugInputBase 
{
	//====================================================
	// デバッグ用 固定値
	//====================================================
	[SerializeField] protected DebugConstParam[] _constParam;
	
	/// <summary>
	/// ラベル
	/// </summary>
	[SerializeField] private string _labelText = string.Empty;
	/// <summary>
	/// ラベルの横幅
	/// </summary>
	[SerializeField] private int _labelLabelWidth = 250;
	/// <summary>
	/// 入力欄の横幅
	/// </summary>
	[SerializeField] private int _inputWidth = 200;
	
	//インプット値保存用
	private string _inputText = string.Empty;

	//====================================================
	// 通常メンバ変数
	//====================================================
	private HttpLoader _http_loader = new HttpLoader();

	//====================================================
	// (Unity制御)
	//====================================================
	void Start()
	{
		_inputText = "1";
	}
	
	void Update(){}
	
	//====================================================
	// 基本メソッド
	//====================================================
	
	//毎フレーム処理
	void OnGUI()
	{
		//------------------------------
		//テキスト部分
		//------------------------------
		int size = (int)(40 * SingletonMonoBehaviour<GUIScaler>.Instance.GetScaleRate());
		GUIStyle style = new GUIStyle();
		style.fontSize = size;
		style.normal.textColor = Color.white;
		
		// 最初のラベル
		{
			int setX = _x;
			int setY = _y;
			Rect labelRect = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect( setX , setY + 2 , _labelLabelWidth , 90 );
			
			GUI.Label(labelRect , _labelText , style);
		}
		
		//------------------------------
		//入力欄部分
		//------------------------------
		{
			Rect labelRect = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect( _x + 50 , _y + 50 , _inputWidth , 60 );
			style = GUI.skin.textField; //textFieldのstyleを取得
			style.fontSize = (int)(32 * SingletonMonoBehaviour<GUIScaler>.Instance.GetScaleRate());	//好きなサイズ
          	_inputText = GUI.TextField(labelRect, _inputText, 20, style);
		}

 		//------------------------------
		//ボタン部分
		//------------------------------
		int buttonX = _x + _labelLabelWidth;
		
		// ボタン
		{
			int buttonWidth = 120;
			Rect buttonRect = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect( buttonX + 30 , _y , buttonWidth , 120 );
			
			if( GUI.Button( buttonRect , "go") ) 
			{
				if( !string.IsNullOrEmpty( _inputText ) ) 
				{
					int num;
					// Text that doesn't parse, such as "12a", is dropped without a log message,
					// unlike empty text.
					if( int.TryParse( _inputText , out num ) )
					{
						// Each press starts its own coroutine with its own loader, so two quick
						// presses send two requests and whichever finishes later writes the user
						// data last.
						StartCoroutine( ExeUserOverRide(num ) );
					}		
				}
				else
				{
					Common.Log2( "need to input text!!!!" , 1 );
				}	
			}
		}
	}
	//====================================================
	// デバッグコルーチン
	//====================================================
	
	private IEnumerator ExeUserOverRide( int target_user_id )
	{
		// Waits one frame before the request is built.
		yield return null;
		
		HttpLoader _http_loader = new HttpLoader();
		_http_loader.Startup();
		
		//ユーザー情報取得
		Dictionary<string, System.Object> query = new Dictionary<string, System.Object>();
		query[ "target_user_id"] = target_user_id;
		_http_loader.AddRequest("debug_get_user_data", Common.GetWebServerURL( "web/test/debug_get_user_data.php" ) ,  query , HttpRequest2.SIMPLE_MODE.NONE , false );
		
		_http_loader.StartRequest();
		// Polls once per frame with no time limit, so the coroutine lives until the loader reports
		// completion.
		while( !_http_loader.IsCmpAll() )
		{
			yield return null;
		}
		var res_data = _http_loader.GetResponceData("debug_get_user_data");

		// Without a "user_data" key the local user data is left as it was.
		if( res_data.ContainsKey( "user_data" ) )
		{
			GameMgr game_mgr = GameMgr.GetInstance();

			UserData.SetUserData_fromMetaData(res_data["user_data"]);
		}
	}
}
