/*
 * Has the same label, ten-character field and go button as the map-posting variant, but the values
 * travel as a GET query string through HttpSimple and the response is only logged. The query
 * carries the user id first, then each fixed pair in array order, then the typed value under
 * _inputParamKey.
 */
using UnityEngine;
using DebugCom;

public class DebugInputOneParam2 : DebugInputBase {

	[SerializeField]
	string		_labelText = string.Empty;
	[SerializeField]
	int			_labelLabelWidth = 250;

	string				_inputText;
	[SerializeField]
	string		_defaultInputText = string.Empty;
	[SerializeField]
	int			_inputWidth = 200;

	// DBG_TYPEの固定パラメーター
	[SerializeField]
	protected DebugConstParam[]		_constParam;

	// キーとハードコードの値。key -> ハードコードされた値
	[SerializeField]
	string		_inputParamKey = "key";

	[SerializeField]
	string			_url = string.Empty;

	GuiScaler	_gui_scaler = new GuiScaler(1138,640,false);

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

		// 説明ラベル
		Rect rectLabel = _gui_scaler.GetRect(x ,y+2 ,_labelLabelWidth,90);
		GUI.Label(rectLabel,_labelText,guiStyle);
		
		Rect rectInput = _gui_scaler.GetRect(x + 50,y + 50,_inputWidth,60);
		guiStyle = GUI.skin.textField;
		guiStyle.fontSize = (int)(32 * _gui_scaler.GetScaleRate());

		// 実際入力するテキストボックス
		_inputText = GUI.TextField(rectInput ,_inputText, 10,guiStyle);

		x += _labelLabelWidth;
		
		int btn_width = 120;
		Rect rectBtn = _gui_scaler.GetRect(x + 30,_y ,btn_width,120);
		
		// 押すとアクションを起こす
		if(GUI.Button(rectBtn, "go")) {
			// Empty text sends nothing and only logs a warning.
			if (!string.IsNullOrEmpty(_inputText)) {
				string _url_val = _url;

				// URL変換
				_url_val = Common.GetWebServerURL(_url_val);
				_url_val = Common.AddURLGetQuery(_url_val,"user_id=" + UserData.GetUserId());

				// QueryString生成
				// 固定のパラメーターを指定する
				foreach(var val in _constParam) {
					// Each pair is appended as key=param; with one fixed pair dbg_type=7, key
					// dbg_param and input 100, the query holds user_id, dbg_type=7 and
					// dbg_param=100 in that order.
					_url_val = Common.AddURLGetQuery(_url_val,val.key + "=" + val.param);
				}

				// 第３引数で入力した値が入る
				_url_val = Common.AddURLGetQuery(_url_val,_inputParamKey + "=" + _inputText);
				
				// 通信
				HttpSimple http_simple = new HttpSimple(this, _url_val);
				// OnDone only logs the finished request; nothing on screen reflects the result.
				http_simple.Timeout = 200.0f;
				http_simple.OnDone = ((www) => {
					Common.Log(www);

				});

				http_simple.Request();
				
			} else {
				Common.Log2("need to input text!!!!",1);
			}
		}
		
	}
}
