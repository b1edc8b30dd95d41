namespace GameLib
{
	/// <summary>
	/// アカウント（ユーザー）関連の定義
	/// </summary>
	public class AccountManager
	{
		/// <summary>
		/// サーバとの受け渡しの定義
		/// </summary>
		public class Server
		{
			/// <summary>
			/// 報酬の種類（"種類,ID,数" の種類。ObjectDataのtypeと同じ）
			/// </summary>
			public enum REWARD_TYPE
			{
				CHARA = 1,
			}
		}
	}
}
