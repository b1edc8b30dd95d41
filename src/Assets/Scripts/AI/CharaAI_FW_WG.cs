/*
 * Wing-forward AI that inherits CharaAI_FW_CF and replaces only Update_BasePos, which is identical
 * except for a larger forward offset when advancing.
 */
using UnityEngine;
namespace LeagueGame2 {
	public class CharaAI_FW_WG : CharaAI_FW_CF {
		
		public CharaAI_FW_WG() {
		}		
		protected override void Update_BasePos()
		{
			float adv = _league.GetTeamAdvantageVal(_chara);
			bool is_team_ball = _chara.IsTeamBall();
			bool is_ball = _chara.IsBall();
			Vector2 ball_pos = _league.GetBallPos();

			// Moves only on IsFirstMove frames; otherwise _base_pos is kept.
			if (is_team_ball && !is_ball && adv >= 0.5f) {
				// 前線に上がる時刻制限
				if (_league.IsFirstMove()) {
					// Base 700 instead of 600: adv 0.55 gives 700 * 0.6 = 420, against 360 for the
					// centre forward.
					float tmp_offset_x = 700.0f;
					tmp_offset_x *= (adv + 0.05f);
					_base_pos = _chara.GetFormationPos_Offset(tmp_offset_x, 1.0f );
					_base_pos = _league.GetRandamPoint(_base_pos, 50.0f);
				}
			} else if (is_team_ball) {
				// These thresholds and offsets match CharaAI_FW_CF exactly.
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
	}
}
