/*
 * Draws a label, a ten-character text field and a go button. Pressing go with non-empty text posts
 * a parameter map, built from the fixed inspector pairs plus the typed value, to a server path.
 * Layout uses this component's own GuiScaler instance rather than the shared singleton.
 */
using System.Collections.Generic;
using UnityEngine;
using DebugCom;

public class DebugInputOneParam : DebugInputBase {

	[SerializeField]
	string		_labelText			= string.Empty;
	[SerializeField]
	int			_labelLabelWidth	= 250;

	string				_inputText;
	[SerializeField]
	string		_defaultInputText	= string.Empty;
	[SerializeField]
	int			_inputWidth			= 200;

	// DBG_TYPEの固定パラメーター
	[SerializeField]
	protected DebugConstParam[]		_constParam;

	[SerializeField]
	string		_inputParamKey		= "key";		// キーとハードコードの値。key -> ハードコードされた値

	[SerializeField]
	string		_url				= string.Empty;

	GuiScaler	_gui_scaler		= new GuiScaler(1138,640,false);

	// Use this for initialization
	void Start ()
	{	
		_inputText = _defaultInputText;
	}
		
	// Update is called once per frame
	void Update ()
	{
	}
	
	private void OnGUI()
	{
		GUIStyle guiStyle = new GUIStyle();
		guiStyle.fontSize = (int)(40* _gui_scaler.GetScaleRate());
		guiStyle.normal.textColor = Color.white;
		int x = _x;
		int y = _y;

		Rect rectLabel = _gui_scaler.GetRect(x ,y+2 ,_labelLabelWidth,90);
		GUI.Label(rectLabel,_labelText,guiStyle);
		
		Rect rectInput = _gui_scaler.GetRect(x + 50,y + 50,_inputWidth,60);
		// GUI.skin.textField returns the skin's shared style, so setting fontSize here changes it
		// for other text fields drawn with that skin.
		guiStyle = GUI.skin.textField;
		guiStyle.fontSize = (int)(32 * _gui_scaler.GetScaleRate());

		_inputText = GUI.TextField(rectInput ,_inputText, 10,guiStyle);

		x += _labelLabelWidth;
		
		int btn_width = 120;
		Rect rectBtn = _gui_scaler.GetRect(x + 30,_y ,btn_width,120);
		
		if(GUI.Button(rectBtn, "go")) {
			if (!string.IsNullOrEmpty(_inputText)) {
				
				Common.Log2("btn press",1);
				
				HttpLoader http_loader = new HttpLoader();

				Dictionary<string,object> param = new Dictionary<string, object>();
	
				foreach (var val in _constParam) {
					param[val.key] = val.param;
				}

				// This is written after the fixed pairs, so a fixed pair with the same key is
				// replaced; a fixed dbg_type=7 with input 9 under key dbg_type sends dbg_type=9.
				param[_inputParamKey] = _inputText;

				http_loader.Startup();
				http_loader.AddRequest("php1",Common.GetWebServerURL(_url),param);
				http_loader.StartRequest();
			} else {
				Common.Log2("need to input text!!!!",1);
			}
		}
		
	}
}
