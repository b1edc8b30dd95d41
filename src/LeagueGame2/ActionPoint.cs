/*
 * Tracks a combo of consecutive successful actions by one team and, for non-enemy characters, adds
 * action points that grow with the combo. Init stores the league and Startup draws the initial
 * display. AddActionCombo is the main entry: it resets the combo when the acting team changes,
 * increments it and redraws. SetEnable turns point gain and the display object on or off together.
 */
using UnityEngine;

namespace LeagueGame2 {
	/// <summary>
	///  UnityEngine.MonoBehaviour:アクションポイント
	///  同じチームの行動が続けて成功するとコンボが増え、1Pはコンボ数に応じたポイントを得る
	/// </summary>
	public class ActionPoint : MonoBehaviour {
		public const int TEAM_ID_BALL_NONE = -1;	//コンボ中のチームなし

		private LeagueGame2 _league;
		private bool _is_enable = true;
		private float _action_point_rate = 1.0f;
		private int _action_point;
		/// <summary>
		/// Starts at -1, so the first acting character of any team resets the zero combo and
		/// becomes the combo team.
		/// </summary>
		private int _combo_team_id = TEAM_ID_BALL_NONE;
		private int _combo_cnt;

		public void Init(LeagueGame2 a_league) {
			_league = a_league;
		}

		public void Startup() {
			UpdateDisp();
		}

		/// <summary>
		/// このリーグで使うか
		/// </summary>
		public void SetEnable(bool a_enable) {
			_is_enable = a_enable;
			gameObject.SetActive(a_enable);
		}

		public void SetActionPointRate(float a_rate) {
			_action_point_rate = a_rate;
		}

		public void SetActionPoint(int a_point, bool a_is_update_disp) {
			_action_point = a_point;
			if (a_is_update_disp) {
				UpdateDisp();
			}
		}

		/// <summary>
		/// コンボ中のチームを設定（コンボ数はそのまま）
		/// </summary>
		public void SetActionComboTeamId_force(int a_team_id) {
			_combo_team_id = a_team_id;
		}

		/// <summary>
		/// コンボを切る（a_is_force:表示もすぐ消す）
		/// </summary>
		public void ResetActionComboCnt(bool a_is_force) {
			_combo_cnt = 0;
			// Without force the old combo stays on screen until the next redraw.
			if (a_is_force) {
				UpdateDisp();
			}
		}

		/// <summary>
		/// 行動したキャラがコンボ中のチームでなければコンボを切る
		/// </summary>
		public void UpdateActionComboResetCheck(Chara a_chara) {
			if (a_chara.GetTeamId() != _combo_team_id) {
				ResetActionComboCnt(false);
				// The acting team becomes the new combo team, so its next success counts as combo
				// 1.
				SetActionComboTeamId_force(a_chara.GetTeamId());
			}
		}

		/// <summary>
		/// 行動の成功でコンボを増やす（1Pはコンボ数×倍率のポイントを得る）
		/// </summary>
		public void AddActionCombo(Chara a_chara) {
			UpdateActionComboResetCheck(a_chara);
			_combo_cnt++;
			// Enemy actions still build their own combo but give no points.
			if (_is_enable && a_chara.IsEnemy() == false) {
				// The gain is the combo count times the rate, rounded up: at a rate of 1.5 the
				// hits give 2, 3 and 5 (ceil 4.5), 10 in total after three.
				_action_point += Mathf.CeilToInt(_combo_cnt * _action_point_rate);
			}
			UpdateDisp();
		}

		/// <summary>
		/// ポイントとコンボ数（2以上）の表示
		/// </summary>
		private void UpdateDisp() {
			Common.SetFindTextVal(gameObject, "point", _action_point.ToString());
			GameObject combo_obj = Common.GetFindGameObj_formPath(gameObject, "combo");
			// A single action is not shown as a combo, but the text is still updated while hidden.
			combo_obj.SetActive(_combo_cnt >= 2);
			Common.SetFindTextVal(gameObject, "combo", _combo_cnt + " COMBO");
		}
	}
}
