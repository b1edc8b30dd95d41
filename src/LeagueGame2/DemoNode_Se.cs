/*
 * Demo command that, when its frame is reached, plays the sound effect named by the entry's "name"
 * field through the league.
 */
using System.Collections.Generic;

namespace LeagueGame2 {
	/// <summary>
	/// DemoNodeBase:デモのSEノード（データ名のSEを鳴らす）
	/// </summary>
	public class DemoNode_Se : DemoNodeBase {
		public DemoNode_Se(DemoCmdData a_demo_cmd_data, Dictionary<string, object> a_meta) : base(a_demo_cmd_data, a_meta) {
		}

		public override DEMO_CMD_TYPE GetCmdType() {
			return DEMO_CMD_TYPE.SE;
		}

		public override void Exe(LeagueDemoPlayer a_demo) {
			a_demo.GetLeague().PlaySe(_data_name);
		}
	}
}
