/*
 * Reads the data string of the Android intent that launched the app on first use and caches it,
 * then answers whether a launch URL exists and what value a query key has. After
 * DeleteURLSchemeData the cache holds an empty string, so later calls report no launch URL.
 */
using UnityEngine;

/// <summary>
/// アプリを起動したURLスキーム (例 "xxx://open?id=2001") の読み込み
/// </summary>
public static class URLSchemeReader
{
	// 起動URL (未読み込みは null、無ければ空)
	private static string _url_scheme_data;

	/// <summary>
	/// 起動URLの取得 (起動したIntentのデータ)
	/// </summary>
	static string GetURLSchemeData()
	{
		if (_url_scheme_data == null) {
			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject intent = currentActivity.Call<AndroidJavaObject>("getIntent");
			// A null data string is stored as empty, so the null check above lets the Android
			// query run only on the first call.
			_url_scheme_data = intent.Call<string>("getDataString") ?? "";
		}
		return _url_scheme_data;
	}

	/// <summary>
	/// URLスキームで起動されたか
	/// </summary>
	public static bool ExistURLSchemeData()
	{
		return GetURLSchemeData() != "";
	}

	/// <summary>
	/// URLスキームのパラメータ取得 (無ければ空)
	/// </summary>
	public static string GetURLSchemeParam(string a_key)
	{
		string data = GetURLSchemeData();
		int idx = data.IndexOf('?');
		if (idx < 0) {
			return "";
		}
		// Parameters are the text after the first '?' split on '&', e.g. "open?id=2001&x=5" gives
		// "id=2001" and "x=5".
		foreach (string param in data.Substring(idx + 1).Split('&')) {
			string[] kv = param.Split('=');
			// The first parameter with a matching key and a value wins; the value is the text
			// between the first and second '=', unescaped.
			if (kv[0] == a_key && kv.Length > 1) {
				return System.Uri.UnescapeDataString(kv[1]);
			}
		}
		return "";
	}

	/// <summary>
	/// URLスキームのデータを削除 (使い終わった)
	/// </summary>
	public static void DeleteURLSchemeData()
	{
		_url_scheme_data = "";
	}
}
