/*
 * Builds the daily challenge rows from three server dictionaries keyed by challenge ID and sorts
 * them into reward-ready, in-progress and fully cleared groups. InitRecord makes one ChallengeRow
 * object from a stage. ChangeScrollList then puts the rows into the scroll list: reward-ready
 * first, then in progress, then cleared. The row lists persist between calls and are destroyed and
 * rebuilt on each InitItemList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Challenge
{
	/// <summary>
	/// デイリーチャレンジのリスト（毎日のリセット時刻まで）
	/// </summary>
	public class ChallengeDaily : SingletonMonoBehaviour<ChallengeDaily>
	{
		[SerializeField] private ScrollControlList _scroll_list;	//チャレンジリスト
		[SerializeField] private GameObject _parent;				//親設定

		private List<GameObject> _obj_recieve = new List<GameObject>();		//報酬受け取り可能
		private List<GameObject> _obj_not_clear = new List<GameObject>();	//未クリア（後ろにすべてのステージをクリア済み）

		/// <summary>
		/// リストを作り直す（end_time:リセット時刻）。報酬を受け取れるものがあればtrue
		/// </summary>
		public bool InitItemList(Dictionary<string, object> challenge_data_ary, Dictionary<string, object> message_data_ary, Dictionary<string, object> user_data_ary, DateTime end_time)
		{
			// Rows from the previous build are destroyed first, so rebuilding does not stack
			// duplicate rows.
			foreach (GameObject obj in _obj_recieve.Concat(_obj_not_clear)) {
				Destroy(obj);
			}
			_obj_recieve.Clear();
			_obj_not_clear.Clear();
			List<GameObject> obj_clear = new List<GameObject>();

			// Each key here must also be present in user_data_ary and message_data_ary.
			foreach (string challenge_id in challenge_data_ary.Keys) {
				Dictionary<string, object> stage_ary = (Dictionary<string, object>)challenge_data_ary[challenge_id];
				Dictionary<string, object> user_data = (Dictionary<string, object>)user_data_ary[challenge_id];
				string now_stage = user_data["now_stage"].ToString();
				// When now_stage is not one of this challenge's stages, the player is past the
				// last one and the challenge counts as cleared.
				bool clear_flg = !stage_ary.ContainsKey(now_stage);
				//すべてクリア済みなら最後のステージを出す
				string stage_id = clear_flg ? stage_ary.Keys.OrderBy(int.Parse).Last() : now_stage;
				// The numeric sort picks the highest stage: with keys "2" and "10" it picks "10",
				// where string order would pick "2".
				GameObject obj = InitRecord((Dictionary<string, object>)stage_ary[stage_id], (Dictionary<string, object>)message_data_ary[challenge_id], user_data, clear_flg, end_time);
				if (clear_flg) {
					// A cleared challenge loses its new mark.
					ChallengeSceneManager.ClassInstance.SetNewFlg(int.Parse(challenge_id), false);
					obj_clear.Add(obj);
				}
				else if (int.Parse(user_data["value"].ToString()) >= int.Parse(((Dictionary<string, object>)stage_ary[stage_id])["condition_value"].ToString())) {
					_obj_recieve.Add(obj);
				}
				else {
					_obj_not_clear.Add(obj);
				}
			}
			// Cleared rows go after the in-progress rows, so they list last.
			_obj_not_clear.AddRange(obj_clear);
			ChangeScrollList(true);
			return _obj_recieve.Count > 0;
		}

		/// <summary>
		/// ステージの行を作る
		/// </summary>
		private GameObject InitRecord(Dictionary<string, object> stage, Dictionary<string, object> message_data, Dictionary<string, object> user_data, bool clear_flg, DateTime end_time)
		{
			// Only reward entry "0" is used for the icon and item name.
			Dictionary<string, object> icon = (Dictionary<string, object>)((Dictionary<string, object>)stage["reward_expand"])["0"];
			Dictionary<string, object> extra = (Dictionary<string, object>)icon["extra"];
			// Runs of ○ become the target value, for example "Win ○○ times" with 3 gives "Win 3
			// times". Runs of × become obj_id unless obj_id is "-1".
			string name = System.Text.RegularExpressions.Regex.Replace(message_data["message"].ToString(), "○+", stage["condition_value"].ToString());
			if (stage["obj_id"].ToString() != "-1") {
				name = System.Text.RegularExpressions.Regex.Replace(name, "×+", stage["obj_id"].ToString());
			}

			ChallengeRow.ChallengeRowData record = new ChallengeRow.ChallengeRowData();
			record._challenge_type = (int)ChallengeSceneManager.ChallengeType.DAILY;
			record._challenge_id = stage["challenge_id"].ToString();
			record._challenge_name = name;
			record._item_name = extra["object_name"].ToString();
			record._value = user_data["value"].ToString();
			record._clear_value = stage["condition_value"].ToString();
			record._obj_id = stage["obj_id"].ToString();
			record._value_unit = message_data["unit"] != null ? message_data["unit"].ToString() : string.Empty;
			record._new_flg = ChallengeSceneManager.ClassInstance.GetNewFlg(int.Parse(record._challenge_id));
			record._clear_chk = clear_flg ? 1 : 0;
			record._icon_num = icon["num"].ToString();
			record._icon_id = int.Parse(icon["id"].ToString());
			record._icon_type = int.Parse(icon["type"].ToString());
			record._haveEndTime = true;
			record._end_time = end_time;
			record._detail_message = message_data["detail_message"] != null ? message_data["detail_message"].ToString() : "訊息未登錄";
			// For a character photo, the icon ID is replaced by chara_id. If there are several
			// appearance entries, the last one enumerated wins.
			if (record._icon_type == ChallengeRow.ICON_TYPE.CHARA_PHOTO) {
				Dictionary<string, object> chara = (Dictionary<string, object>)extra["data"];
				record._chara_position = chara["job_id"].ToString();
				foreach (object one in ((Dictionary<string, object>)chara["appearance_data"]).Values) {
					Dictionary<string, object> appearance = (Dictionary<string, object>)one;
					record._icon_id = int.Parse(appearance["chara_id"].ToString());
					record._icon_costume = int.Parse(appearance["costume"].ToString());
					record._icon_pose = int.Parse(appearance["pose"].ToString());
					record._icon_extra_data = int.Parse(chara["rarity"].ToString());
				}
			}

			// The row is created without a parent; ChangeScrollList attaches it under _parent.
			GameObject obj = Instantiate(Resources.Load("Prefabs/Challenge/ChallengeRow")) as GameObject;
			obj.GetComponent<ChallengeRow>().SetData(record);
			return obj;
		}

		/// <summary>
		/// 未クリア（報酬受け取り可能から）かクリア済みのリストを出す
		/// </summary>
		public void ChangeScrollList(bool no_clear_flg, bool scroll_reset_flg = true)
		{
			// Hides the placeholder for the other mode and makes this mode's placeholder the one
			// the list shows when empty.
			Common.GetFindGameObj(_scroll_list.gameObject, no_clear_flg ? "IfEmptyList_cleared" : "IfEmptyList_notCleared").SetActive(false);
			_scroll_list.obj_list_none = Common.GetFindGameObj(_scroll_list.gameObject, no_clear_flg ? "IfEmptyList_notCleared" : "IfEmptyList_cleared");
			_scroll_list.ClearObjectList();
			_scroll_list.ClearRendererList();
			_scroll_list.SetNum(0);
			// Scrolls back to the top only when asked, so a refresh can keep the current position.
			if (scroll_reset_flg) {
				_scroll_list.SetPosY_fromRate(0, false, true);
			}
			//クリア済みは未クリアの後ろに並ぶ（クリア済みだけの表示は無い）
			foreach (GameObject obj in _obj_recieve.Concat(_obj_not_clear)) {
				// With no_clear_flg false, every row is hidden and none is added.
				obj.SetActive(no_clear_flg);
				if (no_clear_flg) {
					GameObject draw_obj = obj;
					_scroll_list.AddNum(draw_obj);
					draw_obj.transform.parent = _parent.transform;
					// GetNum after AddNum gives this row's slot in the list.
					_scroll_list.SetObjectParam(ref draw_obj, _scroll_list.GetNum());
				}
			}
		}

		/// <summary>
		/// 未クリア（クリア済みを含む）と報酬受け取り可能の数
		/// </summary>
		public int GetNoClearNum()
		{
			// The count includes cleared rows, because InitItemList appends them to
			// _obj_not_clear.
			return _obj_not_clear.Count + _obj_recieve.Count;
		}

		/// <summary>
		/// 報酬受け取り可能の数
		/// </summary>
		public int GetClearNum()
		{
			return _obj_recieve.Count;
		}
	}
}
