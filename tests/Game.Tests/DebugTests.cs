/*
 * Drives the debug menu and the crash report through PlayerRun. It checks the printed screens, the
 * server's user record, and files left under run.Data. Debug controls are tapped by name, and
 * "type" commands fill inputs before their buttons are tapped. The report test breaks a cached
 * master table on disk and checks the one report the server stored.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace Game.Tests
{
	/// <summary>The debug menu and the crash report, as a user goes.</summary>
	public class DebugTests
	{
		static readonly string[] BOOT = { "tap Touch to Start", "tap _ok_btn", "tap _end_btn", "tap _button_tutorial_skip" };
		/// <summary>
		/// Prefix of the league page's rows.
		/// </summary>
		const string LEAGUE = "DebugCommandManager/page_league/DebugLeague#";

		[Fact]
		public void TheDebugMenuSetsTheOwnerLevelUnlocksALeagueMovesTheDivisionReachedAndDeletesTheUser()
		{
			using (var run = new PlayerRun())
			{
				run.PlayCleanly(BOOT);
				// The uuid from the first boot must differ once the user is deleted.
				string uuid = (string)run.Server.ReadUser()["uuid"];
				string output = run.PlayCleanly("tap Touch to Start", "tap DebugMenuManager", "tap _button_debug", "screen", "tap DebugFncBaseButton@0#1",
					"tap _page_btn[1]#0", "tap DebugLeague#2", "tap DebugLeague#6", "tap DebugLeague#1", "tap DebugLeague#9", "tap DebugLeague#9", "tap DebugLeague#12", "screen",
					"tap _back_btn#0", "tap Touch to Start", "screen", "tap _onwerRoomBh/_btnLeague", "screen");
				// Deletes the user from the debug page and goes back; the last scene must be the
				// title.
				string deleted = run.PlayCleanly("tap Touch to Start", "tap DebugMenuManager", "tap _button_debug", "tap DebugInputUserDelButton#1", "tap _back_btn#0", "screen");
				// Checked before the restart below, which starts a new user.
				bool files_left = File.Exists(Path.Combine(run.Data, "persistent", "data0001.dat")) || File.Exists(Path.Combine(run.Data, "persistent", "user_data.dat"));
				// A fresh start shows the first-boot ok button again.
				string restarted = run.PlayCleanly("tap Touch to Start", "screen", "tap _ok_btn");

				string[] screens = output.Split("scene: ");
				Assert.StartsWith("debug", screens[1]);
				Assert.Contains("page_user/DebugInputUserDelButton#0 [label]: ユーザー削除", screens[1]);
				Assert.Contains(LEAGUE + "5 [label]: リーグID:1", screens[2]);
				Assert.Contains("到達division:3", screens[2]);
				Assert.Contains("_ownerLvText: 10", screens[3]);
				// Both leagues' playing divisions show 0 of 9 points after the debug changes.
				Assert.Contains("League2SymbolOne(Clone)@0/Division/List/List/League2DivisionOne(Clone)@0/state/_case_playing/_dytext_point: 0/9", screens[4]);
				Assert.Contains("League2SymbolOne(Clone)@1/Division/List/List/League2DivisionOne(Clone)@2/state/_case_playing/_dytext_point: 0/9", screens[4]);
				Assert.StartsWith("title", deleted.Split("scene: ").Last());
				Assert.False(files_left);
				Assert.Contains("_windowConstitution/_ok_btn [tap]", restarted);
				JsonObject user = run.Server.ReadUser();
				Assert.NotEqual(uuid, (string)user["uuid"]);
				// The new user starts at level 1 with a new uuid.
				Assert.Equal(1, (int)user["lv"]);
			}
		}

		[Fact]
		public void TheDebugToolsAddItemsSetGoldTheRentalPointsWithTheRewardsReachedAndTheTutorialsProgress()
		{
			using (var run = new PlayerRun())
			{
				run.PlayCleanly(BOOT);
				JsonObject before = run.Server.ReadUser();
				// Item 5 and count 3 are typed before the add button, and 15 rental points before
				// their button.
				string output = run.PlayCleanly("tap Touch to Start", "tap DebugMenuManager", "tap _button_debug", "tap page_data#0", "screen",
					"type DebugInputTwoParam#2 5", "type DebugInputTwoParam#4 3", "tap DebugInputTwoParam#5", "tap DebugInputOneParam2#2",
					"type DebugRentalPoint#3 15", "tap DebugRentalPoint#6", "tap DebugRentalPoint#10", "tap DebugSceneTutorial@0#1");
				JsonObject user = run.Server.ReadUser();

				Assert.Contains("page_data/DebugRentalPoint#6 [button]: 2日目:スカウトボール", output);
				Assert.Equal((int)before["items"]["5"] + 3, (int)user["items"]["5"]);
				Assert.Equal(1000, (int)user["gp"]);
				// 2日目（20Pt）から15Pt：1日目の報酬（ハート5）に届く
				Assert.Equal(35, (int)user["rental_point"]);
				Assert.Equal((int)before["heart"] + 5, (int)user["heart"]);
				// After the tutorial button, 31 tutorials read 100.
				Assert.Equal(31, user["tutorial"].AsObject().Count(t => (int)t.Value == 100));
			}
		}

		[Fact]
		public void AMasterTableThatFailsToLoadIsReportedToTheServerWithItsSceneAndStack()
		{
			using (var run = new PlayerRun())
			{
				run.PlayCleanly(BOOT);
				// Truncated JSON is written with the same cipher call the master tables use, so
				// the load gets as far as parsing it.
				TextUtil.SaveTextFile_Cryptography(Path.Combine(run.Data, "persistent", "data", "db", "item_data_m.dat"), "{\"1\": {\"item_id\": 1, ", "YOUR_16CHAR_KEY_");
				run.Play("tap Touch to Start");

				string[] reports = Directory.GetFiles(Path.Combine(run.Data, "server", "reports"));
				// Assert.Single requires that exactly one report was written.
				JsonObject report = JsonNode.Parse(File.ReadAllText(Assert.Single(reports))).AsObject();
				Assert.Equal("downloading", (string)report["scene_name"]);
				Assert.Equal(run.Server.ReadUser()["user_id"].ToString(), (string)report["user_id"]);
				// The stack must name the master data load.
				Assert.Contains("GameLib.GameMgr.LoadMasterData2Sub()", (string)report["stackTrace"]);
				Assert.StartsWith("LoadMasterData2 Error:db/item_data_m.dat", (string)report["TyousaMsg"]);
				Assert.False(string.IsNullOrEmpty((string)report["exception"]));
			}
		}
	}
}
