/*
 * Sends a social-account takeover request to the title server endpoint with the social ID and
 * title flag, with the token check turned off. The reply is routed to SNSTitleLoginManager's
 * success or error handler.
 */
using Title;

namespace GameLib
{
	/// <summary>
	/// SNSアカウント（Google Play・Facebook）でのデータ引き継ぎ通信
	/// </summary>
	public static class SNSLoginRequest
	{
		/// <summary>
		/// SNSのIDに紐付いたユーザーを探す（結果はタイトルのログイン画面へ返す）
		/// </summary>
		/// <param name="a_social_id">"AOS"/"FB" + SNSのユーザーID</param>
		/// <param name="a_is_title">タイトル画面からか (1)</param>
		public static void TakeOver(string a_social_id, int a_is_title)
		{
			HttpRequest2 http = new HttpRequest2();
			http.Startup();
			http.Url = Common.GetWebServerURL("web/title/exe_title_social_takeover.php");
			http.Field["social_id"] = a_social_id;
			http.Field["is_title"] = a_is_title;
			http.ChkTokenFlg = false;
			http.SetCallBack(SNSTitleLoginManager.Instance.SocialTakeOverErrorAction,
							SNSTitleLoginManager.Instance.SocialTakeOverSuccessAction);
			// The request is sent here; the result arrives later through the callbacks set above.
			http.ConnectionWithRequest();
		}
	}
}
