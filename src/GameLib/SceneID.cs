/*
 * Maps scene names to fixed numeric IDs. Lookup returns -1 for unknown names, and the whole table
 * can be fetched as it is.
 */
using System.Collections.Generic;

namespace GameLib {

	/// <summary>
	/// シーン名とシーンID（チュートリアルの進行をサーバと受け渡すID）
	/// </summary>
	public static class SceneID {
		/// <summary>
		/// Keys are exact, case-sensitive scene names, and IDs run from 1 to 31 with no gaps.
		/// </summary>
		private static readonly Dictionary<string, int> _scene_id_list = new Dictionary<string, int>() {
			{"title",				1},
			{"downloading",			2},
			{"caution",				3},
			{"login_bonus",			4},
			{"ownerroom",			5},
			{"chara",				6},
			{"chara_list",			7},
			{"players_book",		8},
			{"team_edit",			9},
			{"training",			10},
			{"scout",				11},
			{"scout_production",	12},
			{"scout_result_0505",	13},
			{"shop",				14},
			{"skill_mixer",			15},
			{"league2_select",		16},
			{"league_game_halftime",17},
			{"league2_result",		18},
			{"treatment",			19},
			{"expedition",			20},
			{"manage",				21},
			{"menu",				22},
			{"vote",				23},
			{"friend",				24},
			{"challenge",			25},
			{"present",				26},
			{"scenario_select",		27},
			{"adv_scenario",		28},
			{"ranking",				29},
			{"information",			30},
			{"tutorial_chara",		31},
		};

		/// <summary>
		/// シーン名からシーンID（無ければ-1）
		/// </summary>
		public static int SceneNameToSceneID(string a_scene_name) {
			int id;
			// For example, "menu" gives 22 and "Menu" gives -1.
			return _scene_id_list.TryGetValue(a_scene_name, out id) ? id : -1;
		}

		/// <summary>
		/// 全シーンのIDリスト
		/// </summary>
		public static Dictionary<string, int> GetSceneIdList() {
			// Returns the live dictionary rather than a copy, so a caller writing into it changes
			// every later lookup.
			return _scene_id_list;
		}
	}
}
