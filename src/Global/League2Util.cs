/*
 * Static helpers for league ids: a lookup of team-battle master data and parsing of the
 * colon-separated league man id string.
 */
using GameLib;

/// <summary>
/// リーグ関連の便利関数.
/// </summary>
public static class League2Util
{
	/// <summary>
	/// チーム対戦の交流戦IDか.
	/// </summary>
	public static bool IsTeamBtlId( int exhibition_id )
	{
		return GameMgr.GetInstance().GetTeamBtlDataM( exhibition_id ) != null;
	}
	/// <summary>
	/// リーグ戦マンID（"種類:リーグID:ディビジョンID:状態"）を分解する.
	/// </summary>
	public static void PauseLeagueManId( out LEAGUE_TYPE league_type, out int league_id, out int division_id, out int status_flg, string league_man_id )
	{
		// Expects at least four colon-separated integers, e.g. "2:15:3:1" gives type 2, league 15,
		// division 3, status 1; fewer parts throw IndexOutOfRangeException and a non-numeric part
		// throws FormatException.
		string[] ary	= league_man_id.Split( ':' );
		league_type		= (LEAGUE_TYPE)int.Parse( ary[0] );
		league_id		= int.Parse( ary[1] );
		division_id		= int.Parse( ary[2] );
		status_flg		= int.Parse( ary[3] );
	}
	/// <summary>
	/// リーグ戦マンIDからリーグID（交流戦なら交流戦ID）を取り出す.
	/// </summary>
	public static int GetLeagueId_fromLeagueManId( string league_man_id )
	{
		LEAGUE_TYPE league_type;
		int league_id;
		int division_id;
		int status_flg;
		PauseLeagueManId( out league_type, out league_id, out division_id, out status_flg, league_man_id );
		return league_id;
	}
}
