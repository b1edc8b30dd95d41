/*
 * A tab button that, after the base click handling, shows the sound page and hides the notice
 * page.
 */
using UnityEngine;


namespace Setting
{
	public class SettingSoundConfigTab: ButtonAction
	{
		[SerializeField]
		private GameObject _tab_sound_page;
		
		[SerializeField]
		private GameObject _tab_notice_page;

		public override void Action ()
		{
			base.Action ();
			_tab_sound_page.SetActive(true);
			_tab_notice_page.SetActive(false);
		}
	}

}
