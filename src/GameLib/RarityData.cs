/*
 * Parses one rarity-and-rank growth row from server data. Every field is required and parsed as an
 * int, so a missing key or non-numeric value throws.
 */
using System.Collections.Generic;

namespace GameLib {
	/// <summary>
	/// 育成上限突破データ(レアリティ・ランクごと)
	/// </summary>
	public class RarityData {
		public int _rarity;			// レアリティ
		public int _rank;			// ランク
		public int _exp;			// このランクに必要な累計ランク経験値
		public int _max_param;		// パラメータ上限

		public RarityData(Dictionary<string, object> a_src) {
			_rarity = int.Parse(a_src["rarity"].ToString());
			_rank = int.Parse(a_src["rank"].ToString());
			_exp = int.Parse(a_src["exp"].ToString());
			_max_param = int.Parse(a_src["max_param"].ToString());
		}
	}
}
