/*
 * Keeps two tables loaded from data: demo info by demo name, and command data by id. A demo's info
 * names its length, title and command data id, and CreateDemoPlayer joins the two tables to build
 * a LeagueDemoPlayer. The filter methods instead scan all command data for nodes of one command
 * type. The tables are cleared separately, and adding a key that already exists replaces the old
 * entry.
 */
using System.Collections.Generic;

namespace LeagueGame2 {
	/// <summary>
	/// デモデータ管理
	/// デモ一覧（デモ名 → frame:長さ(フレーム), title:タイトル, cmd_data_id:コマンドデータのID）と
	/// コマンドデータ（デモID → コマンドの並び）を持ち、デモを作る
	/// </summary>
	public class LeagueDemoDataMgr {
		private LeagueGame2 _league;
		private Dictionary<string, Dictionary<string, object>> _demo_info_dict = new Dictionary<string, Dictionary<string, object>>();
		private Dictionary<string, DemoCmdData> _cmd_data_dict = new Dictionary<string, DemoCmdData>();

		public void Startup(LeagueGame2 a_league) {
			_league = a_league;
		}

		public void ClearDemoList() {
			_demo_info_dict.Clear();
		}

		/// <summary>
		/// デモ一覧を追加
		/// </summary>
		public void AddMetaData_from_InfoData(Dictionary<string, object> a_info_data) {
			foreach (KeyValuePair<string, object> node in a_info_data) {
				// Each value must be a string-keyed dictionary or the cast throws;
				// CreateDemoPlayer later reads frame, title and cmd_data_id from it.
				_demo_info_dict[node.Key] = (Dictionary<string, object>)node.Value;
			}
		}

		public void ClearCmdData() {
			_cmd_data_dict.Clear();
		}

		/// <summary>
		/// コマンドデータを追加
		/// </summary>
		public void SetMetaData_from_CommandData(Dictionary<string, object> a_cmd_data) {
			foreach (KeyValuePair<string, object> node in a_cmd_data) {
				// Each value must be a List<object>, which DemoCmdData turns into its command
				// sequence.
				_cmd_data_dict[node.Key] = new DemoCmdData(node.Key, (List<object>)node.Value);
			}
		}

		/// <summary>
		/// 全コマンドデータから指定の種類のノードを作る
		/// </summary>
		public List<DemoNodeBase> GetCreateAllDemoNode_fromType(DEMO_CMD_TYPE a_type) {
			return GetCreateAllDemoNode_fromType_Fillter(a_type, (DemoCmdData demo_cmd_data) => true);
		}

		/// <summary>
		/// 条件に合うコマンドデータから指定の種類のノードを作る
		/// </summary>
		public List<DemoNodeBase> GetCreateAllDemoNode_fromType_Fillter(DEMO_CMD_TYPE a_type, System.Func<DemoCmdData, bool> a_fillter) {
			List<DemoNodeBase> ret_list = new List<DemoNodeBase>();
			foreach (DemoCmdData cmd_data in _cmd_data_dict.Values) {
				if (a_fillter(cmd_data) == false) {
					continue;
				}
				// Nodes are created from every command data that passes the filter, and only those
				// of the requested type are kept, in dictionary order.
				ret_list.AddRange(cmd_data.CreateDemoNodeList().FindAll((DemoNodeBase node) => node.GetCmdType() == a_type));
			}
			return ret_list;
		}

		/// <summary>
		/// 一覧のデモ名
		/// </summary>
		public List<string> GetDemoNameList() {
			return new List<string>(_demo_info_dict.Keys);
		}

		/// <summary>
		/// デモのコマンドデータのID（一覧に無ければ空）
		/// </summary>
		public string GetCmdDataId(string a_demo_name) {
			if (_demo_info_dict.ContainsKey(a_demo_name) == false) {
				return string.Empty;
			}
			// Indexing cmd_data_id throws if a listed demo's info lacks that key.
			return _demo_info_dict[a_demo_name]["cmd_data_id"].ToString();
		}

		/// <summary>
		/// デモを作る（一覧に無いデモは長さ0で、何も実行しない）
		/// </summary>
		public LeagueDemoPlayer CreateDemoPlayer(string a_demo_name, bool a_is_rev) {
			int frame = 0;
			string title = string.Empty;
			List<DemoNodeBase> node_list = new List<DemoNodeBase>();
			if (_demo_info_dict.ContainsKey(a_demo_name)) {
				Dictionary<string, object> info = _demo_info_dict[a_demo_name];
				frame = int.Parse(info["frame"].ToString());
				title = info["title"].ToString();
				string cmd_data_id = info["cmd_data_id"].ToString();
				// A listed demo whose command data is not loaded still gets its length and title,
				// just with no nodes to run.
				if (_cmd_data_dict.ContainsKey(cmd_data_id)) {
					node_list = _cmd_data_dict[cmd_data_id].CreateDemoNodeList();
				}
			} else {
				Common.Log("demo not found:" + a_demo_name);
			}
			return new LeagueDemoPlayer(_league, a_demo_name, a_is_rev, frame, title, node_list);
		}
	}
}
