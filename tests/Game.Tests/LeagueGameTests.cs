using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
	/// <summary>The league match from the league select's submit, as a user plays it.</summary>
	public class LeagueGameTests
	{
		static readonly string[] SUBMIT = { "tap Touch to Start", "tap _ok_btn", "tap _end_btn", "tap _button_tutorial_skip", "tap _onwerRoomBh/_btnLeague",
			"tap League2DivisionOne(Clone)@2", "tap _case_can_play/btn_game_start", "tap League2RentalOne(Clone)@0", "tap btn_decide" };

		static string Play(PlayerRun a_run, params string[] a_commands)
		{
			return a_run.PlayCleanly(SUBMIT.Concat(a_commands).ToArray());
		}

		static int Minute(string a_screen)
		{
			return int.Parse(Regex.Match(a_screen, @"Scoreboard_time/time: (\d+)'").Groups[1].Value);
		}

		[Fact]
		public void ASemiAutoMatchPlaysBothHalvesPostsItsResultAndTheSameSubmitPlaysTheSameMatch()
		{
			string[] commands = { "tap btn_semiauto", "tap gameStartSubmit/btn_gamestart", "wait 300", "screen", "wait 1800", "tap _button_next", "wait 300", "screen", "wait 4000", "screen" };
			using (var run = new PlayerRun())
			using (var again = new PlayerRun())
			{
				string[] screens = Play(run, commands).Split("scene: ");
				string[] requests = run.Server.Requests.ToArray();
				var result = run.Server.ReadUser()["league_result"]["league_result_data"];
				Play(again, commands);
				var result_again = again.Server.ReadUser()["league_result"]["league_result_data"];

				Assert.StartsWith("league_game", screens[1]);
				Assert.Contains("Scoreboard/left/score: ", screens[1]);
				Assert.InRange(Minute(screens[1]), 1, 44);
				Assert.InRange(Minute(screens[2]), 46, 90);
				Assert.StartsWith("league2_result", screens[3]);
				int first_half = System.Array.IndexOf(requests, "web/league2/exe_end_first_half.php");
				int second_half = System.Array.IndexOf(requests, "web/league2/exe_start_league_continue.php");
				Assert.InRange(first_half, 0, second_half);
				Assert.InRange(System.Array.IndexOf(requests, "web/league2/exe_result_league_game.php"), second_half, requests.Length);
				string[] goals = ((string)result["score"]).Split('-');
				Assert.Contains("header/left/_goals_num: " + goals[0], screens[3]);
				Assert.Contains("header/right/_goals_num: " + goals[1], screens[3]);
				Assert.Equal(1, (int)run.Server.ReadUser()["league"]["division"]["1:1"]["division_cnt"]);
				Assert.Equal((string)result["score"], (string)result_again["score"]);
				Assert.Equal((int)result["result"], (int)result_again["result"]);
			}
		}

		[Fact]
		public void InManualModeTheBallHoldersPanelChoosesThePassAndTheShot()
		{
			using (var run = new PlayerRun())
			{
				string[] screens = Play(run, "tap btn_manual", "tap gameStartSubmit/btn_gamestart", "wait 200", "screen", "tap ActionButton_pass", "screen",
					"tap PassButton3", "wait 100", "screen", "tap ActionButton_shoot", "tap ShootSelect/ActionButton_shoot", "screen").Split("scene: ");

				Assert.Contains("left/Normal/ActionButton_pass [tap]", screens[1]);
				Assert.Contains("left/Pass/PassButton3/text_name: 橙野 なな", screens[2]);
				Assert.Contains("left/Normal/UserPlayerInfo/PlayerStatusUnit/Unit/text_name: 橙野 なな", screens[3]);
				Assert.Matches(@"_ui_item/demo_(goal|keeper_catch|keeper_punching)/text_chara_1p: 橙野 なな", screens[4]);
			}
		}

		[Fact]
		public void TheTacticAndTheSpecialSwitchChangeAndASubstituteReservedInTheFirstHalfPlaysTheSecond()
		{
			using (var run = new PlayerRun())
			{
				string[] screens = Play(run, "tap btn_semiauto", "tap gameStartSubmit/btn_gamestart", "wait 60", "tap Footer/Tactic/FrontOrSideAttack",
					"tap Footer/Tactic/SkillBtn_motionBase", "tap touchArea_left", "drag _obj_list_parent/MemberChangeUnit(Clone)@1 _bench[0]", "screen", "tap _button_close",
					"wait 1800", "tap _button_next", "wait 60", "tap touchArea_left", "screen").Split("scene: ");

				Assert.Contains("FrontOrSideAttack/text: 中央突破", screens[1]);
				Assert.Contains("SkillBtn_motionBase/text: OFF", screens[1]);
				Assert.Contains("_bench[0]/_obj_field/MemberChangeUnit(Clone)/_text_name: ⑩灰原 かえで", screens[1]);
				Assert.InRange(Minute(screens[2]), 46, 90);
				Assert.Contains("_text_left: 剩下 2回", screens[2]);
				Assert.Contains("_bench[0]/_obj_field/MemberChangeUnit(Clone)/_text_name: ⑩灰原 かえで", screens[2]);
				var play_data = JsonNode.Parse((string)run.Server.ReadUser()["league_play"]["play_data_str"]);
				Assert.Contains(play_data["chara"].AsObject(), a_chara => (int)a_chara.Value["exchange_order"] == 0 && (int)a_chara.Value["exchange_bench"] == 0);
			}
		}

		[Fact]
		public void TheFirstHalfGoesToTheHalftimeEditWhoseSubstituteKeptThroughTheShopComesOnInTheSecondHalf()
		{
			using (var run = new PlayerRun())
			{
				string[] screens = Play(run, "tap btn_semiauto", "tap gameStartSubmit/btn_gamestart", "wait 2100", "screen", "tap HarfTimeCharaUnit(Clone)@3",
					"tap bench1/_btn_change", "tap _button_shop", "tap _button_return", "tap HarfTimeCharaUnit(Clone)@3", "screen", "tap _button_next", "screen",
					"tap touchArea_left", "screen").Split("scene: ");

				Assert.StartsWith("league_game_halftime", screens[1]);
				Assert.Contains("_text_change_cnt: 3", screens[1]);
				Assert.StartsWith("league_game_halftime", screens[2]);
				Assert.Contains("bench1/_preset_name/_text_name: 青木 すず", screens[2]);
				Assert.Contains("_text_change_cnt: 2", screens[2]);
				Assert.StartsWith("league_game\n", screens[3]);
				Assert.Equal(45, Minute(screens[3]));
				Assert.Contains("text_comment: 青木 すず→赤井 ひなた", screens[3]);
				Assert.Contains("_text_left: 剩下 2回", screens[4]);
				Assert.Contains("_bench[0]/_obj_bench/MemberChangeUnit(Clone)/_text_name: 　赤井 ひなた", screens[4]);
				Assert.Contains("_bench[0]/_obj_field/MemberChangeUnit(Clone)/_text_name: ④青木 すず", screens[4]);
				var change = JsonNode.Parse((string)run.Server.ReadUser()["league_play"]["play_data_str"])["member_change"]["7"];
				Assert.Equal(0, (int)change["index"]);
			}
		}
	}
}
