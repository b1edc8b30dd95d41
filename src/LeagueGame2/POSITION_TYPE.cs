/*
 * Finer positions that FormationData derives from a spot's width and depth.
 */
namespace LeagueGame2 {
	/// <summary>
	/// ポジション
	/// </summary>
	public enum POSITION_TYPE {
		GK,
		DF,
		DF_CB,
		DF_SB,
		MF,
		MF_DMF,
		MF_OMF,
		MF_SMF,
		FW,
		FW_CF,
		FW_WG,
	}
}
