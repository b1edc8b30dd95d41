/*
 * Builds one row of facility-unlock data from a server dictionary, reading each value as a string
 * and parsing it as an int.
 */
using System.Collections.Generic;

namespace GameLib {
	/// <summary>
	/// 管理開放データ（施設レベルで開放される機能）.
	/// [db/manage_build_release_data_m]
	/// </summary>
	public class ManageBuildReleaseData {
		public int _man_id;				//!< 管理ID.
		public int _company_lv;			//!< 必要な会社レベル.
		public int _stadium_lv;			//!< 必要なスタジアムレベル.
		public int _clubhouse_lv;		//!< 必要なクラブハウスレベル.
		public int _open_type;			//!< 開放種別.
		public int _open_release_lv;	//!< 開放レベル.

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public ManageBuildReleaseData(Dictionary<string, object> a_src) {
			// Every key is required: a missing key throws KeyNotFoundException, and a non-numeric
			// value makes int.Parse throw FormatException.
			_man_id				= int.Parse(a_src["man_id"].ToString());
			_company_lv			= int.Parse(a_src["company_lv"].ToString());
			_stadium_lv			= int.Parse(a_src["stadium_lv"].ToString());
			_clubhouse_lv		= int.Parse(a_src["clubhouse_lv"].ToString());
			_open_type			= int.Parse(a_src["open_type"].ToString());
			_open_release_lv	= int.Parse(a_src["open_release_lv"].ToString());
		}
	}
}
