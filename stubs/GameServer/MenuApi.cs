// Stands in for the game's server: the owner room's menus in the game API: stamina bought back with hearts
// (common/exe_cure.php), the review asked once (ownerroom/exe_review.php), and the game record of the matches the user
// played with its items and skills (gamerecord/get_data.php).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	sealed partial class GameApi
	{
		/// <summary>gamerecord's types: a league division's games, an exhibition's.</summary>
		const int RECORD_LEAGUE = 0;
		const int RECORD_EXHIBITION = 1;

		/// <summary>Buys back the stamina missing, one point for cost_act_cure hearts, as much as the hearts pay for (at least one).</summary>
		JsonObject ExeCure(JsonObject a_user)
		{
			int per = Const("cost_act_cure");
			int missing = (int)a_user["act_max"] - (int)a_user["act"];
			int points = Math.Min(missing, (int)a_user["heart"] / per);
			if (points <= 0) return Refused();
			a_user["heart"] = (int)a_user["heart"] - points * per;
			a_user["act"] = (int)a_user["act"] + points;
			RecoverAct(a_user);
			var answer = new JsonObject();
			AddItems(answer, a_user, new int[0]);
			return answer;
		}

		/// <summary>The user went to the review: the title no longer asks for it.</summary>
		JsonObject ExeReview(JsonObject a_user)
		{
			a_user["go_review"] = 1;
			return new JsonObject();
		}

		/// <summary>The user's record: its matches by kind and day (games, wins, losses, draws decided on penalties, win points, goals conceded), its items and skills.</summary>
		JsonObject GetGameRecord(JsonObject a_user)
		{
			JsonObject next = _master.Find("user_grow_data_m", "lv", (int)a_user["lv"] + 1);
			var days = (a_user["win_point_log"]?.AsArray() ?? new JsonArray()).Select(l => l.AsObject())
				.GroupBy(l => ((int)l["exhibition_id"] == 0 ? RECORD_LEAGUE : RECORD_EXHIBITION, Parse((string)l["time"]).ToString("yyyyMMdd")));
			var items = _master.Table("item_data_m").Select(i => i.Value.AsObject()).Where(i => ItemNum(a_user, (int)i["item_id"]) > 0);
			var skills = a_user["chara"].AsObject().SelectMany(c => c.Value["lern_skill"]?.AsObject() ?? new JsonObject()).Select(s => (int)s.Value["skill_id"]).Where(id => id > 0).Distinct();
			return new JsonObject
			{
				["user_record_data"] = new JsonObject
				{
					["begin_time"] = (string)a_user["created"],
					["now_friend"] = a_user["friends"].AsArray().Count,
					["next_exp"] = next == null ? 0 : (int)next["exp"] - (int)a_user["exp"],
				},
				["record_data"] = Index(days.Select(d => (JsonNode)new JsonObject
				{
					["user_id"] = (int)a_user["user_id"],
					["type"] = d.Key.Item1,
					["date"] = int.Parse(d.Key.Item2),
					["game"] = d.Count(),
					["win"] = d.Count(l => (int)l["result"] == RESULT_WIN),
					["lose"] = d.Count(l => (int)l["result"] == RESULT_LOSE),
					["draw"] = d.Count(l => (int)l["result"] == RESULT_PK || (int)l["result"] == RESULT_PK_LOSE),
					["point"] = d.Sum(l => (int)l["win_point"]),
					["lost"] = d.Sum(l => int.Parse(((string)l["score"]).Split('-')[1])),
				})),
				["pos_item_data"] = Index(items.Select(i =>
				{
					JsonObject row = i.DeepClone().AsObject();
					row["image_id"] = i["image_id"].ToString();
					row["start_time"] = null;
					row["end_time"] = null;
					row["item_num"] = ItemNum(a_user, (int)i["item_id"]);
					return (JsonNode)row;
				})),
				["pos_skill_data"] = Index(skills.Select(id => (JsonNode)new JsonObject { ["skill_id"] = id, ["use_flg"] = 1 })),
			};
		}
	}
}
