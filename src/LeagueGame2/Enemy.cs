namespace LeagueGame2 {
	/// <summary>
	///  Chara:敵の選手
	/// </summary>
	public class Enemy : Chara {
		public override bool IsEnemy() {
			return true;
		}

		/// <summary>
		/// コンディション（相手はデータではなく試合が決める）
		/// </summary>
		public void SetCondition(int a_condition) {
			_condition = a_condition;
		}
	}
}
