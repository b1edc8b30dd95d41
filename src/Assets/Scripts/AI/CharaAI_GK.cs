/*
 * Goalkeeper AI with no dribble steering; whenever it holds the ball it calls ResetCmdNode and
 * then pushes a pass event.
 */
using UnityEngine;

namespace LeagueGame2 {
	public class CharaAI_GK : CharaAI {
		public CharaAI_GK() {
		}		
		protected override void Update_MyBall()
		{
		}

		public override void Update_Event()
		{
			base.Update_Event();
			if (_chara.IsBall() == false) {
				return;
			}
			// ボールもってるなら高確でかっとばす
			_league.ResetCmdNode(_chara);
			
			Chara pass_chara = GetCalcPassChara();
			if (pass_chara != null) {
				// 強パス（参照キック）
				_league.PushEvent(new EventNode_PassStart(true, _chara, pass_chara, false));
			} else {
				// The fallback receiver is element 10 of GetMyTeamAry, so that array needs at
				// least eleven entries.
				_league.PushEvent(new EventNode_PassStart(true, _chara, _league.GetMyTeamAry(_chara)[10], false));
			} 
		}

		public virtual void Reset()
		{
			_base_pos = GetCaleBasePos_Ball();
		}
	}
}
