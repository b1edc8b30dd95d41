/*
 * A tab button that, after the base click handling, shows the notice page and hides the sound
 * page.
 */
using UnityEngine;

namespace Setting
{
	public class SettingNoticeConfigTab: ButtonAction
	{
		[SerializeField]
		private GameObject _tab_notice_page;

		[SerializeField]
		private GameObject _tab_sound_page;

		public override void Action ()
		{
			base.Action ();
			_tab_notice_page.SetActive(true);
			_tab_sound_page.SetActive(false);
		}
	}
}
