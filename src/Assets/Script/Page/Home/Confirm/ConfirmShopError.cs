using UnityEngine;

public class ConfirmShopError : ConfirmBase {
    [SerializeField]
    TextUnit _text_title = null;
    [SerializeField]
    TextUnit _text_message = null;

    public void SetText(string title, string message) {
        _text_title.SetText(title, 0);
        _text_message.SetText(message, 0);
    }

    // Use this for initialization
    void Awake () {
        base.Awake();
	}

    // Use this for initialization
    new void Start () {
        base.Start();
	}
	// Update is called once per frame
	new void Update () {
        base.Update();
	}
}
