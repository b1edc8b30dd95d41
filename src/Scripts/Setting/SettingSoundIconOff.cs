/*
 * The muted-state icon. A click resets the lever to level 5 through EnableAudioVolume, shows
 * _setting_s1 and hides itself. Active shows it and hides _setting_s1.
 */
using UnityEngine;

namespace Setting
{
	public class SettingSoundIconOff : ButtonAction {

		[SerializeField]
		private GameObject _setting_s1;

		[SerializeField]
		private SettingControlIcon _control_icon;
		
		public override void Action ()
		{
			base.Action ();
			_control_icon.EnableAudioVolume();
			_setting_s1.SetActive(true);
			this.gameObject.SetActive(false);
		}

		public void Active()
		{
			this.gameObject.SetActive(true);
			_setting_s1.SetActive(false);
		}

	}
}
