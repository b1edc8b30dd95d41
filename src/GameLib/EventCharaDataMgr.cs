/*
 * Keeps the special character master list and answers queries for one character. SetEventCharaData
 * replaces the list from a dictionary of rows. GetEventCharaDataAry groups the rows that match the
 * character and appearance by event id and type.
 */
using System.Collections;
using System.Collections.Generic;

namespace GameLib {
	/// <summary>
	/// イベントの特別キャラデータ（特別編成の能力）.
	/// [db/chara_special_data_m]
	/// </summary>
	public class EventCharaDataMgr : Singleton<EventCharaDataMgr> {
		private List<EventCharaData> _list = new List<EventCharaData>();	//!< データリスト.

		/// <summary>
		/// マスターデータ登録.
		/// </summary>
		public void SetEventCharaData(IDictionary a_src) {
			_list.Clear();
			foreach (object key in a_src.Keys) {
				_list.Add(new EventCharaData((Dictionary<string, object>)a_src[key]));
			}
		}

		/// <summary>
		/// キャラの特別編成データを取得.
		/// 表情・衣装の指定があるデータを優先し、a_only_appearance が false なら指定なしのデータも返す.
		/// </summary>
		/// <returns>key:event_id, value:<key:type, value:データ></returns>
		public Dictionary<int, Dictionary<int, EventCharaData>> GetEventCharaDataAry(int a_chara_id, int a_pose, int a_costume, bool a_only_appearance) {
			Dictionary<int, Dictionary<int, EventCharaData>> ret = new Dictionary<int, Dictionary<int, EventCharaData>>();
			string pose_costume = StdChara.CharaFormat(a_pose, a_costume);
			for (int i=0; i<_list.Count; i++) {
				EventCharaData data = _list[i];
				if (data._chara_id != a_chara_id) {
					continue;
				}
				bool is_appearance = (data._pose_costume == pose_costume);
				// Rows for a different appearance are always dropped. Rows marked "-1" are dropped
				// only when a_only_appearance is set.
				if (!is_appearance && (a_only_appearance || data._pose_costume != "-1")) {
					continue;
				}
				if (!ret.ContainsKey(data._event_id)) {
					ret[data._event_id] = new Dictionary<int, EventCharaData>();
				}
				// An exact appearance row overwrites a "-1" row for the same event and type, but a
				// "-1" row never replaces a row already stored. The exact row wins whichever of
				// the two comes first in the list.
				if (is_appearance || !ret[data._event_id].ContainsKey(data._type)) {
					ret[data._event_id][data._type] = data;
				}
			}
			return ret;
		}
	}
}
