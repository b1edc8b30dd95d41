/*
 * Holds expedition state in static fields. initExpeditionAppData resets the screen selection and
 * sort. initExpeditionDBData resets the server-side fields to not-joined defaults and snapshots
 * the owned charas. setExpeditionDBData then overwrites those fields from a server response.
 * Members are kept as a list of slots padded with empty charas, and getUseExpeditionMemberData and
 * getUserPosCharaData look each chara up again in GameMgr, so they return its current data rather
 * than the stored copy.
 */
using System.Collections.Generic;

namespace GameLib {
	/// <summary>
	/// 遠征のデータ（サーバーからの遠征の状態・メンバー・報酬と、画面で選んでいる枠や並び）
	/// [expedition/get_expedition.php, exe_start_expedition.php, exe_change_member.php]
	/// </summary>
	public static class StdExpedition {
		/// <summary>
		/// 遠征の状態
		/// </summary>
		public static class EXPEDITION_TYPE {
			public const int NOT_JOIN = 0;			// 編成前
			public const int ON_EXPEDITION = 1;		// 遠征中
			public const int END_EXPEDITION = 2;	// 帰還（結果を見ていない）
		}
		/// <summary>
		/// Slot count that setExpeditionDBData pads the member list up to. A server list longer
		/// than this is kept as it is, because the loop only adds.
		/// </summary>
		private const int MEMBER_MAX = 11;

		// 画面のデータ
		private static int _select_member_no;
		private static StdChara.SORT _user_pos_chara_sort_type;
		/// <summary>
		/// Filled by initExpeditionDBData, not by initExpeditionAppData, with the values of
		/// GameMgr's chara table.
		/// </summary>
		private static List<StdChara.CharaDataEx> _user_pos_chara_list;

		// サーバーのデータ
		private static int _scene_type;
		private static int _expedition_lv;
		private static string _expedition_end_time;
		private static List<ExpeditionBaseInfo> _base_data;
		private static List<StdChara.CharaDataEx> _member_list;
		private static List<int> _member_open_lv_list;
		private static int _member_face_lv;
		private static Dictionary<int, ObjectData> _reward_data;

		public static void initExpeditionAppData() {
			_select_member_no = 0;
			_user_pos_chara_sort_type = StdChara.SORT.GET_TIME_DESC;
		}

		public static void initExpeditionDBData() {
			_scene_type = EXPEDITION_TYPE.NOT_JOIN;
			_expedition_lv = 1;
			_expedition_end_time = null;
			_base_data = new List<ExpeditionBaseInfo>();
			_member_list = new List<StdChara.CharaDataEx>();
			_member_open_lv_list = new List<int>();
			_member_face_lv = 1;
			_reward_data = new Dictionary<int, ObjectData>();
			// Takes the charas present at reset time. Later changes to the owned set only show
			// after this runs again or after setUserPosCharaData is called.
			_user_pos_chara_list = new List<StdChara.CharaDataEx>(GameMgr.GetInstance().GetCharaDataArray().Values);
		}

