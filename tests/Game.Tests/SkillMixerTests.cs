/*
 * Drives the skill mixer through scripted user input: PlayerRun plays tap and screen commands
 * against the game and a server whose saved user data the tests read and edit. The first test
 * mixes once for free and then pays hearts, checking the dumped screens and the final hearts and
 * item counts; the second seeds the user so only the paid path is open and checks the list, rate
 * and cost; the last sorts mixer skills by owned count without the UI.
 */
using System.Collections.Generic;
using System.Linq;
using GameLib;
using SkillMixer;
using Xunit;

namespace Game.Tests
{
	/// <summary>The skill mixer from the owner room, as a user goes.</summary>
	public class SkillMixerTests
	{
		/// <summary>
		/// Taps from the title through the first dialogs and the tutorial skip into the owner
		/// room's mixer button.
		/// </summary>
		static readonly string[] BOOT = { "tap Touch to Start", "tap _ok_btn", "tap _end_btn", "tap _button_tutorial_skip", "tap _onwerRoomBh/_btnSkillMixer" };

		static string[] Plus(int a_unit, int a_times)
		{
			// Taps the plus button of the list unit at index a_unit, a_times times.
			return Enumerable.Repeat("tap CharaSkillcompotionUnit(Clone)@" + a_unit + "/_plus_minus_btn/_button_plus", a_times).ToArray();
		}

		[Fact]
		public void FiveSkillsMixFreeThenForHearts()
		{
			using (var run = new PlayerRun())
			{
				// Four pluses are not enough to open the dialog; a fifth is. The paid round mixes
				// four of unit 2 with one of unit 0.
				string output = run.Play(BOOT.Concat(Plus(1, 4)).Concat(new[] { "tap _mix_btn", "screen" }).Concat(Plus(1, 1))
					.Concat(new[] { "tap _mix_btn", "tap _composition_dialog/_button_mix", "tap _screen_btn", "screen", "tap _resutl_dialog/_button_close" })
					.Concat(Plus(2, 4)).Concat(Plus(0, 1)).Concat(new[] { "tap _mix_btn_pay", "screen", "tap _composition_dialog/_button_mix", "tap _screen_btn", "screen" }).ToArray());

				// The output is split at each scene marker and checked by index against the screen
				// commands in order.
				string[] screens = output.Split("scene: ");
				Assert.DoesNotContain("error in the game", output);
				Assert.DoesNotContain("_composition_dialog", screens[1]);
				Assert.Contains("_resutl_dialog/_text_skill_name: パス強化 Lv2", screens[2]);
				// The paid mix asks 10 hearts.
				Assert.Contains("_composition_dialog/_obj_pay/_text_heart: 10", screens[3]);
				Assert.Contains("_resutl_dialog/_text_skill_name: シュート＆ドリブル強化 Lv2", screens[4]);
				var items = run.Server.ReadUser()["items"];
				Assert.Equal(40, (int)run.Server.ReadUser()["heart"]);
				// Counts left for the five items after both mixes.
				Assert.Equal(new[] { 0, 1, 0, 1, 1 }, new[] { "1002", "1003", "1004", "1012", "1015" }.Select(a_id => (int)items[a_id]));
			}
		}

		[Fact]
		public void OnlyPassiveSkillsUpToLevelFiveAreListedAndTheRateAndCostFollowTheirLevels()
		{
			using (var run = new PlayerRun())
			{
				run.Play(BOOT);
				// Four of item 1002 with 1011 and 1021, and today's free mix marked as used, so
				// only the paid button works.
				run.Server.EditUser(a_user =>
				{
					a_user["items"]["1002"] = 4;
					a_user["items"]["1011"] = 1;
					a_user["items"]["1021"] = 1;
					a_user["skill_mixer_free"] = new System.Text.Json.Nodes.JsonObject { ["date"] = System.DateTime.Now.ToString("yyyy-MM-dd"), ["used"] = 1 };
				});

				// Four of unit 0 and one of unit 3 make the five for a paid mix.
				string output = run.Play(new[] { "tap Touch to Start", "tap _onwerRoomBh/_btnSkillMixer", "screen" }.Concat(Plus(0, 4)).Concat(Plus(3, 1))
					.Concat(new[] { "tap _mix_btn_pay", "screen" }).ToArray());

				Assert.DoesNotContain("error in the game", output);
				// That name must not show in the list or dialog.
				Assert.DoesNotContain("パワーシュート", output);
				Assert.DoesNotContain("Lv6", output);
				Assert.Contains("CharaSkillcompotionUnit(Clone)@3/_text_skill_name: シュート強化 Lv2 ×1", output);
				Assert.Contains("_composition_dialog/_text_skill_name: シュート強化 Lv3", output);
				Assert.Contains("_composition_dialog/_text_success_rate: 96%", output);
				Assert.Contains("_composition_dialog/_obj_pay/_text_heart: 12", output);
			}
		}

		[Fact]
		public void TheOwnedCountSortPutsTheFewestFirstRisingAndTheMostFirstFalling()
		{
			GameRun.Reset();
			var skills = new List<MixerSkillData>();
			foreach (var (item_id, num) in new[] { (9301, 1), (9302, 6), (9303, 4) })
			{
				CharaRuleTests.Item(item_id, (int)ItemManager.CATEGORY.CHARA_SKILL, item_id, "");
				// Each skill's item id is also its skill id, so the sort result can be read off as
				// ids.
				skills.Add(new MixerSkillData { _num = num, _skill_data = new SkillData(CharaRuleTests.Json("{\"skill_id\":" + item_id + ",\"skill_category\":1,\"item_id\":" + item_id + "}")) });
			}

			// Owned counts 1, 6 and 4 sort to 1, 4, 6 rising and 6, 4, 1 falling.
			Assert.Equal(new[] { 9301, 9303, 9302 }, SkillMixerSort.SortData(SkillMixerSort.SORT.NUM_ASC, skills));
			Assert.Equal(new[] { 9302, 9303, 9301 }, SkillMixerSort.SortData(SkillMixerSort.SORT.NUM_DESC, skills));
		}
	}
}
