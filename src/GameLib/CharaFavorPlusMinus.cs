/*
 * Lets the player choose how much favor to move from one side to the other. Init sets the range on
 * the PlusMinusBehaviour2, registers this object for its value events and starts the value at the
 * minimum. Each set or change event redraws both totals and then runs the caller's callback.
 */
using UnityEngine;
using System;

namespace GameLib
{
	/// <summary>
	/// 好感度の変換量の増減(変換元と変換先の好感度を表示)
	/// </summary>
	public class CharaFavorPlusMinus : MonoBehaviour, PlusMinusBehaviour2.IEventCallback
	{
		[SerializeField] private PlusMinusBehaviour2 _plus_minus = null;
		[SerializeField] private TextUnit _text_favor_from = null;	// 変換元の好感度
		[SerializeField] private TextUnit _text_favor_to = null;	// 変換先の好感度

		private int _favor_from = 0;
		private int _favor_to = 0;
		private Action _callback;

		public bool IsConvert { get { return _plus_minus.Val > 0; } }
		public int GetConvert { get { return _plus_minus.Val; } }
		public void SetConvert(int a_val) { _plus_minus.Val = a_val; }

		public void Init(int a_favor_from, int a_favor_to, int a_min, int a_max, Action a_callback)
		{
			_favor_from = a_favor_from;
			_favor_to = a_favor_to;
			_callback = a_callback;

			_plus_minus.MinVal = a_min;
			_plus_minus.MaxVal = a_max;
			_plus_minus.AddCallbackInterface(this);
			_plus_minus.SetVal(a_min);
			if(a_max > 0) _plus_minus.SetMaxFrame(200);
		}

		public void OnSetValue(int a_before, int a_after)
		{
			UpdateText();
		}

		public void OnChgValue(int a_before, int a_after, bool a_is_end)
		{
			UpdateText();
		}

		private void UpdateText()
		{
			// Both texts come from the current value, e.g. from 50, to 10 and value 5 show 45 and
			// 15.
			_text_favor_from.SetText((_favor_from - _plus_minus.Val).ToString());
			_text_favor_to.SetText((_favor_to + _plus_minus.Val).ToString());
			if(_callback != null) _callback();
		}
	}
}
