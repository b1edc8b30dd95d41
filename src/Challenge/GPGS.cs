/*
 * Sixteen string constants that tie challenge IDs, given by each constant's name suffix, to
 * achievement ID values.
 */
namespace Challenge
{
	/// <summary>
	/// Google Play Games の実績ID（名前の18文字目からが対応するチャレンジのID）
	/// </summary>
	public static class GPGS
	{
		/// <summary>
		/// The suffixes are not consecutive (1–5, 9, 12–15, 61–66). Challenges such as 6 to 8 have
		/// no constant here.
		/// </summary>
		public const string achievement_chal_1 = "ACHIEVEMENT_ID_01";
		public const string achievement_chal_2 = "ACHIEVEMENT_ID_02";
		public const string achievement_chal_3 = "ACHIEVEMENT_ID_03";
		public const string achievement_chal_4 = "ACHIEVEMENT_ID_04";
		public const string achievement_chal_5 = "ACHIEVEMENT_ID_05";
		public const string achievement_chal_9 = "ACHIEVEMENT_ID_06";
		public const string achievement_chal_12 = "ACHIEVEMENT_ID_07";
		public const string achievement_chal_13 = "ACHIEVEMENT_ID_08";
		public const string achievement_chal_14 = "ACHIEVEMENT_ID_09";
		public const string achievement_chal_15 = "ACHIEVEMENT_ID_10";
		public const string achievement_chal_61 = "ACHIEVEMENT_ID_11";
		public const string achievement_chal_62 = "ACHIEVEMENT_ID_12";
		public const string achievement_chal_63 = "ACHIEVEMENT_ID_13";
		public const string achievement_chal_64 = "ACHIEVEMENT_ID_14";
		public const string achievement_chal_65 = "ACHIEVEMENT_ID_15";
		public const string achievement_chal_66 = "ACHIEVEMENT_ID_16";
	}
}
