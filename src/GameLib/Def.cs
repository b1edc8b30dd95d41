/*
 * Gathers the key strings for the server's constant data and one lookup for them. Each constant is
 * only a key name. GetConstData passes the key to GameMgr and returns its string result unchanged,
 * so any numeric use needs parsing by the caller.
 */
namespace GameLib {

	/// <summary>
	/// ゲームの定義。定数データ（サーバの起動データ const_data）のキーと、その値の取得
	/// </summary>
	public static class Def {

		/// <summary>
		/// アイテムID
		/// </summary>
		public enum ID_ITEM {
			HEART = 1,	// ハート（クリスタル）.
		}

		// 定数データのキー.
		public const string COST_ACT_CURE					= "cost_act_cure";					// 行動力1回復のハート数.
		public const string COST_SKILL_REMOVE				= "cost_skill_remove";				// スキルを外すコイン.
		public const string COST_TRAINING_NOT_FAILURE		= "cost_training_not_failure";		// 失敗しない特訓のハート数.
		public const string REC_ACT_TIME_INTERVAL			= "rec_act_time_interval";			// 行動力1回復の秒数.
		public const string REC_CHARA_CONDITION_INTERVAL	= "rec_chara_condition_interval";	// コンディション1回復の秒数.
		public const string MAX_CHARA_CONDITION_TIME		= "max_chara_condition_time";		// コンディションの最大値.
		public const string CHARA_CONDITION_BORDER_ZERO		= "chara_condition_border_zero";	// コンディションが0とみなされる境界.
		public const string MAX_CHARA_RARITY				= "max_chara_rarity";				// レアリティの最大.
		public const string MAX_CHARA_RARITY_LIMIT			= "max_chara_rarity_limit";			// 限界突破後のレアリティの最大.
		public const string MAX_CHARA_RANK					= "max_chara_rank";					// ランクの最大.
		public const string MAX_CHARA_FAVOR					= "max_chara_favor";				// 好感度の最大.
		public const string CHARA_SPECIAL_TYPE_EVENT_PT		= "chara_special_type_event_pt";	// イベントポイントの特効種別.
		public const string USE_TOKEN_BOOST_TYPE_TEAM		= "use_token_boost_type_team";		// チーム応援のハート数.
		public const string HOUSE_MAX						= "house_max";						// クラブハウスの最大数.

		/// <summary>
		/// 定数データの値（無ければnull）
		/// </summary>
		public static string GetConstData(string a_key) {
			// Nothing is cached here; each call goes through GameMgr again, so a value replaced
			// there is seen on the next call.
			return GameMgr.GetInstance().GetConstData(a_key);
		}
	}
}
