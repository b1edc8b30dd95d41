/*
 * Drives the challenge screens end to end. Each test boots a PlayerRun, plays tap and screen
 * commands, and checks both the printed screens and the user record kept by the run's server. A
 * test can seed that record with EditUser before playing, and reads it back with ReadUser to see
 * what a claim saved. The output is split on the "scene: " marker, so screens[n] is the text after
 * the n-th marker.
 */
using System;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	/// <summary>The challenges from the owner room, as a user goes.</summary>
	public class ChallengeTests
	{
		/// <summary>
		/// Taps through the title, the start-up buttons and the tutorial skip. Later plays in the
		/// same run repeat only the first tap.
		/// </summary>
		static readonly string[] BOOT = { "tap Touch to Start", "tap _ok_btn", "tap _end_btn", "tap _button_tutorial_skip" };
		const string DAILY = "ChallengeDaily/_scroll_list/ChallengeRow(Clone)@";
		const string TOTAL = "ChallengeTotal/_scroll_list/ChallengeRow(Clone)@";

		[Fact]
		public void ATrainingClearsTheDailyChallengeWhoseRewardIsClaimedAndAnotherIsOpened()
		{
			using (var run = new PlayerRun())
			{
				// One normal training from the chara menu's fifth button counts toward the daily
				// training challenge before the challenge screen is opened.
				run.PlayCleanly(BOOT.Concat(new[] { "tap _club_house/_chara_status/_chara_menu/_menu_button[4]", "tap CharaTrainingMenuUnit(Clone)@0/_button_training_off",
					"tap _chara_training/_button_training", "tap _button_normal" }).ToArray());
				// Gold is read after the training, so the only later change the last assert allows
				// for is the 500 of the claimed reward.
				int gold = (int)run.Server.ReadUser()["gp"];
				string output = run.PlayCleanly("tap Touch to Start", "screen", "tap _onwerRoomBh/_btnChallenge", "screen", "tap " + DAILY + "0/_uncomplete/_recieve_btn", "screen",
					"tap ChallengeRecieveReward(Clone)/_button_close", "tap _tab[2]", "tap " + TOTAL + "0/_uncomplete/_detail_btn", "screen", "tap ChallengeDetail(Clone)/_button_close",
					"tap _footer_bar/_button_return", "screen");

				string[] screens = output.Split("scene: ");
				Assert.Contains("_btnChallenge/_num_text: 1", screens[1]);
				Assert.Contains(DAILY + "0/_name: 特訓1次", screens[2]);
				Assert.Contains(DAILY + "0/_value: 1/1", screens[2]);
				Assert.Contains("ChallengeRecieveReward(Clone)/_name: G×500", screens[3]);
				// Once the reward is claimed, no row may still offer a receive button.
				Assert.DoesNotContain("_uncomplete/_recieve_btn [tap]", screens[3]);
				Assert.Contains("ChallengeDetail(Clone)/_challenge_text: 在聯盟中完成1場比賽", screens[4]);
				Assert.Contains("_btnChallenge/_num_text: 0", screens[5]);
				Assert.Equal(gold + 500, (int)run.Server.ReadUser()["gp"]);
			}
		}

		[Fact]
		public void AStageIsClearedAtItsConditionAClaimMovesToTheNextStageAndTheDailyOnesStartAgainAtTheResetHour()
		{
			using (var run = new PlayerRun())
			{
				run.PlayCleanly(BOOT);
				// Seeds 5 league plays and 2 trainings, and puts challenge 102 at stage 2 with an
				// old day so the daily ones are due to restart.
				run.Server.EditUser(a_user =>
				{
					a_user["challenge"]["count"]["league_play"] = 5;
					a_user["challenge"]["count"]["training"] = 2;
					a_user["challenge"]["user"]["102"]["now_stage"] = 2;
					a_user["challenge"]["user"]["102"]["day"] = "2020-01-01 05:00:00";
				});
				int heart = (int)run.Server.ReadUser()["heart"];
				DateTime now = DateTime.Now;
				// The next reset is 05:00 today before five o'clock, else 05:00 tomorrow (29 hours
				// after midnight). At 14:30 that is 14 h 30 min away, so the end time must begin
				// "14:".
				DateTime reset = now.Date.AddHours(now.Hour < 5 ? 5 : 29);
				string output = run.PlayCleanly("tap Touch to Start", "tap _onwerRoomBh/_btnChallenge", "screen", "tap " + TOTAL + "0/_uncomplete/_recieve_btn",
					"tap ChallengeRecieveReward(Clone)/_button_close", "screen", "tap _recieve_all", "screen");

				string[] screens = output.Split("scene: ");
				Assert.Contains(TOTAL + "0/_name: 在聯盟中完成1場比賽", screens[1]);
				// Row 3 shows the 2 seeded trainings against a goal of 3, so it offers only its
				// detail button.
				Assert.Contains(TOTAL + "3/_value: 2/3", screens[1]);
				Assert.Contains(TOTAL + "3/_uncomplete/_detail_btn [tap]", screens[1]);
				Assert.DoesNotContain(TOTAL + "3/_uncomplete/_recieve_btn", screens[1]);
				Assert.Contains(DAILY + "1/_name: 特訓1次", screens[1]);
				// Daily row 1 reads 0/1 although 2 trainings are counted, which shows its count
				// restarted.
				Assert.Contains(DAILY + "1/_value: 0/1", screens[1]);
				Assert.Contains(DAILY + "0/_end_time: " + (reset - now).Hours.ToString("00") + ":", screens[1]);
				Assert.Contains(TOTAL + "0/_name: 在聯盟中完成5場比賽", screens[2]);
				Assert.Contains(TOTAL + "0/_value: 5/5", screens[2]);
				Assert.Contains("_dialog_all_recieve/_reward_text: スポーツドリンク×1\\nハート×10", screens[3]);
				Assert.Contains("_name: 在聯盟中完成10場比賽", screens[3]);
				var user = run.Server.ReadUser();
				// Stage 3 matches the row that now names 10 matches: one step for the single claim
				// and one for the receive-all.
				Assert.Equal(3, (int)user["challenge"]["user"]["1"]["now_stage"]);
				// Of these 15 hearts, the receive-all dialog lists 10.
				Assert.Equal(heart + 15, (int)user["heart"]);
			}
		}
	}
}
