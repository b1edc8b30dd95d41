namespace GameLib {
	/// <summary>
	/// Noah接続の設定
	/// </summary>
	public static class NoahHandler {
		/// <summary>
		/// Noahから発行されたキー (この版では未設定)
		/// </summary>
		public static string consumer_key = "";
		/// <summary>
		/// These are public mutable statics, so any code can overwrite them at run time.
		/// </summary>
		public static string secret_key = "";
		public static string action_id = "";
		/// <summary>
		/// 接続のリトライ回数
		/// </summary>
		public static int retryCnt = 0;
	}
}
