// Stands in for the game's server: the league result job of the game API: the result of the last match with
// its rewards, income, owner level, players and rental points (league2/get_league_result_data.php), its end
// (league2/exe_result_end_league_game.php); the friend request to the rental owner is the friend job's.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	sealed partial class GameApi
	{
		const int RESULT_PK_LOSE = 4;

		/// <summary>
		/// Keeps the match's result for the result scene: the rewards of the division (or exhibition) given, the income
		/// (fan, gold, player exp; a win earns more), the owner's exp and level, the players and the MVP (of a played win
		/// the player with the most fans, else drawn from the winners), the PK score (of a played shoot-out), the rental points.
		/// </summary>
		void KeepLeagueResult(JsonObject a_user, JsonObject a_result_data, bool a_championship)
		{
			JsonObject play = a_user["league_play"].AsObject();
			JsonObject setting = _master.Settings("league");
			int result = (int)a_result_data["result"];
			bool is_win = result == RESULT_WIN || result == RESULT_PK;
			int play_mode = (int)play["play_mode"];
			string[] man_id = ((string)play["league_man_id"]).Split(':');
			JsonObject division_i = a_result_data["division_data_i"]?.AsObject();

			string championship_reward = "", win_reward = "", join_reward = "", play_mode_reward = "";
			if (division_i != null)
			{
				JsonObject reward_m = _master.Table("league2_reward_data_m").Select(r => r.Value.AsObject())
					.First(r => (int)r["league_id"] == (int)division_i["league_id"] && (int)r["division_id"] == (int)division_i["division_id"]);
				championship_reward = a_championship ? (string)reward_m[(int)division_i["championship_num"] == 1 ? "reward_championship_first" : "reward_championship_since"] : "";
				win_reward = is_win ? (string)reward_m["reward_win"] : "";
				join_reward = (string)reward_m["reward_join"];
				play_mode_reward = play_mode == 0 ? (string)reward_m["reward_manual"] : "";
			}
			else if (is_win)
			{
				win_reward = (string)_master.Find("exhibition_reward_data_m", "exhibition_id", int.Parse(man_id[1]))?["reward_all"] ?? "";
			}
			long gold_before = (int)a_user["gp"];
			foreach (string reward in new[] { championship_reward, win_reward, join_reward, play_mode_reward }) GiveReward(a_user, reward);
			int rate = is_win ? (int)setting["income"]["win_rate"] : 1;
			int[] fan = Income(setting, "fan", rate), gold = Income(setting, "gold", rate), chara_exp = Income(setting, "chara_exp", rate);
			a_user["gp"] = (int)a_user["gp"] + gold.Sum();
			AddFanPoint(a_user, play["my_man_ids"].AsObject().Select(m => (int)a_user["chara"][m.Value.ToString()]["chara_id"]), fan.Sum());

			int before_lv = (int)a_user["lv"];
			a_user["exp"] = (int)a_user["exp"] + (int)setting["owner_exp"];
			JsonObject grow = _master.Table("user_grow_data_m").Select(g => g.Value.AsObject()).Where(g => (int)g["exp"] <= (int)a_user["exp"]).OrderBy(g => (int)g["lv"]).Last();
			if ((int)grow["lv"] > before_lv)
			{
				a_user["lv"] = (int)grow["lv"];
				a_user["act_max"] = (int)_master.Settings("start_user")["act_max"] + (int)grow["add_act_max"];
				a_user["act"] = a_user["act_max"].DeepClone();
			}

			JsonObject target = Owner((int)play["target_id"]);
			var nodes = play["my_man_ids"].AsObject().Select(m => CharaNode(a_user["chara"][m.Value.ToString()].AsObject(), true)).ToList();
			int rental_user_id = (int)play["rental_user_id"];
			if (rental_user_id != 0) nodes.Add(CharaNode(OwnerCharas(Owner(rental_user_id)).First(c => (int)c["man_id"] == (int)play["rental_man_id"]), true));
			nodes.AddRange(OwnerCharas(target).Take(11).Select(c => CharaNode(c, false)));
			var mvp_from = nodes.Where(n => (int)n["is_my"] == (is_win ? 1 : 0)).ToList();
			string mvp = is_win && (int)(play["mvp_man_id"] ?? 0) > 0 ? (int)a_user["user_id"] + ":" + (int)play["mvp_man_id"] : (string)mvp_from[Draw(a_user, mvp_from.Count)]["global_man_id"];

			int point_before = (int)(a_user["rental_point"] ?? 0);
			int point_after = point_before + (rental_user_id != 0 ? (int)setting["rental_point_add"] : 0);
			var reached = SetRentalPoint(a_user, point_after);
			var rental_rewards = RentalRewards();
			JsonObject next = rental_rewards.FirstOrDefault(r => (int)r["point"] > point_after) ?? rental_rewards.Last();
			// その日の初勝利（この試合まで、今日の試合に勝ちが一つ）と、勝ち点イベントの期間のリーグ戦で得た勝ち点
			int day_win = a_user["win_point_log"].AsArray().Count(w => Parse((string)w["time"]).Date == Server.Time.Date && ((int)w["result"] == RESULT_WIN || (int)w["result"] == RESULT_PK));
			bool is_event = man_id[0] == "0" && _master.Settings("ranking")["winpoint_events"].AsArray().Any(e => Parse((string)e["start_time"]) <= Server.Time && Server.Time <= Parse((string)e["end_time"]));

			var keep = new JsonObject
			{
				["league_result_data"] = new JsonObject
				{
					["league_man_id"] = (string)play["league_man_id"],
					["result"] = result,
					["score"] = (string)a_result_data["score"],
					["pk_score"] = (string)play["pk_score"] ?? (result == RESULT_PK ? "5-4" : result == RESULT_PK_LOSE ? "4-5" : "0-0"),
					["play_mode"] = play_mode,
					["is_use_game_skip_ticket"] = play_mode == PLAY_MODE_SKIP ? 1 : 0,
					["is_win_championship"] = a_championship ? 1 : 0,
					["is_day_first_win"] = is_win && day_win == 1 ? 1 : 0,
					["event_win"] = is_event ? (int)a_result_data["win_point_get"] : 0,
					["reward_fan"] = string.Join("|", fan),
					["reward_gold"] = string.Join("|", gold),
					["reward_chara_exp"] = string.Join("|", chara_exp),
					["user_gold"] = gold_before + "|" + (int)a_user["gp"],
					["reward_championship"] = championship_reward,
					["reward_win"] = win_reward,
					["reward_join"] = join_reward,
					["reward_play_mode"] = play_mode_reward,
					["chara_info_data"] = new JsonObject { ["mvp_global_man_id"] = mvp, ["node_ary"] = Index(nodes) },
					["etc_data"] = new JsonObject
					{
						["before_owner_lv"] = before_lv, ["after_owner_lv"] = (int)a_user["lv"],
						["before_friend_num"] = FriendMax(before_lv), ["after_friend_num"] = FriendMax((int)a_user["lv"]),
					},
				},
				["my_user_info_data"] = UserOwnerInfo(a_user, (int)play["captain_man_id"]),
				["target_user_info_data"] = OwnerInfo(target, false),
				["rental_point_data"] = new JsonObject
				{
					["before_rental_point"] = point_before, ["after_rental_point"] = point_after, ["rental_point_max"] = (int)next["point"],
					["reward_get_flg"] = reached.Count > 0 ? 1 : 0, ["multi_get_flg"] = reached.Count > 1 ? 1 : 0,
				},
				["rental_reward_data_ary"] = Index(rental_rewards.Select(r => (JsonNode)new JsonObject { ["reward_id"] = (int)r["reward_id"], ["reward"] = (string)r["reward"] })),
			};
			if (division_i != null) keep["division_data_i"] = division_i.DeepClone();
			else keep["exhibition_data"] = _master.Find("exhibition_data_m", "exhibition_id", int.Parse(man_id[1])).DeepClone();
			if (rental_user_id != 0)
			{
				JsonObject owner = Owner(rental_user_id);
				keep["rental_owner_data"] = OwnerInfo(owner, false);
				keep["rental_chara_data_ary"] = Index(new JsonNode[] { OwnerCharas(owner).First(c => (int)c["chara_id"] == (int)owner["rental_chara_id"]) });
				keep["rental_user_id_deepest_division_id_map"] = new JsonObject { [rental_user_id.ToString()] = (string)owner["deepest"] };
			}
			a_user["league_result"] = keep;
		}

		/// <summary>The result scene's data: the last result kept, with the friend numbers as they are now.</summary>
		JsonObject GetLeagueResultData(JsonObject a_user)
		{
			JsonObject keep = a_user["league_result"]?.AsObject();
			if (keep == null) return Refused();
			JsonObject answer = keep.DeepClone().AsObject();
			int rental_user_id = keep["rental_owner_data"] == null ? 0 : (int)keep["rental_owner_data"]["user_id"];
			answer["friend_data"] = new JsonObject
			{
				["friend_num"] = a_user["friends"].AsArray().Count,
				["friend_max"] = FriendMax((int)a_user["lv"]),
				["is_friend"] = a_user["friends"].AsArray().Any(f => (int)f == rental_user_id) ? 1 : 0,
			};
			return answer;
		}

		/// <summary>The result is seen: the league is no longer in play.</summary>
		JsonObject ExeResultEndLeagueGame(JsonObject a_user)
		{
			a_user["league_state"] = -1;
			return new JsonObject();
		}

		/// <summary>The rental points' rewards (data/league.json), fewest points first.</summary>
		List<JsonObject> RentalRewards()
		{
			return _master.Settings("league")["rental_reward"].AsArray().Select(r => r.AsObject()).ToList();
		}

		/// <summary>The user's rental points become a_point: the rewards whose points lie past the former ones up to a_point are given (and returned).</summary>
		List<JsonObject> SetRentalPoint(JsonObject a_user, int a_point)
		{
			int point_before = (int)(a_user["rental_point"] ?? 0);
			a_user["rental_point"] = a_point;
			var reached = RentalRewards().Where(r => (int)r["point"] > point_before && (int)r["point"] <= a_point).ToList();
			foreach (JsonObject reward in reached) GiveReward(a_user, (string)reward["reward"]);
			return reached;
		}

		/// <summary>Gives "type,id,num|..." rewards: items, gold and hearts.</summary>
		static void GiveReward(JsonObject a_user, string a_reward)
		{
			foreach (string one in a_reward.Split('|', StringSplitOptions.RemoveEmptyEntries))
			{
				int[] value = one.Split(',').Select(int.Parse).ToArray();
				if (value[0] == 2) AddItem(a_user, value[1], value[2]);
				else if (value[0] == 3) a_user["gp"] = (int)a_user["gp"] + value[2];
				else if (value[0] == 5) a_user["heart"] = (int)a_user["heart"] + value[2];
			}
		}

		static int[] Income(JsonObject a_setting, string a_key, int a_rate)
		{
			return a_setting["income"][a_key].AsArray().Select((v, i) => i == 0 ? (int)v * a_rate : (int)v).ToArray();
		}

		/// <summary>The most friends at an owner level (the level's add_friend_max on top).</summary>
		int FriendMax(int a_lv)
		{
			return FRIEND_MAX + (int)_master.Find("user_grow_data_m", "lv", a_lv)["add_friend_max"];
		}

		static JsonObject CharaNode(JsonObject a_chara, bool a_is_my)
		{
			return new JsonObject
			{
				["global_man_id"] = (int)a_chara["user_id"] + ":" + (int)a_chara["man_id"],
				["chara_id"] = (int)a_chara["chara_id"], ["pose"] = (int)a_chara["pose"], ["costume"] = (int)a_chara["costume"], ["is_my"] = a_is_my ? 1 : 0,
			};
		}

		/// <summary>The user as League2UserInfoData reads it, with the match's captain (a_captain_man_id; none: the user's captain).</summary>
		JsonObject UserOwnerInfo(JsonObject a_user, int a_captain_man_id)
		{
			JsonObject captain = a_user["chara"][a_captain_man_id.ToString()]?.AsObject() ?? a_user["chara"].AsObject().Select(c => c.Value.AsObject()).FirstOrDefault(c => (int)c["captain"] == 1) ?? a_user["chara"]["1"].AsObject();
			return new JsonObject
			{
				["user_id"] = (int)a_user["user_id"], ["owner_type"] = 0, ["owner_name"] = (string)a_user["owner_name"], ["team_name"] = (string)a_user["team_name"],
				["lv"] = (int)a_user["lv"], ["captain_chara_id"] = (int)captain["chara_id"], ["captain_pose"] = (int)captain["pose"], ["captain_costume"] = (int)captain["costume"],
			};
		}
	}
}
