namespace GameLib {
	/// <summary>
	/// ユニフォームコアのテクスチャ
	/// </summary>
	public enum TOP_UNIFORM_CORE_TEX {
		BLACK,
		GRAY,
		BLACK_RIVAL,
		GRAY_RIVAL,
	}
}
