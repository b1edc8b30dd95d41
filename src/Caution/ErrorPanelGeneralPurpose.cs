/*
 * A message panel: SetMsg fills the text, Show activates it, and the close button, once Setup has
 * wired it, destroys the whole panel object rather than hiding it.
 */
using UnityEngine;

namespace Caution
{
	/// <summary>
	/// 汎用メッセージパネル（メッセージと閉じるボタン）
	/// </summary>
	public class ErrorPanelGeneralPurpose : MonoBehaviour
	{
		[SerializeField] private TextUnit		_text_msg;
		[SerializeField] private ButtonAction	_button_close;

		/// <summary>
		/// ボタンの設定（閉じるとパネルを破棄）
		/// </summary>
		public void Setup()
		{
			_button_close.SetActionFunction(() => {
				Destroy(gameObject);
			});
		}

		public void SetMsg(string a_msg)
		{
			_text_msg.SetText(a_msg);
		}

		public void Show()
		{
			gameObject.SetActive(true);
		}
	}
}
