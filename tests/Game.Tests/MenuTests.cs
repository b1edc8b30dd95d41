/*
 * Covers the owner room's menus: buying back stamina with hearts, sound settings that persist,
 * light mode at the title, notices, the other menu's links and review prompt, and the game record.
 * Most tests run the player as a separate process through PlayerRun. The last two create
 * Player.Player in this process, so they can hook Unity's log callback or call StdRecord directly
 * and read its results.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Data;
using GameLib;
using Xunit;

namespace Game.Tests
{
	/// <summary>The owner room's stamina and the game record, as a user goes.</summary>
	public class MenuTests
	{
		/// <summary>
		/// Taps that take a new user from the title, through the first prompts and past the
		/// tutorial, into the owner room.
		/// </summary>
		static readonly string[] BOOT = { "tap Touch to Start", "tap _ok_btn", "tap _end_btn", "tap _button_tutorial_skip" };
		const string STAMINA = "_yarukiInfo/";

		[Fact]
		public void SpentStaminaIsBoughtBackWithTheHeartsThereAreAndRefusedWithoutHearts()
		{
			using (var run = new PlayerRun())
			{
				run.PlayCleanly(BOOT);
				run.Server.EditUser(a_user =>
				{
					// Stamina below full with a recovery time ahead keeps the recovery offer open.
					// The half option is expected to take act from 10 to 16 and hearts from 6 to
					// 0.
					a_user["act"] = 10;
					a_user["act_time"] = DateTime.Now.AddSeconds(200).ToString("yyyy-MM-dd HH:mm:ss");
					a_user["heart"] = 6;
				});
				// The "wait 30" gives the purchase time to finish before the second dump is
				// printed.
				string output = run.PlayCleanly("tap Touch to Start", "tap _yarukiInfo/_button", "screen", "tap _button_half", "wait 30", "screen", "tap _yarukiInfo/_button", "screen");

				string[] screens = output.Split("scene: ");
				Assert.Contains(STAMINA + "_obj_confirm/actionP/_dytext_actionP_after: 16", screens[1]);
				Assert.Contains(STAMINA + "_obj_confirm/heart_confirm/_dytext_heart_after: 0", screens[1]);
				Assert.Contains(STAMINA + "_text_now: 16", screens[2]);
				// With no hearts left, the third dump offers neither the half nor the OK button.
				Assert.DoesNotContain("_button_half [tap]", screens[3]);
				Assert.DoesNotContain("_button_ok [tap]", screens[3]);
				var user = run.Server.ReadUser();
				Assert.Equal(16, (int)user["act"]);
				Assert.Equal(0, (int)user["heart"]);
			}
		}

		[Fact]
		public void TheBgmVolumeAndTheMutedSeStayAfterLeavingAndARestart()
		{
			using (var run = new PlayerRun())
			{
				run.PlayCleanly(BOOT);
				// Dragging the BGM control by -40 is expected to move its level from 10 to 8.
				// Tapping sound_on mutes SE, so its level reads 0 and the off button appears.
				string output = run.PlayCleanly("tap Touch to Start", "tap MenuList/setting", "screen", "drag Bgm/control -40", "tap Se/sound_on", "tap _button_return",
					"tap MenuList/setting", "screen");
				// A fresh process shows the settings were kept on disk and not only in memory.
				string restarted = run.PlayCleanly("tap Touch to Start", "tap MenuList/setting", "screen");

				string[] screens = output.Split("scene: ");
				Assert.Contains("Bgm/control/_volume_level_text: 10", screens[1]);
				foreach (string screen in new[] { screens[2], restarted })
				{
					Assert.Contains("Bgm/control/_volume_level_text: 8", screen);
					Assert.Contains("Se/control/_volume_level_text: 0", screen);
					Assert.Contains("Se/sound_off [tap]", screen);
					Assert.Contains("Voice/control/_volume_level_text: 10", screen);
				}
			}
		}

		[Fact]
		public void TheLightModeChosenAtTheTitleIsKeptAndForcesTheDownloadAgain()
		{
			using (var run = new PlayerRun())
			{
				run.PlayCleanly(BOOT);
				// The download list number is stored under persistent. Switching the light mode
				// has to change it, which sends the title back to downloading.
				string list_no = File.ReadAllText(Path.Combine(run.Data, "persistent", "fileListNo"));
				string output = run.PlayCleanly("tap btn_keiryou", "tap _drowBtnOn", "tap _btnOk", "tap _confirmChanged/_btnOk", "screen");

				Assert.StartsWith("downloading", output.Split("scene: ").Last());
				Assert.NotEqual(list_no, File.ReadAllText(Path.Combine(run.Data, "persistent", "fileListNo")));
				Assert.Contains("\"league_light_draw_mode\":true", File.ReadAllText(Path.Combine(run.Data, "persistent", "user_data.dat")));
			}
		}

		[Fact]
		public void TheNoticesShowNewestFirstWithTheirLinesAndABannerOrLineThatNamesASceneOpensIt()
		{
			using (var run = new PlayerRun())
			{
				run.PlayCleanly(BOOT);
				string output = run.PlayCleanly("tap Touch to Start", "tap MenuList/information", "screen", "tap _list[1]", "screen", "tap _button_return",
					"tap _button_list", "tap dialoglistinfobutton(Clone)@0", "screen", "tap _go_list_btn", "tap dialoglistinfobutton(Clone)@1", "tap dialogdetailtext(Clone)/_detail_banner_s", "screen");
				string banner = run.PlayCleanly("tap Touch to Start", "tap MenuList/information", "tap infobanner(Clone)@0", "screen");

				string[] screens = output.Split("scene: ");
				// "." does not match a newline, so each "\n.*\n.*" lets exactly one printed line
				// sit between two category names, fixing their order as well as their presence.
				Assert.Matches("_list\\[0\\]/_category_name: メンテナンスのお知らせ\n.*\n.*_list\\[1\\]/_category_name: スカウト開催中\n.*\n.*_list\\[2\\]/_category_name: ようこそ！", screens[1]);
				Assert.DoesNotContain("終了したお知らせ", screens[1]);
				Assert.Contains("dialogdetailtext(Clone)/_detail_text: 新しい選手をスカウトしよう！", screens[2]);
				Assert.Contains("dialogdetailtext(Clone)/_detail_text_no_button: サッカー部へようこそ！", screens[3]);
				// The second notice's detail has a banner, and tapping it has to switch to the
				// scout scene, as the owner-room banner does below.
				Assert.StartsWith("scout", screens[4]);
				Assert.StartsWith("scout", banner.Split("scene: ")[1]);
			}
		}

		[Fact]
		public void TheOtherMenuOpensTheContactPageTheTermsAndTheReviewWhichIsAskedNoMore()
		{
			// Each in-process player gets its own new data directory under the temp folder.
			string data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
			var logs = new System.Collections.Generic.List<string>();
			// Messages are added under a lock so the list is not written concurrently if logs come
			// from more than one thread.
			UnityEngine.Application.LogCallback capture = (a_text, a_stack, a_type) => { lock (logs) logs.Add(a_text); };
			UnityEngine.Application.logMessageReceived += capture;
			try
			{
				using (var player = new Player.Player(data, true))
				{
					foreach (string command in BOOT) player.Run(command);
					// string.Concat enumerates the Select in order, so each command runs once in
					// sequence and its output is joined.
					string output = string.Concat(new[] { "tap MenuList/menu", "tap _contact", "tap btn_terms", "tap _approval_off", "tap _approval_off2", "screen", "tap _close_btn",
						"tap btn_review", "tap _button_top_to_review", "tap _button_review_to_review", "wait 30", "screen" }.Select(player.Run));

					Assert.DoesNotContain("error in the game", output);
					Assert.Contains("DialogTerms/_confirm/_ok_btn [tap]", output.Split("scene: ")[1]);
					Assert.DoesNotContain("DialogHinaReview", output.Split("scene: ")[2]);
					// Only the host prefix and the path are checked, so the server's port does not
					// matter.
					Assert.Contains(logs, a_log => a_log.StartsWith("OpenURL: https://127.0.0.1:") && a_log.Contains("/web/contact/contact_input.php?c_type=0&id=1"));
					Assert.Contains("WebViewObject.LoadURL (not opened): http://terms.example/m/Terms", logs);
					// After the review is done, go_review is 1 on the server and the second dump
					// no longer shows the review dialog.
					Assert.Equal(1, (int)player.Server.ReadUser()["go_review"]);
				}
			}
			finally
			{
				// Removed in finally so later tests in this process do not add to this list.
				UnityEngine.Application.logMessageReceived -= capture;
			}
		}

		[Fact]
		public void TheGameRecordCountsTheMatchesByKindAndDayWithTheItemsAndSkillsHeld()
		{
			string data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
			using (var player = new Player.Player(data, true))
			{
				foreach (string command in BOOT) player.Run(command);
				// Two league matches (exhibition 0) on one day: a 2-1 win worth 3 points and a 0-3
				// loss. The next day has one exhibition match with result 3, counted as a draw.
				player.Server.EditUser(a_user => a_user["win_point_log"] = new JsonArray(
					new JsonObject { ["time"] = "2026-12-09 10:00:00", ["exhibition_id"] = 0, ["win_point"] = 3, ["result"] = 1, ["score"] = "2-1" },
					new JsonObject { ["time"] = "2026-12-09 11:00:00", ["exhibition_id"] = 0, ["win_point"] = 0, ["result"] = 2, ["score"] = "0-3" },
					new JsonObject { ["time"] = "2026-12-10 10:00:00", ["exhibition_id"] = 5001, ["win_point"] = 1, ["result"] = 3, ["score"] = "1-1" }));
				bool loaded = false;
				// The record loads asynchronously. Frames are pumped by hand, up to 300, until the
				// callback sets loaded.
				StdRecord.LoadRecordData(GameMgr.GetInstance().GetSystemMonobehaviour(), new HttpLoader(), () => loaded = true);
				for (int i = 0; i < 300 && !loaded; i++) UnityEngine.Engine.RunFrame();

				Assert.True(loaded);
				// Kind 0 on the first day: 2 games, 1 win, 1 loss, 3 + 0 = 3 points and 1 + 3 = 4
				// goals conceded. Kind 1 on the next day holds the single draw.
				var league = StdRecord.GetRecordData(UserData.GetUserId(), 0, 20261209);
				Assert.Equal(2, league._game);
				Assert.Equal(1, league._win);
				Assert.Equal(1, league._lose);
				Assert.Equal(3, league._point);
				Assert.Equal(4, league._lost);
				Assert.Equal(1, StdRecord.GetRecordData(UserData.GetUserId(), 1, 20261210)._draw);
				Assert.Contains(StdRecord.GetItemRecordData(), a_item => a_item._item_name == "スカウトボール");
			}
		}
	}
}