		/// <summary>
		/// サーバーの遠征データを読む（遠征の状態、Lv、終了日時、Lvごとの基本データ、メンバーの枠、枠の開放Lv、帰還の報酬）
		/// </summary>
		public static void setExpeditionDBData(Dictionary<string, object> a_result_data) {
			Dictionary<string, object> data = (Dictionary<string, object>)a_result_data["expedition_data"];
			// Values go through ToString and int.Parse, so the server may send numbers or numeric
			// strings. A missing key or non-numeric text throws.
			_scene_type = int.Parse(data["expedition_type"].ToString());
			_expedition_lv = int.Parse(data["expedition_lv"].ToString());
			// A null end time stays null instead of becoming text.
			_expedition_end_time = data["expedition_end_time"] == null ? null : data["expedition_end_time"].ToString();
			_member_face_lv = int.Parse(data["member_face_lv"].ToString());

			_base_data = new List<ExpeditionBaseInfo>();
			foreach (Dictionary<string, object> base_data in ((Dictionary<string, object>)data["expedition_base_data"]).Values) {
				_base_data.Add(new ExpeditionBaseInfo {
					lv = int.Parse(base_data["expedition_lv"].ToString()),
					member_num = int.Parse(base_data["member_num"].ToString()),
					need_time = int.Parse(base_data["need_time"].ToString()),
					reward_exp = int.Parse(base_data["reward_exp"].ToString()),
					reward_item = base_data["reward_item"] == null ? null : base_data["reward_item"].ToString(),
				});
			}

			// 空いた枠は空のキャラ
			_member_list = new List<StdChara.CharaDataEx>();
			// Unknown ids become empty charas, then padding fills the list up to MEMBER_MAX. For
			// example, ids 12 and 7 give two real slots and nine empty ones.
			foreach (object man_id in ((Dictionary<string, object>)data["member_man_id_ary"]).Values) {
				StdChara.CharaDataEx chara_data = GameMgr.GetInstance().GetCharaData(int.Parse(man_id.ToString()));
				_member_list.Add(chara_data ?? new StdChara.CharaDataEx());
			}
			while (_member_list.Count < MEMBER_MAX) {
				_member_list.Add(new StdChara.CharaDataEx());
			}

			_member_open_lv_list = new List<int>();
			foreach (object lv in ((Dictionary<string, object>)data["member_open_lv_ary"]).Values) {
				_member_open_lv_list.Add(int.Parse(lv.ToString()));
			}

			_reward_data = new Dictionary<int, ObjectData>();
			if (data.ContainsKey("reward_item")) {
				foreach (ObjectData reward in GameMgr.GetInstance().ConvertObjectDataList(data["reward_item"].ToString())) {
					// Keys run 0, 1, 2 and so on in list order, because each key is the count
					// before insertion. With no reward_item key the dictionary stays empty.
					_reward_data[_reward_data.Count] = reward;
				}
			}
		}

		public static int getSceneType() { return _scene_type; }
		public static void setSceneType(int a_type) { _scene_type = a_type; }
		public static int getExpeditionLv() { return _expedition_lv; }
		public static string getExpeditionEndTime() { return _expedition_end_time; }
		public static List<ExpeditionBaseInfo> getExpeditionBaseData() { return _base_data; }
		public static List<StdChara.CharaDataEx> getExpeditionMemberData() { return _member_list; }
		public static void setExpeditionMemberData(List<StdChara.CharaDataEx> a_list) { _member_list = a_list; }
		public static List<int> getMemberOpenLvData() { return _member_open_lv_list; }
		public static int getExpeditionMemberFaceLv() { return _member_face_lv; }
		public static Dictionary<int, ObjectData> getExpeditionRewardDetailData() { return _reward_data; }
		public static int getSelectMemberNo() { return _select_member_no; }
		public static void setSelectMemberNo(int a_no) { _select_member_no = a_no; }
		public static StdChara.SORT getUserPosCharaSortType() { return _user_pos_chara_sort_type; }
		public static void setUserPosCharaSortType(StdChara.SORT a_sort) { _user_pos_chara_sort_type = a_sort; }
		/// <summary>
		/// Maps each stored entry to GameMgr's current data by _man_id, so the list keeps the
		/// stored order but shows fresh values.
		/// </summary>
		public static List<StdChara.CharaDataEx> getUserPosCharaData() { return _user_pos_chara_list.ConvertAll(a_chara => GameMgr.GetInstance().GetCharaData(a_chara._man_id)); }
		public static void setUserPosCharaData(List<StdChara.CharaDataEx> a_list) { _user_pos_chara_list = a_list; }

		/// <summary>
		/// 枠に入っているメンバー（今のキャラデータ）
		/// </summary>
		public static List<StdChara.CharaDataEx> getUseExpeditionMemberData() {
			List<StdChara.CharaDataEx> list = new List<StdChara.CharaDataEx>();
			foreach (StdChara.CharaDataEx member in _member_list) {
				// Counts only slots with a positive _man_id. For example, ids 12, 0 and 7 give two
				// charas.
				if (0 < member._man_id) {
					list.Add(GameMgr.GetInstance().GetCharaData(member._man_id));
				}
			}
			return list;
		}
		/// <summary>
		/// 遠征に出ている人数
		/// </summary>
		public static int getExpeditionMemberLv() { return getUseExpeditionMemberData().Count; }
	}
}
