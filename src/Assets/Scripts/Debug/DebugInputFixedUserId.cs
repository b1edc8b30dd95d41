/*
 * Lets the user type an id of up to ten characters and store it as the debug assigned id. When a
 * user id already exists, the id is first looked up on the server, and the returned user data is
 * applied as well as saving the id. Otherwise the id is saved at once.
 */
using System.Collections.Generic;
using UnityEngine;
using DebugCom;

public class DebugInputFixedUserId : DebugInputBase {
	
	[SerializeField]
	protected DebugConstParam[]		_constParam;

	[SerializeField]
	string					_labelText = string.Empty;
	[SerializeField]
	int						_labelLabelWidth = 250;
	[SerializeField]
	int						_inputWidth = 200;

	string					_inputText = string.Empty;

	HttpLoader				_http_loader = new HttpLoader();

	// Use this for initialization
	void Start ()
	{	
		// A null stored id becomes empty, so the text field and the emptiness check always receive
		// a string.
		_inputText = UserData.DebugGetAssingedId();
		if (_inputText == null) {
			_inputText = string.Empty;
		}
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

		Rect rectLabel = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(x ,y+2 ,_labelLabelWidth,90);
		GUI.Label(rectLabel,_labelText,guiStyle);
		
		Rect rectInput = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(x + 50,y + 50,_inputWidth,60);
		guiStyle = GUI.skin.textField;
		guiStyle.fontSize = (int)(32 * SingletonMonoBehaviour<GUIScaler>.Instance.GetScaleRate());

		_inputText = GUI.TextField(rectInput ,_inputText, 10,guiStyle);

		x += _labelLabelWidth;
		
		int btn_width = 120;
		Rect rectBtn = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(x + 30,_y ,btn_width,120);
		
		if(GUI.Button(rectBtn, "go")) {
			if (!string.IsNullOrEmpty(_inputText)) {

				// A user id of -1 skips the server lookup and saves the typed id directly.
				if (UserData.GetUserId() != -1){
					Common.Log2("btn press",1);
					
					Dictionary<string,object> param_map = new Dictionary<string, object>();
					param_map["target_id"] = _inputText;

					{
						_http_loader.Startup();
						_http_loader.AddRequest("get_user_core_data",Common.GetWebServerURL("web/test/get_user_core_data.php"),param_map);
						// The callback reads _inputText when the response arrives, so any edit
						// made while waiting is the value that gets saved.
						_http_loader.SetCmpCallback((a_http_loader)=>{
							FixUserId(_inputText);
							Dictionary<string,object> ret_result = _http_loader.GetResponceData("get_user_core_data");
							// Only the user_data entry of the response is passed on to UserData.
							UserData.SetUserData_fromMetaData(ret_result["user_data"]);
						});
						_http_loader.StartRequest();
					}
				} else {
					FixUserId(_inputText);
				}
				
			} else {
				Common.Log2("need to input text!!!!",1);
			}
		}
		
	}

	void FixUserId(string inputId) {
		UserData.DebugSaveAssignedId(inputId);
	}
}
