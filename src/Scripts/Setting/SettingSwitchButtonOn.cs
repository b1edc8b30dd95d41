/*
 * A toggle half: after the base click it shows _setting_sw0 and hides itself.
 */
using UnityEngine;

namespace Setting
{ 
	public class SettingSwitchButtonOn : ButtonAction
	{
		[SerializeField]
		private GameObject _setting_sw0;
		
		public override void Action ()
		{
			base.Action ();
			_setting_sw0.SetActive(true);
			this.gameObject.SetActive(false);
		}
	}
}
