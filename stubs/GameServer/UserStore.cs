// Stands in for the game's server: the current user's state, kept as JSON in the player's data folder
// (<data>/server/user.json), the users it replaced (<data>/server/users/<user_id>.json, for a takeover), the
// client's crash reports (<data>/server/reports/), and the making of a new user from data/start_user.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
	sealed class UserStore
	{
		static readonly string[] PARAM_KEY = { "shoot", "dribble", "pass", "technic", "stamina", "recovery", "company", "stadium", "clubhouse" };
		/// <summary>The rarities at which a chara's skill slots open (CharaSkillStatus: GENIUS .. S_VENUS).</summary>
		const int FIRST_SKILL_SLOT_RARITY = 3;
		const int LAST_SKILL_SLOT_RARITY = 7;
		readonly string _path;

		public UserStore(string a_data_folder)
		{
			_path = Path.Combine(a_data_folder, "server", "user.json");
		}

		/// <summary>The user's state, or null when no user was made.</summary>
		public JsonObject Load()
		{
			return File.Exists(_path) ? JsonNode.Parse(File.ReadAllText(_path)).AsObject() : null;
		}

		public void Save(JsonObject a_user)
		{
			Write(_path, a_user);
		}

		/// <summary>Deletes the current user (it is not kept).</summary>
		public void Delete()
		{
			File.Delete(_path);
		}

		/// <summary>Keeps a crash report of the client (<data>/server/reports/<received time>_<n>.json).</summary>
		public void KeepReport(JsonObject a_report)
		{
			string dir = Path.Combine(Path.GetDirectoryName(_path), "reports");
			string name = DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + (Directory.Exists(dir) ? Directory.GetFiles(dir).Length : 0);
			Write(Path.Combine(dir, name + ".json"), a_report);
		}

		/// <summary>Keeps a user that another replaces as the current one.</summary>
		public void Keep(JsonObject a_user)
		{
			Write(Path.Combine(UsersDir(), a_user["user_id"] + ".json"), a_user);
		}

		/// <summary>The users kept.</summary>
		public IEnumerable<JsonObject> Kept()
		{
			return Directory.Exists(UsersDir()) ? Directory.GetFiles(UsersDir(), "*.json").Select(path => JsonNode.Parse(File.ReadAllText(path)).AsObject()) : Enumerable.Empty<JsonObject>();
		}

		string UsersDir()
		{
			return Path.Combine(Path.GetDirectoryName(_path), "users");
		}

		static void Write(string a_path, JsonObject a_user)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(a_path));
			File.WriteAllText(a_path, a_user.ToJsonString(new JsonSerializerOptions { WriteIndented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
		}

		/// <summary>A new user with the starting characters, deck, items and training menus.</summary>
		public static JsonObject Create(Master a_master, int a_user_id)
		{
			JsonObject start = a_master.Settings("start_user");
			var user = new JsonObject
			{
				["user_id"] = a_user_id,
				["uuid"] = Guid.NewGuid().ToString("N"),
				["sv"] = Token(16),
				["iv"] = Token(16),
				["takeover_key"] = Token(8),
				["owner_name"] = (string)start["owner_name"],
				["team_name"] = (string)start["team_name"],
				["lv"] = (int)start["lv"],
				["exp"] = (int)start["exp"],
				["gp"] = (int)start["gp"],
				["heart"] = (int)start["heart"],
				["act"] = (int)start["act"],
				["act_max"] = (int)start["act_max"],
				["act_time"] = null,
				["opening_step"] = (int)start["opening_step"],
				["go_review"] = (int)start["go_review"],
				["league_state"] = -1,
				["room_bg"] = 1,
				["items"] = start["items"].DeepClone(),
				["item_time"] = new JsonObject(),
				["rand_seed"] = (int)start["rand_seed"],
				["tutorial"] = new JsonObject(),
				["scenario"] = new JsonObject(),
				["add_house"] = new JsonObject(),
				["friends"] = new JsonArray(),
				["minigame_reward_num"] = 0,
				["created"] = Server.Now(),
			};
			var charas = new JsonObject();
			int man_id = 0;
			foreach (JsonNode one in start["charas"].AsArray())
			{
				man_id++;
				charas[man_id.ToString()] = NewChara(a_master, a_user_id, man_id, one.AsObject());
			}
			user["chara"] = charas;
			user["next_man_id"] = man_id + 1;
			var training_menu = new JsonObject();
			foreach (JsonNode menu in start["training_menus"].AsArray())
			{
				int menu_man_id = training_menu.Count + 1;
				training_menu[menu_man_id.ToString()] = new JsonObject { ["man_id"] = menu_man_id, ["menu"] = (int)menu, ["get_time"] = Server.Now() };
			}
			user["training_menu"] = training_menu;
			user["training_menu_max"] = (int)a_master.Settings("training")["extend"]["0"]["extend"];
			JsonObject deck = start["deck"].AsObject();
			user["deck"] = new JsonObject
			{
				["1"] = new JsonObject
				{
					["deck_id"] = 1,
					["formation_id"] = (int)deck["formation_id"],
					["member_list"] = ManIdList(charas, deck["member_chara_ids"].AsArray()),
					["bench_list"] = ManIdList(charas, deck["bench_chara_ids"].AsArray()),
				},
			};
			return user;
		}

		/// <summary>A character of the user, from its master row at level 1.</summary>
		public static JsonObject NewChara(Master a_master, int a_user_id, int a_man_id, JsonObject a_start)
		{
			int chara_id = (int)a_start["chara_id"];
			int pose = (int)a_start["pose"];
			int costume = (int)a_start["costume"];
			JsonObject master = a_master.Find("chara_data_m", "chara_id", chara_id);
			int max_lv = 1;
			foreach (var row in a_master.Table("chara_grow_data_m")) max_lv = Math.Max(max_lv, (int)row.Value["lv"]);
			var chara = new JsonObject
			{
				["man_id"] = a_man_id,
				["user_id"] = a_user_id,
				["chara_id"] = chara_id,
				["rarity"] = (int)master["rarity"],
				["rank"] = (int)master["rank"],
				["rank_exp"] = 0,
				["type"] = (int)master["type"],
				["lv"] = 1,
				["max_lv"] = max_lv,
				["exp"] = 0,
				["pose"] = pose,
				["costume"] = costume,
				["captain"] = Opt(a_start, "captain"),
				["rental"] = Opt(a_start, "rental"),
				["favorite"] = Opt(a_start, "favorite"),
				["affiliation"] = 0,
				["affiliation_position"] = -1,
				["affiliation_position_index"] = -1,
				["expedition_join"] = 0,
				["house_id"] = 0,
				["new_scenario_num"] = 0,
				["injury"] = 0,
				["injury_time"] = "",
				["condition"] = int.Parse(a_master.Settings("const_data")["max_chara_condition_time"].ToString()),
				["condition_time"] = "",
				["offense"] = ((int)master["shoot"] + (int)master["dribble"]) / 2,
				["defense"] = ((int)master["pass"] + (int)master["technic"]) / 2,
			};
			foreach (string key in PARAM_KEY)
			{
				chara[key] = (int)master[key];
				chara["training_" + key] = 0;
			}
			// マスタにあるこのキャラの衣装を全部持ち、着ているもの以外は好感度が最大になるまでロック
			var appearance_data = new JsonObject();
			foreach (var row in a_master.Table("chara_appearance_data_m"))
			{
				if ((int)row.Value["chara_id"] != chara_id) continue;
				bool worn = (int)row.Value["pose"] == pose && (int)row.Value["costume"] == costume;
				appearance_data[string.Format("{0:D2}{1:D2}", (int)row.Value["pose"], (int)row.Value["costume"])] = new JsonObject { ["favor"] = 0, ["lock"] = worn ? 0 : 1 };
			}
			chara["appearance_data"] = appearance_data;
			// スキル枠（今のレアリティまで開く）: skill_man_id = man_id * 10 + 開くレアリティ
			var lern_skill = new JsonObject();
			for (int rarity = FIRST_SKILL_SLOT_RARITY; rarity <= Math.Min((int)master["rarity"], LAST_SKILL_SLOT_RARITY); rarity++)
			{
				int skill_man_id = a_man_id * 10 + rarity;
				lern_skill[skill_man_id.ToString()] = new JsonObject { ["skill_man_id"] = skill_man_id, ["skill_id"] = -1, ["lern_rarity"] = rarity };
			}
			chara["lern_skill"] = lern_skill;
			return chara;
		}

		static JsonObject ManIdList(JsonObject a_charas, JsonArray a_chara_ids)
		{
			var list = new JsonObject();
			foreach (JsonNode chara_id in a_chara_ids)
			{
				foreach (var chara in a_charas)
				{
					if ((int)chara.Value["chara_id"] == (int)chara_id) list[list.Count.ToString()] = (int)chara.Value["man_id"];
				}
			}
			return list;
		}

		static int Opt(JsonObject a_obj, string a_key)
		{
			return a_obj.ContainsKey(a_key) ? (int)a_obj[a_key] : 0;
		}

		static string Token(int a_bytes)
		{
			return Convert.ToHexStringLower(RandomNumberGenerator.GetBytes(a_bytes));
		}
	}
}
