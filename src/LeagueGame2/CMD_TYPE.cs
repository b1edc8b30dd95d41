/*
 * Lists the command kinds that command nodes are tested against when the AI picks or matches a
 * command.
 */
namespace LeagueGame2 {
	/// <summary>
	/// コマンドの種類
	/// </summary>
	public enum CMD_TYPE {
		PASS,
		HI_PASS,
		LOW_PASS,
		PASS_AND_GO,
		PASS_CUT,
		PASS_CUT_STANDBY,
		PASS_CUT_CANCEL,
		DRIBBLE,
		DRIBBLE_MOVE,
		SHOOT,
		DIRECT_SHOOT,
		SKILL,
		SLIDING,
		KEEPER_CATCH,
		KEEPER_PUNCHING,
		CANT_MOVE,
	}
}
