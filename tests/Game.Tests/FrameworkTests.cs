/*
 * Tests the game's framework against the test engine: a tap reaching a button's action, a
 * fade-driven scene change carrying parameters and saving settings, encrypted master tables read
 * by the master data load, reward lists, and the HTTP loader against a local server. Each test
 * resets game state first; scene and server tests step frames with GameRun.RunUntil until a
 * condition holds, and tests that change scenes or make requests finish by checking that the
 * engine logged no errors.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GameLib;
using Other;
using Setting;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The game's framework: taps, scene changes, master data and web requests.</summary>
	public class FrameworkTests
	{
		[Fact]
		public void TapOnAButtonCallsItsAction()
		{
			GameRun.Reset();
			var button = new GameObject("button").AddComponent<ButtonAction>();
			int pressed = 0;
			button.SetActionFunction(() => pressed++);
			Engine.RunFrame();

			Engine.Tap(button.gameObject);

			Assert.Equal(1, pressed);
		}

		[Fact]
		public void LoadLevelEndsTheSceneAndStartsTheNextWithItsParameters()
		{
			GameRun.Reset();
			// Builds each scene's manager with install and login checks turned off, so the scene
			// starts without them.
			Engine.SceneBuilder = a_name =>
			{
				if (a_name == "setting") GameRun.SceneObject<SettingManager>(("_is_install", false), ("_is_check_login", false));
				if (a_name == "menu") GameRun.SceneObject<OtherMenuManager>(("_is_install", false), ("_is_check_login", false));
			};
			Engine.LoadScene("setting");
			GameRun.RunUntil(() => CommonManager.Instance is SettingManager s && s.IsUpdateScene());
			AudioManager.SetBGM_Volume(0.25f);

			// The %2 suffix is checked below as parameter 0 of the next scene, apart from the
			// level name.
			SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel("menu%2", 0.2f, -0.2f);
			GameRun.RunUntil(() => CommonManager.Instance is OtherMenuManager m && m.IsUpdateScene() && !FadeManager.isFade());

			Assert.Equal("menu", Application.loadedLevelName);
			Assert.Equal(2, CommonManager.Instance.GetParamInt(0));
			Assert.Equal("setting", FadeManager.GetInstance().GetBackScenePeek());
			// The volume set before the change is read back from the saved user file, so the scene
			// change wrote it.
			var saved = new LocalData(Common.GetLocalFilePath("user_data.dat"));
			saved.Load();
			Assert.Equal(0.25f, saved._volume_bgm);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void MasterTablesInTheCipherFormatAreReadByTheMasterDataLoad()
		{
			GameRun.Reset();
			var tables = new Dictionary<string, string>
			{
				{ "chara_data_m", "{\"1\":{\"chara_id\":1,\"name\":\"Hina\",\"rarity\":3,\"shoot\":40}}" },
				{ "item_data_m", "{}" },
				{ "chara_grow_rarity_data_m", "{}" },
				{ "chara_grow_data_m", "{}" },
				{ "chara_appearance_data_m", "{}" },
				{ "skill_sub_passive_node_data_m", "{}" },
				{ "skill_active_data_m", "{\"101\":{\"skill_id\":101,\"skill_name\":\"Long Shot\",\"val\":12}}" },
				{ "skill_passive_data_m", "{}" },
				{ "skill_sub_passive_data_m", "{}" },
			};
			System.IO.Directory.CreateDirectory(Common.GetLocalInstallFilePath("db"));
			// All nine tables the load reads are written, unused ones as empty objects, each
			// encrypted with the same key.
			foreach (var table in tables) TextUtil.SaveTextFile_Cryptography(Common.GetLocalInstallFilePath("db/" + table.Key + ".dat"), table.Value, "YOUR_16CHAR_KEY_");
			// The plain chara name must not show in the file, proving it was stored encrypted.
			Assert.DoesNotContain("Hina", System.IO.File.ReadAllText(Common.GetLocalInstallFilePath("db/chara_data_m.dat")));

			GameMgr game = GameMgr.GetInstance();
			// The load method is private, so reflection calls it.
			typeof(GameMgr).GetMethod("LoadMasterData2Sub", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(game, null);

			Assert.Equal("Hina", game.GetCharaMasterData(1)._name);
			Assert.Equal(3, game.GetCharaMasterData(1)._rarity);
			Assert.Equal("Long Shot", game.GetSkillData(101)._skill_name);
			// Only skill 101 was in the table, so 102 is absent.
			Assert.Null(game.GetSkillData(102));
		}

		[Fact]
		public void ARewardListKeepsTheCountOfEachEntryOfTheSameObject()
		{
			GameRun.Reset();
			GameMgr game = GameMgr.GetInstance();
			// Registers object type 3, id 0 so the reward strings below resolve.
			game.SetObjectData2(3, 0, null);

			// Entries split at | and fields at commas; two entries for the same object keep 100
			// and 500 apart instead of merging.
			Assert.Equal(new[] { 100, 500 }, game.ConvertObjectDataList("3,0,100|3,0,500").Select(a_reward => a_reward._num));
		}

		[Fact]
		public void ALoaderHandsEachAnswerToItsKeyAndAnErrorToTheErrorPanel()
		{
			GameRun.Reset();
			// broken.php answers res_code 1; other paths echo the path and the n field back with
			// res_code 0.
			using (var server = new Loopback((a_path, a_form) => a_path.EndsWith("broken.php")
				? "{\"res_code\":1}"
				: "{\"res_code\":0,\"echo\":\"" + a_path + ":" + a_form["n"] + "\",\"n\":" + a_form["n"] + "}"))
			{
				// Points server URLs at the local server.
				Common.web_domain = server.Url;
				var loader = new HttpLoader();
				loader.Startup();
				loader.AddRequest("a", Common.GetWebServerURL("web/a.php"), new Dictionary<string, object> { { "n", 1 } });
				loader.AddRequest("b", Common.GetWebServerURL("web/b.php"), new Dictionary<string, object> { { "n", 2 } });
				loader.StartRequest();
				GameRun.RunUntil(loader.IsCmpAll);

				Assert.Equal("/web/a.php:1", loader.GetResponceData("a")["echo"]);
				Assert.Equal(2, loader.GetResponceData("b")["n"]);
				Assert.Null(Object.FindObjectOfType<ErrorPanel>());
				Assert.Empty(Engine.Errors);

				var failing = new HttpLoader();
				failing.Startup();
				failing.AddRequest("c", Common.GetWebServerURL("web/broken.php"), new Dictionary<string, object>());
				failing.StartRequest();
				// A failing answer brings up the error panel, and the loader never reports all
				// requests complete.
				GameRun.RunUntil(() => Object.FindObjectOfType<ErrorPanel>() != null);
				Assert.False(failing.IsCmpAll());
			}
		}
	}
}
