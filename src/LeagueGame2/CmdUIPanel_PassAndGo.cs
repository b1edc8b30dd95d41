/*
 * Reuses the pass panel on the "PassAndGo" object and finds receivers under the "pass_and_go_" ids
 * instead of "pass_".
 */
namespace LeagueGame2 {
	/// <summary>
	///  CmdUIPanel:パスアンドゴーのコマンド（パスを出して前へ走る相手を選ぶ）
	/// </summary>
	public class CmdUIPanel_PassAndGo : CmdUIPanel_Pass {
		protected override string GetPanelName() {
			return "PassAndGo";
		}

		protected override string GetNodeId(Chara a_pass_chara) {
			return GetPassNodeId(a_pass_chara, true);
		}
	}
}
