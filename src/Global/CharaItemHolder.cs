/*
 * Stores item counts per character in a nested dictionary, creating the inner dictionary when a
 * character is first set.
 */
using System.Collections.Generic;

/// <summary>
/// キャラごとに持っているアイテム（キャラへのプレゼント）の数を保持する
/// </summary>
public class CharaItemHolder : Singleton<CharaItemHolder>
{
	/// <summary>
	/// キャラID → アイテムID → 数
	/// </summary>
	private Dictionary<int, Dictionary<string, int>> _holdDict = new Dictionary<int, Dictionary<string, int>>();

	/// <summary>
	/// キャラのアイテム所持数を設定する（a_time_str:最後に増えた日時）
	/// </summary>
	public void SetItemNum(int a_chara_id, string a_item_id, int a_num, string a_time_str)
	{
		if (!_holdDict.ContainsKey(a_chara_id)) {
			_holdDict[a_chara_id] = new Dictionary<string, int>();
		}
		// Setting overwrites the count rather than adding to it, and a_time_str is not stored.
		_holdDict[a_chara_id][a_item_id] = a_num;
	}

	/// <summary>
	/// キャラのアイテム所持数を取得する
	/// </summary>
	public int GetItemNum(int a_chara_id, string a_item_id)
	{
		// An unknown character or item reads as 0 instead of throwing.
		if (!_holdDict.ContainsKey(a_chara_id) || !_holdDict[a_chara_id].ContainsKey(a_item_id)) {
			return 0;
		}
		return _holdDict[a_chara_id][a_item_id];
	}
}
