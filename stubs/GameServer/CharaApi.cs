// Stands in for the game's server: the characters job of the game API (web/chara/*.php): the chara screen,
// favourite and rental, special training, skill equip/remove/sale, presents and costume affection, the chara tutorial's data.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	sealed partial class GameApi
	{
		/// <summary>The stats a training menu and a level raise (StdChara.PARAM_TYPE order, the keys of param_up).</summary>
		static readonly string[] GROW_PARAM_KEY = { "shoot", "dribble", "pass", "technic", "stamina", "recovery" };
		/// <summary>The client's default costume (PlayersbookDetail.DEFAULT_APPEARANCEID): its favor is the chara's affection.</summary>
		const string DEFAULT_APPEARANCE = "0000";
		/// <summary>Most menus in one training (CharaTraining.SAME_TRAINING_MENU_MAX).</summary>
		const int TRAINING_MENU_MAX = 5;
		/// <summary>Highest favourite mark (GameMgr.GetCharaData_fromFavoriteDesc).</summary>
		const int FAVORITE_MAX = 3;
		/// <summary>ItemManager.ITEM_ID.S_VENUS_FRAGMENT.</summary>
		const int RARITY_FRAGMENT_ITEM_ID = 14;
		/// <summary>ItemManager.CATEGORY: CHARA_FAVOR, CHARA_EXP, CHARA_SKILL.</summary>
		const int FAVOR_ITEM_CATEGORY = 8;
		const int EXP_ITEM_CATEGORY = 13;
		const int SKILL_ITEM_CATEGORY = 14;

		/// <summary>The chara screen's data: the training menu limit's steps and whether the user holds rarity fragments.</summary>
		JsonObject GetChara(JsonObject a_user, IDictionary<string, string> a_form)
		{
			if (CharaOf(a_user, Field(a_form, "man_id")) == null) return Refused();
			return new JsonObject
			{
				["extend_data"] = _master.Settings("training")["extend"].DeepClone(),
				["is_use_rarity_fragment"] = ItemNum(a_user, RARITY_FRAGMENT_ITEM_ID) > 0 ? 1 : 0,
			};
		}

		/// <summary>Sets the chara's favourite mark (0..FAVORITE_MAX).</summary>
		JsonObject ExeCharaFavorite(JsonObject a_user, IDictionary<string, string> a_form)
		{
			JsonObject chara = CharaOf(a_user, Field(a_form, "man_id"));
			int favorite = Int(a_form, "favorite");
			if (chara == null || favorite < 0 || favorite > FAVORITE_MAX) return Refused();
			chara["favorite"] = favorite;
			return CharaUpdate(chara);
		}

		/// <summary>Lends the chara to other users: it becomes the only one with the rental mark.</summary>
		JsonObject ExeCharaRental(JsonObject a_user, IDictionary<string, string> a_form)
		{
			JsonObject chara = CharaOf(a_user, Field(a_form, "man_id"));
			if (chara == null) return Refused();
			var changed = new List<JsonObject>();
			foreach (var one in a_user["chara"].AsObject())
			{
				int rental = one.Value == chara ? 1 : 0;
				if ((int)one.Value["rental"] == rental) continue;
				one.Value["rental"] = rental;
				changed.Add(one.Value.AsObject());
			}
			return CharaUpdate(changed.ToArray());
		}

		/// <summary>The user's training menus.</summary>
		JsonObject GetCharaTraining(JsonObject a_user)
		{
			if (a_user == null) return Refused();
			return new JsonObject { ["training_data"] = TrainingData(a_user) };
		}

		/// <summary>
		/// The chara tutorial's data: the chara asked (the user's, or one at level 1 from its master row when the user has
		/// none of it) and the menu's contents (data/training.json), whose rise the client takes off to show the stats before.
		/// </summary>
		JsonObject GetTutorial(JsonObject a_user, IDictionary<string, string> a_form)
		{
			int chara_id = Int(a_form, "chara_id");
			JsonNode menu = _master.Settings("training")["menu"][Int(a_form, "menu").ToString()];
			if (a_user == null || menu == null || _master.Find("chara_data_m", "chara_id", chara_id) == null) return Refused();
			JsonObject chara = CharaById(a_user, chara_id) ?? UserStore.NewChara(_master, (int)a_user["user_id"], -1, new JsonObject { ["chara_id"] = chara_id, ["pose"] = 0, ["costume"] = 0 });
			return new JsonObject { ["chara_data"] = chara.DeepClone(), ["training_menu"] = menu.DeepClone() };
		}

		/// <summary>
		/// Trains the chara with the chosen menus, which are used up. token_flg 1 pays hearts and always succeeds; token_flg 0
		/// succeeds by a draw against the menus' lowest success_rate. Success raises each stat by the menus' sum, capped as
		/// ConfirmCharaTraining's preview caps it (StdChara.CharaDataEx.GetBaseParamLimit).
		/// </summary>
		JsonObject ExeCharaTraining(JsonObject a_user, IDictionary<string, string> a_form)
		{
			JsonObject chara = CharaOf(a_user, Field(a_form, "man_id"));
			int token_flg = Int(a_form, "token_flg");
			if (chara == null || (token_flg != 0 && token_flg != 1)) return Refused();
			JsonObject owned = a_user["training_menu"].AsObject();
			var used = new List<JsonObject>();
			foreach (string menu_man_id in (Field(a_form, "training") ?? "").Split(','))
			{
				JsonObject one = owned[menu_man_id]?.AsObject();
				if (one == null || used.Contains(one)) return Refused();
				used.Add(one);
			}
			int cost = token_flg == 1 ? Const("cost_training_not_failure") : 0;
			if (used.Count > TRAINING_MENU_MAX || (int)a_user["heart"] < cost) return Refused();
			a_user["heart"] = (int)a_user["heart"] - cost;
			CountChallenge(a_user, "training", 1);

			JsonObject menus = _master.Settings("training")["menu"].AsObject();
			int rate = 100;
			foreach (JsonObject one in used) rate = Math.Min(rate, (int)menus[one["menu"].ToString()]["success_rate"]);
			bool success = token_flg == 1 || Draw(a_user, 100) < rate;
			var param_up = new JsonObject();
			for (int i = 0; i < GROW_PARAM_KEY.Length; i++)
			{
				string key = GROW_PARAM_KEY[i];
				int add = 0;
				foreach (JsonObject one in used) add += (int)menus[one["menu"].ToString()][key];
				int base_param = (int)chara[key];
				int training = (int)chara["training_" + key];
				int raised = success ? Math.Max(training, Math.Min(base_param + training + add, ParamMax(chara, key)) - base_param) : training;
				chara["training_" + key] = raised;
				param_up[i.ToString()] = raised - training;
			}
			foreach (JsonObject one in used) owned.Remove(one["man_id"].ToString());

			JsonObject training_data = TrainingData(a_user);
			// 手伝うスタッフのキャラはユーザーの状態に無い
			training_data["exe_result"] = new JsonObject { ["result"] = success ? 1 : 0, ["token_flg"] = token_flg, ["staff_chara_id"] = -1, ["param_up"] = param_up };
			JsonObject answer = CharaUpdate(chara);
			answer["training_data"] = training_data;
			answer["virtual_currancy_data"] = new JsonObject { ["free"] = (int)a_user["heart"], ["pay"] = 0 };
			return answer;
		}

		/// <summary>Puts the skill of a skill item (its effect) in an open slot of the chara, using up one item; the slot's former skill is lost.</summary>
		JsonObject ExeCharaSkillEquip(JsonObject a_user, IDictionary<string, string> a_form)
		{
			JsonObject chara = CharaById(a_user, Int(a_form, "chara_id"));
			JsonObject slot = chara?["lern_skill"][Field(a_form, "skill_man_id") ?? ""]?.AsObject();
			int item_id = Int(a_form, "item_id");
			JsonObject item = _master.Find("item_data_m", "item_id", item_id);
			JsonObject skill = item == null ? null : Skill((int)item["effect"]);
			if (slot == null || skill == null || (int)item["item_category"] != SKILL_ITEM_CATEGORY || ItemNum(a_user, item_id) < 1) return Refused();
			// StdChara.CharaDataEx.IsEquipSkill
			if ((int)skill["skill_rarity"] > (int)chara["rarity"]) return Refused();
			foreach (var one in chara["lern_skill"].AsObject())
			{
				if ((int)one.Value["skill_id"] == (int)skill["skill_id"]) return Refused();
			}
			slot["skill_id"] = (int)skill["skill_id"];
			AddItem(a_user, item_id, -1);
			JsonObject answer = CharaUpdate(chara);
			AddItems(answer, a_user, new[] { item_id });
			return answer;
		}

		/// <summary>Takes the skill out of the slot for cost_skill_remove hearts; its skill item comes back.</summary>
		JsonObject ExeCharaSkillRemove(JsonObject a_user, IDictionary<string, string> a_form)
		{
			JsonObject chara = CharaById(a_user, Int(a_form, "chara_id"));
			JsonObject slot = chara?["lern_skill"][Field(a_form, "skill_man_id") ?? ""]?.AsObject();
			JsonObject skill = slot == null ? null : Skill((int)slot["skill_id"]);
			int cost = Const("cost_skill_remove");
			if (skill == null || (int)a_user["heart"] < cost) return Refused();
			a_user["heart"] = (int)a_user["heart"] - cost;
			slot["skill_id"] = -1;
			var item_ids = new List<int>();
			if ((int)skill["item_id"] > 0)
			{
				AddItem(a_user, (int)skill["item_id"], 1);
				item_ids.Add((int)skill["item_id"]);
			}
			JsonObject answer = CharaUpdate(chara);
			AddItems(answer, a_user, item_ids);
			return answer;
		}

		/// <summary>Sells skill items (the client's "skill buy" dialog) for their g_ball each in gold; a wrong count answers error.</summary>
		JsonObject ExeCharaSkillBuy(JsonObject a_user, IDictionary<string, string> a_form)
		{
			if (a_user == null) return Refused();
			int item_id = Int(a_form, "item_id");
			int num = Int(a_form, "num");
			JsonObject item = _master.Find("item_data_m", "item_id", item_id);
			if (item == null || (int)item["item_category"] != SKILL_ITEM_CATEGORY || (int)item["g_ball"] < 0 || num < 1 || num > ItemNum(a_user, item_id))
			{
				return new JsonObject { ["error"] = 1, ["error_messsage"] = "無法出售這個技能。" };
			}
			AddItem(a_user, item_id, -num);
			a_user["gp"] = (int)a_user["gp"] + (int)item["g_ball"] * num;
			var answer = new JsonObject();
			AddItems(answer, a_user, new[] { item_id });
			return answer;
		}

		/// <summary>
		/// Gives the chara items: an affection item raises the default costume's favor up to max_chara_favor, an experience
		/// item the experience up to the max level's. result: the scenarios that opened.
		/// </summary>
		JsonObject ExeCharaItem(JsonObject a_user, IDictionary<string, string> a_form)
		{
			JsonObject chara = CharaOf(a_user, Field(a_form, "man_id"));
			int item_id = Int(a_form, "item_id");
			int num = Int(a_form, "num");
			JsonObject item = _master.Find("item_data_m", "item_id", item_id);
			if (chara == null || item == null || num < 1 || num > ItemNum(a_user, item_id)) return Refused();
			int gain = (int)item["effect"] * num;
			int result = 0;
			if ((int)item["item_category"] == FAVOR_ITEM_CATEGORY) result = RaiseFavor(a_user, chara, DEFAULT_APPEARANCE, gain, Const("max_chara_favor"));
			else if ((int)item["item_category"] == EXP_ITEM_CATEGORY) RaiseExp(chara, gain);
			else return Refused();
			AddItem(a_user, item_id, -num);
			JsonObject answer = CharaUpdate(chara);
			AddItems(answer, a_user, new[] { item_id });
			answer["scenario_user"] = a_user["scenario"].DeepClone();
			answer["result"] = result;
			return answer;
		}

		/// <summary>
		/// Raises a costume's favor up to its max_favor, by the default costume's favor over its own max_favor (transfer) or
		/// by affection items (item_id, num). result: the scenarios that opened (the costume unlocks at its max_favor).
		/// </summary>
		JsonObject ExeCharaFavor(JsonObject a_user, IDictionary<string, string> a_form)
		{
			JsonObject chara = CharaOf(a_user, Field(a_form, "man_id"));
			string appearance = Field(a_form, "appearance") ?? "";
			JsonObject to = appearance == DEFAULT_APPEARANCE ? null : chara?["appearance_data"][appearance]?.AsObject();
			if (to == null) return Refused();
			int max_favor = (int)Appearance((int)chara["chara_id"], appearance)["max_favor"];
			int room = max_favor - (int)to["favor"];
			int gain;
			var item_ids = new List<int>();
			if (Field(a_form, "transfer") != null)
			{
				JsonObject from = chara["appearance_data"][DEFAULT_APPEARANCE].AsObject();
				int spare = (int)from["favor"] - (int)Appearance((int)chara["chara_id"], DEFAULT_APPEARANCE)["max_favor"];
				gain = Int(a_form, "transfer");
				if (gain < 1 || gain > Math.Min(room, spare)) return Refused();
				from["favor"] = (int)from["favor"] - gain;
			}
			else
			{
				int item_id = Int(a_form, "item_id");
				int num = Int(a_form, "num");
				JsonObject item = _master.Find("item_data_m", "item_id", item_id);
				if (item == null || (int)item["item_category"] != FAVOR_ITEM_CATEGORY || num < 1 || num > ItemNum(a_user, item_id) || room <= 0) return Refused();
				gain = (int)item["effect"] * num;
				AddItem(a_user, item_id, -num);
				item_ids.Add(item_id);
			}
			int result = RaiseFavor(a_user, chara, appearance, gain, max_favor);
			JsonObject answer = CharaUpdate(chara);
			if (item_ids.Count > 0) AddItems(answer, a_user, item_ids);
			answer["result"] = result;
			return answer;
		}

		/// <summary>
		/// Raises a costume's favor up to a_cap. When it reaches the costume's max_favor the costume unlocks and the scenarios
		/// of its stage_data open (unread); returns how many opened.
		/// </summary>
		int RaiseFavor(JsonObject a_user, JsonObject a_chara, string a_appearance, int a_gain, int a_cap)
		{
			JsonObject owned = a_chara["appearance_data"][a_appearance].AsObject();
			JsonObject row = Appearance((int)a_chara["chara_id"], a_appearance);
			int favor = (int)owned["favor"];
			owned["favor"] = Math.Min(a_cap, favor + a_gain);
			if (favor >= (int)row["max_favor"] || (int)owned["favor"] < (int)row["max_favor"]) return 0;
			owned["lock"] = 0;
			int opened = 0;
			foreach (string adv_id in ((string)row["stage_data"]).Split('|', StringSplitOptions.RemoveEmptyEntries))
			{
				if (a_user["scenario"][adv_id] != null) continue;
				a_user["scenario"][adv_id] = new JsonObject { ["adv_id"] = adv_id, ["select_state"] = 0, ["read_flg"] = 0 };
				opened++;
			}
			a_chara["new_scenario_num"] = (int)a_chara["new_scenario_num"] + opened;
			return opened;
		}

		/// <summary>Adds experience up to the max level's; each level reached adds its chara_grow_data_m stats.</summary>
		void RaiseExp(JsonObject a_chara, int a_gain)
		{
			int max_lv = (int)a_chara["max_lv"];
			int exp = Math.Min((int)_master.Find("chara_grow_data_m", "lv", max_lv)["exp"], (int)a_chara["exp"] + a_gain);
			int lv = (int)a_chara["lv"];
			foreach (var row in _master.Table("chara_grow_data_m"))
			{
				int row_lv = (int)row.Value["lv"];
				if (row_lv <= (int)a_chara["lv"] || row_lv > max_lv || (int)row.Value["exp"] > exp) continue;
				lv = Math.Max(lv, row_lv);
				foreach (string key in GROW_PARAM_KEY) a_chara[key] = (int)a_chara[key] + (int)row.Value[key];
			}
			a_chara["exp"] = exp;
			a_chara["lv"] = lv;
		}

		/// <summary>training_data: the user's menus with their contents (data/training.json), and the menu limit.</summary>
		JsonObject TrainingData(JsonObject a_user)
		{
			JsonObject menus = _master.Settings("training")["menu"].AsObject();
			var menu_list = new JsonObject();
			foreach (var owned in a_user["training_menu"].AsObject())
			{
				JsonObject menu = menus[owned.Value["menu"].ToString()].DeepClone().AsObject();
				menu["man_id"] = (int)owned.Value["man_id"];
				menu["get_time"] = (string)owned.Value["get_time"];
				menu_list[menu_list.Count.ToString()] = menu;
			}
			return new JsonObject { ["menu_list"] = menu_list, ["extend"] = (int)a_user["training_menu_max"] };
		}

		/// <summary>A stat's cap as StdChara.CharaDataEx.GetParamMax has it: the rarity and rank's max_param, else the chara's max_ column.</summary>
		int ParamMax(JsonObject a_chara, string a_key)
		{
			foreach (var row in _master.Table("chara_grow_rarity_data_m"))
			{
				if ((int)row.Value["rarity"] == (int)a_chara["rarity"] && (int)row.Value["rank"] == (int)a_chara["rank"]) return (int)row.Value["max_param"];
			}
			JsonNode max = _master.Find("chara_data_m", "chara_id", (int)a_chara["chara_id"])["max_" + a_key];
			return max == null ? 0 : (int)max;
		}

		/// <summary>The skill's row in the active, passive or sub-passive table, or null.</summary>
		JsonObject Skill(int a_skill_id)
		{
			foreach (string table in new[] { "skill_active_data_m", "skill_passive_data_m", "skill_sub_passive_data_m" })
			{
				JsonObject row = _master.Find(table, "skill_id", a_skill_id);
				if (row != null) return row;
			}
			return null;
		}

		/// <summary>The costume's chara_appearance_data_m row (a_appearance: pose and costume, "PPCC").</summary>
		JsonObject Appearance(int a_chara_id, string a_appearance)
		{
			foreach (var row in _master.Table("chara_appearance_data_m"))
			{
				if ((int)row.Value["chara_id"] == a_chara_id && string.Format("{0:D2}{1:D2}", (int)row.Value["pose"], (int)row.Value["costume"]) == a_appearance) return row.Value.AsObject();
			}
			return null;
		}

		int Const(string a_key)
		{
			return int.Parse(_master.Settings("const_data")[a_key].ToString());
		}

		/// <summary>The characters changed, for the client's common update (req_update_chara, user_chara → GameMgr.SetCharaData).</summary>
		static JsonObject CharaUpdate(params JsonObject[] a_charas)
		{
			var user_chara = new JsonObject();
			foreach (JsonObject chara in a_charas) user_chara[chara["man_id"].ToString()] = chara.DeepClone();
			return new JsonObject { ["req_update_chara"] = 1, ["user_chara"] = user_chara };
		}

		static JsonObject CharaOf(JsonObject a_user, string a_man_id)
		{
			return a_user?["chara"][a_man_id ?? ""]?.AsObject();
		}

		static JsonObject CharaById(JsonObject a_user, int a_chara_id)
		{
			foreach (var chara in a_user?["chara"].AsObject() ?? new JsonObject())
			{
				if ((int)chara.Value["chara_id"] == a_chara_id) return chara.Value.AsObject();
			}
			return null;
		}

		static int Int(IDictionary<string, string> a_form, string a_key)
		{
			return int.TryParse(Field(a_form, a_key), out int value) ? value : -1;
		}

		/// <summary>An answer the client takes as a server error (HttpRequest2: error panel, back to the title).</summary>
		static JsonObject Refused()
		{
			return new JsonObject { ["res_code"] = 1 };
		}
	}
}
