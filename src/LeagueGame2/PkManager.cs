/*
 * Runs a penalty shootout as a coroutine. A 50% roll picks whether the player's side kicks first,
 * and each side's kickers are sorted by shooting. Rounds alternate, with two demos per kick, until
 * the result is settled within five kicks or, after five, the goal counts differ. Outcomes are
 * kept per side in kick order for the result and its string.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LeagueGame2 {
	/// <summary>
	/// PK戦（後半終了で同点の時：5本ずつ、決まらなければサドンデス）
	/// </summary>
	public class PkManager {
		/// <summary>
		/// Meaningful only after Play ends; the loop stops only with unequal goal counts, so the
		/// comparison never sees a tie.
		/// </summary>
		public int result;					// 0:先に蹴ったチームの勝ち、1:後に蹴ったチームの勝ち
		public bool first_player;			// 1Pが先に蹴った

		private List<bool>[] _goal_list_ary = new List<bool>[] { new List<bool>(), new List<bool>() };	// 蹴った順の成否（先攻、後攻）

		/// <summary>
		/// 5本ずつ蹴る
		/// </summary>
		private const int KICK_NUM = 5;

		/// <summary>
		/// PK戦を行う
		/// </summary>
		public IEnumerator Play(LeagueGame2 a_league) {
			first_player = a_league.IsPercentTrue(50);

			// 先攻・後攻のキッカー（シュートの高い順、GK除く）とキーパー
			Chara[][] team_ary = first_player
				? new Chara[][] { a_league.CreatePlayingPlayerAry(), a_league.GetEnemyAry() }
				: new Chara[][] { a_league.GetEnemyAry(), a_league.CreatePlayingPlayerAry() };
			List<Chara>[] kicker_list_ary = new List<Chara>[2];
			for (int side = 0; side < 2; side++) {
				kicker_list_ary[side] = new List<Chara>(team_ary[side]);
				// The first member of each team is left out of the kickers and is used as that
				// team's keeper.
				kicker_list_ary[side].RemoveAt(0);
				kicker_list_ary[side].Sort((a, b) => b.GetShoot() - a.GetShoot());
			}

			for (int kick = 0; !tmp_IsEnd(kick); kick++) {
				for (int side = 0; side < 2; side++) {
					List<Chara> kicker_list = kicker_list_ary[side];
					// Kickers cycle in order, so in sudden death the list wraps back to the best
					// shooter.
					Chara kicker = kicker_list[kick % kicker_list.Count];
					Chara keeper = team_ary[1 - side][0];

					// シュート：キーパーのテクニックの半分と比べる（互角で約67%）
					int shoot_val = kicker.GetShoot();
					int keeper_val = keeper.GetTec() / 2;
					// Example: shoot 60 against a keeper with tec 60 (halved to 30) gives 6000 /
					// 90 = 66%.
					bool is_goal = a_league.IsPercentTrue(shoot_val * 100 / Mathf.Max(1, shoot_val + keeper_val));
					_goal_list_ary[side].Add(is_goal);

					string title = string.Format("PK {0}本目 {1}", kick + 1, kicker.GetName());
					yield return a_league.StartCoroutine(tmp_PlayDemo(a_league, "pk_shoot", title, kicker, keeper));
					title = is_goal ? string.Format("ゴール！ {0}", kicker.GetName()) : string.Format("{0}がセーブ！", keeper.GetName());
					yield return a_league.StartCoroutine(tmp_PlayDemo(a_league, is_goal ? "pk_goal" : "pk_save", title, kicker, keeper));

					// 5本以内で残りを全部決めても追いつけない
					if (kick < KICK_NUM && tmp_IsDecided()) {
						break;
					}
				}
			}
			a_league.ClearNowDemo();

			result = tmp_GetGoalNum(0) > tmp_GetGoalNum(1) ? 0 : 1;
		}

		/// <summary>
		/// 終了判定（kick本目を蹴る前）
		/// </summary>
		private bool tmp_IsEnd(int a_kick) {
			if (a_kick < KICK_NUM) {
				return tmp_IsDecided();
			}
			// サドンデス：同じ本数を蹴って差がついた
			return tmp_GetGoalNum(0) != tmp_GetGoalNum(1);
		}

		/// <summary>
		/// 5本以内での決着（残りを全部決めても追いつけない）
		/// </summary>
		private bool tmp_IsDecided() {
			int rest_0 = KICK_NUM - _goal_list_ary[0].Count;
			int rest_1 = KICK_NUM - _goal_list_ary[1].Count;
			// Example: the first side scores 4 of 4 and the second 1 of 3. The second can reach at
			// most 1 + 2 = 3 < 4, so it is decided.
			return tmp_GetGoalNum(0) + rest_0 < tmp_GetGoalNum(1) || tmp_GetGoalNum(1) + rest_1 < tmp_GetGoalNum(0);
		}

		private int tmp_GetGoalNum(int a_side) {
			return _goal_list_ary[a_side].FindAll(is_goal => is_goal).Count;
		}

		/// <summary>
		/// 演出を再生して終わるまで待つ
		/// </summary>
		private IEnumerator tmp_PlayDemo(LeagueGame2 a_league, string a_demo_name, string a_title, Chara a_kicker, Chara a_keeper) {
			LeagueDemoPlayer demo_player = a_league.GetDemoDataMgr().CreateDemoPlayer(a_demo_name, a_league.IsDemoRev(a_kicker));
			demo_player.SetDemoTitle(a_title);
			demo_player.SetDemo_1P(a_kicker);
			demo_player.SetDemo_2P(a_keeper);
			a_league.PlayDemo(demo_player);
			// Waits one frame at a time until the demo reports its end.
			while (!demo_player.IsEnd()) {
				yield return null;
			}
		}

		/// <summary>
		/// 結果の文字列（蹴った順に成功o・失敗x、"先攻|後攻"。例："o,x,o|x,o,o"）
		/// </summary>
		public string GetResultStr() {
			string[] str_ary = new string[2];
			for (int side = 0; side < 2; side++) {
				str_ary[side] = string.Join(",", _goal_list_ary[side].ConvertAll(is_goal => is_goal ? "o" : "x").ToArray());
			}
			return string.Join("|", str_ary);
		}
	}
}
