/*
 * Plays a sound effect chosen by number. The typed integer becomes a name of the form se_ plus
 * four digits, and a coroutine loads that effect, plays it to the end and then unloads it.
 */
using System.Collections.Generic;
using UnityEngine;
using DebugCom;

public class DebugInputSETest : DebugInputBase {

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
		// Starts at 1, which maps to se_0001.
		_inputText = "1";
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
				int seNo;
				
				// Non-numeric text does nothing; 42 gives se_0042, and -5 gives se_-0005 because
				// D4 pads the digits after the sign.
				if (int.TryParse(_inputText,out seNo)) {
					string seName = string.Format("se_{0:D4}",seNo);
					StartCoroutine(PlaySE(seName));
				}
				
			} else {
				Common.Log2("need to input text!!!!",1);
			}
		}
		
	}
	
	System.Collections.IEnumerator PlaySE(string seName) {
		// Waits one frame before loading; each press starts its own coroutine, so several can run
		// at once.
		yield return null;

		AudioManager.LoadSe(seName);
		// Polls once per frame until AudioManager reports that loading has finished.
		while (!SingletonMonoBehaviour2<AudioManager>.GetInstance().IsLoadingEnd()){
			yield return null;
		}
		AudioManager.PlaySe(seName);

		while (AudioManager.IsPlaySe(seName)){
			yield return null;
		}
		
		// se_0001 and se_0002 stay loaded after playing; every other name is unloaded.
		if (!seName.Equals("se_0001") && !seName.Equals("se_0002")) {
			AudioManager.UnloadSe(seName);
		}
		
	}
}
