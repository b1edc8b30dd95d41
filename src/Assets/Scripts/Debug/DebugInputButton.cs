/*
 * Draws a single button sized from its label and passes itself to a registered callback when
 * clicked, so one handler can tell several buttons apart.
 */
using UnityEngine;
using DebugCom; 

public class DebugInputButton : DebugInputBase{	
		
		[SerializeField]
		protected string		_labelText = string.Empty;

		[SerializeField]
		DebugConstParam[]		_constParam;

		System.Action<DebugInputBase> _btn_action;
		
		public void SetAction(System.Action<DebugInputBase> action) {
			_btn_action = action;
		}	

	public override int getHeight(){
		return 80;
	}

	// Use this for initialization
	void Start ()
	{	
	}
		
	// Update is called once per frame
	void Update ()
	{
	}

	protected void InitGUI()
	{
	}

	private void OnGUI()
	{
		// Width grows by 48 per character, so a two-character label such as 01 gives a 96 by 96
		// button.
		int width = _labelText.Length * 48;
		Rect rectBtn = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(_x + 10,_y ,width,96);
	
		if(GUI.Button(rectBtn, _labelText)) {
			
		if (_btn_action != null){
				_btn_action(this);
			}
		}
		
	}
	
	public void SetLabel(string labeltext){
		_labelText = labeltext;
	}
}
