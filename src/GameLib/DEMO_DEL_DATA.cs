namespace GameLib {
	/// <summary>
	/// 削除待ちのデモ（次のデモと入れ替わる間だけ残す）
	/// </summary>
	public class DEMO_DEL_DATA {
		/// <summary>
		/// 削除までの残りフレーム
		/// </summary>
		public int cnt;
		/// <summary>
		/// 削除するデモ
		/// </summary>
		public LeagueGame2.LeagueDemoPlayer demo;

		public DEMO_DEL_DATA(LeagueGame2.LeagueDemoPlayer a_demo) {
			demo = a_demo;
			cnt = 2;
		}
	}
}
