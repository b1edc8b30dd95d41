/*
 * Turns a tap on a sprite into a decision. OnMouseDown moves NONE to PRESS, and OnMouseUp from
 * PRESS runs Action, which plays the SE, moves to the decision state and calls both delegates. The
 * state drives the look: UpdateScale shrinks the object to 90% while pressed, and UpdateColor
 * tints the renderers. Update polls _invalid_flg every frame so that setting the public field
 * takes effect, and it measures long presses. A button held in DECISION is freed by OnEnable,
 * OnMouseExit or SetActionFunction.
 */
using UnityEngine;

/// <summary>
/// ボタン（タップで決定し、登録された関数を呼ぶ）
/// </summary>
public class ButtonAction : MonoBehaviour
{
	/// <summary>
	/// 決定時に呼ぶ関数
	/// </summary>
	public delegate void DelegateFunc();
	/// <summary>
	/// 決定時に呼ぶ関数（押されたボタンを渡す）
	/// </summary>
	public delegate void DelegateFunc2(ButtonAction a_self);

	/// <summary>
	/// ボタンの状態
	/// </summary>
	public enum State
	{
		NONE,		// 通常
		PRESS,		// 押下中
		DECISION,	// 決定済み
		INVALID,	// 無効
	}

	public bool		_invalid_flg	= false;						// 無効（押せない）
	public bool		_scale_flg		= true;							// 押下中に縮める
	public bool		_color_flg		= true;							// 押下中に暗くする
	public Color	_color			= Color.white;					// 通常の色
	public Color	_press			= new Color(0.7f, 0.7f, 0.7f, 1f);	// 押下中の色
	public Color	_invalid		= new Color(0.5f, 0.5f, 0.5f, 1f);	// 無効の色
	public SpriteRenderer[]	_renderer;								// 色を変える画像
	public object	_user_param_obj	= null;							// 呼び出し側が持たせる値

	protected State		_state			= State.NONE;
	[SerializeField]
	protected State		_decision_state	= State.DECISION;		// 決定後の状態（NONEなら続けて押せる）
	protected DelegateFunc	_action_func	= null;
	protected DelegateFunc2	_action_func2	= null;
	protected string	_se				= "se_0001";			// 決定時のSE（"-1"で鳴らさない）
	protected Vector3	_base_scale		= Vector3.one;
	protected float		_press_time		= 0f;
	protected float		_press_interval	= 0f;					// 長押しと判定する時間（0で判定しない）
	protected bool		_is_pressed		= false;				// 長押しされた

	/// <summary>
	/// Adds a BoxCollider2D only when no 2D collider exists, because Unity sends OnMouse events
	/// only to objects with a collider. An unset renderer list falls back to every child
	/// SpriteRenderer, inactive ones included.
	/// </summary>
	protected void Awake()
	{
		// タップを受けるためのコライダー
		if (GetComponents<Collider2D>().Length == 0)
		{
			gameObject.AddComponent<BoxCollider2D>();
		}
		if (_renderer == null || _renderer.Length == 0)
		{
			_renderer = GetComponentsInChildren<SpriteRenderer>(true);
		}
	}

	protected void Start()
	{
	}

	// 表示し直した時は押せる状態に戻す
	protected void OnEnable()
	{
		if (_state == State.PRESS || _state == State.DECISION)
		{
			ResetState();
		}
	}

	protected void Update()
	{
		// 無効フラグを状態に反映
		UpdateState();

		// 長押し判定
		if (_state == State.PRESS && _press_interval > 0f && !_is_pressed && Time.time - _press_time >= _press_interval)
		{
			_is_pressed = true;
		}
	}

	/// <summary>
	/// 決定時の処理
	/// </summary>
	public virtual void Action()
	{
		if (_se != "-1")
		{
			AudioManager.PlaySe(_se);
		}
		// The state is set before the delegates run, so a delegate that calls SetState or
		// SetActionFunction overrides the decision state.
		SetState(_decision_state);
		if (_action_func != null)
		{
			_action_func();
		}
		if (_action_func2 != null)
		{
			_action_func2(this);
		}
	}

	/// <summary>
	/// 決定時に呼ぶ関数を設定（決定後なら押せる状態に戻す）
	/// </summary>
	public virtual void SetActionFunction(DelegateFunc a_func)
	{
		_action_func = a_func;
		// 新しい処理を待つボタンはまた押せる
		if (_state == State.DECISION)
		{
			ResetState();
		}
	}

	/// <summary>
	/// 決定時に呼ぶ関数を追加
	/// </summary>
	public virtual void AddActionFunction(DelegateFunc a_func)
	{
		_action_func += a_func;
	}

	/// <summary>
	/// 決定時に呼ぶ関数（自分を渡す）を設定
	/// </summary>
	public void SetActionFunction2(DelegateFunc2 a_func)
	{
		_action_func2 = a_func;
	}

