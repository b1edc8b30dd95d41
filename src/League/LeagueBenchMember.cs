/*
 * Shows the selection cursor on at most one bench icon.
 */
using System.Collections.Generic;
using UnityEngine;

namespace League {
	/// <summary>
	/// リーグのチーム表示のベンチメンバー
	/// </summary>
	public class LeagueBenchMember : MonoBehaviour {
		[SerializeField] private List<LeagueCharaUnit> _bench_member = new List<LeagueCharaUnit>();

		/// <summary>
		/// a_select_num番目にカーソルを出す（-1で全て消す）
		/// </summary>
		public void SetSelectCursor(int a_select_num, bool a_is_bench, int a_mode) {
			for (int i = 0; i < _bench_member.Count; ++i) {
				// When a_is_bench is false or a_select_num matches no index, such as -1, every
				// cursor is hidden.
				_bench_member[i].SetCursor(a_is_bench && i == a_select_num);
			}
		}
	}
}
