/*
 * Pages through a horizontal row of pages by sliding this object's local x, where page i sits at
 * base x plus i times _width. Buttons, swipes and ListMoveIndex all set _index and start an eased
 * move that Update advances each frame. Init and ScrollIn reuse the same move, and the buttons are
 * hidden at the first and last page.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 横に並んだページを切り替えるスクロール（このオブジェクト＝カメラを横に動かす）
/// </summary>
public class ScrollControl : MonoBehaviour
{
	/// <summary>ページを移る時間(秒)</summary>
	private const float MOVE_TIME = 0.2f;
	/// <summary>ページを移るのに必要なスワイプ量（ページ幅に対する割合）</summary>
	private const float SWIPE_RATE = 0.2f;

	[SerializeField] private float _width = 6.4f;	// ページの間隔

	private List<GameObject> _list = new List<GameObject>();
	private ButtonAction[] _buttons;
	private int _index = 0;
	private Vector3 _base_pos;
	private float _move_from_x;
	private float _move_to_x;
	private float _move_time;
	private float _move_now;
	private float _touch_x;
	private float _touch_pos_x;

	void Awake()
	{
		_base_pos = transform.localPosition;
		_move_from_x = _move_to_x = _base_pos.x;
	}

	void Update()
	{
		// Update is idle once the move has run its full time; OnMouseDown sets both values to 0 to
		// stop a running move during a drag.
		if (_move_now >= _move_time)
		{
			return;
		}
		_move_now += Time.deltaTime;
		float rate = Mathf.Clamp01(_move_now / _move_time);
		// Sine easing starts fast and slows down: halfway through the time, about 71% of the
		// distance is covered.
		SetPosX(Mathf.Lerp(_move_from_x, _move_to_x, Mathf.Sin(rate * Mathf.PI * 0.5f)));
	}

	/// <summary>
	/// 初期化（a_index:最初のページ a_set_pos:すぐにその位置へ置く）
	/// </summary>
	public void Init(int a_index, bool a_set_pos = false)
	{
		_index = a_index;
		if (a_set_pos)
		{
			MoveX(GetPageX(_index), 0f);
		}
		UpdateButton();
	}

	/// <summary>
	/// 今のページへスクロールして入る
	/// </summary>
	public void ScrollIn(float a_time)
	{
		MoveX(GetPageX(_index), a_time);
	}

	/// <summary>
	/// 指定のページへ移る
	/// </summary>
	public void ListMoveIndex(int a_index, float a_time = MOVE_TIME)
	{
		if (_list.Count > 0)
		{
			// Clamping needs at least one page; with an empty list the index is kept as given.
			a_index = Mathf.Clamp(a_index, 0, _list.Count - 1);
		}
		_index = a_index;
		MoveX(GetPageX(_index), a_time);
		UpdateButton();
	}

	/// <summary>
	/// ページを追加
	/// </summary>
	public void Add(GameObject a_obj, bool a_set_layer = false)
	{
		if (a_set_layer)
		{
			Common.SetLayer(a_obj, gameObject);
		}
		_list.Add(a_obj);
		UpdateButton();
	}

	/// <summary>
	/// ページを追加して並び順の位置に置く（a_set_x/a_set_y:その座標を置きなおす）
	/// </summary>
	public void AddWithPosition(GameObject a_obj, bool a_set_layer, bool a_set_x = true, bool a_set_y = false)
	{
		Vector3 pos = a_obj.transform.position;
		// The new page goes in the slot after the last one, so with 2 pages and width 6.4 it gets
		// base x plus 12.8.
		if (a_set_x) pos.x = GetPageX(_list.Count);
		if (a_set_y) pos.y = _base_pos.y;
		a_obj.transform.position = pos;
		Add(a_obj, a_set_layer);
	}

	/// <summary>
	/// 左右のボタンを登録（[0]:前のページ [1]:次のページ）
	/// </summary>
	public void RegButton(ButtonAction[] a_buttons)
	{
		_buttons = a_buttons;
		_buttons[0].SetActionFunction(() => { ListMoveIndex(_index - 1); });
		_buttons[1].SetActionFunction(() => { ListMoveIndex(_index + 1); });
		UpdateButton();
	}

	public List<GameObject> GetList()
	{
		return _list;
	}

	/// <summary>
	/// 選択中のページ
	/// </summary>
	public GameObject GetSelectList()
	{
		// Needs a non-empty list with _index in range.
		return _list[_index];
	}

	/* スワイプ */

	public void OnMouseDown()
	{
		_touch_x = GetTouchX();
		_touch_pos_x = transform.localPosition.x;
		_move_time = _move_now = 0f;
	}

	public void OnMouseDrag()
	{
		// Moving opposite to the finger makes the pages follow it.
		SetPosX(_touch_pos_x - (GetTouchX() - _touch_x));
	}

	/// <summary>
	/// スワイプした向きのページへ移る
	/// </summary>
	public void OnMouseUp()
	{
		float move = _touch_x - GetTouchX();
		// move is positive when the finger went left. GetTouchX maps the screen width to _width,
		// so the threshold is 20% of the screen. On a 1000 px screen, a 300 px swipe left gives
		// 1.92, which exceeds 1.28, and goes to the next page. Smaller swipes snap back to the
		// current page.
		if (move > _width * SWIPE_RATE)
		{
			ListMoveIndex(_index + 1);
		}
		else if (move < -_width * SWIPE_RATE)
		{
			ListMoveIndex(_index - 1);
		}
		else
		{
			ListMoveIndex(_index);
		}
	}

	private float GetPageX(int a_index)
	{
		return _base_pos.x + _width * a_index;
	}

	private void MoveX(float a_x, float a_time)
	{
		_move_from_x = transform.localPosition.x;
		_move_to_x = a_x;
		_move_time = a_time;
		_move_now = 0f;
		// A time of zero or less snaps at once, and Update stays idle because _move_now already
		// equals or exceeds _move_time.
		if (a_time <= 0f)
		{
			SetPosX(a_x);
		}
	}

	private void SetPosX(float a_x)
	{
		Vector3 pos = transform.localPosition;
		pos.x = a_x;
		transform.localPosition = pos;
	}

	/// <summary>
	/// 端のページでは外側のボタンを隠す
	/// </summary>
	private void UpdateButton()
	{
		if (_buttons == null)
		{
			return;
		}
		_buttons[0].gameObject.SetActive(_index > 0);
		_buttons[1].gameObject.SetActive(_index < _list.Count - 1);
	}

	/// <summary>
	/// タッチ位置（ワールド座標の横位置）
	/// </summary>
	private float GetTouchX()
	{
		return Input.mousePosition.x / Screen.width * _width;
	}
}
