using UnityEngine;

/// <summary>
/// Error dialog whose title and message are both replaced on every SetText call.
/// </summary>
public class ConfirmVoteError : ConfirmBase {

	[SerializeField] TextUnit	_text_title;
	[SerializeField] TextUnit	_text_message;

	public void SetText(string title, string message)
	{
		_text_title.SetText(title);
		_text_message.SetText(message);
	}
	
	//============================================================
	private void Awake()
	{
		base.Awake();
	}

	// Use this for initialization
	private void Start () 
	{
		base.Start();
	}
	
	// Update is called once per frame
	private void Update () 
	{
		base.Update();
	}
}
