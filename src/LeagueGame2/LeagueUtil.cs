/*
 * Static helpers for league matches: building a man id string, attaching buttons with a sound,
 * testing which third of the field a point is in, logging a character's stats, resolving a dribble
 * contest, and building demo titles.
 */
using GameLib;
using UnityEngine;

namespace LeagueGame2 {
	/// <summary>
	/// リーグ戦の便利関数
	/// </summary>
	public static class LeagueUtil {
		/// <summary>
		/// リーグ戦マンID（"種類:リーグID:ディビジョンID:状態"、League2Util.PauseLeagueManIdで分解する）
		/// </summary>
		public static string CreateLeagueManId(LEAGUE_TYPE a_league_type, int a_league_id, int a_division_id, int a_status_flg) {
			// Example: type value 2, league 10, division 3 and status 1 give "2:10:3:1".
			return string.Format("{0}:{1}:{2}:{3}", (int)a_league_type, a_league_id, a_division_id, a_status_flg);
		}

		/// <summary>
		/// オブジェクトのボタン（なければ付ける）に決定時のSEを設定する
		/// </summary>
		public static ButtonAction CreateButtonAction(GameObject a_obj, string a_se) {
			ButtonAction button = Common.Add_OR_GetComponent<ButtonAction>(a_obj);
			button.SetPlaySe(a_se);
			return button;
		}

		/// <summary>
		/// フィールドの上側（上3分の1）
		/// </summary>
		public static bool IsUpSideArea(Vector2 a_pos) {
			// Points with y below 680 / 3 ≈ 226.7 count as the upper side; IsDownSideArea needs y
			// above ≈ 453.3.
			return a_pos.y < 680.0f / 3.0f;
		}

		/// <summary>
		/// フィールドの下側（下3分の1）
		/// </summary>
		public static bool IsDownSideArea(Vector2 a_pos) {
			return a_pos.y > 680.0f * 2.0f / 3.0f;
		}

		/// <summary>
		/// キャラの能力をログに出す
		/// </summary>
		public static void SetLogBaseInfo(Chara a_chara) {
			Common.Log(string.Format("game_start:{0}:man_id={1}:{2}:shoot={3}:pass={4}:dribble={5}:tec={6}:stamina={7}/{8}",
				a_chara.GetName(),
				a_chara.GetManId(),
				a_chara.GetPositionType(),
				a_chara.GetShoot(),
				a_chara.GetPass(),
				a_chara.GetDribble(),
				a_chara.GetTec(),
				a_chara.GetStamina(),
				a_chara.GetStaminaMax()));
		}

		/// <summary>
		/// ドリブル勝負：攻撃側のドリブルと守備側のテクニック（スキルは威力を足す、何もしないと半分）で勝率を決める
		/// </summary>
		public static bool ExeDribbleBtlCheck(LeagueGame2 a_league, Chara a_attack, Chara a_defence) {
			int attack_val = tmp_GetCmdVal(a_attack.GetDribble(), a_attack.GetCmdNode());
			int defence_val = tmp_GetCmdVal(a_defence.GetTec(), a_defence.GetCmdNode());
			// The win chance in percent is attack / (attack + defence), truncated. For example,
			// dribble 80 against a defender with tec 60 and no command (halved to 30) gives 8000 /
			// 110 = 72. The Max keeps the divisor at least 1, so 0 against 0 gives 0%.
			int per = attack_val * 100 / Mathf.Max(1, attack_val + defence_val);

			// Both sides record the outcome, one as success and the other as failure.
			bool is_attack_win = a_league.GetRandVal(1, 100) <= per;
			a_attack.SetCmdSuccess(is_attack_win);
			a_defence.SetCmdSuccess(!is_attack_win);
			return is_attack_win;
		}

		/// <summary>
		/// コマンドを加えた能力値
		/// </summary>
		private static int tmp_GetCmdVal(int a_base_val, CmdNode a_node) {
			// No command or a CANT_MOVE command halves the stat with integer division, a skill
			// command adds its power, and any other command keeps the stat.
			if (a_node == null || a_node.IsCmdType(CMD_TYPE.CANT_MOVE)) {
				return a_base_val / 2;
			}
			if (a_node.IsCmdType(CMD_TYPE.SKILL)) {
				return a_base_val + a_node.GetSkillData()._val;
			}
			return a_base_val;
		}

		/// <summary>
		/// ボールアウトの演出タイトル（1P側から見た言葉）
		/// </summary>
		public static string GetBallOutDemoTitle(Chara a_chara) {
			if (a_chara.IsEnemy()) {
				return string.Format("{0}からボールを奪った！", a_chara.GetName());
			}
			return string.Format("{0}、ボールを失った！", a_chara.GetName());
		}

		/// <summary>
		/// 攻撃側と守備側のコマンドの演出タイトル（例："ドリブル VS スライディング"）
		/// </summary>
		public static string GetCalcDemoTitle(Chara a_offence, CmdNode a_offence_node, Chara a_defence, CmdNode a_defence_node) {
			return string.Format("{0}の{1} VS {2}の{3}",
				a_offence.GetName(), tmp_GetCmdName(a_offence_node),
				a_defence.GetName(), tmp_GetCmdName(a_defence_node));
		}

		/// <summary>
		/// コマンド名（スキルはスキル名）
		/// </summary>
		private static string tmp_GetCmdName(CmdNode a_node) {
			// A null command is shown as the no-action text.
			if (a_node == null) {
				return "何もしない";
			}
			if (a_node.IsSkill()) {
				return a_node.GetSkillName();
			}
			return a_node.GetText();
		}
	}
}
