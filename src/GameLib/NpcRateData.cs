using System.Collections.Generic;

namespace GameLib {
	/// <summary>
	/// オーナールームのナビキャラ表示設定（シルエット表示の確率）1つ分.
	/// [ownerroom/get_onwer_room_first.php: npc_rate_data{番号→{priority, rate, is_tap, start_time, end_time}}]
	/// </summary>
	public class NpcRateData {
		public int		_priority;		//!< 優先度（大きい方を使う）.
		public int		_rate;			//!< シルエット表示になる確率（0～100）.
		public bool		_is_tap;		//!< シルエット表示中にタップできるか.
		public string	_start_time;	//!< 期間の開始日時.
		public string	_end_time;		//!< 期間の終了日時.

		/// <summary>
		/// サーバーのデータ1つから作る.
		/// </summary>
		public NpcRateData(Dictionary<string, object> a_data) {
			_priority	= int.Parse(a_data["priority"].ToString());
			_rate		= int.Parse(a_data["rate"].ToString());
			_is_tap		= int.Parse(a_data["is_tap"].ToString()) != 0;
			_start_time	= a_data["start_time"].ToString();
			_end_time	= a_data["end_time"].ToString();
		}

		/// <summary>
		/// 今が期間内か.
		/// </summary>
		public bool IsEffective() {
			return TimeManager.IsPeriod(_start_time, _end_time);
		}
	}
}
