/*
 * Stores a close action, then ShowWindow writes the title and detail texts, wires the OK button to
 * hide the window and run that action, and shows the window.
 */
using UnityEngine;

namespace GameLib
{
	/// <summary>
	/// リーグのお知らせ（初優勝で新しいリーグが開いた等）。OKで閉じて差し込んだ動作を呼ぶ
	/// </summary>
	public class LeaguePopUpWindow : MonoBehaviour
	{
		private System.Action	_close_func;

		public void SetPopUpData2(string a_title, string a_detail, System.Action a_close_func)
		{
			_close_func	= a_close_func;
		}

		public LeaguePopUpWindow GetPopUpConfirm()
		{
			return this;
		}

		public void ShowWindow(string a_title, string a_detail)
		{
			Common.SetFindTextVal2(gameObject, "_dytext_title", a_title);
			Common.SetFindTextVal2(gameObject, "_dytext_detail", a_detail);
			// SetPopUpData2 must run before OK is pressed, since the stored action is invoked
			// directly; the texts shown are the ones passed to ShowWindow.
			Common.GetFindGameObj_formPath(gameObject, "btn_ok").GetComponent<ButtonAction>().SetActionFunction(() =>
			{
				gameObject.SetActive(false);
				_close_func();
			});
			gameObject.SetActive(true);
		}
	}
}
