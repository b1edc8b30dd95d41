/*
 * Holds the profile of another owner met in the league, either an opponent or a lender, parsed
 * from a meta dictionary and read back through getters. The login time and the deck are optional:
 * login_time falls back to an empty string, and the deck plus its player dictionaries are filled
 * only when deck_data is present. GetOwnerLoginTimeStr turns the stored login time into an
 * elapsed-time label measured against the current clock.
 */
using System.Collections.Generic;

/// <summary>
/// リーグで会うオーナー（対戦相手・借り入れ先）の情報.
/// [league2/exe_matching_exhibition_game.php: target_user_data_ary, league2/get_rental_data.php]
/// </summary>
public class League2UserInfoData
{
	private int		_user_id;				//!< ユーザーID.
	private int		_owner_type;			//!< オーナーの種類（0:ユーザー 1:NPC）.
	private string	_owner_name;			//!< オーナー名.
	private string	_team_name;				//!< チーム名.
	private int		_lv;					//!< オーナーLv.
	private int		_captain_chara_id;		//!< 隊長のキャラID.
	private int		_captain_pose;			//!< 隊長のポーズ.
	private int		_captain_costume;		//!< 隊長の衣装.
	private string	_login_time	= string.Empty;	//!< 最後のログイン日時.

	private Deck2.DeckData						_deck_data;									//!< 出場デッキ（対戦相手のみ）.
	private List<Dictionary<string, object>>	_chara_meta_list = new List<Dictionary<string, object>>();	//!< デッキの選手.

	/// <summary>
	/// メタから直接.
	/// </summary>
	public void SetData_fromMetaObj( IDictionary<string, object> meta_obj )
	{
		_user_id			= int.Parse( meta_obj["user_id"].ToString() );
		_owner_type			= int.Parse( meta_obj["owner_type"].ToString() );
		_owner_name			= meta_obj["owner_name"].ToString();
		_team_name			= meta_obj["team_name"].ToString();
		_lv					= int.Parse( meta_obj["lv"].ToString() );
		_captain_chara_id	= int.Parse( meta_obj["captain_chara_id"].ToString() );
		_captain_pose		= int.Parse( meta_obj["captain_pose"].ToString() );
		_captain_costume	= int.Parse( meta_obj["captain_costume"].ToString() );
		if( meta_obj.ContainsKey( "login_time" ) )
		{
			_login_time		= meta_obj["login_time"].ToString();
		}
		if( meta_obj.ContainsKey( "deck_data" ) )
		{
			_deck_data		= new Deck2.DeckData( (Dictionary<string, object>)meta_obj["deck_data"] );
			// When deck_data is present chara_data_ary must also be present; each of its values is
			// cast to a dictionary and appended to _chara_meta_list, which is not cleared here.
			foreach( object chara in ((IDictionary<string, object>)meta_obj["chara_data_ary"]).Values )
			{
				_chara_meta_list.Add( (Dictionary<string, object>)chara );
			}
		}
	}

	public int		GetOwnerUserId()			{ return _user_id; }
	public int		GetOwnerType()				{ return _owner_type; }
	public string	GetOwnerName()				{ return _owner_name; }
	public string	GetOwnerTeamName()			{ return _team_name; }
	public string	GetOwnerLvStr()				{ return _lv.ToString(); }
	public int		GetCaptainCharaId()			{ return _captain_chara_id; }
	public int		GetCaptainCharaPose()		{ return _captain_pose; }
	public int		GetCaptainCharaCostume()	{ return _captain_costume; }
	/// <summary>
	/// 最後のログインからの時間（"N分前"、"N小時前"、"N天前"）.
	/// </summary>
	public string	GetOwnerLoginTimeStr()
	{
		System.TimeSpan	span	= TimeManager.GetNowDateTime() - TimeManager.String2DateTime( _login_time );
		// Picks the unit by the size of the elapsed span and truncates: 45 minutes gives "45分前",
		// 5.5 hours gives "5小時前", and 50 hours (about 2.08 days) gives "2天前".
		if( span.TotalHours < 1 )
		{
			return (int)span.TotalMinutes + "分前";
		}
		return span.TotalDays < 1 ? (int)span.TotalHours + "小時前" : (int)span.TotalDays + "天前";
	}
	public Deck2.DeckData						GetDeckData()		{ return _deck_data; }
	public List<Dictionary<string, object>>		GetCharaMetaList()	{ return _chara_meta_list; }
}
