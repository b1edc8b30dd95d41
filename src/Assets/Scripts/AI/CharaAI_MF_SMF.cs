using UnityEngine;


namespace LeagueGame2 {
	/// <summary>
	/// Uses all CharaAI_MF behaviour as it is, under its own type.
	/// </summary>
	public class CharaAI_MF_SMF : CharaAI_MF {
		public CharaAI_MF_SMF() {
		}		
	}
}
