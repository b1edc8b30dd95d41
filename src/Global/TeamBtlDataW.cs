/*
 * Holds one exhibition's id and per-team point rates parsed from server metadata;
 * SetData_fromMetaObj fills it, and the getters read it back.
 */
using System.Collections.Generic;
using System.Globalization;
using GameLib;

/// <summary>
/// チーム対戦の全体データ（チームごとのポイント補正レート）.
/// [league2/get_league_data.php: team_btl_data_w_ary、league2/exe_start_league*.php: team_btl_data_w]
/// </summary>
public class TeamBtlDataW
{
	private int		_exhibition_id;		//!< 交流戦ID.
	private Dictionary<TEAM_BTL_TEAM_ID, float>	_team_point_rate	= new Dictionary<TEAM_BTL_TEAM_ID, float>();	//!< チームごとのポイント補正レート.

	/// <summary>
	/// メタから直接.
	/// </summary>
	public void SetData_fromMetaObj( IDictionary<string, object> meta_obj )
	{
		_exhibition_id	= int.Parse( meta_obj["exhibition_id"].ToString() );
		// "チームID:レート|チームID:レート".
		foreach( string one in meta_obj["team_point_rate"].ToString().Split( '|' ) )
		{
			string[] tmp = one.Split( ':' );
			// "1:1.5|2:0.8" maps team 1 to 1.5 and team 2 to 0.8, with the invariant culture
			// keeping '.' as the decimal point. The map is never cleared, so a second call keeps
			// teams its string omits.
			_team_point_rate[ (TEAM_BTL_TEAM_ID)int.Parse( tmp[0] ) ] = float.Parse( tmp[1], CultureInfo.InvariantCulture );
		}
	}
	public int GetExhibitionId()	{ return _exhibition_id; }

	/// <summary>
	/// チームのポイント補正レート.
	/// </summary>
	public float GetTeamPointRate( TEAM_BTL_TEAM_ID team_id )
	{
		// A team missing from the parsed string throws KeyNotFoundException.
		return _team_point_rate[ team_id ];
	}
}
