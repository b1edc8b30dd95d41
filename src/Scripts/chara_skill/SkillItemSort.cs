/*
 * Filters a list of item ids down to skill items of a chosen kind and returns their ids in a
 * chosen order. SortData resolves each id to its item and skill data, drops invalid entries and
 * the entries the filter rejects, and then sorts with a comparer picked by SORT. Every comparer
 * falls back to the item's _effect in ascending order, so ties always come out in the same order.
 * SORT_NAME and FILTER_NAME supply display labels for the two enums.
 */
using System.Collections.Generic;
using static GameLib.StdChara;

namespace Chara {
/// <summary>
/// スキルアイテムソートクラス
/// </summary>
public static class SkillItemSort
{
  //-----------------------------------------------------------------------------
  // 列挙子
  //-----------------------------------------------------------------------------

  /// <summary>
  /// ソートタイプ
  /// </summary>
  public enum SORT
  {
    /// <summary>
    /// NONE is -1, and the other members follow from 0 up to 9 in the order listed.
    /// </summary>
    NONE = -1,

    GET_TIME_ASC,
    GET_TIME_DESC,
    NAME_ASC,
    NAME_DESC,
    TYPE_ASC,
    TYPE_DESC,
    VAL_ASC,
    VAL_DESC,
    COST_STAMINA_ASC,
    COST_STAMINA_DESC,
  }

  /// <summary>
  /// フィルタタイプ
  /// </summary>
  public enum FILTER
  {
    /// <summary>
    /// NONE is -1 and ALL is 0. SortData has no case for either, so both let every skill pass.
    /// </summary>
    NONE = -1,

    ALL,
    ACTIVE,
    PASSIVE,
    SUB_PASSIVE,
  }

  //-----------------------------------------------------------------------------

  /// <summary>
  /// ソートタイプ名前
  /// </summary>
  public static Dictionary<SORT, string>  SORT_NAME = new Dictionary<SORT, string>() 
  {
    {SORT.NONE, "無"},
    {SORT.GET_TIME_ASC,     "獲得順序[舊]"},
    {SORT.GET_TIME_DESC,    "獲得順序[新]"},
    {SORT.NAME_ASC,         "名字[▲]"},
    {SORT.NAME_DESC,        "名字[▼]"},
    {SORT.TYPE_ASC,         "種類[▲]"},
    {SORT.TYPE_DESC,        "種類[▼]"},
    {SORT.VAL_ASC,          "威力[▲]"},
    {SORT.VAL_DESC,         "威力[▼]"},
    {SORT.COST_STAMINA_ASC, "消耗體力[▲]"},
    {SORT.COST_STAMINA_DESC,"消耗體力[▼]"},
  };

  /// <summary>
  /// フィルタタイプ名前
  /// </summary>
  public static Dictionary<FILTER, string>  FILTER_NAME = new Dictionary<FILTER, string>() 
  {
    {FILTER.NONE,     ""},
    {FILTER.ALL,      "所有"},
    {FILTER.ACTIVE,   "主動"},
    {FILTER.PASSIVE,  "被動"},
    {FILTER.SUB_PASSIVE, "半被動"},
  };

  //-----------------------------------------------------------------------------

