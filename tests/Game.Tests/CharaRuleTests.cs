/*
 * Tests chara-screen rules with master data built in memory: stat caps and training limits from
 * grow-rarity rows with the chara master as fallback, the training menu check, the skill item sort
 * and filter, and the skill sale dialog's count. Each test calls GameRun.Reset first so no master
 * data or held items carry over. SkillItems builds a shared fixture of held skill items whose ruby
 * strings, acquire times, skill types, values and costs differ so that each sort key yields a
 * distinct order. Item and Json are helpers the other test class reuses.
 */
using System.Collections.Generic;
using Chara;
using GameLib;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The chara screen's rules: the training preview's caps, the skill list's sort and filter, the skill sale's count.</summary>
	public class CharaRuleTests
	{
		const int SHOOT = (int)StdChara.PARAM_TYPE.PARAM_SHOOT;

		[Fact]
		public void TrainingRaisesAStatUpToTheCapOfTheRarityAndRankElseOfTheChara()
		{
			GameRun.Reset();
			GameMgr game = GameMgr.GetInstance();
			// Grow-rarity rows exist for rarity 3 only, so a rarity-1 chara has no row to take a
			// cap from.
			game.SetGrowRarityData(Json("""{"1":{"rarity":3,"rank":1,"exp":0,"max_param":120},"2":{"rarity":3,"rank":2,"exp":100,"max_param":140}}"""));
			game.SetCharaMasterData(new CharaMasterData(Json("""{"chara_id":1,"rarity":3,"rank":1,"max_shoot":300}""")));
			game.SetCharaMasterData(new CharaMasterData(Json("""{"chara_id":2,"rarity":1,"rank":1,"max_shoot":90}""")));
			// Shoot 100 plus training 30 gives 130 for the ranked chara; the rookie has 70 plus
			// 15, 85.
			var ranked = new StdChara.CharaDataEx(Json("""{"man_id":1,"chara_id":1,"rarity":3,"rank":2,"shoot":100,"training_shoot":30}"""));
			var rookie = new StdChara.CharaDataEx(Json("""{"man_id":2,"chara_id":2,"rarity":1,"rank":1,"shoot":70,"training_shoot":15}"""));

			// The rarity 3, rank 2 row's 140 wins over the chara master's 300.
			Assert.Equal(140, ranked.GetParamMax(SHOOT));
			// 130 plus 5 is 135, under the cap; plus 20 would be 150, so the next line expects the
			// cap of 140.
			Assert.Equal(135, ranked.GetBaseParamLimit(SHOOT, 5));
			Assert.Equal(140, ranked.GetBaseParamLimit(SHOOT, 20));
			Assert.False(ranked.IsBaseParamLimit(SHOOT));
			Assert.True(ranked.IsBaseParamLimit(SHOOT, 140));
			// With no grow row for rarity 1, the chara master's max_shoot of 90 caps 85 plus 20.
			Assert.Equal(90, rookie.GetBaseParamLimit(SHOOT, 20));
			Assert.True(rookie.IsBaseParamLimit(SHOOT, 90));
		}

		[Fact]
		public void TrainingIsOfferedUntilEveryStatTheMenuRaisesIsAtTheCap()
		{
			GameRun.Reset();
			GameMgr.GetInstance().SetGrowRarityData(Json("""{"1":{"rarity":3,"rank":1,"exp":0,"max_param":120}}"""));
			// The menu raises pass and stamina; the cap for rarity 3, rank 1 is 120.
			TrainingData.TrainingMenu menu = new TrainingData(Json("""{"menu_list":{"1":{"man_id":1,"menu":3,"pass":6,"stamina":2}}}"""))._menu_list[1];

			// Pass is at 120 but stamina is at 110, so training is still offered.
			Assert.True(Training.StdTraining.IsTraining(new StdChara.CharaDataEx(Json("""{"man_id":1,"chara_id":1,"rarity":3,"rank":1,"pass":120,"stamina":110,"dribble":50}""")), menu));
			// Pass 100 plus training 20 and stamina 120 both sit at the cap; dribble is low but
			// the menu does not raise it.
			Assert.False(Training.StdTraining.IsTraining(new StdChara.CharaDataEx(Json("""{"man_id":1,"chara_id":1,"rarity":3,"rank":1,"pass":100,"training_pass":20,"stamina":120,"dribble":50}""")), menu));
		}

		[Fact]
		public void TheSkillListSortsByEachKeyWithinTheSkillKinds()
		{
			List<int> items = SkillItems();

			// The input is shuffled and holds non-skill item 9106; every result drops it, and NONE
			// returns item-id order.
			Assert.Equal(new[] { 9101, 9102, 9103, 9104, 9105 }, SkillItemSort.SortData(SkillItemSort.SORT.NONE, SkillItemSort.FILTER.ALL, items));
			// Acquire days per item are 03, 01, 02, 05, 04 for 9101 to 9105, which gives this
			// order.
			Assert.Equal(new[] { 9102, 9103, 9101, 9105, 9104 }, SkillItemSort.SortData(SkillItemSort.SORT.GET_TIME_ASC, SkillItemSort.FILTER.ALL, items));
			Assert.Equal(new[] { 9104, 9105, 9101, 9103, 9102 }, SkillItemSort.SortData(SkillItemSort.SORT.GET_TIME_DESC, SkillItemSort.FILTER.ALL, items));
			// Follows the ruby strings each item was given in SkillItems.
			Assert.Equal(new[] { 9102, 9104, 9101, 9103, 9105 }, SkillItemSort.SortData(SkillItemSort.SORT.NAME_ASC, SkillItemSort.FILTER.ALL, items));
			Assert.Equal(new[] { 9105, 9103, 9101, 9104, 9102 }, SkillItemSort.SortData(SkillItemSort.SORT.NAME_DESC, SkillItemSort.FILTER.ALL, items));
			// Actives come first, skill_type 1 (9102) before 5 (9101), then the passives and the
			// sub-passive.
			Assert.Equal(new[] { 9102, 9101, 9103, 9104, 9105 }, SkillItemSort.SortData(SkillItemSort.SORT.TYPE_ASC, SkillItemSort.FILTER.ALL, items));
			// The descending type sort puts the sub-passive first and the actives last.
			Assert.Equal(new[] { 9105, 9103, 9104, 9101, 9102 }, SkillItemSort.SortData(SkillItemSort.SORT.TYPE_DESC, SkillItemSort.FILTER.ALL, items));
			// Actives order by val, 100 before 150.
			Assert.Equal(new[] { 9101, 9102, 9104, 9103, 9105 }, SkillItemSort.SortData(SkillItemSort.SORT.VAL_ASC, SkillItemSort.FILTER.ALL, items));
			Assert.Equal(new[] { 9102, 9101, 9103, 9104, 9105 }, SkillItemSort.SortData(SkillItemSort.SORT.VAL_DESC, SkillItemSort.FILTER.ALL, items));
			// Active costs are 2 for 9102 and 5 for 9101; the passives keep their order in both
			// directions.
			Assert.Equal(new[] { 9102, 9101, 9103, 9104, 9105 }, SkillItemSort.SortData(SkillItemSort.SORT.COST_STAMINA_ASC, SkillItemSort.FILTER.ALL, items));
			Assert.Equal(new[] { 9101, 9102, 9103, 9104, 9105 }, SkillItemSort.SortData(SkillItemSort.SORT.COST_STAMINA_DESC, SkillItemSort.FILTER.ALL, items));
		}

		[Fact]
		public void TheSkillListFilterKeepsOnlyTheChosenKind()
		{
			List<int> items = SkillItems();

			// Categories 0, 1 and 2 map to the three filters; 9106 is no skill item and appears in
			// none.
			Assert.Equal(new[] { 9101, 9102 }, SkillItemSort.SortData(SkillItemSort.SORT.NONE, SkillItemSort.FILTER.ACTIVE, items));
			Assert.Equal(new[] { 9103, 9104 }, SkillItemSort.SortData(SkillItemSort.SORT.NONE, SkillItemSort.FILTER.PASSIVE, items));
			Assert.Equal(new[] { 9105 }, SkillItemSort.SortData(SkillItemSort.SORT.NONE, SkillItemSort.FILTER.SUB_PASSIVE, items));
		}

		[Fact]
		public void TheSkillSaleCountStopsAtTheOwnedCountAndNothingOwnedRefusesIt()
		{
			GameRun.Reset();
			GameMgr.GetInstance().SetSkillData(Json("""{"401":{"skill_id":401,"skill_category":0,"item_id":9201,"skill_name":"パワーシュート","skill_rarity":1}}"""));
			// The item's effect field points at skill 401, which names item 9201.
			Item(9201, (int)ItemManager.CATEGORY.CHARA_SKILL, 401, "");
			Singleton<UserItemHolder>.GetInstance().SetItemNum("9201", 3);
			var dialog = ((GameObject)Object.Instantiate(Resources.Load("Prefabs/Confirm/DialogCharaSkillBuy"))).GetComponent<ConfirmCharaSkillBuy>();
			dialog.Init(null);

			dialog.Open(GameMgr.GetInstance().GetSkillData(401));
			TextUnit left = Common.GetFindGameObj(dialog.gameObject, "_dytext_item_num").GetComponent<TextUnit>();
			// Opening the dialog starts at one item to sell, so three held leave two.
			Assert.Equal("(剩下：3→<color=#FFDD00>2</color>)", left._text);
			// Asking for five is accepted but capped at the three held, leaving zero.
			Assert.True(dialog.UpdateNum(5));
			Assert.Equal("(剩下：3→<color=#FFDD00>0</color>)", left._text);

			Singleton<UserItemHolder>.GetInstance().SetItemNum("9201", 0);
			dialog.Open(GameMgr.GetInstance().GetSkillData(401));
			// With none held, any count is refused.
			Assert.False(dialog.UpdateNum(1));
		}

		/// <summary>Two active, two passive and one sub-passive skill items the user holds since different times, and an item that is no skill.</summary>
		static List<int> SkillItems()
		{
			GameRun.Reset();
			GameMgr.GetInstance().SetSkillData(Json("""
				{"101":{"skill_id":101,"skill_category":0,"skill_type":5,"val":100,"cost":5},
				"102":{"skill_id":102,"skill_category":0,"skill_type":1,"val":150,"cost":2},
				"201":{"skill_id":201,"skill_category":1,"shoot":20},
				"202":{"skill_id":202,"skill_category":1,"shoot":5,"pass":10},
				"301":{"skill_id":301,"skill_category":2}}
				"""));
			// Tuples are item id, skill id, ruby, and acquire day.
			var held = new[] { (9101, 101, "う", "03"), (9102, 102, "あ", "01"), (9103, 201, "え", "02"), (9104, 202, "い", "05"), (9105, 301, "お", "04") };
			foreach (var (item_id, skill_id, ruby, day) in held)
			{
				Item(item_id, (int)ItemManager.CATEGORY.CHARA_SKILL, skill_id, ruby);
				Singleton<UserItemHolder>.GetInstance().SetItemNum(item_id.ToString(), 1, "2026-01-" + day + " 12:00:00");
			}
			// Same ruby and effect as a skill item but category 0, so only its category can keep
			// it out of the results.
			Item(9106, 0, 101, "あ");
			return new List<int> { 9104, 9106, 9101, 9105, 9103, 9102 };
		}

		/// <summary>An item master row, as the master data load sets it.</summary>
		internal static void Item(int a_item_id, int a_category, int a_effect, string a_ruby)
		{
			// The ruby is used for the item name as well.
			ItemManager.SetItemData(new ItemManager.ItemData(new Dictionary<string, object> { { "item_id", a_item_id }, { "item_category", a_category }, { "item_name", a_ruby },
				{ "item_ruby", a_ruby }, { "item_text", "" }, { "max_num", 99 }, { "effect", a_effect }, { "g_ball", 10 }, { "sort_no", 1 } }));
		}

		/// <summary>A server answer or master table as the game reads it.</summary>
		internal static Dictionary<string, object> Json(string a_text)
		{
			// Parses with LitJson and converts to the dictionary form the game's constructors
			// take.
			return Common.JsonData2DictionaryEx(LitJson.JsonMapper.ToObject(a_text));
		}
	}
}
