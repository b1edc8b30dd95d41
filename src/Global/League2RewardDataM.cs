/*
 * Holds a division's reward master row: ids plus five reward lists, each built by
 * RewardNode.CreateList from the string stored under its meta key, and a back link to the division
 * that is set separately.
 */
using System.Collections.Generic;

/// <summary>
/// リーグのディビジョンの報酬マスターデータ.
/// [db/league2_reward_data_m]
/// </summary>
public class League2RewardDataM
{
	public int				_league_id;							//!< リーグID.
	public int				_division_id;						//!< ディビジョンID.
	public List<RewardNode>	_reward_championship_first_list;	//!< 初優勝報酬.
	public List<RewardNode>	_reward_championship_since_list;	//!< 2回目以降の優勝報酬.
	public List<RewardNode>	_reward_win_list;					//!< 勝利報酬.
	public List<RewardNode>	_reward_join_list;					//!< 参加報酬.
	public List<RewardNode>	_reward_manual_list;				//!< 手動操作報酬.

	private League2DivisionDataM	_division_data_m;			//!< 報酬のディビジョン.

	/// <summary>
	/// メタから直接.
	/// </summary>
	public void SetData_fromMetaObj( IDictionary<string, object> meta_obj )
	{
		_league_id						= int.Parse( meta_obj["league_id"].ToString() );
		_division_id					= int.Parse( meta_obj["division_id"].ToString() );
		// All five reward keys are read unconditionally, so a row lacking any of them throws
		// before the later lists are assigned.
		_reward_championship_first_list	= RewardNode.CreateList( meta_obj["reward_championship_first"].ToString() );
		_reward_championship_since_list	= RewardNode.CreateList( meta_obj["reward_championship_since"].ToString() );
		_reward_win_list				= RewardNode.CreateList( meta_obj["reward_win"].ToString() );
		_reward_join_list				= RewardNode.CreateList( meta_obj["reward_join"].ToString() );
		_reward_manual_list				= RewardNode.CreateList( meta_obj["reward_manual"].ToString() );
	}
	public void SetLeagueDivisionDataM( League2DivisionDataM division_data_m )	{ _division_data_m = division_data_m; }
}