  /// <summary>
  /// データをソートする
  /// </summary>
  public static int[] SortData( SORT a_sort, FILTER a_filter, List<int> a_item_list )
  {
    //
    // フィルタリングしてソートの前処理
    //
    var list = new List<ItemManager.ItemData>();

    // Skill data is recorded before the filter runs, keyed by item id, so the comparers can look
    // it up. Duplicate ids in a_item_list would make Add throw.
    var skill_data = new Dictionary<int, SkillData>();

    foreach ( int id in a_item_list )
    {
      var item_data = ItemManager.GetItemData(id);
      // An id is skipped when it has no item data, is not a CHARA_SKILL item, or has no skill
      // data.
      if ( item_data == null ) continue;
      if ( item_data._item_category != ItemManager.CATEGORY.CHARA_SKILL ) continue;

      var skdata = GameLib.GameMgr.GetInstance().GetSkillData(item_data._effect);
      if ( skdata == null ) continue;

      skill_data.Add(id, skdata);

      //フィルターが有効ならしてみる
      switch( a_filter )
      {
      case FILTER.ACTIVE:
        if ( skdata.IsActive == false ) continue;
        break;
      case FILTER.PASSIVE:
        if ( skdata.IsPassive == false ) continue;
        break;
      case FILTER.SUB_PASSIVE:
        if ( skdata.IsSubPassive == false ) continue;
        break;
      }

      list.Add(item_data);
    }



    //
    // ソート
    //
    if ( list.Count > 0 )
    {
      switch( a_sort )
      {
        //ノーソート
      case SORT.NONE:
        list.Sort((ItemManager.ItemData a, ItemManager.ItemData b)=>
             {
               // NONE orders by _effect alone, in ascending order.
               return a._effect-b._effect;
             }
             );
        break;

      case SORT.GET_TIME_ASC:
        list.Sort((ItemManager.ItemData a, ItemManager.ItemData b)=>
                  {
                    var ss_a = Singleton<UserItemHolder>.GetInstance().GetItemLastAddTime(a._item_id.ToString());
                    var ss_b = Singleton<UserItemHolder>.GetInstance().GetItemLastAddTime(b._item_id.ToString());

                    // A null last-add time is treated as "0", so items with no recorded time sort
                    // as the oldest.
                    var dist =  TimeManager.String2Long(ss_a == null ? "0" : ss_a) - TimeManager.String2Long(ss_b == null ? "0" : ss_b);

                    if ( dist > 0 ) return 1;
                    if ( dist < 0 ) return -1;

                    return a._effect-b._effect;
                  }
                  );
        break;

      case SORT.GET_TIME_DESC:
        list.Sort((ItemManager.ItemData a, ItemManager.ItemData b)=>
                  {
                    var ss_a = Singleton<UserItemHolder>.GetInstance().GetItemLastAddTime(a._item_id.ToString());
                    var ss_b = Singleton<UserItemHolder>.GetInstance().GetItemLastAddTime(b._item_id.ToString());

                    var dist =  TimeManager.String2Long(ss_a == null ? "0" : ss_a) - TimeManager.String2Long(ss_b == null ? "0" : ss_b);

                    // This is the same as GET_TIME_ASC with the signs reversed. Ties still fall
                    // back to _effect in ascending order.
                    if ( dist > 0 ) return -1;
                    if ( dist < 0 ) return 1;

                    return a._effect-b._effect;
                  }
                  );
        break;

      case SORT.NAME_ASC:
        list.Sort((ItemManager.ItemData a, ItemManager.ItemData b)=>
                  {
                    // string.Compare on _item_ruby uses the current culture, and equal readings
                    // fall back to _effect.
                    var ss = string.Compare(a._item_ruby, b._item_ruby);
                    if ( ss != 0 ) return ss;

                    return a._effect-b._effect;
                  }
                  );
        break;

      case SORT.NAME_DESC:
        list.Sort((ItemManager.ItemData a, ItemManager.ItemData b)=>
                  {
                    // Swapping the arguments reverses the name order but not the _effect
                    // tie-break.
                    var ss = string.Compare(b._item_ruby, a._item_ruby);
                    if ( ss != 0 ) return ss;

                    return a._effect-b._effect;
                  }
                  );
        break;

      case SORT.TYPE_ASC:
        list.Sort((ItemManager.ItemData a, ItemManager.ItemData b)=>
                  {
                    // The key is category*10000, plus ActiveData._skill_type for active skills. A
                    // category value of 1 with type 3 gives 10003, so the type only orders skills
                    // within one category.
                    var a_num = (int)skill_data[a._item_id]._skill_category * 10000 + (skill_data[a._item_id].IsActive ? skill_data[a._item_id].ActiveData._skill_type : 0);
                    var b_num = (int)skill_data[b._item_id]._skill_category * 10000 + (skill_data[b._item_id].IsActive ? skill_data[b._item_id].ActiveData._skill_type : 0);
                    var n = a_num - b_num;
                    if ( n > 0 ) return 1;
                    if ( n < 0 ) return -1;

                    return a._effect-b._effect;
                  }
                  );
        break;

      case SORT.TYPE_DESC:
        list.Sort((ItemManager.ItemData a, ItemManager.ItemData b)=>
                  {
                    var a_num = (int)skill_data[a._item_id]._skill_category * 10000 + (skill_data[a._item_id].IsActive ? skill_data[a._item_id].ActiveData._skill_type : 0);
                    var b_num = (int)skill_data[b._item_id]._skill_category * 10000 + (skill_data[b._item_id].IsActive ? skill_data[b._item_id].ActiveData._skill_type : 0);
                    var n = a_num - b_num;
                    // Only the type key is reversed here. The _effect tie-break stays ascending.
                    if ( n > 0 ) return -1;
                    if ( n < 0 ) return 1;

                    return a._effect-b._effect;
                  }
                  );
        break;

      case SORT.VAL_ASC:
        list.Sort((ItemManager.ItemData a, ItemManager.ItemData b)=>
                  {
                    var ac = (int)skill_data[a._item_id]._skill_category;
                    var bc = (int)skill_data[b._item_id]._skill_category;

                    // Categories are ordered ascending in both VAL sorts, and the value is
                    // compared only inside one category.
                    var n = ac - bc;
                    if ( n > 0 ) return 1;
                    if ( n < 0 ) return -1;

                    if ( ac == (int)SkillData.CATEGORY.ACTIVE )
                    {
                      var ahp = skill_data[a._item_id].ActiveData._val;
                      var bhp = skill_data[b._item_id].ActiveData._val;

                      n = ahp - bhp;
                      if ( n > 0 ) return 1;
                      if ( n < 0 ) return -1;
                    }
                    else if ( ac == (int)SkillData.CATEGORY.PASSIVE )
                    {
                      // Passive skills are compared by the sum of their PassiveData params. Other
                      // categories go straight to the _effect tie-break.
                      var ahp = skill_data[a._item_id].PassiveData.GetParamSum();
                      var bhp = skill_data[b._item_id].PassiveData.GetParamSum();

                      n = ahp - bhp;
                      if ( n > 0 ) return 1;
                      if ( n < 0 ) return -1;
                    }

                    return a._effect-b._effect;
                  }
                  );
        break;
        
      case SORT.VAL_DESC:
        list.Sort((ItemManager.ItemData a, ItemManager.ItemData b)=>
                  {
                    var ac = (int)skill_data[a._item_id]._skill_category;
                    var bc = (int)skill_data[b._item_id]._skill_category;

                    var n = ac - bc;
                    if ( n > 0 ) return 1;
                    if ( n < 0 ) return -1;

                    if ( ac == (int)SkillData.CATEGORY.ACTIVE )
                    {
                      var ahp = skill_data[a._item_id].ActiveData._val;
                      var bhp = skill_data[b._item_id].ActiveData._val;

                      n = ahp - bhp;
                      // Only the value comparison is inverted, and the category order is
                      // unchanged.
                      if ( n > 0 ) return -1;
                      if ( n < 0 ) return 1;
                    }
                    else if ( ac == (int)SkillData.CATEGORY.PASSIVE )
                    {
                      var ahp = skill_data[a._item_id].PassiveData.GetParamSum();
                      var bhp = skill_data[b._item_id].PassiveData.GetParamSum();

                      n = ahp - bhp;
                      if ( n > 0 ) return -1;
                      if ( n < 0 ) return 1;
                    }

                    return a._effect-b._effect;
                  }
                  );
        break;

      case SORT.COST_STAMINA_ASC:
        list.Sort((ItemManager.ItemData a, ItemManager.ItemData b)=>
                  {
                    var ac = (int)skill_data[a._item_id]._skill_category;
                    var bc = (int)skill_data[b._item_id]._skill_category;

                    var n = ac - bc;
                    if ( n > 0 ) return 1;
                    if ( n < 0 ) return -1;

                    // Stamina cost is compared only between active skills. Skills of other
                    // categories are ordered by category and then by _effect.
                    if ( ac == (int)SkillData.CATEGORY.ACTIVE )
                    {
                      var ahp = skill_data[a._item_id].ActiveData.GetSkillStaminaCost();
                      var bhp = skill_data[b._item_id].ActiveData.GetSkillStaminaCost();

                      n = ahp - bhp;
                      if ( n > 0 ) return 1;
                      if ( n < 0 ) return -1;
                    }

                    return a._effect-b._effect;
                  }
                  );
        break;

      case SORT.COST_STAMINA_DESC:
        list.Sort((ItemManager.ItemData a, ItemManager.ItemData b)=>
                  {
                    var ac = (int)skill_data[a._item_id]._skill_category;
                    var bc = (int)skill_data[b._item_id]._skill_category;

                    var n = ac - bc;
                    if ( n > 0 ) return 1;
                    if ( n < 0 ) return -1;

                    if ( ac == (int)SkillData.CATEGORY.ACTIVE )
                    {
                      var ahp = skill_data[a._item_id].ActiveData.GetSkillStaminaCost();
                      var bhp = skill_data[b._item_id].ActiveData.GetSkillStaminaCost();

                      n = ahp - bhp;
                      // Higher stamina cost comes first within the active category.
                      if ( n > 0 ) return -1;
                      if ( n < 0 ) return 1;
                    }

                    return a._effect-b._effect;
                  }
                  );
        break;
      }

      // The sorted items are reduced to their ids. These are the keys that
      // CharaSkillEquip.ExeSortFilter looks up in its _item_list.
      var sort_result = new int[list.Count];
      for ( int t = 0 ; t < sort_result.Length ; t++ ) sort_result[t] = list[t]._item_id;

      //ソート番号を返却する
      return sort_result;
    }

    // When nothing passes the checks and the filter, an empty array comes back rather than null.
    return new int[0];
  }
}

}
