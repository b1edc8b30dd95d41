using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GameLib;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// inside the namespace, so that LeagueGame2, Chara and Player name the match's classes, not the namespaces of the same names
	using LeagueGame2;

	/// <summary>The league match's rules: the team AI's marking, the dribble battle, the corner kick, the PK shoot-out.</summary>
	public class LeagueGameRuleTests
	{
		/// <summary>The 4-4-2 of the formation master (1:GK, 2-5:DF, 6-9:MF, 10-11:FW).</summary>
		const string FORMATION = """
			{"pos1_x":50,"pos1_y":5,"lpos1":"GK","pos2_x":15,"pos2_y":25,"lpos2":"DF","pos3_x":38,"pos3_y":20,"lpos3":"DF","pos4_x":62,"pos4_y":20,"lpos4":"DF",
			"pos5_x":85,"pos5_y":25,"lpos5":"DF","pos6_x":15,"pos6_y":55,"lpos6":"MF","pos7_x":38,"pos7_y":50,"lpos7":"MF","pos8_x":62,"pos8_y":50,"lpos8":"MF",
			"pos9_x":85,"pos9_y":55,"lpos9":"MF","pos10_x":38,"pos10_y":80,"lpos10":"FW","pos11_x":62,"pos11_y":80,"lpos11":"FW"}
			""";

		[Fact]
		public void AtMostTwoMarkTheBallHolderAndAThirdDropsTheMarkerFarthestFromTheBall()
		{
			LeagueGame2 league = Match((a_is_enemy, a_index) => (0, 0, 0, 0));
			Chara holder = league.GetBallChara();
			Chara[] defenders = league.GetEnemyAry();
			float[] distances = { 100, 150, 50, 20 };
			for (int i = 0; i < distances.Length; i++) defenders[i + 1].SetPos(holder._pos + new Vector2(distances[i], 0));
			TeamAI team_ai = new TeamAI();
			team_ai.Startup(league);

			for (int i = 1; i <= 3; i++) team_ai.AddDefenceChara(defenders[i]);
			Assert.Equal(2, team_ai.GetDefenceCharaNum());
			Assert.Contains(defenders[1], team_ai.GetDefenceCharaAry());
			Assert.Contains(defenders[3], team_ai.GetDefenceCharaAry());

			team_ai.AddDefenceChara(defenders[4]);
			Assert.Equal(2, team_ai.GetDefenceCharaNum());
			Assert.Contains(defenders[3], team_ai.GetDefenceCharaAry());
			Assert.Contains(defenders[4], team_ai.GetDefenceCharaAry());
		}

		[Fact]
		public void AMuchBetterDribblerWinsFarMoreOftenAndTheWinnerHasTheBallWhileTheLoserIsStopped()
		{
			// 1P's forward 9 and 2P's centre back 2 dribble 100 with technic 20, the others the reverse: 1P's 9 against 2P's 2 is the much better dribbler, 1P's 10 against 2P's 3 the much worse
			LeagueGame2 league = Match((a_is_enemy, a_index) => a_index == (a_is_enemy ? 2 : 9) ? (0, 100, 0, 20) : (0, 20, 0, 100));
			Chara[] players = league.CreatePlayingPlayerAry();
			Chara[] enemies = league.GetEnemyAry();

			int strong_wins = 0, weak_wins = 0;
			for (int i = 0; i < 100; i++)
			{
				strong_wins += DribbleBtl(league, players[9], enemies[2]) ? 1 : 0;
				weak_wins += DribbleBtl(league, players[10], enemies[3]) ? 1 : 0;
			}
			Assert.True(strong_wins > 3 * weak_wins, "strong " + strong_wins + " weak " + weak_wins);
		}

		[Fact]
		public void ACornerKickGivesTheBallToTheBestPasserAtTheCornerGathersTheOthersAtTheGoalAndPassesIntoTheArea()
		{
			// the keeper passes best of all but does not kick; 1P's 6 and 2P's 7 are the best outfield passers
			foreach (bool is_enemy in new[] { false, true })
			{
				LeagueGame2 league = Match((a_is_enemy, a_index) => (50, 50, a_index == 0 ? 99 : (a_index == (a_is_enemy ? 7 : 6) ? 90 : 50), 50));
				Set(league, "_action_select_ui", UnityEngine.Object.Instantiate(Resources.Load("League/ActionSelectUI")));
				CmdUIMgr cmd_ui_mgr = new CmdUIMgr();
				Set(league, "_cmd_ui_mgr", cmd_ui_mgr);
				cmd_ui_mgr.Startup(league);
				Chara[] team = is_enemy ? league.GetEnemyAry() : league.CreatePlayingPlayerAry();
				Chara[] opponents = is_enemy ? league.CreatePlayingPlayerAry() : league.GetEnemyAry();
				Chara kicker = team[is_enemy ? 7 : 6];
				Vector2 goal = league.GetGoalPos(kicker);
				EventNode_CornerKick corner_kick = new EventNode_CornerKick(!is_enemy);
				corner_kick.Startup(league, 0, team[10], new Chara[0]);
				List<EventNode> events = new List<EventNode>();
				Set(league, "_event_list", events);

				corner_kick.StartupUserInput();
				Assert.Same(kicker, league.GetBallChara());
				Assert.Equal(new Vector2(goal.x, is_enemy ? 0 : 680), kicker._pos);
				// every other outfield player at the goal, but for one forward of the defending side left up the field
				Assert.All(team.Skip(1).Where(a_chara => a_chara != kicker), a_chara => Assert.InRange(Mathf.Abs(a_chara._pos.x - goal.x), 0, 200));
				Chara forward = Assert.Single(opponents.Skip(1), a_chara => Mathf.Abs(a_chara._pos.x - goal.x) > 200);
				Assert.Equal(POSITION_CATEGORY.FW, forward.GetPositionCategory());
				Assert.True(cmd_ui_mgr.IsEnd());

				// the auto-selected pass goes to a team mate in the penalty area
				Chara receiver = cmd_ui_mgr.GetResultNode().GetTargetPassChara();
				Assert.Contains(receiver, team.Skip(1));
				Assert.NotSame(kicker, receiver);
				Assert.InRange(Mathf.Abs(receiver._pos.x - goal.x), 0, 165);
				Assert.InRange(receiver._pos.y, 140, 540);

				// an opponent on the pass line tries to cut it first (at most two try), then the pass ends at the receiver
				Chara cutter = opponents[1];
				cutter.SetPos((kicker._pos + receiver._pos) * 0.5f);
				corner_kick.OnExeEvent();
				Assert.InRange(events.Count, 2, 3);
				Assert.Same(cutter, events[0].GetEventOwnerChara());
				Assert.All(events.SkipLast(1), a_event => Assert.Contains(Assert.IsType<EventNode_PassCut>(a_event).GetEventOwnerChara(), opponents.Skip(1)));
				Assert.Same(receiver, Assert.IsType<EventNode_PassEnd>(events.Last()).GetEventOwnerChara());
				Assert.All(events, a_event => Assert.Same(kicker, a_event.GetEventParamCharaList()[0]));
			}
		}

		[Fact]
		public void APkShootOutIsWonByMoreGoalsWithinFiveKicksEachElseInSuddenDeathAndTheStringStartsWithTheFirstKickers()
		{
			// 1P scores every kick and 2P none: 3 kicks each decide it for 1P, whichever side kicks first
			for (int seed = 1; seed <= 10; seed++)
			{
				PkManager pk = PlayPk(Match((a_is_enemy, a_index) => (a_is_enemy ? 0 : 100, 0, 0, 0), seed));
				Assert.Equal(pk.first_player ? "o,o,o|x,x,x" : "x,x,x|o,o,o", pk.GetResultStr());
				Assert.Equal(pk.first_player ? 0 : 1, pk.result);
			}

			// evenly matched (shoot 50 against keepers' technic 100: half the kicks score)
			int sudden_deaths = 0, early_ends = 0;
			for (int seed = 1; seed <= 100; seed++)
			{
				PkManager pk = PlayPk(Match((a_is_enemy, a_index) => (50, 0, 0, 100), seed));
				List<bool>[] kicks = pk.GetResultStr().Split('|').Select(a_side => a_side.Split(',').Select(a_kick => a_kick == "o").ToList()).ToArray();
				int[] goals = kicks.Select(a_side => a_side.Count(a_goal => a_goal)).ToArray();
				Assert.NotEqual(goals[0], goals[1]);
				Assert.Equal(goals[0] > goals[1] ? 0 : 1, pk.result);
				if (kicks[0].Count > 5)
				{
					// sudden death: level after five each, then kick for kick until one round differs
					sudden_deaths++;
					Assert.Equal(kicks[0].Count, kicks[1].Count);
					Assert.Equal(kicks[0].Take(5).Count(a_goal => a_goal), kicks[1].Take(5).Count(a_goal => a_goal));
					Assert.Equal(kicks[0].Count - 1, Enumerable.Range(5, kicks[0].Count - 5).First(a_kick => kicks[0][a_kick] != kicks[1][a_kick]));
				}
				else
				{
					// within five each: the trailing side could no longer catch up, and before the last kick it still could
					early_ends++;
					Assert.True(IsDecided(kicks[0], kicks[1]));
					int last_side = kicks[0].Count > kicks[1].Count ? 0 : 1;
					kicks[last_side].RemoveAt(kicks[last_side].Count - 1);
					Assert.False(IsDecided(kicks[0], kicks[1]));
				}
			}
			Assert.True(sudden_deaths > 0 && early_ends > 0, "sudden deaths " + sudden_deaths + " early ends " + early_ends);
		}

		/// <summary>Within five kicks each: one side's goals plus all its kicks left stay below the other's.</summary>
		static bool IsDecided(List<bool> a_first, List<bool> a_second)
		{
			int first = a_first.Count(a_goal => a_goal), second = a_second.Count(a_goal => a_goal);
			return first + 5 - a_first.Count < second || second + 5 - a_second.Count < first;
		}

		/// <summary>The shoot-out after a draw, its demos (none in the bare match's demo list) ending at once.</summary>
		static PkManager PlayPk(LeagueGame2 a_league)
		{
			PkManager pk = new PkManager();
			IEnumerator play = pk.Play(a_league);
			while (play.MoveNext()) { }
			return pk;
		}

		/// <summary>One dribble battle event with a dribble against a sliding, as the turn runs it; true when the attacker keeps the ball.</summary>
		static bool DribbleBtl(LeagueGame2 a_league, Chara a_attack, Chara a_defence)
		{
			a_league.ResetStopCntCharaAll();
			a_league.SetBallChara(a_attack);
			a_attack.SetCmdNode(new CmdNode_Dribble("dribble", "ドリブル", 30));
			a_defence.SetCmdNode(new CmdNode_Sliding("sliding", "スライディング", 30));
			EventNode_DlibbleBtl btl = new EventNode_DlibbleBtl();
			btl.Startup(a_league, 0, a_attack, new[] { a_defence });
			btl.OnExeEvent();
			btl.onStartupResultDemo();
			btl.OnPlayResultDemo();

			bool is_attack_win = a_league.GetBallChara() == a_attack;
			Assert.Same(is_attack_win ? a_attack : a_defence, a_league.GetBallChara());
			Assert.Equal(is_attack_win, a_attack.IsAction());
			Assert.Equal(!is_attack_win, a_defence.IsAction());
			return is_attack_win;
		}

		/// <summary>
		/// A bare match scene: 1P attacks right, both teams in the 4-4-2 at their formation places with the stats a_stats gives chara a_index of each side,
		/// the match's random seeded with a_seed, the ball with 1P's front forward.
		/// </summary>
		static LeagueGame2 Match(Func<bool, int, (int shoot, int dribble, int pass, int technic)> a_stats, int a_seed = 1)
		{
			GameRun.Reset();
			LeagueRand rand = new LeagueRand();
			rand.SetRandSeed(a_seed);
			LeagueGame2 league = GameRun.SceneObject<LeagueGame2>(("_rand", rand), ("_ball", new Ball()), ("_ui_item", new GameObject("ui_item")),
				("_chara_gauge_demo", new[] { new GameObject("gauge_1p").AddComponent<CharaGauge2>(), new GameObject("gauge_2p").AddComponent<CharaGauge2>() }));
			league.GetDemoDataMgr().Startup(league);
			FormationMasterData.NODE node = new FormationMasterData.NODE(Common.JsonData2DictionaryEx(LitJson.JsonMapper.ToObject(FORMATION)));
			Chara[][] teams = { new Chara[11], new Chara[11] };
			for (int i = 0; i < 22; i++)
			{
				bool is_enemy = i >= 11;
				(int shoot, int dribble, int pass, int technic) stats = a_stats(is_enemy, i % 11);
				StdChara.CharaDataEx data = new StdChara.CharaDataEx(new Dictionary<string, object> { { "name", (is_enemy ? "2P-" : "1P-") + i % 11 }, { "shoot", stats.shoot },
					{ "dribble", stats.dribble }, { "pass", stats.pass }, { "technic", stats.technic }, { "stamina", 100 } });
				data.SetLeagueManId(i + 1);
				Chara chara = is_enemy ? new Enemy() : new Player();
				chara.SetData(data);
				chara.Startup(league, new FormationData(node, i % 11 + 1, !is_enemy));
				chara.SetPos(chara.GetFormationPos());
				teams[i / 11][i % 11] = chara;
			}
			Set(league, "_player_ary", teams[0]);
			Set(league, "_enemy_ary", teams[1]);
			Set(league, "_chara_list", teams[0].Concat(teams[1]).ToList());
			league.SetBallChara(teams[0][10]);
			return league;
		}

		/// <summary>A field of the match scene that its loading would set.</summary>
		static void Set(LeagueGame2 a_league, string a_field, object a_value)
		{
			typeof(LeagueGame2).GetField(a_field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(a_league, a_value);
		}
	}
}
