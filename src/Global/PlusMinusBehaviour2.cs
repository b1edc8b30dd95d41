/*
 * Holds a clamped integer shown in a text field and changed by plus and minus buttons: a button
 * action steps by one, and holding a button past a wait repeats steps every frame. Every change
 * goes through the Val setter, which clamps the value and refreshes the text and button states.
 * Registered callbacks receive OnSetValue from SetVal and OnChgValue from button changes.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 数量の増減(＋－ボタン、長押しで連続して増減)
/// </summary>
public class PlusMinusBehaviour2 : MonoBehaviour
{
	/// <summary>
	/// 値が変わった時の通知先
	/// </summary>
	public interface IEventCallback
	{
		void OnSetValue(int a_before, int a_after);
		void OnChgValue(int a_after, int a_before, bool a_is_end);
	}

	[SerializeField]
	protected ButtonAction _button_plus = null;
	[SerializeField]
	protected ButtonAction _button_minus = null;
	[SerializeField]
	private TextUnit _text_val = null;

	private int _val = 0;
	private int _max_frame = 0;		// 長押しで最小から最大まで進むフレーム数
	private int _press_frame = 0;
	private List<IEventCallback> _callback = new List<IEventCallback>();

	// 長押しと判定するまでのフレーム数
	private const int PRESS_WAIT_FRAME = 15;

	public int MinVal { get; set; }
	public int MaxVal { get; set; }

	public int Val
	{
		get { return _val; }
		// An inverted range, with MaxVal below MinVal, collapses to MinVal.
		set { _val = Mathf.Clamp(value, MinVal, Mathf.Max(MinVal, MaxVal)); UpdateDisp(); }
	}

	void Awake()
	{
		_button_plus.SetDecisionState(ButtonAction.State.NONE);
		_button_plus.SetActionFunction(() => { Add(1, true); });
		_button_minus.SetDecisionState(ButtonAction.State.NONE);
		_button_minus.SetActionFunction(() => { Add(-1, true); });
	}

	void Update()
	{
		// Plus wins if both are pressed; _press_frame counts consecutive held frames and drops to
		// 0 on release.
		int dir = _button_plus.GetState() == ButtonAction.State.PRESS ? 1 : _button_minus.GetState() == ButtonAction.State.PRESS ? -1 : 0;
		_press_frame = dir == 0 ? 0 : _press_frame + 1;
		if(_press_frame > PRESS_WAIT_FRAME && _max_frame > 0)
		{
			// The step spreads the whole range over _max_frame frames, at least 1 per frame: Min
			// 0, Max 100 and _max_frame 50 give 2 per frame; _max_frame 0 turns repeating off.
			Add(dir * Mathf.Max(1, (MaxVal - MinVal) / _max_frame), false);
		}
	}

	public void AddCallbackInterface(IEventCallback a_callback)
	{
		if(!_callback.Contains(a_callback)) _callback.Add(a_callback);
	}

	/// <summary>
	/// 値の設定
	/// </summary>
	public void SetVal(int a_val)
	{
		int before = _val;
		Val = a_val;
		foreach(IEventCallback callback in _callback) callback.OnSetValue(before, _val);
	}

	public void SetMaxFrame(int a_frame)
	{
		_max_frame = a_frame;
	}

	// ボタンでの増減
	private void Add(int a_add, bool a_is_end)
	{
		int before = _val;
		Val = _val + a_add;
		// Callbacks fire only on a real change, so holding at a bound sends nothing; a_is_end is
		// true for single button actions and false for repeat steps.
		if(before == _val) return;
		foreach(IEventCallback callback in _callback) callback.OnChgValue(_val, before, a_is_end);
	}

	private void UpdateDisp()
	{
		_text_val.SetText(_val.ToString());
		_button_plus._invalid_flg = _val >= MaxVal;
		_button_minus._invalid_flg = _val <= MinVal;
	}
}
