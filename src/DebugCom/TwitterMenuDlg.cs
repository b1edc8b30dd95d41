/*
 * A debug dialog drawn with immediate-mode GUI. The static coroutine creates it as a child of
 * a_parent, waits until it is destroyed, and then calls a_callback. Tweet hands non-empty text to
 * TwitterMgr, and close destroys the object, which ends the wait.
 */
using System.Collections;
using UnityEngine;

namespace DebugCom {
	/// <summary>
	/// ツイートの確認ダイアログ（文章を入力してツイートする・閉じる）
	/// </summary>
	public class TwitterMenuDlg : MonoBehaviour {

		string		_inputText = string.Empty;

		GuiScaler	_gui_scaler = new GuiScaler(1138,640,false);

		/// <summary>
		/// a_parentの下にダイアログを開き、閉じるまで待つ。閉じるとa_callbackを呼ぶ
		/// </summary>
		public static IEnumerator CreateTwitterMenuDlg_Coroutine(MonoBehaviour a_parent, System.Action a_callback) {
			GameObject obj = new GameObject("TwitterMenuDlg");
			obj.transform.SetParent(a_parent.transform, false);
			obj.AddComponent<TwitterMenuDlg>();
			// Destroyed Unity objects compare equal to null, so this loop ends on the frame after
			// close is pressed.
			while (obj != null) {
				yield return null;
			}
			if (a_callback != null) {
				a_callback();
			}
		}

		private void OnGUI() {
			GUI.Label(_gui_scaler.GetRect(300, 150, 500, 60), "ツイート");
			// Input is capped at 140 characters.
			_inputText = GUI.TextField(_gui_scaler.GetRect(300, 220, 500, 60), _inputText, 140);

			// 入力した文章をツイートする
			if (GUI.Button(_gui_scaler.GetRect(300, 300, 200, 100), "tweet") && !string.IsNullOrEmpty(_inputText)) {
				// The coroutine runs on this dialog, so it stops if the dialog is closed before it
				// finishes.
				StartCoroutine(Singleton<TwitterMgr>.GetInstance().PostTweetText(this, _inputText, null, string.Empty, null));
			}
			if (GUI.Button(_gui_scaler.GetRect(600, 300, 200, 100), "close")) {
				Destroy(gameObject);
			}
		}
	}
}
