/*
 * Tracks item counts per item id, each split into entries keyed by a time string, with an empty
 * time stored under "0". SetItemNum overwrites one entry and AddItemNum adds to it, and both
 * create the item's inner dictionary on demand. GetItemNum and GetItemLastAddTime pick one entry
 * per item by comparing keys with TimeManager.DiffTime, and GetItemId lists the ids whose chosen
 * count is positive. Item id "1" is special: its count comes from GameMgr's virtual currency sum.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLib;
using StdItem;
using System.Linq;

/// <summary>
/// userが所持しているアイテム一覧を保持し、数量を計算する
/// </summary>
public class UserItemHolder : Singleton <UserItemHolder>{
    /// <summary>
    /// 所持アイテム一覧
    /// </summary>
    private Dictionary<string, Dictionary<string, int>> _holdDict = new Dictionary<string, Dictionary<string, int>>();
    
    /// <summary>
    /// 初期データ読み込み
    /// </summary>
    /// <param name="meta_obj">Meta object.</param>
    public void InitMetaData(object meta_obj){
    }
    /// <summary>
    /// アイテム所持数を設定する
    /// </summary>
    /// <param name="itemId">Item identifier.</param>
    /// <param name="num">Number.</param>
    public void SetItemNum(string itemId, int num, string timeStr="")
    {
        // Inner dictionaries are created on first use, so callers need no prior registration.
        if (!_holdDict.ContainsKey (itemId)) {
            _holdDict[itemId] = new Dictionary<string, int>();
        }
        Dictionary<string, int>	itemDict = _holdDict [itemId];
        //保管するキーを作る
        string key = dateToDictKey(timeStr);
        // Replaces only the entry for this time key; entries under other times remain.
        itemDict [key] = num;
    }

    /// <summary>
    /// アイテム所持数を増やす
    /// </summary>
    /// <param name="itemId">Item identifier.</param>
    /// <param name="num">Number.</param>
    public void AddItemNum(string itemId, int num, string timeStr = "")
    {
        if ( !_holdDict.ContainsKey(itemId) ) {
            _holdDict[itemId] = new Dictionary<string, int>();
        }

        //元の値を取る
        Dictionary<string, int> itemDict = _holdDict[itemId];

        //足して入れる
        string key = dateToDictKey(timeStr);

        int value = 0;
        if ( itemDict.ContainsKey( key ) ) {
            value = itemDict[key];
        }

        // Example: AddItemNum("5", 3) then AddItemNum("5", -1), both without a time, hit key "0"
        // and leave 2.
        itemDict[key] = value + num;
    }

    /// <summary>
    /// アイテム所持数を取得する
    /// </summary>
    /// <returns>The item number.</returns>
    /// <param name="itemId">Item identifier.</param>
    public int GetItemNum(string itemId){
        // Item 1 bypasses the stored entries entirely.
        if ( itemId == "1" ) {
            return GameMgr.GetInstance().GetVirtualCurrancySum();
        }
        if ( !_holdDict.ContainsKey(itemId) ) {
            return 0;
        }

        //ユーザーが持っているデータの中で最も古い時間のデータを取りだす
        string latest_time = null;
        Dictionary<string, int> dict = _holdDict[itemId];
        // Keeps a candidate key and switches to another key whenever DiffTime(candidate, other) is
        // positive; the count of that one key is returned, not a sum over all times.
        foreach( string time_str in dict.Keys ) {
            if ( latest_time == null ) {
                latest_time = time_str;
                continue;
            }
            
            System.TimeSpan ts = TimeManager.DiffTime( latest_time, time_str );
            if ( ts.TotalSeconds > 0 ) {
                latest_time = time_str;
            }
        }
        
        if ( latest_time == null ) return 0;
        if ( !dict.ContainsKey( latest_time ) ) return 0;

        return dict[latest_time];
    }

    /// <summary>
    /// Uses the same key choice as GetItemNum and returns that time key, which is "0" for entries
    /// added without a time, or null for item 1 or an unknown item.
    /// </summary>
    public string GetItemLastAddTime(string a_item_id) {
        if ( a_item_id == "1" ) {
            return null;
        }
        if ( !_holdDict.ContainsKey(a_item_id) ) {
            return null;
        }

        //ユーザーが持っているデータの中で最も古い時間のデータを取りだす
        string latest_time = null;
        Dictionary<string, int> dict = _holdDict[a_item_id];
        foreach( string time_str in dict.Keys ) {
            if ( latest_time == null ) {
                latest_time = time_str;
                continue;
            }
            
            System.TimeSpan ts = TimeManager.DiffTime( latest_time, time_str );
            if ( ts.TotalSeconds > 0 ) {
                latest_time = time_str;
            }
        }
        
        return latest_time;
    }

    /// <summary>
    /// 時刻文字列を保管用のキーに変換する
    /// </summary>
    /// <returns>The dictionary key.</returns>
    /// <param name="timeStr">Time string.</param>
    private string dateToDictKey(string timeStr){

        // Null and empty both map to "0"; other strings are used unchanged, so two spellings of
        // the same time become separate entries.
        if (string.IsNullOrEmpty(timeStr)) {

            return "0";
        }
        string dictKey = timeStr;
        return dictKey;
    }

    /// <summary>
    /// すべて所持ている個数が０ではないデータのitemIDを返す
    /// </summary>
    /// <returns>The item identifier.</returns>
    public int[] GetItemId() {
        // Item ids must parse as integers, since int.Parse throws on any other key; a stored item
        // 1 is judged by the virtual currency sum.
        List<int> all_items = new List<int>();
        foreach( string itemId in _holdDict.Keys ) {
            int have_num = GetItemNum (itemId);
            if (have_num > 0)
            {
                all_items.Add(int.Parse(itemId));
            }
        }
        return all_items.ToArray();
    }
}
