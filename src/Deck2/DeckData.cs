/*
 * Holds one deck parsed from a server dictionary: the deck id, the formation id, and the starting
 * and bench member lists. Both lists arrive as dictionaries keyed "0", "1", and so on, and
 * CreateList turns them into ordered lists.
 */
using System.Collections.Generic;

namespace Deck2 {
	/// <summary>
	/// ユーザーのデッキデータ（フォーメーションとメンバー）.
	/// </summary>
	public class DeckData {
		public int			_deck_id;							//!< デッキID.
		public int			_formation_id;						//!< フォーメーションID.
		public List<int>	_member_list = new List<int>();		//!< スタメンのキャラ管理ID（ポジション順）.
		public List<int>	_bench_list = new List<int>();		//!< ベンチのキャラ管理ID.

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public DeckData() {
		}

		/// <summary>
		/// コンストラクタ（サーバーのデッキデータから）.
		/// </summary>
		public DeckData(Dictionary<string, object> a_src) {
			// Each value goes through ToString and int.Parse, so a missing key or a non-numeric
			// value throws.
			_deck_id		= int.Parse(a_src["deck_id"].ToString());
			_formation_id	= int.Parse(a_src["formation_id"].ToString());
			_member_list	= CreateList(a_src["member_list"] as IDictionary<string, object>);
			_bench_list		= CreateList(a_src["bench_list"] as IDictionary<string, object>);
		}

		/// <summary>
		/// "0","1",… をキーにしたIDの並びをリストにする.
		/// </summary>
		private static List<int> CreateList(IDictionary<string, object> a_ary) {
			List<int> list = new List<int>();
			// Keys are read by index rather than by enumeration, so order follows the numbers:
			// {"1":8,"0":15} gives [15, 8], and a gap in the keys throws KeyNotFoundException.
			for (int i = 0; i < a_ary.Count; ++i) {
				list.Add(int.Parse(a_ary[i.ToString()].ToString()));
			}
			return list;
		}
	}
}
