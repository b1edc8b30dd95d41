/*
 * Lays rows out on a grid of _cols columns spaced _width by _height, and scrolls them by raising
 * the list's own local position by _pos_y, which is clamped between zero and the height of the
 * rows that do not fit. Rows are either registered one by one (AddNum, with their renderers culled
 * by UpdateObject), or come from a fixed pool of clones made by CreateBaseObject that
 * UpdateBaseObject fills from a data list as the scroll moves. Awake records the start position
 * and links the bar and camera back to this list. SetPosY is the single path that clamps, moves,
 * updates the bar and refreshes rows, and AddPosY and SetPosY_fromRate go through it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 縦スクロールのリスト（行を並べ、スクロール位置を持つ）
/// </summary>
public class ScrollControlList : MonoBehaviour
{
	/// <summary>使い回しオブジェクトにデータを設定する関数</summary>
	public delegate void ObjectFunc(ScrollControlListObject a_self, object a_data);

	[SerializeField] private float _width = 1f;			// 列の間隔
	[SerializeField] private float _height = 1f;		// 行の間隔
	[SerializeField] private int _cols = 1;				// 列数
	[SerializeField] private int _rows = 5;				// 表示する行数
	[SerializeField] private ScrollControlListBar _bar;
	[SerializeField] private ScrollControlListCamera _camera;

	/// <summary>
	/// Row count that drives layout and scroll length; it can exceed _obj_list.Count, as in pooled
	/// mode where SetBaseObjectList sets it to the data count with no rows registered.
	/// </summary>
	private int _num = 0;
	private List<GameObject> _obj_list = new List<GameObject>();
	/// <summary>
	/// Filled by AddNum; SetNum and ClearObjectList leave it as is, and only RemoveObjectList and
	/// ClearRendererList empty it.
	/// </summary>
	private List<Renderer> _renderer_list = new List<Renderer>();
	/// <summary>
	/// Scroll distance from the top in local units, kept between 0 and GetScrollMax().
	/// </summary>
	private float _pos_y = 0f;
	/// <summary>
	/// Local position captured in Awake; UpdatePos adds the offset and scroll to it.
	/// </summary>
	private Vector3 _base_pos;
	private Vector3 _parent_offset = Vector3.zero;
	/// <summary>
	/// Any nonzero value flips the sign of drag amounts in AddPosY.
	/// </summary>
	private int _reverse_offset = 0;
	private GameObject _obj_list_none;

	private bool _use_base_object = false;
	private List<ScrollControlListObject> _base_obj_list = new List<ScrollControlListObject>();
	private List<object> _base_data_list = new List<object>();
	private ObjectFunc _create_func;
	private ObjectFunc _update_func;

	/// <summary>リストが空の時に表示するオブジェクト</summary>
	public GameObject obj_list_none
	{
		set
		{
			_obj_list_none = value;
			// Applies the visibility rule to the new object at once, so assigning it after rows
			// exist still hides it.
			UpdateListNone();
		}
	}

	void Awake()
	{
		_base_pos = transform.localPosition;
		if (_bar != null)
		{
			_bar.SetList(this);
		}
		if (_camera != null)
		{
			_camera.SetTarget(this);
		}
	}

	/* 行の数・登録 */

	/// <summary>
	/// 行の数（登録した行はその数までにする。続けてAddNumで登録し直せる）
	/// </summary>
	public void SetNum(int a_num)
	{
		_num = a_num;
		// Only forgets surplus entries; the objects themselves stay in the scene.
		if (_obj_list.Count > a_num)
		{
			_obj_list.RemoveRange(a_num, _obj_list.Count - a_num);
		}
		UpdateListNone();
	}

	public int GetNum()
	{
		return _num;
	}

	/// <summary>
	/// 表示する行数
	/// </summary>
	public int GetRows()
	{
		return _rows;
	}

	/// <summary>
	/// リスト全体の行数（列数で折り返した数）
	/// </summary>
	public int GetListRows()
	{
		// Ceiling division: 7 items in 3 columns gives (7 + 2) / 3 = 3 rows.
		return (_num + _cols - 1) / _cols;
	}

	/// <summary>
	/// 行をリストの子にしてa_index番目の位置に置く
	/// </summary>
	public void SetObjectParam(ref GameObject a_obj, int a_index)
	{
		// Setting transform.parent keeps the world transform, so under a scaled parent the local
		// scale would change; it is saved here and restored after.
		Vector3 scale = a_obj.transform.localScale;
		a_obj.transform.parent = transform;
		a_obj.transform.localScale = scale;
		a_obj.transform.localPosition = GetListPos(a_index);
		Common.SetLayer(a_obj, gameObject);
	}

	/// <summary>
	/// 行を登録して数を増やす
	/// </summary>
	public void AddNum(GameObject a_obj)
	{
		_obj_list.Add(a_obj);
		_renderer_list.AddRange(a_obj.GetComponentsInChildren<Renderer>(true));
		_num++;
		UpdateListNone();
	}

	/// <summary>
	/// 行を登録して数を増やす（a_x, a_y:置く位置、-1はそのまま）
	/// </summary>
	public void AddNum(GameObject a_obj, float a_x, float a_y)
	{
		Vector3 pos = a_obj.transform.localPosition;
		// -1 means keep that axis, so -1 itself can never be set as a coordinate.
		if (a_x != -1f) pos.x = a_x;
		if (a_y != -1f) pos.y = a_y;
		a_obj.transform.localPosition = pos;
		AddNum(a_obj);
	}

	/// <summary>
	/// a_index番目の行の位置（-1で次に追加する位置）
	/// </summary>
	public Vector3 GetListPos(int a_index = -1)
	{
		if (a_index < 0)
		{
			a_index = _num;
		}
		// Integer division picks the row: index 4 with 3 columns, width 2, height 1.5 gives x = 1
		// * 2 = 2 and y = -1 * 1.5 = -1.5.
		return new Vector3((a_index % _cols) * _width, -(a_index / _cols) * _height, 0f);
	}

	public List<GameObject> GetObjectList()
	{
		return _obj_list;
	}

	/// <summary>
	/// 登録した行を忘れる（オブジェクトは消さない）
	/// </summary>
	public void ClearObjectList()
	{
		_obj_list.Clear();
		UpdateListNone();
	}

	/// <summary>
	/// 登録した行を削除する
	/// </summary>
	public void RemoveObjectList()
	{
		foreach (GameObject obj in _obj_list)
		{
			Destroy(obj);
		}
		_obj_list.Clear();
		_renderer_list.Clear();
	}

	public void ClearRendererList()
	{
		_renderer_list.Clear();
	}

	/// <summary>
	/// 表示範囲の行だけ描画する
	/// </summary>
	public void UpdateObject()
	{
		// Since the list moves up by _pos_y, list-local y from -_pos_y down to -_pos_y -
		// _rows*_height is on view; one extra row of margin is kept above and below. With _pos_y
		// 3, _height 1 and _rows 5 the window is -2 down to -9.
		float top = -_pos_y + _height;
		float bottom = -_pos_y - (_rows + 1) * _height;
		foreach (Renderer renderer in _renderer_list)
		{
			// Skips entries whose objects were destroyed but are still in the list.
			if (renderer == null) continue;
			float y = renderer.transform.position.y - transform.position.y;	// リスト内の位置
			renderer.enabled = (y <= top && y >= bottom);
		}
	}

	private void UpdateListNone()
	{
		if (_obj_list_none != null)
		{
			// Shown only when there is neither a row count nor a registered row.
			_obj_list_none.SetActive(_num == 0 && _obj_list.Count == 0);
		}
	}

	/* スクロール */

	public ScrollControlListBar GetBar()
	{
		return _bar;
	}

	public void SetCamera(ScrollControlListCamera a_camera)
	{
		_camera = a_camera;
	}

	public ScrollControlListCamera GetCamera()
	{
		return _camera;
	}

	/// <summary>
	/// スクロールできる長さ
	/// </summary>
	private float GetScrollMax()
	{
		// 12 list rows with 5 on view and height 1 allow 7 units; a list that fits gives 0, so no
		// scroll.
		return Mathf.Max(0f, (GetListRows() - _rows) * _height);
	}

	/// <summary>
	/// スクロール位置（上端から）
	/// </summary>
	public void SetPosY(float a_y, bool a_update_bar = true, bool a_update_object = true)
	{
		// Clamping here keeps _pos_y in range for every caller, including rates outside 0 to 1.
		_pos_y = Mathf.Clamp(a_y, 0f, GetScrollMax());
		UpdatePos();
		if (a_update_bar && _bar != null)
		{
			// Callers pass false to move the list without pushing the position back to the bar.
			_bar.SetPos_fromRate(GetRate().y);
		}
		if (a_update_object)
		{
			UpdateObject();
			// Without force, pooled rows only reload data when their index changed.
			UpdateBaseObject(false);
		}
	}

	/// <summary>
	/// スクロール位置を割合（0:上端 1:下端）で設定
	/// </summary>
	public void SetPosY_fromRate(float a_rate, bool a_update_bar = true, bool a_update_object = true)
	{
		SetPosY(GetScrollMax() * a_rate, a_update_bar, a_update_object);
	}

	/// <summary>
	/// スクロール位置の割合（y 0:上端 1:下端）
	/// </summary>
	public Vector2 GetRate()
	{
		float max = GetScrollMax();
		// An unscrollable list reports 0 rather than dividing by zero; x is always 0.
		return new Vector2(0f, max > 0f ? _pos_y / max : 0f);
	}

	/// <summary>
	/// スクロール位置をずらす量
	/// </summary>
	public void SetParentOffset(Vector3 a_offset)
	{
		_parent_offset = a_offset;
		// A new offset puts the list back at its top.
		_pos_y = 0f;
		UpdatePos();
	}

	/// <summary>
	/// スクロールの向きを反転させる（1で反転）
	/// </summary>
	public void SetReverseOffset(int a_reverse)
	{
		_reverse_offset = a_reverse;
	}

	/// <summary>
	/// スクロール位置をリストの位置へ反映
	/// </summary>
	public void UpdatePos()
	{
		// Re-clamped because the row count may have shrunk since the last SetPosY.
		_pos_y = Mathf.Clamp(_pos_y, 0f, GetScrollMax());
		transform.localPosition = _base_pos + _parent_offset + new Vector3(0f, _pos_y, 0f);
	}

	/// <summary>
	/// ドラッグ量だけスクロールする
	/// </summary>
	public void AddPosY(float a_add)
	{
		// With reversal set, a drag of 0.5 scrolls by -0.5.
		SetPosY(_pos_y + (_reverse_offset != 0 ? -a_add : a_add), true, true);
	}

	/* 使い回しオブジェクト */

	public void SetUseBaseObject(bool a_use)
	{
		_use_base_object = a_use;
	}

	/// <summary>
	/// 使い回すオブジェクトをa_num個作る（a_create_func:データが割り当てられた時の作成、a_update_func:表示の更新）
	/// </summary>
	public void CreateBaseObject(GameObject a_src, int a_num, ObjectFunc a_update_func, ObjectFunc a_create_func)
	{
		_create_func = a_create_func;
		_update_func = a_update_func;
		// Earlier pool entries are dropped from the list but not destroyed.
		_base_obj_list.Clear();
		for (int i = 0; i < a_num; i++)
		{
			GameObject obj = Instantiate(a_src) as GameObject;
			// Clone i starts at slot i and stays inactive until UpdateBaseObject gives it data.
			SetObjectParam(ref obj, i);
			obj.SetActive(false);
			_base_obj_list.Add(obj.AddComponent<ScrollControlListObject>());
		}
	}

	/// <summary>
	/// 表示するデータを設定
	/// </summary>
	public void SetBaseObjectList(List<object> a_data_list)
	{
		// Keeps the caller's list itself, so later changes to it are seen; pooled rows are not
		// refreshed here.
		_base_data_list = a_data_list;
		// Sets the scroll length from the data count.
		SetNum(a_data_list.Count);
	}

	/// <summary>
	/// スクロール位置に合わせて使い回しオブジェクトにデータを割り当てる（a_force:全て設定しなおす）
	/// </summary>
	public void UpdateBaseObject(bool a_force = false)
	{
		if (!_use_base_object)
		{
			return;
		}
		// First data index of the topmost visible row: _pos_y 3.4, height 1 and 2 columns give
		// floor(3.4) * 2 = 6.
		int top = Mathf.FloorToInt(_pos_y / _height) * _cols;
		for (int i = 0; i < _base_obj_list.Count; i++)
		{
			ScrollControlListObject one = _base_obj_list[i];
			int index = top + i;
			// Pool slots past the end of the data are hidden.
			if (index >= _base_data_list.Count)
			{
				one.gameObject.SetActive(false);
				continue;
			}
			one.transform.localPosition = GetListPos(index);
			one.gameObject.SetActive(true);
			// A slot moved to a new index runs the create callback and then the update callback.
			if (one.index != index)
			{
				one.index = index;
				_create_func(one, _base_data_list[index]);
				_update_func(one, _base_data_list[index]);
			}
			else if (a_force)
			{
				// Forced refresh reruns only the update callback for slots whose index did not
				// change.
				_update_func(one, _base_data_list[index]);
			}
		}
	}
}
