/*
 * Side-back AI. With the ball it always enables a goal attempt, and against the opponent's ball it
 * checks the base-position advantage with value 100. On IsFirstMove frames its base position
 * depends on the advantage and on whether it and the ball share a half, judged by LeagueUtil's up
 * and down side tests.
 */
using UnityEngine;

namespace LeagueGame2 {
	public class CharaAI_DF_SB : CharaAI {
		public CharaAI_DF_SB() {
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
			if (tmpIsAttack_AdvCheck_BasePos(0.35f,100.0f,false)) {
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
					// ボールはこっち側
					if (LeagueUtil.IsDownSideArea(_chara._pos) && LeagueUtil.IsDownSideArea(ball_pos)) {
						_base_pos = GetCaleBasePos_OffsetX(750.0f);
						_base_pos = _league.GetRandamPoint(_base_pos, 100.0f);
					} else if (LeagueUtil.IsUpSideArea(_chara._pos) && LeagueUtil.IsUpSideArea(ball_pos)) {
						_base_pos = GetCaleBasePos_OffsetX(750.0f);
						_base_pos = _league.GetRandamPoint(_base_pos, 100.0f);
					} else {
						// 前で攻めよう
						float tmp_offset_x = 550.0f;
						// Otherwise the offset is scaled: adv 0.6 gives 330.
						tmp_offset_x *= adv;
						_base_pos = GetCaleBasePos_OffsetX(tmp_offset_x);
						_base_pos = _league.GetRandamPoint(_base_pos, 100.0f);
					}
				} else {
					// At adv 0.6 or more, a formation offset of 200 at scale 1.0 is used.
					if (adv >= 0.6f) {
						// 攻めてる時

						// 前で攻めよう
						float tmp_offset_x = 200.0f;
						_base_pos = _chara.GetFormationPos_Offset(tmp_offset_x, 1.0f );
						_base_pos = _league.GetRandamPoint(_base_pos, 50.0f);
					} else {
						// Both same-side cases pass a zero offset, since -0.0f equals 0.0f, at
						// scale 1.0.
						if (LeagueUtil.IsDownSideArea(_chara._pos) && LeagueUtil.IsDownSideArea(ball_pos)) {
							// ボールと同じ側にいてる場合は左端固め
							_base_pos = _chara.GetFormationPos_Offset(-0.0f, 1.0f);
						} else if (LeagueUtil.IsUpSideArea(_chara._pos) && LeagueUtil.IsUpSideArea(ball_pos)) {
							// ボールと同じ側にいてる場合は右端固め
							_base_pos = _chara.GetFormationPos_Offset(0.0f, 1.0f);
						} else if (adv <= 0.5f) {
							// 押し込まれて来てる時下がり目に
							_base_pos = _chara.GetFormationPos_Offset(-50.0f, 0.5f);
						} else {
							// Between adv 0.5 and 0.6 the offset is zero at scale 0.5; at 0.5 or
							// below it is -50.
							_base_pos = _chara.GetFormationPos_Offset(.00f, 0.5f);
						}
					}
				}
			}
		}
	}
}
