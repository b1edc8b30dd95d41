/*
 * IMGUI debug row with a label and a "go" button that calls the server in two steps. A press first
 * sends a simple request to _url, with the current user id appended as a query and a timeout of
 * 200. When that request finishes, it posts an empty body to the same _url through HttpLoader and
 * logs the first response.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 投票ランキングを更新をサーバーにPOSTして実行する
/// </summary>
public class DebugVoteRankingUpdate : DebugInputBase 
{
	//===========================
	[SerializeField] private DebugConstParam[] _constParam;

	/// <summary>
	/// ラベル
	/// </summary>
	[SerializeField] private string _labelText = string.Empty;

	/// <summary>
	/// ラベルの横幅
	/// </summary>
	[SerializeField] private int _labelLabelWidth = 200;
	
	[SerializeField] private string _url = "web/test/user_del.php";
	//===========================

	//====================================================
	// (Unity制御)
	//====================================================
	void Start()
	{
	}
	
	void Update()
	{
	}
	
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
		
		// The row always starts at x 0 rather than _x; only _y places it.
		int setX = 0;
		int setY = _y;
		// 最初のラベル
		{
			Rect labelRect = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect( setX , setY + 2 , _labelLabelWidth , 30 );
			
			GUI.Label(labelRect , _labelText , style);
		}
		
 		//------------------------------
		//ボタン部分
		//------------------------------
		setX += _labelLabelWidth;
		
		// ボタン
		{
			int buttonWidth = 120;
			// With the default label width of 200, the button's design x is 230, which is 115 on
			// screen at scale 0.5 with no offset.
			Rect buttonRect = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect( setX + 30 , setY , buttonWidth , 120 );
			
			if( GUI.Button( buttonRect , "go") ) 
			{
				if( !string.IsNullOrEmpty( _url ) ) 
				{
					string tmpUrl = _url;
					tmpUrl = Common.AddURLGetQuery( tmpUrl , "user_id=" + UserData.GetUserId() );
					new HttpSimple( this , Common.GetWebServerURL( tmpUrl ))
					{
						Timeout = 200,
						OnDone = delegate (WWW www)
						{
							HttpLoader http_loader = new HttpLoader();
							Dictionary<string, System.Object> post_data = new Dictionary<string, System.Object>();
							http_loader.Startup();
							http_loader.AddRequest( "php1", Common.GetWebServerURL( _url ), post_data, HttpRequest2.SIMPLE_MODE.NONE, true );
							http_loader.StartRequest();					

							Common.Log( www );
						}
					}.Request();					
				}
				else
				{
					// Reached only when _url is empty; nothing is sent and only this text is
					// logged.
					Common.Log2( "btn press" , 1 );
				}	
			}
		}
	}
}
