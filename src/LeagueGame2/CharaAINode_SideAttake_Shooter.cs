/*
 * AI node that sets one randomized base position near the goal and then yields forever; Update
 * ends the node once the chara has the ball.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LeagueGame2;

namespace LeagueGame2 {
	public class CharaAINode_SideAttake_Shooter : CharaAINode {
		
		public CharaAINode_SideAttake_Shooter() {
		}
		public override void Update()
		{
			if (_chara.IsBall()) {
				EndNode();
				return;
			}
		}
		protected override IEnumerator FuncNode () {

			Vector2 pos = _league.GetGoalPos (_chara);
			// Offsets x by GetGoalDir_X(80f), then randomizes within 70.
			pos.x -= _chara.GetGoalDir_X (80f);
			pos = _league.GetRandamPoint (pos, 70f);
			_chara_ai._base_pos = pos;
			while(true) {
				yield return null;
			}
		}
	}
}
