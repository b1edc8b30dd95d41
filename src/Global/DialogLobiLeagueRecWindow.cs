/*
 * Wires two buttons that turn the REC flag of the game's Lobi record data on or off and then close
 * the dialog.
 */
using UnityEngine;

/// <summary>
/// リーグ戦のLobi録画の確認ダイアログ（この試合を録画する・しない）
/// </summary>
public class DialogLobiLeagueRecWindow : ConfirmBase {

	[SerializeField]
	private ButtonAction _btnRec;
	[SerializeField]
	private ButtonAction _btnNoRec;

	public void Init () {
		// The record data is fetched once in Init and captured by both lambdas.
		Lobi.LobiRecordData data = GameLib.GameMgr.GetInstance().GetLobiRecordData();
		_btnRec.SetActionFunction(() => {
			data.SetRecFlg(Lobi.LobiRecordData.REC_FLG_TYPE.REC, true);
			Off();
		});
		_btnNoRec.SetActionFunction(() => {
			data.SetRecFlg(Lobi.LobiRecordData.REC_FLG_TYPE.REC, false);
			Off();
		});
	}
}
