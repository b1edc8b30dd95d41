/*
 * Parses one master row for a character's special effect in league events. SetData_fromMetaObj
 * reads every key as required and casts league_type and effect_id from integers to their enums.
 * The getters return the values unchanged.
 */
using System.Collections.Generic;

namespace GameLib {
	/// <summary>
	/// リーグイベントでのキャラスペシャルエフェクトのマスターデータ.
	/// [db/event2_league_chara_sp_data_m]
	/// </summary>
	public class Event2LeagueCharaSpDataM {
		private int					_event_id;			//!< イベントID.
		private LEAGUE_TYPE			_league_type;		//!< リーグの種類.
		private int					_league_id;			//!< リーグID（交流戦なら交流戦ID）.
		private int					_division_id;		//!< ディビジョンID.
		private CHARA_SP_EFFECT_ID	_effect_id;			//!< エフェクトの種類.
		private int					_chara_id;			//!< キャラID.
		private string				_pose_costume;		//!< 表情・衣装（"-1":指定なし）.
		private int					_sort;				//!< 並び順.

		/// <summary>
		/// メタから直接.
		/// </summary>
		public void SetData_fromMetaObj(IDictionary<string, object> meta_obj) {
			// A missing key or non-numeric value throws partway through, leaving the fields
			// assigned before it already changed.
			_event_id		= int.Parse(meta_obj["event_id"].ToString());
			// The enum cast does not check the range, so an unknown number is kept as an unnamed
			// enum value.
			_league_type	= (LEAGUE_TYPE)int.Parse(meta_obj["league_type"].ToString());
			_league_id		= int.Parse(meta_obj["league_id"].ToString());
			_division_id	= int.Parse(meta_obj["division_id"].ToString());
			_effect_id		= (CHARA_SP_EFFECT_ID)int.Parse(meta_obj["effect_id"].ToString());
			_chara_id		= int.Parse(meta_obj["chara_id"].ToString());
			_pose_costume	= meta_obj["pose_costume"].ToString();
			_sort			= int.Parse(meta_obj["sort"].ToString());
		}
		public int GetEventId()					{ return _event_id; }
		public LEAGUE_TYPE GetLeagueType()		{ return _league_type; }
		public int GetLeagueId()				{ return _league_id; }
		public int GetDivisionId()				{ return _division_id; }
		public CHARA_SP_EFFECT_ID GetEffectId()	{ return _effect_id; }
		public int GetCharaId()					{ return _chara_id; }
		public string GetPoseCostumeId()		{ return _pose_costume; }
		public int GetSortVal()					{ return _sort; }
	}
}
