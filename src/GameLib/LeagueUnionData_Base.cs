/*
 * Reads the league type and league ID from one server dictionary into a new object.
 */
using System.Collections.Generic;

namespace GameLib {
	/// <summary>
	/// リーグの種類ごとの情報
	/// [league2/exe_start_league*.php: league_union_data]
	/// </summary>
	public class LeagueUnionData_Base {
		protected LEAGUE_TYPE _league_type;		// リーグの種類
		/// <summary>
		/// Read only by derived classes.
		/// </summary>
		protected int _league_id;				// リーグID（交流戦なら交流戦ID）

		/// <summary>
		/// メタからリーグの種類の情報を作る
		/// </summary>
		public static LeagueUnionData_Base Create_fromMetaObj(Dictionary<string, object> a_meta_obj) {
			LeagueUnionData_Base data = new LeagueUnionData_Base();
			// Parsed as an int and then cast, so a number outside LEAGUE_TYPE is stored without
			// any error.
			data._league_type = (LEAGUE_TYPE)int.Parse(a_meta_obj["league_type"].ToString());
			data._league_id = int.Parse(a_meta_obj["league_id"].ToString());
			return data;
		}
	}
}
