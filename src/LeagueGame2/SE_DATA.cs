namespace LeagueGame2 {
	/// <summary>
	/// 読み込んだSE
	/// </summary>
	public class SE_DATA {
		/// <summary>
		/// SEのID
		/// </summary>
		public string _se_id;
		/// <summary>
		/// 参照数（0になったら解放）
		/// </summary>
		public int _ref_cnt;
	}
}
