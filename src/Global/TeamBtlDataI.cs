/*
 * Holds the user's state for one team battle, read from a meta dictionary: the entry flag, the
 * chosen team and the rank of action points spent. All four keys must be present and numeric, or
 * the parse throws.
 */
using System.Collections.Generic;
using GameLib;

/// <summary>
/// ユーザーのチーム対戦データ.
/// [league2/get_league_data.php: team_btl_data_i_ary、league2/exe_start_league*.php: team_btl_data_i]
/// </summary>
public class TeamBtlDataI
{
	private int					_exhibition_id;		//!< 交流戦ID.
	private int					_entry_flg;			//!< チームを選んで参加したか（1:参加済み）.
	private TEAM_BTL_TEAM_ID	_select_team_id;	//!< 選んだチームID.
	private int					_use_act_rank;		//!< 消費行動力のランク.

	/// <summary>
	/// メタから直接.
	/// </summary>
	public void SetData_fromMetaObj( IDictionary<string, object> meta_obj )
	{
		_exhibition_id	= int.Parse( meta_obj["exhibition_id"].ToString() );
		_entry_flg		= int.Parse( meta_obj["entry_flg"].ToString() );
		_select_team_id	= (TEAM_BTL_TEAM_ID)int.Parse( meta_obj["select_team_id"].ToString() );
		_use_act_rank	= int.Parse( meta_obj["use_act_rank"].ToString() );
	}
	public int GetExhibitionId()				{ return _exhibition_id; }
	/// <summary>
	/// Only the value 1 counts as entered; any other number means not entered.
	/// </summary>
	public bool IsEntry()						{ return _entry_flg == 1; }
	public TEAM_BTL_TEAM_ID GetSelectTeamId()	{ return _select_team_id; }
	public int GetUseActRank()					{ return _use_act_rank; }
}
