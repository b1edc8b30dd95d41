/*
 * Keeps its own position, offset, shake, scale, rotation and color. Apply writes these into the
 * Transform, and Update runs Apply every frame after advancing up to four tweens. Move, offset,
 * rotation and fade each have their own Tween, and move, offset and fade can call a completion
 * callback when they end. The final position is _pos plus _offset plus _shake, so jumps and
 * shaking ride on top of the main move. The color is only held and returned; this class never
 * writes it to a renderer.
 */
using UnityEngine;

/// <summary>
/// 2Dの位置・拡縮・回転・色を保持し、時間をかけて移動・回転・フェードさせる
/// </summary>
public class TransUnit2D : MonoBehaviour
{
	public delegate void DelegateFunc();

	/// <summary>
	/// 時間をかけて値を変える動き
	/// </summary>
	private class Tween
	{
		public Vector3 _from;
		public Vector3 _to;
		public float _time;
		public float _now;
		public iTween.EaseType _ease;
		public iTween.LoopType _loop;
		public int _loop_num;

		/// <summary>現在の値</summary>
		public Vector3 Value
		{
			get
			{
				// Progress is _now over _time, clamped to 0..1, so _time 2 and _now 0.5 give 0.25.
				// A zero time jumps straight to the end value.
				float rate = _time > 0f ? Mathf.Clamp01(_now / _time) : 1f;
				if (_loop == iTween.LoopType.pingPong)
				{
					// Ping-pong runs from 0 to 1 and back over each 2*_time. For example, _now 3
					// with _time 2 gives 0.5 on the way back. A zero time stays at the start.
					rate = _time > 0f ? Mathf.PingPong(_now / _time, 1f) : 0f;
				}
				return _from + (_to - _from) * Ease(_ease, rate);
			}
		}

		/// <summary>終わったか</summary>
		public bool IsEnd
		{
			get
			{
				if (_loop == iTween.LoopType.pingPong)
				{
					// Ping-pong ends after _loop_num full round trips, back at _from. Every other
					// loop type, loop included, ends after one pass.
					return _now >= _time * 2f * _loop_num;
				}
				return _now >= _time;
			}
		}

		/// <summary>最後の値</summary>
		public Vector3 EndValue
		{
			// Matches where each kind of tween stops: ping-pong returns to its start.
			get { return _loop == iTween.LoopType.pingPong ? _from : _to; }
		}
	}

	private Vector2 _pos;
	private Vector2 _offset;
	private Vector2 _shake;
	private Vector2 _scale = Vector2.one;
	private Vector3 _rotate;
	private Color _color = Color.white;

	private Tween _move;
	private Tween _move_offset;
	private Tween _rotate_tween;
	private Tween _fade;
	private float _shake_power;
	// 移動開始までの待ち時間
	private float _wait_time;
	// 親からの位置で扱うか
	private bool _is_self;

	private DelegateFunc _move_complete;
	private DelegateFunc _move_offset_complete;
	private DelegateFunc _fade_complete;

	void Awake()
	{
		// Starts from the world position; SetSelf later re-reads the local one if local mode is
		// chosen.
		_pos = transform.position;
		_scale = transform.localScale;
		_rotate = transform.eulerAngles;
	}

	void Update()
	{
		float dt = Time.deltaTime;

		// The wait counts down only while a move is pending and holds back only the main move;
		// offset, rotation and fade keep running meanwhile.
		if (_move != null && _wait_time > 0f)
		{
			_wait_time -= dt;
		}
		else if (_move != null)
		{
			_move._now += dt;
			_pos = _move.Value;
			if (_move.IsEnd)
			{
				// Snaps to the exact end so easing round-off cannot leave the object short. The
				// callback runs after _move is cleared, so it can start a new move without that
				// move being wiped.
				_pos = _move.EndValue;
				_move = null;
				if (_move_complete != null) _move_complete();
			}
		}
		if (_move_offset != null)
		{
			_move_offset._now += dt;
			_offset = _move_offset.Value;
			if (_move_offset.IsEnd)
			{
				_offset = _move_offset.EndValue;
				_move_offset = null;
				if (_move_offset_complete != null) _move_offset_complete();
			}
		}
		if (_rotate_tween != null)
		{
			_rotate_tween._now += dt;
			_rotate = _rotate_tween.Value;
			if (_rotate_tween.IsEnd)
			{
				_rotate = _rotate_tween.EndValue;
				_rotate_tween = null;
			}
		}
		if (_fade != null)
		{
			_fade._now += dt;
			// Only the x component carries the alpha.
			_color.a = _fade.Value.x;
			if (_fade.IsEnd)
			{
				_color.a = _fade.EndValue.x;
				_fade = null;
				if (_fade_complete != null) _fade_complete();
			}
		}
		// Picks a new random offset each frame, within plus or minus the power on both axes. The
		// offset stays at its last value until ShakeStop resets it.
		if (_shake_power > 0f)
		{
			_shake = new Vector2(Random.Range(-_shake_power, _shake_power), Random.Range(-_shake_power, _shake_power));
		}

		Apply();
	}

