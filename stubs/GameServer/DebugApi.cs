// Stands in for the game's server: the debug API (web/test/*.php) that the debug scene's tools call: the leagues
// unlocked, a division's games and the division reached changed by hand, the user's parameters set, the user found
// by ID or deleted, presents made and deleted, items added, the scouts' counts forgotten, the rental points set, the
// tutorials' progress kept, the rankings recomputed; and the crash report (common/local_exception.php), decrypted and kept.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	sealed partial class GameApi
	{
		/// <summary>The user's values that user_param_change.php sets, by dbg_type (the debug buttons' settings).</summary>
		static readonly string[] DEBUG_PARAM = { null, "lv", "gp", "heart", "act" };
		/// <summary>The key CrashReport encrypts its report with.</summary>
		const string REPORT_KEY = "YOUR_ENCRYPTION_KEY";
		/// <summary>division_last_play of debug_league2_play.php: the division's last game is next, as a promotion, a demotion or a stay decider.</summary>
		const int LAST_PLAY_PROMOTE = 0;
		const int LAST_PLAY_DEMOTE = 1;

		/// <summary>Answers a web/test/*.php request, or null for a path that is not one of them.</summary>
		JsonObject DebugAnswer(string a_path, ref JsonObject a_user, IDictionary<string, string> a_form)
		{
			switch (a_path)
			{
				case "web/test/debug_league.php": return DebugLeagueData(a_user);
				case "web/test/debug_league2_play.php": return DebugLeaguePlay(a_user, a_form);
				case "web/test/debug_league2_division_chg.php": return DebugDivisionChange(a_user, a_form);
				case "web/test/debug_league2_unlock.php":
					OpenDivision(LeagueOf(a_user), Int(a_form, "league_id"), 1);
					return new JsonObject();
				case "web/test/debug_get_user_data.php": return DebugUserData(ref a_user, Field(a_form, "target_user_id"));
				case "web/test/get_user_core_data.php": return DebugUserData(ref a_user, Field(a_form, "target_id"));
				case "web/test/user_del.php":
					_store.Delete();
					a_user = null;
					return new JsonObject();
				case "web/test/user_param_change.php": return DebugParamChange(a_user, a_form);
				case "web/test/debug_present.php": return DebugPresent(a_user, a_form);
				case "web/test/debug_present_delete.php":
					a_user["presents"] = new JsonArray();
					return new JsonObject();
				case "web/test/debug_item_add.php": return DebugItemAdd(a_user, a_form);
				case "web/test/debug_first_scout.php":
					a_user.Remove("scout_count");
					return GetGacha(a_user);
				case "web/test/debug_rental_point.php": return DebugRentalPoint(a_user, a_form);
				case "web/test/debug_scene_tutorial.php": return DebugSceneTutorial(a_user, a_form);
				case "web/test/debug_update_ranking.php": return DebugUpdateRanking(a_user, a_form);
				case "web/test/debug_vote_ranking_update.php": return GetTopCharaRanking(a_user, a_form);
				case "web/common/local_exception.php":
					JsonObject report = JsonNode.Parse(Cipher.Decrypt(Field(a_form, "req_data"), REPORT_KEY)).AsObject();
					report["received"] = Server.Now();
					_store.KeepReport(report);
					return new JsonObject();
			}
			return null;
		}

		/// <summary>The leagues (unlocked: the user has a division of it), the user's divisions and their games.</summary>
		JsonObject DebugLeagueData(JsonObject a_user)
		{
			JsonObject league = LeagueOf(a_user);
			var divisions = league["division"].AsObject().Select(d => d.Value);
			return new JsonObject
			{
				["league_data_i"] = Index(_master.Table("league2_data_m").Select(l => (JsonNode)new JsonObject
				{
					["league_id"] = (int)l.Value["league_id"],
					["unlock_flag"] = divisions.Any(d => (int)d["league_id"] == (int)l.Value["league_id"]) ? 1 : 0,
				})),
				["division_data_i"] = Index(divisions.Select(d => d.DeepClone())),
				["league_division_play_data_i"] = Index(league["play_data"].AsArray().Select(p => p.DeepClone())),
			};
		}

		/// <summary>
		/// A game of the division played by hand (result 1: a win, 4: a loss on penalties, worth a point, 0: a loss), as a match ends; or
		/// with division_last_play the division brought to its last game, its points just short of the promote line
		/// (a win promotes), under the demote line, or on it.
		/// </summary>
		JsonObject DebugLeaguePlay(JsonObject a_user, IDictionary<string, string> a_form)
		{
			JsonObject league = LeagueOf(a_user);
			JsonObject division = league["division"][Int(a_form, "league_id") + ":" + Int(a_form, "division_id")]?.AsObject();
			if (division == null) return Refused();
			JsonObject division_m = DivisionMaster(division);
			JsonNode win_point = _master.Settings("league")["win_point"];
			division["play_flg"] = 1;
			int last_play = Int(a_form, "division_last_play");
			if (last_play >= 0)
			{
				division["division_cnt"] = (int)division_m["max_games"] - 1;
				division["now_win_point"] = last_play == LAST_PLAY_PROMOTE ? (int)division_m["promote_point"] - (int)win_point[RESULT_WIN.ToString()]
					: last_play == LAST_PLAY_DEMOTE ? (int)division_m["demote_point"] - 1 : (int)division_m["demote_point"];
				return DebugLeagueData(a_user);
			}
			int result = Int(a_form, "result") switch { 1 => RESULT_WIN, 4 => RESULT_PK_LOSE, _ => RESULT_LOSE };
			int point = (int)win_point[result.ToString()];
			league["play_data"].AsArray().Add(new JsonObject { ["league_id"] = (int)division["league_id"], ["division_id"] = (int)division["division_id"], ["result"] = result, ["win_point_get"] = point });
			division["division_cnt"] = (int)division["division_cnt"] + 1;
			division["now_win_point"] = (int)division["now_win_point"] + point;
			EndDivisionRound(league, division);
			return DebugLeagueData(a_user);
		}

		/// <summary>The division reached in the league becomes division_id: those up to it are open, those after it closed.</summary>
		JsonObject DebugDivisionChange(JsonObject a_user, IDictionary<string, string> a_form)
		{
			JsonObject league = LeagueOf(a_user);
			int league_id = Int(a_form, "league_id"), division_id = Int(a_form, "division_id");
			for (int id = 1; id <= division_id; id++) OpenDivision(league, league_id, id);
			foreach (var division in league["division"].AsObject().Where(d => (int)d.Value["league_id"] == league_id && (int)d.Value["division_id"] > division_id).ToList())
			{
				ResetDivision(league, division.Value.AsObject());
				league["division"].AsObject().Remove(division.Key);
			}
			return DebugLeagueData(a_user);
		}

		/// <summary>The user of the ID (the current one or one kept) becomes the current one; its user data, or nothing when there is none.</summary>
		JsonObject DebugUserData(ref JsonObject a_user, string a_user_id)
		{
			JsonObject current = a_user;
			JsonObject found = new[] { current }.Where(u => u != null).Concat(_store.Kept()).FirstOrDefault(u => u["user_id"].ToString() == a_user_id);
			if (found == null) return Refused();
			return new JsonObject { ["user_data"] = MakeCurrent(ref a_user, found) };
		}

		/// <summary>Sets the user's value of dbg_type to dbg_param (stamina up to its maximum).</summary>
		JsonObject DebugParamChange(JsonObject a_user, IDictionary<string, string> a_form)
		{
			int type = Int(a_form, "dbg_type");
			if (a_user == null || type <= 0 || type >= DEBUG_PARAM.Length) return Refused();
			int value = Int(a_form, "dbg_param");
			a_user[DEBUG_PARAM[type]] = DEBUG_PARAM[type] == "act" ? Math.Min(value, (int)a_user["act_max"]) : value;
			return new JsonObject();
		}

		/// <summary>A present for the user (present_type 0: general, 1: from the management) of an item, a chara or a chara's item.</summary>
		JsonObject DebugPresent(JsonObject a_user, IDictionary<string, string> a_form)
		{
			var present = new JsonObject { ["time"] = Server.Now() };
			foreach (string key in new[] { "present_type", "object_type", "object_id", "object_num", "object_extra" }) present[key] = Int(a_form, key);
			present["message"] = Field(a_form, "message");
			(a_user["presents"] ??= new JsonArray()).AsArray().Add(present);
			return new JsonObject();
		}

		/// <summary>dbg_param "item_id,num": num more of an item of item_data_m (the hearts are set by user_param_change.php).</summary>
		JsonObject DebugItemAdd(JsonObject a_user, IDictionary<string, string> a_form)
		{
			int[] value = (Field(a_form, "dbg_param") ?? "").Split(',').Select(v => int.TryParse(v, out int n) ? n : 0).ToArray();
			if (value.Length != 2 || value[1] <= 0 || value[0] == HEART_ITEM_ID || _master.Find("item_data_m", "item_id", value[0]) == null) return Refused();
			AddItem(a_user, value[0], value[1]);
			var answer = new JsonObject();
			AddItems(answer, a_user, new[] { value[0] });
			return answer;
		}

		/// <summary>
		/// The rental points' rewards (data/league.json), each a day of the tool's list; with reward_index and rental_point,
		/// the user's points become those of the day before reward_index and rental_point more, the rewards reached given (the items and hearts answered).
		/// </summary>
		JsonObject DebugRentalPoint(JsonObject a_user, IDictionary<string, string> a_form)
		{
			var rewards = RentalRewards();
			int index = Int(a_form, "reward_index"), point = Int(a_form, "rental_point");
			if (index >= 0 && index < rewards.Count && point >= 0) SetRentalPoint(a_user, (index == 0 ? 0 : (int)rewards[index - 1]["point"]) + point);
			var answer = new JsonObject
			{
				["ret_debug_rental_point_data"] = new JsonObject { ["reward"] = Index(rewards.Select(r => (JsonNode)new JsonObject { ["reward_list"] = (string)r["reward"] })) },
			};
			AddItems(answer, a_user, null);
			return answer;
		}

		/// <summary>The tutorials' progress: each scene of scene_id_ary at its number of num_ary, or none (a reset) without them; the boot's tutorial_data.</summary>
		JsonObject DebugSceneTutorial(JsonObject a_user, IDictionary<string, string> a_form)
		{
			var tutorial = new JsonObject();
			string[] scenes = (Field(a_form, "scene_id_ary") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries);
			string[] nums = (Field(a_form, "num_ary") ?? "").Split(',');
			for (int i = 0; i < scenes.Length && i < nums.Length; i++) tutorial[scenes[i]] = int.Parse(nums[i]);
			a_user["tutorial"] = tutorial;
			return new JsonObject();
		}

		/// <summary>The character rankings (all owners', the user's own) of update_date's month (yyyyMMdd) recomputed.</summary>
		JsonObject DebugUpdateRanking(JsonObject a_user, IDictionary<string, string> a_form)
		{
			if (!DateTime.TryParseExact(Field(a_form, "update_date"), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date)) return Refused();
			int month = (date.Year - Server.Time.Year) * 12 + date.Month - Server.Time.Month;
			return new JsonObject { ["get_chara_ranking"] = CharaRankingNode(a_user, month, false), ["get_my_chara_ranking"] = CharaRankingNode(a_user, month, true) };
		}
	}
}
