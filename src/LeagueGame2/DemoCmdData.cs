/*
 * Keeps a demo id with its raw command entries and turns them into demo nodes on request, building
 * fresh nodes on each call. Each entry must be a Dictionary<string, object> whose "type" value
 * names a DEMO_CMD_TYPE member.
 */
using System.Collections.Generic;

namespace LeagueGame2 {
	/// <summary>
	/// デモのコマンドデータ（デモID と、そのコマンドのメタデータの並び）
	/// </summary>
	public class DemoCmdData {
		private string _demo_id;
		private List<object> _node_meta_list;

		public DemoCmdData(string a_demo_id, List<object> a_node_meta_list) {
			_demo_id = a_demo_id;
			_node_meta_list = a_node_meta_list;
		}

		public string GetDemoId() {
			return _demo_id;
		}

		/// <summary>
		/// コマンドのノードを全て作る（type:コマンドの種類）
		/// </summary>
		public List<DemoNodeBase> CreateDemoNodeList() {
			List<DemoNodeBase> ret_list = new List<DemoNodeBase>();
			foreach (object meta in _node_meta_list) {
				Dictionary<string, object> node_meta = (Dictionary<string, object>)meta;
				// Enum.Parse throws on a name that is not a member, and a missing "type" key
				// throws too, so one bad entry aborts the whole list.
				switch ((DEMO_CMD_TYPE)System.Enum.Parse(typeof(DEMO_CMD_TYPE), node_meta["type"].ToString())) {
				case DEMO_CMD_TYPE.SE:
					ret_list.Add(new DemoNode_Se(this, node_meta));
					break;
				}
			}
			return ret_list;
		}
	}
}
