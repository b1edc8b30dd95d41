/*
 * Drags the assigned child with the pointer, and Reset puts it back at local origin with unit
 * scale.
 */
using UnityEngine;

/// <summary>
/// ピンチ操作（子を指でドラッグして動かす）
/// </summary>
public class Pinch : MonoBehaviour {
	private const float PIXEL_PER_UNIT = 100.0f;	//画面のピクセルと位置の比

	[SerializeField] private GameObject _child;	//動かす子
	private Vector3 _touch_pos;					//前のフレームのタッチ位置

	public GameObject GetChild() {
		return _child;
	}

	/// <summary>
	/// 位置と大きさを戻す
	/// </summary>
	public void Reset() {
		_child.transform.localPosition = Vector3.zero;
		_child.transform.localScale = Vector3.one;
	}

	private void Update() {
		if (Input.GetMouseButtonDown(0)) {
			_touch_pos = Input.mousePosition;
		}
		else if (Input.GetMouseButton(0)) {
			// Each held frame adds the pixel movement since the last frame divided by
			// PIXEL_PER_UNIT, so 50 px right moves 0.5 units; the press frame only records the
			// start, so there is no jump.
			_child.transform.localPosition += (Input.mousePosition - _touch_pos) / PIXEL_PER_UNIT;
			_touch_pos = Input.mousePosition;
		}
	}
}
