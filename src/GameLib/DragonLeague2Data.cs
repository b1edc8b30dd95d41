/*
 * Holds the user's standing in one exchange league, parsed from a server dictionary.
 * SetDragonLeagueData overwrites every field from required keys. It builds the previous result
 * only when prev_result is present and otherwise sets it to null. The nested class parses that
 * result and its reward list. The getters return the stored values, and the next change time is
 * turned into a display string.
 */
using System.Collections.Generic;

namespace GameLib {
	/// <summary>
	/// 龍聯盟（交流戦の一つ）のユーザーの状況
	/// [league2/get_exhibition_data.php: dragon_league_data]
	/// </summary>
	public class DragonLeague2Data {
		public const int DRAGON_LEAGUE_ID = 5002;	// 龍聯盟の交流戦ID

		/// <summary>
		/// 前回の順位変動の結果
		/// </summary>
		public class DragonLeague2PrevResultData {
			public int _stage;		// 変動後の段位
			public int _rank;		// 順位
			private List<RewardNode> _rank_reward;

			public DragonLeague2PrevResultData(Dictionary<string, object> a_meta_obj) {
				_stage = int.Parse(a_meta_obj["stage"].ToString());
				_rank = int.Parse(a_meta_obj["rank"].ToString());
				_rank_reward = RewardNode.CreateList(a_meta_obj["reward"].ToString());
			}
			public List<RewardNode> GetRankReward() { return _rank_reward; }
		}

		private int _rank;				// 順位（0:未参加）
		private int _now_stage;			// 段位
		private int _max_point;			// 最高記録
		private int _now_point;			// 過去5日の合計
		private int[] _now_data_ary;	// 過去5日の得点（-1:なし）
		private int _my_per;			// 自分の位置（%）
		private int _up_per;			// 昇格の境目（%）
		private int _down_per;			// 降格の境目（%）
		private string _next_rank_change_time;
		private DragonLeague2PrevResultData _result;

		public static bool IsDragonLeagueId(int a_exhibition_id) {
			return a_exhibition_id == DRAGON_LEAGUE_ID;
		}

		public void SetDragonLeagueData(Dictionary<string, object> a_meta_obj) {
			_rank = int.Parse(a_meta_obj["rank"].ToString());
			_now_stage = int.Parse(a_meta_obj["now_stage"].ToString());
			_max_point = int.Parse(a_meta_obj["max_point"].ToString());
			_now_point = int.Parse(a_meta_obj["now_point"].ToString());
			// now_data is a pipe-separated list of integers, e.g. "120|-1|80" becomes {120, -1,
			// 80}. A missing or non-numeric piece throws.
			_now_data_ary = System.Array.ConvertAll(a_meta_obj["now_data"].ToString().Split('|'), int.Parse);
			_my_per = int.Parse(a_meta_obj["my_per"].ToString());
			_up_per = int.Parse(a_meta_obj["up_per"].ToString());
			_down_per = int.Parse(a_meta_obj["down_per"].ToString());
			_next_rank_change_time = a_meta_obj["next_rank_change_time"].ToString();
			// Callers must treat a null from GetResult as no previous result to show.
			_result = a_meta_obj.ContainsKey("prev_result") ? new DragonLeague2PrevResultData((Dictionary<string, object>)a_meta_obj["prev_result"]) : null;
		}
		public int GetRank() { return _rank; }
		public int GetNowStage() { return _now_stage; }
		public int GetMaxPoint() { return _max_point; }
		public int GetNowPoint() { return _now_point; }
		public int[] GetNowDataAry() { return _now_data_ary; }
		public int GetMyPer() { return _my_per; }
		public int GetUpPer() { return _up_per; }
		public int GetDownPer() { return _down_per; }
		public DragonLeague2PrevResultData GetResult() { return _result; }
		public string GetNextRankChangeTime() {
			// The time string is parsed by TimeManager and shown in M/d HH:mm form after a fixed
			// label, with no leading zero on the month or day.
			return "下次排名變動：" + TimeManager.String2DateTime(_next_rank_change_time).ToString("M/d HH:mm");
		}
	}
}