	/// <summary>
	/// 保持している値をTransformへ反映
	/// </summary>
	private void Apply()
	{
		if (_is_self)
		{
			// In self mode the held position is written as the local position, so _pos is relative
			// to the parent.
			transform.localPosition = GetPos(gameObject);
		}
		else
		{
			transform.position = GetPos(gameObject);
		}
		transform.localScale = GetScale(gameObject);
		transform.eulerAngles = GetRotate(gameObject);
	}

	/* 値の設定・取得 */

	public void SetPos(float a_x, float a_y)
	{
		_pos = new Vector2(a_x, a_y);
		Apply();
	}

	public void SetPos(Vector2 a_pos)
	{
		SetPos(a_pos.x, a_pos.y);
	}

	public void SetPosX(float a_x)
	{
		SetPos(a_x, _pos.y);
	}

	public void SetPosY(int a_y)
	{
		SetPos(_pos.x, a_y);
	}

	/// <summary>
	/// 位置を親からの位置で扱うか
	/// </summary>
	public void SetSelf(bool a_self)
	{
		_is_self = a_self;
		// Re-reads the position in the new space so the base position stays where the object is
		// when switching modes.
		_pos = a_self ? (Vector2)transform.localPosition : (Vector2)transform.position;
	}

	/// <summary>
	/// 次の移動を始めるまでの待ち時間
	/// </summary>
	public void SetWaitTime(float a_time)
	{
		// Applies to the running or next move; Move does not reset it.
		_wait_time = a_time;
	}

	/// <summary>
	/// 動いている途中か
	/// </summary>
	public bool IsMotion()
	{
		// Shaking and waiting do not count as motion.
		return _move != null || _move_offset != null || _rotate_tween != null || _fade != null;
	}

	public void SetScale(Vector2 a_scale)
	{
		_scale = a_scale;
		Apply();
	}

	public void SetRotate(Vector3 a_rotate)
	{
		_rotate = a_rotate;
		Apply();
	}

	public void SetRotate(float a_x, int a_y, int a_z)
	{
		SetRotate(new Vector3(a_x, a_y, a_z));
	}

	public void SetColor(Color a_color)
	{
		_color = a_color;
	}

	public Vector3 GetPos(GameObject a_obj)
	{
		// For example, _pos (1,2), offset (0,0.5) and shake (0.1,0) give (1.1,2.5).
		Vector2 pos = _pos + _offset + _shake;
		return new Vector3(pos.x, pos.y, a_obj.transform.position.z);
	}

	public Vector3 GetScale(GameObject a_obj)
	{
		return new Vector3(_scale.x, _scale.y, a_obj.transform.localScale.z);
	}

	public Vector3 GetRotate(GameObject a_obj)
	{
		return _rotate;
	}

	public Color GetColor(GameObject a_obj)
	{
		return _color;
	}

	/* 移動 */

	public void Move(GameObject a_obj, Vector2 a_from, Vector2 a_to, float a_time, iTween.EaseType a_ease, iTween.LoopType a_loop)
	{
		// Sets _pos at once, so the object jumps to a_from on the next Apply, even during a wait.
		_pos = a_from;
		_move = new Tween { _from = a_from, _to = a_to, _time = a_time, _ease = a_ease, _loop = a_loop, _loop_num = 1 };
	}

	public void MoveTo(GameObject a_obj, Vector2 a_to, float a_time, iTween.EaseType a_ease)
	{
		// Starts from the base position, so any offset or shake is not part of the start point.
		Move(a_obj, _pos, a_to, a_time, a_ease, iTween.LoopType.none);
	}

	/// <summary>
	/// a_speed(1秒あたりの距離)で移動する
	/// </summary>
	public void MoveSpeedTo(GameObject a_obj, Vector2 a_to, float a_speed, iTween.EaseType a_ease)
	{
		// Duration is distance over speed, so 6 units at 3 per second take 2 seconds. A zero or
		// negative speed makes the move arrive on the next Update.
		float time = a_speed > 0f ? Vector3.Distance(_pos, a_to) / a_speed : 0f;
		MoveTo(a_obj, a_to, time, a_ease);
	}

