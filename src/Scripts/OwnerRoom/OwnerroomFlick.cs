/*
 * Turns a press and release on this object into a click or a directional flick. Down records the
 * start position and time. Up is ignored unless a Down came first; it fires the click callback for
 * a short, still press. If the distance is in the flick range, it then runs the first rule whose
 * angle window contains the drag angle.
 */
using UnityEngine;
using GameLib;
using System.Collections.Generic;

/// <summary>
/// One flick direction: _deg is a target angle on getDeg's 0 to 360 scale, and _callback runs when
/// a flick lands inside its window.
/// </summary>
[System.Serializable]
public class OwnerroomFlickCallBackRule {
	public int _deg;
	public Callback _callback;

	public delegate void Callback();
}

public class OwnerroomFlick : MonoBehaviour {
	[SerializeField] private float _validity_touch_time = 0.5f;
	[SerializeField] private float _validity_touch_distance = 20f;
	/// <summary>
	/// Awake overwrites these three with 5, 450 and 25, so inspector values for them are not kept.
	/// </summary>
	[SerializeField] private float _validity_flick_min_distance = 30f;
	[SerializeField] private float _validity_flick_max_distance = 300f;
	[SerializeField] private int _validity_flick_deg_range = 20;

	public delegate void Callback();

	public Callback _click_callback;
	public Callback _on_mouse_up_callback;
	public Callback _on_mouse_down_callback;

	private float _touch_time;
	private bool _is_touch = false;

	private Vector3 _touch_position;

	private List<OwnerroomFlickCallBackRule> _rules = new List<OwnerroomFlickCallBackRule>();
	/// <summary>
	/// Cleared on each Down and set only when a rule fires.
	/// </summary>
	private bool _is_flick = false;

	public virtual void Awake () {
		_validity_flick_min_distance = 5;
		_validity_flick_max_distance = 450;
		_validity_flick_deg_range = 25;
	}
	
	/// <summary>
	/// Unity sends OnMouseUp to the pressed object even if the release happens off it.
	/// </summary>
	public virtual void OnMouseUp () {
		Up ();
	}
	
	public virtual void OnMouseDown () {
		Down ();
	}

	void Down () {
		if (_on_mouse_down_callback != null) {
			_on_mouse_down_callback ();
		}
		_touch_position = Input.mousePosition;
		_touch_time = Time.time;
		_is_touch = true;
		_is_flick = false;
	}
	
	void Up () {
		if (! _is_touch) {
			return;	
		}
		if (_on_mouse_up_callback != null) {
			_on_mouse_up_callback ();	
		}
		Vector3 _touch_end_position = Input.mousePosition;
		float time = Time.time - _touch_time;
		float distance = Vector3.Distance (_touch_position, _touch_end_position);
		int deg = getDeg (_touch_position, _touch_end_position);
		
		// Not exclusive with flicks: with the Awake limits, a quick 10-pixel drag is both a click
		// and a flick.
		if (_click_callback != null && ValidateTouch (time, distance)) {
			_click_callback ();
		}
		
		if (ValidateFlick ()) {
			// Rules are tried in insertion order, and only the first match fires.
			foreach (OwnerroomFlickCallBackRule rule in _rules) {
				if (ValidateFlickDeg (rule._deg, deg)) {
					rule._callback ();
					_is_flick = true;
					break;
				}
			}
		}
		
		_is_touch = false;
	}
	
	//タッチしている間の秒数と移動した距離でタッチが有効か判断する
	private bool ValidateTouch (float deltaTime, float distance) {
		if (_validity_touch_time < deltaTime) {
			return false;
		}
		
		if (_validity_touch_distance < distance) {
			return false;
		}
		return true;
	}
	
	public bool IsFlickLength () {
		Vector3 _touch_end_position = Input.mousePosition;
		float distance = Vector3.Distance (_touch_position, _touch_end_position);
		return _validity_flick_min_distance < distance && distance < _validity_flick_max_distance;
	}
	
	private bool ValidateFlick () {
		bool result = IsFlickLength();
		return result;
	}
	
	/// <summary>
	/// The window is strictly inside ruleDeg plus or minus the range, then retried shifted up by
	/// 360. With range 25, rule 0 misses 350 in (-25, 25) but catches it in (335, 385).
	/// </summary>
	private bool ValidateFlickDeg (int ruleDeg, int deg) {
		int a = ruleDeg - _validity_flick_deg_range;
		int b = ruleDeg + _validity_flick_deg_range;
		
		if (a < deg && deg < b) {
			return true;
		}
		
		a += 360;
		b += 360;
		
		return a < deg && deg < b;
	}
	
	/// <summary>
	/// Whole degrees clockwise from straight up, on 0 to 360: up gives 360, right 90, down 180,
	/// left 270.
	/// </summary>
	private int getDeg (Vector3 a, Vector3 b) {
		return (Mathf.RoundToInt(180.0f + Mathf.Atan2 (a.x - b.x, a.y - b.y) * 57.2957795f));
	}
	
	public bool IsFlick () {
		return _is_flick;
	}
	
	public bool IsClick () {
		Vector3 _touch_end_position = Input.mousePosition;
		float time = Time.time - _touch_time;
		float distance = Vector3.Distance (_touch_position, _touch_end_position);
		int deg = getDeg (_touch_position, _touch_end_position);
		return ValidateTouch (time, distance);
	}
	
	public void AddFlickEvent ( int deg, OwnerroomFlickCallBackRule.Callback callback ) {
		OwnerroomFlickCallBackRule rule = new OwnerroomFlickCallBackRule ();
		rule._deg = deg;
		rule._callback = callback;
		_rules.Add (rule);
	}
	
	public void SetClickCallback (Callback func) {
		_click_callback = func;
	}
	
	public void SetOnMouseUpCallback (Callback func) {
		_on_mouse_up_callback = func;
	}
	
	public void SetOnMouseDownCallback (Callback func) {
		_on_mouse_down_callback = func;
	}
	
	/// <summary>
	/// Not clamped: with the Awake minimum of 5, a 15-pixel drag returns 3.
	/// </summary>
	public float GetFlickPercentage () {
		Vector3 _touch_end_position = Input.mousePosition;
		float distance = Vector3.Distance (_touch_position, _touch_end_position);
		
		float result = distance / _validity_flick_min_distance;
		return result;
	}
}
