/*
 * Draws a title label and two labelled text fields in a row, then a go button that posts both
 * values, joined by a comma under dbg_param, to the configured server path. Typed values are
 * written back into the _defaultInputText fields, so those fields hold the live text while the
 * component runs.
 */
using System.Collections.Generic;
using UnityEngine;
using DebugCom;

public class DebugInputTwoParam : DebugInputBase {

	// DBG_TYPEの固定パラメーター
	[SerializeField]
	DebugConstParam[]		_constParam;	// 使っていない
	
	[SerializeField]
	string		_labelText					= string.Empty;
	[SerializeField]
	int			_labelLabelWidth			= 250;

	[SerializeField]
	string		_inputLabel1				= string.Empty;
	[SerializeField]
	string		_defaultInputText1			= string.Empty;
	[SerializeField]
	int			_inputWidth1				= 200;

	[SerializeField]
	string		_inputLabel2				= string.Empty;
	[SerializeField]
	string		_defaultInputText2			= string.Empty;
	[SerializeField]
	int			_inputWidth2					= 200;

	[SerializeField]
	string		_url						= string.Empty;

	// Use this for initialization
	void Start ()
	{	
	}
		
	// Update is called once per frame
	void Update ()
	{
	}
	
	private void OnGUI()
	{
		GUIStyle guiStyle = new GUIStyle();
		guiStyle.fontSize = (int)(40* SingletonMonoBehaviour<GUIScaler>.Instance.GetScaleRate());
		
		int x = _x;
		int y = _y;
		
		// 説明ラベル
		Rect rectLabel = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(x ,y+2 ,_labelLabelWidth,90);
		InitLabel(_labelText,rectLabel);
		
		// パラメーター１ラベル
		Rect rectLabel_val = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(x ,y + 2 + 50 ,_labelLabelWidth,90);
		InitLabel(_inputLabel1,rectLabel_val);

		// パラメーター１
		x += _inputLabel1.Length*30;
		
		// Each field starts 30 units per label character to the right of its label; with _x at 0,
		// label a: and width 200, field one spans 60 to 260, and label two begins at 260.
		Rect rectInput = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(x,y + 50,_inputWidth1,60);
		_defaultInputText1 = InitParam(_defaultInputText1, rectInput);

		// パラメーター２ラベル
		x += _inputWidth1;

		Rect rectLabel2 = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(x ,y+2 + 50 ,_labelLabelWidth,90);
		InitLabel(_inputLabel2,rectLabel2);

		// パラメーター２テキスト
		x += _inputLabel2.Length*30;
		Rect rect = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(x,y + 50,_inputWidth2,60);
		
		_defaultInputText2 = InitParam(_defaultInputText2, rect);
		
		x += _inputWidth2;
		
		// 送信ボタン
		int btn_width = 120;
		// With both labels two characters long and both widths 200, x reaches 520, so the button
		// sits at 550.
		Rect rectBtn = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(x + 30,_y ,btn_width,120);
		
		// 押すとアクションを起こす
		if(GUI.Button(rectBtn, "go")) {
			
			// 送信開始
			if (!string.IsNullOrEmpty(_url)) {
				// Only a non-empty _url reaches here; the else branch logs the same message
				// without sending anything.
				Common.Log2("btn press",1);

				HttpLoader http_loader = new HttpLoader();

				Dictionary<string,object> param = new Dictionary<string, object>();

				// Inputs 3 and 10 give dbg_param=3,10; no user id is added here.
				param["dbg_param"] = string.Join(",", new string[]{_defaultInputText1,_defaultInputText2});

				http_loader.Startup();
				http_loader.AddRequest("php1",Common.GetWebServerURL(_url),param);
				http_loader.StartRequest();

			} else {
				Common.Log2("btn press",1);
			}
		}
		
	}
	
	void InitLabel(string labelText,Rect rect,int font = 40)
	{
		GUIStyle guiStyle = new GUIStyle();
		guiStyle.fontSize = (int)(font * SingletonMonoBehaviour<GUIScaler>.Instance.GetScaleRate());
		
		GUI.Label(rect,labelText,guiStyle);
	}

	/// <summary>
	/// Returns the edited text for the caller to store, capped at length characters; it uses the
	/// skin's shared text field style and changes that style's font size.
	/// </summary>
	string InitParam(string inputText,Rect rect,int length = 10,int font = 40)
	{
		GUIStyle guiStyle = new GUIStyle();
		guiStyle = GUI.skin.textField;
		guiStyle.fontSize = (int)(font *  SingletonMonoBehaviour<GUIScaler>.Instance.GetScaleRate());
		return GUI.TextField(rect ,inputText, length,guiStyle);
	}

}
