/// <summary>
/// 試合の遊び方（exe_start_league.php の play_mode。チケットでとばすときは 2 を送る）
/// </summary>
public enum LEAGUE_PLAY_MODE {
	MANUAL = 0,		//!< 手動（あそぶ）.
	SEMIAUTO = 1,	//!< セミオート.
}
