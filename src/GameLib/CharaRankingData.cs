using System.Collections.Generic;

namespace GameLib {
	/// <summary>
	/// キャラクターランキングデータ.
	/// </summary>
	public class CharaRankingData {
		public int _chara_id;		//!< キャラID.

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public CharaRankingData(Dictionary<string, object> a_src) {
			_chara_id = int.Parse(a_src["chara_id"].ToString());
		}
	}
}
