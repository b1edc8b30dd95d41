/*
 * Plain holders for parts of a match result sent by the server, each filled from a parsed
 * dictionary. Numbers are read with int.Parse on ToString, so a missing key throws
 * KeyNotFoundException and non-numeric text throws FormatException. Flags are true only for the
 * text "1". Nested data must arrive as Dictionary<string, object>, since it is cast directly.
 */
using System.Collections.Generic;

namespace GameLib {
	/// <summary>
	/// 試合でのオーナーの変化（Lvと仲間の上限）とチーム対戦の得点
	/// </summary>
	public class League2ResultEtcData {
		private int _before_owner_lv;
		private int _after_owner_lv;
		private int _before_friend_num;
		private int _after_friend_num;
		private TeamBtlInfoData _team_btl_info_data;

		public void SetData_fromMetaObj(Dictionary<string, object> a_meta_obj) {
			_before_owner_lv = int.Parse(a_meta_obj["before_owner_lv"].ToString());
			_after_owner_lv = int.Parse(a_meta_obj["after_owner_lv"].ToString());
			_before_friend_num = int.Parse(a_meta_obj["before_friend_num"].ToString());
			_after_friend_num = int.Parse(a_meta_obj["after_friend_num"].ToString());
			// Optional: without this key GetTeamBtlInfoData returns null, or whatever an earlier
			// call left there.
			if (a_meta_obj.ContainsKey("team_btl_info_data")) {
				_team_btl_info_data = new TeamBtlInfoData((Dictionary<string, object>)a_meta_obj["team_btl_info_data"]);
			}
		}
		public int GetBeforeOwnerLevel() { return _before_owner_lv; }
		public int GetAfterOwnerLevel() { return _after_owner_lv; }
		public int GetBeforeOwnerFriendNum() { return _before_friend_num; }
		public int GetAfterOwnerFriendNum() { return _after_friend_num; }
		public TeamBtlInfoData GetTeamBtlInfoData() { return _team_btl_info_data; }
	}

	/// <summary>
	/// チーム対戦で入れた得点（基本点とデッキのボーナス）
	/// </summary>
	public class TeamBtlInfoData {
		private TEAM_BTL_TEAM_ID _team_id;
		private int _base_point;
		private int _deck_bonus;

		public TeamBtlInfoData(Dictionary<string, object> a_meta_obj) {
			// Any integer is cast to the enum without a range check.
			_team_id = (TEAM_BTL_TEAM_ID)int.Parse(a_meta_obj["team_id"].ToString());
			_base_point = int.Parse(a_meta_obj["base_point"].ToString());
			_deck_bonus = int.Parse(a_meta_obj["deck_bonus"].ToString());
		}
		public TEAM_BTL_TEAM_ID GetTeamId() { return _team_id; }
		public int GetBasePoint() { return _base_point; }
		public int GetDeckBonus() { return _deck_bonus; }
		/// <summary>
		/// Example: base 120 and bonus 30 give 150.
		/// </summary>
		public int GetTotalPoint() { return _base_point + _deck_bonus; }
	}

	/// <summary>
	/// イベントのリーグで特効キャラがもたらした報酬
	/// </summary>
	public class League2EventLeagueInfoData {
		public class Node {
			private int _chara_id;
			private int _pose;
			private int _costume;
			public string _reward;		// "種類,ID,数|..."

			/// <summary>
			/// The reward text is kept raw and is parsed only in CreateAllObjectDataList.
			/// </summary>
			public Node(Dictionary<string, object> a_meta_obj) {
				_chara_id = int.Parse(a_meta_obj["chara_id"].ToString());
				_pose = int.Parse(a_meta_obj["pose"].ToString());
				_costume = int.Parse(a_meta_obj["costume"].ToString());
				_reward = a_meta_obj["reward"].ToString();
			}
			public int GetCharaId() { return _chara_id; }
			public int GetCharaPose() { return _pose; }
			public int GetCharaCostume() { return _costume; }
		}

		private List<Node> _node_list = new List<Node>();

