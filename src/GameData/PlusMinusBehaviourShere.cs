/*
 * One +/- counter whose buttons, wired in Awake, step its value by one between 0 and MaxVal. When
 * shared data is set, every step must also be accepted by that data, which lets several counters
 * split one total.
 */
using UnityEngine;

namespace GameData
{
	/// <summary>
	/// 数量の増減（＋－ボタン）。いくつかで一つの合計を分け合う（GameLib.PlusMinusBehaviorShereData）
	/// </summary>
	public class PlusMinusBehaviourShere : MonoBehaviour
	{
		[SerializeField] private ButtonAction _button_plus = null;
		[SerializeField] private ButtonAction _button_minus = null;
		[SerializeField] private TextUnit _text_val = null;

		private int _val = 0;
		private GameLib.PlusMinusBehaviorShereData _shere_data;

		public int MaxVal { get; set; }		// このユニットの最大（所持数）
		public int Val { get { return _val; } }

		void Awake()
		{
			_button_plus.SetDecisionState(ButtonAction.State.NONE);
			_button_plus.SetActionFunction(() => { Add(1); });
			_button_minus.SetDecisionState(ButtonAction.State.NONE);
			_button_minus.SetActionFunction(() => { Add(-1); });
		}

		public void SetShereData(GameLib.PlusMinusBehaviorShereData a_shere_data)
		{
			_shere_data = a_shere_data;
		}

		/// <summary>
		/// Writes the value and its text directly, with no range check and no call to the shared
		/// data.
		/// </summary>
		public void SetVal(int a_val)
		{
			_val = a_val;
			_text_val.SetText(_val.ToString());
		}

		/// <summary>
		/// ボタンでの増減（このユニットの範囲と合計の範囲の中だけ）
		/// </summary>
		private void Add(int a_add)
		{
			// Local bounds are checked first, so the shared data is asked only about steps that
			// are already in range; for example, with MaxVal 3 and value 3, + is refused and a
			// sound plays.
			if (_val + a_add < 0 || _val + a_add > MaxVal || (_shere_data != null && !_shere_data.Add(a_add)))
			{
				AudioManager.PlaySe("se_0008");
				return;
			}
			SetVal(_val + a_add);
		}
	}
}
