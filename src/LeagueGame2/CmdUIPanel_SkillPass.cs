/*
 * Reuses the receiver panel for a chosen pass skill: receivers are looked up under that skill's
 * "skill_<id>_<league-man id>" nodes, so SetStartParam_Skill must be called before Start.
 */
namespace LeagueGame2 {
	/// <summary>
	///  CmdUIPanel:スキルパスのコマンド（パスのスキルを出す相手を選ぶ）
	/// </summary>
	public class CmdUIPanel_SkillPass : CmdUIPanel_Pass {
		private SkillDataActive _skill_data;	//使うパスのスキル

		protected override string GetPanelName() {
			return "SkillPass";
		}

		protected override string GetNodeId(Chara a_pass_chara) {
			return CmdUIPanel_Skill.GetSkillNodeId(_skill_data, a_pass_chara);
		}

		public void SetStartParam_Skill(SkillDataActive a_skill_data) {
			_skill_data = a_skill_data;
		}
	}
}
