namespace LeagueGame2 {
	/// <summary>
	///  Chara:味方の選手
	/// </summary>
	public class Player : Chara {
		public override bool IsEnemy() {
			return false;
		}
	}
}
