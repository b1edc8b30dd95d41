/*
 * Centre-back AI with the same logic as CharaAI_DF except the attack check's 200 value. It always
 * enables a goal attempt with the ball, requests an attack when the base-position advantage check
 * passes, and repositions only while IsFirstMove is true.
 */
using UnityEngine;

namespace LeagueGame2 {
	public class CharaAI_DF_CB : CharaAI {
		public CharaAI_DF_CB() {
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
			if (tmpIsAttack_AdvCheck_BasePos(0.35f,200.0f,false)) {
				_is_attack_req = true;
			}
		}
		
		protected override void Update_BasePos()
		{
			float adv = _league.GetTeamAdvantageVal(_chara);
			bool is_team_ball = _chara.IsTeamBall();
			Vector2 ball_pos = _league.GetBallPos();
			if (_league.IsFirstMove()) {
				if (is_team_ball) {
					// 後ろで攻めよう
					float tmp_offset_x = 400.0f;
					// adv 0.5 gives an offset of 200.
					tmp_offset_x *= adv;
					_base_pos = GetCaleBasePos_OffsetX(tmp_offset_x);
					_base_pos = _league.GetRandamPoint(_base_pos, 100.0f);
				} else {
					// 押し込まれて来てる時
					float tmp_offset_x = 50.0f - 100.0f * adv;
					// adv 0.2 gives 50 - 20 = 30, which is passed as -30; above adv 0.5 the sign
					// flips.
					_base_pos = _chara.GetFormationPos_Offset(-tmp_offset_x, 0.6f);
					_base_pos = _league.GetRandamPoint(_base_pos, 50.0f);
				}
			}
		}
	}
}
