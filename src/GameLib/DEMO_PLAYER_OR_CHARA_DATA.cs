/*
 * Plain holder of a character id, costume and pose, with no behaviour.
 */
namespace GameLib {
	/// <summary>
	/// デモプレイヤーで置き換えるキャラ
	/// </summary>
	public class DEMO_PLAYER_OR_CHARA_DATA {
		public int chara_id;
		public int costume;
		public int pose;
	}
}
