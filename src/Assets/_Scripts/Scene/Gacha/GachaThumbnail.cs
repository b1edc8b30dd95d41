/*
 * A clickable thumbnail for one scout entry that shows a normal or selected sprite and a new mark.
 * GachaManager calls Init once, SetScout when textures are ready, and UpdateData to place it and
 * mark the selection. A click asks the manager to slide to this entry. The new mark is kept off
 * through a stored FlagManager flag.
 */
using UnityEngine;

namespace Gacha
{
	public class GachaThumbnail : ButtonAction
	{
		[SerializeField]
		private SpriteRenderer _sprite_none;
		[SerializeField]
		private SpriteRenderer _sprite_selected;
		[SerializeField]
		private GameObject _obj_none;
		[SerializeField]
		private GameObject _obj_new;

		private GachaManager _parent;
		
		public enum NEW_STATE
		{
			OFF,
			ON,
		}

		public enum SELECT
		{
			NONE,
			SELECTED,
		}

		/// <summary>
		/// Stays -1 until SetScout runs, and the manager hides thumbnails in that state.
		/// </summary>
		private int _set_id = -1;
		private bool _set_new;

		public int SetId
		{
			get { return _set_id; }
		}

		public void Init(GachaManager a_parent)
		{
			_parent = a_parent;
			SetDecisionState(ButtonAction.State.NONE);
		}

		public void SetScout(int a_set_id, bool a_set_new, Texture2D a_texture_none, Texture2D a_texture_selected)
		{
			_set_id = a_set_id;
			_set_new = a_set_new;
			if (a_texture_none != null) { _sprite_none.sprite = Sprite.Create(a_texture_none, new Rect(0f, 0f, a_texture_none.width, a_texture_none.height), new Vector2(0.5f, 0.5f)); }
			if (a_texture_selected != null) { _sprite_selected.sprite = Sprite.Create(a_texture_selected, new Rect(0f, 0f, a_texture_selected.width, a_texture_selected.height), new Vector2(0.5f, 0.5f)); }
			SetNewState(_set_new ? NEW_STATE.ON : NEW_STATE.OFF, true);
			SetActionFunction(() =>
			{
				_parent.SlideScout(_set_id);
			});
		}

		private float _interval = 1.05f;
		/// <summary>
		/// Places the thumbnail 1.05 units further left per index, so index 2 is at x = -2.1. The
		/// thumbnail of the current entry is shown selected and sets the inherited _invalid_flg.
		/// </summary>
		public void UpdateData(int a_index, bool a_init = false)
		{
			gameObject.transform.localPosition = new Vector3(-_interval * a_index, 0f, 0f);
			if (_parent.now_set_id == _set_id)
			{
				if (!a_init)
				{
					SetNewState(NEW_STATE.OFF);
				}
				SetSelectState(true);
				_invalid_flg = true;
			}
			else
			{
				SetSelectState(false);
				_invalid_flg = false;
			}
		}

		/// <summary>
		/// An ON request becomes OFF when this set id's flag is already stored. Any OFF applied
		/// outside initialization stores the flag, so the mark stays off in later visits.
		/// </summary>
		public void SetNewState(NEW_STATE a_set, bool a_init = false)
		{
			if (a_set == NEW_STATE.ON)
			{
				bool is_visted = FlagManager.GetFlag(3, _set_id);
				if (is_visted)
				{
					a_set = NEW_STATE.OFF;
				}
			}

			_obj_none.SetActive(a_set == NEW_STATE.OFF);
			_obj_new.SetActive(a_set == NEW_STATE.ON);

			if (!a_init && a_set == NEW_STATE.OFF)
			{
				FlagManager.SetFlag(3, _set_id, true);
			}
		}

		public void SetSelectState(bool a_select)
		{
			// Switches the parent objects of the two sprites, so exactly one of them is visible.
			_sprite_selected.gameObject.transform.parent.gameObject.SetActive(a_select);
			_sprite_none.gameObject.transform.parent.gameObject.SetActive(!a_select);
		}

		// Use this for initialization
		void Awake()
		{
			base.Awake();
		}

		void Start()
		{
			base.Start();
		}

		// Update is called once per frame
		void Update()
		{
			base.Update();
		}
	}
}
