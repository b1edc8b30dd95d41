/*
 * Base for timed demo commands. It parses the shared frame and name fields from an entry and
 * leaves the command type and its effect to subclasses, which the demo player runs through Exe.
 */
using System.Collections.Generic;

namespace LeagueGame2 {
	/// <summary>
	/// デモのノード（コマンドデータの1コマンド：指定フレームで実行する）
	/// </summary>
	public abstract class DemoNodeBase {
		protected DemoCmdData _demo_cmd_data;
		protected int _frame;
		protected string _data_name;

		/// <summary>
		/// コマンドのメタデータ（frame:実行フレーム, name:データ名）から作る
		/// </summary>
		public DemoNodeBase(DemoCmdData a_demo_cmd_data, Dictionary<string, object> a_meta) {
			_demo_cmd_data = a_demo_cmd_data;
			// ToString then int.Parse accepts a number or a numeric string, so 30 and "30" both
			// give frame 30. A missing key or non-numeric text throws.
			_frame = int.Parse(a_meta["frame"].ToString());
			_data_name = a_meta["name"].ToString();
		}

		/// <summary>
		/// コマンドの種類
		/// </summary>
		public abstract DEMO_CMD_TYPE GetCmdType();

		/// <summary>
		/// 実行（デモの再生中、実行フレームに来たとき）
		/// </summary>
		public abstract void Exe(LeagueDemoPlayer a_demo);

		public DemoCmdData GetDemoCmdData() {
			return _demo_cmd_data;
		}

		public int GetFrame() {
			return _frame;
		}

		public string GetDataName() {
			return _data_name;
		}
	}
}