	/// <summary>
	/// 決定時に呼ぶ関数を消す
	/// </summary>
	public void ResetActionFunction()
	{
		_action_func = null;
		_action_func2 = null;
	}

	// 押した
	public virtual void OnMouseDown()
	{
		// Only a NONE button can be pressed, so a decided button with the default DECISION ignores
		// taps until something resets it.
		if (_invalid_flg || _state != State.NONE)
		{
			return;
		}
		_press_time = Time.time;
		_is_pressed = false;
		SetState(State.PRESS);
	}

	// 離した
	public virtual void OnMouseUp()
	{
		if (_state != State.PRESS)
		{
			return;
		}
		// A button made invalid while held returns to NONE without acting, and the next Update
		// moves it to INVALID.
		if (_invalid_flg)
		{
			SetState(State.NONE);
			return;
		}
		Action();
	}

	// ドラッグ中
	public virtual void OnMouseDrag()
	{
	}

	// 上に来た
	public virtual void OnMouseEnter()
	{
	}

	// 外れた（押下・決定を取り消す：決定後に呼ぶとまた押せる）
	public virtual void OnMouseExit()
	{
		// Leaving the button cancels a press and also unlocks a decided button.
		if (_state == State.PRESS || _state == State.DECISION)
		{
			SetState(State.NONE);
		}
	}

	// 上にある
	public virtual void OnMouseOver()
	{
	}

	/// <summary>
	/// 決定後の状態を設定（NONEなら続けて押せる）
	/// </summary>
	public void SetDecisionState(State a_state)
	{
		_decision_state = a_state;
	}

	/// <summary>
	/// 状態を設定
	/// </summary>
	public void SetState(State a_state, bool a_update_disp = true)
	{
		State prev = _state;
		_state = a_state;
		UpdateScale(prev);
		if (a_update_disp)
		{
			UpdateColor();
		}
	}

	public State GetState()
	{
		return _state;
	}

	/// <summary>
	/// 通常状態に戻す
	/// </summary>
	public void ResetState()
	{
		// Keeps the invalid flag, so a reset never makes a disabled button pressable.
		SetState(_invalid_flg ? State.INVALID : State.NONE);
	}

	/// <summary>
	/// 無効フラグを状態に反映
	/// </summary>
	public void UpdateState()
	{
		// State changes only when the flag and the state disagree, so the colour is not rewritten
		// every frame. A PRESS or DECISION button becomes INVALID on the frame the flag is set.
		if (_invalid_flg && _state != State.INVALID)
		{
			ChangeStateInvalid();
		}
		else if (!_invalid_flg && _state == State.INVALID)
		{
			ChangeStateNone();
		}
	}

	public void ChangeStateNone()
	{
		SetState(State.NONE);
	}

	public void ChangeStateInvalid()
	{
		SetState(State.INVALID);
	}

	/// <summary>
	/// 決定時のSEを設定
	/// </summary>
	public void SetPlaySe(string a_se)
	{
		_se = a_se;
	}

	public void SetUserParamObj(object a_obj)
	{
		_user_param_obj = a_obj;
	}

	public object GetUserParamObj()
	{
		return _user_param_obj;
	}

	/// <summary>
	/// 表示・非表示（押せるかも切り替える）
	/// </summary>
	public void SetVisible(bool a_visible)
	{
		foreach (Renderer renderer in GetComponentsInChildren<Renderer>(true))
		{
			renderer.enabled = a_visible;
		}
		foreach (Collider2D collider in GetComponents<Collider2D>())
		{
			collider.enabled = a_visible;
		}
	}

	public void SetActive(bool a_active)
	{
		gameObject.SetActive(a_active);
	}

	/// <summary>
	/// 長押しと判定する時間を設定
	/// </summary>
	public void SetPressInterval(float a_interval)
	{
		_press_interval = a_interval;
	}

	public bool GetIsPressed()
	{
		return _is_pressed;
	}

	public void SetIsPressed(bool a_pressed)
	{
		_is_pressed = a_pressed;
	}

	// 押下中は縮める
	protected void UpdateScale(State a_prev)
	{
		if (!_scale_flg)
		{
			return;
		}
		// The scale is captured at the moment of pressing, so release restores whatever scale the
		// object had then. A change between two states other than PRESS leaves the scale alone.
		if (_state == State.PRESS && a_prev != State.PRESS)
		{
			_base_scale = transform.localScale;
			transform.localScale = _base_scale * 0.9f;
		}
		else if (_state != State.PRESS && a_prev == State.PRESS)
		{
			transform.localScale = _base_scale;
		}
	}

	// 状態に合わせて色を変える
	protected void UpdateColor()
	{
		if (_color_flg && _renderer != null)
		{
			// DECISION and NONE both use the normal colour. Null entries in the array are skipped.
			Color color = _state == State.INVALID ? _invalid : (_state == State.PRESS ? _press : _color);
			foreach (SpriteRenderer renderer in _renderer)
			{
				if (renderer != null)
				{
					renderer.color = color;
				}
			}
		}
	}
}
