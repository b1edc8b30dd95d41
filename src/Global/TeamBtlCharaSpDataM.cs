/*
 * Holds one master row for a character that earns a bonus in a team battle, filled from a meta
 * dictionary. GetBonusVal uses the per-rarity bonus when the row lists one for that rarity, and
 * the base bonus otherwise. It then scales the result by the team's point rate.
 */
using System.Collections.Generic;
using GameLib;

/// <summary>
/// チーム対戦でボーナスの付くキャラのマスターデータ.
/// [db/team_btl_chara_sp_data_m]
/// </summary>
public class TeamBtlCharaSpDataM
{
	private int					_exhibition_id;		//!< 交流戦ID.
	private TEAM_BTL_TEAM_ID	_team_id;			//!< チームID.
	private int					_chara_id;			//!< キャラID.
	private string				_pose_costume;		//!< 表情・衣装（"-1":指定なし）.
	private int					_sort;				//!< 並び順.
	private int					_bonus_val;			//!< ボーナス値.
	private Dictionary<int, int> _rarity_bonus_val = new Dictionary<int, int>();	//!< レアリティ別のボーナス値.

	/// <summary>
	/// メタから直接.
	/// </summary>
	public void SetData_fromMetaObj( IDictionary<string, object> meta_obj )
	{
		// These keys are required: a missing key throws KeyNotFoundException, and a non-integer
		// value makes int.Parse throw.
		_exhibition_id	= int.Parse( meta_obj["exhibition_id"].ToString() );
		_team_id		= (TEAM_BTL_TEAM_ID)int.Parse( meta_obj["team_id"].ToString() );
		_chara_id		= int.Parse( meta_obj["chara_id"].ToString() );
		_pose_costume	= meta_obj["pose_costume"].ToString();
		_sort			= int.Parse( meta_obj["sort"].ToString() );
		_bonus_val		= int.Parse( meta_obj["bonus_val"].ToString() );
		// "レアリティ:値|レアリティ:値".
		if( meta_obj.ContainsKey( "rarity_bonus_val" ) )
		{
			// For example, 3:10|4:20 maps rarity 3 to 10 and rarity 4 to 20. If a rarity appears
			// twice, the later value overwrites the earlier one.
			foreach( string one in meta_obj["rarity_bonus_val"].ToString().Split( '|' ) )
			{
				string[] tmp = one.Split( ':' );
				_rarity_bonus_val[ int.Parse( tmp[0] ) ] = int.Parse( tmp[1] );
			}
		}
	}
	public int GetExhibitionId()		{ return _exhibition_id; }
	public TEAM_BTL_TEAM_ID GetTeamId()	{ return _team_id; }
	public int GetCharaId()				{ return _chara_id; }
	public string GetPoseCostumeId()	{ return _pose_costume; }
	public int GetSortVal()				{ return _sort; }

	/// <summary>
	/// ボーナス値（レアリティ別の値にチームのポイント補正レートを掛ける）.
	/// </summary>
	public int GetBonusVal( int rarity, float team_point_rate )
	{
		int val = _bonus_val;
		if( _rarity_bonus_val.ContainsKey( rarity ) )
		{
			val = _rarity_bonus_val[ rarity ];
		}
		// The cast drops the fraction toward zero, so a value of 15 with rate 1.5 gives 22.
		return (int)( val * team_point_rate );
	}
}
