/*
 * Plays the expedition screen through PlayerRun and checks the saved record, then tests the
 * time-left text on its own. The first test adds copies of three charas to have spare members,
 * sends a party, forces the end time into the past and returns to collect. The second pins the
 * clock with TimeManager.SetBaseTime and checks the text from Common.GetTimeLeft.
 */
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The expedition from the owner room, as a user goes.</summary>
	public class ExpeditionTests
	{
		static readonly string[] BOOT = { "tap Touch to Start", "tap _ok_btn", "tap _end_btn", "tap _button_tutorial_skip" };
		const string LIST = "_expedition_chara_list_obj/ExpeditionListOne(Clone)(Clone)@";

		[Fact]
		public void MembersNotInADeckAreSentAwayAndReturnWithExpAndItems()
		{
			using (var run = new PlayerRun())
			{
				run.PlayCleanly(BOOT);
				run.Server.EditUser(a_user =>
				{
					// Copies charas 3, 4 and 5 under new man ids taken from next_man_id, which is
					// raised after each copy.
					foreach (string man_id in new[] { "3", "4", "5" })
					{
						// DeepClone gives a node with no parent; System.Text.Json refuses to
						// attach a node that already has one.
						JsonObject chara = a_user["chara"][man_id].DeepClone().AsObject();
						int new_id = (int)a_user["next_man_id"];
						chara["man_id"] = new_id;
						a_user["chara"][new_id.ToString()] = chara;
						a_user["next_man_id"] = new_id + 1;
					}
				});
				string before = run.PlayCleanly("tap Touch to Start", "tap _onwerRoomBh/_btnEnsei", "screen", "tap _btn_can_put", "tap " + LIST + "0/_btn_change",
					"tap " + LIST + "0/_btn_change", "tap _expedition_member_node(Clone)@1", "tap _member_remove_btn_obj", "screen", "tap _expedition_start_btn_obj", "wait 30", "screen");
				var sent = run.Server.ReadUser();
				// An end time in the past lets the next visit collect.
				run.Server.EditUser(a_user => a_user["expedition"]["end_time"] = "2020-01-01 00:00:00");
				string after = run.PlayCleanly("tap Touch to Start", "tap _onwerRoomBh/_btnEnsei", "wait 60", "screen", "tap _move_member_select_btn_obj", "screen");

				string[] screens = before.Split("scene: ");
				// With the copies added, the list reaches row 7.
				Assert.Contains(LIST + "7/", screens[1]);
				Assert.DoesNotContain(LIST + "3/", screens[2]);
				Assert.Contains(LIST + "1/_btn_change [tap]", screens[2]);
				// After 30 s of waiting, the timer shows the time left rounded up to the minute.
				Assert.Contains("_expedition_now_timer_obj/_dytext_expedition_time: 0:01", screens[3]);
				int member = (int)sent["expedition"]["members"][0];
				// The second member was removed before sending, so only slot 0 holds a man id.
				Assert.Equal(-1, (int)sent["expedition"]["members"][1]);
				// The sent member is marked as away.
				Assert.Equal(1, (int)sent["chara"][member.ToString()]["expedition_join"]);

				Assert.Contains("_expedition_result_chara_obj/_dytext_exp: 獲得經驗値(+ 10 exp)", after);
				Assert.Contains("_expedition_result_item_obj/animation_item1/item/number: 3", after);
				Assert.Contains("_expedition_main/_expedition_start_btn_obj [tap]", after.Split("scene: ").Last());
				var user = run.Server.ReadUser();
				Assert.Equal((int)sent["items"]["13"] + 3, (int)user["items"]["13"]);
				Assert.Equal((int)sent["chara"][member.ToString()]["exp"] + 10, (int)user["chara"][member.ToString()]["exp"]);
				// Back from the expedition, the mark is cleared.
				Assert.Equal(0, (int)user["chara"][member.ToString()]["expedition_join"]);
			}
		}

		[Fact]
		public void TheTimeLeftCountsTheWholeIntervalsLeftAndRoundsUpToTheMinute()
		{
			Engine.Reset();
			TimeManager.SetBaseTime("2026-12-10 12:00:00");

			// 90 s until 12:01:30 rounds up to 2 minutes.
			Assert.Equal("0:02", Common.GetTimeLeft(0, 1, "2026-12-10 12:01:30", 60, string.Empty, 0));
			// Fits 30 s until the given time plus one whole 300 s interval left (18 of 20, less
			// the current one): 330 s, rounded up to 6 minutes.
			Assert.Equal("0:06", Common.GetTimeLeft(18, 20, "2026-12-10 12:00:30", 300));
			// Exactly 3600 s needs no rounding.
			Assert.Equal("1:00", Common.GetTimeLeft(0, 1, "2026-12-10 13:00:00", 3600));
			// A time already past gives the empty text passed in.
			Assert.Equal(string.Empty, Common.GetTimeLeft(0, 1, "2026-12-10 11:59:59", 60, string.Empty, 0));
		}
	}
}
