/*
 * Turns the server's scout result dictionary into a list of drawn characters in draw order, each
 * with its ID and hit flag.
 */
using System.Collections.Generic;

namespace GameLib {
	/// <summary>
	/// スカウトの結果.
	/// [scout/exe_scout.php: scout_result_data{番号→{chara_id, atari_flg}}]
	/// </summary>
	public class ScoutResultData {
		/// <summary>
		/// 引いたキャラ1人分.
		/// </summary>
		public class ScoutCharaData {
			public int	CharaId	{ get; private set; }	//!< キャラID.
			public bool	IsArari	{ get; private set; }	//!< 当たりか.

			public ScoutCharaData(int a_chara_id, bool a_is_atari) {
				CharaId = a_chara_id;
				IsArari = a_is_atari;
			}
		}

		public List<ScoutCharaData> _getList = new List<ScoutCharaData>();	//!< 引いた順のキャラ.

		/// <summary>
		/// サーバーの結果データから作る.
		/// </summary>
		public void InitMetaData(object a_meta_obj) {
			Dictionary<string, object> data = a_meta_obj as Dictionary<string, object>;
			// Keys must be "0" to Count−1. Entries are read by index, so order follows the
			// numbers, and a gap throws KeyNotFoundException.
			for(int i = 0; i < data.Count; ++i) {
				Dictionary<string, object> one = data[i.ToString()] as Dictionary<string, object>;
				// Only an atari_flg of exactly 1 counts as a hit.
				_getList.Add(new ScoutCharaData(int.Parse(one["chara_id"].ToString()), int.Parse(one["atari_flg"].ToString()) == 1));
			}
		}
	}
}
