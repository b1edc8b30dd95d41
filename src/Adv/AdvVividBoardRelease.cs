/*
 * Shows a board-release banner with one name label. It is hidden by Init and shown by Play, which
 * first hands the finish callback to the animation component.
 */
using UnityEngine;


namespace Adv
{
	public class AdvVividBoardRelease : MonoBehaviour
	{
		[SerializeField] private TextUnit _text_name;
		[SerializeField] private AnimationCallback _anim_callback;


		public void Init( string a_name=null )
		{
			// A null name leaves whatever text the label already holds.
			if( a_name != null ) {
				_text_name.SetText(a_name);
			}

			Stop();
		}

		public void Play( System.Action a_finish_callback=null )
		{
			_anim_callback.SetCallbackAnimationFinish(a_finish_callback);
			gameObject.SetActive(true);
		}

		public void Stop()
		{
			gameObject.SetActive(false);
		}
	}
}
