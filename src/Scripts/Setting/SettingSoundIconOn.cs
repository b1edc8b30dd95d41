/*
 * The unmuted-state icon. A click mutes the lever through DesableAudioVolume, shows _setting_s0
 * and hides itself. Active shows it and hides _setting_s0. Disable does the reverse without
 * touching audio.
 */
using UnityEngine;

namespace Setting
{
	public class SettingSoundIconOn : ButtonAction {
		
		[SerializeField]
		private GameObject _setting_s0;
		
		[SerializeField]
		private SettingControlIcon _control_icon;
		
		public override void Action ()
		{
			base.Action ();
			_control_icon.DesableAudioVolume();
			_setting_s0.SetActive(true);
			this.gameObject.SetActive(false);
		}

		public void Active()
		{
			this.gameObject.SetActive(true);
			_setting_s0.SetActive(false);
		}

		public void Disable()
		{
			_setting_s0.SetActive(true);
			this.gameObject.SetActive(false);
		}

	}

}
