/*
 * Parses a score attack record into a total and a per-stage map, and answers lookups by stage.
 */
using System.Collections.Generic;
using GameLib;

/// <summary>
/// スコアアタックイベントのユーザーの記録（ステージごと）.
/// [league2/get_league_data.php: score_attak_user_data_i_cls]
/// </summary>
public class ScoreAttackUserDataICls
{
	private int		_total_point;			//!< 総合得点.
	private Dictionary<int, ScoreAttackUserDataI>	_stage_data = new Dictionary<int, ScoreAttackUserDataI>();	//!< ステージ（ディビジョン）ごとの記録.

	/// <summary>
	/// メタから直接.
	/// </summary>
	public void SetData_fromMetaObj( IDictionary<string, object> meta_obj )
	{
		_total_point = int.Parse( meta_obj["total_point"].ToString() );
		// Only the dictionary's values are read, and each entry is filed under its own _stage. A
		// repeated stage keeps the last entry, and earlier entries stay unless they are
		// overwritten.
		foreach( object node in ((IDictionary<string, object>)meta_obj["stage_data_ary"]).Values )
		{
			ScoreAttackUserDataI data = new ScoreAttackUserDataI();
			data.SetData_fromMetaObj( (IDictionary<string, object>)node );
			_stage_data[data._stage] = data;
		}
	}
	public int GetTotalPoint()	{ return _total_point; }
	/// <summary>
	/// ステージの記録（なければ記録なしのデータ）.
	/// </summary>
	public ScoreAttackUserDataI GetScoreAttackUserDataI( int stage )
	{
		// A missing stage returns a new empty record, which is not stored.
		return _stage_data.ContainsKey( stage ) ? _stage_data[stage] : new ScoreAttackUserDataI();
	}
}
