// Stands in for the game's server: the ranking job of the game API: the month's character fan ranking (the other
// owners' fans of data/ranking.json and the user's, earned by the characters that played its matches), the owners who
// supported a character with the reward brackets, the win-point events (the other owners' points and the user's league
// win points in the event's period) paged by offset, and the team battle's teams with the points of their games.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	sealed partial class GameApi
	{
		/// <summary>The rows of a win-point ranking page.</summary>
		const int WINPOINT_PAGE = 20;

		/// <summary>The ranking hub: the month, no event banner, the vote held (voting or its result), the team battle open or not.</summary>
		JsonObject ChkRankingEvent()
		{
			var vote = HeldVote();
			return new JsonObject
			{
				["event_banner_data"] = new JsonObject { ["open"] = new JsonObject(), ["result"] = new JsonObject(), ["teaser"] = new JsonObject() },
				["this_month"] = Server.Time.Month,
				["is_announce_vote"] = vote != null ? 1 : 0,
				["vote_ranking_data"] = vote == null ? new JsonObject() : new JsonObject
				{
					["ranking_id"] = vote.Value.ranking_id, ["is_main"] = 1, ["is_result"] = Server.Time >= vote.Value.result ? 1 : -1,
				},
				["event_type"] = 1,
				["is_open_team_btl"] = OpenTeamBtl() != null,
			};
		}

		/// <summary>The four character rankings (all owners or the user's own fans, this month or the last), the last update.</summary>
		JsonObject GetRankingData(JsonObject a_user)
		{
			DateTime update = LastRankingUpdate();
			return new JsonObject
			{
				["get_ranking"] = new JsonObject
				{
					["get_chara_ranking"] = CharaRankingNode(a_user, 0, false),
					["get_my_chara_ranking"] = CharaRankingNode(a_user, 0, true),
					["get_chara_ranking_prev"] = CharaRankingNode(a_user, -1, false),
					["get_my_chara_ranking_prev"] = CharaRankingNode(a_user, -1, true),
				},
				["this_month"] = Server.Time.Month,
				["last_update_date"] = new JsonObject { ["month"] = update.Month, ["day"] = update.Day },
				["update_time"] = (int)_master.Settings("ranking")["update_time"],
			};
		}

		/// <summary>The owners who supported chara_id this month (a_month 0) or the last (-1), the character's place, the user's, the reward brackets.</summary>
		JsonObject GetUserRanking(JsonObject a_user, IDictionary<string, string> a_form, int a_month)
		{
			int chara_id = Int(a_form, "chara_id");
			var supporters = FanPoints(a_user, a_month).Where(f => f.chara_id == chara_id).OrderByDescending(f => f.fan).ToList();
			var charas = CharaFans(a_user, a_month, false);
			int chara_rank = charas.FindIndex(c => c.chara_id == chara_id) + 1;
			int my_rank = supporters.FindIndex(f => f.user_id == (int)a_user["user_id"]) + 1;
			return new JsonObject
			{
				["user_ranking_data"] = Index(supporters.Select((f, i) => (JsonNode)new JsonObject { ["fan_point"] = f.fan, ["ranking_no"] = i + 1, ["owner_name"] = f.owner_name })),
				["chara_data"] = new JsonObject
				{
					["name"] = (string)_master.Find("chara_data_m", "chara_id", chara_id)["name"],
					["fan_point"] = supporters.Sum(f => f.fan),
					["ranking_no"] = chara_rank,
					["ranking_no_yesterday"] = 0,
				},
				["my_data"] = new JsonObject { ["owner_name"] = (string)a_user["owner_name"], ["fan_point"] = my_rank > 0 ? supporters[my_rank - 1].fan : 0, ["ranking_no"] = my_rank },
				["reward_data"] = Index(_master.Settings("ranking")["chara_rewards"].AsArray().Select(r => (JsonNode)new JsonObject
				{
					["fan_rank_top"] = (int)r["fan_rank_top"],
					["fan_rank_bottom"] = (int)r["fan_rank_bottom"],
					["contribute_rank_bottom"] = (int)r["contribute_rank_bottom"],
					["item_data"] = RankingRewardItem((string)r["reward"]),
				})),
				["date"] = MonthPeriod(a_month),
				["update_time"] = (int)_master.Settings("ranking")["update_time"],
			};
		}

		/// <summary>
		/// A page of a win-point event (the latest for ranking_id -1) from record_offset, or the page around the user's
		/// row (is_own 1); the events, the user's place and points.
		/// </summary>
		JsonObject GetRankingWinpointInit(JsonObject a_user, IDictionary<string, string> a_form)
		{
			var events = _master.Settings("ranking")["winpoint_events"].AsArray().Select(e => e.AsObject()).Where(e => Parse((string)e["start_time"]) <= Server.Time).ToList();
			JsonObject ev = events.FirstOrDefault(e => (int)e["ranking_id"] == Int(a_form, "ranking_id")) ?? events.Last();
			DateTime start = Parse((string)ev["start_time"]), end = Parse((string)ev["end_time"]);
			var records = ev["records"].AsArray().Select(r => r.DeepClone().AsObject()).ToList();
			int my_point = (a_user["win_point_log"]?.AsArray() ?? new JsonArray()).Where(w => (int)w["exhibition_id"] == 0 && Parse((string)w["time"]) >= start && Parse((string)w["time"]) <= end).Sum(w => (int)w["win_point"]);
			JsonObject rental = a_user["chara"].AsObject().Select(c => c.Value.AsObject()).First(c => (int)c["rental"] == 1);
			if (my_point > 0) records.Add(new JsonObject { ["user_id"] = (int)a_user["user_id"], ["owner_name"] = (string)a_user["owner_name"], ["lv"] = (int)a_user["lv"], ["win_point"] = my_point, ["rental_chara_id"] = (int)rental["chara_id"], ["rental_chara_pose"] = (int)rental["pose"], ["rental_chara_costume"] = (int)rental["costume"] });
			records = records.OrderByDescending(r => (int)r["win_point"]).ToList();
			for (int i = 0; i < records.Count; i++) records[i]["ranking_no"] = i + 1;
			int my_index = records.FindIndex(r => (int)r["user_id"] == (int)a_user["user_id"]);
			int offset = Int(a_form, "is_own") == 1 && my_index >= 0 ? Math.Max(0, my_index - WINPOINT_PAGE / 2) : Math.Max(0, Int(a_form, "record_offset"));
			JsonObject my_record = my_index >= 0 ? records[my_index] : null;
			return new JsonObject
			{
				["record_num"] = WINPOINT_PAGE,
				["ranking_ids"] = Index(events.Select(e => e["ranking_id"].DeepClone())),
				["total_record_num"] = records.Count,
				["my_data"] = new JsonObject
				{
					["ranking_data"] = my_record == null ? new JsonObject() : new JsonObject { ["ranking_no"] = my_index + 1, ["win_point"] = my_point },
					["rental_chara_id"] = (int)rental["chara_id"], ["rental_chara_pose"] = (int)rental["pose"], ["rental_chara_costume"] = (int)rental["costume"],
				},
				["record_datas"] = Index(records.Skip(offset).Take(WINPOINT_PAGE).Select(r => (JsonNode)new JsonObject
				{
					["user_id"] = (int)r["user_id"], ["owner_name"] = (string)r["owner_name"], ["owner_level"] = (int)r["lv"], ["win_point"] = (int)r["win_point"],
					["ranking_no"] = (int)r["ranking_no"], ["rental_chara_id"] = (int)r["rental_chara_id"], ["rental_chara_pose"] = (int)(r["rental_chara_pose"] ?? 0), ["rental_chara_costume"] = (int)(r["rental_chara_costume"] ?? 0),
				})),
				["owner_name"] = (string)a_user["owner_name"],
				["lv"] = (int)a_user["lv"],
				["date"] = new JsonObject { ["start_time"] = start.ToString(TIME_FORMAT), ["end_time"] = end.ToString(TIME_FORMAT) },
				["update_time"] = (int)_master.Settings("ranking")["update_time"],
				["jump_data"] = new JsonObject(),
			};
		}

		/// <summary>The open team battle's teams (their points in data/ranking.json and the user's games for its team), ranked; the user's team.</summary>
		JsonObject GetRankingTeamBtl(JsonObject a_user)
		{
			JsonObject team_btl = OpenTeamBtl();
			if (team_btl == null) return new JsonObject { ["team_ranking_data"] = new JsonObject(), ["my_data"] = new JsonObject { ["team_name"] = "", ["team_point"] = 0 } };
			int exhibition_id = (int)team_btl["exhibition_id"];
			int my_team = (int)(LeagueOf(a_user)["team_btl"][exhibition_id.ToString()]?["select_team_id"] ?? 1);
			int my_point = (a_user["win_point_log"]?.AsArray() ?? new JsonArray()).Where(w => (int)w["exhibition_id"] == exhibition_id).Sum(w => (int)w["win_point"]);
			JsonObject points = _master.Settings("ranking")["team_btl_points"].AsObject();
			var teams = ((string)team_btl["team_name"]).Split('|').Select(t => t.Split(':')).Select(t => (id: int.Parse(t[0]), name: t[1],
				point: (int)(points[t[0]] ?? 0) + (int.Parse(t[0]) == my_team ? my_point : 0))).OrderByDescending(t => t.point).ToList();
			return new JsonObject
			{
				["team_ranking_data"] = Index(teams.Select((t, i) => (JsonNode)new JsonObject { ["ranking_no"] = i + 1, ["team_name"] = t.name, ["team_point"] = t.point })),
				["my_data"] = new JsonObject { ["team_name"] = teams.First(t => t.id == my_team).name, ["team_point"] = my_point },
			};
		}

		/// <summary>
		/// Keeps a match (a_exhibition_id 0: a league division): its win points for the win-point and team-battle rankings,
		/// its result and score ("mine-theirs") for the game record.
		/// </summary>
		static void LogWinPoint(JsonObject a_user, int a_exhibition_id, int a_win_point, int a_result, string a_score)
		{
			(a_user["win_point_log"] ??= new JsonArray()).AsArray().Add(new JsonObject
			{
				["time"] = Server.Now(), ["exhibition_id"] = a_exhibition_id, ["win_point"] = a_win_point, ["result"] = a_result, ["score"] = a_score,
			});
		}

		/// <summary>Adds a match's fans to each of the user's characters that played it, in this month's record.</summary>
		static void AddFanPoint(JsonObject a_user, IEnumerable<int> a_chara_ids, int a_fan)
		{
			JsonObject month = ((a_user["fan_point"] ??= new JsonObject()).AsObject()[Server.Time.ToString("yyyy-MM")] ??= new JsonObject()).AsObject();
			foreach (int chara_id in a_chara_ids.Distinct()) month[chara_id.ToString()] = (int)(month[chara_id.ToString()] ?? 0) + a_fan;
		}

		/// <summary>Each owner's fans of each character in the month a_month from now: the data's owners and the user.</summary>
		List<(int user_id, string owner_name, int chara_id, int fan)> FanPoints(JsonObject a_user, int a_month)
		{
			var fans = _master.Settings("ranking")["owner_fans"].AsArray().Where(o => (int)o["month"] == a_month)
				.SelectMany(o => o["fans"].AsObject().Select(f => ((int)o["user_id"], (string)Owner((int)o["user_id"])["owner_name"], int.Parse(f.Key), (int)f.Value))).ToList();
			JsonObject mine = a_user["fan_point"]?[Server.Time.AddMonths(a_month).ToString("yyyy-MM")]?.AsObject();
			if (mine != null) fans.AddRange(mine.Select(f => ((int)a_user["user_id"], (string)a_user["owner_name"], int.Parse(f.Key), (int)f.Value)));
			return fans.Where(f => f.Item4 > 0).ToList();
		}

		/// <summary>The characters by their fans (all owners', or the user's own), most first.</summary>
		List<(int chara_id, int fan)> CharaFans(JsonObject a_user, int a_month, bool a_mine)
		{
			return FanPoints(a_user, a_month).Where(f => !a_mine || f.user_id == (int)a_user["user_id"]).GroupBy(f => f.chara_id)
				.Select(g => (chara_id: g.Key, fan: g.Sum(f => f.fan))).OrderByDescending(c => c.fan).ThenBy(c => c.chara_id).ToList();
		}

		JsonObject CharaRankingNode(JsonObject a_user, int a_month, bool a_mine)
		{
			return new JsonObject
			{
				["date"] = MonthPeriod(a_month),
				["chara_ranking_data"] = Index(CharaFans(a_user, a_month, a_mine).Select((c, i) => (JsonNode)new JsonObject
				{
					["chara_id"] = c.chara_id, ["ranking_no"] = i + 1, ["fan_point"] = c.fan, ["name"] = (string)_master.Find("chara_data_m", "chara_id", c.chara_id)["name"],
				})),
				["reward_data"] = Index(_master.Settings("ranking")["chara_rewards"].AsArray().Select(r => (JsonNode)new JsonObject { ["item_data"] = RankingRewardItem((string)r["reward"]) })),
			};
		}

		/// <summary>A "type,id,num" reward as the rankings show it.</summary>
		JsonObject RankingRewardItem(string a_reward)
		{
			int[] value = a_reward.Split(',').Select(int.Parse).ToArray();
			return new JsonObject { ["type"] = value[0], ["id"] = value[1], ["name"] = (string)_master.Find("item_data_m", "item_id", value[1])["item_name"] + "×" + value[2] };
		}

		static JsonObject MonthPeriod(int a_month)
		{
			DateTime start = new DateTime(Server.Time.Year, Server.Time.Month, 1).AddMonths(a_month);
			return new JsonObject { ["start_time"] = start.ToString(TIME_FORMAT), ["end_time"] = start.AddMonths(1).AddSeconds(-1).ToString(TIME_FORMAT) };
		}

		/// <summary>The last daily update of the rankings (data/ranking.json's update_time o'clock).</summary>
		DateTime LastRankingUpdate()
		{
			DateTime update = Server.Time.Date.AddHours((int)_master.Settings("ranking")["update_time"]);
			return Server.Time < update ? update.AddDays(-1) : update;
		}

		/// <summary>The team battle of team_btl_data_m whose entry has started and not ended, or null.</summary>
		JsonObject OpenTeamBtl()
		{
			return _master.Table("team_btl_data_m").Select(t => t.Value.AsObject())
				.FirstOrDefault(t => Parse((string)t["entry_start_time"]) <= Server.Time && Server.Time <= Parse((string)t["end_time"]));
		}
	}
}
