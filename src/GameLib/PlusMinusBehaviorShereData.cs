/*
 * Holds a running total shared by several plus/minus controls, which are registered through
 * AddPlusMinusBehaviour. Add applies a change only if the result stays within [min, max]. It then
 * fires the max callback when the total equals max, and the not-max callback otherwise.
 */
using GameData;

namespace GameLib
{
	/// <summary>
	/// いくつかの増減ボタンで分け合う合計（最小～最大）。最大になった時・最大から外れた時に知らせる
	/// </summary>
	public class PlusMinusBehaviorShereData
	{
		public delegate void DelegateFunc();

		public int _total_val = 0;
		private int _min_val;
		private int _max_val;
		private DelegateFunc _max_callback;
		private DelegateFunc _not_max_callback;

		public PlusMinusBehaviorShereData(int a_min_val, int a_max_val)
		{
			_min_val = a_min_val;
			_max_val = a_max_val;
		}

		public void SetMaxCallBack(DelegateFunc a_func) { _max_callback = a_func; }
		public void SetNotMaxCallBack(DelegateFunc a_func) { _not_max_callback = a_func; }

		public void AddPlusMinusBehaviour(PlusMinusBehaviourShere a_behaviour)
		{
			a_behaviour.SetShereData(this);
		}

		/// <summary>
		/// 合計を増減する（範囲を外れるならしない）
		/// </summary>
		public bool Add(int a_add)
		{
			// With min 0, max 10 and total 9, Add(2) is rejected and returns false, while Add(1)
			// reaches 10 and fires the max callback.
			if (_total_val + a_add < _min_val || _total_val + a_add > _max_val)
			{
				return false;
			}
			_total_val += a_add;
			DelegateFunc callback = (_total_val == _max_val) ? _max_callback : _not_max_callback;
			if (callback != null)
			{
				callback();
			}
			return true;
		}
	}
}
