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
		private const int MEMBER_MAX = 11;

		// 画面のデータ
		private static int s_select_member_no;
		private static StdChara.SORT s_user_pos_chara_sort_type;
		private static List<StdChara.CharaDataEx> s_user_pos_chara_list;

		// サーバーのデータ
		private static int s_scene_type;
		private static int s_expedition_lv;
		private static string s_expedition_end_time;
		private static List<ExpeditionBaseInfo> s_base_data;
		private static List<StdChara.CharaDataEx> s_member_list;
		private static List<int> s_member_open_lv_list;
		private static int s_member_face_lv;
		private static Dictionary<int, ObjectData> s_reward_data;

		public static void initExpeditionAppData() {
			s_select_member_no = 0;
			s_user_pos_chara_sort_type = StdChara.SORT.GET_TIME_DESC;
		}

		public static void initExpeditionDBData() {
			s_scene_type = EXPEDITION_TYPE.NOT_JOIN;
			s_expedition_lv = 1;
			s_expedition_end_time = null;
			s_base_data = new List<ExpeditionBaseInfo>();
			s_member_list = new List<StdChara.CharaDataEx>();
			s_member_open_lv_list = new List<int>();
			s_member_face_lv = 1;
			s_reward_data = new Dictionary<int, ObjectData>();
			s_user_pos_chara_list = new List<StdChara.CharaDataEx>(GameMgr.GetInstance().GetCharaDataArray().Values);
		}

		/// <summary>
		/// サーバーの遠征データを読む（遠征の状態、Lv、終了日時、Lvごとの基本データ、メンバーの枠、枠の開放Lv、帰還の報酬）
		/// </summary>
		public static void setExpeditionDBData(Dictionary<string, object> a_result_data) {
			Dictionary<string, object> data = (Dictionary<string, object>)a_result_data["expedition_data"];
			s_scene_type = int.Parse(data["expedition_type"].ToString());
			s_expedition_lv = int.Parse(data["expedition_lv"].ToString());
			s_expedition_end_time = data["expedition_end_time"] == null ? null : data["expedition_end_time"].ToString();
			s_member_face_lv = int.Parse(data["member_face_lv"].ToString());

			s_base_data = new List<ExpeditionBaseInfo>();
			foreach (Dictionary<string, object> base_data in ((Dictionary<string, object>)data["expedition_base_data"]).Values) {
				s_base_data.Add(new ExpeditionBaseInfo {
					lv = int.Parse(base_data["expedition_lv"].ToString()),
					member_num = int.Parse(base_data["member_num"].ToString()),
					need_time = int.Parse(base_data["need_time"].ToString()),
					reward_exp = int.Parse(base_data["reward_exp"].ToString()),
					reward_item = base_data["reward_item"] == null ? null : base_data["reward_item"].ToString(),
				});
			}

			// 空いた枠は空のキャラ
			s_member_list = new List<StdChara.CharaDataEx>();
			foreach (object man_id in ((Dictionary<string, object>)data["member_man_id_ary"]).Values) {
				StdChara.CharaDataEx chara_data = GameMgr.GetInstance().GetCharaData(int.Parse(man_id.ToString()));
				s_member_list.Add(chara_data ?? new StdChara.CharaDataEx());
			}
			while (s_member_list.Count < MEMBER_MAX) {
				s_member_list.Add(new StdChara.CharaDataEx());
			}

			s_member_open_lv_list = new List<int>();
			foreach (object lv in ((Dictionary<string, object>)data["member_open_lv_ary"]).Values) {
				s_member_open_lv_list.Add(int.Parse(lv.ToString()));
			}

			s_reward_data = new Dictionary<int, ObjectData>();
			if (data.ContainsKey("reward_item")) {
				foreach (ObjectData reward in GameMgr.GetInstance().ConvertObjectDataList(data["reward_item"].ToString())) {
					s_reward_data[s_reward_data.Count] = reward;
				}
			}
		}

		public static int getSceneType() { return s_scene_type; }
		public static void setSceneType(int a_type) { s_scene_type = a_type; }
		public static int getExpeditionLv() { return s_expedition_lv; }
		public static string getExpeditionEndTime() { return s_expedition_end_time; }
		public static List<ExpeditionBaseInfo> getExpeditionBaseData() { return s_base_data; }
		public static List<StdChara.CharaDataEx> getExpeditionMemberData() { return s_member_list; }
		public static void setExpeditionMemberData(List<StdChara.CharaDataEx> a_list) { s_member_list = a_list; }
		public static List<int> getMemberOpenLvData() { return s_member_open_lv_list; }
		public static int getExpeditionMemberFaceLv() { return s_member_face_lv; }
		public static Dictionary<int, ObjectData> getExpeditionRewardDetailData() { return s_reward_data; }
		public static int getSelectMemberNo() { return s_select_member_no; }
		public static void setSelectMemberNo(int a_no) { s_select_member_no = a_no; }
		public static StdChara.SORT getUserPosCharaSortType() { return s_user_pos_chara_sort_type; }
		public static void setUserPosCharaSortType(StdChara.SORT a_sort) { s_user_pos_chara_sort_type = a_sort; }
		public static List<StdChara.CharaDataEx> getUserPosCharaData() { return s_user_pos_chara_list.ConvertAll(a_chara => GameMgr.GetInstance().GetCharaData(a_chara._man_id)); }
		public static void setUserPosCharaData(List<StdChara.CharaDataEx> a_list) { s_user_pos_chara_list = a_list; }

		/// <summary>
		/// 枠に入っているメンバー（今のキャラデータ）
		/// </summary>
		public static List<StdChara.CharaDataEx> getUseExpeditionMemberData() {
			List<StdChara.CharaDataEx> list = new List<StdChara.CharaDataEx>();
			foreach (StdChara.CharaDataEx member in s_member_list) {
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
