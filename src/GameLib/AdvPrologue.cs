/*
 * Holds one scenario entry parsed from server data: its type, event id, scenario id, and whether
 * it has been seen.
 */
using System.Collections.Generic;

namespace GameLib {
	/// <summary>
	/// リーグを初めて開いたときに流すシナリオ
	/// [league2/get_league_data.php: adv_data_ary]
	/// </summary>
	public class AdvPrologue {
		public enum SCENARIO_TYPE {
			TUTORIAL = 0,	// チュートリアル
			EVENT = 1,		// イベント
			LEAGUE = 2,		// イベントのリーグ
			TEAM_BTL = 3,	// チーム対戦
		}

		public SCENARIO_TYPE _type;
		public int _event_id = -1;
		public bool _adv_flg;			// 見たか
		private string _adv_id;

		public void SetData_fromMetaObj(IDictionary<string, object> a_meta_obj) {
			// A missing key or a non-numeric value makes these parses throw.
			_type = (SCENARIO_TYPE)int.Parse(a_meta_obj["type"].ToString());
			_event_id = int.Parse(a_meta_obj["event_id"].ToString());
			_adv_id = a_meta_obj["adv_id"].ToString();
			// Only the exact string "1" counts as seen.
			_adv_flg = a_meta_obj["adv_flg"].ToString() == "1";
		}
		public string GetAdvId() { return _adv_id; }
		/// <summary>
		/// A missing id or the id "0" means there is no scenario to play.
		/// </summary>
		public bool IsEmpty() { return string.IsNullOrEmpty(_adv_id) || _adv_id == "0"; }
	}
}
