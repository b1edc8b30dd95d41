namespace GameLib {
	/// <summary>
	/// キャラスペシャルエフェクトの種類（マスターデータの effect_id）.
	/// </summary>
	public enum CHARA_SP_EFFECT_ID {
		EV_POINT = 1,		//!< イベントポイント稼ぎ.
	}
}
