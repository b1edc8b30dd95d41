// Stands in for the game's server: the shop of the game API (web/shop/*.php), with its goods in data/shop.json:
// paid hearts (the store stand-in never pays, so the user's charges stay 0), goods for hearts and for gold with
// their counts and limits, and the VIP levels the charges reach.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	sealed partial class GameApi
	{
		/// <summary>
		/// The goods with the user's counts, the VIP state and levels, the month's charges. list_reset_flg (the refresh) uses
		/// one of the VIP level's goods_update_limit free refreshes, else one of its common_update_limit refreshes for
		/// use_heart_num hearts, and sets the counts of the goods that reset back to 0.
		/// </summary>
		JsonObject GetShop(JsonObject a_user, IDictionary<string, string> a_form)
		{
			if (a_user == null) return Refused();
			JsonObject vip = Vip(a_user);
			if (Field(a_form, "list_reset_flg") != null)
			{
				// 無料の更新回数が残っていれば使い、無ければハートで（共通の回数まで）
				JsonObject level = VipLevel((int)vip["vip_lv"]);
				int heart = Int(a_form, "use_heart_num");
				if ((int)vip["update_num"] < (int)level["goods_update_limit"]) vip["update_num"] = (int)vip["update_num"] + 1;
				else if ((int)vip["common_update_num"] < (int)level["common_update_limit"] && heart >= 0 && (int)a_user["heart"] >= heart)
				{
					a_user["heart"] = (int)a_user["heart"] - heart;
					vip["common_update_num"] = (int)vip["common_update_num"] + 1;
				}
				else return Refused();
				foreach (string list in new[] { "sale_item_data", "sale_gold_data" })
				{
					foreach (JsonNode sale in _master.Settings("shop")[list].AsArray().Where(a_sale => (int)a_sale["reset_flg"] == 1)) ShopCounts(a_user)[sale["sale_id"].ToString()] = 0;
				}
			}
			var answer = new JsonObject
			{
				["sale_data"] = Goods(a_user, "sale_data"),
				["sale_item_data"] = Goods(a_user, "sale_item_data"),
				["sale_gold_data"] = Goods(a_user, "sale_gold_data"),
				["sale_gold_chara_data"] = new JsonObject(),
				["user_vip_data"] = VipData(a_user),
				["vip_base_data"] = Numbered(_master.Settings("shop")["vip_base_data"].AsArray()),
				["amount_data"] = new JsonObject { ["0"] = new JsonObject { ["amount_date"] = Server.Time.ToString("yyyyMM"), ["amount"] = 0 } },
			};
			AddItems(answer, a_user, null);
			return answer;
		}

		/// <summary>Buys buy_num of a good for hearts (its item_data: "2,item,num|…"): unknown, out of its period; past its limit or without the hearts, refused.</summary>
		JsonObject ExeBuyVheart(JsonObject a_user, IDictionary<string, string> a_form)
		{
			JsonObject answer = BuyGood(a_user, a_form, "sale_item_data", "heart");
			if ((int)answer["res_code"] == 0) answer["sale_item_data"] = Goods(a_user, "sale_item_data");
			return answer;
		}

		/// <summary>Buys buy_num of a good for gold.</summary>
		JsonObject ExeBuyGold(JsonObject a_user, IDictionary<string, string> a_form)
		{
			JsonObject answer = BuyGood(a_user, a_form, "sale_gold_data", "gp");
			if ((int)answer["res_code"] == 0) answer["sale_gold_data"] = Goods(a_user, "sale_gold_data");
			return answer;
		}

		/// <summary>The VIP level the user's charges reach.</summary>
		JsonObject ExeVipLvup(JsonObject a_user)
		{
			if (a_user == null) return Refused();
			JsonObject vip = Vip(a_user);
			foreach (JsonNode level in _master.Settings("shop")["vip_base_data"].AsArray())
			{
				if ((int)level["need_use_charge"] <= (int)vip["pay_point"]) vip["vip_lv"] = Math.Max((int)vip["vip_lv"], (int)level["expedition_lv"]);
			}
			return new JsonObject { ["user_vip_data"] = VipData(a_user) };
		}

		JsonObject BuyGood(JsonObject a_user, IDictionary<string, string> a_form, string a_list, string a_money)
		{
			if (a_user == null) return Refused();
			JsonNode good = _master.Settings("shop")[a_list].AsArray().FirstOrDefault(a_sale => (int)a_sale["sale_id"] == Int(a_form, "sale_id"));
			int num = Int(a_form, "buy_num");
			if (good == null) return new JsonObject { ["res_code"] = 0, ["is_out_period"] = 1 };
			int count = ShopCount(a_user, (int)good["sale_id"]);
			int price = (int)good["sale_price"] * num;
			if (num < 1 || ((int)good["limit_count"] >= 0 && count + num > (int)good["limit_count"]) || (int)a_user[a_money] < price) return Refused();
			a_user[a_money] = (int)a_user[a_money] - price;
			ShopCounts(a_user)[good["sale_id"].ToString()] = count + num;
			var item_ids = new List<int>();
			foreach (string one in ((string)good["item_data"]).Split('|'))
			{
				string[] part = one.Split(',');
				AddItem(a_user, int.Parse(part[1]), int.Parse(part[2]) * (int)good["sale_num"] * num);
				item_ids.Add(int.Parse(part[1]));
			}
			var answer = new JsonObject { ["res_code"] = 0, ["is_out_period"] = 0 };
			AddItems(answer, a_user, item_ids);
			return answer;
		}

		/// <summary>A list of goods with the user's counts, numbered as the client reads them.</summary>
		JsonObject Goods(JsonObject a_user, string a_list)
		{
			var goods = new List<JsonNode>();
			foreach (JsonNode sale in _master.Settings("shop")[a_list].AsArray())
			{
				JsonObject good = sale.DeepClone().AsObject();
				good["count"] = ShopCount(a_user, (int)sale["sale_id"]);
				goods.Add(good);
			}
			return Numbered(goods);
		}

		static JsonObject Numbered(IEnumerable<JsonNode> a_rows)
		{
			var numbered = new JsonObject();
			foreach (JsonNode row in a_rows) numbered[numbered.Count.ToString()] = row.DeepClone();
			return numbered;
		}

		JsonObject VipLevel(int a_lv)
		{
			return _master.Settings("shop")["vip_base_data"].AsArray().Last(a_level => (int)a_level["expedition_lv"] <= Math.Max(1, a_lv)).AsObject();
		}

		JsonObject VipData(JsonObject a_user)
		{
			JsonObject vip = Vip(a_user);
			int reached = _master.Settings("shop")["vip_base_data"].AsArray().Where(a_level => (int)a_level["need_use_charge"] <= (int)vip["pay_point"]).Max(a_level => (int)a_level["expedition_lv"]);
			JsonObject data = vip.DeepClone().AsObject();
			data["vip_lvup_flg"] = reached > (int)vip["vip_lv"] ? 1 : 0;
			return data;
		}

		static JsonObject Vip(JsonObject a_user)
		{
			return (a_user["vip"] ??= new JsonObject { ["vip_lv"] = 1, ["update_num"] = 0, ["pay_point"] = 0, ["common_update_num"] = 0 }).AsObject();
		}

		static int ShopCount(JsonObject a_user, int a_sale_id)
		{
			JsonNode count = ShopCounts(a_user)[a_sale_id.ToString()];
			return count == null ? 0 : (int)count;
		}

		static JsonObject ShopCounts(JsonObject a_user)
		{
			return (a_user["shop_count"] ??= new JsonObject()).AsObject();
		}
	}
}
