// Stands in for the game's server: the game API (web/**.php). Each answer is computed from the request's
// form fields and the user's state, which it updates; unknown endpoints answer 404 and are logged.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	sealed partial class GameApi
	{
		const string TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";
		/// <summary>Tutorial scenes the opening tutorial's skip marks done (treatment, tutorial_chara).</summary>
		static readonly int[] SKIP_TUTORIAL_SCENE_ID = { 19, 31 };
		/// <summary>Most friends a user has.</summary>
		const int FRIEND_MAX = 30;

		readonly Master _master;
		readonly UserStore _store;
		readonly AssetServer _assets;

		public GameApi(Master a_master, UserStore a_store, AssetServer a_assets)
		{
			_master = a_master;
			_store = a_store;
			_assets = a_assets;
		}

		/// <summary>The answer to a web/**.php request (null: no such endpoint).</summary>
		public JsonObject Answer(string a_path, IDictionary<string, string> a_form)
		{
			JsonObject user = _store.Load();
			if (user != null) RecoverAct(user);
			JsonObject answer;
			switch (a_path)
			{
				case "web/install/get_install_info_data.php": answer = InstallInfo(); break;
				case "web/user/create_user.php": answer = CreateUser(ref user); break;
				case "web/user/get_user_data.php": answer = GetUserData(user, a_form); break;
				case "web/title/get_title_data.php": answer = TitleData(user); break;
				case "web/friendinvites/get_friend_invites_log.php": answer = new JsonObject(); break;
				case "web/minigame/get_minigame_reward.php": answer = MinigameReward(user, a_form); break;
				case "web/tutorial/exe_tutorial_skip.php": answer = TutorialSkip(user); break;
				case "web/league2/exe_cancel_league.php": answer = CancelLeague(user); break;
				case "web/ownerroom/get_onwer_room_first.php": answer = OwnerRoomFirst(user); break;
				case "web/chara/get_chara.php": answer = GetChara(user, a_form); break;
				case "web/chara/exe_chara_favorite.php": answer = ExeCharaFavorite(user, a_form); break;
				case "web/chara/exe_chara_rental.php": answer = ExeCharaRental(user, a_form); break;
				case "web/chara/get_chara_training.php": answer = GetCharaTraining(user); break;
				case "web/chara/exe_chara_training.php": answer = ExeCharaTraining(user, a_form); break;
				case "web/chara/get_tutorial.php": answer = GetTutorial(user, a_form); break;
				case "web/chara/exe_chara_skill_equip.php": answer = ExeCharaSkillEquip(user, a_form); break;
				case "web/chara/exe_chara_skill_remove.php": answer = ExeCharaSkillRemove(user, a_form); break;
				case "web/chara/exe_chara_skill_buy.php": answer = ExeCharaSkillBuy(user, a_form); break;
				case "web/chara/exe_chara_item.php": answer = ExeCharaItem(user, a_form); break;
				case "web/chara/exe_chara_favor.php": answer = ExeCharaFavor(user, a_form); break;
				case "web/skill_mixer/get_skill_mixer_data.php": answer = GetSkillMixerData(user); break;
				case "web/skill_mixer/exe_skill_mixer.php": answer = ExeSkillMixer(user, a_form); break;
				case "web/scout/get_gacha.php": answer = GetGacha(user); break;
				case "web/scout/exe_scout.php": answer = ExeScout(user, a_form); break;
				case "web/shop/get_shop.php": answer = GetShop(user, a_form); break;
				case "web/shop/exe_buy_vheart.php": answer = ExeBuyVheart(user, a_form); break;
				case "web/shop/exe_buy_gold.php": answer = ExeBuyGold(user, a_form); break;
				case "web/shop/exe_vip_lvup.php": answer = ExeVipLvup(user); break;
				case "web/common/do_nothing.php": answer = new JsonObject(); break;
				case "web/league2/get_league_data.php": answer = GetLeagueData(user, false); break;
				case "web/league2/get_exhibition_data.php": answer = GetLeagueData(user, true); break;
				case "web/league2/exe_reset_league.php": answer = ExeResetLeague(user, a_form); break;
				case "web/league2/get_rental_data.php": answer = GetRentalData(user, a_form); break;
				case "web/league2/exe_friendmatch_data.php": answer = ExeFriendmatchData(user, a_form); break;
				case "web/league2/exe_matching_exhibition_game.php": answer = ExeMatchingExhibitionGame(user, a_form); break;
				case "web/league2/exe_start_league.php": answer = ExeStartLeague(user, a_form); break;
				case "web/league2/exe_start_league_exhibition_team_btl.php": answer = ExeStartLeague(user, a_form); break;
				case "web/league2/exe_start_league_continue.php": answer = ExeStartLeagueContinue(user, a_form); break;
				case "web/league2/exe_start_league_tutorial.php": answer = ExeStartLeagueTutorial(user); break;
				case "web/league2/exe_end_first_half.php": answer = ExeEndFirstHalf(user, a_form); break;
				case "web/league2/exe_result_league_game.php": answer = ExeResultLeagueGame(user, a_form); break;
				case "web/league2/get_league_result_data.php": answer = GetLeagueResultData(user); break;
				case "web/league2/exe_result_end_league_game.php": answer = ExeResultEndLeagueGame(user); break;
				case "web/friend/get_friend_data.php": answer = GetFriendData(user); break;
				case "web/ranking_event/chk_ranking_event.php": answer = ChkRankingEvent(); break;
				case "web/ranking/get_ranking_data.php": answer = GetRankingData(user); break;
				case "web/ranking/get_user_ranking.php": answer = GetUserRanking(user, a_form, 0); break;
				case "web/ranking/get_user_ranking_prev.php": answer = GetUserRanking(user, a_form, -1); break;
				case "web/ranking_winpoint/get_ranking_winpoint_init.php": answer = GetRankingWinpointInit(user, a_form); break;
				case "web/ranking_team_btl/get_ranking_team_btl.php": answer = GetRankingTeamBtl(user); break;
				case "web/ranking_vote/get_vote_data.php": answer = GetVoteData(user); break;
				case "web/adv/exe_adv_read.php": answer = ExeAdvRead(user, a_form); break;
				case "web/title/exe_title_takeover_check.php": answer = ExeTitleTakeoverCheck(ref user, a_form); break;
				case "web/title/exe_title_social_takeover.php": answer = ExeTitleSocialTakeover(user, a_form); break;
				case "web/takeover/exe_takeover.php": answer = ExeTakeover(user, a_form, ""); break;
				case "web/takeover/exe_takeover_re.php": answer = ExeTakeover(user, a_form, "re_"); break;
				case "web/takeover/exe_takeover_search.php": answer = ExeTakeoverSearch(user); break;
				case "web/common/exe_cure.php": answer = ExeCure(user); break;
				case "web/ownerroom/exe_review.php": answer = ExeReview(user); break;
				case "web/gamerecord/get_data.php": answer = GetGameRecord(user); break;
				case "web/information/get_info_list.php": answer = GetInfoList(user); break;
				case "web/information/get_info_detail.php": answer = GetInfoDetail(a_form); break;
				case "web/namechange/exe_name_change.php": answer = ExeNameChange(user, a_form); break;
				case "web/ranking_vote/exe_vote.php": answer = ExeVote(user, a_form); break;
				case "web/ranking_vote/exe_buy_ticket.php": answer = ExeBuyTicket(user, a_form); break;
				case "web/ranking_vote/get_top_chara_ranking.php": answer = GetTopCharaRanking(user, a_form); break;
				case "web/friend/exe_friend_applicate.php": answer = ExeFriendApplicate(user, a_form); break;
				case "web/friend/exe_friend_permit.php": answer = ExeFriendPermit(user, a_form); break;
				case "web/friend/exe_friend_refuse.php": answer = ExeFriendRemove(user, a_form, "friend_requests_received"); break;
				case "web/friend/exe_friend_release.php": answer = ExeFriendRemove(user, a_form, "friends"); break;
				case "web/friend/exe_friend_withdraw.php": answer = ExeFriendRemove(user, a_form, "friend_requests"); break;
				case "web/friend/exe_friend_search.php": answer = ExeFriendSearch(user, a_form); break;
				case "web/expedition/get_expedition.php": answer = GetExpedition(user); break;
				case "web/expedition/exe_start_expedition.php": answer = ExeStartExpedition(user, a_form); break;
				case "web/expedition/exe_change_member.php": answer = ExeChangeMember(user, a_form); break;
				case "web/manage/get_manage_data.php": answer = GetManageData(user); break;
				case "web/manage/exe_manage_extend.php": answer = ExeManageExtend(user, a_form); break;
				case "web/manage/exe_change_staff.php": answer = ExeChangeStaff(user, a_form); break;
				case "web/manage/exe_chk_manage_data.php": answer = ExeChkManageData(user); break;
				case "web/challenge/get_challenge.php": answer = GetChallenge(user); break;
				case "web/challenge/exe_present_challenge.php": answer = ExePresentChallenge(user, a_form); break;
				case "web/challenge/exe_present_challenge_all.php": answer = ExePresentChallengeAll(user); break;
				case "web/challenge/exe_after_challenge.php": answer = ExeAfterChallenge(user, a_form); break;
				default:
					answer = DebugAnswer(a_path, ref user, a_form);
					if (answer != null) break;
					Console.Error.WriteLine("GameServer: no endpoint " + a_path + " (answered 404)");
					return null;
			}
			if (!answer.ContainsKey("res_code")) answer["res_code"] = 0;
			answer["set_timer"] = Server.Now();
			if (user != null && (int)answer["res_code"] == 0)
			{
				AddUserStatus(answer, user);
				answer["user_info"] = UserInfo(user);
				if (Field(a_form, "is_item_update") == "1") AddItems(answer, user, null);
				// オープニングチュートリアルの進行段階（クライアントが変えた次の通信に付く）
				if (Field(a_form, "opening_step") != null) user["opening_step"] = Int(a_form, "opening_step");
				_store.Save(user);
			}
			return answer;
		}

		/// <summary>Data and cache versions: all follow the asset server's file list.</summary>
		JsonObject InstallInfo()
		{
			return new JsonObject
			{
				["data_ver"] = _assets.ListNo,
				["cache_val"] = _assets.ListNo.ToString(),
				["file_list_cache_val"] = _assets.ListNo.ToString(),
				["install_val"] = _assets.ListNo.ToString(),
				["adv_file_cache_val"] = "0",
				["chara_update_list_val"] = 1,
				["server_ver"] = "1",
			};
		}

		/// <summary>Makes the user (the former one is kept for a takeover) with its starting characters and deck.</summary>
		JsonObject CreateUser(ref JsonObject a_user)
		{
			if (a_user != null) _store.Keep(a_user);
			int user_id = _store.Kept().Select(u => (int)u["user_id"]).DefaultIfEmpty(0).Max() + 1;
			a_user = UserStore.Create(_master, user_id);
			JsonObject answer = BootData(a_user);
			answer["time"] = Server.Now();
			return answer;
		}

		/// <summary>The login of the user the client keeps (its user id and session token).</summary>
		JsonObject GetUserData(JsonObject a_user, IDictionary<string, string> a_form)
		{
			if (a_user == null || Field(a_form, "user_id") != a_user["user_id"].ToString() || Field(a_form, "sv") != (string)a_user["sv"])
			{
				return new JsonObject { ["res_code"] = 1 };
			}
			a_user["last_login"] = Server.Now();
			JsonObject answer = BootData(a_user);
			answer["friend_num"] = a_user["friends"].AsArray().Count;
			return answer;
		}

		/// <summary>What the client keeps from the login: user, characters, decks, constants, tutorials, events.</summary>
		JsonObject BootData(JsonObject a_user)
		{
			var tutorial = new JsonObject();
			foreach (var scene in a_user["tutorial"].AsObject())
			{
				tutorial[tutorial.Count.ToString()] = scene.Key + ":" + scene.Value;
			}
			// ログインボーナスのマスタが無いので、次の受け取りは翌日
			DateTime next_login_bonus = Server.Time.Date.AddDays(1);
			var answer = new JsonObject
			{
				["user_data"] = new JsonObject
				{
					["user_id"] = (int)a_user["user_id"],
					["uuid"] = (string)a_user["uuid"],
					["sv"] = (string)a_user["sv"],
					["iv"] = (string)a_user["iv"],
					["opening_step"] = (int)a_user["opening_step"],
					["takeover_key"] = (string)a_user["takeover_key"],
					["owner_name"] = (string)a_user["owner_name"],
					["lv"] = (int)a_user["lv"],
					["team_name"] = (string)a_user["team_name"],
					["go_review"] = (int)a_user["go_review"],
				},
				["is_login_bonus"] = "False",
				["next_login_bonus_time"] = next_login_bonus.ToString(TIME_FORMAT),
				["chara_data"] = a_user["chara"].DeepClone(),
				["deck_data"] = a_user["deck"].DeepClone(),
				["const_data"] = _master.Settings("const_data"),
				["league_state"] = (int)a_user["league_state"],
				["event_data"] = new JsonObject { ["event"] = OpenEvents() },
				["tutorial_data"] = tutorial,
				["scenario_user"] = a_user["scenario"].DeepClone(),
				["add_house_data"] = a_user["add_house"].DeepClone(),
			};
			// 所持アイテムとハートはログインの答えで渡す（クライアントは他で受け取らない）
			AddItems(answer, a_user, null);
			return answer;
		}

		/// <summary>The caution screen's data: management message, invite, review and Tapjoy flags.</summary>
		JsonObject TitleData(JsonObject a_user)
		{
			JsonObject title = _master.Settings("title");
			string mng_msg = (string)title["mng_msg"];
			return new JsonObject
			{
				["is_mng_msg"] = string.IsNullOrEmpty(mng_msg) ? 0 : 1,
				["mng_msg"] = mng_msg,
				["chk_invite"] = IsInviteOpen() ? 1 : 0,
				["chk_review"] = a_user != null && (int)a_user["go_review"] == 0 && (int)a_user["lv"] >= 10 ? 1 : 0,
				["chk_tapjoy_view"] = (int)title["chk_tapjoy_view"],
			};
		}

		/// <summary>The downloading mini-game's reward: its hearts are added once per finished game.</summary>
		JsonObject MinigameReward(JsonObject a_user, IDictionary<string, string> a_form)
		{
			int get_flg = 0;
			if (a_user != null && Field(a_form, "reward_flg") == "True")
			{
				int vheart = int.Parse(Field(a_form, "get_vheart") ?? "0");
				a_user["heart"] = (int)a_user["heart"] + vheart;
				a_user["minigame_reward_num"] = (int)a_user["minigame_reward_num"] + 1;
				a_user["minigame_score"] = int.Parse(Field(a_form, "get_score") ?? "0");
				get_flg = 1;
			}
			return new JsonObject { ["minigame_reward_get_flg"] = get_flg };
		}

		/// <summary>Skips the opening tutorial: the step "skipped" (OpeningTutorial.OpeningTutorialStep.Skip), its tutorial scenes done.</summary>
		JsonObject TutorialSkip(JsonObject a_user)
		{
			if (a_user == null) return new JsonObject { ["res_code"] = 1 };
			a_user["opening_step"] = 3;
			JsonObject tutorial = a_user["tutorial"].AsObject();
			foreach (int scene_id in SKIP_TUTORIAL_SCENE_ID)
			{
				if (!tutorial.ContainsKey(scene_id.ToString())) tutorial[scene_id.ToString()] = 1;
			}
			return new JsonObject();
		}

		/// <summary>Gives up the interrupted match: it counts as lost, and the league is no longer in play.</summary>
		JsonObject CancelLeague(JsonObject a_user)
		{
			if (a_user == null) return new JsonObject { ["res_code"] = 1 };
			if (a_user["league_play"] != null) RecordLeagueGame(a_user, RESULT_LOSE, "0-0");
			a_user["league_state"] = -1;
			return new JsonObject();
		}

		/// <summary>The owner room: banners in their period, event banners, open exhibitions, events, room background, the facilities' builds.</summary>
		JsonObject OwnerRoomFirst(JsonObject a_user)
		{
			DateTime now = Server.Time;
			var banner_data = new JsonObject();
			foreach (var banner in _master.Settings("banner"))
			{
				if (now < Parse((string)banner.Value["start_time"]) || now > Parse((string)banner.Value["end_time"])) continue;
				banner_data[banner_data.Count.ToString()] = new JsonObject
				{
					["img_id"] = (int)banner.Value["img_id"],
					["end_time"] = (string)banner.Value["end_time"],
					["transition"] = (string)banner.Value["transition"],
				};
			}
			var event_banner_data = new JsonObject();
			foreach (var ev in _master.Table("event_data_m"))
			{
				JsonObject row = ev.Value.AsObject();
				if (now < Parse2((string)row["start_teaser_time"]) || now > Parse2((string)row["end_result_time"])) continue;
				bool teaser = now < Parse2((string)row["start_time"]);
				bool result = now > Parse2((string)row["end_time"]);
				event_banner_data[event_banner_data.Count.ToString()] = new JsonObject
				{
					["event_id"] = (int)row["event_id"],
					["event_type"] = (int)row["event_type"],
					["banner_teaser"] = teaser ? Opt(row, "banner_teaser") : "",
					["banner_open"] = !teaser && !result ? (string)row["banner_open"] : "",
					["banner_result"] = result ? (string)row["banner_result"] : "",
					["transition_teaser"] = Opt(row, "transition_teaser"),
					["transition_open"] = (string)row["transition_open"],
					["transition_result"] = (string)row["transition_result"],
					["end_time"] = Parse2((string)row["end_result_time"]).ToString(TIME_FORMAT),
				};
			}
			var exhibition_data = new JsonObject();
			foreach (var exhibition in _master.Table("exhibition_data_m"))
			{
				exhibition_data[exhibition_data.Count.ToString()] = (int)exhibition.Value["exhibition_id"];
			}
			var answer = new JsonObject
			{
				["banner_data"] = banner_data,
				["event_banner_data"] = event_banner_data,
				["exhibition_data"] = exhibition_data,
				["event_data"] = new JsonObject { ["event"] = OpenEvents() },
				["bg"] = a_user == null ? 1 : (int)a_user["room_bg"],
			};
			if (a_user != null) AddManageNotice(answer, a_user);
			return answer;
		}

		/// <summary>The events of event_data_m open now (the client's event list).</summary>
		JsonObject OpenEvents()
		{
			DateTime now = Server.Time;
			var events = new JsonObject();
			foreach (var ev in _master.Table("event_data_m"))
			{
				JsonObject row = ev.Value.AsObject();
				DateTime start = Parse2((string)row["start_time"]);
				DateTime end = Parse2((string)row["end_time"]);
				if (now < start || now > end) continue;
				events[row["event_id"].ToString()] = new JsonObject
				{
					["event_id"] = (int)row["event_id"],
					["event_type"] = (int)row["event_type"],
					["start_time"] = start.ToString(TIME_FORMAT),
					["end_time"] = end.ToString(TIME_FORMAT),
				};
			}
			return events;
		}

		/// <summary>The user's status keys every answer carries (stamina, level, gold, names, league state).</summary>
		static void AddUserStatus(JsonObject a_answer, JsonObject a_user)
		{
			foreach (string key in new[] { "act", "act_max", "act_time", "lv", "exp", "gp", "owner_name", "team_name", "league_state" })
			{
				a_answer[key] = a_user[key]?.DeepClone();
			}
		}

		/// <summary>
		/// user_info, read from every answer (GameMgr.UpdateSystemRespons): the presents (general, from the management); the scenarios opened and
		/// not read, the friend requests received, the notices not listed yet, the VIP level; no paid plan here; the rental points, the challenges to
		/// claim; the friend limit; the skill mixer open or not.
		/// </summary>
		JsonObject UserInfo(JsonObject a_user)
		{
			var info = new JsonObject { ["friend_max_num"] = FRIEND_MAX, ["local_flag"] = new JsonObject(), ["is_open_skill_mixer"] = HasMixableSkill(a_user) ? 1 : 0 };
			foreach (string key in new[] { "present_num", "present_num_general", "present_num_administration", "midoku_scenario_num", "midoku_captaion_scenario_num",
				"friend_offer_num", "infomation_num", "vip_lv", "monthly_day", "sale_price" })
			{
				info[key] = 0;
			}
			var presents = (a_user["presents"]?.AsArray() ?? new JsonArray()).Select(p => (int)p["present_type"]).ToList();
			info["present_num"] = presents.Count;
			info["present_num_general"] = presents.Count(t => t == 0);
			info["present_num_administration"] = presents.Count(t => t == 1);
			info["midoku_scenario_num"] = a_user["scenario"].AsObject().Count(s => (int)s.Value["read_flg"] == 0);
			info["friend_offer_num"] = FriendsOf(a_user, "friend_requests_received").Count;
			info["infomation_num"] = Notices().Count(n => !(a_user["info_seen"]?.AsArray() ?? new JsonArray()).Any(id => (int)id == (int)n["id"]));
			info["vip_lv"] = (int)Vip(a_user)["vip_lv"];
			info["rental_point"] = (int)(a_user["rental_point"] ?? 0);
			info["challenge_num"] = ChallengeClearNum(a_user);
			return info;
		}

		/// <summary>
		/// The items the client's common update reads (GameMgr.UpdateSystemRespons, the format without res_res_ver_key):
		/// the counts of a_item_ids (all the user's items when null) and the hearts.
		/// </summary>
		static void AddItems(JsonObject a_answer, JsonObject a_user, IEnumerable<int> a_item_ids)
		{
			var user_item = new JsonObject();
			foreach (int item_id in a_item_ids ?? a_user["items"].AsObject().Select(a_item => int.Parse(a_item.Key)))
			{
				user_item[user_item.Count.ToString()] = new JsonObject
				{
					["item_id"] = item_id,
					["item_num"] = ItemNum(a_user, item_id),
					["last_add_time"] = (string)(a_user["item_time"]?[item_id.ToString()] ?? a_user["created"]),
				};
			}
			a_answer["res_update_item"] = 1;
			a_answer["user_item"] = user_item;
			a_answer["virtual_currancy_data"] = new JsonObject { ["free"] = (int)a_user["heart"], ["pay"] = 0 };
		}

		static int ItemNum(JsonObject a_user, int a_item_id)
		{
			JsonNode num = a_user["items"][a_item_id.ToString()];
			return num == null ? 0 : (int)num;
		}

		/// <summary>Adds a_num (less than 0: spends) of an item; a gain is the item's last add time.</summary>
		static void AddItem(JsonObject a_user, int a_item_id, int a_num)
		{
			a_user["items"][a_item_id.ToString()] = ItemNum(a_user, a_item_id) + a_num;
			if (a_num > 0) a_user["item_time"][a_item_id.ToString()] = Server.Now();
		}

		/// <summary>A number below a_max from the user's seeded random; the seed moves on with each draw.</summary>
		static int Draw(JsonObject a_user, int a_max)
		{
			var random = new Random((int)a_user["rand_seed"]);
			int value = random.Next(a_max);
			a_user["rand_seed"] = random.Next();
			return value;
		}

		/// <summary>Stamina recovers one point per rec_act_time_interval seconds up to its maximum.</summary>
		void RecoverAct(JsonObject a_user)
		{
			int act = (int)a_user["act"];
			int act_max = (int)a_user["act_max"];
			int interval = int.Parse(_master.Settings("const_data")["rec_act_time_interval"].ToString());
			DateTime now = Server.Time;
			if (act >= act_max)
			{
				a_user["act_time"] = null;
				return;
			}
			if (a_user["act_time"] == null)
			{
				a_user["act_time"] = now.AddSeconds(interval).ToString(TIME_FORMAT);
				return;
			}
			DateTime next = Parse((string)a_user["act_time"]);
			while (act < act_max && next <= now)
			{
				act++;
				next = next.AddSeconds(interval);
			}
			a_user["act"] = act;
			a_user["act_time"] = act < act_max ? next.ToString(TIME_FORMAT) : null;
		}

		static string Field(IDictionary<string, string> a_form, string a_key)
		{
			return a_form.TryGetValue(a_key, out string value) ? value : null;
		}

		static string Opt(JsonObject a_row, string a_key)
		{
			return a_row.ContainsKey(a_key) ? (string)a_row[a_key] : "";
		}

		static DateTime Parse(string a_time)
		{
			return DateTime.ParseExact(a_time, TIME_FORMAT, CultureInfo.InvariantCulture);
		}

		/// <summary>The master tables' "yyyyMMddHHmmss" times.</summary>
		static DateTime Parse2(string a_time)
		{
			return DateTime.ParseExact(a_time, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
		}
	}
}
