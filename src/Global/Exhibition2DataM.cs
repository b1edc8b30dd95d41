/*
 * Master data for one exhibition battle, parsed from a server dictionary. The reward data and
 * symbol texture are attached afterward through setters. Whether it is a team battle is decided
 * from the ID by League2Util, and the team battle master is looked up from GameMgr by the same ID.
 */
using System.Collections.Generic;
using UnityEngine;
using GameLib;

/// <summary>
/// 交流戦（アリーナ）のマスターデータ.
/// [db/exhibition_data_m]
/// </summary>
public class Exhibition2DataM
{
	public int		_exhibition_id;		//!< 交流戦ID.
	public string	_image;				//!< シンボル画像のパス.
	public int		_use_act;			//!< 消費行動力.
	public int		_event_flg;			//!< イベントの交流戦か（1:イベント）.
	public bool		_event_win_flg;		//!< イベント中の交流戦か.

	private Texture	_symbol_texture;	//!< シンボル画像.
	private Exhibition2RewardDataM	_reward_data;	//!< 報酬.

	/// <summary>
	/// メタから直接.
	/// </summary>
	public void SetData_fromMetaObj( IDictionary<string, object> meta_obj )
	{
		_exhibition_id	= int.Parse( meta_obj["exhibition_id"].ToString() );
		_image			= meta_obj["image"].ToString();
		_use_act		= int.Parse( meta_obj["use_act"].ToString() );
		// event_flg is kept as a raw int; IsEvent treats only the exact value 1 as an event.
		_event_flg		= int.Parse( meta_obj["event_flg"].ToString() );
	}
	/// <summary>
	/// イベントの交流戦か.
	/// </summary>
	public bool IsEvent()
	{
		// Any value other than 1, including 2, counts as not an event.
		return _event_flg == 1;
	}
	/// <summary>
	/// チーム対戦か.
	/// </summary>
	public bool IsTeamBtl()
	{
		return League2Util.IsTeamBtlId( _exhibition_id );
	}
	/// <summary>
	/// チーム対戦のマスターデータ（チーム対戦でなければ null）.
	/// </summary>
	public TeamBtlDataM GetTeamBtlDataM()
	{
		return GameMgr.GetInstance().GetTeamBtlDataM( _exhibition_id );
	}
	public void SetRewardData( Exhibition2RewardDataM reward_data )	{ _reward_data = reward_data; }
	public Exhibition2RewardDataM GetRewardData()					{ return _reward_data; }
	/// <summary>
	/// シンボル画像を設定する.
	/// </summary>
	public void SetSymbolTexture( Texture texture )
	{
		_symbol_texture = texture;
	}
}