	/// <summary>
	/// 移動を止める（a_comp:移動先へ置く）
	/// </summary>
	public void MoveStop(GameObject a_obj, bool a_comp)
	{
		if (_move != null && a_comp)
		{
			_pos = _move.EndValue;
		}
		// Without a_comp the object stays where the move had reached, and the completion callback
		// is not called.
		_move = null;
		Apply();
	}

	public void SetMoveOnCompleteFunction(DelegateFunc a_func)
	{
		_move_complete = a_func;
	}

	/// <summary>
	/// 位置からのずらし（ジャンプなど）
	/// </summary>
	public void MoveOffsetTo(GameObject a_obj, Vector2 a_offset, float a_time, iTween.EaseType a_ease, iTween.LoopType a_loop, int a_loop_num)
	{
		// Starts from the current offset, so a new offset tween continues smoothly. With pingPong
		// it goes to a_offset and back a_loop_num times.
		_move_offset = new Tween { _from = _offset, _to = a_offset, _time = a_time, _ease = a_ease, _loop = a_loop, _loop_num = a_loop_num };
	}

	public void MoveOffsetStop(GameObject a_obj, bool a_comp)
	{
		if (_move_offset != null && a_comp)
		{
			_offset = _move_offset.EndValue;
		}
		_move_offset = null;
		Apply();
	}

	public void SetMoveOffsetOnCompleteFunction(DelegateFunc a_func)
	{
		_move_offset_complete = a_func;
	}

	/* 回転 */

	/// <summary>
	/// 指定の角度から今の角度へ回転する
	/// </summary>
	public void RotateFrom(GameObject a_obj, Vector3 a_rotate, float a_time, iTween.EaseType a_ease, iTween.LoopType a_loop)
	{
		// The target is the angle held now, read before _rotate is overwritten with the start
		// angle; swapping these two lines would make the tween go nowhere.
		_rotate_tween = new Tween { _from = a_rotate, _to = _rotate, _time = a_time, _ease = a_ease, _loop = a_loop, _loop_num = 1 };
		_rotate = a_rotate;
	}

	public void RotateStop(GameObject a_obj, bool a_comp)
	{
		if (_rotate_tween != null && a_comp)
		{
			_rotate = _rotate_tween.EndValue;
		}
		_rotate_tween = null;
		Apply();
	}

	/* フェード */

	/// <summary>
	/// 透明度をa_alphaへ変える
	/// </summary>
	public void FadeTo(GameObject a_obj, int a_alpha, float a_time, iTween.EaseType a_ease)
	{
		// Because a_alpha is an int, the target alpha is a whole number such as 0 or 1.
		_fade = new Tween { _from = new Vector3(_color.a, 0f, 0f), _to = new Vector3(a_alpha, 0f, 0f), _time = a_time, _ease = a_ease, _loop = iTween.LoopType.none, _loop_num = 1 };
	}

	/// <summary>
	/// フェードを止める（最後の透明度にする）
	/// </summary>
	public void FadeStop(GameObject a_obj)
	{
		// Unlike the other stop methods, this one does not call Apply, since the color is not part
		// of the Transform.
		if (_fade != null)
		{
			_color.a = _fade.EndValue.x;
		}
		_fade = null;
	}

	public void SetFadeOnCompleteFunction(DelegateFunc a_func)
	{
		_fade_complete = a_func;
	}

	/* 揺れ */

	public void Shake(float a_power)
	{
		_shake_power = a_power;
	}

	public void ShakeStop()
	{
		_shake_power = 0f;
		_shake = Vector2.zero;
		// Calls Apply right away so the object returns to its unshaken place this frame.
		Apply();
	}

	/// <summary>
	/// iTweenのイージング
	/// </summary>
	private static float Ease(iTween.EaseType a_ease, float a_t)
	{
		switch (a_ease)
		{
		case iTween.EaseType.easeOutSine:
			return Mathf.Sin(a_t * Mathf.PI * 0.5f);
		case iTween.EaseType.easeOutExpo:
			// Returns exactly 1 at the end, because 1 - 2^-10 on its own stops just short.
			return a_t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * a_t);
		case iTween.EaseType.easeInOutBack:
			{
				// Back easing overshoots: the value dips below 0 early and passes 1 before
				// settling, so moves swing past both ends.
				const float s = 1.70158f * 1.525f;
				float t = a_t * 2f;
				if (t < 1f)
				{
					return 0.5f * (t * t * ((s + 1f) * t - s));
				}
				t -= 2f;
				return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
			}
		}
		// Any other ease type falls back to linear.
		return a_t;
	}
}
