/*
 * Holds one special character entry parsed from a dictionary. GetParam returns the rarity-specific
 * value when one was given and the base param otherwise.
 */
using System.Collections.Generic;

namespace GameLib {
	/// <summary>
	/// イベントの特別キャラデータ一件（キャラ・能力種別ごとの値）.
	/// </summary>
	public class EventCharaData {
		public int		_event_id;				//!< イベントID.
		public int		_chara_id;				//!< キャラID.
		public string	_pose_costume;			//!< 表情・衣装（"-1":指定なし）.
		public int		_type;					//!< 能力種別.
		private int		_param;					//!< 値.
		private Dictionary<int, int> _rarity_param = new Dictionary<int, int>();	//!< レアリティ別の値.

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public EventCharaData(Dictionary<string, object> a_src) {
			_event_id		= int.Parse(a_src["event_id"].ToString());
			_chara_id		= int.Parse(a_src["chara_id"].ToString());
			_pose_costume	= a_src["pose_costume"].ToString();
			_type			= int.Parse(a_src["type"].ToString());
			_param			= int.Parse(a_src["param"].ToString());
			// "レアリティ:値|レアリティ:値".
			if (a_src.ContainsKey("rarity_param")) {
				// Each pair is split on the colon, e.g. "3:120|4:150" maps rarity 3 to 120 and
				// rarity 4 to 150. A repeated rarity keeps the last value.
				foreach (string one in a_src["rarity_param"].ToString().Split('|')) {
					string[] tmp = one.Split(':');
					_rarity_param[int.Parse(tmp[0])] = int.Parse(tmp[1]);
				}
			}
		}

		/// <summary>
		/// 値を取得（レアリティ別の値があればそれを返す）.
		/// </summary>
		public int GetParam(StdChara.RARITY a_rarity) {
			if (_rarity_param.ContainsKey((int)a_rarity)) {
				return _rarity_param[(int)a_rarity];
			}
			// A rarity without an entry, such as 5 in the example above, falls back to _param.
			return _param;
		}
	}
}
