/*
 * Assigns a callback to the ButtonAction on the child named ButtonClose, looked up by path on each
 * call.
 */
using UnityEngine;

namespace League {
	/// <summary>
	/// リーグの挑戦確認ダイアログ（閉じるボタンの動作を差し込む）
	/// </summary>
	public class LeagueChallengeConfirmBase : MonoBehaviour {
		public void SetFunctionCloseButton(ButtonAction.DelegateFunc a_func) {
			Common.GetFindGameObj_formPath(gameObject, "ButtonClose").GetComponent<ButtonAction>().SetActionFunction(a_func);
		}
	}
}
