/*
 * Attacking-midfielder AI. Its base positioning matches CharaAI_MF except that it advances from
 * adv 0.3 instead of 0.5. GetCalcPassChara tries shoot-range receivers, forward passes when
 * IsSafe(150) fails, the attack list, and then the reset list below ATK_ADV_VAL; null means no
 * receiver was chosen.
 */
using UnityEngine;
using System.Collections.Generic;

namespace LeagueGame2 {
	public class CharaAI_MF_OMF : CharaAI {
		
		private const float ATK_ADV_VAL = 0.7f;
		public CharaAI_MF_OMF() {
		}		
		
		protected override void Update_MyBall()
		{
			// ボールを所持中は常にシュート試行
			_is_goal_attack_ok = true;
			
			// シュートするべき座標を算出
			Vector2 shot_tergetpos = GetCalcDribbleTargetPos();
			shot_tergetpos = GetCalcTryTargetPos(shot_tergetpos, true);

			_chara.SetTergetPos( shot_tergetpos );
		}
		protected override void Update_EnemyTeamBall()
		{
			float adv = _league.GetTeamAdvantageVal(_chara);
			Vector2 pos = _league.GetBallPos();
			// Same 0.3 / 400 check as CharaAI_MF.
			if (tmpIsAttack_AdvCheck(0.3f,400.0f,true)) {
				_is_attack_req = true;
			}
		}
		
		protected override void Update_BasePos()
		{
			float adv = _league.GetTeamAdvantageVal(_chara);
			bool is_team_ball = _chara.IsTeamBall();
			bool is_ball = _chara.IsBall();
			Vector2 ball_pos = _league.GetBallPos();
			Chara ball_chara = _league.GetBallChara();
			bool ball_safe = true;
			if (ball_chara != null) {
				// Stays true when nobody holds the ball.
				ball_safe = ball_chara.GetCharaAI().IsSafe(150.0f);
			}


			if (is_team_ball && !is_ball && adv >= 0.3f) {
				// 前線に上がる時刻制限
				if (_league.IsFirstMove()) {
					float tmp_offset_x = 600.0f;
					// Advances from adv 0.3: adv 0.35 gives 600 * 0.4 = 240.
					tmp_offset_x *= (adv + 0.05f);
					// 前張り制限
					float cal_base_pos_x = _chara.GetCalcFieldNormalizeX(_base_pos.x);
					// Keeps the current base when its normalized x is above adv, for example 0.5
					// against adv 0.35.
					if(cal_base_pos_x <= adv) {
						_base_pos = _chara.GetFormationPos_Offset(tmp_offset_x, 1.0f );
						_base_pos = _league.GetRandamPoint(_base_pos, 50.0f);
					}
				}
			} else if (is_team_ball) {
				if (adv > 0.4f * _individual_val) {
					// Above 0.4 * _individual_val the offset is 500; otherwise ball_safe picks 300
					// or 200.
					_base_pos = GetCaleBasePos_OffsetX(500.0f);
				} else if (ball_safe) {
					_base_pos = GetCaleBasePos_OffsetX(300.0f);
				} else {
					_base_pos = GetCaleBasePos_OffsetX(200.0f);
				}
			} else {
				if (adv > 0.6f * _individual_val) {
					_base_pos = GetCaleBasePos_OffsetX(400.0f);
				} else if (adv > 0.4f * _individual_val) {
					_base_pos = GetCaleBasePos_OffsetX(000.0f);
				} else {
					// Low advantage without the ball uses GetCaleBasePos_Ball with 100.
					_base_pos = GetCaleBasePos_Ball(100.0f);
				}
			}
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
			// A shot-range receiver is taken immediately.
			if (charalist.Count > 0) {
				return _league.GetRandamListNode<Chara>(charalist);
			}

			// 近場で攻撃できるならそっち優先
			if (IsSafe(150.0f) == false) {
			  // Forward passes are tried only when IsSafe(150) fails, and no IsSingleAttack check
			  // precedes the attack list here, unlike the forwards.
			  charalist = _chara.GetPassListEx(null, Chara.PASS_FLG.FRONT);
				if (charalist.Count > 0) {
					return _league.GetRandamListNode<Chara>(charalist);
				}
			}
			// アタックライン
			charalist = CreatePassListAttack();
			if (charalist != null) {
				return _league.GetRandamListNode<Chara>(charalist);
			}
			// charalist is null here, so adv 0.7 or above ends in null.
			if (adv < ATK_ADV_VAL) {
				// リセットも必要そーしよーぜ
				charalist = CreatePassListReset();
			}
			if (charalist != null) {
				return _league.GetRandamListNode<Chara>(charalist);
			}
			
			return null;
		}
	}
}
