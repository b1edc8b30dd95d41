/*
 * Scroll bar that sits beside a ScrollControlList: its height shows what share of the list rows is
 * on view, and it moves down by up to _length as the list's scroll rate goes from 0 to 1, both
 * measured from the pose saved in Awake.
 */
using UnityEngine;

/// <summary>
/// スクロールリストの横に出すスクロールバー
/// </summary>
public class ScrollControlListBar : MonoBehaviour
{
	[SerializeField] private float _length = 1f;	// バーが動く長さ

	private ScrollControlList _list;
	private float _rate = 0f;
	private Vector3 _base_pos;
	private Vector3 _base_scale;

	void Awake()
	{
		_base_pos = transform.localPosition;
		_base_scale = transform.localScale;
	}

	/// <summary>
	/// 対象のリスト
	/// </summary>
	public void SetList(ScrollControlList a_list)
	{
		_list = a_list;
	}

	/// <summary>
	/// リストの長さに合わせてバーの長さを決める
	/// </summary>
	public void SetScale()
	{
		if (_list == null)
		{
			return;
		}
		// 5 visible rows of 20 list rows give 0.25; Max(1, …) stops an empty list dividing by
		// zero, and Clamp01 caps a short list at 1.
		float scale = Mathf.Clamp01((float)_list.GetRows() / Mathf.Max(1, _list.GetListRows()));
		transform.localScale = new Vector3(_base_scale.x, _base_scale.y * scale, _base_scale.z);
		// A bar at full height means everything fits, so it is hidden.
		SetBarActive(scale < 1f);
	}

	/// <summary>
	/// バーの位置を割合（0:上端 1:下端）で設定
	/// </summary>
	public void SetPos_fromRate(float a_rate)
	{
		_rate = Mathf.Clamp01(a_rate);
		// Rate 0.5 with length 2 places the bar 1 unit below its start.
		transform.localPosition = _base_pos - new Vector3(0f, _length * _rate, 0f);
	}

	public void SetBarActive(bool a_active)
	{
		gameObject.SetActive(a_active);
	}

	public float GetRate()
	{
		return _rate;
	}
}
