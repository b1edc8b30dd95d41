/*
 * Draws a debug row of a label and a "go" button with IMGUI, placed and sized through GUIScaler.
 * Pressing the button posts a request to the configured server path, but only when _url is not
 * empty. When the reset flag is off, the post body carries every scene id from
 * SceneID.GetSceneIdList joined by commas, plus a second comma list of the same length whose
 * entries are all 100. When the flag is on, the body is empty.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLib;

public class DebugSceneTutorial : DebugInputBase 
{
	//====================================================
	// メンバ変数
	//====================================================

	/// <summary>
	/// ユーザーデータリセットフラグ
	/// </summary>
	[SerializeField] private bool _resetFlg = false;
	
	/// <summary>
	/// 入力するintのラベル部分のテキスト
	/// </summary>
	[SerializeField] private string _labelText = string.Empty;

	/// <summary>
	/// ラベルの横幅
	/// </summary>
	private int _labelLabelWidth = 400;

	/// <summary>
	/// URL
	/// </summary>
	[SerializeField] private string _url = string.Empty;

	//====================================================
	// (Unity制御)
	//====================================================
	void Start(){}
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
		// A new style is built every frame, and its font size follows the current scale, so 40 at
		// scale 0.5 becomes 20.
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

		int buttonWidth = 120;
		// ボタン
		{
			
			// The button sits 380 design units right of _x. GetRect maps a point as offset plus x
			// times scale, so with _x 0, scale 0.5 and a zero offset it lands at x 190 with width
			// 60.
			Rect buttonRect = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect( _x + 380 , _y , buttonWidth , 120 );
			
			if( GUI.Button( buttonRect , "go") && !string.IsNullOrEmpty( _url ) ) 
			{
				HttpLoader http_loader = new HttpLoader();
				Dictionary<string, System.Object> post_data = new Dictionary<string, System.Object>();
				
				if( !_resetFlg )
				{
					Dictionary<string, int> all_scene_id_list = SceneID.GetSceneIdList();
					List<string> scene_ary = new List<string>();
					List<string> num_ary = new List<string>();
				 	// Every scene gets the same 100, so the two lists always have equal length and
				 	// line up by index.
				 	int num = 100;
					foreach(int value in all_scene_id_list.Values)
					{
						string scene_id = value.ToString();
						scene_ary.Add( scene_id );
						num_ary.Add( num.ToString() );	
						
					}
					post_data["scene_id_ary"] = string.Join( "," , scene_ary.ToArray() );
					post_data["num_ary"] = string.Join( "," , num_ary.ToArray() );
				}
				
				http_loader.Startup();
				http_loader.AddRequest( "php1", Common.GetWebServerURL( _url ), post_data, HttpRequest2.SIMPLE_MODE.NONE, true );
				http_loader.StartRequest();
			}
		}
	}
}
