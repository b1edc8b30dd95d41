/*
 * Keeps the management screen's state and the server's facility data in static fields, shared by
 * every caller. initManageDBData must run first, because it creates the cached level rows that
 * later parsing fills in. setManageDBData reads the level tables for each facility and then hands
 * off to setManageStaffDBData. That method rebuilds the facility, staff slot and activity log
 * lists in server order and ends in UpdateBuildData, which refreshes the current-level and
 * next-level rows. Staff edits change _deck_list locally. cheakManageDBData reloads the facilities
 * while keeping those unsent edits.
 */
using System.Collections.Generic;

namespace Manage
{
	/// <summary>
	/// 経営の施設
	/// </summary>
	public enum ManageType
	{
		NON = -1,
		COMPANY = 0,	// 会社（金幣）
		STADIUM,		// 体育場（球迷）
		CLUBHOUSE,		// 倶楽部会所（経験値）
	}

	/// <summary>
	/// 経営の画面（施設を選ぶ、施設の詳細、スタッフ）
	/// </summary>
	public enum SceneType
	{
		SELECT = 0,
		DETAIL,
		STAFF,
	}

	/// <summary>
	/// 強化の確認で見せる施設（今、強化後）
	/// </summary>
	public enum BuildViewType
	{
		before = 0,
		after,
	}

	/// <summary>
	/// キャラが置かれたデッキの種類（施設のスタッフ、NONEはどこにもいない）
	/// </summary>
	public static class StdDeck
	{
		public enum TYPE
		{
			NONE = -1,
			COMPANY = 0,
			STADIUM,
			CLUBHOUSE,
		}
	}

	/// <summary>
	/// 経営のデータ（サーバーの施設・スタッフ・活動記録と、画面の状態）
	/// [manage/get_manage_data.php, exe_manage_extend.php, exe_change_staff.php, exe_chk_manage_data.php]
	/// </summary>
	public static class StdManage
	{
		/// <summary>
		/// サーバーへの更新の種類
		/// </summary>
		public enum UpdateType
		{
			NONE = 0,
			EXTEND,		// 強化・短縮
		}
		/// <summary>
		/// 強化で増えるもの
		/// </summary>
		public enum ManageExtendFlg
		{
			NONE = 0,
			UP,			// スタッフの枠が増える
		}
		/// <summary>
		/// 開くダイアログ（exe_manage_extend.php の update_type）
		/// </summary>
		public enum getDialogUpdateType
		{
			none = 0,
			manage_up,	// 強化
			campaign,	// 工事の短縮
		}

		/// <summary>施設のLvごとのデータ</summary>
		public class ManageBaseBuildData
		{
			public int _lv;
			public int _need_gold;			// 強化の金幣
			public int _build_time;			// 工事の秒数
			public int _base_val;			// 試合後に増える数
			public int _extend_flg;			// ManageExtendFlg
			public int _speed_use_num;		// 短縮のハート
		}
		/// <summary>ユーザーの施設</summary>
		public class ManageBuildUserData
		{
			public int _lv;
			public int _staff_num;
			public int _rest_time;			// 工事の残り秒数
			public string _build_start_time;	// 工事の開始（工事中でなければnull）
			public string _build_end_time;
		}
		/// <summary>スタッフの枠（施設、枠の番号1..、キャラ管理ID -1:空き）</summary>
		public class ManageDeckUserData
		{
			public int _type;
			public int _man_id;
			public int _chara_id;
		}
		/// <summary>スタッフに置けるキャラ（置いてある施設、選べない理由）</summary>
		public class ManageDeckCharaData
		{
			public int _man_id = -1;
			public StdChara.CharaDataEx _chara_data;
			public int _equip_deck_type = (int)StdDeck.TYPE.NONE;
			public int _view_list_flg = (int)StdChara.SORT_NOT_SELECT.NONE;
		}
		/// <summary>入れ替え（どの枠に、リストのどのキャラ）</summary>
		public class ManageChangeStaffReferenceData
		{
			public int _deck_man_id;
			public int _list_chara_man_id;
		}
		/// <summary>スタッフの活動記録</summary>
		public class ManageCharaActLogData
		{
			public int _chara_id;
			public string _act_day;
			public bool _act_day_view_flg;
			public string _act_time;
			public string _act_message_01;
			public string _act_message_02;
			public string _act_message_03;
			public UnityEngine.GameObject _work_obj;
		}

		/// <summary>
		/// Facility count. The loops over user, master and cached rows expect at least this many
		/// entries, indexed by ManageType value.
		/// </summary>
		private const int TYPE_NUM = 3;

