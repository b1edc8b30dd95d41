/*
 * Debug panel that posts a date string to a server path. The input starts as today's date in
 * yyyyMMdd form. Update replaces it whenever TimeManager.GetNowTime returns a new date, so typed
 * text lasts only until the date changes. Pressing "go" with non-empty text builds the post body
 * from the fixed _constParam entries plus the input under _inputParamKey, then sends it through
 * HttpLoader.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugUpdateRanking : DebugInputBase 
{		
	/// <summary>
	/// 入力欄のテキスト(日付)
	/// </summary>
	private string _inputText;
	/// <summary>
	/// Holds the last date Update saw. Comparing against this instead of the input lets the user
	/// edit the field without it being reset every frame.
	/// </summary>
	private string _oldTimeText;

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

	/// <summary>
	/// 入力するstringの変数名
	/// </summary>
	[SerializeField] private string _inputParamKey = "key";

	/// <summary>
	/// URL
	/// </summary>
	[SerializeField] private string _url = string.Empty;

	//====================================================
	// (Unity制御)
	//====================================================
	void Start()
	{
		_inputText = TimeManager.GetNowTime("yyyyMMdd");
		_oldTimeText = _inputText;
	}
	
	void Update()
	{
		string nowDate = TimeManager.GetNowTime("yyyyMMdd");
		if( nowDate != _oldTimeText )
		{
			_inputText = nowDate;
			_oldTimeText = nowDate;
		}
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
		
		// 最初のラベル
		{
			int setX = _x;
			int setY = _y;
			int setLabelWidth = _labelLabelWidth;
			Rect labelRect = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect( setX , setY + 2 , setLabelWidth , 90 );
			
			GUI.Label(labelRect , _labelText , style);
		}

		//------------------------------
		//入力欄部分
		//------------------------------
		{
			Rect labelRect = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect( _x + 50 , _y + 50 , _inputWidth , 60 );
			style = GUI.skin.textField; //textFieldのstyleを取得
			style.fontSize = (int)(32 * SingletonMonoBehaviour<GUIScaler>.Instance.GetScaleRate());	//好きなサイズ
          	// Input is capped at 10 characters, which fits the 8-character yyyyMMdd form.
          	_inputText = GUI.TextField(labelRect, _inputText, 10, style);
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
					Common.Log2( "btn press" , 1 );
					
					HttpLoader http_loader = new HttpLoader();
					Dictionary<string, System.Object> post_data = new Dictionary<string, System.Object>();
					// Later keys overwrite earlier ones, so a constant whose key equals
					// _inputParamKey is replaced by the typed text on the next line.
					foreach(var param in _constParam)
					{
						post_data[param.key] = param.param;
					}
					post_data[_inputParamKey] = _inputText;
					http_loader.Startup();
					http_loader.AddRequest( "php1", Common.GetWebServerURL( _url ), post_data, HttpRequest2.SIMPLE_MODE.NONE, true );
					http_loader.StartRequest();					
				}
				else
				{
					Common.Log2( "need to input text!!!!" , 1 );
				}	
			}
		}
	}
}
