/*
 * Keeps server data in memory under string keys, with a second dictionary holding the time each
 * key was stamped. addData always sets a new stamp, while setData replaces the value but keeps the
 * old stamp. clearExpiredCache removes entries by that stamp. Every method changes both
 * dictionaries together, or only the data of a key that already has a stamp, so the two key sets
 * stay equal.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// サーバーから受け取ったデータのキャッシュ
/// キーはリクエストのURLなど
/// </summary>
public class DataCache : Singleton<DataCache>
{
	/// <summary>キャッシュの有効時間(分)</summary>
	private const int CACHE_VALID_MINUTES = 30;

	private Dictionary<string, object>		_data_list = new Dictionary<string, object>();
	private Dictionary<string, DateTime>	_time_list = new Dictionary<string, DateTime>();

	/// <summary>
	/// データ取得 (無ければnull)
	/// </summary>
	public object getData(string a_key)
	{
		object data;
		if(_data_list.TryGetValue(a_key, out data)) {
			return data;
		}
		return null;
	}

	/// <summary>
	/// データ追加 (有効時間は今から)
	/// </summary>
	public void addData(string a_key, object a_data)
	{
		_data_list[a_key] = a_data;
		_time_list[a_key] = TimeManager.GetNowDateTime();
	}

	/// <summary>
	/// データ更新 (有効時間はそのまま)
	/// </summary>
	public void setData(string a_key, Dictionary<string, object> a_data)
	{
		// A new key goes through addData so it gets a time stamp, which clearExpiredCache needs in
		// order to see it.
		if(!_data_list.ContainsKey(a_key)) {
			addData(a_key, a_data);
			return;
		}
		_data_list[a_key] = a_data;
	}

	/// <summary>
	/// 指定キーのキャッシュ削除
	/// </summary>
	public void removeCache(string a_key)
	{
		_data_list.Remove(a_key);
		_time_list.Remove(a_key);
	}

	/// <summary>
	/// 全キャッシュ削除
	/// </summary>
	public void removeCache()
	{
		_data_list.Clear();
		_time_list.Clear();
	}

	/// <summary>
	/// 有効時間を過ぎたキャッシュを削除
	/// </summary>
	public void clearExpiredCache()
	{
		DateTime now = TimeManager.GetNowDateTime();
		// Keys are collected first because removing from _time_list while enumerating it would
		// throw.
		List<string> key_list = new List<string>();
		foreach(KeyValuePair<string, DateTime> kvp in _time_list) {
			// An entry counts as expired once it is at least 30 minutes old: one stamped 29.9
			// minutes ago stays, and one stamped exactly 30 minutes ago is removed.
			if((now - kvp.Value).TotalMinutes >= CACHE_VALID_MINUTES) {
				key_list.Add(kvp.Key);
			}
		}
		foreach(string key in key_list) {
			removeCache(key);
		}
	}
}
