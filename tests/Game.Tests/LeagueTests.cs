using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace Game.Tests
{
	/// <summary>The league select and the exhibitions from the owner room, as a user goes.</summary>
	public class LeagueTests
	{
		static readonly string[] BOOT = { "tap Touch to Start", "tap _ok_btn", "tap _end_btn", "tap _button_tutorial_skip" };
		const string DIVISION = "League2DivisionOne(Clone)@";

		static string Boot(PlayerRun a_run, params string[] a_commands)
		{
			return a_run.PlayCleanly(BOOT.Concat(a_commands).ToArray());
		}

		/// <summary>The user's division league:division with its state, and its games' results.</summary>
		static void SetDivision(JsonObject a_user, string a_key, int a_play_flg, int a_cnt, int a_point, int a_championship, params int[] a_results)
		{
			string[] id = a_key.Split(':');
			a_user["league"]["division"][a_key] = new JsonObject { ["league_id"] = int.Parse(id[0]), ["division_id"] = int.Parse(id[1]), ["league_type"] = 0,
				["play_flg"] = a_play_flg, ["division_cnt"] = a_cnt, ["now_win_point"] = a_point, ["championship_num"] = a_championship };
			foreach (int result in a_results)
			{
				a_user["league"]["play_data"].AsArray().Add(new JsonObject { ["league_id"] = int.Parse(id[0]), ["division_id"] = int.Parse(id[1]), ["result"] = result, ["win_point_get"] = result == 1 ? 3 : result == 3 ? 2 : 0 });
			}
		}

		[Fact]
		public void ADivisionShowsItsCostAndRewardsShortStaminaOpensTheStaminaDialogAndAnotherDivisionIsChallengedAfterAReset()
		{
			using (var run = new PlayerRun())
			{
				string first = Boot(run, "tap _onwerRoomBh/_btnLeague", "screen", "tap " + DIVISION + "2", "screen");
				run.Server.EditUser(a_user =>
				{
					a_user["act"] = 2;
					SetDivision(a_user, "1:1", 1, 0, 0, 1);
					SetDivision(a_user, "1:2", 0, 0, 0, 0);
				});
				string other = run.PlayCleanly("tap Touch to Start", "tap _onwerRoomBh/_btnLeague", "screen", "tap " + DIVISION + "2", "tap _case_lack_actionP/btn_game_start", "screen",
					"tap _confirm/_button_close", "tap Footer/Footer/ButtonReturn", "tap " + DIVISION + "1", "screen", "tap Challenge Can/ButtonChallenge", "screen");
				string deepest = run.PlayCleanly("tap Touch to Start", "tap _onwerRoomBh/_btnLeague", "screen");

				Assert.Contains(DIVISION + "2/state/_case_playing/_dytext_point: 0/9", first);
				Assert.Contains("_case_can_play/btn_game_start/_dytext_need_actionP: 行動力 6", first);
				Assert.Contains("reward_icon 1/reward_ratio/_dytext_ratio: ×100", first);
				string[] screens = other.Split("scene: ");
				Assert.Contains(DIVISION + "2/state/_case_playing", screens[1]);
				Assert.Contains("Yaruki/_obj_confirm", screens[2]);
				Assert.Contains("Challenge Dialog/Window/Dialog/Dialog0/Dialog Content/Texts/_dytext_challenge2: ルーキーリーグディビジョン2", screens[3]);
				Assert.Contains("web/league2/exe_reset_league.php", run.Server.Requests);
				Assert.Contains("reward_icon 1/reward_ratio/_dytext_ratio: ×200", screens[4]);
				Assert.DoesNotContain("League2Select/SymbolList", screens[4]);
				Assert.Contains(DIVISION + "1/state/_case_playing", deepest);
			}
		}

		[Fact]
		public void TheRentalTheModeAndTheCaptainAreChosenAndTheMatchIsSubmittedWithTheDeck()
		{
			using (var run = new PlayerRun())
			{
				string output = Boot(run, "tap _onwerRoomBh/_btnLeague", "tap " + DIVISION + "2", "tap _case_can_play/btn_game_start", "screen", "tap League2RentalOne(Clone)@0",
					"tap btn_decide", "tap btn_semiauto", "tap players/ssp_view/player_one3", "screen", "tap gameStartSubmit/btn_gamestart", "wait 60", "screen");

				Assert.Contains("League2RentalOne(Clone)@0/_dytext_owner_name: 赤坂", output);
				Assert.Contains("gameStartSubmit/_dytext_owner_name: 青山", output);
				Assert.Contains("scene: league_game", output);
				var user = run.Server.ReadUser();
				var play = user["league_play"];
				var deck = user["deck"]["1"];
				Assert.Equal(14, (int)user["act"]);
				Assert.Equal(1, (int)play["play_mode"]);
				Assert.Equal(9001, (int)play["rental_user_id"]);
				Assert.Equal(deck["member_list"].AsObject().Concat(deck["bench_list"].AsObject()).Select(m => (int)m.Value), play["my_man_ids"].AsObject().Select(m => (int)m.Value));
				Assert.Equal(5, (int)play["rental_man_id"]);
				Assert.Equal(1, (int)user["league"]["division"]["1:1"]["play_flg"]);
			}
		}

		[Fact]
		public void ASecondGameIsSkippedWithATicketAfterTheDivisionsPointsAreSummedAndItsResultLeadsBackWithTheNewPoints()
		{
			using (var run = new PlayerRun())
			{
				Boot(run, "tap _onwerRoomBh/_btnLeague");
				run.Server.EditUser(a_user => SetDivision(a_user, "1:1", 1, 2, 5, 0, 1, 3));
				string output = run.PlayCleanly("tap Touch to Start", "tap _onwerRoomBh/_btnLeague", "tap " + DIVISION + "2", "screen", "tap _case_can_skip/btn_gameskip",
					"tap DialogGameSkip/btn_ok", "wait 30", "screen", "tap TouchScreen", "screen", "tap btn_next", "screen");

				Assert.Contains("ssp_view/league_point/_dytext_get_fan: 5點", output);
				Assert.Contains("LeagueDivisionStageOne 2/score/_case_win/_dytext_challenge1: +2", output);
				Assert.Contains("scene: league2_result", output);
				var user = run.Server.ReadUser();
				Assert.Equal(2, (int)user["items"]["6"]);
				Assert.Equal(3, (int)user["league"]["division"]["1:1"]["division_cnt"]);
				Assert.Equal(3, user["league"]["play_data"].AsArray().Count);
				Assert.Equal(-1, (int)user["league_state"]);
				int points = (int)user["league"]["division"]["1:1"]["now_win_point"];
				string[] screens = output.Split("scene: ");
				Assert.Contains("SkipGameResult/_dytext_score: " + user["league_result"]["league_result_data"]["score"].ToString().Replace("-", " - "), screens[3]);
				Assert.Contains(DIVISION + "2/state/_case_playing/_dytext_point: " + points + "/9", screens[4]);
			}
		}

		[Fact]
		public void TheExhibitionsOpenTheDragonLeagueAFriendMatchRegistrationAndTheTeamBattle()
		{
			using (var run = new PlayerRun())
			{
				string output = Boot(run, "tap _onwerRoomBh/_btnExhibition", "screen", "tap LeagueExhibitionSymbolOne(Clone)@2/btn_select", "screen", "tap _case_can_play/btn_game_start",
					"screen", "tap Footer/Footer/ButtonReturn", "tap LeagueExhibitionSymbolOne(Clone)@1/btn_select", "tap btn_regist", "type FriendlyMatch_ID#0 9003",
					"tap FriendlyMatch_ID/btn_regist", "screen", "tap Footer/Footer/ButtonReturn", "tap Footer/Footer/ButtonReturn", "tap LeagueExhibitionSymbolOne(Clone)@3/btn_select",
					"screen", "tap Footer/Footer/ButtonReturn", "tap btn_normal_league", "screen");

				string[] screens = output.Split("scene: ");
				Assert.Contains("LeagueExhibitionSymbolOne(Clone)@2/_dytext_exhibition_id: 5002", screens[1]);
				Assert.Contains("DragonLeague/5past/past_total/_dytext_point: 0", screens[2]);
				Assert.Contains("League2TeamEdit/btn_decide [tap]", screens[3]);
				Assert.Contains("FriendlyMatchOne_ID_Deray(Clone)/_dytext_owner_name: 緑川", screens[4]);
				Assert.Contains("team_competition_entry/btn_team1/_dytext_team_name: 紅隊", screens[5]);
				Assert.Contains("League2Select/SymbolList", screens[6]);
				Assert.Contains("web/league2/exe_matching_exhibition_game.php", run.Server.Requests);
				Assert.Equal(9003, (int)run.Server.ReadUser()["league"]["friendmatch_regist"][0]);
			}
		}

		[Fact]
		public void ASecondFriendMatchIdIsRegisteredAfterTheFirst()
		{
			using (var run = new PlayerRun())
			{
				string output = Boot(run, "tap _onwerRoomBh/_btnExhibition", "tap LeagueExhibitionSymbolOne(Clone)@1/btn_select", "tap btn_regist", "type FriendlyMatch_ID#0 9003",
					"tap FriendlyMatch_ID/btn_regist", "type FriendlyMatch_ID#0 9002", "tap FriendlyMatch_ID/btn_regist", "screen", "tap Footer/Footer/ButtonReturn", "tap Footer/Footer/ButtonReturn", "tap Footer/_button_return");

				Assert.Contains("FriendlyMatchOne_ID_Deray(Clone)@1/_dytext_user_id: ID:9002", output);
				Assert.Contains("FriendlyMatch_ID#0 [textfield]: \n", output);
				Assert.Equal(new[] { 9003, 9002 }, run.Server.ReadUser()["league"]["friendmatch_regist"].AsArray().Select(n => (int)n));
			}
		}
	}
}
