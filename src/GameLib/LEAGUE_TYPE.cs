namespace GameLib {
	/// <summary>
	/// リーグの種類（サーバーへ送る league_type）.
	/// </summary>
	public enum LEAGUE_TYPE {
		NORMAL = 0,			//!< リーグ.
		EXHIBTION = 1,		//!< 交流戦（アリーナ）.
	}
}
