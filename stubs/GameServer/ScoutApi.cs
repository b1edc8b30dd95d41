// Stands in for the game's server: the scout (gacha) of the game API (web/scout/*.php), with its sets in
// data/scout.json: window, price item, single and multi draws with their counts and limits, the chara pool.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	sealed partial class GameApi
	{
		/// <summary>ItemManager: the hearts' item id (UserItemHolder counts them as the virtual currency).</summary>
		const int HEART_ITEM_ID = 1;
		/// <summary>The characters the first scout's production shows running (Scout_0.SD_CHARA_NUM).</summary>
		const int SD_CHARA_NUM = 12;

		/// <summary>The sets open now, with the user's counts against their limits; back_set_id: the set last drawn from.</summary>
		JsonObject GetGacha(JsonObject a_user)
		{
			if (a_user == null) return Refused();
			var scout_data = new JsonObject();
			foreach (JsonObject set in OpenScoutSets())
			{
				JsonObject data = set.DeepClone().AsObject();
				data.Remove("pool");
				data["single_count"] = ScoutCount(a_user, (int)set["single_scout_id"]);
				data["multi_count"] = ScoutCount(a_user, (int)set["multi_scout_id"]);
				scout_data[scout_data.Count.ToString()] = data;
			}
			var answer = new JsonObject { ["scout_data"] = scout_data };
			if (a_user["scout_back_set_id"] != null) answer["back_set_id"] = (int)a_user["scout_back_set_id"];
			return answer;
		}

		/// <summary>
		/// A draw of scout_id (a set's single or multi): refused past its limit or when the user cannot pay its price in the
		/// set's item (hearts for item 1). Draws the set's count of characters from its pool with the user's seeded random;
		/// each joins the user (is_get: the first of that chara). atari: the character's rarity reaches the settings' atari_rarity.
		/// draw_chara_data: the drawn characters, for the first scout's production filled up with others of the pool.
		/// </summary>
		JsonObject ExeScout(JsonObject a_user, IDictionary<string, string> a_form)
		{
			if (a_user == null) return Refused();
			int scout_id = Int(a_form, "scout_id");
			JsonObject set = OpenScoutSets().FirstOrDefault(a_set => (int)a_set["single_scout_id"] == scout_id || (int)a_set["multi_scout_id"] == scout_id);
			if (set == null) return Refused();
			string kind = (int)set["single_scout_id"] == scout_id ? "single" : "multi";
			int limit = (int)set[kind + "_limit_count"];
			int price = (int)set[kind + "_price"];
			int item_id = (int)set["need_item_id"];
			int have = item_id == HEART_ITEM_ID ? (int)a_user["heart"] : ItemNum(a_user, item_id);
			if ((limit >= 0 && ScoutCount(a_user, scout_id) >= limit) || have < price) return Refused();

			if (item_id == HEART_ITEM_ID) a_user["heart"] = have - price;
			else AddItem(a_user, item_id, -price);
			JsonObject counts = (a_user["scout_count"] ??= new JsonObject()).AsObject();
			counts[scout_id.ToString()] = ScoutCount(a_user, scout_id) + 1;
			CountChallenge(a_user, "scout", 1);
			a_user["scout_back_set_id"] = (int)set["set_id"];

			JsonArray pool = set["pool"].AsArray();
			var result = new JsonObject();
			var draw = new JsonObject();
			int atari_rarity = (int)_master.Settings("scout")["atari_rarity"];
			for (int i = 0; i < (int)set[kind + "_num"]; ++i)
			{
				int chara_id = (int)pool[Draw(a_user, pool.Count)];
				int atari = (int)_master.Find("chara_data_m", "chara_id", chara_id)["rarity"] >= atari_rarity ? 1 : 0;
				result[i.ToString()] = new JsonObject { ["chara_id"] = chara_id, ["atari_flg"] = atari };
				draw[i.ToString()] = new JsonObject { ["chara_id"] = chara_id, ["atari_flg"] = atari };
				if (CharaById(a_user, chara_id) == null) draw[i.ToString()]["is_get"] = 1;
				int man_id = a_user["chara"].AsObject().Max(a_chara => int.Parse(a_chara.Key)) + 1;
				a_user["chara"][man_id.ToString()] = UserStore.NewChara(_master, (int)a_user["user_id"], man_id, new JsonObject { ["chara_id"] = chara_id, ["pose"] = 0, ["costume"] = 0 });
			}
			// 日菜スカウトの演出は走る12人：引いたキャラの他はプールから
			while ((int)set["is_hina"] == 1 && draw.Count < SD_CHARA_NUM)
			{
				draw[draw.Count.ToString()] = new JsonObject { ["chara_id"] = (int)pool[Draw(a_user, pool.Count)], ["atari_flg"] = 0 };
			}
			var answer = new JsonObject
			{
				["scout_result_data"] = result,
				["draw_chara_data"] = draw,
				["chara_data"] = a_user["chara"].DeepClone(),
			};
			if (item_id != HEART_ITEM_ID) answer["item_num_ary"] = new JsonObject { [item_id.ToString()] = ItemNum(a_user, item_id) };
			AddItems(answer, a_user, new[] { item_id });
			return answer;
		}

		IEnumerable<JsonObject> OpenScoutSets()
		{
			DateTime now = Server.Time;
			return _master.Settings("scout")["sets"].AsArray().Select(a_set => a_set.AsObject())
				.Where(a_set => now >= Parse((string)a_set["start_time"]) && now <= Parse((string)a_set["end_time"]));
		}

		static int ScoutCount(JsonObject a_user, int a_scout_id)
		{
			JsonNode count = a_user["scout_count"]?[a_scout_id.ToString()];
			return count == null ? 0 : (int)count;
		}
	}
}
