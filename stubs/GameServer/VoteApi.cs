// Stands in for the game's server: the popularity vote of the game API (web/ranking_vote/*.php; the code names only
// get_top_chara_ranking.php, the others are named after it): a vote each month from data/vote.json's first month, held
// from its start day, its result from its result day to the month's end; the user's tickets (bought with the fans its
// characters earned), its votes a day up to the limit, and the other owners' votes of the data; the results by rank.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	sealed partial class GameApi
	{
		/// <summary>The vote held now (from its start day to the month's end), or null.</summary>
		(int ranking_id, DateTime start, DateTime result, DateTime end)? HeldVote()
		{
			var vote = VoteRankings().LastOrDefault();
			return vote.end >= Server.Time ? vote : ((int, DateTime, DateTime, DateTime)?)null;
		}

		/// <summary>The votes held so far, each month from the first: its ID, start, result and end.</summary>
		List<(int ranking_id, DateTime start, DateTime result, DateTime end)> VoteRankings()
		{
			JsonObject setting = _master.Settings("vote");
			DateTime month = DateTime.ParseExact((string)setting["first_month"], "yyyy-MM", null);
			var votes = new List<(int, DateTime, DateTime, DateTime)>();
			for (int id = 1; month.AddDays((int)setting["start_day"] - 1) <= Server.Time; id++, month = month.AddMonths(1))
			{
				votes.Add((id, month.AddDays((int)setting["start_day"] - 1), month.AddDays((int)setting["result_day"] - 1), month.AddMonths(1).AddSeconds(-1)));
			}
			return votes;
		}

		/// <summary>The tickets, today's votes, the fans spent and the votes of the user.</summary>
		static JsonObject VoteOf(JsonObject a_user)
		{
			JsonObject vote = (a_user["vote"] ??= new JsonObject { ["ticket_num"] = 0, ["fan_used"] = 0, ["today"] = "", ["today_vote_num"] = 0, ["votes"] = new JsonObject() }).AsObject();
			if ((string)vote["today"] != Server.Time.ToString("yyyy-MM-dd"))
			{
				vote["today"] = Server.Time.ToString("yyyy-MM-dd");
				vote["today_vote_num"] = 0;
			}
			return vote;
		}

		/// <summary>The vote held, the user's tickets and fans, its votes for each character.</summary>
		JsonObject GetVoteData(JsonObject a_user)
		{
			JsonObject setting = _master.Settings("vote");
			JsonObject vote = VoteOf(a_user);
			var held = HeldVote();
			var latest = VoteRankings().LastOrDefault();
			int ranking_id = held?.ranking_id ?? latest.ranking_id;
			int fan_point = (a_user["fan_point"]?.AsObject() ?? new JsonObject()).SelectMany(m => m.Value.AsObject()).Sum(f => (int)f.Value) - (int)vote["fan_used"];
			JsonObject ticket = setting["ticket"].AsObject();
			return new JsonObject
			{
				["is_vote"] = held != null && Server.Time < held.Value.result ? 1 : 0,
				["ranking_id"] = ranking_id,
				["ticket_data"] = new JsonObject
				{
					[ticket["ticket_id"].ToString()] = new JsonObject
					{
						["ticket_id"] = (int)ticket["ticket_id"], ["use_fan"] = (int)ticket["use_fan"], ["date_vote_max"] = (int)ticket["date_vote_max"],
						["ticket_num"] = (int)vote["ticket_num"], ["today_vote_num"] = (int)vote["today_vote_num"],
					},
				},
				["fan_point"] = fan_point,
				["chara_vote_data"] = vote["votes"][ranking_id.ToString()]?.DeepClone() ?? new JsonObject(),
			};
		}

		/// <summary>Votes "|chara_id,ticket_id,num|..." while the vote is held: within the tickets and today's limit.</summary>
		JsonObject ExeVote(JsonObject a_user, IDictionary<string, string> a_form)
		{
			var held = HeldVote();
			JsonObject vote = VoteOf(a_user);
			var votes = (Field(a_form, "vote_chara_data") ?? "").Split('|', StringSplitOptions.RemoveEmptyEntries).Select(v => v.Split(',').Select(int.Parse).ToArray()).ToList();
			int num = votes.Sum(v => v[2]);
			if (held == null || Server.Time >= held.Value.result || num <= 0 || num > (int)vote["ticket_num"]
				|| (int)vote["today_vote_num"] + num > (int)_master.Settings("vote")["ticket"]["date_vote_max"]) return Refused();
			JsonObject mine = (vote["votes"].AsObject()[held.Value.ranking_id.ToString()] ??= new JsonObject()).AsObject();
			foreach (int[] one in votes) mine[one[0].ToString()] = (int)(mine[one[0].ToString()] ?? 0) + one[2];
			vote["ticket_num"] = (int)vote["ticket_num"] - num;
			vote["today_vote_num"] = (int)vote["today_vote_num"] + num;
			return GetVoteData(a_user);
		}

		/// <summary>Buys num tickets with the fans.</summary>
		JsonObject ExeBuyTicket(JsonObject a_user, IDictionary<string, string> a_form)
		{
			int num = Int(a_form, "num");
			int cost = num * (int)_master.Settings("vote")["ticket"]["use_fan"];
			if (num <= 0 || cost > (int)GetVoteData(a_user)["fan_point"]) return Refused();
			JsonObject vote = VoteOf(a_user);
			vote["ticket_num"] = (int)vote["ticket_num"] + num;
			vote["fan_used"] = (int)vote["fan_used"] + cost;
			return GetVoteData(a_user);
		}

		/// <summary>
		/// The characters of a vote (ranking_id, 0 the latest) by their votes (the other owners' and the user's); the
		/// numbers once its result is out.
		/// </summary>
		JsonObject GetTopCharaRanking(JsonObject a_user, IDictionary<string, string> a_form)
		{
			JsonObject setting = _master.Settings("vote");
			var rankings = VoteRankings();
			var vote = rankings.FirstOrDefault(r => r.ranking_id == Int(a_form, "ranking_id"));
			if (vote.ranking_id == 0) vote = rankings.Last();
			bool is_result = Server.Time >= vote.result;
			JsonNode mine = VoteOf(a_user)["votes"][vote.ranking_id.ToString()];
			var charas = setting["owner_votes"].AsObject().SelectMany(o => o.Value.AsObject()).Concat(mine?.AsObject() ?? new JsonObject())
				.GroupBy(v => int.Parse(v.Key)).Select(g => (chara_id: g.Key, votes: g.Sum(v => (int)v.Value))).OrderByDescending(c => c.votes).ThenBy(c => c.chara_id)
				.Take((int)setting["announce_num"]).ToList();
			return new JsonObject
			{
				["announce_chara_data"] = Index(charas.Select((c, i) => (JsonNode)new JsonObject { ["chara_id"] = c.chara_id, ["rank"] = i + 1, ["vote_num"] = is_result ? c.votes : -1 })),
				["ranking_id"] = vote.ranking_id,
				["start_time"] = vote.start.ToString(TIME_FORMAT),
				["end_time"] = vote.result.AddSeconds(-1).ToString(TIME_FORMAT),
				["is_main"] = 1,
				["is_draw"] = charas.Count > 0 ? 1 : 0,
				["is_result"] = is_result ? 1 : 0,
				["ranking_ids"] = Index(rankings.Select(r => (JsonNode)r.ranking_id)),
				["jump_html"] = "web/html/vote_detail.php?ranking_id=" + vote.ranking_id,
			};
		}
	}
}
