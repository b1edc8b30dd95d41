using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The result of a played league match, as the match scene posts it.</summary>
	public class LeagueResultTests
	{
		static readonly string[] BOOT = { "tap Touch to Start", "tap _ok_btn", "tap _end_btn", "tap _button_tutorial_skip" };

		/// <summary>Submits a semi-auto match of the division with the first rental, posts its end as the match scene does, and opens the result.</summary>
		static void PlayMatch(Player.Player a_player, int a_division_index)
		{
			foreach (string command in new[] { "tap _onwerRoomBh/_btnLeague", "tap League2DivisionOne(Clone)@" + a_division_index, "tap _case_can_play/btn_game_start",
				"tap League2RentalOne(Clone)@0", "tap btn_decide", "tap btn_semiauto", "tap gameStartSubmit/btn_gamestart", "wait 60" })
			{
				a_player.Run(command);
			}
			var handler = new HttpClientHandler { ServerCertificateCustomValidationCallback = (a_message, a_cert, a_chain, a_errors) => true };
			using (var client = new HttpClient(handler))
			{
				client.PostAsync("https://127.0.0.1:" + a_player.Server.HttpsPort + "/web/league2/exe_result_league_game.php", new FormUrlEncodedContent(new System.Collections.Generic.Dictionary<string, string>())).Result.EnsureSuccessStatusCode();
			}
			Engine.LoadScene("league2_result");
			Player.Player.Settle(30000);
		}

		[Fact]
		public void ALastGameWonWithARentalShowsTheIncomeTheRewardsThePromotionAndAsksTheRentalOwnerOnce()
		{
			string data = Path.Combine(Path.GetTempPath(), "game-tests", System.Guid.NewGuid().ToString("N"));
			using (var player = new Player.Player(data, true))
			{
				foreach (string command in BOOT) player.Run(command);
				player.Server.EditUser(a_user =>
				{
					a_user["rental_point"] = 10;
					a_user["league"] = new JsonObject { ["division"] = new JsonObject(), ["play_data"] = new JsonArray(), ["team_btl"] = new JsonObject(),
						["friendmatch_regist"] = new JsonArray(), ["friendmatch_history"] = new JsonArray(), ["first_win"] = 0,
						["dragon"] = new JsonObject { ["max_point"] = 0, ["points"] = new JsonArray() } };
					foreach (int division in new[] { 1, 2, 3 })
					{
						a_user["league"]["division"]["1:" + division] = new JsonObject { ["league_id"] = 1, ["division_id"] = division, ["league_type"] = 0,
							["play_flg"] = division == 3 ? 1 : 0, ["division_cnt"] = division == 3 ? 4 : 0, ["now_win_point"] = division == 3 ? 9 : 0, ["championship_num"] = division == 3 ? 0 : 1 };
					}
				});
				int hearts = (int)player.Server.ReadUser()["heart"];
				PlayMatch(player, 0);
				string output = string.Concat(new[] { "wait 90", "screen", "tap Scene/btn_next", "screen", "tap CharaConfirmSet/btn_next", "screen", "tap RewardConfirmSet/btn_next",
					"wait 90", "screen", "tap btn_applicate", "screen", "tap btn_go_league", "screen", "tap dialog_league/btn_ok", "screen" }.Select(player.Run));

				Assert.DoesNotContain("error in the game", output);
				string[] screens = output.Split("scene: ");
				Assert.Contains("Scene/header/right/_dytext_owner_name: 青山", screens[1]);
				Assert.Contains("fan/animation_root/_dytext_amount: +", screens[1]);
				Assert.Contains("mvp/_dytext_name: ", screens[2]);
				Assert.Contains("members/member13/_dytext_name: 緑川 あおい", screens[2]);
				Assert.Contains("reward_confirm_icon(Clone)", screens[3]);
				Assert.Contains("rentalPoint/_dytext_point: 20/50", screens[4]);
				Assert.Contains("friend_owner/animation_root/_dytext_friend_name: 赤坂", screens[4]);
				Assert.DoesNotContain("btn_applicate [tap]", screens[5]);
				Assert.Contains("dialog_league/_dytext_title: 初優勝！", screens[6]);
				Assert.Contains("scene: league2_select", "scene: " + screens[7]);
				var user = player.Server.ReadUser();
				Assert.Equal(hearts + 5 + 30, (int)user["heart"]);
				Assert.Equal(1, (int)user["league"]["division"]["1:3"]["championship_num"]);
				Assert.NotNull(user["league"]["division"]["2:1"]);
				Assert.Equal(-1, (int)user["league_state"]);
				Assert.All(user["fan_point"][System.DateTime.Now.ToString("yyyy-MM")].AsObject(), a_fan => Assert.True((int)a_fan.Value > 0));
				Assert.Equal(0, (int)Assert.Single(user["win_point_log"].AsArray())["exhibition_id"]);

				Engine.LoadScene("league2_result");
				Player.Player.Settle(30000);
				string again = string.Concat(new[] { "wait 90", "tap Scene/btn_next", "tap CharaConfirmSet/btn_next", "tap RewardConfirmSet/btn_next", "wait 90", "tap btn_applicate", "screen" }.Select(player.Run));
				Assert.Contains("btn_applicate [tap]", again);
				Assert.Single(player.Server.ReadUser()["friend_requests"].AsArray());
			}
		}

		[Fact]
		public void TheDaysFirstWinShowsItsBonusAndASecondWinThatDayDoesNot()
		{
			string data = Path.Combine(Path.GetTempPath(), "game-tests", System.Guid.NewGuid().ToString("N"));
			using (var player = new Player.Player(data, true))
			{
				foreach (string command in BOOT) player.Run(command);
				player.Server.EditUser(a_user => { foreach (var chara in a_user["chara"].AsObject()) chara.Value["training_shoot"] = 10000; });
				PlayMatch(player, 2);
				player.Run("wait 90");
				bool first = GameObject.Find("initial_bounus/motion_base/TextSet/doubleEvent") != null;
				foreach (string command in new[] { "tap Scene/btn_next", "tap CharaConfirmSet/btn_next", "tap RewardConfirmSet/btn_next", "wait 90", "tap btn_go_league" }) player.Run(command);
				Engine.LoadScene("ownerroom");
				Player.Player.Settle(30000);
				PlayMatch(player, 2);
				player.Run("wait 90");

				Assert.True(first);
				Assert.Null(GameObject.Find("initial_bounus/motion_base/TextSet/doubleEvent"));
				Assert.NotNull(GameObject.Find("initial_bounus/motion_base/TextSet/singleEvent"));
				Assert.Equal(2, player.Server.ReadUser()["win_point_log"].AsArray().Count(a_log => (int)a_log["result"] == 1 || (int)a_log["result"] == 3));
			}
		}
	}
}
