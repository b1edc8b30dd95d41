/*
 * Parses the server's training data into owned menus keyed by man_id, the storage limit text and
 * an optional execution result. Each field is read only when its key exists; otherwise it keeps
 * its default.
 */
using System.Collections.Generic;

namespace GameLib {
	/// <summary>
	/// 特訓データ(メニュー一覧と実行結果)
	/// </summary>
	public class TrainingData {
		/// <summary>
		/// 特訓メニューの内容
		/// </summary>
		public class TrainingMenuParam {
			public int _menu;
			public string _menu_name = string.Empty;
			public string _menu_text = string.Empty;
			public string _ssp_name = string.Empty;		// 演出名
			public Dictionary<int, int> _param = new Dictionary<int, int>();	// 上がるパラメータ(PARAM_TYPE順)

			/// <summary>
			/// The index in this array is the key written to _param, so shoot is 0 and recovery is
			/// 5.
			/// </summary>
			static readonly string[] PARAM_KEY = {"shoot", "dribble", "pass", "technic", "stamina", "recovery"};

			public TrainingMenuParam(Dictionary<string, object> a_src) {
				_menu = int.Parse(a_src["menu"].ToString());
				if(a_src.ContainsKey("menu_name")) _menu_name = a_src["menu_name"].ToString();
				if(a_src.ContainsKey("menu_text")) _menu_text = a_src["menu_text"].ToString();
				if(a_src.ContainsKey("ssp_name")) _ssp_name = a_src["ssp_name"].ToString();
				// Every index from 0 to 5 is written, with missing keys stored as 0, so the
				// getters below always find their key. For example, {"menu":"4","shoot":"3"} gives
				// shoot 3 and every other entry 0.
				for(int i = 0; i < PARAM_KEY.Length; ++i) {
					_param[i] = a_src.ContainsKey(PARAM_KEY[i]) ? int.Parse(a_src[PARAM_KEY[i]].ToString()) : 0;
				}
			}

			public int _shoot	{ get { return _param[0]; } }
			public int _dribble	{ get { return _param[1]; } }
			public int _pass	{ get { return _param[2]; } }
			public int _technic	{ get { return _param[3]; } }
		}

		/// <summary>
		/// 持っている特訓メニュー
		/// </summary>
		public class TrainingMenu {
			public int _man_id = -1;		// 所持メニューID
			public int _menu = -1;			// メニュー
			public int _buy_price;			// 購入価格
			public string _get_time = string.Empty;	// 入手日時
			public TrainingMenuParam _param;
		}

		/// <summary>
		/// 特訓の実行結果
		/// </summary>
		public class TrainingResult {
			public int _result;
			public int _token_flg;
			public int _staff_chara_id = -1;		// 手伝ったキャラ
			public Dictionary<int, int> _param_up = new Dictionary<int, int>();	// 上がったパラメータ
		}

		public Dictionary<int, TrainingMenu> _menu_list = new Dictionary<int, TrainingMenu>();	// key:man_id
		public string _extend = string.Empty;		// メニュー所持上限
		public int _exe_chara_id;
		public List<int> _exe_chara_param = new List<int>();
		public List<int> _exe_menu = new List<int>();
		public TrainingResult _exe_result;

		/// <summary>
		/// Leaves every field at its declared default, with an empty menu list and no result.
		/// </summary>
		public TrainingData() {
		}

		/// <summary>
		/// サーバーのtraining_dataから
		/// </summary>
		public TrainingData(object a_src) {
			Dictionary<string, object> data = a_src as Dictionary<string, object>;
			if(data.ContainsKey("menu_list")) {
				// Only the values of menu_list are read. Its keys are ignored, and each entry's
				// own man_id becomes the key.
				Dictionary<string, object> list = data["menu_list"] as Dictionary<string, object>;
				foreach(object value in list.Values) {
					Dictionary<string, object> src = value as Dictionary<string, object>;
					TrainingMenu menu = new TrainingMenu();
					menu._man_id = int.Parse(src["man_id"].ToString());
					// The whole entry goes to TrainingMenuParam, which reads menu and the
					// parameter fields from the same dictionary, and _menu is copied from it.
					menu._param = new TrainingMenuParam(src);
					menu._menu = menu._param._menu;
					if(src.ContainsKey("buy_price")) menu._buy_price = int.Parse(src["buy_price"].ToString());
					if(src.ContainsKey("get_time")) menu._get_time = src["get_time"].ToString();
					// A repeated man_id overwrites the earlier menu, so the last one wins.
					_menu_list[menu._man_id] = menu;
				}
			}
			if(data.ContainsKey("extend")) {
				_extend = data["extend"].ToString();
			}
			if(data.ContainsKey("exe_result")) {
				Dictionary<string, object> src = data["exe_result"] as Dictionary<string, object>;
				// _exe_result stays null when the response has no exe_result.
				_exe_result = new TrainingResult();
				if(src.ContainsKey("result")) _exe_result._result = int.Parse(src["result"].ToString());
				if(src.ContainsKey("token_flg")) _exe_result._token_flg = int.Parse(src["token_flg"].ToString());
				if(src.ContainsKey("staff_chara_id")) _exe_result._staff_chara_id = int.Parse(src["staff_chara_id"].ToString());
				if(src.ContainsKey("param_up")) {
					Dictionary<string, object> param_up = src["param_up"] as Dictionary<string, object>;
					foreach(string key in param_up.Keys) {
						// Keys arrive as strings and are parsed into int parameter indexes.
						_exe_result._param_up[int.Parse(key)] = int.Parse(param_up[key].ToString());
					}
				}
			}
		}
	}
}
