/*
 * Holds a sub-passive skill ID and, after Setup, the node list GameMgr returns for it. Each Node
 * parses its own skill ID and optional node ID.
 */
using System.Collections.Generic;

namespace GameLib {
	/// <summary>
	/// サブパッシブスキルのデータ(ノードの集まり)
	/// </summary>
	public class SkillDataSubPassive {
		/// <summary>
		/// サブパッシブスキルのノード
		/// </summary>
		public class Node {
			protected int _skill_id;
			protected int _node_id;

			public void SetData_fromMetaObj(Dictionary<string, object> a_src) {
				_skill_id = int.Parse(a_src["skill_id"].ToString());
				// node_id is optional and stays 0 when absent.
				if(a_src.ContainsKey("node_id")) _node_id = int.Parse(a_src["node_id"].ToString());
			}

			public int GetSkillId() {
				return _skill_id;
			}
		}

		protected int _skill_id;
		protected List<Node> _node_list = new List<Node>();

		public SkillDataSubPassive(int a_skill_id) {
			_skill_id = a_skill_id;
		}

		/// <summary>
		/// マスタ読み込み後にノードを集める
		/// </summary>
		public void Setup() {
			List<Node> list = GameMgr.GetInstance().GetSubPassiveNodeData(_skill_id);
			// A null lookup becomes an empty list, so later use needs no null check.
			_node_list = list != null ? list : new List<Node>();
		}
	}
}
