// Stands in for the game's server: the league select job of the game API (web/league2/*.php): the leagues and
// exhibitions open to the user with their divisions and play records, the rental and the opponents (the other
// owners of data/league.json), the match set-up with the stamina it costs, the reset of a division, the
// friend-match registrations; the match: its set-up again (the second half with the halftime's substitutes, or the half
// after a quit), the first half's record kept, the opening tutorial's match, and the result of a match played or skipped with a ticket.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
	sealed partial class GameApi
	{
		/// <summary>The exhibitions with their own windows (SubWnd_ExhibitionSelect, DragonLeague2Data).</summary>
		const int FRIEND_MATCH_ID = 5001;
		const int DRAGON_LEAGUE_ID = 5002;
		const int GAME_SKIP_TICKET_ITEM_ID = 6;
		const int LEAGUE_TYPE_EXHIBITION = 1;
		/// <summary>play_mode of a ticket skip (SubWnd_DivisionConfirm.ExeSkipSub).</summary>
		const int PLAY_MODE_SKIP = 2;
		/// <summary>play_mode of a match played by hand (LEAGUE_PLAY_MODE.MANUAL).</summary>
		const int PLAY_MODE_MANUAL = 0;
		/// <summary>League2DivisionPlayDataI's results.</summary>
		const int RESULT_WIN = 1;
		const int RESULT_LOSE = 2;
		const int RESULT_PK = 3;
		/// <summary>league_state: the first half is on (GameMgr.LEAGUE_STATE.START_1R); the result is not seen yet.</summary>
		const int LEAGUE_STATE_START = 1;
		/// <summary>league_state: the second half is on (a state of 1 to 4 is a match in play, GameMgr.IsLeagueState_PlayGame).</summary>
		const int LEAGUE_STATE_START_2R = 2;
		const int LEAGUE_STATE_RESULT = 5;

		/// <summary>The leagues open to the user (get_league_data.php) or the exhibitions (get_exhibition_data.php).</summary>
		JsonObject GetLeagueData(JsonObject a_user, bool a_is_exhibition)
		{
			JsonObject league = LeagueOf(a_user);
			var answer = new JsonObject
			{
				["active_league_data_id_ary"] = Index(OpenLeagueIds(league).Select(id => (JsonNode)id)),
				["my_member_injury_man_id_ary"] = Index(a_user["chara"].AsObject().Where(c => (int)c.Value["injury"] != 0).Select(c => (JsonNode)(int)c.Value["man_id"])),
				["event_data"] = new JsonObject { ["event"] = OpenEvents() },
				["league_division_data_i_ary"] = Index(league["division"].AsObject().Select(d => d.Value.DeepClone())),
				["league_division_play_data_i_ary"] = Index(league["play_data"].AsArray().Select(p => p.DeepClone())),
				["adv_data_ary"] = new JsonObject(),
				["game_first_win_flg"] = (int)league["first_win"],
			};
			if (!a_is_exhibition) return answer;
			answer["active_exhibition_data_m_id_ary"] = Index(_master.Table("exhibition_data_m").Select(e => (JsonNode)(int)e.Value["exhibition_id"]));
			var team_btl_i = new List<JsonNode>();
			var team_btl_w = new List<JsonNode>();
			foreach (var row in _master.Table("team_btl_data_m"))
			{
				int exhibition_id = (int)row.Value["exhibition_id"];
				team_btl_i.Add(league["team_btl"][exhibition_id.ToString()]?.DeepClone()
					?? new JsonObject { ["exhibition_id"] = exhibition_id, ["entry_flg"] = 0, ["select_team_id"] = 0, ["use_act_rank"] = 0 });
				team_btl_w.Add(new JsonObject { ["exhibition_id"] = exhibition_id, ["team_point_rate"] = (string)_master.Settings("league")["team_point_rate"] });
			}
			answer["team_btl_data_i_ary"] = Index(team_btl_i);
			answer["team_btl_data_w_ary"] = Index(team_btl_w);
			answer["dragon_league_data"] = DragonLeagueData(league);
			return answer;
		}

		/// <summary>
		/// The dragon league: the user's points of the last five days (-1: none), their total and best, the place among
		/// the other owners (% from the top: 0 best) and the promote and demote lines; rank 0 until the user plays.
		/// </summary>
		JsonObject DragonLeagueData(JsonObject a_league)
		{
			JsonObject setting = _master.Settings("league")["dragon_league"].AsObject();
			JsonArray points = a_league["dragon"]["points"].AsArray();
			int[] now_data = Enumerable.Range(0, 5).Select(i => i < points.Count ? (int)points[points.Count - 1 - i] : -1).ToArray();
			int now_point = now_data.Where(p => p > 0).Sum();
			JsonArray owners = _master.Settings("league")["owners"].AsArray();
			int above = owners.Count(o => (int)o["lv"] > now_point);
			DateTime now = Server.Time;
			DateTime change = now.Date.AddHours((int)setting["rank_change_hour"]);
			return new JsonObject
			{
				["rank"] = points.Count == 0 ? 0 : above + 1,
				["now_stage"] = (int)setting["now_stage"],
				["max_point"] = Math.Max((int)a_league["dragon"]["max_point"], now_point),
				["now_point"] = now_point,
				["now_data"] = string.Join("|", now_data),
				["my_per"] = above * 100 / (owners.Count + 1),
				["up_per"] = (int)setting["up_per"],
				["down_per"] = (int)setting["down_per"],
				["next_rank_change_time"] = (change > now ? change : change.AddDays(1)).ToString(TIME_FORMAT),
			};
		}

		/// <summary>Gives the division that the user plays in the league up: its games and points start again.</summary>
		JsonObject ExeResetLeague(JsonObject a_user, IDictionary<string, string> a_form)
		{
			JsonObject league = LeagueOf(a_user);
			int league_id = Int(a_form, "reset_league_id");
			foreach (var division in league["division"].AsObject().Where(d => (int)d.Value["league_id"] == league_id && (int)d.Value["play_flg"] == 1).ToList())
			{
				ResetDivision(league, division.Value.AsObject());
			}
			return new JsonObject();
		}

		/// <summary>The owners who lend a chara (friends marked), their deepest division, and the division's opponent.</summary>
		JsonObject GetRentalData(JsonObject a_user, IDictionary<string, string> a_form)
		{
			JsonObject division = LeagueOf(a_user)["division"][Int(a_form, "league_id") + ":" + Int(a_form, "division_id")]?.AsObject();
			if (division == null) return Refused();
			JsonArray owners = _master.Settings("league")["owners"].AsArray();
			var deepest = new JsonObject();
			foreach (JsonNode owner in owners) deepest[owner["user_id"].ToString()] = (string)owner["deepest"];
			return new JsonObject
			{
				["rental_user_data_ary"] = Index(owners.Select(o => (JsonNode)OwnerInfo(o.AsObject(), false))),
				["rental_chara_data_ary"] = Index(owners.Select(o => (JsonNode)OwnerCharas(o.AsObject()).First(c => (int)c["chara_id"] == (int)o["rental_chara_id"]))),
				["rental_user_id_deepest_division_id_map"] = deepest,
				["friend_id_ary"] = Index(a_user["friends"].AsArray().Select(f => f.DeepClone())),
				["target_user_data"] = OwnerInfo(DivisionOpponent(division), true),
			};
		}

		/// <summary>Keeps the friend-match opponents registered by ID ("type,user_id,time|..." with type "regist").</summary>
		JsonObject ExeFriendmatchData(JsonObject a_user, IDictionary<string, string> a_form)
		{
			JsonArray regist = LeagueOf(a_user)["friendmatch_regist"].AsArray();
			foreach (string one in (Field(a_form, "update_id") ?? "").Split('|', StringSplitOptions.RemoveEmptyEntries))
			{
				string[] ary = one.Split(',');
				int user_id = int.Parse(ary[1]);
				if (ary[0] == "regist" && !regist.Any(id => (int)id == user_id)) regist.Add(user_id);
			}
			return new JsonObject();
		}

		/// <summary>
		/// The opponents of an exhibition: for the friend match every owner the user may meet, with the ones registered
		/// by ID, the friends and the past opponents; otherwise one owner drawn with the user's seeded random.
		/// </summary>
		JsonObject ExeMatchingExhibitionGame(JsonObject a_user, IDictionary<string, string> a_form)
		{
			JsonArray owners = _master.Settings("league")["owners"].AsArray();
			if (Int(a_form, "exhibition_id") != FRIEND_MATCH_ID)
			{
				return new JsonObject { ["target_user_data_ary"] = Index(new JsonNode[] { OwnerInfo(owners[Draw(a_user, owners.Count)].AsObject(), true) }) };
			}
			JsonObject league = LeagueOf(a_user);
			return new JsonObject
			{
				["target_user_data_ary"] = Index(owners.Select(o => (JsonNode)OwnerInfo(o.AsObject(), true))),
				["regist_user_id_ary"] = Index(league["friendmatch_regist"].AsArray().Select(id => id.DeepClone())),
				["friend_user_id_ary"] = Index(a_user["friends"].AsArray().Select(id => id.DeepClone())),
				["history_user_id_ary"] = Index(league["friendmatch_history"].AsArray().Select(id => id.DeepClone())),
			};
		}

		/// <summary>
		/// Starts a match (or a ticket skip, play_mode 2, which spends a ticket): takes the stamina it costs (none for a
		/// division's last game), marks the division in play and keeps the match; answers the set-up the match scene reads.
		/// </summary>
		JsonObject ExeStartLeague(JsonObject a_user, IDictionary<string, string> a_form)
		{
			JsonObject league = LeagueOf(a_user);
			bool is_exhibition = Int(a_form, "league_type") == LEAGUE_TYPE_EXHIBITION;
			int play_mode = Int(a_form, "play_mode");
			JsonObject division = null;
			int use_act;
			int exhibition_id = Int(a_form, "exhibition_id");
			if (is_exhibition)
			{
				JsonObject exhibition = _master.Find("exhibition_data_m", "exhibition_id", exhibition_id);
				if (exhibition == null) return Refused();
				use_act = a_form.ContainsKey("view_use_act") ? Int(a_form, "view_use_act") : (int)exhibition["use_act"];
			}
			else
			{
				division = league["division"][Int(a_form, "league_id") + ":" + Int(a_form, "division_id")]?.AsObject();
				if (division == null) return Refused();
				JsonObject division_m = DivisionMaster(division);
				use_act = (int)division["division_cnt"] >= (int)division_m["max_games"] - 1 ? 0 : (int)division_m["use_act"];
			}
			if ((int)a_user["act"] < use_act) return Refused();
			if (play_mode == PLAY_MODE_SKIP)
			{
				if (ItemNum(a_user, GAME_SKIP_TICKET_ITEM_ID) < 1) return Refused();
				AddItem(a_user, GAME_SKIP_TICKET_ITEM_ID, -1);
			}
			a_user["act"] = (int)a_user["act"] - use_act;
			RecoverAct(a_user);

			JsonObject deck = a_form.ContainsKey("deck_data_json") ? JsonNode.Parse(Field(a_form, "deck_data_json")).AsObject() : a_user["deck"]["1"].AsObject();
			JsonObject target = division != null ? DivisionOpponent(division) : Owner(Int(a_form, "target_id"));
			if (target == null) return Refused();
			string league_man_id = is_exhibition ? string.Format("{0}:{1}:0:0", LEAGUE_TYPE_EXHIBITION, exhibition_id) : string.Format("0:{0}:{1}:0", (int)division["league_id"], (int)division["division_id"]);
			if (division != null) division["play_flg"] = 1;
			StartLeaguePlay(a_user, league_man_id, play_mode, deck, target, Int(a_form, "captain_man_id"));
			return LeagueGameAnswer(a_user);
		}

		/// <summary>
		/// The opening tutorial's match: deck 1 against the tutorial's opponent in the tutorial's division
		/// (data/league.json), played by hand; it costs no stamina, and its result moves the opening tutorial on.
		/// </summary>
		JsonObject ExeStartLeagueTutorial(JsonObject a_user)
		{
			JsonObject tutorial = _master.Settings("league")["tutorial"].AsObject();
			JsonObject division = LeagueOf(a_user)["division"][(int)tutorial["league_id"] + ":" + (int)tutorial["division_id"]]?.AsObject();
			if (division == null) return Refused();
			division["play_flg"] = 1;
			JsonObject captain = a_user["chara"].AsObject().Select(c => c.Value.AsObject()).FirstOrDefault(c => (int)c["captain"] == 1);
			StartLeaguePlay(a_user, string.Format("0:{0}:{1}:0", (int)division["league_id"], (int)division["division_id"]), PLAY_MODE_MANUAL,
				a_user["deck"]["1"].AsObject(), Owner((int)tutorial["target_id"]), captain == null ? -1 : (int)captain["man_id"]);
			a_user["league_play"]["is_tutorial"] = 1;
			return LeagueGameAnswer(a_user);
		}

		/// <summary>
		/// The match in play again (the match scene loaded without a submit): its second half after the first, the same half after a quit.
		/// The halftime's substitutes (member_change, each a bench place for a field place) join the first half's record that the second half starts from.
		/// </summary>
		JsonObject ExeStartLeagueContinue(JsonObject a_user, IDictionary<string, string> a_form)
		{
			JsonObject play = a_user["league_play"]?.AsObject();
			if (play == null) return Refused();
			if (a_form.ContainsKey("member_change") && (int)play["half"] == 2)
			{
				JsonObject play_data = JsonNode.Parse((string)play["play_data_str"]).AsObject();
				play_data["member_change"] = JsonNode.Parse(Field(a_form, "member_change"));
				play["play_data_str"] = play_data.ToJsonString();
			}
			return LeagueGameAnswer(a_user);
		}

		/// <summary>
		/// The first half is over: its record (play_data_str, which the second half starts from) is kept, the second half
		/// plays with the next seed of the match's random, and the league is in its second half.
		/// </summary>
		JsonObject ExeEndFirstHalf(JsonObject a_user, IDictionary<string, string> a_form)
		{
			JsonObject play = a_user["league_play"]?.AsObject();
			if (play == null) return Refused();
			play["half"] = 2;
			play["play_data_str"] = Field(a_form, "play_data_str") ?? "";
			play["rand_seed"] = new Random((int)play["rand_seed"]).Next();
			a_user["league_state"] = LEAGUE_STATE_START_2R;
			return new JsonObject();
		}

		/// <summary>
		/// Keeps the match now in play, in its first half: the deck's members (in deck order) and bench, the rental, the
		/// opponent, a new key and the seed of the match's random, drawn with the user's seeded random (a submit fixes the match).
		/// </summary>
		void StartLeaguePlay(JsonObject a_user, string a_league_man_id, int a_play_mode, JsonObject a_deck, JsonObject a_target, int a_captain_man_id)
		{
			JsonObject league = LeagueOf(a_user);
			int key_id = (int)(league["next_key_id"] ?? 1);
			league["next_key_id"] = key_id + 1;
			JsonObject rental_owner = a_deck.ContainsKey("rental_user_id") ? Owner((int)a_deck["rental_user_id"]) : null;
			a_user["league_play"] = new JsonObject
			{
				["league_man_id"] = a_league_man_id,
				["league_key_id"] = key_id,
				["play_mode"] = a_play_mode,
				["target_id"] = (int)a_target["user_id"],
				["my_man_ids"] = Index(a_deck["member_list"].AsObject().Concat(a_deck["bench_list"].AsObject()).Select(m => (JsonNode)(int)a_user["chara"][m.Value.ToString()]["man_id"])),
				["rental_user_id"] = rental_owner == null ? 0 : (int)rental_owner["user_id"],
				["rental_man_id"] = rental_owner == null ? 0 : (int)a_deck["rental_man_id"],
				["formation_id"] = (int)a_deck["formation_id"],
				["captain_man_id"] = a_captain_man_id,
				["half"] = 1,
				["play_data_str"] = "",
				["rand_seed"] = Draw(a_user, int.MaxValue),
			};
			a_user["league_state"] = LEAGUE_STATE_START;
		}

		/// <summary>
		/// The match in play as the match scene reads it: its half with the first half's record, both teams' characters in
		/// deck order (the eleven starters, the GK last of them, then the bench; the rental after the bench), the
		/// commentators (the two captains) with their lines, the play mode, the AI and stamina settings, its key and seed.
		/// </summary>
		JsonObject LeagueGameAnswer(JsonObject a_user)
		{
			JsonObject play = a_user["league_play"].AsObject();
			JsonObject setting = _master.Settings("league");
			List<JsonObject> my_charas = play["my_man_ids"].AsObject().Select(m => a_user["chara"][m.Value.ToString()].AsObject()).ToList();
			int rental_user_id = (int)play["rental_user_id"];
			if (rental_user_id != 0) my_charas.Add(OwnerCharas(Owner(rental_user_id)).First(c => (int)c["man_id"] == (int)play["rental_man_id"]));
			JsonObject target = Owner((int)play["target_id"]);
			string league_man_id = (string)play["league_man_id"];
			string[] man_id = league_man_id.Split(':');
			int play_mode = (int)play["play_mode"];
			int cmt_left = (int)(my_charas.FirstOrDefault(c => (int)c["man_id"] == (int)play["captain_man_id"]) ?? my_charas[0])["chara_id"];
			int cmt_right = (int)target["captain_chara_id"];
			JsonObject comment = setting["game_comment"].AsObject();
			var answer = new JsonObject
			{
				["start_adv_id"] = "-1",
				["league_game_data"] = new JsonObject
				{
					["play_mode"] = play_mode,
					["formation_id_1p"] = (int)play["formation_id"],
					["formation_id_2p"] = (int)target["formation_id"],
					["half"] = (int)play["half"],
					["play_data_str"] = (string)play["play_data_str"],
				},
				["my_deck_chara_data_ex_meta_ary"] = Index(my_charas.Select(c => c.DeepClone())),
				["tgt_deck_chara_data_ex_meta_ary"] = Index(OwnerCharas(target)),
				["league_info_data"] = new JsonObject
				{
					["cmt_left_chara_id"] = cmt_left,
					["cmt_right_chara_id"] = cmt_right,
					["cmt_type"] = 1,
					["league_bg_id"] = 1,
				},
				["league_man_id"] = league_man_id,
				["game_play_mode"] = play_mode,
				["league_ai_lv"] = (int)setting["league_ai_lv"],
				["league_ai_skill_use_per"] = (int)setting["league_ai_skill_use_per"],
				["stamina_rate_1p"] = (int)setting["stamina_rate"],
				["stamina_rate_2p"] = (int)setting["stamina_rate"],
				["league_union_data"] = new JsonObject { ["league_type"] = int.Parse(man_id[0]), ["league_id"] = int.Parse(man_id[1]) },
				["league_key_id"] = (int)play["league_key_id"],
				["league_rand_seed"] = (int)play["rand_seed"],
				["is_action_point"] = 0,
				["action_point_rate"] = (int)setting["action_point_rate"],
				["bgm_name"] = (string)setting["bgm_name"],
				["game_comment_data"] = new JsonObject { [cmt_right.ToString()] = comment["right"].DeepClone(), [cmt_left.ToString()] = comment["left"].DeepClone() },
			};
			int exhibition_id = man_id[0] == "0" ? 0 : int.Parse(man_id[1]);
			if (_master.Find("team_btl_data_m", "exhibition_id", exhibition_id) != null)
			{
				answer["team_btl_data_i"] = LeagueOf(a_user)["team_btl"][exhibition_id.ToString()]?.DeepClone()
					?? new JsonObject { ["exhibition_id"] = exhibition_id, ["entry_flg"] = 1, ["select_team_id"] = 1, ["use_act_rank"] = 0 };
				answer["team_btl_data_w"] = new JsonObject { ["exhibition_id"] = exhibition_id, ["team_point_rate"] = (string)setting["team_point_rate"] };
			}
			return answer;
		}

		/// <summary>
		/// The result of the match in play. A played match posts its result (1 win, 2 lose, 3 and 4 a PK shoot-out won and
		/// lost), its score (own-other) with its key, the PK kicks and each player's fans, which give the PK score and the
		/// MVP of a win (the user's player with the most fans). A ticket skip posts nothing and the result is decided here:
		/// the stronger team (the sum of its starters' stats) wins more often, drawn with the user's seeded random; a close
		/// draw goes to a PK shoot-out.
		/// </summary>
		JsonObject ExeResultLeagueGame(JsonObject a_user, IDictionary<string, string> a_form)
		{
			JsonObject play = a_user["league_play"]?.AsObject();
			if (play == null) return Refused();
			if (a_form.ContainsKey("result"))
			{
				if (Int(a_form, "league_key_id") != (int)play["league_key_id"]) return Refused();
				int played = Int(a_form, "result");
				play["pk_score"] = PkScore(Field(a_form, "pk_result"), played);
				play["mvp_man_id"] = MostFanManId(play, Field(a_form, "fan"));
				// the opening tutorial goes on from its match to its result (OpeningTutorialStep.GameResult)
				if (play.ContainsKey("is_tutorial") && (int)a_user["opening_step"] == 0) a_user["opening_step"] = 1;
				return new JsonObject { ["league_result_data"] = RecordLeagueGame(a_user, played, Field(a_form, "score")), ["end_adv_id"] = "-1" };
			}
			JsonObject target = Owner((int)play["target_id"]);
			int my_power = play["my_man_ids"].AsObject().Take(11).Sum(m => Power(a_user["chara"][m.Value.ToString()].AsObject()));
			int target_power = OwnerCharas(target).Take(11).Sum(Power);
			int rate = my_power * 1000 / Math.Max(1, my_power + target_power);
			int draw = Draw(a_user, 1000);
			int result = draw < rate - 100 ? RESULT_WIN : draw < rate ? RESULT_PK : RESULT_LOSE;
			int goals = 1 + Draw(a_user, 3);
			int other = result == RESULT_PK ? goals : Draw(a_user, goals);
			string score = result == RESULT_LOSE ? other + "-" + goals : goals + "-" + other;
			return new JsonObject { ["league_result_data"] = RecordLeagueGame(a_user, result, score), ["end_adv_id"] = "-1" };
		}

		/// <summary>A PK shoot-out's score (own-other) from its kicks ("o,x,..|x,o,..": each side's kicks, o a goal); "0-0" without one.</summary>
		static string PkScore(string a_pk_result, int a_result)
		{
			if (string.IsNullOrEmpty(a_pk_result)) return "0-0";
			int[] goals = a_pk_result.Split('|').Select(side => side.Split(',').Count(kick => kick == "o")).OrderBy(g => g).ToArray();
			return a_result == RESULT_PK ? goals[1] + "-" + goals[0] : goals[0] + "-" + goals[1];
		}

		/// <summary>The user's player with the most fans in the match ("|man_id,fan|..." of those who played); 0 when none.</summary>
		static int MostFanManId(JsonObject a_play, string a_fan)
		{
			var mine = a_play["my_man_ids"].AsObject().Select(m => (int)m.Value).ToHashSet();
			return (a_fan ?? "").Split('|', StringSplitOptions.RemoveEmptyEntries).Select(one => one.Split(',').Select(int.Parse).ToArray())
				.Where(one => mine.Contains(one[0])).OrderByDescending(one => one[1]).Select(one => one[0]).FirstOrDefault();
		}

		/// <summary>
		/// Ends the match in play with a_result: a division records the game and its win points (after its last game
		/// its round starts again); the result waits to be seen.
		/// </summary>
		JsonObject RecordLeagueGame(JsonObject a_user, int a_result, string a_score)
		{
			JsonObject play = a_user["league_play"].AsObject();
			int win_point = (int)_master.Settings("league")["win_point"][a_result.ToString()];
			JsonObject league = LeagueOf(a_user);
			if (a_result == RESULT_WIN || a_result == RESULT_PK) league["first_win"] = 1;
			string[] man_id = ((string)play["league_man_id"]).Split(':');
			string kind = man_id[0] == "0" ? "league" : "exhibition";
			CountChallenge(a_user, kind + "_play", 1);
			if (a_result == RESULT_WIN) CountChallenge(a_user, kind + "_win", 1);
			LogWinPoint(a_user, man_id[0] == "0" ? 0 : int.Parse(man_id[1]), win_point, a_result, a_score);
			var result_data = new JsonObject
			{
				["league_man_id"] = (string)play["league_man_id"],
				["result"] = a_result,
				["score"] = a_score,
				["win_point_get"] = win_point,
			};
			JsonObject division = league["division"][man_id[1] + ":" + man_id[2]]?.AsObject();
			bool championship = false;
			if (man_id[0] == "0" && division != null)
			{
				league["play_data"].AsArray().Add(new JsonObject { ["league_id"] = (int)division["league_id"], ["division_id"] = (int)division["division_id"], ["result"] = a_result, ["win_point_get"] = win_point });
				division["division_cnt"] = (int)division["division_cnt"] + 1;
				division["now_win_point"] = (int)division["now_win_point"] + win_point;
				result_data["division_data_i"] = division.DeepClone();
				championship = EndDivisionRound(league, division);
				if (championship) result_data["division_data_i"]["championship_num"] = (int)division["championship_num"];
			}
			KeepLeagueResult(a_user, result_data, championship);
			a_user.Remove("league_play");
			a_user["league_state"] = LEAGUE_STATE_RESULT;
			return result_data;
		}

		/// <summary>
		/// After a division's last game: with the promote points it is won (the next division and the league it
		/// unlocks open), then its round starts again. True when it was won.
		/// </summary>
		bool EndDivisionRound(JsonObject a_league, JsonObject a_division)
		{
			JsonObject division_m = DivisionMaster(a_division);
			if ((int)a_division["division_cnt"] < (int)division_m["max_games"]) return false;
			bool championship = (int)a_division["now_win_point"] >= (int)division_m["promote_point"];
			if (championship)
			{
				a_division["championship_num"] = (int)a_division["championship_num"] + 1;
				OpenDivision(a_league, (int)a_division["league_id"], (int)a_division["division_id"] + 1);
				OpenDivision(a_league, (int)division_m["unlock_league_id"], 1);
			}
			ResetDivision(a_league, a_division);
			return championship;
		}

		static void ResetDivision(JsonObject a_league, JsonObject a_division)
		{
			a_division["play_flg"] = 0;
			a_division["division_cnt"] = 0;
			a_division["now_win_point"] = 0;
			JsonArray play_data = a_league["play_data"].AsArray();
			foreach (JsonNode one in play_data.Where(p => (int)p["league_id"] == (int)a_division["league_id"] && (int)p["division_id"] == (int)a_division["division_id"]).ToList())
			{
				play_data.Remove(one);
			}
		}

		/// <summary>The user's league records, made with the first division of every league that nothing unlocks.</summary>
		JsonObject LeagueOf(JsonObject a_user)
		{
			if (a_user["league"] == null)
			{
				var league = new JsonObject
				{
					["division"] = new JsonObject(),
					["play_data"] = new JsonArray(),
					["team_btl"] = new JsonObject(),
					["friendmatch_regist"] = new JsonArray(),
					["friendmatch_history"] = new JsonArray(),
					["dragon"] = new JsonObject { ["max_point"] = 0, ["points"] = new JsonArray() },
					["first_win"] = 0,
				};
				var unlocked = _master.Table("league2_division_data_m").Select(d => (int)d.Value["unlock_league_id"]).ToHashSet();
				foreach (var row in _master.Table("league2_data_m").Where(l => !unlocked.Contains((int)l.Value["league_id"])))
				{
					OpenDivision(league, (int)row.Value["league_id"], 1);
				}
				a_user["league"] = league;
			}
			return a_user["league"].AsObject();
		}

		/// <summary>Opens a division of the master (once) for the user.</summary>
		void OpenDivision(JsonObject a_league, int a_league_id, int a_division_id)
		{
			string key = a_league_id + ":" + a_division_id;
			bool exists = _master.Table("league2_division_data_m").Any(d => (int)d.Value["league_id"] == a_league_id && (int)d.Value["division_id"] == a_division_id);
			if (!exists || a_league["division"][key] != null) return;
			a_league["division"][key] = new JsonObject
			{
				["league_id"] = a_league_id,
				["division_id"] = a_division_id,
				["league_type"] = 0,
				["play_flg"] = 0,
				["division_cnt"] = 0,
				["now_win_point"] = 0,
				["championship_num"] = 0,
			};
		}

		/// <summary>The leagues in their period that the user has a division of.</summary>
		IEnumerable<int> OpenLeagueIds(JsonObject a_league)
		{
			DateTime now = Server.Time;
			return _master.Table("league2_data_m").Select(l => l.Value.AsObject())
				.Where(l => Parse((string)l["start_time"]) <= now && now <= Parse((string)l["end_time"]))
				.Select(l => (int)l["league_id"])
				.Where(id => a_league["division"].AsObject().Any(d => (int)d.Value["league_id"] == id));
		}

		JsonObject DivisionMaster(JsonObject a_division)
		{
			return _master.Table("league2_division_data_m").Select(d => d.Value.AsObject())
				.First(d => (int)d["league_id"] == (int)a_division["league_id"] && (int)d["division_id"] == (int)a_division["division_id"]);
		}

		/// <summary>The division's next opponent: the owners take turns with the games played.</summary>
		JsonObject DivisionOpponent(JsonObject a_division)
		{
			JsonArray owners = _master.Settings("league")["owners"].AsArray();
			return owners[((int)a_division["division_id"] + (int)a_division["division_cnt"]) % owners.Count].AsObject();
		}

		JsonObject Owner(int a_user_id)
		{
			return _master.Settings("league")["owners"].AsArray().Select(o => o.AsObject()).FirstOrDefault(o => (int)o["user_id"] == a_user_id);
		}

		/// <summary>An owner's characters (man_id in the order of its list; the first eleven start, the rest sit on the bench).</summary>
		List<JsonObject> OwnerCharas(JsonObject a_owner)
		{
			int user_id = (int)a_owner["user_id"];
			return a_owner["chara_ids"].AsArray().Select((id, i) => UserStore.NewChara(_master, user_id, i + 1, new JsonObject
			{
				["chara_id"] = (int)id, ["pose"] = 0, ["costume"] = 0, ["captain"] = (int)id == (int)a_owner["captain_chara_id"] ? 1 : 0,
				["rental"] = (int)id == (int)a_owner["rental_chara_id"] ? 1 : 0, ["favorite"] = 0,
			})).ToList();
		}

		/// <summary>An owner as League2UserInfoData reads it, with its deck and characters when a_with_deck.</summary>
		JsonObject OwnerInfo(JsonObject a_owner, bool a_with_deck)
		{
			var info = new JsonObject
			{
				["user_id"] = (int)a_owner["user_id"],
				["owner_type"] = 0,
				["owner_name"] = (string)a_owner["owner_name"],
				["team_name"] = (string)a_owner["team_name"],
				["lv"] = (int)a_owner["lv"],
				["captain_chara_id"] = (int)a_owner["captain_chara_id"],
				["captain_pose"] = 0,
				["captain_costume"] = 0,
				["login_time"] = Server.Time.AddMinutes(-(int)a_owner["login_minutes_ago"]).ToString(TIME_FORMAT),
			};
			if (!a_with_deck) return info;
			List<JsonObject> charas = OwnerCharas(a_owner);
			info["deck_data"] = new JsonObject
			{
				["deck_id"] = 1,
				["formation_id"] = (int)a_owner["formation_id"],
				["member_list"] = Index(charas.Take(11).Select(c => (JsonNode)(int)c["man_id"])),
				["bench_list"] = Index(charas.Skip(11).Select(c => (JsonNode)(int)c["man_id"])),
			};
			info["chara_data_ary"] = Index(charas);
			return info;
		}

		/// <summary>A chara's strength in a match: its four attack stats with their training.</summary>
		static int Power(JsonObject a_chara)
		{
			return new[] { "shoot", "dribble", "pass", "technic" }.Sum(k => (int)a_chara[k] + (int)(a_chara["training_" + k] ?? 0));
		}

		/// <summary>A list as the client's "0".."n" keyed object.</summary>
		static JsonObject Index(IEnumerable<JsonNode> a_values)
		{
			var ary = new JsonObject();
			foreach (JsonNode value in a_values) ary[ary.Count.ToString()] = value;
			return ary;
		}
	}
}
