/*
 * Shows a text field and a go button that loads an adventure scenario by id in debug mode. The
 * last id used is kept in a static field, so a new instance pre-fills it in Start.
 */
using UnityEngine;

/// <summary>
/// デバッグサービスシナリオ生成
/// </summary>
public class DebugScenarioButton : DebugInputBase
{
	private string _inputText;
	
	[SerializeField]
	private string _labelText = string.Empty;
	[SerializeField]
	private int _labelLabelWidth = 400;
	[SerializeField]
	private int _inputWidth = 200;

	/// <summary>
	/// Static, so the last id launched outlives this component and is restored by Start.
	/// </summary>
	public static string _play_adv_id = string.Empty;

	void Start()
	{
		_inputText = _play_adv_id;
	}

	void Update()
	{
	}
	
	void OnGUI()
	{
		GUIStyle style = new GUIStyle();
		style.fontSize = (int)(40 * SingletonMonoBehaviour<GUIScaler>.Instance.GetScaleRate());
		style.normal.textColor = Color.white;

		int ax = _x;
		int ay = _y;

		// ラベルを表示
		Rect labelRect = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(ax, ay + 2, _labelLabelWidth, 90);
		GUI.Label(labelRect, _labelText, style);
		// 入力欄を表示
		Rect tmpRect = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(ax + (50), ay + (50), _inputWidth, 60);

		style = GUI.skin.textField;
		style.fontSize = (int)(32 * SingletonMonoBehaviour<GUIScaler>.Instance.GetScaleRate());
		// Input is limited to 10 characters.
		_inputText = GUI.TextField(tmpRect, _inputText, 10, style);

		int button_width = 120;
		// Shifts the button to the right of the label width.
		ax += _labelLabelWidth;
		Rect btnRect = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(ax + (30), _y, button_width, 120);

		if(GUI.Button(btnRect, "go"))
		{
			if(!string.IsNullOrEmpty(_inputText))
			{
				// The page index and debug flag are set before LoadLevel; empty input only logs a
				// message.
				DebugCom.DebugCommandManager._now_page_index = 1;

				_play_adv_id = _inputText;
				Adv.StdAdv._isDebug = 1;
				Adv.StdAdv.LoadLevel(_inputText, "debug", 0.2f, -0.2f);
			}
			else
			{
				Common.Log2("need to input text!!!!", Common.LOG_WRITE_LV.NORMAL);
			}
		}
	}
}
