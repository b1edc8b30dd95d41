/*
 * Decides whether a training menu can still raise any parameter of a chara.
 */
using System.Collections.Generic;

namespace GameLib {
	/// <summary>
	/// 特訓
	/// </summary>
	public static class Training {
		/// <summary>
		/// 特訓共通処理
		/// </summary>
		public static class StdTraining {
			/// <summary>
			/// 特訓できるか(メニューで上がるパラメータのどれかが上限に達していない)
			/// </summary>
			public static bool IsTraining(StdChara.CharaDataEx a_chara_data, TrainingData.TrainingMenu a_menu_data) {
				foreach(KeyValuePair<int, int> param in a_menu_data._param._param) {
					// Zero-gain parameters are ignored, so a menu whose only gains are all at
					// their limits returns false.
					if(param.Value > 0 && !a_chara_data.IsBaseParamLimit(param.Key)) {
						return true;
					}
				}
				return false;
			}
		}
	}
}
