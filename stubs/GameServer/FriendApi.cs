// Stands in for the game's server: the friend job of the game API (web/friend/*.php): the user's friends, the
// requests it received (at first from the owners of data/league.json marked asks_friend) and sent, each change
// answered with StdFriend's codes at the friend and request limits and the lists after it; the search by user ID;
// the rental points' rewards; the invite campaign of data/friend.json.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	sealed partial class GameApi
	{
		/// <summary>exe_result (StdFriend.setFriendDBData): done, refused, a limit reached (the user's requests, its friends, the other's friends).</summary>
		const int FRIEND_OK = 1;
		const int FRIEND_REFUSED = 0;
		const int FRIEND_REQUEST_OVER = -1;
		const int FRIEND_LIST_OVER = -10;
		const int FRIEND_TARGET_OVER = -100;
		/// <summary>Most requests a user sends.</summary>
		const int FRIEND_REQUEST_MAX = 10;

		/// <summary>The limits, the user's code, the three lists, the rental points' rewards and the invite campaign.</summary>
		JsonObject GetFriendData(JsonObject a_user)
		{
			JsonObject invite = _master.Settings("friend")["invite"].AsObject();
			JsonObject answer = FriendLists(a_user, FRIEND_OK);
			answer["friend_max"] = FriendMax((int)a_user["lv"]);
			answer["friend_code"] = a_user["user_id"].ToString();
			answer["request_receive_num"] = FriendsOf(a_user, "friend_requests_received").Count;
			answer["friend_apply_max"] = FRIEND_REQUEST_MAX;
			answer["friend_invite_num"] = 0;
			answer["friend_invite_reward_data"] = invite["reward_data"].DeepClone();
			answer["reward_chara_data_list"] = new JsonObject();
			answer["reward_chara_setting_list"] = new JsonObject();
			// the characters among the rewards ("1,chara_id * 10000 + pose * 100 + costume,num"), shown by the invite dialog
			foreach (int id in invite["reward_data"].AsObject().SelectMany(r => r.Value.AsObject()).Select(r => ((string)r.Value).Split(',')).Where(r => r[0] == "1").Select(r => int.Parse(r[1])))
			{
				answer["reward_chara_data_list"][(id / 10000).ToString()] = new JsonObject { ["chara_id"] = id / 10000, ["name"] = (string)_master.Find("chara_data_m", "chara_id", id / 10000)["name"] };
				answer["reward_chara_setting_list"][(id / 10000).ToString()] = new JsonObject { ["pose"] = id / 100 % 100, ["costume"] = id % 100 };
			}
			answer["code_data_list"] = new JsonObject { ["start_time"] = (string)invite["start_time"], ["end_time"] = (string)invite["end_time"], ["reward"] = (string)invite["reward"] };
			foreach (string key in new[] { "post_text_twitter", "post_text_line", "web_page_url", "twitter_event_id", "line_event_id" }) answer[key] = invite[key].DeepClone();
			return answer;
		}

		/// <summary>
		/// A request to another owner: refused for an unknown owner, a friend, or one asked or asking; the limits of the
		/// user's friends, the other's friends and the user's requests.
		/// </summary>
		JsonObject ExeFriendApplicate(JsonObject a_user, IDictionary<string, string> a_form)
		{
			int target_id = Int(a_form, "target_user_id");
			JsonObject owner = Owner(target_id);
			JsonArray requests = FriendsOf(a_user, "friend_requests");
			int exe_result = owner == null || !CanAsk(a_user, target_id) ? FRIEND_REFUSED : FriendLimit(a_user, owner);
			if (exe_result == FRIEND_OK && requests.Count >= FRIEND_REQUEST_MAX) exe_result = FRIEND_REQUEST_OVER;
			if (exe_result == FRIEND_OK) requests.Add(target_id);
			return FriendLists(a_user, exe_result);
		}

		/// <summary>Accepts a received request within the friend limits.</summary>
		JsonObject ExeFriendPermit(JsonObject a_user, IDictionary<string, string> a_form)
		{
			int target_id = Int(a_form, "target_user_id");
			int exe_result = FriendLimit(a_user, Owner(target_id));
			if (exe_result == FRIEND_OK && !RemoveFriend(a_user, "friend_requests_received", target_id)) exe_result = FRIEND_REFUSED;
			if (exe_result == FRIEND_OK) a_user["friends"].AsArray().Add(target_id);
			return FriendLists(a_user, exe_result);
		}

		/// <summary>Refuses a received request (friend_requests_received), releases a friend (friends) or withdraws a request (friend_requests).</summary>
		JsonObject ExeFriendRemove(JsonObject a_user, IDictionary<string, string> a_form, string a_list)
		{
			return FriendLists(a_user, RemoveFriend(a_user, a_list, Int(a_form, "target_user_id")) ? FRIEND_OK : FRIEND_REFUSED);
		}

		/// <summary>The owner of the ID, new_flg 1 when the user may ask it (not a friend, not asked or asking); none for an unknown ID or the user.</summary>
		JsonObject ExeFriendSearch(JsonObject a_user, IDictionary<string, string> a_form)
		{
			int target_id = Int(a_form, "target_user_id");
			JsonObject owner = Owner(target_id);
			var found = new JsonObject();
			if (owner != null) found["0"] = FriendNode(owner, CanAsk(a_user, target_id) ? 1 : 0);
			return new JsonObject { ["exe_result"] = FRIEND_OK, ["seach_friend_data"] = found };
		}

		/// <summary>OK when the user and a_owner both have room for one more friend.</summary>
		int FriendLimit(JsonObject a_user, JsonObject a_owner)
		{
			if (a_owner == null) return FRIEND_REFUSED;
			if (a_user["friends"].AsArray().Count >= FriendMax((int)a_user["lv"])) return FRIEND_LIST_OVER;
			if ((int)a_owner["friend_num"] >= FriendMax((int)a_owner["lv"])) return FRIEND_TARGET_OVER;
			return FRIEND_OK;
		}

		bool CanAsk(JsonObject a_user, int a_target_id)
		{
			return new[] { "friends", "friend_requests", "friend_requests_received" }.All(list => !FriendsOf(a_user, list).Any(id => (int)id == a_target_id));
		}

		static bool RemoveFriend(JsonObject a_user, string a_list, int a_target_id)
		{
			JsonArray list = a_user[a_list]?.AsArray();
			JsonNode found = list?.FirstOrDefault(id => (int)id == a_target_id);
			return found != null && list.Remove(found);
		}

		/// <summary>A list of owner IDs of the user; the received requests start as the owners that ask.</summary>
		JsonArray FriendsOf(JsonObject a_user, string a_list)
		{
			JsonArray owners = _master.Settings("league")["owners"].AsArray();
			return (a_user[a_list] ??= new JsonArray(owners.Where(o => a_list == "friend_requests_received" && (int)(o["asks_friend"] ?? 0) == 1)
				.Select(o => (JsonNode)(int)o["user_id"]).ToArray())).AsArray();
		}

		/// <summary>exe_result, the three lists (friends, requests received, requests sent) and the rental points' rewards.</summary>
		JsonObject FriendLists(JsonObject a_user, int a_exe_result)
		{
			var answer = new JsonObject { ["exe_result"] = a_exe_result, ["friend_rental_data"] = FriendRentalData(a_user) };
			// new_flg 0: an owner of the lists found by the client's own search is not asked again
			foreach (var (key, list) in new[] { ("friend_list", "friends"), ("friend_applicate_list", "friend_requests_received"), ("friend_apply_list", "friend_requests") })
			{
				answer[key] = Index(FriendsOf(a_user, list).Select(id => Owner((int)id)).Where(o => o != null).Select(o => (JsonNode)FriendNode(o, 0)));
			}
			return answer;
		}

		/// <summary>An owner as the lists show it.</summary>
		JsonObject FriendNode(JsonObject a_owner, int a_new_flg)
		{
			JsonObject info = OwnerInfo(a_owner, false);
			int league_id = int.Parse(((string)a_owner["deepest"]).Split(':')[0]);
			return new JsonObject
			{
				["user_id"] = (int)a_owner["user_id"],
				["lv"] = (int)a_owner["lv"],
				["user_name"] = (string)a_owner["owner_name"],
				["league"] = (string)_master.Find("league2_data_m", "league_id", league_id)["name"],
				["captain_man_id"] = a_owner["chara_ids"].AsArray().Select(id => (int)id).ToList().IndexOf((int)a_owner["captain_chara_id"]) + 1,
				["captain_chara_id"] = (int)a_owner["captain_chara_id"],
				["update_time"] = (string)info["login_time"],
				["pose"] = 0,
				["costume"] = 0,
				["new_flg"] = a_new_flg,
			};
		}

		/// <summary>The rental points, the next reward (got when all are reached) and the one after it (data/league.json).</summary>
		JsonObject FriendRentalData(JsonObject a_user)
		{
			int point = (int)(a_user["rental_point"] ?? 0);
			var rewards = RentalRewards();
			int next = Math.Max(0, rewards.FindIndex(r => (int)r["point"] > point));
			var data = new JsonObject { ["rental_point"] = point, ["rental_point_max"] = (int)rewards[next]["point"], ["rental_reward_get_flg"] = point >= (int)rewards.Last()["point"] ? 1 : 0 };
			foreach (var (prefix, reward) in new[] { ("rental_", rewards[next]), ("rental_next_", rewards[Math.Min(next + 1, rewards.Count - 1)]) })
			{
				string[] value = ((string)reward["reward"]).Split(',');
				data[prefix + "reward_type"] = int.Parse(value[0]);
				data[prefix + "reward_item_id"] = int.Parse(value[1]);
				data[prefix + "reward_num"] = int.Parse(value[2]);
			}
			return data;
		}

		/// <summary>The invite campaign is open (the title's chk_invite).</summary>
		bool IsInviteOpen()
		{
			JsonObject invite = _master.Settings("friend")["invite"].AsObject();
			return Parse((string)invite["start_time"]) <= Server.Time && Server.Time <= Parse((string)invite["end_time"]);
		}
	}
}
