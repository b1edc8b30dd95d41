// Stands in for the game's server: the scenario job of the game API: a scenario read to its end or to a choice
// (adv/exe_adv_read.php: it counts as read, the choice is kept, its reward of data/adv/info.json is given the first
// time) and the team name a scenario asks for (namechange/exe_name_change.php).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;

namespace GameServer
{
	sealed partial class GameApi
	{
		/// <summary>namechange/exe_name_change.php's type for the team name.</summary>
		const int NAME_CHANGE_TEAM = 2;
		/// <summary>The longest team name (ConfirmAdvInputName's input limit).</summary>
		const int TEAM_NAME_MAX = 8;

		/// <summary>Marks adv_id read (and select_index's bit chosen); the first time, gives its reward. The user's scenarios and the reward given.</summary>
		JsonObject ExeAdvRead(JsonObject a_user, IDictionary<string, string> a_form)
		{
			string adv_id = Field(a_form, "adv_id") ?? "";
			JsonObject info = _master.Settings("adv/info").Select(r => r.Value.AsObject()).FirstOrDefault(r => (string)r["adv_id"] == adv_id);
			if (info == null) return Refused();
			JsonObject row = (a_user["scenario"][adv_id] ??= new JsonObject { ["adv_id"] = adv_id, ["select_state"] = 0, ["read_flg"] = 0 }).AsObject();
			string reward = (int)row["read_flg"] == 2 ? "" : (string)info["reward"] ?? "";
			row["read_flg"] = 2;
			int select = Int(a_form, "select_index");
			if (select >= 0) row["select_state"] = (int)row["select_state"] | (1 << select);
			GiveReward(a_user, reward);
			var answer = new JsonObject { ["scenario_user"] = a_user["scenario"].DeepClone(), ["reward"] = reward };
			AddItems(answer, a_user, reward.Split('|', StringSplitOptions.RemoveEmptyEntries).Select(r => r.Split(',')).Where(r => r[0] == "2").Select(r => int.Parse(r[1])));
			return answer;
		}

		/// <summary>Keeps the team name (Base64 UTF-8) when it is not empty and not too long: is_update 1, else 0.</summary>
		JsonObject ExeNameChange(JsonObject a_user, IDictionary<string, string> a_form)
		{
			if (Int(a_form, "type") != NAME_CHANGE_TEAM) return Refused();
			string name = Encoding.UTF8.GetString(Convert.FromBase64String(Field(a_form, "team_name") ?? ""));
			bool is_update = name.Trim().Length > 0 && name.Length <= TEAM_NAME_MAX;
			if (is_update) a_user["team_name"] = name;
			return new JsonObject { ["is_update"] = is_update ? 1 : 0 };
		}
	}
}
