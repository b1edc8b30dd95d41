/*
 * Holds one game result from the user's division data, parsed from a meta dictionary, and answers
 * result questions by comparing the stored code against the private RESULT_ constants.
 */
using System.Collections.Generic;

/// <summary>
/// ユーザーのディビジョン内の1試合の結果データ.
/// [league2/get_league_data.php: league_division_play_data_i_ary]
/// </summary>
public class League2DivisionPlayDataI
{
	private const int RESULT_NONE	= 0;	//!< まだ試合していない.
	private const int RESULT_WIN	= 1;	//!< 勝ち.
	private const int RESULT_LOSE	= 2;	//!< 負け.
	private const int RESULT_PK		= 3;	//!< 引き分けからPK戦で勝ち.

	public int		_league_id;			//!< リーグID.
	public int		_division_id;		//!< ディビジョンID.
	public int		_result;			//!< 結果（RESULT_*）.
	public int		_win_point_get;		//!< 獲得した勝ち点.

	private League2DivisionDataI	_division_data_i;	//!< 所属するユーザーのディビジョンデータ.

	/// <summary>
	/// メタから直接.
	/// </summary>
	public void SetData_fromMetaObj( IDictionary<string, object> meta_obj )
	{
		_league_id		= int.Parse( meta_obj["league_id"].ToString() );
		_division_id	= int.Parse( meta_obj["division_id"].ToString() );
		// _result is stored as parsed with no range check, so a code other than 0 to 3 makes every
		// Is...Result query return false.
		_result			= int.Parse( meta_obj["result"].ToString() );
		_win_point_get	= int.Parse( meta_obj["win_point_get"].ToString() );
	}
	public int GetLeagueId()												{ return _league_id; }
	public int GetDivisionId()												{ return _division_id; }
	public void SetDivisionUserData( League2DivisionDataI division_data_i )	{ _division_data_i = division_data_i; }

	public bool IsNoneResult()	{ return _result == RESULT_NONE; }
	/// <summary>
	/// A draw settled on penalties (RESULT_PK) counts as a win here and also answers true for
	/// IsPKResult, so a caller that must tell the two apart checks IsPKResult first.
	/// </summary>
	public bool IsWinResult()	{ return _result == RESULT_WIN || _result == RESULT_PK; }
	public bool IsLoseResult()	{ return _result == RESULT_LOSE; }
	public bool IsPKResult()	{ return _result == RESULT_PK; }
}
