/*
 * Master data for one league, parsed from a server dictionary, holding its divisions and symbol
 * texture. AddDivisionDataM links in both directions by giving each division a reference back to
 * this league. Times and the event ID stay as the server's strings.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// リーグのマスターデータ.
/// [db/league2_data_m]
/// </summary>
public class League2DataM
{
	public int		_league_id;			//!< リーグID.
	public string	_name;				//!< リーグ名.
	public string	_image;				//!< シンボル画像のパス.
	public int		_event_flg;			//!< イベントリーグか（1:イベント）.
	public string	_event_id;			//!< イベントID.
	public string	_start_time;		//!< 開催開始日時.
	public string	_end_time;			//!< 開催終了日時.
	public bool		_event_win_flg;		//!< イベント中のリーグか.

	/// <summary>
	/// Created with the object, so GetDivisionDataMList never returns null. Callers receive the
	/// live list, not a copy.
	/// </summary>
	private List<League2DivisionDataM>	_division_data_m_list	= new List<League2DivisionDataM>();	//!< ディビジョン.
	private Texture						_symbol_texture;											//!< シンボル画像.

	/// <summary>
	/// メタから直接.
	/// </summary>
	public void SetData_fromMetaObj( IDictionary<string, object> meta_obj )
	{
		_league_id	= int.Parse( meta_obj["league_id"].ToString() );
		_name		= meta_obj["name"].ToString();
		_image		= meta_obj["image"].ToString();
		// Only event_flg exactly 1 makes IsEvent true.
		_event_flg	= int.Parse( meta_obj["event_flg"].ToString() );
		_event_id	= meta_obj["event_id"].ToString();
		_start_time	= meta_obj["start_time"].ToString();
		_end_time	= meta_obj["end_time"].ToString();
	}
	/// <summary>
	/// イベントリーグか.
	/// </summary>
	public bool IsEvent()
	{
		return _event_flg == 1;
	}
	/// <summary>
	/// ディビジョンを追加する（ディビジョン側にもこのリーグを覚えさせる）.
	/// </summary>
	public void AddDivisionDataM( League2DivisionDataM division_data_m )
	{
		// Adding the same division twice lists it twice.
		_division_data_m_list.Add( division_data_m );
		division_data_m.SetLeagueDataM( this );
	}
	/// <summary>
	/// ディビジョンを空にする.
	/// </summary>
	public void ClearDivisionDataM()
	{
		// Only the list is emptied; removed divisions keep their reference to this league.
		_division_data_m_list.Clear();
	}
	/// <summary>
	/// ディビジョン一覧.
	/// </summary>
	public List<League2DivisionDataM> GetDivisionDataMList()
	{
		return _division_data_m_list;
	}
	/// <summary>
	/// シンボル画像を設定する.
	/// </summary>
	public void SetSymbolTexture( Texture texture )
	{
		_symbol_texture = texture;
	}
	/// <summary>
	/// シンボル画像を取得する.
	/// </summary>
	public Texture GetSymbolTexture()
	{
		return _symbol_texture;
	}
}
