/*
 * Posts the typed text as a tweet through TwitterMgr when go is pressed; the text field here
 * accepts up to 1000 characters instead of ten.
 */
using UnityEngine;
using DebugCom;

// リザルト結果を呟かせる
public class DebugInputOneParam_tweet : DebugInputBase {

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
		// The field starts from the inspector default each time the component starts.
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
		_inputText = GUI.TextField(rectInput ,_inputText, 1000,guiStyle);

		x += _labelLabelWidth;
		
		int btn_width = 120;
		Rect rectBtn = _gui_scaler.GetRect(x + 30,_y ,btn_width,120);
		
		// 押すとアクションを起こす
		if(GUI.Button(rectBtn, "go")) {
			// Empty text posts nothing and only logs a warning.
			if (!string.IsNullOrEmpty(_inputText)) {
				// The coroutine runs on this component, so it stops if this object is destroyed or
				// deactivated; the trailing arguments are passed as null or empty.
				StartCoroutine(Singleton<TwitterMgr>.GetInstance().PostTweetText(this,_inputText,null,string.Empty,null));
				
			} else {
				Common.Log2("need to input text!!!!",1);
			}
		}
		
	}
}
