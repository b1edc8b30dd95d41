/*
 * Plays the friend screens through PlayerRun: searching by id, sending and withdrawing a request,
 * accepting and refusing received ones, releasing a friend, and the limits on each side. Search
 * builds the taps for one search and prints the screen, so each search adds one screen to the
 * count. Between plays, EditUser fills the request and friend lists to their limits, and the
 * server's request log shows which calls were made.
 */
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace Game.Tests
{
	/// <summary>The friends from the owner room, as a user goes.</summary>
	public class FriendTests
	{
		static readonly string[] BOOT = { "tap Touch to Start", "tap _ok_btn", "tap _end_btn", "tap _button_tutorial_skip" };
		const string FRIENDS = "tap _onwerRoomBh/_friendNoticeIcon";
		/// <summary>
		/// Path of a row in any of the lists.
		/// </summary>
		const string ROW = "/List/List/Set(Clone)";

		static string[] Search(string a_id)
		{
			return new[] { "tap _search_obj", "type FriendManager#0 " + a_id, "tap _dialog_search_obj/button_search", "screen" };
		}

		[Fact]
		public void AnOwnerFoundByIdIsAskedAndWithdrawnARequestIsAcceptedAnotherRefusedAndTheFriendReleased()
		{
			using (var run = new PlayerRun())
			{
				// The first search runs with nothing typed and finds no one.
				string output = run.PlayCleanly(BOOT.Concat(new[] { FRIENDS, "tap _search_obj", "tap _dialog_search_obj/button_search", "screen" }).Concat(Search("9001")).Concat(new[] {
					"tap button_applicate", "tap _tab_list_obj/Tab3", "screen", "tap _apply_obj" + ROW + "/btn", "tap _dialog_withdraw_obj/Dialog0/button_release", "screen",
					"tap _tab_list_obj/Tab2", "screen", "tap Set(Clone)@0/friend_1", "tap _dialog_permit_obj/Dialog0/button_permit", "tap _approve_obj" + ROW + "/friend_0",
					"tap _dialog_refuse_obj/Dialog0/button_refuse", "screen", "tap _tab_list_obj/Tab1", "screen", "tap _fellow_obj" + ROW + "/btn",
					"tap _dialog_release_obj/Dialog0/button_release", "screen" }).ToArray());

				string[] screens = output.Split("scene: ");
				Assert.Contains("notfound(検索にユーザーがヒットせず)/text_tab3_notice: 查無此人。", screens[1]);
				Assert.Contains("found(検索にユーザーがヒット)/_dytext_challenge_name: 赤坂", screens[2]);
				Assert.Contains("_apply_obj" + ROW + "/_dytext_challenge_name: 赤坂", screens[3]);
				// Once withdrawn, the request is gone from the list.
				Assert.DoesNotContain("_apply_obj" + ROW, screens[4]);
				// Two received requests are listed; row 0 is accepted and then the other is
				// refused.
				Assert.Contains("_approve_obj" + ROW + "@1/_dytext_challenge_name: 緑川", screens[5]);
				Assert.DoesNotContain("_approve_obj" + ROW, screens[6]);
				Assert.Contains("_fellow_obj" + ROW + "/_dytext_challenge_name: 青山", screens[7]);
				// The accepted one is the only friend.
				Assert.Contains("Tab1/On/_dytext_friendCount: 1", screens[7]);
				Assert.DoesNotContain("_fellow_obj" + ROW, screens[8]);
				var user = run.Server.ReadUser();
				// After the release, the withdrawal and the refusal, all three lists are empty.
				Assert.Empty(user["friends"].AsArray());
				Assert.Empty(user["friend_requests"].AsArray());
				Assert.Empty(user["friend_requests_received"].AsArray());
			}
		}

		[Fact]
		public void AnOwnerOfTheListsIsFoundWithoutTheServerAndTheLimitsOfBothSidesAndOfTheRequestsAreAnswered()
		{
			using (var run = new PlayerRun())
			{
				string first = run.PlayCleanly(BOOT.Concat(new[] { FRIENDS }).Concat(Search("9002")).Concat(new[] {
					"tap _dialog_search_obj/ButtonClose", "tap _tab_list_obj/Tab2", "tap Set(Clone)@1/friend_1", "tap _dialog_permit_obj/Dialog0/button_permit", "screen" }).ToArray());
				// Ten pending requests, ids 101 to 110.
				run.Server.EditUser(a_user => a_user["friend_requests"] = new JsonArray(Enumerable.Range(1, 10).Select(i => (JsonNode)(100 + i)).ToArray()));
				string requests_full = run.PlayCleanly(new[] { "tap Touch to Start", FRIENDS }.Concat(Search("9001")).Concat(new[] { "tap button_applicate", "screen" }).ToArray());
				// The request count stays at 10, so the eleventh was not added.
				Assert.Equal(10, run.Server.ReadUser()["friend_requests"].AsArray().Count);
				run.Server.EditUser(a_user =>
				{
					a_user["friend_requests"] = new JsonArray();
					// Thirty friends, ids 101 to 130.
					a_user["friends"] = new JsonArray(Enumerable.Range(1, 30).Select(i => (JsonNode)(100 + i)).ToArray());
				});
				string friends_full = run.PlayCleanly(new[] { "tap Touch to Start", FRIENDS }.Concat(Search("9001")).Concat(new[] { "tap button_applicate", "screen" }).ToArray());

				string[] screens = first.Split("scene: ");
				Assert.Contains("notfound(検索にユーザーがヒットせず)/text_tab3_notice: 已是好友，或者是正在處理申請當中。", screens[1]);
				// No search request reached the server before the permit request, so the 9002
				// search was answered without it.
				Assert.DoesNotContain("web/friend/exe_friend_search.php", run.Server.Requests.Take(run.Server.Requests.ToList().IndexOf("web/friend/exe_friend_permit.php")));
				// The permit tap in the first play brings up the limit dialog checked here.
				Assert.Contains("_dialog_applicate_max_obj/text_confirm_disable_applicate: 對方好友數量已達上限，\\n無法進行好友申請", screens[2]);
				Assert.StartsWith("friend", requests_full.Split("scene: ").Last());
				Assert.Contains("_dialog_applicate_max_obj/text_confirm_disable_applicate:  超過好友數量無法申請好友", friends_full.Split("scene: ").Last());
				var user = run.Server.ReadUser();
				// Refused by the limit, both received requests stay.
				Assert.Equal(2, user["friend_requests_received"].AsArray().Count);
				Assert.Equal(30, user["friends"].AsArray().Count);
				Assert.Empty(user["friend_requests"].AsArray());
			}
		}
	}
}
