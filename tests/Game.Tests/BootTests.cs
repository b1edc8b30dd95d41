/*
 * Plays the title, start and owner room screens as a user would, through a PlayerRun or a Player
 * with its own data folder. It checks the printed screens, the request paths the server saw and
 * the user record the server keeps. The second test opens two Players on one temporary folder, so
 * the second starts from what the first left behind.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The start: title, downloading, caution and the owner room, as a user goes through them.</summary>
	public class BootTests
	{
		/// <summary>
		/// The first four taps bring a new user into the game; the second test replays only those,
		/// and the two screen commands dump the screen before and after the owner info is opened.
		/// </summary>
		static readonly string[] FIRST_START = { "tap Touch to Start", "tap _ok_btn", "tap _end_btn", "tap _button_tutorial_skip", "screen", "tap _onwerInfoBtn", "screen" };

		[Fact]
		public void ANewUserGoesFromTheTitleToTheOwnerRoom()
		{
			using (var run = new PlayerRun())
			{
				string output = run.Play(FIRST_START);

				Assert.Contains("scene: ownerroom", output);
				Assert.Contains("_ownerNameText: オーナー", output);
				Assert.Contains("_ownerLvText: 1", output);
				Assert.Contains("_yarukiInfo/_text_now: 20", output);
				Assert.Contains("_gold_text: 10000", output);
				Assert.DoesNotContain("error in the game", output);
				Assert.Contains("web/user/create_user.php", run.Server.Requests);
				Assert.Equal(3, (int)run.Server.ReadUser()["opening_step"]);
			}
		}

		[Fact]
		public void TheOwnerRoomCountsTheFriendRequestsAndTheScenariosNotReadAndShowsTheVipLevel()
		{
			string data = Path.Combine(Path.GetTempPath(), "game-tests", System.Guid.NewGuid().ToString("N"));
			// The first Player is disposed before the second opens the same folder, so the second
			// starts with the saved user and the edited scenario.
			using (var player = new Player.Player(data, true))
			{
				foreach (string command in FIRST_START.Take(4)) player.Run(command);
				player.Server.EditUser(a_user => a_user["scenario"]["10000"] = new JsonObject { ["adv_id"] = "10000", ["select_state"] = 0, ["read_flg"] = 0 });
			}
			using (var player = new Player.Player(data, true))
			{
				string output = player.Run("tap Touch to Start") + player.Run("screen");

				Assert.Contains("_friendNoticeIcon/_num_text: 2", output);
				Assert.Contains("_scenarioNoticeIcon/_num_text: 1", output);
				Assert.NotNull(GameObject.Find("_ownerVipLv/1"));
			}
		}

		[Fact]
		public void TheSecondStartLogsTheSameUserIn()
		{
			using (var run = new PlayerRun())
			{
				run.Play(FIRST_START);
				int user_id = (int)run.Server.ReadUser()["user_id"];

				string output = run.Play("tap Touch to Start", "screen");

				Assert.Contains("scene: ownerroom", output);
				Assert.Contains("_ownerNameText: オーナー", output);
				// Assert.Single with a value checks that the path occurs exactly once, so the
				// second start must log in rather than create a new user.
				Assert.Single(run.Server.Requests, "web/user/create_user.php");
				Assert.Contains("web/user/get_user_data.php", run.Server.Requests);
				Assert.Equal(user_id, (int)run.Server.ReadUser()["user_id"]);
			}
		}

		[Fact]
		public void TheCautionCancelsAnInterruptedMatchAndOpensTheOwnerRoom()
		{
			using (var run = new PlayerRun())
			{
				run.Play(FIRST_START);
				// league_state 1 makes the next start show the game stop dialog; the test then
				// expects cancelling the match to set it to -1.
				run.Server.EditUser(a_user => a_user["league_state"] = 1);

				string output = run.Play("tap Touch to Start", "screen", "tap dialog_game_stop/Window/Dialog/Dialog0/Dialog/btn_Resumption",
					"tap check_box", "tap dialog_game_stop_confirm/Dialog/btn_Resumption", "screen");

				Assert.Contains("dialog_game_stop/Window/Dialog/Dialog0/Dialog/btn_not_Resumption [tap]", output);
				Assert.EndsWith("scene: ownerroom", output.Split("\n").Last(l => l.StartsWith("scene:")));
				Assert.Contains("web/league2/exe_cancel_league.php", run.Server.Requests);
				Assert.Equal(-1, (int)run.Server.ReadUser()["league_state"]);
			}
		}
	}
}
