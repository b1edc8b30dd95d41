/*
 * Fades a sprite's colour in and out with a TransUnit2D tween, and Update copies the tweened
 * colour onto the SpriteRenderer whenever they differ. FadeOut stores the colour that FadeIn later
 * reuses. _running marks a started fade so FadeComp only stops one that is active.
 */
using UnityEngine;

namespace Adv
{
    public class AdvFade : MonoBehaviour
    {
		[SerializeField]
		TransUnit2D	_trans		= null;
		bool		_running	= false;
		private Color _color = Color.clear;

		/* public */

		public void FadeOut(Color a_color, float a_time, TransUnit2D.DelegateFunc a_func = null)
		{
			_running = true;

			// The given colour starts transparent and tweens to alpha 1.
			a_color.a = 0;
			_color = a_color;
			_trans.SetColor(_color);
			_trans.FadeTo(base.gameObject, 1, a_time, iTween.EaseType.linear);
			_trans.SetFadeOnCompleteFunction(a_func);
		}

		public void FadeIn(float a_time, TransUnit2D.DelegateFunc a_func = null)
		{
			_running = true;

			// Reuses the colour from the last FadeOut, or opaque black if none ran, since
			// Color.clear is black at alpha 0.
			_color.a = 1;
			_trans.SetColor(_color);
			_trans.FadeTo(base.gameObject, 0, a_time, iTween.EaseType.linear);
			_trans.SetFadeOnCompleteFunction(a_func);
		}

		public void FadeComp()
		{
			if (_running)
			{
				// Copies the current colour at once instead of waiting for the next Update.
				_trans.FadeStop(base.gameObject);

				(base.GetComponent<Renderer>() as SpriteRenderer).color = _trans.GetColor(base.gameObject);
			}
            _running = false;
		}

		/* private */

		private void Awake()
		{
			_trans.SetColor(Color.clear);
		}
        private void Start()
        {
		}
		private void Update()
		{
			if ((base.GetComponent<Renderer>() as SpriteRenderer).color != _trans.GetColor(base.gameObject))
			{
				(base.GetComponent<Renderer>() as SpriteRenderer).color = _trans.GetColor(base.gameObject);
			}
		}
	}
}
