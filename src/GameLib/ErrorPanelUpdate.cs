/*
 * Holds a message until StartErrorPanel activates the object and writes the message, so SetMsg
 * must be called first.
 */
using UnityEngine;

namespace GameLib {
	/// <summary>
	/// アップデートを促すエラーパネル（ボタンなし）
	/// </summary>
	public class ErrorPanelUpdate : MonoBehaviour {

		[SerializeField] private TextUnit _text_msg;

		private string _msg = string.Empty;

		public void SetMsg(string a_msg) {
			_msg = a_msg;
		}

		public void StartErrorPanel() {
			gameObject.SetActive(true);
			_text_msg.SetText(_msg);
		}
	}
}
