/*
 * Holds the master settings for one team battle and works out its phase from three times.
 * SetData_fromMetaObj parses pipe-separated lists for action costs and team names, plus the three
 * times. Setup caches the phase for a given moment. IsPhase compares against either that cached
 * phase or a fresh check at the current time. The team select texture is stored here by the caller
 * that loads it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameLib;

/// <summary>
/// チーム対戦（交流戦の一種）のマスターデータ.
/// [db/team_btl_data_m]
/// </summary>
public class TeamBtlDataM
{
	private int				_exhibition_id;			//!< 交流戦ID.
	private string			_image;					//!< シンボル画像のパス.
	private string			_team_select_image;		//!< チーム選択画像のパス.
	private List<int>		_use_act_list	= new List<int>();						//!< 消費行動力（ランク順）.
	private Dictionary<TEAM_BTL_TEAM_ID, string>	_team_name	= new Dictionary<TEAM_BTL_TEAM_ID, string>();	//!< チーム名.
	private DateTime		_entry_start_time;		//!< チーム選択の開始日時.
	private DateTime		_btl_start_time;		//!< 対戦の開始日時.
	private DateTime		_end_time;				//!< 終了日時.
	private TEAM_BTL_PHASE	_phase;					//!< セットアップ時の開催段階.
	private Texture2D		_team_select_texture;	//!< チーム選択画像.

	/// <summary>
	/// メタから直接.
	/// </summary>
	public void SetData_fromMetaObj( IDictionary<string, object> meta_obj )
	{
		_exhibition_id		= int.Parse( meta_obj["exhibition_id"].ToString() );
		_image				= meta_obj["image"].ToString();
		_team_select_image	= meta_obj["team_select_image"].ToString();
		// "値|値".
		foreach( string one in meta_obj["use_act"].ToString().Split( '|' ) )
		{
			// Entries keep their order, so a list position is the rank used by GetUseAct.
			_use_act_list.Add( int.Parse( one ) );
		}
		// "チームID:名前|チームID:名前".
		foreach( string one in meta_obj["team_name"].ToString().Split( '|' ) )
		{
			string[] tmp = one.Split( ':' );
			// tmp[0] is the team id and tmp[1] the name. For example, 1:A|2:B maps team 1 to A and
			// team 2 to B, and a repeated id keeps the later name.
			_team_name[ (TEAM_BTL_TEAM_ID)int.Parse( tmp[0] ) ] = tmp[1];
		}
		_entry_start_time	= TimeManager.String2DateTime( meta_obj["entry_start_time"].ToString() );
		_btl_start_time		= TimeManager.String2DateTime( meta_obj["btl_start_time"].ToString() );
		_end_time			= TimeManager.String2DateTime( meta_obj["end_time"].ToString() );
	}
	/// <summary>
	/// 指定時刻での開催段階を決める.
	/// </summary>
	public void Setup( DateTime now )
	{
		_phase = GetPhase( now );
	}
	private TEAM_BTL_PHASE GetPhase( DateTime now )
	{
		// The window includes the entry start time and excludes the end time; outside it the phase
		// is NONE.
		if( now < _entry_start_time || now >= _end_time )
		{
			return TEAM_BTL_PHASE.NONE;
		}
		// With entry at hour 10, battle at hour 12 and end at hour 18, hour 11 gives ENTRY, hour
		// 12 gives BTL and hour 18 gives NONE.
		if( now < _btl_start_time )
		{
			return TEAM_BTL_PHASE.ENTRY;
		}
		return TEAM_BTL_PHASE.BTL;
	}
	/// <summary>
	/// 開催段階か（is_now:今の時刻で調べる、false ならセットアップ時の段階）.
	/// </summary>
	public bool IsPhase( TEAM_BTL_PHASE phase, bool is_now )
	{
		if( is_now )
		{
			return GetPhase( TimeManager.GetNowDateTime() ) == phase;
		}
		// Before Setup is called, the cached phase is the enum's default value.
		return _phase == phase;
	}
	public int GetExhibitionId()			{ return _exhibition_id; }
	public string GetImageStr()				{ return _image; }
	public string GetTeamSelectImageStr()	{ return _team_select_image; }
	public void SetTeamSelectImage( Texture2D texture )	{ _team_select_texture = texture; }

	/// <summary>
	/// 消費行動力（ランクが上がるほど増える、最後のランクより上は最後の値）.
	/// </summary>
	public int GetUseAct( int rank )
	{
		// Ranks past the end reuse the last cost, so with costs 10|20|30, rank 5 gives 30.
		return _use_act_list[ Mathf.Min( rank, _use_act_list.Count - 1 ) ];
	}
	/// <summary>
	/// チーム名.
	/// </summary>
	public string GetTeamName( TEAM_BTL_TEAM_ID team_id )
	{
		// Throws KeyNotFoundException for a team id that the team_name list did not include.
		return _team_name[ team_id ];
	}
}
