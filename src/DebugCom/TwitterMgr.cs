/*
 * Posts a tweet by opening Twitter's web intent page with the text and URL appended as one escaped
 * query value. It waits one frame first, then reports true to the callback, because opening the
 * page returns no result to read.
 */
using System.Collections;
using UnityEngine;

namespace DebugCom {
	/// <summary>
	/// ツイートの投稿（Twitterアプリを使わず、ブラウザのツイート画面に文章を渡す）
	/// </summary>
	public class TwitterMgr {
		/// <summary>
		/// ツイート画面のURL
		/// </summary>
		const string TWEET_URL = "http://twitter.com/intent/tweet?text=";

		/// <summary>
		/// 文章（とURL）をツイートする。終わるとa_callbackに成否を返す
		/// </summary>
		public IEnumerator PostTweetText(MonoBehaviour a_mono, string a_text, Texture2D a_image, string a_url, System.Action<bool> a_callback) {
			yield return null;
			Application.OpenURL(TWEET_URL + WWW.EscapeURL(a_text + a_url));
			if (a_callback != null) {
				a_callback(true);
			}
		}
	}
}