		// 画面の状態
		private static int _scene_type;
		private static int _manage_type;
		private static bool _dialog_view_flg;
		private static bool _manage_extend_flg;
		private static int _dialog_manage_type;
		private static bool _update_data_flg;
		/// <summary>
		/// Slot number, counted from 1, of the staff slot being changed.
		/// </summary>
		private static int _deck_change_man_id;
		private static bool _staff_list_create_flg;
		private static StdChara.SORT _staff_sort_type;
		private static List<ManageDeckCharaData> _staff_sort_list;
		private static ManageChangeStaffReferenceData _change_reference;

		// サーバーのデータ
		private static List<ManageBuildUserData> _user_data_list;
		private static List<List<ManageBaseBuildData>> _master_list;
		private static List<ManageDeckUserData> _deck_list;
		private static List<List<ManageCharaActLogData>> _act_log_list;
		/// <summary>
		/// Two reused row sets: index 0 holds each facility's current-level row and index 1 its
		/// next-level row. UpdateBuildData overwrites these objects in place and never replaces
		/// them.
		/// </summary>
		private static List<ManageBaseBuildData>[] _build_data_list;

		/// <summary>
		/// Resets the screen to the select scene on the company facility. Slot 1 is the default
		/// because slot numbers start at 1.
		/// </summary>
		public static void initManageAppData()
		{
			_scene_type = (int)SceneType.SELECT;
			_manage_type = (int)ManageType.COMPANY;
			_dialog_view_flg = false;
			_manage_extend_flg = false;
			_dialog_manage_type = (int)getDialogUpdateType.none;
			_update_data_flg = false;
			_deck_change_man_id = 1;
			_staff_list_create_flg = false;
			_staff_sort_type = StdChara.SORT.GET_TIME_DESC;
			_staff_sort_list = new List<ManageDeckCharaData>();
			_change_reference = new ManageChangeStaffReferenceData();
		}

		/// <summary>
		/// Must run before any DB setter, because UpdateBuildData copies into the 2×TYPE_NUM row
		/// objects created here and never creates them itself.
		/// </summary>
		public static void initManageDBData()
		{
			_user_data_list = new List<ManageBuildUserData>();
			_master_list = new List<List<ManageBaseBuildData>>();
			_deck_list = new List<ManageDeckUserData>();
			_act_log_list = new List<List<ManageCharaActLogData>>();
			_build_data_list = new List<ManageBaseBuildData>[2];
			for (int next = 0; next < 2; next++) {
				_build_data_list[next] = new List<ManageBaseBuildData>();
				for (int i = 0; i < TYPE_NUM; i++) {
					_build_data_list[next].Add(new ManageBaseBuildData());
				}
			}
		}

		/// <summary>
		/// 施設のLvごとのデータ、ユーザーの施設、スタッフ、活動記録を読む
		/// </summary>
		public static void setManageDBData(Dictionary<string, object> a_result_data)
		{
			Dictionary<string, object> data = (Dictionary<string, object>)a_result_data["manage_data"];
			// Facility tables are appended in the order the server dictionary enumerates them.
			// Each outer entry's position becomes the facility index used by every other lookup.
			_master_list = new List<List<ManageBaseBuildData>>();
			foreach (object type_list in ((Dictionary<string, object>)data["build_master_ary"]).Values) {
				List<ManageBaseBuildData> list = new List<ManageBaseBuildData>();
				foreach (Dictionary<string, object> row in ((Dictionary<string, object>)type_list).Values) {
					list.Add(new ManageBaseBuildData {
						_lv = int.Parse(row["lv"].ToString()),
						_need_gold = int.Parse(row["need_gold"].ToString()),
						_build_time = int.Parse(row["build_time"].ToString()),
						_base_val = int.Parse(row["base_val"].ToString()),
						_extend_flg = int.Parse(row["extend_flg"].ToString()),
						_speed_use_num = int.Parse(row["speed_use_num"].ToString()),
					});
				}
				_master_list.Add(list);
			}
			// Staff parsing comes last because it ends in UpdateBuildData, which needs the master
			// list built above.
			setManageStaffDBData(a_result_data);
		}

