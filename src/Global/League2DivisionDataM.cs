/*
 * Holds one division's master row, parsed from a string-keyed meta dictionary, plus links to its
 * league, its reward row and the user's progress in it, each set from outside through the Set
 * methods. The status queries (playing, cleared, last game) read only the linked user data and
 * answer false while that link is null, so the user link must be set before they mean anything.
 * The event queries go through the league link and the event manager singleton. Clone makes a
 * shallow copy that shares the same linked objects, and ClearILink drops just the user link.
 */
using System.Collections.Generic;
using GameLib;

/// <summary>
/// リーグのディビジョン（等階）のマスターデータ.
/// [db/league2_division_data_m]
/// </summary>
public class League2DivisionDataM
{
	public int		_league_id;				//!< リーグID.
	public int		_division_id;			//!< ディビジョンID.
	public string	_name;					//!< ディビジョン名.
	public int		_max_games;				//!< 試合数.
	public int		_use_act;				//!< 消費行動力.
	public int		_promote_point;			//!< 昇格ポイント.
	public int		_demote_point;			//!< 降格ポイント.
	public int		_demote_flg;			//!< 降格ありか（1:あり）.
	public int		_unlock_league_id;		//!< 優勝で開放されるリーグID（-1:なし）.
	public string	_popup_promote_title;	//!< 初優勝時のポップアップタイトル.
	public string	_popup_promote_detail;	//!< 初優勝時のポップアップ本文.

	private League2DataM			_league_data_m;			//!< 所属リーグ.
	private League2DivisionDataI	_division_data_i;		//!< ユーザーのディビジョンデータ.
	private League2RewardDataM		_league_reward_data;	//!< ディビジョンの報酬.

	/// <summary>
	/// メタから直接.
	/// </summary>
	public void SetData_fromMetaObj( IDictionary<string, object> meta_obj )
	{
		// Every key is read with the indexer and numbers go through int.Parse on ToString, so a
		// missing key or a non-numeric value throws and leaves the fields already assigned in
		// place.
		_league_id				= int.Parse( meta_obj["league_id"].ToString() );
		_division_id			= int.Parse( meta_obj["division_id"].ToString() );
		_name					= meta_obj["name"].ToString();
		_max_games				= int.Parse( meta_obj["max_games"].ToString() );
		_use_act				= int.Parse( meta_obj["use_act"].ToString() );
		_promote_point			= int.Parse( meta_obj["promote_point"].ToString() );
		_demote_point			= int.Parse( meta_obj["demote_point"].ToString() );
		_demote_flg				= int.Parse( meta_obj["demote_flg"].ToString() );
		_unlock_league_id		= int.Parse( meta_obj["unlock_league_id"].ToString() );
		_popup_promote_title	= meta_obj["popup_promote_title"].ToString();
		_popup_promote_detail	= meta_obj["popup_promote_detail"].ToString();
	}
	/// <summary>
	/// 複製する.
	/// </summary>
	public League2DivisionDataM Clone()
	{
		// MemberwiseClone copies field values only, so the clone points at the same league, user
		// and reward objects as the source.
		return (League2DivisionDataM)MemberwiseClone();
	}
	/// <summary>
	/// ユーザーデータとのつながりを外す.
	/// </summary>
	public void ClearILink()
	{
		_division_data_i = null;
	}
	public void SetLeagueDataM( League2DataM league_data_m )				{ _league_data_m = league_data_m; }
	public League2DataM GetLeagueDataM()									{ return _league_data_m; }
	public void SetDivisionDataI( League2DivisionDataI division_data_i )	{ _division_data_i = division_data_i; }
	public League2DivisionDataI GetDivisionDataI()							{ return _division_data_i; }
	public void SetLeagueRewardData( League2RewardDataM reward_data )		{ _league_reward_data = reward_data; }
	public League2RewardDataM GetLeagueRewardData()						{ return _league_reward_data; }

	/// <summary>
	/// プレイ中か（is_pre:画面で次に挑む扱いのものを見る）.
	/// </summary>
	public bool IsPlaying( bool is_pre = false )
	{
		return _division_data_i != null && _division_data_i.IsPlaying( is_pre );
	}
	/// <summary>
	/// 優勝済みか.
	/// </summary>
	public bool IsDivisionClear()
	{
		return _division_data_i != null && _division_data_i.IsClear();
	}
	/// <summary>
	/// 次がディビジョン最後の試合か.
	/// </summary>
	public bool IsLastGame()
	{
		// Compares the count from user data with one less than the game total: with _max_games 10,
		// a count of 9 gives 9 >= 9, so the next game is the last.
		return _division_data_i != null && _division_data_i.GetDivisionCnt() >= _max_games - 1;
	}
	/// <summary>
	/// 所属リーグのイベントデータ（イベントリーグでなければ null）.
	/// </summary>
	public EventDataMgr.OneEventData getEventData()
	{
		if( _league_data_m == null || ! _league_data_m.IsEvent() )
		{
			return null;
		}
		return Singleton<EventDataMgr>.GetInstance().GetEventData( _league_data_m._event_id );
	}
	/// <summary>
	/// スコアアタックイベントのディビジョンか.
	/// </summary>
	public bool IsScoreAttackEvent()
	{
		EventDataMgr.OneEventData event_data = getEventData();
		return event_data != null && event_data.IsScoreAttackEvent();
	}
}
