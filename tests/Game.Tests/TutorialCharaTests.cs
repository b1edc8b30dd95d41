/*
 * Plays a user through the chara tutorial and checks each printed screen. The first boot omits the
 * tutorial skip, and setting opening_step to 1 on the server makes the next start enter the chara
 * tutorial. Six screens follow: tutorial start, training result, present result, the help dialog,
 * the scenario, then the login bonus. The test ends by checking that the step was saved and that a
 * later start goes to the owner room.
 */
using Xunit;

namespace Game.Tests
{
	/// <summary>The opening tutorial's chara tutorial, as a user goes.</summary>
	public class TutorialCharaTests
	{
		/// <summary>
		/// This is the navigation message inside the TutorialMain overlay. Screen 1 instead checks
		/// the message on the tutorial plane itself.
		/// </summary>
		const string NAVI = "TutorialMain(Clone)/TutorialFocus(Clone)/tutorial_nav(Clone)/tutorial_nav_left(Clone)/_msg: ";

		[Fact]
		public void AfterTheTutorialMatchTheCharaTutorialWalksTrainingPresentAndCostumeToTheLoginBonusOnce()
		{
			using (var run = new PlayerRun())
			{
				run.PlayCleanly("tap Touch to Start", "tap _ok_btn", "tap _end_btn");
				run.Server.EditUser(a_user => a_user["opening_step"] = 1);
				string output = run.PlayCleanly("tap Touch to Start", "tap _btnGotoNext", "screen", "tap TutorialNormalPlane(Clone)", "tap _1_button",
					"tap _button_training_off", "tap _2_button_training", "tap _button_normal", "screen",
					"tap DialogCharaTrainingResult(Clone)/_button_close", "tap _3_present_item/_button_present", "tap _button_present_single", "screen",
					"tap DialogCharaResult(Clone)/_button_close", "tap _button_change", "screen",
					"tap _4_confirm_help/_button_close", "screen", "tap AdvManager/_button_next", "tap AdvManager/_button_next", "screen");

				string[] screens = output.Split("scene: ");
				Assert.StartsWith("tutorial_chara", screens[1]);
				Assert.Contains("TutorialNormalPlane(Clone)/tutorial_nav(Clone)/tutorial_nav_left(Clone)/_msg: ここでは選手の育て方\\nを説明します。", screens[1]);
				Assert.Contains("_1_chara_info/_name_text: 白鳥 まい", screens[1]);
				// Training takes this parameter from 44 to 50: 44 + 6 = 50, as screen 2 checks.
				Assert.Contains("_1_chara_info/_param_text[0]: 44", screens[1]);
				Assert.Contains("DialogCharaTrainingResult(Clone)/_text_param_after[0]: 50", screens[2]);
				Assert.Contains("DialogCharaTrainingResult(Clone)/_text_param_up[0]: +6", screens[2]);
				Assert.Contains(NAVI + "特訓で能力が上がりま\\nした！", screens[2]);
				Assert.Contains("DialogCharaResult(Clone)/_text_favor_up: 10", screens[3]);
				Assert.Contains(NAVI + "好感度が上がりました\\n！", screens[3]);
				// By screen 4 the TutorialMain overlay is gone, while the help dialog's close
				// button is still tappable.
				Assert.Contains("_4_confirm_help/_button_close [tap]", screens[4]);
				Assert.DoesNotContain("TutorialMain", screens[4]);
				Assert.StartsWith("adv_scenario", screens[5]);
				Assert.Contains("AdvManager/_text_message: オーナー、特訓に付き合ってくれてありがとう！", screens[5]);
				Assert.StartsWith("login_bonus", screens[6]);
				// The tutorial's end raises the server's opening_step from 1 to 2.
				Assert.Equal(2, (int)run.Server.ReadUser()["opening_step"]);

				// A new start now skips the tutorial and lands in the owner room, so it plays only
				// once.
				Assert.StartsWith("ownerroom", run.PlayCleanly("tap Touch to Start", "screen").Split("scene: ")[1]);
			}
		}
	}
}
