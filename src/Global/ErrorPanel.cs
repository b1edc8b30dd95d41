/*
 * Error panel that shows a message with retry and cancel buttons. The message starts as the
 * network error text and is written to the text unit when the panel is shown.
 */
using System;
using UnityEngine;
using Error;

/// <summary>
/// エラーパネル：メッセージを出し、リトライかキャンセルを選ばせる
/// </summary>
public class ErrorPanel : MonoBehaviour {

	[SerializeField] private TextUnit _text_msg;
	[SerializeField] private ButtonAction _button_retry;
	[SerializeField] private ButtonAction _button_cancel;

	private string _msg = StdError.GetErrorMessage(DefineError.ERROR_CODE.ERROR_NETWORK);

	/// <summary>
	/// ボタンの設定
	/// </summary>
	/// <param name="a_is_retry">リトライボタンを出すか</param>
	/// <param name="a_retry_func">リトライ処理</param>
	/// <param name="a_cancel_func">キャンセル処理</param>
	public void Setup(bool a_is_retry, Action a_retry_func, Action a_cancel_func) {
		// Hiding the retry button still sets its action; the action just can't be pressed.
		_button_retry.gameObject.SetActive(a_is_retry);
		_button_retry.SetActionFunction(delegate {
			// Null callbacks are allowed, and the press then does nothing.
			if(a_retry_func != null) {
				a_retry_func();
			}
		});
		_button_cancel.SetActionFunction(delegate {
			if(a_cancel_func != null) {
				a_cancel_func();
			}
		});
	}

	public void SetMsg(string a_msg) {
		_msg = a_msg;
		_text_msg.SetText(_msg);
	}

	/// <summary>
	/// エラーコード付きのメッセージにする
	/// </summary>
	public void SetErrorCode(int a_error_code) {
		// For code 500, the message becomes the unknown-error text, a newline, then "(500)".
		SetMsg(StdError.GetErrorMessage(DefineError.ERROR_CODE.ERROR_UNKNOWN) + "\n(" + a_error_code + ")");
	}

	public void StartErrorPanel() {
		gameObject.SetActive(true);
		// The stored message is written again here, so the default network text appears even if
		// SetMsg was never called.
		_text_msg.SetText(_msg);
	}

	public void EndErrorPanel() {
		gameObject.SetActive(false);
	}
}
