// Stands in for the game's server: the expedition job of the game API (web/expedition/*.php): the members sent
// away (up to the slots of the user's expedition level, which is its VIP level of data/shop.json), the end
// time, and on the return the characters' EXP and the level's reward items, given once.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	sealed partial class GameApi
	{
		const int EXPEDITION_NOT_JOIN = 0;
		const int EXPEDITION_ON = 1;
		const int EXPEDITION_END = 2;
		/// <summary>The member slots on the screen (ExpeditionManager.setMemberObjectData).</summary>
		const int EXPEDITION_SLOT_NUM = 11;

		/// <summary>The expedition as it is; one that has reached its end time returns now with its EXP and items.</summary>
		JsonObject GetExpedition(JsonObject a_user)
		{
			JsonObject expedition = ExpeditionOf(a_user);
			if ((int)expedition["state"] != EXPEDITION_ON || Server.Time < Parse((string)expedition["end_time"])) return ExpeditionAnswer(a_user, null);

			JsonObject level = VipLevel((int)expedition["lv"]);
			var members = ExpeditionMembers(a_user).ToList();
			foreach (JsonObject chara in members)
			{
				RaiseExp(chara, (int)level["reward_exp"]);
				chara["expedition_join"] = 0;
			}
			string reward = (string)level["reward_item"] ?? "";
			GiveReward(a_user, reward);
			expedition["state"] = EXPEDITION_END;
			JsonObject answer = ExpeditionAnswer(a_user, reward);
			expedition["state"] = EXPEDITION_NOT_JOIN;
			foreach (var update in CharaUpdate(members.ToArray())) answer[update.Key] = update.Value.DeepClone();
			return answer;
		}

		/// <summary>Sends the members away (at least one) for the level's time.</summary>
		JsonObject ExeStartExpedition(JsonObject a_user, IDictionary<string, string> a_form)
		{
			JsonObject expedition = ExpeditionOf(a_user);
			if ((int)expedition["state"] != EXPEDITION_NOT_JOIN || !SetExpeditionMembers(a_user, a_form)) return Refused();
			if (!ExpeditionMembers(a_user).Any()) return Refused();
			int lv = (int)Vip(a_user)["vip_lv"];
			expedition["lv"] = lv;
			expedition["state"] = EXPEDITION_ON;
			CountChallenge(a_user, "expedition", 1);
			expedition["end_time"] = Server.Time.AddSeconds((int)VipLevel(lv)["need_time"]).ToString(TIME_FORMAT);
			return ExpeditionAnswer(a_user, null, true);
		}

		/// <summary>Keeps the members chosen (before an expedition).</summary>
		JsonObject ExeChangeMember(JsonObject a_user, IDictionary<string, string> a_form)
		{
			if ((int)ExpeditionOf(a_user)["state"] == EXPEDITION_NOT_JOIN && !SetExpeditionMembers(a_user, a_form)) return Refused();
			return ExpeditionAnswer(a_user, null, true);
		}

		/// <summary>The members of chara_man_id ("id,id,...", -1 empty) in the open slots, the user's own charas; they are marked as chosen.</summary>
		bool SetExpeditionMembers(JsonObject a_user, IDictionary<string, string> a_form)
		{
			int slot_num = (int)VipLevel((int)Vip(a_user)["vip_lv"])["member_num"];
			int[] man_ids = (Field(a_form, "chara_man_id") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
			if (man_ids.Where((id, i) => id > 0 && (i >= slot_num || CharaOf(a_user, id.ToString()) == null)).Any()) return false;
			ExpeditionOf(a_user)["members"] = new JsonArray(man_ids.Select(id => (JsonNode)id).ToArray());
			foreach (var chara in a_user["chara"].AsObject()) chara.Value["expedition_join"] = man_ids.Contains((int)chara.Value["man_id"]) ? 1 : 0;
			return true;
		}

		IEnumerable<JsonObject> ExpeditionMembers(JsonObject a_user)
		{
			return ExpeditionOf(a_user)["members"].AsArray().Select(id => CharaOf(a_user, id.ToString())).Where(chara => chara != null);
		}

		JsonObject ExpeditionOf(JsonObject a_user)
		{
			return (a_user["expedition"] ??= new JsonObject { ["state"] = EXPEDITION_NOT_JOIN, ["lv"] = 1, ["end_time"] = null, ["members"] = new JsonArray() }).AsObject();
		}

		/// <summary>
		/// expedition_data as StdExpedition reads it: state, level (the one sent away with while away), end time, the
		/// levels, the members, each slot's opening level, the reward given; with a_with_charas the members' chosen marks.
		/// </summary>
		JsonObject ExpeditionAnswer(JsonObject a_user, string a_reward, bool a_with_charas = false)
		{
			JsonObject expedition = ExpeditionOf(a_user);
			int state = (int)expedition["state"];
			int lv = state == EXPEDITION_NOT_JOIN ? (int)Vip(a_user)["vip_lv"] : (int)expedition["lv"];
			JsonArray levels = _master.Settings("shop")["vip_base_data"].AsArray();
			var data = new JsonObject
			{
				["expedition_type"] = state,
				["expedition_lv"] = lv,
				["expedition_end_time"] = state == EXPEDITION_ON ? (string)expedition["end_time"] : null,
				["member_face_lv"] = lv,
				["expedition_base_data"] = Index(levels.Select(l => l.DeepClone())),
				["member_man_id_ary"] = Index(expedition["members"].AsArray().Select(id => id.DeepClone())),
				["member_open_lv_ary"] = Index(Enumerable.Range(0, EXPEDITION_SLOT_NUM).Select(i =>
					(JsonNode)(levels.Where(l => (int)l["member_num"] > i).Select(l => (int)l["expedition_lv"]).DefaultIfEmpty(levels.Count + 1).Min()))),
			};
			if (a_reward != null) data["reward_item"] = a_reward;
			JsonObject answer = new JsonObject { ["expedition_data"] = data };
			if (a_with_charas)
			{
				foreach (var update in CharaUpdate(a_user["chara"].AsObject().Select(c => c.Value.AsObject()).ToArray())) answer[update.Key] = update.Value.DeepClone();
			}
			return answer;
		}
	}
}