		/// <summary>強化・短縮の後の施設とスタッフ</summary>
		public static void setManageExtendDBData(Dictionary<string, object> a_result_data) { setManageStaffDBData(a_result_data); }
		/// <summary>
		/// 工事の終わりを確かめた後の施設と活動記録（画面が持っている施設のデータを書き換える。スタッフはまだ送っていない画面のもの）
		/// </summary>
		public static void cheakManageDBData(Dictionary<string, object> a_result_data)
		{
			// Holds on to the list objects the screen already has, so references to them stay
			// valid after the reload.
			List<ManageBuildUserData> user_list = _user_data_list;
			List<ManageDeckUserData> deck_list = _deck_list;
			setManageStaffDBData(a_result_data);
			// Copies fresh level, staff count and build times into the old objects by index, so
			// anything holding them sees a finished build.
			for (int i = 0; i < user_list.Count; i++) {
				user_list[i]._lv = _user_data_list[i]._lv;
				user_list[i]._staff_num = _user_data_list[i]._staff_num;
				user_list[i]._rest_time = _user_data_list[i]._rest_time;
				user_list[i]._build_start_time = _user_data_list[i]._build_start_time;
				user_list[i]._build_end_time = _user_data_list[i]._build_end_time;
			}
			_user_data_list = user_list;
			// The slots come from the server. Any slot that matches a local one by facility and
			// slot number keeps the local character id, so staff changes not yet sent survive.
			// Slots the server alone has keep the server's id.
			foreach (ManageDeckUserData deck in _deck_list) {
				ManageDeckUserData local = deck_list.Find(one => one._type == deck._type && one._man_id == deck._man_id);
				if (local != null) {
					deck._chara_id = local._chara_id;
				}
			}
			UpdateBuildData();
		}

		/// <summary>
		/// ユーザーの施設、スタッフの枠、活動記録を読む
		/// </summary>
		public static void setManageStaffDBData(Dictionary<string, object> a_result_data)
		{
			Dictionary<string, object> data = (Dictionary<string, object>)a_result_data["manage_data"];
			_user_data_list = new List<ManageBuildUserData>();
			_deck_list = new List<ManageDeckUserData>();
			_act_log_list = new List<List<ManageCharaActLogData>>();
			// Facility index counted from 0 in build_user_ary order. It pairs with the master list
			// by position only.
			int type = 0;
			foreach (Dictionary<string, object> build in ((Dictionary<string, object>)data["build_user_ary"]).Values) {
				ManageBuildUserData user_data = new ManageBuildUserData {
					_lv = int.Parse(build["lv"].ToString()),
					_staff_num = int.Parse(build["staff_num"].ToString()),
					_rest_time = int.Parse(build["rest_time"].ToString()),
					_build_start_time = build["build_start_time"] == null ? null : build["build_start_time"].ToString(),
					_build_end_time = build["build_end_time"] == null ? null : build["build_end_time"].ToString(),
				};
				_user_data_list.Add(user_data);
				// Slot numbers restart at 1 for each facility. For example, ids [12, -1] give
				// slots 1 and 2 holding chara ids 12 and -1.
				int slot = 0;
				foreach (object man_id in ((Dictionary<string, object>)build["staff_man_id_ary"]).Values) {
					_deck_list.Add(new ManageDeckUserData { _type = type, _man_id = ++slot, _chara_id = int.Parse(man_id.ToString()) });
				}
				List<ManageCharaActLogData> log_list = new List<ManageCharaActLogData>();
				// Reset for each facility, so its first log always shows the day. After that a day
				// shows only when it differs from the previous entry; days A, A, B give true,
				// false, true.
				string prev_day = null;
				foreach (Dictionary<string, object> log in ((Dictionary<string, object>)build["act_log_ary"]).Values) {
					string day = log["act_day"].ToString();
					log_list.Add(new ManageCharaActLogData {
						_chara_id = int.Parse(log["chara_id"].ToString()),
						_act_day = day,
						_act_day_view_flg = day != prev_day,
						_act_time = log["act_time"].ToString(),
						_act_message_01 = log["message_01"].ToString(),
						_act_message_02 = log["message_02"].ToString(),
						_act_message_03 = log["message_03"].ToString(),
					});
					prev_day = day;
				}
				_act_log_list.Add(log_list);
				type++;
			}
			UpdateBuildData();
		}

