using Xunit;

namespace Game.Tests
{
	/// <summary>The scenes' overlay tutorials, as a user goes.</summary>
	public class TutorialTests
	{
		static readonly string[] BOOT = { "tap Touch to Start", "tap _ok_btn", "tap _end_btn", "tap _button_tutorial_skip" };
		const string NAVI = "TutorialNormalPlane(Clone)/tutorial_nav(Clone)/tutorial_nav_left(Clone)/_msg: ";

		[Fact]
		public void J32_WithoutTheSkipTheCautionScreenGoesOnToTheOpeningTutorialsFirstScene()
		{
			using (var run = new PlayerRun())
			{
				string output = run.PlayCleanly("tap Touch to Start", "tap _ok_btn", "tap _end_btn", "tap _btnGotoNext", "screen");

				Assert.StartsWith("league2_select", output.Split("scene: ")[1]);
				Assert.Equal(0, (int)run.Server.ReadUser()["opening_step"]);
			}
		}

		[Fact]
		public void J32_ASceneOverlayShowsItsStepsOneTapEachAndOnceItEndedNotAgain()
		{
			using (var run = new PlayerRun())
			{
				run.PlayCleanly(BOOT);
				string output = run.PlayCleanly("tap Touch to Start", "tap _onwerRoomBh/_btnChallenge", "screen", "tap TutorialNormalPlane(Clone)", "screen", "wait 30", "screen",
					"tap _footer_bar/_button_return", "tap _onwerRoomBh/_btnChallenge", "screen");

				string[] screens = output.Split("scene: ");
				Assert.Contains(NAVI + "チャレンジを達成する\\nと報酬がもらえます。", screens[1]);
				Assert.Contains(NAVI + "毎日5時にリセットさ\\nれます。", screens[2]);
				Assert.DoesNotContain("TutorialMain", screens[3]);
				Assert.StartsWith("challenge", screens[4]);
				Assert.DoesNotContain("TutorialMain", screens[4]);
			}
		}
	}
}
