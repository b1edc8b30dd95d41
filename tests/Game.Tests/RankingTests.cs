/*
 * Puts the server's clock at a fixed moment and gives one character fan points for the current
 * month, then walks the character, personal, previous-month, team-battle and win-point rankings.
 * Each "screen" dump is found by splitting on "scene: ". The second test adds 50 win points and
 * checks the reward bracket picked by a character's rank and where the win-point list starts when
 * jumping to the user's own row.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace Game.Tests
{
	/// <summary>The rankings from the owner room's menu, as a user goes.</summary>
	public class RankingTests
	{
		static readonly string[] BOOT = { "tap Touch to Start", "tap _ok_btn", "tap _end_btn", "tap _button_tutorial_skip" };
		const string ROW = "RankingCharaRow(Clone)@";
		const string USER = "RankingMonthlyUser/";

		/// <summary>
		/// A new user on 10 December 2026 (before the month's vote) whose characters earned fans this month (白石 みお 100,
		/// in its matches), in the rankings.
		/// </summary>
		static PlayerRun WithFans()
		{
			var run = new PlayerRun();
			// The offset is the gap between a fixed moment and now, so adding it to the current
			// time gives that moment.
			run.Server.ClockOffset = new DateTime(2026, 12, 10, 12, 0, 0) - DateTime.Now;
			run.PlayCleanly(BOOT);
			// Fan points are keyed by month and then by character id; here character 3 gets 100.
			run.Server.EditUser(a_user => a_user["fan_point"] = new JsonObject { ["2026-12"] = new JsonObject { ["3"] = 100 } });
			return run;
		}

		[Fact]
		public void TheCharactersAreRankedByTheirFansAndACharacterShowsItsSupportersTheUsersOwnAndLastMonth()
		{
			using (var run = WithFans())
			{
				// Dumps in order: the character list, a character's detail, the personal tab, last
				// month for all users, and the team-battle ranking.
				string output = run.PlayCleanly("tap Touch to Start", "tap MenuList/ranking", "tap btn_ranking_chara", "screen", "tap " + ROW + "0/_button", "screen",
					"tap _return_btn", "tap _ranking_button_personal", "screen", "tap _prev_month_btn/_button", "tap _ranking_button_all_user", "screen",
					"tap _footer_bar/_button_return", "tap btn_ranking_team_btl", "screen");

				string[] screens = output.Split("scene: ");
				Assert.Contains(ROW + "0/_name: 白石 みお", screens[1]);
				Assert.Contains(ROW + "0/_fan_point: 1,600", screens[1]);
				Assert.Contains(ROW + "1/_name: 緑川 あおい", screens[1]);
				Assert.Contains(USER + "_parent/UserRankingRow(Clone)@2/_name: オーナー", screens[2]);
				// The user's own 100 fans and rank 3 sit next to the character's total of 1,600.
				Assert.Contains(USER + "_user_fan_point: 100", screens[2]);
				Assert.Contains(USER + "_user_ranking_no: 3", screens[2]);
				Assert.Contains(USER + "_chara_fan_point: 1,600", screens[2]);
				// The personal tab is identified by its heading text and lists only the user's one
				// character.
				Assert.Contains("您個人的球迷數排行榜", screens[3]);
				Assert.DoesNotContain(ROW + "1/_name", screens[3]);
				// Last month's list is led by a different character with 1,400 fans.
				Assert.Contains(ROW + "0/_name: 青木 すず", screens[4]);
				Assert.Contains(ROW + "0/_fan_point: 1,400", screens[4]);
				Assert.Contains("TeamBtlRankingRow(Clone)@0/_dytext_team_name: 藍隊", screens[5]);
				Assert.Contains("RankingTeamBtl/_my_team_name: 紅隊", screens[5]);
			}
		}

		[Fact]
		public void ACharactersRankPicksItsRewardBracketAndTheWinPointsArePagedAroundTheUsersRow()
		{
			using (var run = WithFans())
			{
				// A single league match worth 50 win points puts the user on the win-point
				// ranking.
				run.Server.EditUser(a_user => a_user["win_point_log"] = new JsonArray(new JsonObject { ["time"] = "2026-12-10 11:00:00", ["exhibition_id"] = 0, ["win_point"] = 50 }));
				string output = run.PlayCleanly("tap Touch to Start", "tap MenuList/ranking", "tap btn_ranking_chara", "tap " + ROW + "2/_button", "screen", "tap _return_btn",
					"tap " + ROW + "3/_button", "screen", "tap _return_btn", "tap _footer_bar/_button_return", "tap btn_ranking_winpoint", "tap _btn_jump_own", "screen",
					"tap _btn_jump_top", "screen");

				string[] screens = output.Split("scene: ");
				// Rank 3 gives bracket 5 and rank 4 gives bracket 3, so the bracket number is
				// looked up from the rank and is not equal to it.
				Assert.Contains(USER + "_chara_ranking_no/_rank_text: 3", screens[1]);
				Assert.Contains(USER + "_get_reward_no: 5", screens[1]);
				Assert.Contains(USER + "_reward_name: 試合スキップチケット×1", screens[1]);
				Assert.Contains(USER + "_chara_ranking_no/_rank_text: 4", screens[2]);
				Assert.Contains(USER + "_get_reward_no: 3", screens[2]);
				Assert.Contains(USER + "_reward_name: スポーツドリンク×1", screens[2]);
				// Jumping to the user at rank 24 starts the page 10 rows above: row 0 is rank 24 −
				// 10 = 14, and row 10 is the user.
				Assert.Contains("WinpointRow(Clone)@0/_ranking_no: 14", screens[3]);
				Assert.Contains("WinpointRow(Clone)@10/_name: オーナー", screens[3]);
				Assert.Contains("_my_data/WinpointRow(Clone)/_ranking_no: 24", screens[3]);
				// The trailing newline keeps "1" from matching 10 to 19. The top page runs from
				// rank 1 to 20 and has no row 20.
				Assert.Contains("WinpointRow(Clone)@0/_ranking_no: 1\n", screens[4]);
				Assert.Contains("WinpointRow(Clone)@19/_ranking_no: 20", screens[4]);
				Assert.DoesNotContain("WinpointRow(Clone)@20/", screens[4]);
			}
		}
	}
}
