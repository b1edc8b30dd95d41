/*
 * Reward master for an exhibition battle, parsed from a server dictionary. It also provides a
 * factory that builds an Exhibition2DataM from a team battle master, so both kinds can be listed
 * together.
 */
using System.Collections.Generic;
using GameLib;

/// <summary>
/// 交流戦（アリーナ）の報酬マスターデータ.
/// [db/exhibition_reward_data_m]
/// </summary>
public class Exhibition2RewardDataM
{
	public int				_exhibition_id;		//!< 交流戦ID.
	public List<RewardNode>	_reward_all_list;	//!< 報酬一覧.

	private Exhibition2DataM	_exhibition_data_m;	//!< 報酬の交流戦.

	/// <summary>
	/// メタから直接.
	/// </summary>
	public void SetData_fromMetaObj( IDictionary<string, object> meta_obj )
	{
		_exhibition_id		= int.Parse( meta_obj["exhibition_id"].ToString() );
		// The reward_all field is passed as its string form to RewardNode.CreateList.
		_reward_all_list	= RewardNode.CreateList( meta_obj["reward_all"].ToString() );
	}
	public void SetExhibitionDataM( Exhibition2DataM exhibition_data_m )	{ _exhibition_data_m = exhibition_data_m; }

	/// <summary>
	/// チーム対戦のマスターから交流戦のダミーのマスターデータを作る（通常の交流戦と混ぜて扱うため）.
	/// </summary>
	public static Exhibition2DataM CreateDummyData_fromTeamBtlDataM( TeamBtlDataM team_btl_data_m )
	{
		Exhibition2DataM data	= new Exhibition2DataM();
		data._exhibition_id		= team_btl_data_m.GetExhibitionId();
		data._image				= team_btl_data_m.GetImageStr();
		// Act cost is taken from GetUseAct with argument 0. _event_flg 0 makes IsEvent false on
		// the built data, and its reward and texture stay unset until their setters are called.
		data._use_act			= team_btl_data_m.GetUseAct( 0 );
		data._event_flg			= 0;
		return data;
	}
}
