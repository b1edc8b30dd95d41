/*
 * Maps error codes to the messages shown to the player. DefineError holds the code enum and a
 * dictionary with one message per code. StdError looks a message up either by enum value or by a
 * raw integer cast to the enum.
 */
using System.Collections.Generic;

namespace Error
{
	public static class DefineError
	{
		//なんかごっちゃなので、お行儀良く管理できればいいなという、なんちゃっての正規化。
		public enum ERROR_CODE
		{
			ERROR_UNKNOWN = 0,												//不明なエラー
			ERROR_NETWORK = 1,												//ネットワーク接続エラー

			ERROR_FRIEND_SEARCH_UNKNOWN = 100,									//意味わからんエラー(988, 981)
			/// <summary>
			/// After an explicit value, members count up by one, so this member is 101 and the
			/// send-request group ends at 111.
			/// </summary>
			ERROR_FRIEND_SEARCH_SAME_UUID,										//自分のID(985)
			ERROR_FRIEND_SEARCH_NOT_EXIST,										//存在しないフレおねだり（987）

			ERROR_FRIEND_RELEASE_UNKNOWN,										//意味わからんけど/friend/release/(932,928,968)

			ERROR_REQUEST_ALLOW_UNKNOWN,										//意味不明なエラー（931, 928, 968）

			ERROR_REQUEST_DENY_UNKNOWN,											//はてなのエラー

			ERROR_REQUEST_SEND_UNKNOWN,											//意味不明なエラー送信系（987,988,981）
			ERROR_REQUEST_SEND_ALREADY_FRIEND,									//紹介！　（989）
			ERROR_REQUEST_SEND_ALREADY_REQUEST,									//送信！　（990）
			ERROR_REQUEST_SEND_OVER_FRIEND_MYSELF,
			ERROR_REQUEST_SEND_OVER_FRIEND_TARGET,
			ERROR_REQUEST_SEND_OVER_REQUEST,

			/// <summary>
			/// The injury and treatment group restarts at 200 and runs to 205 for
			/// ERROR_FRIEND_TREATMENT_ALREADY.
			/// </summary>
			ERROR_INJURY_LIST_FRIEND_UNKNOWN = 200,								//意味不明なエラー
			ERROR_INJURY_LIST_FRIEND_NOT_EXIST,

			ERROR_FRIEND_TREATMENT_UNKNOWN,
			ERROR_FRIEND_TREATMENT_LIMIT_OVER,
			ERROR_FRIEND_TREATMENT_NOT_EXIST,
			ERROR_FRIEND_TREATMENT_ALREADY,

		}		

		/// <summary>
		/// Every enum member has an entry here. Several codes share the generic unexpected-error
		/// text, so the message alone does not tell them apart. Adding a code without an entry
		/// makes its lookup throw.
		/// </summary>
		public static Dictionary<ERROR_CODE, string> ERROR_MESSAGE = new Dictionary<ERROR_CODE, string>(){		
			{ERROR_CODE.ERROR_UNKNOWN,					/*不明なエラー*/						"發生預料之外的\n錯誤。"},
			{ERROR_CODE.ERROR_NETWORK,					/*ネットワーク接続エラー*/				"發生\n網路連線錯誤。"},

			{ERROR_CODE.ERROR_FRIEND_SEARCH_UNKNOWN,					/*フレーンド検索時不明エラー(988,981)*/		"發生預料之外的\n錯誤。"},
			{ERROR_CODE.ERROR_FRIEND_SEARCH_SAME_UUID,					/*フレーンド検索時自分のID(985)*/								"無此玩家。"},
			{ERROR_CODE.ERROR_FRIEND_SEARCH_NOT_EXIST,					/*存在しないフレーンドID(987)*/								"無此玩家。"},

			{ERROR_CODE.ERROR_FRIEND_RELEASE_UNKNOWN,					/*フレーンド解除時不明エラー(932,928,968)*/					"發生預料之外的\n錯誤。"},

			{ERROR_CODE.ERROR_REQUEST_ALLOW_UNKNOWN,					/*フレーンド申請承認時エラー(931, 928, 968)*/				"發生預料之外的\n錯誤。"},

			{ERROR_CODE.ERROR_REQUEST_DENY_UNKNOWN,						/*フレーンド申請却下時不明エラー(968)*/						"發生預料之外的\n錯誤。"},

			{ERROR_CODE.ERROR_REQUEST_SEND_UNKNOWN,						/*フレーンド申請送信時不明エラー(987,988,981)*/				"發生預料之外的\n錯誤。"},
			{ERROR_CODE.ERROR_REQUEST_SEND_ALREADY_FRIEND,				/*フレーンド申請時：フレーンド登録済み(989)*/				"此玩家\n已是您的好友。"},
			{ERROR_CODE.ERROR_REQUEST_SEND_ALREADY_REQUEST,				/*フレーンド申請時：フレーンド申請済み(990)*/				"已向此玩家\n提出交友申請。"},
			{ERROR_CODE.ERROR_REQUEST_SEND_OVER_FRIEND_MYSELF,															"好友名額已達上限、\n無法申請加入好友。"},
			{ERROR_CODE.ERROR_REQUEST_SEND_OVER_FRIEND_TARGET,															"申請對象的好友人數，或\n申請數已達上限\n無法提出申請。"},
			{ERROR_CODE.ERROR_REQUEST_SEND_OVER_REQUEST,																"申請對象的好友人數，或\n申請數已達上限\n無法提出申請。"},

			{ERROR_CODE.ERROR_INJURY_LIST_FRIEND_UNKNOWN,				/*フレーンド詳細取得(987)*/									"發生預料之外的\n錯誤。"},
			{ERROR_CODE.ERROR_INJURY_LIST_FRIEND_NOT_EXIST,																"該当する選手がいません。"},

			{ERROR_CODE.ERROR_FRIEND_TREATMENT_UNKNOWN,					/*フレーンド治療(987,988,981)*/								"發生預料之外的\n錯誤。"},
			{ERROR_CODE.ERROR_FRIEND_TREATMENT_LIMIT_OVER,																"已超過\n本日的治療次數。"},
			{ERROR_CODE.ERROR_FRIEND_TREATMENT_NOT_EXIST,																"該当する選手がいません。"},
			{ERROR_CODE.ERROR_FRIEND_TREATMENT_ALREADY,																	"已痊癒。"},
		};
	}

	public static class StdError
	{
		/// <summary>
		/// The integer must equal a defined code, such as 1 for the network error. A value like 5
		/// has no entry, and the dictionary indexer throws KeyNotFoundException.
		/// </summary>
		public static string GetErrorMessage( int a_error_code )
		{
			return GetErrorMessage( (DefineError.ERROR_CODE)a_error_code );
		}

		public static string GetErrorMessage( DefineError.ERROR_CODE a_error_code )
		{
			// Uses the indexer rather than TryGetValue, so an unknown code raises an exception
			// instead of returning a default.
			return DefineError.ERROR_MESSAGE[a_error_code];
		}
	}

}
