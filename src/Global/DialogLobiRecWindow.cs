/*
 * Wires two buttons that store the Lobi recording option as on or off through SetRecFlgOption and
 * then close the dialog.
 */
using UnityEngine;

/// <summary>
/// Lobi録画の確認ダイアログ（録画する・しないをコンフィグに保持する）
/// </summary>
public class DialogLobiRecWindow : ConfirmBase {

	[SerializeField]
	private ButtonAction _btnRecOn;
	[SerializeField]
	private ButtonAction _btnRecOff;

	public void Init () {
		Lobi.LobiRecordData data = GameLib.GameMgr.GetInstance().GetLobiRecordData();
		_btnRecOn.SetActionFunction(() => {
			data.SetRecFlgOption(true);
			Off();
		});
		_btnRecOff.SetActionFunction(() => {
			data.SetRecFlgOption(false);
			Off();
		});
	}
}
