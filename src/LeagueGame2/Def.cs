/*
 * Holds match-wide settings: debug switches other code may change at run time, speed and result
 * constants, a forwarder to GameLib.Def, and the corner-kick formation. Inside this namespace Def
 * resolves to this class, so the GameLib.Def values needed here are re-exposed under the same
 * names.
 */
namespace LeagueGame2 {
	/// <summary>
	/// 試合の定義（デバッグ画面から切り替える設定）
	/// </summary>
	public static class Def {
		/// <summary>
		/// 1P（自チーム）のユニフォームのメモリ最大チェックを行う
		/// </summary>
		public static bool ENABLE_UNIFORM_MEM_PLAYER_CHECK = false;
		/// <summary>
		/// 2P（相手チーム）のユニフォームのメモリ最大チェックを行う
		/// </summary>
		public static bool ENABLE_UNIFORM_MEM_ENEMY_CHECK = false;
		/// <summary>
		/// 自動選択で優先するコマンド（デバッグ用、空なら通常の選択）
		/// </summary>
		public static CMD_TYPE[] DEBUG_CMD_TYPE_ARY = new CMD_TYPE[0];
		/// <summary>
		/// 1Pのコマンドも自動で選ぶ（テスト用）
		/// </summary>
		public static bool TEST_AUTO_PLAY = false;

		/// <summary>
		/// 試合の速さ（通常／高速モード）
		/// </summary>
		public const float GAME_SPEED = 1.0f;
		/// <summary>
		/// High-speed mode runs at twice the normal factor of 1.0.
		/// </summary>
		public const float GAME_SPEED_HI = 2.0f;

		/// <summary>
		/// 試合結果（exe_result_league_game.phpのresult）
		/// </summary>
		public const int RESULT_VAL_NONE = 0;		// 未決着
		/// <summary>
		/// These values must match the result codes of the server script; 0 means the match is
		/// undecided.
		/// </summary>
		public const int RESULT_VAL_WIN = 1;		// 勝ち
		public const int RESULT_VAL_LOSE = 2;		// 負け
		public const int RESULT_VAL_PK_WIN = 3;		// 引き分けからPK戦で勝ち
		public const int RESULT_VAL_PK_LOSE = 4;	// 引き分けからPK戦で負け

		/// <summary>
		/// GameLib.Defの定数（この名前空間ではDefがこのクラスを指すため）
		/// </summary>
		public const string CHARA_SPECIAL_TYPE_EVENT_PT = GameLib.Def.CHARA_SPECIAL_TYPE_EVENT_PT;

		public static string GetConstData(string a_key) {
			// Forwards to GameLib.Def, since Def here names this class.
			return GameLib.Def.GetConstData(a_key);
		}

		/// <summary>
		/// コーナーキックの配置のばらつき（小・中・大）
		/// </summary>
		public static readonly float[] CORNER_KICK_POS_RAND_RADIUS_ARY = new float[] { 0.0f, 20.0f, 40.0f };

		/// <summary>
		/// コーナーキックの配置（右ゴール・下のコーナー基準、上のコーナーと左ゴールは反転する）
		/// </summary>
		public static readonly CORNER_KICK_POS_DATA[] CORNER_KICK_POS_DATA_ARY = new CORNER_KICK_POS_DATA[] {
			new CORNER_KICK_POS_DATA(1050, 680, CORNER_KICK_POS_RAND_RADIUS_ARY[0]),	// キッカー
			new CORNER_KICK_POS_DATA(960, 330, CORNER_KICK_POS_RAND_RADIUS_ARY[1]),	// ゴール正面
			new CORNER_KICK_POS_DATA(990, 400, CORNER_KICK_POS_RAND_RADIUS_ARY[1]),	// ニアサイド
			new CORNER_KICK_POS_DATA(1000, 600, CORNER_KICK_POS_RAND_RADIUS_ARY[1]),	// キッカーの近く
			new CORNER_KICK_POS_DATA(980, 280, CORNER_KICK_POS_RAND_RADIUS_ARY[1]),	// ファーサイド
			new CORNER_KICK_POS_DATA(900, 360, CORNER_KICK_POS_RAND_RADIUS_ARY[2]),	// ペナルティエリアの端
			new CORNER_KICK_POS_DATA(920, 480, CORNER_KICK_POS_RAND_RADIUS_ARY[2]),	// こぼれ球（下）
			new CORNER_KICK_POS_DATA(920, 200, CORNER_KICK_POS_RAND_RADIUS_ARY[2]),	// こぼれ球（上）
		};

		/// <summary>
		/// コーナーキックの配置
		/// </summary>
		public class CORNER_KICK_POS_DATA {
			/// <summary>
			/// Spot for the lower corner at the right goal. The kicker sits at (1050, 680),
			/// matching the 0 to 1050 x range that EventNode_PassEnd clamps to.
			/// </summary>
			public UnityEngine.Vector2 _pos;
			/// <summary>
			/// Spread around _pos. Radius index 0 gives the kicker a fixed spot, near roles use 20
			/// and outer roles use 40.
			/// </summary>
			public float _rand_radius;

			public CORNER_KICK_POS_DATA(float a_x, float a_y, float a_rand_radius) {
				_pos = new UnityEngine.Vector2(a_x, a_y);
				_rand_radius = a_rand_radius;
			}
		}

		/// <summary>
		/// デモプレイヤーのモードで選手を置き換えるキャラ（空なら置き換えない）
		/// </summary>
		public static GameLib.DEMO_PLAYER_OR_CHARA_DATA[] DEMO_PLAYER_OV_CHARA_PLAYER = new GameLib.DEMO_PLAYER_OR_CHARA_DATA[0];
		/// <summary>
		/// Empty by default, so no player is replaced unless a debug screen fills it.
		/// </summary>
		public static GameLib.DEMO_PLAYER_OR_CHARA_DATA[] DEMO_PLAYER_OV_CHARA_ENEMY = new GameLib.DEMO_PLAYER_OR_CHARA_DATA[0];
	}
}
