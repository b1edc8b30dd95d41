namespace LeagueGame2 {
	/// <summary>
	/// 試合の乱数（league_rand_seed から同じ並びになる）
	/// </summary>
	public class LeagueRand {
		private System.Random _random = new System.Random();

		public void SetRandSeed(int a_seed) {
			_random = new System.Random(a_seed);
		}

		/// <summary>
		/// a_min 以上 a_max 以下
		/// </summary>
		public int GetRandVal(int a_min, int a_max) {
			return a_max <= a_min ? a_min : _random.Next(a_min, a_max + 1);
		}
	}
}
