/*
 * Drives the popularity vote and ranking announcement screens and checks both the printed values
 * and the vote record the server saved. OnDay moves the server clock to a given day, boots past
 * the tutorial and gives character 3 its month's fans. Fans are exchanged for tickets in a change
 * dialog, and tickets are spent in a vote dialog. The results are read from the ranking hub's
 * announcement.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace Game.Tests
{
	/// <summary>The popularity vote from the owner room's menu, and its results from the ranking hub, as a user goes.</summary>
	public class VoteTests
	{
		static readonly string[] BOOT = { "tap Touch to Start", "tap _ok_btn", "tap _end_btn", "tap _button_tutorial_skip" };
		/// <summary>
		/// The row prefixes take an index after "@" to pick one cloned row.
		/// </summary>
		const string ROW = "VoteCharaRow(Clone)@";
		const string ANNOUNCE = "announceRecord(Clone)@";

		/// <summary>A new user on a day of December 2026 (the second vote of data/vote.json: from the 15th, its result from the 25th) whose characters earned 250 fans.</summary>
		static PlayerRun OnDay(int a_day)
		{
			var run = new PlayerRun();
			// The offset is the wanted moment minus now, so the server reads noon of a_day. It is
			// set before boot so the first login already sees that day.
			run.Server.ClockOffset = new DateTime(2026, 12, a_day, 12, 0, 0) - DateTime.Now;
			run.PlayCleanly(BOOT);
			// The fans are keyed by month and then by character id "3".
			run.Server.EditUser(a_user => a_user["fan_point"] = new JsonObject { ["2026-12"] = new JsonObject { ["3"] = 250 } });
			return run;
		}

		[Fact]
		public void FansBuyTicketsACharacterGetsTwoVotesTheRarityNarrowsAndTheResultsShowThisVoteAndTheLast()
		{
			using (var run = OnDay(20))
			{
				// Screens: 1 is the first vote dialog, 2 the exchange dialog, 3 after voting on
				// row 2, 4 narrowed to rarity 1, 5 the ranking hub, 6 this vote's announcement, 7
				// the previous vote's.
				string output = run.PlayCleanly("tap Touch to Start", "tap MenuList/vote", "tap " + ROW + "0/btn_vote", "tap _dialog_vote/_plus_minus/_button_plus", "tap _btn_vote",
					"screen", "tap _dialog_vote/_button_close", "tap _button_change", "tap _dialog_change_vote/_plus_minus/_button_plus",
					"tap _dialog_change_vote/_plus_minus/_button_plus", "tap _dialog_change_vote/_plus_minus/_button_plus", "screen", "tap _btn_change",
					"tap " + ROW + "2/btn_vote", "tap _dialog_vote/_plus_minus/_button_plus", "tap _dialog_vote/_plus_minus/_button_plus", "tap _btn_vote", "screen",
					"tap _button_narrow", "tap _button_select_rarity[1]", "screen", "tap _footer_bar/_button_return", "tap MenuList/ranking", "screen",
					"tap btn_vote_announce", "screen", "tap _button_prev_ranking", "screen");

				string[] screens = output.Split("scene: ");
				// With no tickets yet, the plus button leaves the count at 0.
				Assert.Contains("_dialog_vote/_plus_minus/_text_val: 0", screens[1]);
				// Three plus taps stop at 2 and leave 50 fans: 250 − 2 × 100 = 50. A third ticket
				// would need 300.
				Assert.Contains("_dialog_change_vote/_plus_minus/_text_val: 2", screens[2]);
				Assert.Contains("_dialog_change_vote/_after_fan_text: 50", screens[2]);
				Assert.Contains(ROW + "2/_dytext_vote_num: 2", screens[3]);
				Assert.Contains("VoteManager/_ticket_num_text: 0", screens[3]);
				Assert.Contains("VoteCharaRow(Clone)/_dytext_chara_name: 赤井 ひなた", screens[4]);
				// Screen 6 shows names without vote numbers before the result day.
				Assert.Contains("_vote_ranking_text: 第2次\\n決賽投票中", screens[5]);
				Assert.DoesNotContain("btn_ranking_chara", screens[5]);
				Assert.Contains(ANNOUNCE + "0/_name_text: 白石 みお", screens[6]);
				Assert.DoesNotContain("_vote_num_text", screens[6]);
				Assert.Contains("決賽中間發表中", screens[6]);
				Assert.Contains("_title_text: 第1次人氣投票排行榜", screens[7]);
				Assert.Contains(ANNOUNCE + "0/_vote_num_text: 50", screens[7]);
				var vote = run.Server.ReadUser()["vote"];
				// The two votes are saved under vote id "2" and character id "3", using the 200
				// fans exchanged.
				Assert.Equal(2, (int)vote["votes"]["2"]["3"]);
				Assert.Equal(200, (int)vote["fan_used"]);
				// Only the two-ticket vote reached exe_vote.php; the zero-ticket attempt sent no
				// request.
				Assert.Equal(1, run.Server.Requests.Count(a_path => a_path == "web/ranking_vote/exe_vote.php"));
			}
		}

		[Fact]
		public void TheDaysVotesStopAtItsLimitAndTheNumbersShowFromTheResultDay()
		{
			using (var run = OnDay(20))
			{
				// 12 tickets, and 9 votes already cast on the current day.
				run.Server.EditUser(a_user => a_user["vote"] = new JsonObject { ["ticket_num"] = 12, ["fan_used"] = 0, ["today"] = "2026-12-20", ["today_vote_num"] = 9, ["votes"] = new JsonObject() });
				string voting = run.PlayCleanly("tap Touch to Start", "tap MenuList/vote", "tap " + ROW + "2/btn_vote", "tap _dialog_vote/_plus_minus/_button_plus",
					"tap _dialog_vote/_plus_minus/_button_plus", "screen", "tap _btn_vote");
				// This moves the clock past the result day named on OnDay, so the announcement
				// shows vote numbers.
				run.Server.ClockOffset = new DateTime(2026, 12, 27, 12, 0, 0) - DateTime.Now;
				string result = run.PlayCleanly("tap Touch to Start", "tap MenuList/ranking", "screen", "tap btn_vote_announce", "screen");

				// Two plus taps stop at 1 with tickets to spare, which fits a daily cap of ten (9
				// + 1). The remaining count shows 0.
				Assert.Contains("_dialog_vote/_plus_minus/_text_val: 1", voting);
				Assert.Contains("_dialog_vote/_today_vote_num_text: 0", voting);
				string[] screens = result.Split("scene: ");
				Assert.Contains("_vote_ranking_text: 第2次\\n決賽結果顯示中", screens[1]);
				Assert.Contains(ANNOUNCE + "0/_vote_num_text: 51", screens[2]);
				// The one vote cast spent a single ticket: 12 − 1 = 11.
				Assert.Equal(11, (int)run.Server.ReadUser()["vote"]["ticket_num"]);
			}
		}
	}
}
