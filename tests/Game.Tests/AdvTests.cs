/*
 * Plays the scenario screens from a character's menu through a PlayerRun, using text commands such
 * as tap, type and screen, then checks the printed screens and the user record that the server
 * keeps. WithScenario boots a new user cleanly and writes scenario 10000 into that record as
 * unread, so each test starts with one scenario to open. The tests split the output on "scene: "
 * and read each part after that mark as one screen dump, so a part's index follows the count of
 * screen commands before it.
 */
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace Game.Tests
{
	/// <summary>A character's scenario from its scenario tab, as a user goes.</summary>
	public class AdvTests
	{
		static readonly string[] BOOT = { "tap Touch to Start", "tap _ok_btn", "tap _end_btn", "tap _button_tutorial_skip" };
		static readonly string[] PLAY = { "tap Touch to Start", "tap _club_house/_chara_status/_chara_menu/_menu_button[3]", "tap ScenarioMainUnit(Clone)/_button_play" };

		/// <summary>A new user whose first character's costume has opened its scenario (10000, of data/adv).</summary>
		static PlayerRun WithScenario()
		{
			var run = new PlayerRun();
			run.PlayCleanly(BOOT);
			// read_flg 0 and select_state 0 mean the scenario is unread and no choice has been
			// made; after playing, the tests expect read_flg 2 and a select_state set by the
			// choice.
			run.Server.EditUser(a_user => a_user["scenario"]["10000"] = new JsonObject { ["adv_id"] = "10000", ["select_state"] = 0, ["read_flg"] = 0 });
			return run;
		}

		[Fact]
		public void AScenarioIsReadLineByLineItsChoiceLeadsToTheBranchWhoseRewardIsGivenAndItCountsAsRead()
		{
			using (var run = WithScenario())
			{
				// The count is read before playing so that the reward can be checked as an
				// increase of exactly one.
				int drinks = (int)run.Server.ReadUser()["items"]["5"];
				string output = run.PlayCleanly(PLAY.Concat(new[] { "screen", "tap _button_next", "tap _button_next", "screen", "tap _button_next", "screen",
					"tap _unit[0]/_button", "screen", "tap _button_next", "tap _button_next", "screen", "tap _confirm_reward/_button_close", "screen" }).ToArray());

				string[] screens = output.Split("scene: ");
				Assert.Contains("AdvManager/_text_name: 赤井 ひなた", screens[1]);
				Assert.Contains("AdvManager/_text_message: 老闆，現在方便嗎？", screens[1]);
				Assert.Contains("_confirm_select/_unit[0]/_text: 看射門練習", screens[2]);
				Assert.Contains("_text_message: 今天的練習，您要看哪一個？", screens[3]);
				Assert.Contains("_text_message: 請看好了！嘿！", screens[4]);
				Assert.Contains("SetReceived(Clone)/_text_name: スポーツドリンク×1", screens[5]);
				Assert.StartsWith("scenario_select", screens[6]);
				var user = run.Server.ReadUser();
				Assert.Equal(drinks + 1, (int)user["items"]["5"]);
				Assert.Equal(2, (int)user["scenario"]["10000"]["read_flg"]);
				// The first choice, unit[0], leaves select_state 1; the other test's choice,
				// unit[1], leaves 3.
				Assert.Equal(1, (int)user["scenario"]["10000"]["select_state"]);
				Assert.Equal(2, (int)user["scenario"]["10001"]["read_flg"]);
			}
		}

		[Fact]
		public void TheOtherChoiceLeadsToItsBranchWhichAsksForTheTeamNameRefusingAnEmptyOneAndARewardComesOnlyTheFirstTime()
		{
			using (var run = WithScenario())
			{
				string output = run.PlayCleanly(PLAY.Concat(new[] { "tap _button_next", "tap _button_next", "tap _unit[1]/_button", "screen", "tap _button_next",
					"tap _button_next", "type _confirm_input_name#0", "tap _confirm_input_name/_button", "screen", "type _confirm_input_name#0 ホワイト",
					"tap _confirm_input_name/_button", "screen" }).ToArray());
				// Marks branch 10001 as read before the second play, which must end on the
				// scenario list without any reward dialog.
				run.Server.EditUser(a_user => a_user["scenario"]["10001"] = new JsonObject { ["adv_id"] = "10001", ["select_state"] = 0, ["read_flg"] = 2 });
				string again = run.PlayCleanly(PLAY.Take(2).Concat(new[] { "tap ScenarioMainUnit(Clone)@0/_button_play", "tap _button_next", "tap _button_next", "tap _unit[0]/_button", "tap _button_next", "tap _button_next", "screen" }).ToArray());

				string[] screens = output.Split("scene: ");
				Assert.Contains("_text_message: 說起來，我們球隊叫什麼名字呢……", screens[1]);
				Assert.Contains("_confirm_input_name/_text_navi_message: 請輸入\\n您的名字", screens[2]);
				Assert.StartsWith("scenario_select", screens[3]);
				Assert.Equal("ホワイト", (string)run.Server.ReadUser()["team_name"]);
				// There is only one request: the empty name typed first is refused, and only the
				// second name is sent.
				Assert.Equal(1, run.Server.Requests.Count(a_path => a_path == "web/namechange/exe_name_change.php"));
				Assert.Equal(3, (int)run.Server.ReadUser()["scenario"]["10000"]["select_state"]);
				Assert.StartsWith("scenario_select", again.Split("scene: ").Last());
				Assert.DoesNotContain("_confirm_reward", again);
			}
		}
	}
}
