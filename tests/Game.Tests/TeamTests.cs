/*
 * Drives the team edit screens through scripted taps and checks what each "screen" command prints.
 * Play prefixes BOOT, which takes a new user past the tutorial into the owner room's team edit,
 * and Shown reads one label's value from one printed screen. Because a "screen" prints every
 * tappable control, the tests can also check which buttons are offered. The halftime test calls
 * Player.Player directly, seeds HarfTimeEditManager with deck 1's members and loads the halftime
 * scene itself before tapping.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The team edit from the owner room, and the halftime edit through its manager, as a user goes.</summary>
	public class TeamTests
	{
		/// <summary>
		/// The tutorial skip lands the user in the owner room, and the last tap opens team edit, so
		/// every Play script starts there.
		/// </summary>
		static readonly string[] BOOT = { "tap Touch to Start", "tap _ok_btn", "tap _end_btn", "tap _button_tutorial_skip", "tap _onwerRoomBh/_btnTeamEdit" };
		/// <summary>
		/// The number appended after "@" picks which cloned formation unit of deck 1 is tapped.
		/// </summary>
		const string UNIT = "tap deck1/_formationPosRoot/TeamCharaUnit(Clone)@";
		const string SELECTED = "_position_change/_selectedPlayer/_preset_name/_text_name: ";
		const string DETAIL = "_right_detail/_under_chara/_preset_name/_text_name: ";

		static string Play(PlayerRun a_run, params string[] a_commands)
		{
			return a_run.PlayCleanly(BOOT.Concat(a_commands).ToArray());
		}

		/// <summary>The name the screen at a_index (of those printed) shows for a_label.</summary>
		static string Shown(string a_output, int a_index, string a_label)
		{
			// Splitting on "scene: " leaves any text before the first screen at index 0, so screen
			// a_index is element a_index + 1. The value is whatever follows the last ": " on the
			// first line holding a_label, and First throws if no line holds it.
			return a_output.Split("scene: ")[a_index + 1].Split('\n').First(l => l.Contains(a_label)).Split(": ").Last();
		}

		[Fact]
		public void TwoMembersSwapAndTheSwapIsUndoneAndRedoneAndTheFormationStays()
		{
			using (var run = new PlayerRun())
			{
				// A run with no extra commands only creates the user. Level 5 is needed so
				// formation 1 can be selected (see AFormationIsLockedUntilTheOwnerLevelItNeeds).
				Play(run);
				run.Server.EditUser(a_user => a_user["lv"] = 5);

				// Seven screens are printed: unit 1 picked, units 2 and 1 swapped, undo, redo,
				// unit 1 after re-entering, the formation list, then deck 6 after the back arrow.
				string output = run.Play("tap Touch to Start", "tap _onwerRoomBh/_btnTeamEdit", "tap _btn_position_change", UNIT + "1", "screen", UNIT + "2", UNIT + "1", "screen", "tap _btn_undo", UNIT + "1", "screen",
					"tap _btn_redo", UNIT + "1", "screen", "tap _button_return", "tap _onwerRoomBh/_btnTeamEdit", "tap _btn_formation", "tap FormationListDetail(Clone)@1/_btnSelect",
					"tap _button_return", "tap _button_return", "tap _onwerRoomBh/_btnTeamEdit", "tap _btn_position_change", UNIT + "1", "screen", "tap _btn_formation", "screen", "tap _changeBtnPrev", "screen");

				string first = Shown(output, 0, SELECTED), second = Shown(output, 1, SELECTED);
				Assert.NotEqual(first, second);
				// Undo restores the first pick and redo restores the swap. Screen 4 is read after
				// leaving and re-entering, so the swap was kept.
				Assert.Equal(first, Shown(output, 2, SELECTED));
				Assert.Equal(second, Shown(output, 3, SELECTED));
				Assert.Equal(second, Shown(output, 4, SELECTED));
				// Split element 6 is the formation list reopened after re-entry. Formation 1 is
				// current there, so only formation 0 offers a select button.
				Assert.Contains("FormationListDetail(Clone)@0/_btnSelect [tap]", output.Split("scene: ")[6]);
				Assert.DoesNotContain("FormationListDetail(Clone)@1/_btnSelect [tap]", output.Split("scene: ")[6]);
				// From deck 1 the back arrow wraps to deck 6.
				Assert.Contains("deck6/_benchCharaObj/member1 [tap]", output.Split("scene: ")[7]);
				Assert.DoesNotContain("deck1/_benchCharaObj/member1 [tap]", output.Split("scene: ")[7]);
			}
		}

		[Fact]
		public void TheDeckArrowPressedSixTimesComesBackToDeckOne()
		{
			using (var run = new PlayerRun())
			{
				// Six forward taps pass decks 2 to 6 and wrap back to 1.
				string output = Play(run, Enumerable.Repeat("tap _changeBtnNext", 6).Append("screen").ToArray());

				Assert.Contains("deck1/_benchCharaObj/member1 [tap]", output);
				Assert.DoesNotContain("deck2/_benchCharaObj/member1 [tap]", output);
			}
		}

		[Fact]
		public void AutoEditPutsTheBestShootersOutAndItsUndoBringsTheTeamBack()
		{
			using (var run = new PlayerRun())
			{
				// Screen 0 is unit 0 before the edit, and screen 1 is the auto-edit dialog after
				// its second option. Screen 2 is unit 0 after confirming, and screen 3 is unit 0
				// after undo.
				string output = Play(run, UNIT + "0", "screen", "tap _btn_auto_edit", "tap _btn_list[1]", "screen", "tap _btn_ok", "tap _button_return", UNIT + "0", "screen",
					"tap _btn_undo", UNIT + "0", "screen");

				Assert.Contains("DialogAutoTeamEdit(Clone)/_title: 射門進行編隊！", output);
				Assert.Equal("金森 つばさ", Shown(output, 2, DETAIL));
				Assert.NotEqual(Shown(output, 0, DETAIL), Shown(output, 2, DETAIL));
				Assert.Equal(Shown(output, 0, DETAIL), Shown(output, 3, DETAIL));
			}
		}

		[Fact]
		public void AFormationIsLockedUntilTheOwnerLevelItNeeds()
		{
			using (var run = new PlayerRun())
			{
				// A new user is below level 5, so formation 1 shows its unlock text and offers no
				// select button.
				string output = Play(run, "tap _btn_formation", "screen");

				Assert.Contains("FormationListDetail(Clone)@1/_releaseText: 經營者等級5以上則解鎖", output);
				Assert.DoesNotContain("FormationListDetail(Clone)@1/_btnSelect [tap]", output);

				run.Server.EditUser(a_user => a_user["lv"] = 5);
				// The user is edited on the server, so the client starts again from "Touch to
				// Start" to load the new level.
				output = run.Play("tap Touch to Start", "tap _onwerRoomBh/_btnTeamEdit", "tap _btn_formation", "screen");

				Assert.DoesNotContain("_releaseText", output);
				Assert.Contains("FormationListDetail(Clone)@1/_btnSelect [tap]", output);
			}
		}

		[Fact]
		public void TheHalftimeSubstitutesFromTheBenchAndItsResetIsUndone()
		{
			// A fresh directory under the temp path gives this player no saved data from other
			// runs.
			string data = Path.Combine(Path.GetTempPath(), "game-tests", System.Guid.NewGuid().ToString("N"));
			using (var player = new Player.Player(data, true))
			{
				// Only the first four BOOT taps are run, which stops in the owner room instead of
				// team edit.
				foreach (string command in BOOT.Take(4)) player.Run(command);
				var deck = GameLib.GameMgr.GetInstance().GetDeckData(1);
				// A bench id of -1 marks an empty slot, so those are dropped. The starters come
				// first, which makes GetRange(0, 11) pick them as the match members.
				var members = deck._member_list.Concat(deck._bench_list.Where(a_man_id => a_man_id != -1)).Select(GameLib.GameMgr.GetInstance().GetCharaData).ToList();
				Team.HarfTimeEditManager.SetMatchMember(members, members.GetRange(0, 11), deck._formation_id);
				Engine.LoadScene("league_game_halftime");
				Player.Player.Settle(30000);

				// Screens: 0 after substituting bench1 for unit 3, 1 after reset, 2 after undo.
				string output = string.Concat(new[] { "tap HarfTimeCharaUnit(Clone)@3", "tap bench1/_btn_change", "screen", "tap _btn_reset", "screen", "tap _btn_undo", "screen" }.Select(player.Run));

				Assert.DoesNotContain("error in the game", output);
				string[] screens = output.Split("scene: ");
				// The count goes 2, 3, 2: reset raises it by one and undo takes that back.
				Assert.Contains("_text_change_cnt: 2", screens[1]);
				Assert.Contains("_text_change_cnt: 3", screens[2]);
				Assert.Contains("_text_change_cnt: 2", screens[3]);
				// Undo brings back the substituted bench1 name, and reset had changed it.
				Assert.Equal(Shown(output, 0, "bench1/_preset_name/_text_name"), Shown(output, 2, "bench1/_preset_name/_text_name"));
				Assert.NotEqual(Shown(output, 0, "bench1/_preset_name/_text_name"), Shown(output, 1, "bench1/_preset_name/_text_name"));
			}
		}
	}
}
