/*
 * Sets up the terms-consent dialog. Agreeing stores the read flag, closes the dialog and fades to
 * the downloading scene. Declining only closes it.
 */
using UnityEngine;

namespace Title
{
	/// <summary>
	/// 初回スタート時の同意書ダイアログ（同意するとダウンロードへ進む）
	/// </summary>
	public class ConfirmConstitution : MonoBehaviour
	{
		[SerializeField] private TextUnit		_text;		// 説明文
		[SerializeField] private ButtonAction	_ok_btn;	// 同意する
		[SerializeField] private ButtonAction	_ng_btn;	// 同意しない

		/// <summary>
		/// 初期化（開く前に呼ぶ）
		/// </summary>
		public void Init()
		{
			_text.SetText("ゲームを始めるには利用規約への同意が必要です。\n同意いただける場合は「同意する」を押してください。");

			_ok_btn.SetActionFunction(() => {
				_ok_btn.OnMouseExit();
				UserData.SetReadConstitutionFlag(true);
				// ConfirmBase must sit on this same GameObject, or the dialog cannot close.
				GetComponent<ConfirmBase>().Off();
				FadeManager.Instance.LoadLevel("downloading", 0.2f, -0.2f);
			});
			_ng_btn.SetActionFunction(() => {
				_ng_btn.OnMouseExit();
				GetComponent<ConfirmBase>().Off();
			});
		}
	}
}
