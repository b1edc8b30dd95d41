/*
 * Holds item master data in a static table keyed by item id, filled through SetItemData with
 * ItemData records built from string-keyed dictionaries. Lookups return one item, its image id,
 * items filtered by category and sorted by _sort_no, or the training item for a menu id. GetUseNum
 * works out how many of an item a character could use before the targeted stat reaches its limit,
 * capped by the number owned.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// アイテム管理クラス
/// </summary>
public class ItemManager
{
	/// <summary>
	/// カテゴリ
	/// </summary>
	public enum CATEGORY 
	{
		NONE = -1,
		POINT_PAYMENT = 0, 		// ヴィーナスポイント課金
		POINT_SCOUT = 1,		// ベースボールボールポイント（1000ベースボールポイント用）
		POINT_EXCHANGE = 2,		// ヴィーナスポイント交換
        POINT_MONEY = 3,        // コイン/ヴィーナスポイント
        RARITY_FRAGMENT = 4,    // レアリティフラグメント
		CURE_MOTIVATION = 5,	// やる気状態回復
		REDUCE_TOUR = 6,		// 旅時間短縮
		CHARA_COSTUME = 7,		// コスチューム
		CHARA_FAVOR = 8,		// 好感度
		CHARA_RANK = 9,			// ランク
		CHARA_TYPE = 10,		// 適正
		SCENARIO_PRESENT = 11,	// スキャンダル用プレゼント
		COSTUME = 12,	// 服
		CHARA_EXP = 13,			// キャラ経験値
        CHARA_SKILL = 14,       // 選手技能
		TRAINING = 15,          // 特訓
		EVENT_POINT = 16,		// 宣伝部ポイント
    }

	/// <summary>
	/// アイテムIDややこしいので定数で管理
	/// </summary>
	public enum ITEM_ID
	{
		/// <summary>ヴィーナスポイント</summary>
		VENUS_BALL				= 1,
		/// <summary>ベースボールポイント</summary>
		SCOUT_BALL				= 2,
		/// <summary>ゴールデンポイント</summary>
		GOLDEN_BALL 			= 3,
		GP 						= 4,
		GAME_SKIP_ITEM			= 6,
		TIME_WATER 				= 301,
		SILVER_KEY 				= 302,
		HOUSE 					= 12,
		/// <summary>貸し出し用ポイント</summary>
		RENTAL_POINT			= 13,
		S_VENUS_FRAGMENT		= 14,
		POSITION_RESET			= 619,
	}

	/// <summary>
	/// カテゴリとカテゴリのヘッダ名の紐付き
	/// </summary>
	public static int IMAGE_ID_NONE = 99999999;
	/// <summary>
	/// Only these two categories have a coloured header; GetCategoryHeadName returns an empty
	/// string for every other category.
	/// </summary>
	private static Dictionary<CATEGORY, string> CATEGORY_NAME = new Dictionary<CATEGORY, string>()
	{
		{ CATEGORY.CHARA_SKILL, "<color=yellow>[技能]</color>" },
		{ CATEGORY.TRAINING, "<color=#3FFF3F>[特訓]</color>" },
	};

	/// <summary>
	/// アイテムデータクラス
	/// </summary>
	public class ItemData
	{
        /// <summary>ID</summary>
        public int _item_id = -1;
		/// <summary>カテゴリ</summary>
		public CATEGORY _item_category = CATEGORY.NONE;
		/// <summary>アイテム名</summary>
		public string _item_name = string.Empty;
		public string _item_ruby = string.Empty;
		/// <summary>説明</summary>
		public string _item_text = string.Empty;
		/// <summary>最大所持数</summary>
		public long _max_num = 0;
		/// <summary>効果</summary>
		public int _effect = 0;
		/// <summary>ゴールドボール加算値</summary>
		public int _g_ball = -1;
		/// <summary>ソート順</summary>
		public int _sort_no = 0;
		/// <summary>アイテム取得可能開始時間</summary>
		public string _start_time = null;
		/// <summary>アイテム取得可能終了時間</summary>
		public string _end_time = null;
		/// <summary>画像ID</summary>
		public int _image_id = ItemManager.IMAGE_ID_NONE;
		/// <summary>アイテム所持数</summary>
		public int _item_num = -1;

		/// <summary>
		/// デフォルトコンストラクタ
		/// </summary>
		public ItemData() {

		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ItemData(Dictionary<string, object> a_data) 
		{
			// ID
			_item_id = (int)a_data["item_id"];

			// 種別
			_item_category = (ItemManager.CATEGORY)((int)a_data["item_category"]);

			// 名前
			_item_name = (string)a_data["item_name"];

			// かな
			if (a_data.ContainsKey("item_ruby"))
			{
				_item_ruby = (string)a_data["item_ruby"];
			}

			// 説明
			_item_text = (string)a_data["item_text"];

			// 最大所持数
			_max_num = long.Parse(a_data["max_num"].ToString());

			// 効果値
			_effect = (int)a_data["effect"];

			// ゴールドボール加算値
			_g_ball = (int)a_data["g_ball"];

			// ソート順
			_sort_no = (int)a_data["sort_no"];

			// 入手期間
			if (a_data.ContainsKey("start_time"))
			{
				// Both times stay null when the key is absent or its value is null; otherwise the
				// value's string form is kept.
				_start_time = a_data["start_time"] == null ? null : a_data["start_time"].ToString();
			}
			if (a_data.ContainsKey("end_time"))
			{
				_end_time = a_data["end_time"] == null ? null : a_data["end_time"].ToString();
			}

			// 画像ID
			if (a_data.ContainsKey("image_id"))
			{
				_image_id = (int)a_data["image_id"];
			}

			// アイテム所持数（選手技能など可変な場合）
			if (a_data.ContainsKey("item_num"))
			{
				// -1 means no count was supplied with the record.
				_item_num = (int)a_data["item_num"];
			}

			// レップ(DBのみ、レップはユーザDBと統合して取扱う）
			if (_item_id == (int)ITEM_ID.S_VENUS_FRAGMENT)
			{
				// This id is forced into RARITY_FRAGMENT whatever category the data gave, and its
				// large sort number puts it after smaller sort numbers in the ascending sorts
				// below.
				_item_category = CATEGORY.RARITY_FRAGMENT;
				_sort_no = 99999999;
			}
		}

		/// <summary>
		/// 辞書に変換する
		/// </summary>
		public Dictionary<string, object> ConvDictinary() {
			// The category is stored as the enum value, and there is no image_id entry, so an
			// ItemData rebuilt from this dictionary gets IMAGE_ID_NONE.
			return new Dictionary<string, object>() {
				{ "item_id", _item_id },
				{ "item_category", _item_category },
				{ "item_name", _item_name },
				{ "item_ruby", _item_ruby },
				{ "item_text", _item_text },
				{ "max_num", _max_num },
				{ "effect", _effect },
				{ "g_ball", _g_ball },
				{ "sort_no", _sort_no },
				{ "start_time", _start_time },
				{ "end_time", _end_time },
				{ "item_num", _item_num },
			};
		}

        /// <summary>
        /// デバッグ用
        /// </summary>
        public void Debug()
        {
            Common.Log("■■■■ ItemData ■■■■");
            Common.Log(" _item_id:" + _item_id);
            Common.Log(" _item_category:" + _item_category);
            Common.Log(" _item_name:" + _item_name);
            Common.Log(" _item_ruby:" + _item_ruby);
            Common.Log(" _item_text:" + _item_text);
            Common.Log(" _max_num:" + _max_num);
            Common.Log(" _effect:" + _effect);
            Common.Log(" _g_ball:" + _g_ball);
            Common.Log(" _sort_no:" + _sort_no);
            Common.Log(" _start_time:" + _start_time);
            Common.Log(" _end_time:" + _end_time);
			Common.Log(" _item_num:" + _item_num);
            Common.Log("■■■■ ItemData ■■■■");
        }
	}

	/// <summary>
	/// アイテムデータを保持する配列
	/// </summary>
    private static Dictionary<int, ItemData> _itemData = new Dictionary<int, ItemData>();

    /// <summary>
    /// 使用可能なアイテム数分表示するための個数を取得
    /// </summary>
    public static int GetUseNum(ItemManager.ItemData a_item_data, object a_data, int a_item_num = -1)
    {
        // Categories not handled in the switch keep 0, so no use count is offered for them.
        int calc_num = 0;

        switch (a_item_data._item_category)
        {
            case CATEGORY.CHARA_FAVOR: // 好感度
                StdChara.CharaDataEx chara_data = (StdChara.CharaDataEx)a_data;
                int max_favor = int.Parse(GameLib.Def.GetConstData(GameLib.Def.MAX_CHARA_FAVOR));
                if (chara_data.favor < max_favor)
                {
                    int diff_favor = max_favor - chara_data.favor;
                    // For example, max favor 100, favor 70 and effect 20 give a difference of 30,
                    // and 30/20 = 1.5 rounds up to 2 items.
                    calc_num = Mathf.CeilToInt(diff_favor / (float)a_item_data._effect);
                }
                break;

            case CATEGORY.CHARA_RANK: // ランク
                chara_data = (StdChara.CharaDataEx)a_data;
                StdChara.AWAKE_RESULT result = StdChara.IsRankUp((StdChara.RARITY)chara_data._rarity, chara_data._rank, 1);
                if (result != StdChara.AWAKE_RESULT.NONE)
                {
                    // The target experience comes from the grow data at the max rarity and max
                    // rank constants, not from the character's current rarity.
                    GameLib.RarityData item = GameLib.GameMgr.GetInstance().GetGrowRarityData(
                            int.Parse(GameLib.Def.GetConstData(GameLib.Def.MAX_CHARA_RARITY))
                            , int.Parse(GameLib.Def.GetConstData(GameLib.Def.MAX_CHARA_RANK))
                        );
                    int diff_rank_exp = item._exp - chara_data._rank_exp;
                    calc_num = Mathf.CeilToInt(diff_rank_exp / (float)a_item_data._effect);
                }
                break;

            case CATEGORY.CHARA_TYPE: // タイプ
                chara_data = (StdChara.CharaDataEx)a_data;
                // An effect equal to the current type needs no item; an effect of -1 needs one
                // item only when the current type differs from the master data type.
                if (a_item_data._effect != chara_data._type)
                {
                    if(a_item_data._effect == -1)
                    {
                        GameLib.CharaMasterData chara_master_data = GameLib.GameMgr.GetInstance().GetCharaMasterData(chara_data._chara_id);
                        if (chara_master_data._type != chara_data._type)
                        {
                            calc_num = 1;
                        }
                    }
                    else
                    {
                        calc_num = 1;
                    }
                }
                break;

            case CATEGORY.CHARA_EXP: // キャラ経験値
                chara_data = (StdChara.CharaDataEx)a_data;
                // Counts the items needed to fill experience up to the character's max level,
                // rounding up as in the favor case.
                StdChara.GrowData grow_data = GameLib.GameMgr.GetInstance().GetCharaGrowData(chara_data._max_lv);
                int diff_chara_exp = grow_data._exp - chara_data._exp;
                calc_num = Mathf.CeilToInt(diff_chara_exp / (float)a_item_data._effect);
                break;

			case CATEGORY.RARITY_FRAGMENT: // レアリティフラグメント
				chara_data = (StdChara.CharaDataEx)a_data;
				StdChara.AWAKE_RESULT result_rarity = StdChara.IsRankUp((StdChara.RARITY)chara_data._rarity, chara_data._rank, 1);
				// Offered only below the rarity limit and only when IsRankUp reports NONE; the
				// count is the fixed gap between the limit and max rarity constants, for example 7
				// - 5 = 2.
				if (chara_data._rarity < int.Parse(GameLib.Def.GetConstData(GameLib.Def.MAX_CHARA_RARITY_LIMIT))
					&& result_rarity == StdChara.AWAKE_RESULT.NONE)
				{ // 必要上限 - 現在限界値
					calc_num = int.Parse(GameLib.Def.GetConstData(GameLib.Def.MAX_CHARA_RARITY_LIMIT)) - int.Parse(GameLib.Def.GetConstData(GameLib.Def.MAX_CHARA_RARITY));
				}
				break;
        }

        // アイテムの所持数取得
        if (a_item_num == -1)
        {
            // A count of -1 means the caller did not pass one, so the owned count is read from
            // UserItemHolder by the id string.
            a_item_num = Singleton<UserItemHolder>.GetInstance().GetItemNum(a_item_data._item_id.ToString());
        }

        // 範囲制限
        calc_num = Mathf.Max(0, Mathf.Min(calc_num, a_item_num));

        return calc_num;
    }

	/// <summary>
	/// アイテムIDから画像を取得
	/// 必ずGetItemDataArray()を呼んでデータベースを読んでおく事
	/// </summary>
	public static int GetImageId_fromItemId(int a_item_id) 
	{
		// Unknown ids fall back to IMAGE_ID_NONE rather than null.
		ItemManager.ItemData item_data = GetItemData(a_item_id);
        return (item_data == null) ? IMAGE_ID_NONE : item_data._image_id;
	}

	/// <summary>
	/// アイテムIDから画像リストを取得
	/// 必ずGetItemDataArray()を呼んでデータベースを読んでおく事
	/// </summary>
	public static int[] GetImageId_fromItemId(int[] a_item_id_list)
	{
		// Keeps first-seen order and drops repeats, so items whose images are 5, 5 and 7 give [5,
		// 7]; every id must already be in the table.
		List<int> item_data_list = new List<int>();
		foreach(int item_id in a_item_id_list)
		{
			ItemManager.ItemData item_data = GetItemData(item_id);
			if(!item_data_list.Contains(item_data._image_id))
			{
				item_data_list.Add(item_data._image_id);
			}
		}
		return item_data_list.ToArray();
	}

	/// <summary>
	/// TrainingMenuのIdからItemのIdを取得
	/// </summary>
	public static int TrainingMenuId2ItemId(int a_training_menu_id)
	{
		// Training items carry the menu id in _effect; the first match in _sort_no order wins, and
		// 1 is returned when none matches.
		List<ItemData> item_data = GetItemData_fromCategory(new CATEGORY[]{CATEGORY.TRAINING});
		foreach(ItemData item in item_data)
		{
			if(item._effect == a_training_menu_id)
			{
				return item._item_id;
			}
		}
		return 1;
	}

	/// <summary>
	/// カテゴリに紐づくヘッダ名を取得
	/// カテゴリ名がない場合は空白を返す
	/// </summary>
	public static string GetCategoryHeadName(CATEGORY a_category)
	{
		if(CATEGORY_NAME.ContainsKey(a_category))
		{
			return CATEGORY_NAME[a_category];
		}
		return string.Empty;
	}
	
	/// <summary>
	/// ポジションシフトアイテムかどうか
	/// </summary>
	public static bool IsPositionChangeItem(int itemId)
	{
		// Any id from 600 to 699 inclusive counts, which includes POSITION_RESET (619).
		if (itemId >= 600 && itemId < 700)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// アイテムデータを設定
	/// </summary>
	public static void SetItemData(ItemManager.ItemData itemData)
	{
		// A record with an existing id replaces the earlier one.
		_itemData[itemData._item_id] = itemData;
	}

    /// <summary>
	/// アイテムデータを取得
	/// </summary>
	public static ItemManager.ItemData GetItemData(int item_id)
	{
		if(_itemData.ContainsKey(item_id))
		{
			return _itemData[item_id];
		}
		return null;
	}

	/// <summary>
	/// データを取得
	/// </summary>
	public static Dictionary<int, ItemManager.ItemData> GetItemDataArray() { return _itemData; }

	/// <summary>
	/// 選手用アイテムリストを取得
	/// </summary>
	/// <returns>リスト</returns>
	public static List<ItemManager.ItemData> GetItemData_fromCharaType(StdChara.CHARA_TYPE a_chara_type)
	{
		List<ItemManager.ItemData> item_data_list = null;

		// Only PLAYER has a category set; any other type gets a new empty list.
		switch(a_chara_type)
		{
		case StdChara.CHARA_TYPE.PLAYER:
			item_data_list = new List<ItemManager.ItemData>(GetData_fromCategory(
					new List<CATEGORY>(){CATEGORY.CHARA_FAVOR, CATEGORY.CHARA_RANK, CATEGORY.CHARA_TYPE, CATEGORY.CHARA_EXP}).Values);
			break;
		default:
			return new List<ItemManager.ItemData>();
		}

		// ソート処理
		item_data_list.Sort( (a, b) => a._sort_no - b._sort_no );
		return item_data_list;
	}

    /// <summary>
    /// カテゴリ用アイテムリストを取得
    /// </summary>
    /// <returns>リスト</returns>
	public static List<ItemManager.ItemData> GetItemData_fromCategory(params ItemManager.CATEGORY[] a_category_list)
    {
        // The comparator sorts by _sort_no in ascending order.
        List<ItemManager.ItemData> item_data_list = new List<ItemManager.ItemData>(GetData_fromCategory(new List<CATEGORY>(a_category_list)).Values);
        // ソート処理
	    item_data_list.Sort( (a, b) => a._sort_no - b._sort_no );
	    
		return item_data_list;
    }

	/// <summary>
	/// カテゴリからアイテムデータを抽出
	/// </summary>
	/// <param name="a_category">アイテムカテゴリ</param>
	/// <returns>アイテムデータ</returns>
	public static Dictionary<int, ItemManager.ItemData> GetData_fromCategory(ItemManager.CATEGORY a_category, int a_user_id = -1, bool a_limit_check = true)
	{
		// Wraps the single category in a list and passes the other arguments through to the list
		// overload.
		return GetData_fromCategory(new List<ItemManager.CATEGORY>() { a_category }, a_user_id, a_limit_check);
	}

	/// <summary>
	/// カテゴリ(配列)からアイテムデータを抽出
	/// </summary>
	/// <param name="a_category_list">リスト</param>
	/// <param name="a_user_id">ユーザーID</param>
	/// <param name="a_limit_check">限界値チェック</param>
	/// <returns>アイテムデータ</returns>
	public static Dictionary<int, ItemManager.ItemData> GetData_fromCategory(List<ItemManager.CATEGORY> a_category_list, int a_user_id = -1, bool a_limit_check = true)
	{
		Dictionary<int, ItemManager.ItemData> calc_item_data = new Dictionary<int, ItemManager.ItemData>();

		// The result follows the table's enumeration order, so callers that need an order sort it
		// themselves.
		foreach(ItemManager.ItemData item in _itemData.Values)
		{
			if( a_category_list.IndexOf( item._item_category ) == -1 ) { continue; }

			//  ここに到達した場合は除外対象ではない、新しい辞書に追加。
			calc_item_data[item._item_id] = item;
		}

		return calc_item_data;
	}
}
