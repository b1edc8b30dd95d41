/*
 * Represents one choice button in the story choice menu. Init stores the adv id and index, sets
 * the label and optional icon, and resets the marker to not yet chosen. A click reloads the
 * current scene through AdvManager with that index and id. SetAlready then switches the chosen
 * marker.
 */
using UnityEngine;


namespace Adv
{
	public class ConfirmAdvSelectUnit : MonoBehaviour
	{
		[SerializeField] private TextUnit _text;
		[SerializeField] private GameObject _obj_icon;
		[SerializeField] private ButtonAction _button;
		[SerializeField] private GameObject _obj_not_yet;
		[SerializeField] private GameObject _obj_already;

		private int _select_index;
		private string _adv_id = string.Empty;


		public void Init( string a_adv_id, int a_select_index, string a_text, Sprite a_sprite, GameObject a_parent)
		{
			_adv_id = a_adv_id;
			_select_index = a_select_index;
			_text.SetText(a_text);

			// The icon object is optional; when present, its Renderer is treated as a
			// SpriteRenderer.
			if( _obj_icon != null ) {
				(_obj_icon.GetComponent<Renderer>() as SpriteRenderer).sprite = a_sprite;
			}

			// Init resets the marker, so SetAlready must be called after it.
			_obj_not_yet.SetActive(true);
			_obj_already.SetActive(false);

			_button.SetActionFunction(
				delegate()
				{
					AdvManager mgr_ = CommonManager.Instance as AdvManager;
					mgr_.LoadLevel(Application.loadedLevelName, _select_index, _adv_id);
				}
			);
		}

		public void SetAlready( bool a_already )
		{
			// The two markers are kept mutually exclusive.
			_obj_not_yet.SetActive(!a_already);
			_obj_already.SetActive(a_already);
		}
	}
}
