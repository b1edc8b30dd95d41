// Stands in for the game's server: the challenge job of the game API (web/challenge/*.php): the daily, total and
// event challenges of data/challenge.json with their stages, each stage's condition and reward; the progress counted
// from what the user has done (matches played and won, trainings, scouts, expeditions), a daily challenge's from its
// day's reset hour and an event's from when the user first met it; a cleared stage's reward given once, then the next.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	sealed partial class GameApi
	{
		/// <summary>challenge_wide_type (ChallengeSceneManager.ChallengeType).</summary>
		const int CHALLENGE_DAILY = 0;
		const int CHALLENGE_EVENT = 2;

		/// <summary>The challenges open now with their stages, the user's stage and progress, their texts, the daily reset hour.</summary>
		JsonObject GetChallenge(JsonObject a_user)
		{
			JsonObject rows = ChallengeRows(a_user);
			var challenge_data = new JsonObject();
			var user_data = new JsonObject();
			var message_data = new JsonObject();
			foreach (JsonObject challenge in OpenChallenges())
			{
				string id = challenge["challenge_id"].ToString();
				var stages = new JsonObject();
				JsonArray list = challenge["stages"].AsArray();
				for (int i = 0; i < list.Count; i++) stages[(i + 1).ToString()] = StageNode(challenge, list[i].AsObject());
				challenge_data[id] = stages;
				user_data[id] = new JsonObject { ["now_stage"] = (int)rows[id]["now_stage"], ["value"] = ChallengeValue(a_user, challenge), ["new_flg"] = (int)rows[id]["new_flg"] };
				message_data[id] = new JsonObject { ["message"] = (string)challenge["message"], ["unit"] = (string)challenge["unit"], ["detail_message"] = (string)challenge["detail_message"] };
			}
			return new JsonObject
			{
				["challenge_data"] = challenge_data,
				["user_challenge_data"] = user_data,
				["message_data_ary"] = message_data,
				["daily_update_time"] = (int)_master.Settings("challenge")["daily_update_time"],
			};
		}

		/// <summary>Gives the reward of a challenge's cleared stage and moves it to the next stage.</summary>
		JsonObject ExePresentChallenge(JsonObject a_user, IDictionary<string, string> a_form)
		{
			JsonObject challenge = OpenChallenges().FirstOrDefault(c => (int)c["challenge_id"] == Int(a_form, "challenge_id"));
			var reward_data = new JsonObject();
			if (challenge == null || !ClaimStage(a_user, challenge, reward_data)) return Refused();
			var answer = new JsonObject();
			AddItems(answer, a_user, RewardItemIds(reward_data));
			return answer;
		}

		/// <summary>Gives every cleared stage's reward: the challenge's id once for each stage claimed.</summary>
		JsonObject ExePresentChallengeAll(JsonObject a_user)
		{
			var update_ids = new JsonObject();
			var reward_data = new JsonObject();
			foreach (JsonObject challenge in OpenChallenges())
			{
				while (ClaimStage(a_user, challenge, reward_data)) update_ids[update_ids.Count.ToString()] = (int)challenge["challenge_id"];
			}
			var answer = new JsonObject { ["update_ids"] = update_ids, ["reward_data"] = reward_data };
			AddItems(answer, a_user, RewardItemIds(reward_data));
			return answer;
		}

		/// <summary>Keeps the new marks of str_new_flg_datas ("|id,True|id,False|...").</summary>
		JsonObject ExeAfterChallenge(JsonObject a_user, IDictionary<string, string> a_form)
		{
			JsonObject rows = ChallengeRows(a_user);
			foreach (string one in (Field(a_form, "str_new_flg_datas") ?? "").Split('|', StringSplitOptions.RemoveEmptyEntries))
			{
				string[] value = one.Split(',');
				if (rows[value[0]] != null) rows[value[0]]["new_flg"] = value[1] == "True" ? 1 : 0;
			}
			return new JsonObject();
		}

		/// <summary>Counts a_num more of what the user did (a_key: the challenges' "count").</summary>
		void CountChallenge(JsonObject a_user, string a_key, int a_num)
		{
			ChallengeRows(a_user);
			JsonObject count = a_user["challenge"]["count"].AsObject();
			count[a_key] = (int)(count[a_key] ?? 0) + a_num;
		}

		/// <summary>The challenges whose current stage is cleared and not yet claimed (the owner room's count).</summary>
		int ChallengeClearNum(JsonObject a_user)
		{
			JsonObject rows = ChallengeRows(a_user);
			return OpenChallenges().Count(c => CurrentStage(c, rows) is JsonObject stage && ChallengeValue(a_user, c) >= (int)stage["condition_value"]);
		}

		/// <summary>
		/// The user's row of each open challenge (its stage, the count it started from, its day, its new mark): made
		/// when first met, a daily one's made again at each reset hour. A total one counts from 0.
		/// </summary>
		JsonObject ChallengeRows(JsonObject a_user)
		{
			JsonObject state = (a_user["challenge"] ??= new JsonObject { ["count"] = new JsonObject(), ["user"] = new JsonObject() }).AsObject();
			JsonObject rows = state["user"].AsObject();
			string day = DailyStart(Server.Time, (int)_master.Settings("challenge")["daily_update_time"]).ToString(TIME_FORMAT);
			foreach (JsonObject challenge in OpenChallenges())
			{
				string id = challenge["challenge_id"].ToString();
				int type = (int)challenge["challenge_wide_type"];
				if (rows[id] != null && (type != CHALLENGE_DAILY || (string)rows[id]["day"] == day)) continue;
				int from = type == CHALLENGE_DAILY || type == CHALLENGE_EVENT ? (int)(state["count"][(string)challenge["count"]] ?? 0) : 0;
				rows[id] = new JsonObject { ["now_stage"] = 1, ["from"] = from, ["day"] = day, ["new_flg"] = 1 };
			}
			return rows;
		}

		/// <summary>The start of the daily challenges' day: the last a_hour o'clock passed.</summary>
		static DateTime DailyStart(DateTime a_now, int a_hour)
		{
			DateTime start = a_now.Date.AddHours(a_hour);
			return a_now < start ? start.AddDays(-1) : start;
		}

		/// <summary>The challenges of data/challenge.json in their period.</summary>
		IEnumerable<JsonObject> OpenChallenges()
		{
			DateTime now = Server.Time;
			return _master.Settings("challenge")["challenges"].AsArray().Select(c => c.AsObject())
				.Where(c => c["start_date"] == null || (Parse((string)c["start_date"]) <= now && now <= Parse((string)c["end_date"])));
		}

		/// <summary>The count of what a_challenge counts since its row started.</summary>
		static int ChallengeValue(JsonObject a_user, JsonObject a_challenge)
		{
			JsonObject row = a_user["challenge"]["user"][a_challenge["challenge_id"].ToString()].AsObject();
			return (int)(a_user["challenge"]["count"][(string)a_challenge["count"]] ?? 0) - (int)row["from"];
		}

		/// <summary>The challenge's stage the user is at, or null after its last.</summary>
		static JsonObject CurrentStage(JsonObject a_challenge, JsonObject a_rows)
		{
			int now_stage = (int)a_rows[a_challenge["challenge_id"].ToString()]["now_stage"];
			JsonArray stages = a_challenge["stages"].AsArray();
			return now_stage <= stages.Count ? stages[now_stage - 1].AsObject() : null;
		}

		/// <summary>Gives the current stage's reward when its condition is reached (added to a_reward_data) and moves on.</summary>
		bool ClaimStage(JsonObject a_user, JsonObject a_challenge, JsonObject a_reward_data)
		{
			JsonObject rows = ChallengeRows(a_user);
			JsonObject stage = CurrentStage(a_challenge, rows);
			if (stage == null || ChallengeValue(a_user, a_challenge) < (int)stage["condition_value"]) return false;
			GiveReward(a_user, (string)stage["reward"]);
			JsonObject row = rows[a_challenge["challenge_id"].ToString()].AsObject();
			row["now_stage"] = (int)row["now_stage"] + 1;
			a_reward_data[a_reward_data.Count.ToString()] = RewardNode((string)stage["reward"]);
			return true;
		}

		/// <summary>A stage as ChallengeSceneManager reads it.</summary>
		JsonObject StageNode(JsonObject a_challenge, JsonObject a_stage)
		{
			return new JsonObject
			{
				["challenge_id"] = (int)a_challenge["challenge_id"],
				["challenge_wide_type"] = (int)a_challenge["challenge_wide_type"],
				["condition_value"] = (int)a_stage["condition_value"],
				["obj_id"] = -1,
				["start_date"] = a_challenge["start_date"]?.DeepClone(),
				["end_date"] = a_challenge["end_date"]?.DeepClone(),
				["reward_expand"] = new JsonObject { ["0"] = RewardNode((string)a_stage["reward"]) },
			};
		}

		/// <summary>A "type,id,num" reward with its item's name.</summary>
		JsonObject RewardNode(string a_reward)
		{
			int[] value = a_reward.Split(',').Select(int.Parse).ToArray();
			string name = (string)_master.Find("item_data_m", "item_id", value[1])["item_name"];
			return new JsonObject { ["type"] = value[0], ["id"] = value[1], ["num"] = value[2], ["object_name"] = name, ["extra"] = new JsonObject { ["object_name"] = name } };
		}

		static IEnumerable<int> RewardItemIds(JsonObject a_reward_data)
		{
			return a_reward_data.Where(r => (int)r.Value["type"] == 2).Select(r => (int)r.Value["id"]).Distinct();
		}
	}
}
