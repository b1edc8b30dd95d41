/*
 * Per-user state for one division of a league or exhibition, parsed from a server dictionary. The
 * division master and played match results are attached later through setters. IsPlaying reads one
 * of two sources: the server's play_flg, or a screen-side flag set by SetPrePlaying that is kept
 * apart from it.
 */
using System.Collections.Generic;
using GameLib;

/// <summary>
/// ユーザーのディビジョン（等階）データ.
/// [league2/get_league_data.php: league_division_data_i_ary]
/// </summary>
public class League2DivisionDataI
{
	public int		_league_id;				//!< リーグID（交流戦なら交流戦ID）.
	public int		_division_id;			//!< ディビジョンID.
	public int		_league_type;			//!< リーグの種類（LEAGUE_TYPE）.
	public int		_play_flg;				//!< プレイ中か（1:プレイ中）.
	public int		_division_cnt;			//!< このディビジョンで消化した試合数.
	public int		_now_win_point;			//!< 現在の勝ち点.
	public int		_championship_num;		//!< 優勝回数.

	/// <summary>
	/// Starts false and changes only through SetPrePlaying; parsing does not touch it.
	/// </summary>
	private bool					_is_pre_playing;		//!< 画面で次に挑む扱いか.
	private League2DivisionDataM	_division_data_m;		//!< ディビジョンのマスターデータ.
	/// <summary>
	/// Starts empty and only grows; parsing again does not clear it.
	/// </summary>
	private List<League2DivisionPlayDataI>	_division_play_data_i_list	= new List<League2DivisionPlayDataI>();	//!< このディビジョンの試合結果.

	/// <summary>
	/// メタから直接.
	/// </summary>
	public void SetData_fromMetaObj( IDictionary<string, object> meta_obj )
	{
		// Every value goes through ToString and int.Parse, so a missing key throws
		// KeyNotFoundException and a non-numeric value throws FormatException.
		_league_id			= int.Parse( meta_obj["league_id"].ToString() );
		_division_id		= int.Parse( meta_obj["division_id"].ToString() );
		_league_type		= int.Parse( meta_obj["league_type"].ToString() );
		_play_flg			= int.Parse( meta_obj["play_flg"].ToString() );
		_division_cnt		= int.Parse( meta_obj["division_cnt"].ToString() );
		_now_win_point		= int.Parse( meta_obj["now_win_point"].ToString() );
		_championship_num	= int.Parse( meta_obj["championship_num"].ToString() );
	}
	public void SetDivisionDataM( League2DivisionDataM division_data_m )	{ _division_data_m = division_data_m; }
	public League2DivisionDataM GetDivisionDataM()							{ return _division_data_m; }
	public int GetDivisionCnt()												{ return _division_cnt; }
	public void SetPrePlaying( bool is_pre )								{ _is_pre_playing = is_pre; }
	public void AddDivisionPlayDataIList( League2DivisionPlayDataI play_data_i )	{ _division_play_data_i_list.Add( play_data_i ); }
	public List<League2DivisionPlayDataI> GetDivisionPlayDataIList()			{ return _division_play_data_i_list; }

	/// <summary>
	/// プレイ中か（is_pre:画面で次に挑む扱いのものを見る）.
	/// </summary>
	public bool IsPlaying( bool is_pre )
	{
		if( is_pre )
		{
			return _is_pre_playing;
		}
		// Only 1 counts as playing; 0 or any other value does not.
		return _play_flg == 1;
	}
	/// <summary>
	/// 優勝したことがあるか.
	/// </summary>
	public bool IsClear()
	{
		// championship_num 0 means not cleared; 1 or more means cleared.
		return _championship_num > 0;
	}
	/// <summary>
	/// 交流戦のデータか.
	/// </summary>
	public bool IsExhibition()
	{
		// league_type from the server is compared as an int, so it must equal the enum's numeric
		// value.
		return _league_type == (int)LEAGUE_TYPE.EXHIBTION;
	}
}