		public static int getAppSceneType() { return _scene_type; }
		public static void setAppSceneType(int a_type) { _scene_type = a_type; }
		public static int getAppManageType() { return _manage_type; }
		public static void setAppManageType(int a_type) { _manage_type = a_type; }
		public static bool getAppDialogViewFlg() { return _dialog_view_flg; }
		public static void setAppDialogViewFlg(bool a_flg) { _dialog_view_flg = a_flg; }
		public static bool getAppManageExtendFlg() { return _manage_extend_flg; }
		public static void setAppManageExtendFlg(bool a_flg) { _manage_extend_flg = a_flg; }
		public static int getDialogManageType() { return _dialog_manage_type; }
		public static void setDialogManageType(getDialogUpdateType a_type) { _dialog_manage_type = (int)a_type; }
		public static bool getManageUpdateDataFlg() { return _update_data_flg; }
		public static void setManageUpdateDataFlg(bool a_flg, UpdateType a_type) { _update_data_flg = a_flg; }
		public static int getManageDeckChangeManId() { return _deck_change_man_id; }
		public static void setManageDeckChangeManId(int a_man_id) { _deck_change_man_id = a_man_id; }
		public static bool getManageStaffListCreateFlg() { return _staff_list_create_flg; }
		public static void setManageStaffListCreateFlg(bool a_flg) { _staff_list_create_flg = a_flg; }
		public static StdChara.SORT getManageStaffSortCharaType() { return _staff_sort_type; }
		public static void SetManageStaffSortCharaType(StdChara.SORT a_sort) { _staff_sort_type = a_sort; }
		public static void setManageStaffSortData(StdChara.SORT a_sort, List<ManageDeckCharaData> a_list) { _staff_sort_type = a_sort; _staff_sort_list = a_list; }
		public static List<ManageDeckCharaData> getManageStaffSortCharaDatalist() { return _staff_sort_list; }

		public static List<ManageBuildUserData> getManageUserDataList() { return _user_data_list; }
		/// <summary>
		/// a_type must be a facility index below the number of loaded master tables.
		/// </summary>
		public static List<ManageBaseBuildData> getManageBuildMasterDataList(int a_type) { return _master_list[a_type]; }
		public static List<ManageCharaActLogData> getCharaActLogDataList(int a_type) { return _act_log_list[a_type]; }
		public static List<ManageDeckUserData> getAllStaffDeckData() { return _deck_list; }

		/// <summary>
		/// 各施設の今のLv（a_next 0）か次のLv（a_next 1、最大なら今のまま）のデータ（施設が変わると同じものが書き換わる）
		/// </summary>
		public static List<ManageBaseBuildData> getManageBuildDataList(int a_next)
		{
			// Returns the shared cache itself. Holders see later reloads, and anything they write
			// changes the cache.
			return _build_data_list[a_next];
		}
		/// <summary>
		/// Picks a level for each facility. Current is the user level raised to at least 1, and
		/// next is one above that, both capped at the maximum. For example, level 0 uses rows 1 and
		/// 2, and level 5 of max 5 uses 5 twice. Each chosen level must exist in the master table,
		/// because the found row is dereferenced and copied field by field.
		/// </summary>
		private static void UpdateBuildData()
		{
			for (int next = 0; next < 2; next++) {
				for (int i = 0; i < TYPE_NUM; i++) {
					int lv = System.Math.Min(System.Math.Max(_user_data_list[i]._lv, 1) + next, getManageBuildMaxLvData(i));
					ManageBaseBuildData row = _master_list[i].Find(data => data._lv == lv);
					ManageBaseBuildData data_one = _build_data_list[next][i];
					data_one._lv = row._lv;
					data_one._need_gold = row._need_gold;
					data_one._build_time = row._build_time;
					data_one._base_val = row._base_val;
					data_one._extend_flg = row._extend_flg;
					data_one._speed_use_num = row._speed_use_num;
				}
			}
		}
		/// <summary>
		/// Takes the last master row's level as the maximum, so rows are expected in ascending
		/// level order. An empty table throws.
		/// </summary>
		public static int getManageBuildMaxLvData(int a_type)
		{
			return _master_list[a_type][_master_list[a_type].Count - 1]._lv;
		}

		/// <summary>
		/// サーバーで確かめ直すものがあるか（開いた施設があれば、工事の終わりやスタッフの活動を確かめる）
		/// </summary>
		public static bool IsUpdateManageData(List<ManageBuildUserData> a_list)
		{
			// True when any facility is at level 1 or above. A list of all zeros, or an empty
			// list, gives false.
			return a_list.Exists(data => 0 < data._lv);
		}

