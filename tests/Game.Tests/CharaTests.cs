/*
 * Plays the chara screens end to end with PlayerRun. Each test boots, opens one of the club house
 * chara menu buttons, taps through a feature, and checks the printed screen lines and the user
 * record kept by the run's server. Play adds the boot taps for a run's first play; later plays in
 * the same run start from the single title tap. Chara reads one chara of that record by its man
 * id, so the asserts see what the server saved.
 */
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace Game.Tests
{
	/// <summary>The characters: from the owner room's club house into the chara scene and the players book, as a user goes.</summary>
	public class CharaTests
	{
		static readonly string[] BOOT = { "tap Touch to Start", "tap _ok_btn", "tap _end_btn", "tap _button_tutorial_skip" };
		/// <summary>
		/// An index such as "[1]" is appended to pick the menu button.
		/// </summary>
		const string MENU = "tap _club_house/_chara_status/_chara_menu/_menu_button";

		static string Play(PlayerRun a_run, params string[] a_commands)
		{
			return a_run.PlayCleanly(BOOT.Concat(a_commands).ToArray());
		}

		static JsonNode Chara(PlayerRun a_run, int a_man_id)
		{
			return a_run.Server.ReadUser()["chara"][a_man_id.ToString()];
		}

		[Fact]
		public void TheStatusTalksItsLinesInTurnAndSavesTheFavouriteAndTheRental()
		{
			using (var run = new PlayerRun())
			{
				run.Play(BOOT);
				// Chara 2 starts as the rental and chara 1 does not, so the swap below is visible.
				run.Server.EditUser(a_user => { a_user["chara"]["1"]["rental"] = 0; a_user["chara"]["2"]["rental"] = 1; });

				string output = run.Play("tap Touch to Start", MENU + "[1]", "tap _chara_status/_button_status_talk", "screen", "tap _chara_status/_button_status_talk",
					"tap _chara_status/_button_status_favorite", "tap _chara_status/_button_rental", "screen", "tap _chara_menu/_list_button", "screen");

				Assert.Contains("_status_info/_name_text: 赤井 ひなた", output);
				const string LINE = "_chara_status/_navi_chara_status/_message: ";
				// Keeps the text after the marker on each message line, in order. The two talk
				// taps must show these two lines, one per tap.
				Assert.Equal(new[] { "特訓、付き合ってくれる？", "今日も練習がんばろうね！" }, output.Split("\n").Where(l => l.Contains(LINE)).Select(l => l.Substring(l.IndexOf(LINE) + LINE.Length)));
				// After the list button, the last scene line of the output must be chara_list.
				Assert.EndsWith("scene: chara_list", output.Split("\n").Last(l => l.StartsWith("scene:")));
				// One rental tap on chara 1 moved the rental from chara 2 to it.
				Assert.Equal(1, (int)Chara(run, 1)["rental"]);
				Assert.Equal(0, (int)Chara(run, 2)["rental"]);
				Assert.Equal(0, (int)Chara(run, 1)["favorite"]);
			}
		}

		[Fact]
		public void TrainingRaisesTheStatsThePreviewShowedAndTheTokenNeedsHearts()
		{
			using (var run = new PlayerRun())
			{
				string output = Play(run, MENU + "[4]", "tap CharaTrainingMenuUnit(Clone)@0/_button_training_off", "tap _chara_training/_button_training", "screen",
					"tap _button_normal", "screen");

				// The preview and the result dialog must show the same value for the first stat.
				Assert.Contains("DialogCharaTraining(Clone)/_text_param_after[0]: 53", output);
				Assert.Contains("DialogCharaTrainingResult(Clone)/_text_param_after[0]: 53", output);
				Assert.Equal(6, (int)Chara(run, 1)["training_shoot"]);
				// Three training menus are still listed after the training.
				Assert.Equal(3, run.Server.ReadUser()["training_menu"].AsObject().Count);

				// Hearts are set below the token cost of 5 that the next play checks.
				run.Server.EditUser(a_user => a_user["heart"] = 2);
				output = run.Play("tap Touch to Start", MENU + "[4]", "tap CharaTrainingMenuUnit(Clone)@0/_button_training_off", "tap _chara_training/_button_training",
					"screen", "tap _button_token");

				// The token button is not tappable, and the "no active object" line shows the tap
				// found it hidden.
				Assert.DoesNotContain("_button_token [tap]", output);
				Assert.Contains("_obj_button_token_ng/_text_cost_token_ng: 5", output);
				Assert.Contains("no active object _button_token", output);
				// Neither the hearts nor the menu list changed.
				Assert.Equal(2, (int)run.Server.ReadUser()["heart"]);
				Assert.Equal(3, run.Server.ReadUser()["training_menu"].AsObject().Count);
			}
		}

		[Fact]
		public void ASkillIsEquippedRemovedAndSold()
		{
			using (var run = new PlayerRun())
			{
				string output = Play(run, MENU + "[1]", "tap _skill_frame[1]/_obj_empty/_button_equip", "tap CharaSkillEquipUnit(Clone)@0/_button[0]", "tap _button_equip_after", "screen");

				Assert.Contains("_skill_frame[1]/_obj_equip/_text_skill_name: パワーシュート", output);
				// Slot "13" of the learned skills holds the equipped skill 1001.
				Assert.Equal(1001, (int)Chara(run, 1)["lern_skill"]["13"]["skill_id"]);

				output = run.Play("tap Touch to Start", MENU + "[1]", "tap _skill_frame[1]/_obj_equip/_button_remove", "tap _chara_skill/_button_remove",
					"tap DialogCharaSkillRemove(Clone)/_button_remove", "tap _chara_skill/_button_mode_buy", "tap CharaSkillEquipUnit(Clone)@0/_button_buy",
					"tap _button_select_num", "tap _obj_buy_confirm/_button_buy", "screen");

				Assert.DoesNotContain("_skill_frame[1]/_obj_equip/_text_skill_name", output);
				// Removing the skill leaves -1 in that slot.
				Assert.Equal(-1, (int)Chara(run, 1)["lern_skill"]["13"]["skill_id"]);
				Assert.Equal(40, (int)run.Server.ReadUser()["heart"]);
				Assert.Equal(10500, (int)run.Server.ReadUser()["gp"]);
				Assert.Equal(1, (int)run.Server.ReadUser()["items"]["1001"]);
			}
		}

		[Fact]
		public void APresentRaisesTheAffectionThatTheCostumeConverts()
		{
			using (var run = new PlayerRun())
			{
				string output = Play(run, MENU + "[2]", "tap CharaItemUnit(Clone)@1/_button_present", "tap _button_present_single", "screen");

				Assert.Contains("DialogCharaResult(Clone)/_text_favor_up: 10", output);
				// One item 101 went into the single present.
				Assert.Equal(29, (int)run.Server.ReadUser()["items"]["101"]);
				Assert.Equal(10, (int)Chara(run, 1)["appearance_data"]["0000"]["favor"]);

				// Gives the base costume 150 affection. Each of the two plus taps below moves one
				// point to costume 0102.
				run.Server.EditUser(a_user => a_user["chara"]["1"]["appearance_data"]["0000"]["favor"] = 150);
				output = run.Play("tap Touch to Start", MENU + "[0]", "tap CharaAppearanceUnit(Clone)@1/_button_favor", "tap _favor_plus_minus/_plus_minus/_button_plus",
					"tap _favor_plus_minus/_plus_minus/_button_plus", "screen", "tap _button_favor_convert", "screen");

				// 150 - 2 = 148 stays and 2 move over, both on screen and in the saved record.
				Assert.Contains("_favor_plus_minus/_text_favor_from: 148", output);
				Assert.Contains("_favor_plus_minus/_text_favor_to: 2", output);
				Assert.Equal(148, (int)Chara(run, 1)["appearance_data"]["0000"]["favor"]);
				Assert.Equal(2, (int)Chara(run, 1)["appearance_data"]["0102"]["favor"]);
			}
		}

		[Fact]
		public void ThePlayersBookStepsToTheNextCharaAndOpensItsCharaScene()
		{
			using (var run = new PlayerRun())
			{
				string output = Play(run, MENU + "[5]", "tap _button_status_chara_next", "screen", "tap _button_status_training", "screen");

				Assert.Contains("scene: players_book", output);
				Assert.Contains("_obj_status_info_0/_name/_text_name: 青木 すず", output);
				// The training button leaves for the chara scene, which shows the chara the book
				// stepped to.
				Assert.EndsWith("scene: chara", output.Split("\n").Last(l => l.StartsWith("scene:")));
				Assert.Contains("CharaManager/_chara_status/_status_info/_name_text: 青木 すず", output);
			}
		}
	}
}
