/*
 * Static helpers for account take-over: registering or re-registering take-over credentials with a
 * deadline six months ahead, asking the server whether take-over is still possible, and checking
 * input strings against character rules. Each request method builds an HttpRequest2, fills fields
 * from UserData, sets ChkTokenFlg and TakeOverManager callbacks, and sends the request. Results
 * arrive only through those callbacks. exeTakeOver and exeReTakeOver also store the formatted
 * deadline in the shared _limit_date and return it.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

namespace TakeOver
{
	/// <summary>
	/// 状態データー処理
	/// </summary>
	public class StdTakeOver : MonoBehaviour
	{
		// public参照型 -------------------------------------

		public const int INPUT_BOX_X			= 157;
		public const int INPUT_BOX_Y			= 345;
		public const int INPUT_BOX_2_X			= 155;
		public const int INPUT_BOX_2_Y			= 340;
		public const int INPUT_BOX_WIDTH		= 525;
		public const int INPUT_BOX_HEIGHT		= 50;
		public const int INPUT_FONT_SIZE		= 36;
		public const int INPUT_STRING_LIMIT		= 12;
		public const int MIN_LENGTH				= 6;
		public const int MAX_LENGTH				= 12;
		public const int TAKE_OVER_LIMIT		= 6; // 機種変更は6ヶ月有効
		
		/// <summary>
		/// Shared by both take-over calls: cleared at the start of each call, then set to the
		/// deadline text.
		/// </summary>
		public static string _limit_date = string.Empty;

		void Start()
		{
		}

		
		void Update()
		{
		}

		#region  特に条件無しの呼び出し系
		/// <summary>
		/// 引継ぎを実行
		/// </summary>
		/// <param name="a_id">アカウントID</param>
		/// <param name="a_pass">パスワード</param>
		public static string exeTakeOver( string a_id, string a_pass )
		{
			_limit_date = string.Empty;

			// 現在時刻の取得(サーバー確認は無い為にUTCでも端末時刻でも変わらない)
			DateTime l_date_limit = TimeManager.GetNowDateTime(false);

			// AddMonths keeps the day of month, or clamps it to the target month's last day when
			// that day does not exist.
			l_date_limit = l_date_limit.AddMonths(TAKE_OVER_LIMIT);

			// 新規UserID & TakeOverKeyの発行
			HttpRequest2 http = new HttpRequest2();
			
			http.Startup();
			http.Url = Common.GetWebServerURL("web/takeover/exe_takeover.php");
			
			http.Field["set_id"] = a_id;
			http.Field["set_pass"] = a_pass;
			http.Field["user_id"] = UserData.GetUserId();
			http.Field["takeover_key"] = UserData.GetTakeOverKey();
			http.Field["limit"] = l_date_limit;

			// The returned deadline is computed on the device before any server reply and does not
			// depend on the request succeeding.
			_limit_date = l_date_limit.ToString("yyyy/MM/dd HH:mm:ss");

			http.ChkTokenFlg = true;
			http.SetCallBack(SingletonMonoBehaviour<TakeOverManager>.Instance.TakeOverError, SingletonMonoBehaviour<TakeOverManager>.Instance.TakeOverSuccess);
			http.ConnectionWithRequest();

			return _limit_date;
		}

		public static string exeReTakeOver( string a_id, string a_pass )
		{
			_limit_date = string.Empty;

			// 現在時刻の取得(サーバー確認は無い為にUTCでも端末時刻でも変わらない)
			DateTime l_date_limit = TimeManager.GetNowDateTime(false);
			
			l_date_limit = l_date_limit.AddMonths(TAKE_OVER_LIMIT);

			// 新規UserID & TakeOverKeyの発行
			HttpRequest2 http = new HttpRequest2();
			
			http.Startup();
			http.Url = Common.GetWebServerURL("web/takeover/exe_takeover_re.php");
			
			// Same request as exeTakeOver, sent to a different endpoint with every field name
			// prefixed "re_".
			http.Field["re_set_id"] = a_id;
			http.Field["re_set_pass"] = a_pass;
			http.Field["re_user_id"] = UserData.GetUserId();
			http.Field["re_takeover_key"] = UserData.GetTakeOverKey();
			http.Field["re_limit"] = l_date_limit;

			_limit_date = l_date_limit.ToString("yyyy/MM/dd HH:mm:ss");
			
			http.ChkTokenFlg = true;
			http.SetCallBack(SingletonMonoBehaviour<TakeOverManager>.Instance.TakeOverError, SingletonMonoBehaviour<TakeOverManager>.Instance.TakeOverSuccess);
			http.ConnectionWithRequest();

			return _limit_date;
		}

		/// <summary>
		/// 引継ぎ設定可能か機種変更検索処理
		/// </summary>
		public static void exeTakeOverSetingSearch()
		{
			// 引継ぎ可能有効期限切れかチェック
			HttpRequest2 http = new HttpRequest2();
			
			http.Startup();
			http.Url = Common.GetWebServerURL("web/takeover/exe_takeover_search.php");
			
			http.Field["user_id"] = UserData.GetUserId();
			http.Field["takeover_key"] = UserData.GetTakeOverKey();
			// The current time is sent with hyphens, unlike the slash format used for _limit_date.
			http.Field["now_date"] = TimeManager.GetNowDateTime(false).ToString("yyyy-MM-dd HH:mm:ss");
			
			http.ChkTokenFlg = true;
			http.SetCallBack(SingletonMonoBehaviour<TakeOverManager>.Instance.TakeOverSearchErrorAction, SingletonMonoBehaviour<TakeOverManager>.Instance.TakeOverSearchSuccessAction);
			http.ConnectionWithRequest();
		}

		/// <summary>
		/// Returns true only when the string is all single-byte UTF-8, holds no listed full-width
		/// character, contains at least one ASCII letter or digit, and has no ASCII punctuation.
		/// "abc123" passes, "abc-1" fails on the symbol, and an empty string fails.
		/// </summary>
		public static bool CheckEn(string inChar){
			bool ret = true;
			
			//全角数字	
			string zen = "[０-９Ａ-Ｚａ-ｚ：－\u3000]";				
			
			//半角数字
			string han = "[a-zA-Z0-9]";

			//記号
			string kigou = "[!-/:-@\\[-`{-~]";

			//文字の数
			int charNum = inChar.Length;

			//入力された文字数
			int strByte = System.Text.Encoding.UTF8.GetByteCount(inChar);
			
			// The UTF-8 byte count equals the character count only when every character is ASCII.
			if(charNum != strByte)
				ret = false;
			
			if(System.Text.RegularExpressions.Regex.IsMatch(inChar, zen))
				ret = false;
			
			if(!System.Text.RegularExpressions.Regex.IsMatch(inChar, han))
				ret = false;

			if(System.Text.RegularExpressions.Regex.IsMatch(inChar, kigou))
				ret = false;
			
			return ret;
		}

		/// <summary>
		/// Returns true when at least one character takes more than one UTF-8 byte and none of the
		/// listed full-width letters, digits or marks appear. "あ" passes, "Ａ" fails, and an empty
		/// string fails.
		/// </summary>
		public static bool CheckEnTowByte(string inChar){
			bool ret = true;

			//全角数字	
			string zen = "[０-９Ａ-Ｚａ-ｚ：－\u3000]";				
			
			//文字の数
			int charNum = inChar.Length;
			
			//入力された文字数
			int strByte = System.Text.Encoding.UTF8.GetByteCount(inChar);
			
			if(charNum == strByte)
				ret = false;
			
			if(System.Text.RegularExpressions.Regex.IsMatch(inChar, zen))
				ret = false;

			return ret;
		}

		/// <summary>
		/// True when any ASCII letter appears anywhere, so "123a" passes and "123" fails.
		/// </summary>
		public static bool CheckEnAlphabet(string inChar) {
			bool ret = true;
			
			//半角アルファベット
			string han = "[a-zA-Z]";
			
			if(!System.Text.RegularExpressions.Regex.IsMatch(inChar, han))
				ret = false;
			
			return ret;
		}

		#endregion
	}
}
