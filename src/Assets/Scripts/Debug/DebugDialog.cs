using UnityEngine;


public class DebugDialog : ButtonAction {

	[SerializeField]
	ConfirmBase		_confirm;

	/// <summary>
	/// Resets the button state to NONE before opening the confirm dialog; with no _confirm
	/// assigned, only the reset happens.
	/// </summary>
	public override void Action() {
		base.Action();
		SetState(State.NONE);
		if (_confirm != null) {
			_confirm.On();
		}
	}
	
	void Awake()
	{
		base.Awake();	
	}
	
	// Use this for initialization
	void Start ()
	{
		base.Start();
	}
	
	// Update is called once per frame
	void Update ()
	{
		base.Update();
	}

}
