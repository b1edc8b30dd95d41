/*
 * Fetches one URL with WWW inside a coroutine and hands the texture or text to the callback. It
 * then marks itself finished so DataLoaderMgr can drop it.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// URLからデータを1つ読み込む (DataLoaderMgrが使う)
/// </summary>
public class DataLoader
{
	/// <summary>
	/// 読み込むデータの種類
	/// </summary>
	public static class TYPE
	{
		public const int TEXTURE	= 1;	// テクスチャ
		public const int TEXT		= 2;	// テキスト
	}

	private int						_type;
	private string					_url;
	private object					_cb_param;
	private DataLoaderMgr.onEndCb	_cb;
	private bool					_is_end;

	public DataLoader(int a_type, string a_url, object a_cb_param, DataLoaderMgr.onEndCb a_cb)
	{
		_type		= a_type;
		_url		= a_url;
		_cb_param	= a_cb_param;
		_cb			= a_cb;
	}

	/// <summary>
	/// 読み込み終了したか
	/// </summary>
	public bool IsEnd()
	{
		return _is_end;
	}

	/// <summary>
	/// 読み込み (終わったらコールバック)
	/// </summary>
	public IEnumerator Load()
	{
		WWW www = new WWW(_url);
		yield return www;

		// A null or empty error string counts as success. On failure, data stays null, but the
		// callback still runs with is_success false.
		bool is_success = string.IsNullOrEmpty(www.error);
		object data = null;
		if(is_success) {
			if(_type == TYPE.TEXTURE) {
				data = www.texture;
			} else {
				data = www.text;
			}
		} else {
			Common.Log2("DataLoader error:" + _url + ":" + www.error, 1);
		}
		www.Dispose();

		if(_cb != null) {
			_cb(is_success, _type, _url, data, _cb_param);
		}
		// This is set only after the callback returns, so isLoadingEnd still counts this loader
		// while its callback runs.
		_is_end = true;
	}
}
