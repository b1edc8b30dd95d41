/*
 * Checks the opening tutorial and one scene overlay tutorial by tapping through them and reading
 * printed screens. The first test boots without the skip and plays the tutorial match by hand. It
 * steps through the result screens, reads opening_step from the server, then starts again to reach
 * the chara tutorial. The second test boots with the skip and opens the challenge scene twice to
 * see that its overlay ends and stays ended.
 */
using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
	/// <summary>The scenes' overlay tutorials, as a user goes.</summary>
	public class TutorialTests
	{
		/// <summary>
		/// Unlike TeamTests' BOOT, this stops in the owner room.
		/// </summary>
		static readonly string[] BOOT = { "tap Touch to Start", "tap _ok_btn", "tap _end_btn", "tap _button_tutorial_skip" };
		const string NAVI = "TutorialNormalPlane(Clone)/tutorial_nav(Clone)/tutorial_nav_left(Clone)/_msg: ";

		[Fact]
		public void WithoutTheSkipTheOpeningTutorialPlaysItsMatchByHandShowsItsResultStepsAndGoesOnToTheCharaTutorial()
		{
			using (var run = new PlayerRun())
			{
				var commands = new List<string> { "tap Touch to Start", "tap _ok_btn", "tap _end_btn", "tap _btnGotoNext", "wait 100", "screen" };
				// Each round taps every action button the match may prompt for. Repeating it 200
				// times keeps a fitting tap coming whatever the match asks.
				for (int i = 0; i < 200; i++)
				{
					commands.AddRange(new[] { "tap left/Normal/ActionButton_shoot", "tap left/ShootSelect/ActionButton_shoot", "tap left/Offense/ActionButton_dribble",
						"tap left/Keeper/ActionButton_catch", "tap left/Deffense3/ActionButton_dribble", "tap left/Pass/PassButton1" });
				}
				commands.Add("screen");
				// Twelve rounds of these taps step through the result screens until the treatment
				// scene.
				for (int i = 0; i < 12; i++)
				{
					commands.AddRange(new[] { "tap SDChara/Mask", "tap btn_next" });
				}
				commands.Add("screen");
				string[] screens = run.Play(commands.ToArray()).Split("scene: ");
				// The step is read before the next run so it reflects only the tutorial match.
				int step = (int)run.Server.ReadUser()["opening_step"];
				string again = run.PlayCleanly("tap Touch to Start", "tap _btnGotoNext", "screen");

				Assert.StartsWith("league_game", screens[1]);
				Assert.Contains("left/Normal/ActionButton_shoot [tap]", screens[1]);
				// The tutorial match is started through its own server endpoint.
				Assert.Contains("web/league2/exe_start_league_tutorial.php", run.Server.Requests);
				Assert.StartsWith("league2_result", screens[2]);
				Assert.Contains("fukidashi_tutorial/text_tsugumi1: 比賽已結束", screens[2]);
				Assert.StartsWith("treatment", screens[3]);
				Assert.Equal(1, step);
				Assert.StartsWith("tutorial_chara", again.Split("scene: ")[1]);
			}
		}

		[Fact]
		public void ASceneOverlayShowsItsStepsOneTapEachAndOnceItEndedNotAgain()
		{
			using (var run = new PlayerRun())
			{
				run.PlayCleanly(BOOT);
				// Screens: 1 is the first overlay step, 2 is after one tap, 3 is after a wait, and
				// 4 is after reopening the challenge scene.
				string output = run.PlayCleanly("tap Touch to Start", "tap _onwerRoomBh/_btnChallenge", "screen", "tap TutorialNormalPlane(Clone)", "screen", "wait 30", "screen",
					"tap _footer_bar/_button_return", "tap _onwerRoomBh/_btnChallenge", "screen");

				string[] screens = output.Split("scene: ");
				Assert.Contains(NAVI + "チャレンジを達成する\\nと報酬がもらえます。", screens[1]);
				Assert.Contains(NAVI + "毎日5時にリセットさ\\nれます。", screens[2]);
				// After its second step the overlay closes, and screen 4 shows it does not return.
				Assert.DoesNotContain("TutorialMain", screens[3]);
				Assert.StartsWith("challenge", screens[4]);
				Assert.DoesNotContain("TutorialMain", screens[4]);
			}
		}
	}
}
