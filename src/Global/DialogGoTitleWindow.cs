/*
 * Wires the dialog buttons. OK saves the local light settings, hides the settings manager and
 * fades to the "title" scene. Cancel returns to the settings confirm through the manager.
 */
using UnityEngine;

/// <summary>
/// 軽量設定の変更後、タイトルへ戻る確認ダイアログ
/// </summary>
public class DialogGoTitleWindow : ConfirmBase {

	[SerializeField]
	private ButtonAction _btnOk;
	[SerializeField]
	private ButtonAction _btnCancel;
	private LightSettingManager _parentMgr;

	public void Init (LightSettingManager mgr) {
		_parentMgr = mgr;

		_btnOk.SetActionFunction(() => {
			_parentMgr.SaveLocalSettingData();
			_parentMgr.gameObject.SetActive(false);
			SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel("title", 0.2f, -0.2f);
		});
		_btnCancel.SetActionFunction(() => {
			_parentMgr.OpenConfirm(LightSettingManager.CONFIRM_TYPE.SETTING);
		});
	}
}
