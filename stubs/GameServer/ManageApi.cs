// Stands in for the game's server: the manage job of the game API (web/manage/*.php): the three facilities
// (company, stadium, clubhouse) open by owner level, their levels raised for gold after a build time (shortened
// for hearts), their staff, and the staff's activity log (data/manage.json).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	sealed partial class GameApi
	{
		const int MANAGE_TYPE_NUM = 3;
		/// <summary>exe_manage_extend.php's update_type (StdManage.getDialogUpdateType).</summary>
		const int MANAGE_UP = 1;
		const int MANAGE_CAMPAIGN = 2;
		static readonly string[] MANAGE_NAME = { "company", "stadium", "clubhouse" };

		/// <summary>The facilities, their level rows and staff (manage/get_manage_data.php).</summary>
		JsonObject GetManageData(JsonObject a_user)
		{
			return ManageAnswer(a_user);
		}

		/// <summary>
		/// Starts the next level of a facility for its gold (update_type 1), or finishes the build in progress for its
		/// hearts (2); the staff sent along is kept.
		/// </summary>
		JsonObject ExeManageExtend(JsonObject a_user, IDictionary<string, string> a_form)
		{
			int type = Int(a_form, "type");
			if (type < 0 || type >= MANAGE_TYPE_NUM || !SetManageStaff(a_user, a_form, "deck_type")) return Refused();
			JsonObject build = ManageOf(a_user)["build"][type].AsObject();
			JsonObject next = ManageLevel(type, (int)build["lv"] + 1);
			bool building = build["build_end_time"] != null;
			if (Int(a_form, "update_type") == MANAGE_UP)
			{
				if (building || next == null || (int)build["lv"] <= 0 || (int)a_user["gp"] < (int)next["need_gold"]) return Refused();
				a_user["gp"] = (int)a_user["gp"] - (int)next["need_gold"];
				build["build_start_time"] = Server.Now();
				build["build_end_time"] = Server.Time.AddSeconds((int)next["build_time"]).ToString(TIME_FORMAT);
				FinishBuilds(a_user, false);
			}
			else if (Int(a_form, "update_type") == MANAGE_CAMPAIGN)
			{
				if (!building || (int)a_user["heart"] < (int)next["speed_use_num"]) return Refused();
				a_user["heart"] = (int)a_user["heart"] - (int)next["speed_use_num"];
				FinishBuilds(a_user, true, type);
			}
			else return Refused();
			JsonObject answer = ManageAnswer(a_user);
			AddItems(answer, a_user, new int[0]);
			return answer;
		}

		/// <summary>Keeps the staff of the facilities (type, slot and chara man_id lists).</summary>
		JsonObject ExeChangeStaff(JsonObject a_user, IDictionary<string, string> a_form)
		{
			return SetManageStaff(a_user, a_form, "type") ? ManageAnswer(a_user) : Refused();
		}

		/// <summary>Finishes the builds whose time has passed.</summary>
		JsonObject ExeChkManageData(JsonObject a_user)
		{
			FinishBuilds(a_user, false);
			return ManageAnswer(a_user);
		}

		/// <summary>
		/// The staff of the form ("a,b,..." lists of facility types, slots 1.., chara man_ids or -1): each chara the
		/// user's, in an open slot of a facility, once.
		/// </summary>
		bool SetManageStaff(JsonObject a_user, IDictionary<string, string> a_form, string a_type_key)
		{
			string[] types = (Field(a_form, a_type_key) ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries);
			string[] slots = (Field(a_form, "deck_man_id") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries);
			string[] charas = (Field(a_form, "chara_man_id") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries);
			if (types.Length != slots.Length || types.Length != charas.Length) return false;
			JsonArray builds = ManageOf(a_user)["build"].AsArray();
			var staff = builds.Select(b => b["staff"].AsArray().Select(s => (int)s).ToArray()).ToArray();
			for (int i = 0; i < types.Length; i++)
			{
				int type = int.Parse(types[i]), slot = int.Parse(slots[i]) - 1, man_id = int.Parse(charas[i]);
				if (type < 0 || type >= MANAGE_TYPE_NUM || slot < 0 || slot >= staff[type].Length || (man_id > 0 && CharaOf(a_user, man_id.ToString()) == null)) return false;
				staff[type][slot] = man_id;
			}
			var chosen = staff.SelectMany(s => s).Where(id => id > 0).ToList();
			if (chosen.Count != chosen.Distinct().Count()) return false;
			for (int type = 0; type < MANAGE_TYPE_NUM; type++) builds[type]["staff"] = new JsonArray(staff[type].Select(id => (JsonNode)id).ToArray());
			return true;
		}

		/// <summary>
		/// Raises the level of the facilities whose build has ended (a_all: a_type's, now); its staff logs the raise.
		/// Facilities open with the owner's level.
		/// </summary>
		void FinishBuilds(JsonObject a_user, bool a_all, int a_type = -1)
		{
			JsonObject manage = ManageOf(a_user);
			for (int type = 0; type < MANAGE_TYPE_NUM; type++)
			{
				JsonObject build = manage["build"][type].AsObject();
				if (build["build_end_time"] == null || (a_all ? type != a_type : Server.Time < Parse((string)build["build_end_time"]))) continue;
				int lv = (int)build["lv"] + 1;
				build["lv"] = lv;
				build["build_start_time"] = null;
				build["build_end_time"] = null;
				ResizeStaff(build, type);
				foreach (int man_id in build["staff"].AsArray().Select(s => (int)s).Where(id => id > 0))
				{
					manage["log"][type].AsArray().Add(new JsonObject
					{
						["chara_id"] = (int)CharaOf(a_user, man_id.ToString())["chara_id"],
						["act_day"] = Server.Time.ToString("M/d"),
						["act_time"] = Server.Time.ToString("HH:mm"),
						["message_01"] = "設施強化到",
						["message_02"] = "Lv" + lv,
						["message_03"] = "了！",
					});
				}
			}
		}

		/// <summary>The user's facilities, made and opened by owner level as it rises.</summary>
		JsonObject ManageOf(JsonObject a_user)
		{
			JsonObject manage = (a_user["manage"] ??= new JsonObject
			{
				["build"] = new JsonArray(Enumerable.Range(0, MANAGE_TYPE_NUM).Select(i => (JsonNode)new JsonObject
					{ ["lv"] = 0, ["build_start_time"] = null, ["build_end_time"] = null, ["staff"] = new JsonArray() }).ToArray()),
				["log"] = new JsonArray(Enumerable.Range(0, MANAGE_TYPE_NUM).Select(i => (JsonNode)new JsonArray()).ToArray()),
			}).AsObject();
			JsonArray open_lv = _master.Settings("manage")["open_owner_lv"].AsArray();
			for (int type = 0; type < MANAGE_TYPE_NUM; type++)
			{
				JsonObject build = manage["build"][type].AsObject();
				if ((int)build["lv"] == 0 && (int)a_user["lv"] >= (int)open_lv[type]) build["lv"] = 1;
				ResizeStaff(build, type);
			}
			return manage;
		}

		/// <summary>The staff slots of a level: the base ones and one for each level up to it that adds a slot.</summary>
		void ResizeStaff(JsonObject a_build, int a_type)
		{
			int num = (int)a_build["lv"] <= 0 ? 0 : (int)_master.Settings("manage")["staff_base_num"]
				+ _master.Settings("manage")["build"][a_type].AsArray().Count(l => (int)l["lv"] <= (int)a_build["lv"] && (int)l["extend_flg"] == 1);
			var staff = a_build["staff"].AsArray().Select(s => (int)s).ToList();
			while (staff.Count < num) staff.Add(-1);
			a_build["staff"] = new JsonArray(staff.Take(num).Select(id => (JsonNode)id).ToArray());
		}

		JsonObject ManageLevel(int a_type, int a_lv)
		{
			return _master.Settings("manage")["build"][a_type].AsArray().Select(l => l.AsObject()).FirstOrDefault(l => (int)l["lv"] == a_lv);
		}

		/// <summary>
		/// manage_data as StdManage reads it (a build whose time has passed shows as no longer building until it is
		/// checked), with the owner room's notice keys.
		/// </summary>
		JsonObject ManageAnswer(JsonObject a_user)
		{
			JsonObject manage = ManageOf(a_user);
			var answer = new JsonObject
			{
				["manage_data"] = new JsonObject
				{
					["build_master_ary"] = Index(_master.Settings("manage")["build"].AsArray().Select(t => (JsonNode)Index(t.AsArray().Select(l => l.DeepClone())))),
					["build_user_ary"] = Index(Enumerable.Range(0, MANAGE_TYPE_NUM).Select(type =>
					{
						JsonObject build = manage["build"][type].AsObject();
						int rest = BuildRestTime(build);
						return (JsonNode)new JsonObject
						{
							["lv"] = (int)build["lv"],
							["staff_num"] = build["staff"].AsArray().Count,
							["rest_time"] = rest,
							["build_start_time"] = rest > 0 ? build["build_start_time"].DeepClone() : null,
							["build_end_time"] = rest > 0 ? build["build_end_time"].DeepClone() : null,
							["staff_man_id_ary"] = Index(build["staff"].AsArray().Select(s => s.DeepClone())),
							["act_log_ary"] = Index(manage["log"][type].AsArray().Select(l => l.DeepClone())),
						};
					})),
				},
			};
			AddManageNotice(answer, a_user);
			return answer;
		}

		/// <summary>
		/// The owner room's notice keys (GameMgr.UpdateSystemRespons, req_update_notice_info): the facilities' levels, their builds'
		/// start and time left, the expedition's end; no rental reward to read.
		/// </summary>
		void AddManageNotice(JsonObject a_answer, JsonObject a_user)
		{
			JsonObject manage = ManageOf(a_user);
			a_answer["req_update_notice_info"] = 1;
			a_answer["expedition_end_time"] = (a_user["expedition"]?["end_time"])?.DeepClone();
			a_answer["rental_reward_read_flg"] = 1;
			a_answer["rental_reward_data"] = null;
			for (int type = 0; type < MANAGE_TYPE_NUM; type++)
			{
				JsonObject build = manage["build"][type].AsObject();
				a_answer["manage_" + MANAGE_NAME[type] + "_lv"] = (int)build["lv"];
				a_answer["manage_" + MANAGE_NAME[type] + "_start_time"] = build["build_start_time"]?.DeepClone();
				a_answer["manage_" + MANAGE_NAME[type] + "_rest_time"] = BuildRestTime(build);
			}
		}

		/// <summary>The seconds left of a facility's build (0: none, or ended).</summary>
		static int BuildRestTime(JsonObject a_build)
		{
			return a_build["build_end_time"] == null ? 0 : Math.Max(0, (int)(Parse((string)a_build["build_end_time"]) - Server.Time).TotalSeconds);
		}
	}
}
