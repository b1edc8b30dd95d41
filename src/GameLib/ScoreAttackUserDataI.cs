using System.Collections.Generic;

namespace GameLib {
	/// <summary>
	/// スコアアタックの1ステージの記録
	/// </summary>
	public class ScoreAttackUserDataI {
		public int _stage;			// ステージ（ディビジョンID）
		private int _max_point;		// 最高得点

		public void SetData_fromMetaObj(IDictionary<string, object> a_meta_obj) {
			_stage = int.Parse(a_meta_obj["stage"].ToString());
			_max_point = int.Parse(a_meta_obj["max_point"].ToString());
		}
		public int GetMaxPoint() { return _max_point; }
	}
}
