/*
 * Shows one or more texts that scroll through a TextUnit, driven by a small state machine. SetText
 * or the end of a pass sets _init, and the next Update enters INIT, which places the current text
 * past the right edge and then goes to IN, or to STOP when scrolling is off. NORMAL scrolls
 * straight to the left edge at _out_speed; HIGH_AND_LOW moves to the centre in _in_time, then OUT
 * waits _wait_time and scrolls off. Each finished pass advances the text index with wrap-around
 * and sets _init, so the texts loop. The edges come from the BoxCollider2D when one is present,
 * and from a fixed 5.69 otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// マーキー
/// ボックスコライダー2Dが設定されていると端が隠れて真ん中から流れる形になる
/// </summary>
public class Marquee : MonoBehaviour 
{
	#region 定義
	/// <summary>状態</summary>
	public enum STATE
	{ 
		NONE = -1, 
		INIT,
		IN,
		OUT,

		STOP,
	}
	/// <summary>種類</summary>
	public enum TYPE
	{ 
		NONE = 0, 
		NORMAL,
		HIGH_AND_LOW,
	}
	#endregion

	#region 変数
	[SerializeField] private float 						_in_time = 0.4f;
	[SerializeField] private float 						_wait_time = 2f;
	[SerializeField] private float						_out_speed = 1.25f;
	[SerializeField] private TYPE 						_type = TYPE.HIGH_AND_LOW;
	[SerializeField] private TextUnit 					_text;

	private bool 										_init = false;
	private bool 										_marquee_flg = true;
	private int 										_marquee_text_index = 0;
	private List<string> 								_marquee_text_list = new List<string>();
	private string 										_marquee_text = string.Empty;
	private STATE 										_marquee_state = STATE.NONE;
	private Vector2 									_marquee_to = Vector2.zero;
	#endregion

	#region Marquee 内部処理
	/// <summary>
	/// 状態を変える
	/// </summary>
	public void ChangeState(STATE a_state)
	{
		_marquee_state = a_state;
		switch(_marquee_state)
		{
		case STATE.INIT:
			// The text list must be non-empty, and the index stays within it because SetText
			// resets it and passes wrap it.
			_marquee_text = _marquee_text_list[_marquee_text_index];
			_text.SetText(_marquee_text);

			float start_distance = 5.69f + _text.GetComponent<Renderer>().bounds.size.x/2f;;

			var startCollider = GetComponent<BoxCollider2D>();
			if (startCollider != null)
			{
				// For example, collider width 6, offset 0 and text width 2 give 3 + 1 = 4, so the
				// text starts just clear of the right edge.
				start_distance = startCollider.size.x/2f + _text.GetComponent<Renderer>().bounds.size.x/2f + startCollider.offset.x;
			}


			_text._trans.MoveStop(_text._trans.gameObject, true);
			_text._trans.SetSelf(true);
			_marquee_to.y = 0.1f;

			_text._trans.SetPos(start_distance, 0.1f);
			_text._trans.SetRotate(0f, 0, 0);

			_text._trans.SetMoveOnCompleteFunction(() => {});
			if(_marquee_flg)
			{
				ChangeState(STATE.IN);
			}
			else
			{
				ChangeState(STATE.STOP);
			}
			break;

		case STATE.IN:

			if (_type == TYPE.NORMAL) 
			{
				// 移動
				_text._trans.SetWaitTime(0f);

				float end_distance = -5.69f - _text.GetComponent<Renderer>().bounds.size.x/2f;

				var boxCollider = GetComponent<BoxCollider2D>();
				if (boxCollider != null)
				{
					// Mirrors the start edge: with the same numbers the text ends at -(3 + 1 - 0)
					// = -4.
					end_distance = -( boxCollider.size.x/2f + _text.GetComponent<Renderer>().bounds.size.x/2f - boxCollider.offset.x);
				}

				_marquee_to.x = end_distance;
				_text._trans.MoveSpeedTo(_text._trans.gameObject, _marquee_to, _out_speed, iTween.EaseType.linear);
				_text._trans.SetMoveOnCompleteFunction(() => 
				{  
					// Wraps back to the first text, so with three texts index 2 goes to 0.
					_marquee_text_index = (_marquee_text_index+1) < _marquee_text_list.Count?_marquee_text_index+1:0;
					// Deferring the restart to the next Update lets INIT run outside this
					// completion callback.
					_init = true;
				});
			} 
			else if (_type == TYPE.HIGH_AND_LOW) 
			{
				// 移動
				_text._trans.SetWaitTime(0f);
				// _in_time:中央に移動する時間
				_marquee_to.x = 0f;
				_text._trans.MoveTo(_text._trans.gameObject, _marquee_to, _in_time, iTween.EaseType.linear);
				_text._trans.SetMoveOnCompleteFunction(() => 
				{ 
						ChangeState(STATE.OUT);
				});
			}
			else
			{
				// TYPE.NONE skips any motion and places the text at the centre.
				_text._trans.SetPos(0f, 0.1f);
			}
			break;

		case STATE.OUT:
			if (_type == TYPE.HIGH_AND_LOW) 
			{
				// 移動
				_text._trans.SetWaitTime(_wait_time);

				float end_distance = -5.69f - _text.GetComponent<Renderer>().bounds.size.x/2f;

				var boxCollider = GetComponent<BoxCollider2D>();
				if (boxCollider != null)
				{
					end_distance = -( boxCollider.size.x/2f + _text.GetComponent<Renderer>().bounds.size.x/2f - boxCollider.offset.x);
				}

				_marquee_to.x = end_distance;
				_text._trans.MoveSpeedTo(_text._trans.gameObject, _marquee_to, _out_speed, iTween.EaseType.linear);
				_text._trans.SetMoveOnCompleteFunction(() => 
				{  
					_marquee_text_index = (_marquee_text_index+1) < _marquee_text_list.Count?_marquee_text_index+1:0;
					_init = true;
				});
			}
			break;

		case STATE.STOP:
			// With scrolling off, the text is set at the centre and stays there.
			_text._trans.SetPosX(0f);
			_text._trans.MoveStop(_text._trans.gameObject, true);
			break;
		}
	}

	#endregion

	#region 外部インターフェース

	/// <summary>
	/// テキストを設定する
	/// </summary>
	public void SetText(string a_text, bool a_marquee = true, bool a_edge = false)
	{
		SetText(new List<string>() { a_text }, a_marquee, a_edge);
	}

	/// <summary>
	/// テキストを設定する
	/// </summary>
	public void SetText(List<string> a_text, bool a_marquee = true, bool a_edge = false)
	{
		_text._edge_flg = a_edge;
		// The caller's list is kept by reference, so later edits to it change what is shown on
		// later passes.
		_marquee_text_list = a_text;
		_marquee_text_index = 0;
		// The new text takes effect on the next Update, not during this call.
		_init = true;
		_marquee_flg = a_marquee;
	}

	/// <summary>
	/// テキスト内容を取得
	/// </summary>
	public string GetText()
	{
		return _marquee_text;
	}
	#endregion

	void Update()
	{
		if(_init)
		{
			_init = false;
			ChangeState(STATE.INIT);
		}
	}
}
