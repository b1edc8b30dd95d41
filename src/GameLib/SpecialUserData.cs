using System.Collections.Generic;

namespace GameLib {
	/// <summary>
	/// 特別ユーザーデータ（付与キャラ）.
	/// </summary>
	public class SpecialUserData {
		public int _chara_id;		//!< キャラID.

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public SpecialUserData(Dictionary<string, object> a_src) {
			_chara_id = int.Parse(a_src["chara_id"].ToString());
		}
	}
}
