/*
 * Forward AI. Update_BasePos picks a base position from the team advantage value, ball possession
 * and the _individual_val scale. GetCalcPassChara tries these in order: shoot-range receivers,
 * forward passes when IsSafe(150) fails, null when no outfield opponent is ahead, the attack list,
 * an x-distance cut-off on the nearest teammate, and the defence list. A null result means no
 * receiver was chosen.
 */
using UnityEngine;
using System.Collections.Generic;

namespace LeagueGame2 {
	public class CharaAI_FW : CharaAI {

		/// <summary>
		/// At or above this advantage, GetCalcPassChara skips its defence-list fallback.
		/// </summary>
		private const float ATK_ADV_VAL = 0.7f;

		public CharaAI_FW() {
		}		


		protected override void Update_MyBall()
		{
			Vector2 shot_tergetpos = GetCalcDribbleTargetPos();
			shot_tergetpos = GetCalcTryTargetPos(shot_tergetpos, true);
			// ボールを所持中は常にシュート試行
			_is_goal_attack_ok = true;

			_chara.SetTergetPos( shot_tergetpos );
			return;
}
		
		protected override void Update_MyTeamBall()
		{
		}
		protected override void Update_EnemyTeamBall()
		{
			float adv = _league.GetTeamAdvantageVal(_chara);
			// Only ever sets the request flag; nothing here clears it.
			if (tmpIsAttack_AdvCheck(0.4f,400.0f,true)) {
				_is_attack_req = true;
			}
		}
		protected override void Update_BasePos()
		{
			float adv = _league.GetTeamAdvantageVal(_chara);
			bool is_team_ball = _chara.IsTeamBall();
			bool is_ball = _chara.IsBall();
			Vector2 ball_pos = _league.GetBallPos();

			// Moves up only on IsFirstMove frames and otherwise leaves _base_pos unchanged; a ball
			// holder never takes this branch.
			if (is_team_ball && !is_ball && adv >= 0.5f) {
				// 前線に上がる時刻制限
				if (_league.IsFirstMove()) {
					float tmp_offset_x = 600.0f;
					// adv 0.75 gives 600 * 0.8 = 480.
					tmp_offset_x *= (adv + 0.05f);
					_base_pos = _chara.GetFormationPos_Offset(tmp_offset_x, 1.0f );
					_base_pos = _league.GetRandamPoint(_base_pos, 50.0f);
				}
			} else if (is_team_ball) {
				// The thresholds scale by _individual_val; with it at 1.0 and adv 0.35, only the
				// 0.3 test passes, giving offset 300.
				if (adv > 0.6f * _individual_val) {
					_base_pos = GetCaleBasePos_OffsetX(700.0f);
				} else if (adv > 0.4f * _individual_val) {
					_base_pos = GetCaleBasePos_OffsetX(600.0f);
				} else if (adv > 0.3f * _individual_val) {
					_base_pos = GetCaleBasePos_OffsetX(300.0f);
				} else {
					_base_pos = GetCaleBasePos_OffsetX(100.0f);
				}
			} else {
				if (adv > 0.5f * _individual_val) {
					_base_pos = GetCaleBasePos_OffsetX(200.0f);
				} else {
					_base_pos = GetCaleBasePos_OffsetX(0.0f);
				}
			}
		}
		/// <summary>
		/// Returns the teammate nearest by squared distance in direction dir, skipping itself and
		/// any GK; returns null when none qualifies.
		/// </summary>
		private Chara GetFind_NearPositionChara(Vector2 dir)
		{
			Chara find_chara = null;
			float find_length = 0.0f;

			Chara[] tmp_ary = _league.GetMyTeamAry(_chara);
			Vector2 my_pos = _chara._pos;
			for (int i=0; i<tmp_ary.Length; i++) {
				Chara tmp_chara = tmp_ary[i];
				// 自分はターゲットから除く
				if (_chara == tmp_chara) {
					continue;
				}
				// GKは除く
				if (tmp_chara.GetPositionCategory() == POSITION_CATEGORY.GK) {
					continue;
				}
				// 指定方向以外は除く
				if (_chara.IsDir(tmp_chara._pos, dir) == false) {
					continue;
				}
				// 距離が遠い
				float tmp_len = Common.GetCalcPointLengthSqr(my_pos, tmp_chara._pos);
				if (find_chara == null || find_length > tmp_len) {
					find_chara = tmp_chara;
					find_length = tmp_len;
				}
			}
			
			return find_chara;
		}

		// 単体射撃シーンか
		private bool IsSingleAttack()
		{
			// Stays true unless some opponent ahead in the goal direction is neither GK nor DF;
			// equal x does not count as ahead.
			bool is_single_attack = true;
			// 敵チームと比較を取る
			Chara[] tmp_ary = _league.GetTargetTeamAry(_chara);
			bool is_team_dir = _chara.GetGoalDir_X(1.0f) > 0.0f ? true : false;
			for (int i=0; i<tmp_ary.Length; i++) {
				Chara tmp_chara = tmp_ary[i];
				// 敵チームが前にいなければ
				bool is_first_go = false;
				if (is_team_dir) {
					if (tmp_chara._pos.x > _chara._pos.x) {
						is_first_go = true;
					}
				} else {
					if (tmp_chara._pos.x < _chara._pos.x) {
						is_first_go = true;
					}
				}
				POSITION_CATEGORY pos_cat = tmp_chara.GetPositionCategory();
				if (is_first_go) {
					if (pos_cat != POSITION_CATEGORY.GK 
						&& pos_cat != POSITION_CATEGORY.DF) {
						is_single_attack = false;
					}
				}
			}
			return is_single_attack;
		}

		// パスを出すべきキャラをリストで返却
		public override Chara GetCalcPassChara()
		{
			float adv = _league.GetTeamAdvantageVal(_chara);
			List<Chara> charalist = null;
			bool is_team_ball = _chara.IsTeamBall();
			bool is_ball = _chara.IsBall();
			// シュートレンジならシュート
			charalist = _chara.GetPassListEx(null, Chara.PASS_FLG.SHOOT_RANGE);
			if (charalist.Count > 0) {
				return _league.GetRandamListNode<Chara>(charalist);
			}

			// Forward passes come first only when IsSafe(150) fails.
			if (IsSafe(150.0f) == false) {
				// アタックライン
				charalist = _chara.GetPassListEx(null, Chara.PASS_FLG.FRONT);
				if (charalist.Count > 0) {
					return _league.GetRandamListNode<Chara>(charalist);
				}
			}

			// もし単体または単体相手なら枠マトに撃たせるべき
			if(IsSingleAttack()) {
				// Null when no outfield opponent is ahead.
				return null;
			}

			// アタックライン
			charalist = CreatePassListAttack();
			if (charalist != null) {
				return _league.GetRandamListNode<Chara>(charalist);
			}
			// Looks for the nearest non-GK teammate along the x direction from
			// GetGoalDir_X(-1.0f); if it is more than 280 apart on x, the method returns null
			// before the defence list.
			Chara find_chara = GetFind_NearPositionChara(new Vector2(_chara.GetGoalDir_X(-1.0f), 0.0f)); 
			if (find_chara != null) {
				float find_range = Mathf.Abs(find_chara._pos.x - _chara._pos.x);
				if (find_range > 280) {
					return null;
				}
			}
			// charalist is still null here, so at adv 0.7 or above the method returns null.
			if (adv < ATK_ADV_VAL) {
				// リセットも必要そーしよーぜ
				charalist = CreatePassListDefence();
			}
			if (charalist != null) {
				return _league.GetRandamListNode<Chara>(charalist);
			}
			return null;
		}
	}
}
