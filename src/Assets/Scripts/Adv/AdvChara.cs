/*
 * Displays one scenario participant, either a character through CharaBase or an item image through
 * AdvItem, and moves it between stage positions. Init decodes a packed parameter and routes to
 * InitChara or InitItem. Each of these sets _type, clears the other component and picks a fixed
 * baseline height. Later calls check _type to decide which component to act on. Positioning,
 * movement, jump and shake go through the TransUnit2D fetched in Awake, so Awake must have run
 * first.
 */
using UnityEngine;

namespace Adv
{
	public class AdvChara : MonoBehaviour
	{
		public enum TYPE
		{
			CHARA,
			ITEM,
			NONE = -1,
		}

		[SerializeField]
		CharaBase	_chara			= null;
		[SerializeField]
		AdvItem		_item			= null;

		/// <summary>
		/// Decides which component GetGameObject, SetDere, SetMouthAnim and GetFace use; with NONE
		/// they do nothing or return NONE or null.
		/// </summary>
		TYPE		_type			= TYPE.NONE;
		StdAdv.POS	_pos			= StdAdv.POS.NONE;

		/// <summary>
		/// Vertical coordinate sent with every horizontal position; InitChara and InitItem each set
		/// it.
		/// </summary>
		float		_base_line		= 0;
		TransUnit2D	_trans			= null;

		public void Init(TYPE a_type, int a_chara, int a_param)
		{
			// a_param packs two values: the last two digits are the face, and dere is on only when
			// the hundreds part equals 1. For example, 105 gives face 5 with dere on, while 205
			// gives face 5 with dere off.
			if (a_type == TYPE.CHARA)
			{
				StdChara.FACE face = (StdChara.FACE)(a_param % 100);
				bool dere = Mathf.FloorToInt(a_param / 100) == 1;
				this.InitChara(a_chara, face, dere);
			}
			else if (a_type == TYPE.ITEM)
			{
				this.InitItem(a_chara);
			}
		}

		public void InitChara(int a_chara, StdChara.FACE a_face, bool a_dere)
		{
			_type = TYPE.CHARA;

			// The unused component is reset with id -1 so only one of the two shows.
			_chara.Init(a_chara, a_face);
			_chara.SetDere(a_dere);
			_item.Init(-1, null);

			_base_line = -4.2f;
			Common.SetLayer(this.gameObject, "Scroll");
		}

		public void InitItem(int a_item_id)
		{
			Sprite sprite = null;
			if (a_item_id != -1)
			{
				// The id is zero-padded to four digits, so 12 becomes scenario/0012.png. The
				// cached entry must already be a dictionary holding a Texture2D under "img".
				string url = Common.GetDataServerURL(string.Format("scenario/{0:D4}.png", a_item_id), "cmn/");
				System.Collections.Generic.Dictionary<string, object> data = (System.Collections.Generic.Dictionary<string, object>)Singleton<DataCache>.GetInstance().getData(url);
				Texture2D texture = data["img"] as Texture2D;
				Rect rect = new Rect(0, 0, texture.width, texture.height);
				// The pivot sits at the centre of the full texture.
				sprite = Sprite.Create(texture, rect, new Vector2(0.5f, 0.5f));
			}

			_type = TYPE.ITEM;

			_chara.Init(-1, StdChara.FACE.BASIC);
			_item.Init(a_item_id, sprite);

			_base_line = 0.7f;
			Common.SetLayer(this.gameObject, "Scroll");
		}

		public void Delete()
		{
			_type = TYPE.NONE;

			_chara.Init(-1, StdChara.FACE.BASIC);
			_item.Init(-1, null);

			this.SetPos(StdAdv.POS.OUT, true);
		}

		public TYPE GetCharaType()
		{
			return _type;
		}

		public int GetId()
		{
			return _chara.GetChara();
		}

		public GameObject GetGameObject()
		{
			if (_type == TYPE.CHARA)
			{
				return _chara.GetBase();
			}
			else if (_type == TYPE.ITEM)
			{
				return _item.gameObject;
			}
			return null;
		}

		public void SetDere(bool a_dere)
		{
			if (_type == TYPE.CHARA)
			{
				_chara.SetDere(a_dere);
			}
		}

		public void SetMouthAnim(bool a_anim)
		{
			if (_type == TYPE.CHARA)
			{
				_chara.SetMouthAnim(a_anim);
			}
		}

		public StdChara.FACE GetFace()
		{
			if (_type == TYPE.CHARA)
			{
				return (StdChara.FACE)_chara.GetFace();
			}
			return StdChara.FACE.NONE;
		}

		public void SetPos(StdAdv.POS a_pos, bool a_update = true)
		{
			// With a_update false only the logical position changes; Move uses this to record the
			// destination before its tween starts.
			_pos = a_pos;

			if (a_update)
			{
				_trans.SetPos(StdAdv.GetPosition(_pos, this.GetGameObject()), _base_line);
			}
		}

		public StdAdv.POS GetPos()
		{
			return _pos;
		}

		public void Move(StdAdv.POS a_pos_from, StdAdv.POS a_pos_to, float a_frame, TransUnit2D.DelegateFunc a_func = null)
		{
			// The current position must be read before SetPos below overwrites it with the
			// destination.
			if (a_pos_from == StdAdv.POS.NONE)
			{
				a_pos_from = this.GetPos();
			}

			this.SetPos(a_pos_to, false);

			Vector2 pos_to = new Vector2(StdAdv.GetPosition(a_pos_to, this.GetGameObject()), _base_line);
			Vector2 pos_from = new Vector2(StdAdv.GetPosition(a_pos_from, this.GetGameObject()), _base_line);

			_trans.Move(this.gameObject, pos_from, pos_to, a_frame, iTween.EaseType.easeOutSine, iTween.LoopType.none);
			// The horizontal distance is passed as the z rotation, so moving from x -2 to x 3
			// passes 5 and longer moves tilt further.
			_trans.RotateFrom(this.gameObject, new Vector3(0, 0, pos_to.x - pos_from.x), a_frame, iTween.EaseType.easeInOutBack, iTween.LoopType.none);

			// Only the move tween reports completion to a_func; the rotation has no callback.
			_trans.SetMoveOnCompleteFunction(a_func);
		}

		public void MoveComp()
		{
			_trans.MoveStop(this.gameObject, true);
			_trans.RotateStop(this.gameObject, true);
		}

		public void Jump(TransUnit2D.DelegateFunc a_func = null)
		{
			Vector2 pos = Vector2.zero;
			pos.y += 0.12f;
			// Offsets 0.12 upward over 0.09 with ping-pong looping; 3 is passed through as the
			// final argument.
			_trans.MoveOffsetTo(this.gameObject, pos, 0.09f, iTween.EaseType.easeOutSine, iTween.LoopType.pingPong, 3);

			_trans.SetMoveOffsetOnCompleteFunction(a_func);
		}

		public void JumpComp()
		{
			_trans.MoveOffsetStop(this.gameObject, true);
		}

		public void Shake(float a_power)
		{
			_trans.Shake(a_power);
		}

		public void ShakeComp()
		{
			_trans.ShakeStop();
		}

		void Awake()
		{
			_trans = this.gameObject.GetComponent<TransUnit2D>();
			// Starts at x -10 with whatever _base_line holds now, which is 0 unless an Init has
			// already run.
			_trans.SetPos(-10, _base_line);
			_trans.SetScale(new Vector2(0.8f, 0.8f));
			_trans.SetRotate(Vector3.zero);
			_trans.SetColor(Color.white);
		}
	}
}
