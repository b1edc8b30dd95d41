/*
 * Draws a labelled go button that sends a GET request to the configured path with the current user
 * id appended. Once that request finishes, it sends a second request to the same path through
 * HttpLoader.
 */
using System.Collections.Generic;
using UnityEngine;
using DebugCom;

public class DebugFirstScout : DebugInputBase {

	[SerializeField]
	string		_labelText = string.Empty;
	[SerializeField]
	int			_labelLabelWidth = 400;
	[SerializeField]
	string		_url = string.Empty;
		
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

		// The label always starts at column 0; only the vertical position comes from the base
		// setters.
		int x = 0;
		int y = _y;

		Rect rectLabel = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(x ,y+2 ,_labelLabelWidth,30);

		GUI.Label(rectLabel,_labelText,guiStyle);
		x += _labelLabelWidth;
		
		int btn_width = 120;
		// The button sits 30 units right of the label, at 430 for the default width of 400.
		Rect rectBtn = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(x + 30,_y ,btn_width,120);
		
		if(GUI.Button(rectBtn, "go")) {
			if (!string.IsNullOrEmpty(_url)) {
				string _url_val = _url;

				_url_val = Common.AddURLGetQuery(_url_val,"user_id=" + UserData.GetUserId());
				
				HttpSimple http_simple = new HttpSimple(this, Common.GetWebServerURL(_url_val));
				http_simple.Timeout = 200.0f;
				// The follow-up request uses the bare _url, without the user_id query, and an
				// empty parameter map.
				http_simple.OnDone = ((www) => {

					HttpLoader http_loader = new HttpLoader();
					Dictionary<string,object> param = new Dictionary<string, object>();

					http_loader.Startup();
					http_loader.AddRequest("php1",Common.GetWebServerURL(_url),param);
					http_loader.StartRequest();

					Common.Log(www);
				});

				http_simple.Request();
			} else {
				Common.Log2("btn press",1);
			}
		}
		
	}
}
