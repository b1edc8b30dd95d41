/*
 * Draws a labelled go button that sends one GET request carrying the user id and the two inspector
 * values dbg_type and dbg_param, then logs whatever comes back.
 */
using UnityEngine;
using DebugCom;

public class DebugFncBaseButton : DebugInputBase {

	[SerializeField]
	string		_labelText = string.Empty;
	[SerializeField]
	int			_labelLabelWidth = 350;
	[SerializeField]
	string		_url = "web/test/user_param_change.php";
	[SerializeField]
	int			_dbg_type;
	[SerializeField]
	int			_dbg_param;
	[SerializeField]
	DebugConstParam[]		_constParam;
		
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
		guiStyle.normal.textColor = Color.white;
		int x = _x;
		int y = _y;

		Rect rectLabel = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(x ,y+2 ,_labelLabelWidth,30);

		GUI.Label(rectLabel,_labelText,guiStyle);
		x += _labelLabelWidth;
		
		int btn_width = 120;
		// With _x at 0 and the default label width of 350, the button's left edge is at 380.
		Rect rectBtn = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(x + 30,_y ,btn_width,120);
		
		if(GUI.Button(rectBtn, "go")) {
			if (!string.IsNullOrEmpty(_url)) {
				string _url_val = _url;

				// The server prefix is applied first and each query pair is appended after it;
				// with dbg_type 3 and dbg_param 5, the request ends with user_id, then dbg_type=3,
				// then dbg_param=5.
				_url_val = Common.GetWebServerURL(_url_val);
				_url_val = Common.AddURLGetQuery(_url_val,"user_id=" + UserData.GetUserId());
				_url_val = Common.AddURLGetQuery(_url_val,"dbg_type=" + _dbg_type.ToString());
				_url_val = Common.AddURLGetQuery(_url_val,"dbg_param=" + _dbg_param.ToString());
				
				HttpSimple http_simple = new HttpSimple(this, _url_val);
				http_simple.Timeout = 200.0f;
				http_simple.OnDone = ((www) => {
					Common.Log(www);

				});

				http_simple.Request();
			} else {
				Common.Log2("btn press",1);
			}
		}
		
	}
}
