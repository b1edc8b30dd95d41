/*
 * Parses one row that maps a formation id to the owner level that unlocks it. Both values go
 * through ToString and int.Parse, so a missing key or a non-number throws.
 */
using System.Collections.Generic;

namespace Deck2 {
	/// <summary>
	/// フォーメーション開放データ（開放されるオーナーレベル）.
	/// [db/formation_release_data_m]
	/// </summary>
	public class FormationReleaseData {
		public int _formation_id;		//!< フォーメーションID.
		public int _owner_lv;			//!< 開放オーナーレベル.

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public FormationReleaseData(Dictionary<string, object> a_src) {
			_formation_id	= int.Parse(a_src["formation_id"].ToString());
			_owner_lv		= int.Parse(a_src["owner_lv"].ToString());
		}
	}
}
