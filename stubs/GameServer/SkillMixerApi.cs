// Stands in for the game's server: the skill mixer of the game API (web/skill_mixer/*.php), with its settings in
// data/skill_mixer.json: free mixes a day, hearts per skill level, the success rates per target level.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	sealed partial class GameApi
	{
		/// <summary>SkillMixerDialogResult.SuccessState.</summary>
		enum MixResult { FAILURE, SUCCESS, GOOD, EXCELLENT }

		/// <summary>Free mixes left today, the heart cost per skill level, the base rate and the rate per target level.</summary>
		JsonObject GetSkillMixerData(JsonObject a_user)
		{
			if (a_user == null) return Refused();
			JsonObject settings = _master.Settings("skill_mixer");
			var rates = new JsonObject();
			foreach (var rate in settings["success_rate"].AsObject())
			{
				rates[rates.Count.ToString()] = new JsonObject { ["target_lv"] = int.Parse(rate.Key), ["rate"] = (int)rate.Value };
			}
			return new JsonObject
			{
				["free_num"] = FreeMixNum(a_user, settings),
				["use_heart_num"] = (int)settings["use_heart_num"],
				["success_rate_base"] = (int)settings["success_rate_base"],
				["success_rate_data_ary"] = rates,
			};
		}

		/// <summary>
		/// Mixes the skill items of item_list ("|id,id,…|", a passive skill each, levels up to 5) into a skill one level above
		/// the highest, of the one or two stats they raise most (SkillMixer.ExeMixData): the free mix first, else hearts for
		/// each level. The outcome is drawn from base × total level × 100 / the target level's rate; a good result gives a
		/// material back, an excellent one a second mixed skill. The materials are used up either way.
		/// </summary>
		JsonObject ExeSkillMixer(JsonObject a_user, IDictionary<string, string> a_form)
		{
			if (a_user == null) return Refused();
			JsonObject settings = _master.Settings("skill_mixer");
			var skills = new List<JsonObject>();
			foreach (string id in (Field(a_form, "item_list") ?? "").Trim('|').Split(',', StringSplitOptions.RemoveEmptyEntries))
			{
				JsonObject item = _master.Find("item_data_m", "item_id", int.TryParse(id, out int item_id) ? item_id : -1);
				JsonObject skill = item == null ? null : _master.Find("skill_passive_data_m", "skill_id", (int)item["effect"]);
				if (skill == null || (int)skill["skill_lv"] > 5) return Refused();
				skills.Add(skill);
			}
			var used = skills.GroupBy(a_skill => (int)a_skill["item_id"]).ToList();
			if (skills.Count == 0 || used.Any(a_group => ItemNum(a_user, a_group.Key) < a_group.Count())) return Refused();
			int total_lv = skills.Sum(a_skill => (int)a_skill["skill_lv"]);
			int target_lv = skills.Max(a_skill => (int)a_skill["skill_lv"]) + 1;
			List<JsonObject> results = MixedSkills(skills, target_lv);
			JsonNode target_rate = settings["success_rate"][target_lv.ToString()];
			if (results.Count == 0 || target_rate == null) return Refused();

			int free_num = FreeMixNum(a_user, settings);
			int heart = total_lv * (int)settings["use_heart_num"];
			if (free_num <= 0 && (int)a_user["heart"] < heart) return Refused();
			if (free_num > 0) a_user["skill_mixer_free"] = new JsonObject { ["date"] = Today(), ["used"] = (int)settings["free_num"] - free_num + 1 };
			else a_user["heart"] = (int)a_user["heart"] - heart;
			foreach (var group in used) AddItem(a_user, group.Key, -group.Count());

			int rate = (int)settings["success_rate_base"] * total_lv * 100 / (int)target_rate;
			MixResult result = MixResult.FAILURE;
			if (Draw(a_user, 100) < rate)
			{
				int roll = Draw(a_user, 100);
				result = roll < (int)settings["excellent_rate"] ? MixResult.EXCELLENT : roll < (int)settings["excellent_rate"] + (int)settings["good_rate"] ? MixResult.GOOD : MixResult.SUCCESS;
			}
			int result_item_id = 0, omake_item_id = 0, omake_num = 0;
			if (result != MixResult.FAILURE)
			{
				result_item_id = (int)results[Draw(a_user, results.Count)]["item_id"];
				AddItem(a_user, result_item_id, 1);
			}
			if (result == MixResult.GOOD || result == MixResult.EXCELLENT)
			{
				omake_item_id = result == MixResult.EXCELLENT ? result_item_id : used[0].Key;
				omake_num = 1;
				AddItem(a_user, omake_item_id, 1);
			}
			var answer = new JsonObject
			{
				["result_type"] = (int)result,
				["result_skill_item_id"] = result_item_id,
				["omake_item_id"] = omake_item_id,
				["omake_item_num"] = omake_num,
				["free_num"] = FreeMixNum(a_user, settings),
			};
			AddItems(answer, a_user, used.Select(a_group => a_group.Key).Append(result_item_id).Where(a_id => a_id != 0).Distinct());
			return answer;
		}

		/// <summary>The passive skills of a_target_lv raising the same stats as the top one or two of the materials' sums.</summary>
		List<JsonObject> MixedSkills(List<JsonObject> a_skills, int a_target_lv)
		{
			string[] keys = { "shoot", "dribble", "pass", "technic" };
			int[] sum = keys.Select(a_key => a_skills.Sum(a_skill => (int)a_skill[a_key])).ToArray();
			int[] top = sum.Where(a_val => a_val > 0).Distinct().OrderByDescending(a_val => a_val).Take(2).ToArray();
			var wanted = new List<bool[]>();
			int[] first = Enumerable.Range(0, 4).Where(i => top.Length > 0 && sum[i] == top[0]).ToArray();
			if (first.Length > 1)
			{
				for (int i = 0; i < first.Length; ++i) for (int j = i + 1; j < first.Length; ++j) wanted.Add(keys.Select((a_key, k) => k == first[i] || k == first[j]).ToArray());
			}
			else if (first.Length == 1)
			{
				int[] second = top.Length > 1 ? Enumerable.Range(0, 4).Where(i => sum[i] == top[1]).ToArray() : new int[0];
				if (second.Length == 0) wanted.Add(keys.Select((a_key, k) => k == first[0]).ToArray());
				foreach (int s in second) wanted.Add(keys.Select((a_key, k) => k == first[0] || k == s).ToArray());
			}
			var found = new List<JsonObject>();
			foreach (bool[] set in wanted)
			{
				JsonObject skill = _master.Table("skill_passive_data_m").Select(a_row => a_row.Value.AsObject())
					.FirstOrDefault(a_row => (int)a_row["skill_lv"] == a_target_lv && keys.Select(a_key => (int)a_row[a_key] > 0).SequenceEqual(set));
				if (skill != null) found.Add(skill);
			}
			return found;
		}

		/// <summary>Free mixes left today.</summary>
		static int FreeMixNum(JsonObject a_user, JsonObject a_settings)
		{
			JsonNode free = a_user["skill_mixer_free"];
			int used = free != null && (string)free["date"] == Today() ? (int)free["used"] : 0;
			return Math.Max(0, (int)a_settings["free_num"] - used);
		}

		static string Today()
		{
			return Server.Time.ToString("yyyy-MM-dd");
		}

		/// <summary>Whether the user holds a skill item the mixer takes (a passive skill up to level 5): the mixer opens then.</summary>
		bool HasMixableSkill(JsonObject a_user)
		{
			return a_user["items"].AsObject().Any(a_item =>
			{
				JsonObject item = _master.Find("item_data_m", "item_id", int.Parse(a_item.Key));
				JsonObject skill = item == null ? null : _master.Find("skill_passive_data_m", "skill_id", (int)item["effect"]);
				return (int)a_item.Value > 0 && skill != null && (int)item["item_category"] == SKILL_ITEM_CATEGORY && (int)skill["skill_lv"] <= 5;
			});
		}
	}
}
