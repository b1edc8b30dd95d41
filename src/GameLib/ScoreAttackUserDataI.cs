/*
 * Holds one score-attack stage result parsed from server data. The stage is a public field; the
 * other values are read through getters.
 */
using System.Collections.Generic;

namespace GameLib {
	/// <summary>
	/// スコアアタックの1ステージの記録
	/// </summary>
	public class ScoreAttackUserDataI {
		public int _stage;			// ステージ（ディビジョンID）
		private int _max_point;		// 最高得点
		private int _total_point;	// 今回の得点
		private bool _is_best_record;	// 今回で最高を更新したか

		public void SetData_fromMetaObj(IDictionary<string, object> a_meta_obj) {
			_stage = int.Parse(a_meta_obj["stage"].ToString());
			_max_point = int.Parse(a_meta_obj["max_point"].ToString());
			_total_point = int.Parse(a_meta_obj["total_point"].ToString());
			// Only the exact string "1" counts as a new best; any other value, including "true",
			// yields false.
			_is_best_record = a_meta_obj["best_flg"].ToString() == "1";
		}
		public int GetMaxPoint() { return _max_point; }
		public int GetTotalPoint() { return _total_point; }
		public bool IsBestRecord() { return _is_best_record; }
	}
}
