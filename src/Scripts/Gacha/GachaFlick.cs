/*
 * Turns flicks into opposite slides: a right flick slides the scouts LEFT, and a left flick slides
 * them RIGHT.
 */
using UnityEngine;

namespace Gacha
{
	public class GachaFlick : Flick
	{
		[SerializeField] private GachaManager _parent;
		
		public void FlickRight()
		{
			if(_parent != null)
			{
				_parent.SlideScout(GachaManager.DIR.LEFT);
			}
		}
		
		public void FlickLeft()
		{
			if(_parent != null)
			{
				_parent.SlideScout(GachaManager.DIR.RIGHT);
			}
		}
	}
}
