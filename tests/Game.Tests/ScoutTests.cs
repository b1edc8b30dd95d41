/*
 * Plays the scout screen in a player process. Play puts the boot taps in front of each test's
 * commands, and PlayCleanly fails on any game error or missing object. The first test draws one
 * and ten from the limited set and checks the counts left and the characters added. The second
 * test tries draws the user cannot afford.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
	/// <summary>The scout from the owner room, as a user goes.</summary>
	public class ScoutTests
	{
		/// <summary>
		/// Ends on the scout button, so each test's commands start on the scout screen.
		/// </summary>
		static readonly string[] BOOT = { "tap Touch to Start", "tap _ok_btn", "tap _end_btn", "tap _button_tutorial_skip", "tap _onwerRoomBh/_btnScout" };

		static string Play(PlayerRun a_run, params string[] a_commands)
		{
			return a_run.PlayCleanly(BOOT.Concat(a_commands).ToArray());
		}

		[Fact]
		public void AOneAndATenDrawJoinTheUserAndTheLimitedSetCountsDown()
		{
			using (var run = new PlayerRun())
			{
				string output = Play(run, "tap _button_next", "tap _button_single", "tap _button_buy", "screen", "tap _button_return",
					"tap _button_multi", "tap _button_buy", "tap _button_return", "screen");

				// A result scene has to appear at least once for the draws.
				Assert.Contains("scene: scout_result_0505", output);
				string scout = output.Split("scene: ").Last();
				Assert.Contains("GachaUnitLimited(Clone)/_num_left_single: 2", scout);
				Assert.Contains("GachaUnitLimited(Clone)/_num_left_multi: 0", scout);
				Assert.DoesNotContain("_button_multi [tap]", scout);
				// 12 starting characters, plus 1 from the single draw and 10 from the ten draw,
				// make 23 entries.
				Assert.Equal(12 + 1 + 10, run.Server.ReadUser()["chara"].AsObject().Count);
				Assert.Equal(1, (int)run.Server.ReadUser()["items"]["2"]);
			}
		}

		[Fact]
		public void ADrawTheUserCannotPayForIsRefusedAndOffersTheShop()
		{
			using (var run = new PlayerRun())
			{
				// Without _button_next the default set is shown, and its draws cost more than the
				// 45 hearts held.
				string output = Play(run, "tap _button_single", "tap _button_buy", "tap _button_return", "tap _button_multi", "screen", "tap _button_shop", "screen");

				Assert.Contains("_confirm_gacha/_text_before: 45", output);
				Assert.Contains("_confirm_gacha/_obj_impossible/_text_error: ハート不足", output);
				Assert.DoesNotContain("_obj_possible/_button_buy [tap]", output);
				// Takes the last "scene:" line, so the check is that the shop was the last scene
				// reached.
				Assert.EndsWith("scene: shop", output.Split("\n").Last(l => l.StartsWith("scene:")));
				Assert.Equal(45, (int)run.Server.ReadUser()["heart"]);
			}
		}
	}
}
