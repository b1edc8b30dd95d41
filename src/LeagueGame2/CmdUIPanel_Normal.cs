/*
 * Builds the command panel for a ball holder after movement, reusing the base builders: up,
 * forward and down dribble moves, pass, pass-and-go, shoot, and pass skills.
 */
using System.Collections.Generic;

namespace LeagueGame2 {
	/// <summary>
	///  CmdUIPanel:通常のコマンド（移動の後のボール保持者：パス・パスアンドゴー・ドリブルで移動・シュート・スキル）
	/// </summary>
	public class CmdUIPanel_Normal : CmdUIPanel_Offence {
		protected override string GetPanelName() {
			return "Normal";
		}

		protected override void onStart() {
			_main_obj.SetActive(true);
			Common.SetActive_OneChild(_main_obj, false);
			SetupCharaGauge();

			List<Chara> pass_chara_list = GetPassCharaList();
			// Each dribble move costs 10 scaled by the team rate, so a rate of 1.5 makes each move
			// cost 15.
			int use_stamina_move = _target_chara.GetCalcUseStamina(10);
			bool is_btn_ok = SetupCmdButton("ActionButton_dribble_up", new CmdNode_DribbleMove("dribble_up", "上へドリブル", use_stamina_move, CmdNode_DribbleMove.MOVE_TYPE.UP));
			is_btn_ok |= SetupCmdButton("ActionButton_dribble_center", new CmdNode_DribbleMove("dribble_center", "前へドリブル", use_stamina_move, CmdNode_DribbleMove.MOVE_TYPE.CENTER));
			is_btn_ok |= SetupCmdButton("ActionButton_dribble_down", new CmdNode_DribbleMove("dribble_down", "下へドリブル", use_stamina_move, CmdNode_DribbleMove.MOVE_TYPE.DOWN));
			is_btn_ok |= SetupPassButton<CmdUIPanel_Pass>("ActionButton_pass", pass_chara_list, false);
			is_btn_ok |= SetupPassButton<CmdUIPanel_PassAndGo>("ActionButton_pass_and_go", pass_chara_list, true);
			is_btn_ok |= SetupShootButton();
			SetupSkillButton(pass_chara_list, SkillDataActive.SKILL_TYPE.PASS);
			// The skill button does not count toward is_btn_ok, so "do nothing" appears when none
			// of the other buttons is affordable, even if a skill is.
			SetupCantMoveButton(is_btn_ok);
		}
	}
}