		public void SetData_fromMetaObj(Dictionary<string, object> a_meta_obj) {
			// Only the values are used, in the dictionary's enumeration order, and the keys are
			// ignored. Each call appends, because the list is never cleared.
			foreach (object node in a_meta_obj.Values) {
				_node_list.Add(new Node((Dictionary<string, object>)node));
			}
		}
		public List<Node> GetNodeList() { return _node_list; }
		public List<ObjectData> CreateAllObjectDataList() {
			List<ObjectData> list = new List<ObjectData>();
			foreach (Node node in _node_list) {
				// AddRange keeps each node's entries as they are; nothing here merges equal
				// rewards across nodes.
				list.AddRange(GameMgr.GetInstance().ConvertObjectDataList(node._reward));
			}
			return list;
		}
	}

	/// <summary>
	/// 借りた選手の持ち主に入るレンタルポイントの変化と、次の報酬までの点
	/// </summary>
	public class RentalPointData {
		private int _before_rental_point;
		private int _after_rental_point;
		private int _rental_point_max;
		private bool _reward_get_flg;
		private bool _multi_get_flg;

		public void SetData_fromMetaObj(Dictionary<string, object> a_meta_obj) {
			_before_rental_point = int.Parse(a_meta_obj["before_rental_point"].ToString());
			_after_rental_point = int.Parse(a_meta_obj["after_rental_point"].ToString());
			_rental_point_max = int.Parse(a_meta_obj["rental_point_max"].ToString());
			// Only "1" counts as true, so "true" or "2" give false.
			_reward_get_flg = a_meta_obj["reward_get_flg"].ToString() == "1";
			_multi_get_flg = a_meta_obj["multi_get_flg"].ToString() == "1";
		}
		public int GetBeforeRentalPoint() { return _before_rental_point; }
		public int GetAfterRentalPoint() { return _after_rental_point; }
		public int GetRentalPointMax() { return _rental_point_max; }
		public bool GetRewardGetFlg() { return _reward_get_flg; }
		public bool GetMultiGetFlg() { return _multi_get_flg; }
	}

	/// <summary>
	/// レンタルポイントの報酬（届く点とその報酬）
	/// </summary>
	public class RentalRewardDataM {
		private int _reward_id;
		private string _reward;

		public void SetData_fromMetaObj(Dictionary<string, object> a_meta_obj) {
			_reward_id = int.Parse(a_meta_obj["reward_id"].ToString());
			// The reward stays text; GetRewardList returns it without parsing.
			_reward = a_meta_obj["reward"].ToString();
		}
		public int GetRewardId() { return _reward_id; }
		public string GetRewardList() { return _reward; }
	}

	/// <summary>
	/// 結果画面の仲間の数と、借りた選手の持ち主が仲間か
	/// </summary>
	public class ResultFrindData {
		private int _friend_num;
		private int _friend_max;
		private bool _is_friend;

		public void SetData_fromMetaObj(Dictionary<string, object> a_meta_obj) {
			_friend_num = int.Parse(a_meta_obj["friend_num"].ToString());
			_friend_max = int.Parse(a_meta_obj["friend_max"].ToString());
			_is_friend = a_meta_obj["is_friend"].ToString() == "1";
		}
		public int GetFriendNum() { return _friend_num; }
		public int GetFriendMax() { return _friend_max; }
		public bool GetIsFriend() { return _is_friend; }
	}

	/// <summary>
	/// イベントポイントの換算（アイテムから何点か）
	/// </summary>
	public class EventPointCnvDataM {
		/// <summary>
		/// Public fields, filled only by SetData_fromMetaObj.
		/// </summary>
		public int _event_id;
		public int _item_id;
		public int _point;

		public void SetData_fromMetaObj(IDictionary<string, object> a_meta_obj) {
			_event_id = int.Parse(a_meta_obj["event_id"].ToString());
			_item_id = int.Parse(a_meta_obj["item_id"].ToString());
			_point = int.Parse(a_meta_obj["point"].ToString());
		}
	}

	/// <summary>
	/// 持ち主と管理IDから選手を探す
	/// </summary>
	public interface ICharaGetter {
		StdChara.CharaDataEx GetCharaDataEx(int owner_user_id, int chara_man_id);
	}
}