		/// <summary>
		/// 施設のスタッフ（枠の順、空きは管理ID -1）
		/// </summary>
		public static List<ManageDeckCharaData> getManageDeckUserData(int a_type)
		{
			List<ManageDeckCharaData> list = new List<ManageDeckCharaData>();
			// A negative type, such as NON, gives an empty list.
			if (a_type < 0) {
				return list;
			}
			// One entry per slot of the facility, in stored slot order. Empty slots are included.
			foreach (ManageDeckUserData deck in _deck_list.FindAll(deck => deck._type == a_type)) {
				list.Add(getChangeStaffData(deck._chara_id));
			}
			return list;
		}
		public static ManageDeckUserData getChangeStaffDeckData(int a_type, int a_man_id)
		{
			// When no slot matches, it returns a new empty slot (chara -1). That slot is not added
			// to the deck list, so changes made through it are not kept.
			return _deck_list.Find(deck => deck._type == a_type && deck._man_id == a_man_id) ?? new ManageDeckUserData { _type = a_type, _man_id = a_man_id, _chara_id = -1 };
		}
		/// <summary>
		/// キャラ（管理ID）をスタッフに置けるキャラのデータにする（いなければ管理ID -1）
		/// </summary>
		public static ManageDeckCharaData getChangeStaffData(int a_chara_man_id)
		{
			// An id with no character data gives the default entry: _man_id -1, no facility, not
			// flagged.
			StdChara.CharaDataEx chara_data = GameLib.GameMgr.GetInstance().GetCharaData(a_chara_man_id);
			if (chara_data == null) {
				return new ManageDeckCharaData();
			}
			// The facility comes from the first slot holding this id across all facilities. No
			// slot means NONE.
			ManageDeckUserData deck = _deck_list.Find(one => one._chara_id == a_chara_man_id);
			return new ManageDeckCharaData {
				_man_id = a_chara_man_id,
				_chara_data = chara_data,
				_equip_deck_type = deck != null ? deck._type : (int)StdDeck.TYPE.NONE,
				_view_list_flg = (int)(chara_data.IsInjury() ? StdChara.SORT_NOT_SELECT.INJURY : StdChara.SORT_NOT_SELECT.NONE),
			};
		}
		public static void setChangeStaffReferenceData(ManageDeckUserData a_deck, int a_list_chara_man_id)
		{
			// Records the slot number only; the facility of a_deck is not kept.
			_change_reference = new ManageChangeStaffReferenceData { _deck_man_id = a_deck._man_id, _list_chara_man_id = a_list_chara_man_id };
		}
		public static ManageChangeStaffReferenceData getChangeStaffDeckReferenceData() { return _change_reference; }

		/// <summary>
		/// 枠にキャラを置く（同じキャラならその枠を空ける）
		/// </summary>
		public static void UpdateStaffDeckData(int a_type, int a_deck_man_id, int a_chara_man_id)
		{
			ManageDeckUserData deck = _deck_list.Find(one => one._type == a_type && one._man_id == a_deck_man_id);
			if (deck != null) {
				// Picking the character already in the slot empties it (-1), and any other id
				// replaces it. An unknown slot changes nothing.
				deck._chara_id = deck._chara_id == a_chara_man_id ? -1 : a_chara_man_id;
			}
		}
		/// <summary>
		/// 並べてあるキャラの置かれた施設を、今の枠に合わせる
		/// </summary>
		public static void UpdateStaffDeckCharaData()
		{
			// Run after slot changes, so each listed character's facility label follows the first
			// slot that now holds it.
			foreach (ManageDeckCharaData chara in _staff_sort_list) {
				ManageDeckUserData deck = _deck_list.Find(one => one._chara_id == chara._man_id);
				chara._equip_deck_type = deck != null ? deck._type : (int)StdDeck.TYPE.NONE;
			}
		}

		/// <summary>
		/// スタッフに置けるキャラ（ユーザーの全キャラ）
		/// </summary>
		public static List<ManageDeckCharaData> getUserCharaData()
		{
			List<ManageDeckCharaData> list = new List<ManageDeckCharaData>();
			// One entry for each character the game manager holds, in its enumeration order.
			foreach (StdChara.CharaDataEx chara in GameLib.GameMgr.GetInstance().GetCharaDataArray().Values) {
				list.Add(getChangeStaffData(chara._man_id));
			}
			return list;
		}
		/// <summary>
		/// 施設の適性の高い順
		/// </summary>
		public static List<ManageDeckCharaData> getSortUserCharaData(List<ManageDeckCharaData> a_list, int a_type)
		{
			// Sorts a copy and leaves the caller's order alone, putting the highest aptitude
			// first. List.Sort is unstable, so entries with equal aptitude may swap. Every entry
			// needs character data.
			List<ManageDeckCharaData> list = new List<ManageDeckCharaData>(a_list);
			list.Sort((a, b) => GetAptitude(b._chara_data, a_type).CompareTo(GetAptitude(a._chara_data, a_type)));
			return list;
		}
		private static int GetAptitude(StdChara.CharaDataEx a_chara, int a_type)
		{
			// STADIUM and CLUBHOUSE use their own values, and every other type, COMPANY included,
			// falls back to _company.
			return a_type == (int)ManageType.STADIUM ? a_chara._stadium : a_type == (int)ManageType.CLUBHOUSE ? a_chara._clubhouse : a_chara._company;
		}
	}
}
