using UnityEngine;
using GameLib;

/// <summary>
/// Error dialog that exposes its message text and OK button, so callers set the wording and the OK
/// action.
/// </summary>
public class ConfirmError : ConfirmBase {
    [SerializeField]
    TextUnit _text_message = null;

    [SerializeField]
    ButtonAction _button_ok = null;
	// Use this for initialization
	void Awake () {
        base.Awake();
	}

    public TextUnit GetTextMessage() { return _text_message; }
    public void SetTextMessage(string a_text, int a_line = 0) { _text_message.SetText(a_text, a_line); }
    public ButtonAction GetButtonOk() { return _button_ok; }

    // Use this for initialization
    new void Start () {
        base.Start();
	}
	// Update is called once per frame
	new void Update () {
        base.Update();
	}
}
