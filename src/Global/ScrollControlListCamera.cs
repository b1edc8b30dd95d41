/*
 * Turns vertical drags into list scrolling. SetTarget links this camera and the list to each
 * other, and DragStart records the touch height. Each Drag then passes the height change since the
 * last call to the list's AddPosY. Drag and IsButtonOutY only act between DragStart and
 * DragRelease.
 */
using UnityEngine;

/// <summary>
/// スクロールリストを見るカメラ（ドラッグでリストをスクロールさせる）
/// </summary>
public class ScrollControlListCamera : MonoBehaviour
{
	/// <summary>画面の高さ（ワールド座標）</summary>
	private const float SCREEN_HEIGHT_UNIT = 11.36f;

	private ScrollControlList _target;
	private bool _is_drag = false;
	private float _drag_start_y;
	private float _drag_last_y;

	/// <summary>
	/// 対象のリストを設定
	/// </summary>
	public void SetTarget(ScrollControlList a_list)
	{
		_target = a_list;
		a_list.SetCamera(this);
	}

	public void DragStart()
	{
		_is_drag = true;
		_drag_start_y = GetTouchY();
		_drag_last_y = _drag_start_y;
	}

	/// <summary>
	/// ドラッグした分リストをスクロールする
	/// </summary>
	public void Drag()
	{
		if (!_is_drag)
		{
			return;
		}
		float y = GetTouchY();
		_target.AddPosY(y - _drag_last_y);
		_drag_last_y = y;
	}

	public void DragRelease()
	{
		_is_drag = false;
	}

	/// <summary>
	/// ドラッグがボタンを離れたとみなす距離（a_dist）を超えたか
	/// </summary>
	public bool IsButtonOutY(float a_dist)
	{
		// Measures from the drag start, not from the last frame, so a slow drag still counts once
		// its total distance passes a_dist.
		return _is_drag && Mathf.Abs(GetTouchY() - _drag_start_y) > a_dist;
	}

	/// <summary>
	/// スクロールが端（上端か下端）にあるか
	/// </summary>
	public bool ChkThisCameraLimitY()
	{
		float rate = _target.GetRate().y;
		return rate <= 0f || rate >= 1f;
	}

	/// <summary>
	/// タッチ位置（ワールド座標の高さ）
	/// </summary>
	private float GetTouchY()
	{
		// Scales pixels to world units, so a touch halfway up the screen gives half of
		// SCREEN_HEIGHT_UNIT.
		return Input.mousePosition.y / Screen.height * SCREEN_HEIGHT_UNIT;
	}
}
