/*
 * Drives a fresh user into the owner room's manage screen in a separate player process, then
 * checks the printed dumps and the stored user on the server. Each "screen" command prints a dump
 * that starts with "scene: ". Splitting on that marker puts the output before the first dump at
 * index 0 and the nth dump at index n. The second test edits the stored user between player runs,
 * changing the build end time, gold and level, and then starts the player again.
 */
using System;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	/// <summary>Manage from the owner room, as a user goes.</summary>
	public class ManageTests
	{
		/// <summary>
		/// Taps that take a new user from the title, through the first prompts and past the
		/// tutorial, into the owner room.
		/// </summary>
		static readonly string[] BOOT = { "tap Touch to Start", "tap _ok_btn", "tap _end_btn", "tap _button_tutorial_skip" };
		/// <summary>
		/// Object paths are matched exactly as printed, so the bracketed text belongs to the name
		/// and must be kept.
		/// </summary>
		const string EXTEND = "btn_extent(お金が足りてて工事中でない)";
		const string COMPANY = "_manage_detail/_left_area/manage_type(３つから１つを選択)/company/";

		[Fact]
		public void ACompanyIsExtendedItsBuildShortenedAndACharacterPutInAsStaff()
		{
			using (var run = new PlayerRun())
			{
				string output = run.PlayCleanly(BOOT.Concat(new[] { "tap _onwerRoomBh/_btnManage", "tap _manage_select/Company", "screen", "tap " + EXTEND, "tap manage_btn", "screen",
					"tap btn_completing", "tap btn_ok", "screen", "tap btn_addstuff", "tap PlayerList(Clone)(Clone)@0/Icon", "screen", "tap ButtonReturn", "tap header_back",
					"tap _button_return", "screen" }).ToArray());

				string[] screens = output.Split("scene: ");
				// Dumps in order: before extending, while building, after completing, the staff
				// picker, and the owner room after going back.
				Assert.Contains(COMPANY + "_dytext_facility: +100", screens[1]);
				Assert.Contains(EXTEND + "/_dytext_cost: 1,000G", screens[1]);
				Assert.Contains(COMPANY + "underconstruction/_dytext_underconstruction_time: 0:01", screens[2]);
				Assert.Contains(COMPANY + "_dytext_facility: +150", screens[3]);
				Assert.Contains("btn_addstuff/_dytext_staff_count: 0/2", screens[3]);
				Assert.Contains("staff1/_case_open/_dytext_name: 銀城 るり", screens[4]);
				Assert.StartsWith("ownerroom", screens[5]);
				var user = run.Server.ReadUser();
				Assert.Equal(2, (int)user["manage"]["build"][0]["lv"]);
				Assert.True((int)user["manage"]["build"][0]["staff"][0] > 0);
				Assert.Equal(9000, (int)user["gp"]);
				Assert.Equal(45, (int)user["heart"]);
			}
		}

		[Fact]
		public void ABuildShowsItsTimeLeftEndsWhenItsTimeHasPassedNeedsTheGoldAndFacilitiesOpenByOwnerLevel()
		{
			using (var run = new PlayerRun())
			{
				string first = run.PlayCleanly(BOOT.Concat(new[] { "tap _onwerRoomBh/_btnManage", "screen", "tap _manage_select/Company", "tap " + EXTEND, "tap manage_btn" }).ToArray());
				// The end time is 90 seconds ahead and the next run expects the build screen to
				// read 0:02.
				run.Server.EditUser(a_user => a_user["manage"]["build"][0]["build_end_time"] = DateTime.Now.AddSeconds(90).ToString("yyyy-MM-dd HH:mm:ss"));
				string building = run.PlayCleanly("tap Touch to Start", "tap _onwerRoomBh/_btnManage", "tap _manage_select/Company", "screen");
				run.Server.EditUser(a_user =>
				{
					// With a past end time the build counts as finished on the next visit. 500
					// gold is below the 3,000G the next extension is expected to cost, and level 5
					// is meant to open the Stadium and Clubhouse, which the first dump lacks.
					a_user["manage"]["build"][0]["build_end_time"] = "2020-01-01 00:00:00";
					a_user["gp"] = 500;
					a_user["lv"] = 5;
				});
				string ended = run.PlayCleanly("tap Touch to Start", "tap _onwerRoomBh/_btnManage", "screen", "tap _manage_select/Company", "screen");

				Assert.Contains("_manage_select/Company/Count/_dytext_count: +100", first);
				Assert.DoesNotContain("_manage_select/Stadium/Count", first);
				Assert.Contains(COMPANY + "underconstruction/_dytext_underconstruction_time: 0:02", building);
				string[] screens = ended.Split("scene: ");
				Assert.Contains("_manage_select/Stadium/Count/_dytext_count: +30", screens[1]);
				Assert.Contains("_manage_select/Clubhouse/Count/_dytext_count: +20", screens[1]);
				Assert.Contains(COMPANY + "_dytext_facility: +150", screens[2]);
				Assert.Contains("cannnot_extent(お金が足りない)/_dytext_cost: 3,000G", screens[2]);
				// The extend button that needs enough gold must not be tappable, so the level read
				// back stays at 2.
				Assert.DoesNotContain(EXTEND + " [tap]", screens[2]);
				Assert.Equal(2, (int)run.Server.ReadUser()["manage"]["build"][0]["lv"]);
			}
		}
	}
}
