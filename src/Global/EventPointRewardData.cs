/*
 * Parses server dictionaries for event results. EventSpecialNode holds points before and after a
 * special bonus percentage. EventPointRewardData holds the rewards reached at a point threshold.
 * Every numeric field goes through ToString and int.Parse, so a missing key throws
 * KeyNotFoundException and a non-numeric value throws FormatException.
 */
using System.Collections.Generic;

/// <summary>
/// イベントの特別加算の種類.
/// </summary>
public enum EVENT_SPECIAL_TYPE
{
	TYPE_POINT = 1,		//!< イベントポイント.
	TYPE_AC_POINT = 2,	//!< 累計（スコアアタック）ポイント.
}

/// <summary>
/// 試合で入ったイベントポイント（元の点、特効の加算％、合計）.
/// [league2/get_league_result_data.php: league_result_data.event_special_ary]
/// </summary>
public class EventSpecialNode
{
	public EVENT_SPECIAL_TYPE	_type;
	public int					_event_id;
	public int					_plain_event_point;		//!< 加算前.
	public int					_rate_per_val;			//!< 特効の加算（％）.
	public int					_event_point;			//!< 加算後.

	public EventSpecialNode( Dictionary<string, object> meta_obj )
	{
		// The parsed int is cast without a check, so a type other than 1 or 2 becomes an unnamed
		// enum value.
		_type				= (EVENT_SPECIAL_TYPE)int.Parse( meta_obj["type"].ToString() );
		_event_id			= int.Parse( meta_obj["event_id"].ToString() );
		_plain_event_point	= int.Parse( meta_obj["plain_event_point"].ToString() );
		_rate_per_val		= int.Parse( meta_obj["rate_per_val"].ToString() );
		_event_point		= int.Parse( meta_obj["event_point"].ToString() );
	}
}

/// <summary>
/// イベントポイントが届いた点の報酬.
/// [league2/get_league_result_data.php: event_point_reward_data_ary]
/// </summary>
public class EventPointRewardData
{
	public int				_event_id;
	public int				_reward_id;
	public int				_point;				//!< 届いた点.
	public List<RewardNode>	_item_data_list;	//!< 報酬.

	public void SetData_fromMetaObj( IDictionary<string, object> meta_obj )
	{
		_event_id		= int.Parse( meta_obj["event_id"].ToString() );
		_reward_id		= int.Parse( meta_obj["reward_id"].ToString() );
		_point			= int.Parse( meta_obj["point"].ToString() );
		// The reward field is passed as its string form to RewardNode.CreateList.
		_item_data_list	= RewardNode.CreateList( meta_obj["reward"].ToString() );
	}
}
