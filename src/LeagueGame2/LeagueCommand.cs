/*
 * Holds the league, the display target and the row template given to Startup; no other member here
 * reads them.
 */
using UnityEngine;

namespace LeagueGame2 {
	/// <summary>
	/// コマンド表示
	/// </summary>
	public class LeagueCommand {
		private LeagueGame2 _league;
		private GameObject _command_obj;		//表示先
		private GameObject _command_node_org;	//1行分の元

		public void Startup(LeagueGame2 a_league, GameObject a_command_obj, GameObject a_command_node_org) {
			_league = a_league;
			_command_obj = a_command_obj;
			_command_node_org = a_command_node_org;
		}
	}
}
