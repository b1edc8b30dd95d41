/*
 * Detects a horizontal swipe between mouse down and mouse up, and sends FlickRight or FlickLeft to
 * this object's components.
 */
using UnityEngine;

/// <summary>
/// 横フリックの検出（右へ払うとFlickRight、左へ払うとFlickLeftを送る）
/// </summary>
public class Flick : MonoBehaviour
{
	[SerializeField] private float _min_distance = 30f;		// フリックとみなす横の距離

	private Vector3 _touch_position;

	public virtual void OnMouseDown()
	{
		_touch_position = Input.mousePosition;
	}

	public virtual void OnMouseUp()
	{
		float distance = Input.mousePosition.x - _touch_position.x;
		// With the default 30, moving 40 pixels right sends FlickRight and moving 20 sends
		// nothing. Vertical movement is ignored.
		if (Mathf.Abs(distance) >= _min_distance)
		{
			SendMessage(distance > 0 ? "FlickRight" : "FlickLeft", SendMessageOptions.DontRequireReceiver);
		}
	}
}
