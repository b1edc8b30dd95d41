/*
 * Stores the league and the panel object given to Startup; nothing else here uses them.
 */
using UnityEngine;

namespace LeagueGame2 {
	/// <summary>
	/// ステータスパネル
	/// </summary>
	public class Panel {
		private LeagueGame2 _league;
		private GameObject _game_obj;	//パネル本体

		public void Startup(LeagueGame2 a_league, GameObject a_obj) {
			_league = a_league;
			_game_obj = a_obj;
		}
	}
}
