using System.Collections.Generic;

namespace GameLib {
	/// <summary>
	/// リーグ戦の試合情報
	/// [league2/exe_start_league*.php: league_game_data]
	/// </summary>
	public class League2GameData {
		private const int PLAY_MODE_GAME_SKIP = 2;	// チケットで試合をスキップ
		private const int HALF_SECOND = 2;			// 後半

		private int _play_mode;						// プレイモード（LEAGUE_PLAY_MODE、スキップ）
		private int _half;							// 前半:1 後半:2
		public string _play_data_str = string.Empty;	// 前半の途中経過（exe_end_first_half.php で送ったもの）

		/// <summary>
		/// メタから直接
		/// </summary>
		public void SetData_fromMetaObj(IDictionary<string, object> a_meta_obj) {
			_play_mode = int.Parse(a_meta_obj["play_mode"].ToString());
			_half = int.Parse(a_meta_obj["half"].ToString());
			_play_data_str = a_meta_obj["play_data_str"].ToString();
		}

		/// <summary>
		/// 後半の試合か
		/// </summary>
		public bool IsSecondHalf() {
			return _half == HALF_SECOND;
		}

		/// <summary>
		/// チケットで試合をスキップしたか
		/// </summary>
		public bool IsSkipGamePlayMode() {
			return _play_mode == PLAY_MODE_GAME_SKIP;
		}
	}
}
