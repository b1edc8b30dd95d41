/*
 * A toggle half: after the base click it shows _setting_sw1 and hides itself.
 */
using UnityEngine;

namespace Setting
{
	public class SettingSwitchButtonOff : ButtonAction
	{
		[SerializeField]
		private GameObject _setting_sw1;

		public override void Action ()
		{
			base.Action ();
			_setting_sw1.SetActive(true);
			this.gameObject.SetActive(false);
		}
	}
}
