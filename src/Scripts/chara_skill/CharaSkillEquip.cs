/*
 * Shows a character's owned skill items as a scrollable list that can be sorted and filtered, and
 * lets the user pick one to equip or buy. Init sets up the status panel and dialogs. GetData then
 * starts a coroutine that waits for assets, collects every skill item the user owns at least one
 * of, and creates one CharaSkillEquipUnit per item. ExeSortFilter lays the visible units out in
 * the order SkillItemSort returns, and UpdateData later merges newly owned items and reapplies the
 * stored sort and filter. Update makes the status slot matching _skill_man_id blink.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static GameLib.StdChara;

namespace Chara {

/// <summary>
/// キャラスキルの装備
/// </summary>
public class CharaSkillEquip : MonoBehaviour 
{
  #region ビュー変数
  /// <summary>
  /// キャラステータス
  /// </summary>
  [SerializeField]
  CharaStatusInfo   _status_info;

  /// <summary>
  /// リスト
  /// </summary>
  [SerializeField]
  ScrollControlList   _list;

  /// <summary>
  /// リストカメラ
  /// </summary>
  [SerializeField]
  ScrollControlListCamera   _list_camera;

  /// <summary>
  /// 並び替えボタン
  /// </summary>
  [SerializeField]
  ButtonAction _button_sort;
  #endregion

  #region メンバ変数
  /// <summary>
  /// キャラマンID
  /// </summary>
  int   _man_id;

  /// <summary>
  /// スキルマンID
  /// </summary>
  int   _skill_man_id;

  /// <summary>
  /// アイテムエフェクトデータ
  /// </summary>
  Dictionary<int, ItemManager.ItemData>   _item_list;

  /// <summary>
  /// 通信マネージャ
  /// </summary>
  HttpLoader    _http_loader = new HttpLoader();

  /// <summary>
  /// リストデータ
  /// </summary>
  Dictionary<int, CharaSkillEquipUnit>   _list_data;

  /// <summary>
  /// ソートタイプ
  /// </summary>
  SkillItemSort.SORT    _sort = SkillItemSort.SORT.TYPE_ASC;

  /// <summary>
  /// フィルタタイプ
  /// </summary>
  SkillItemSort.FILTER   _filter;

  /// <summary>
  /// 現在表示スキルリスト
  /// </summary>
  List<SkillData>   _content_list;

  /// <summary>
  /// 装備確認ダイアログ
  /// </summary>
  ConfirmCharaSkillEquip  _confirm_equip;

  /// <summary>
  /// 装備しているスキルを光らせる用
  /// </summary>
  CharaStatusInfoSkillUnit  _skill_unit;

  /// <summary>
  /// ソート確認ダイアログ
  /// </summary>
  ConfirmSkillItemSort    _confirm_sort;
  #endregion

  #region 参照プロパティ
  /// <summary>
  /// 親
  /// </summary>
  CharaSkill  _parent;
  #endregion


  #region パブリックメソッド
  /// <summary>
  /// 初期化
  /// </summary>
  /// <param name="a_man_id">Man identifier.</param>
  public void Init( CharaSkill a_parent, int a_man_id )
  {
    // Init must run before GetData, because the unit button callbacks made in GetDataCoroutine use
    // _parent and _confirm_equip.
    _man_id = a_man_id;
    _parent = a_parent;

    // ステータスの表示を取得
    CharaDataEx  char_data = GameLib.GameMgr.GetInstance().GetCharaData(a_man_id);
    _status_info.SetParam(char_data, 1);

    //スキルを暗くしておく
    var skill_set = _status_info.skill_slot;
    for ( int t = 0 ; t < skill_set.Length ; t++ ) 
    {
      // A ColorSetter is added to any slot that lacks one, so that Update can later find it with
      // GetComponent on the chosen slot.
      var csc = Common.Add_OR_GetComponent<ColorSetter>(skill_set[t].gameObject);
      csc.Init(true, true);
      csc.SetColor(Color.white);
    }

    // プレハブ読み込み
    GameObject obj    = (GameObject)Instantiate(Resources.Load("Prefabs/Confirm/DialogCharaSkillEquip"));
    // The equip dialog is created once here. Each unit's equip button opens it with the current
    // character, the slot being replaced and the item data stored on that button.
    _confirm_equip   = obj.GetComponent<ConfirmCharaSkillEquip>();
    _confirm_equip.Init(_parent);


    //
    // ソートボタン
    //
    _button_sort.SetDecisionState(ButtonAction.State.NONE);
    // _confirm_sort is only created in GetDataCoroutine, so this button depends on data having
    // been loaded first.
    _button_sort.SetActionFunction( delegate(){
      _confirm_sort.On();
    });

    //スクロールバーを消す
    ScrollControlListBar bar = _list.GetBar();
    if ( bar != null ) bar.SetBarActive(false);
  }

  /// <summary>
  /// 更新データ
  /// </summary>
  public void UpdateData()
  {
    // Character data is read again so the status panel shows whatever has changed since the last
    // call.
    CharaDataEx  char_data = GameLib.GameMgr.GetInstance().GetCharaData(_man_id);
    _status_info.SetParam(char_data, 1);

    //スキルを暗くしておく
    var skill_set = _status_info.skill_slot;
    for ( int t = 0 ; t < skill_set.Length ; t++ ) 
    {
      var csc = Common.Add_OR_GetComponent<ColorSetter>(skill_set[t].gameObject);
      // Every slot goes back to white, so only the newly chosen slot in _skill_unit blinks.
      csc.SetColor(Color.white);
    }

    // The slot that matches _skill_man_id becomes the one that Update animates.
    _skill_unit = _status_info.GetSkillUnit_fromManId(_skill_man_id);

    // The first call builds the list, unless _skill_man_id is -1. Later calls only add newly owned
    // items and reorder.
    if ( _content_list == null && _skill_man_id != -1 )
    {
      GetData();
    }
    else if ( _content_list != null )
    {
      var item_list = ItemManager.GetItemData_fromCategory(ItemManager.CATEGORY.CHARA_SKILL);

      foreach ( var item_data in item_list )
      {
        // Items already listed are kept even if the user now owns zero of them. ExeSortFilter
        // hides those units by checking the count again.
        if ( _item_list.ContainsKey(item_data._item_id) ) continue;

        // アイテム無いのはスキップ
        if ( Singleton<UserItemHolder>.GetInstance().GetItemNum(item_data._item_id.ToString()) <= 0 ) continue;
        // リストのデータに追加
        _item_list.Add(item_data._item_id, item_data);
      }

      _list.SetPosY_fromRate(0.0f);
      // The stored _sort and _filter are reused, so the user's last choice survives the refresh.
      var sort_result = SkillItemSort.SortData( _sort, _filter, new List<int>(_item_list.Keys) );
      ExeSortFilter( _sort, _filter, sort_result );
    }
  }

  /// <summary>
  /// データ取得
  /// </summary>
  public void GetData()
  {
    // The coroutine runs on the system MonoBehaviour rather than on this one, so it does not
    // depend on this component's GameObject being active.
    GameLib.GameMgr.GetInstance().GetSystemMonobehaviour().StartCoroutine( this.GetDataCoroutine() );
  }

  /// <summary>
  /// コルーチン
  /// </summary>
  /// <returns>The data coroutine.</returns>
  IEnumerator GetDataCoroutine()
  {
    // アセットの読み込み終了待機
    while( Singleton<GameLib.GameAssetMgr>.GetInstance().IsEndLoadAsset("CharaSkill") == false )
    {
      // The asset state is checked once per frame until the asset group has finished loading.
      yield return 0;
    }

    //
    // アイテムリストを作る
    //
    _item_list = new Dictionary<int, ItemManager.ItemData>();

    // Only skill items with a positive owned count go into _item_list, which is keyed by item id.
    var item_list = ItemManager.GetItemData_fromCategory(ItemManager.CATEGORY.CHARA_SKILL);

    foreach ( var item_data in item_list )
    {
      // アイテム無いのはスキップ
      if ( Singleton<UserItemHolder>.GetInstance().GetItemNum(item_data._item_id.ToString()) <= 0 ) continue;

      // リストのデータに追加
      _item_list.Add(item_data._item_id, item_data);
    }


    //
    // ソートウィンドウ作成
    //
    if ( _confirm_sort == null )
    {
      // The sort dialog is created only once, and it receives the item ids as they stand at that
      // moment. Its callback is ExeSortFilter, so choosing in the dialog reorders this list.
      GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/Confirm/DialogSkillSort"));
      _confirm_sort  = obj.GetComponent<ConfirmSkillItemSort>();
      _confirm_sort.Init(_sort, _filter, new ConfirmSkillItemSort.DelegateFuncSort(ExeSortFilter), new List<int>(_item_list.Keys));
    }

    _content_list = new List<SkillData>();

    //リストのデータ配置
    _list.SetNum(0);

    _list_camera.SetTarget(_list);

    // _list_data maps each item id to its unit. _content_list collects the matching skill data in
    // creation order.
    _list_data = new Dictionary<int, CharaSkillEquipUnit>();

    foreach ( var item_data in _item_list.Values )
    {
      // スキルデータ
      var skill_data = GameLib.GameMgr.GetInstance().GetSkillData(item_data._effect);

      GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/Chara/CharaSkillEquipUnit"));
      _list.SetObjectParam( ref obj, _list.GetNum() );

      CharaSkillEquipUnit  content = obj.GetComponent<CharaSkillEquipUnit>();

      content.Init(_man_id, item_data, 
                   delegate(ButtonAction a_self){
                                                // The button's user parameter was set by
                                                // CharaSkillEquipUnit.Init: the equip button carries
                                                // the ItemData and the buy button carries the skill
                                                // id as an int.
                                                _confirm_equip.Open(_man_id, _skill_man_id, (ItemManager.ItemData)a_self._user_param_obj);
                                                }
                   ,
                   delegate(ButtonAction a_self){
                     _parent.OpenBuyConfirm((int)a_self._user_param_obj);
                   }
                   );

      // リストデータに設定していく
      _list_data.Add(item_data._item_id, content);

      // 表示キャラリストに突っ込んでいく
      _content_list.Add(skill_data);
    }

    // The initial layout uses the default TYPE_ASC sort with the default filter.
    var sort_result = SkillItemSort.SortData( _sort, _filter, new List<int>(_item_list.Keys) );
    ExeSortFilter( _sort, _filter, sort_result );

    yield break;
  }

  /// <summary>
  /// ソートフィルタ実行
  /// </summary>
  public void ExeSortFilter( SkillItemSort.SORT a_sort, SkillItemSort.FILTER a_filter, int[] a_sort_result )
  {
    // The sort and filter are remembered, so UpdateData can apply the same ones again.
    _sort   = a_sort;
    _filter = a_filter;

    // 一回全非表示
    _list.SetNum(0);

    for ( int k = 0 ; k < a_sort_result.Length ; k++ )
    {
      // Each id in a_sort_result must be a key of _item_list, otherwise the indexer throws.
      // Results built from _item_list.Keys keep to this.
      var item_data = _item_list[a_sort_result[k]];

      // まだ作ってない場合
      if ( !_list_data.ContainsKey(a_sort_result[k]) )
      {
        // スキルデータ
        var skill_data = GameLib.GameMgr.GetInstance().GetSkillData(item_data._effect);

        GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/Chara/CharaSkillEquipUnit"));
        _list.SetObjectParam( ref obj, _list.GetNum() );

        CharaSkillEquipUnit  content = obj.GetComponent<CharaSkillEquipUnit>();

        content.Init(_man_id, item_data, 
                     delegate(ButtonAction a_self){
                                                  _confirm_equip.Open(_man_id, _skill_man_id, (ItemManager.ItemData)a_self._user_param_obj);
                                                  }
                     ,
                     delegate(ButtonAction a_self){
                       _parent.OpenBuyConfirm((int)a_self._user_param_obj);
                     }
                     );

        // リストデータに設定していく
        _list_data.Add(item_data._item_id, content);

        // 表示キャラリストに突っ込んでいく
        _content_list.Add(skill_data);
      }



      // Units whose owned count is zero are hidden. The others are positioned at the list's next
      // slot, refreshed and appended, so the display order follows a_sort_result.
      if ( Singleton<UserItemHolder>.GetInstance().GetItemNum(a_sort_result[k].ToString()) > 0 )
      {
        _list_data[a_sort_result[k]].gameObject.SetActive(true);
        _list_data[a_sort_result[k]].gameObject.transform.localPosition = _list.GetListPos();

        _list_data[a_sort_result[k]].UpdateData(item_data);

        // リストに配置
        _list.AddNum(_list_data[a_sort_result[k]].gameObject);
      }
      else
      {
        _list_data[a_sort_result[k]].gameObject.SetActive(false);
      }
    }

    ScrollControlListBar bar = _list.GetBar();
    if ( bar != null ) bar.SetScale();

    foreach( int id in _list_data.Keys )
    {
      // Units that the filter removed from a_sort_result are hidden. Array.IndexOf scans the whole
      // result once for each unit.
      if ( System.Array.IndexOf(a_sort_result, id) == -1 ) _list_data[id].gameObject.SetActive(false);
    }


    // テキスト更新
    var text = string.Empty;
    // The sort button label comes from SORT_NAME, which has an entry for every SORT value.
    text += SkillItemSort.SORT_NAME[_sort];

    Common.SetFindTextVal( _button_sort.transform.parent.gameObject, "_dytext_sort_type", text);

    _button_sort.gameObject.transform.parent.gameObject.SetActive(true);

    _list.SetPosY_fromRate(0.0f);
  }

  /// <summary>
  /// 更新
  /// </summary>
  public void Update()
  {
    //装備中のスキルを光らせたい
    if ( _skill_unit != null )
    {
      var csc = _skill_unit.GetComponent<ColorSetter>();
      if ( csc != null )
      {
        // PingPong(Time.time*6, 1) moves between 0 and 1 every 1/6 s, so one blink takes 1/3 s. At
        // a factor of 0.3, Lerp gives an RGB of 0.7 and an alpha of 1 - 0.75*0.3 = 0.775.
        csc.SetColor(Color.Lerp(Color.white, new Color(0.0f,0.0f,0.0f,0.25f), Mathf.PingPong(Time.time*6.0f,1.0f))
                    );
      }
    } 
  }

  //-----------------------------------------------------------------------------
  /// <summary>
  /// 入れ替えスキルIDの設定
  /// </summary>
  public void SetSkillManId( int a_skill_man_id )
  {
    _skill_man_id = a_skill_man_id;
  }

  //-----------------------------------------------------------------------------
  /// <summary>
  /// リストの中のモードを設定する
  /// </summary>
  /// <param name="a_mode">A mode.</param>
  public void SetMode(CharaSkill.MODE a_mode)
  {
    // Before GetDataCoroutine has run there are no units. Each unit sets itself to EQUIP mode when
    // it is created.
    if ( _list_data == null ) return;

    foreach ( int id in _list_data.Keys )
    {
      _list_data[id].SetMode(a_mode);
    }

    // リストに物がない場合のメッセージ変更
    if ( a_mode == CharaSkill.MODE.EQUIP )
    {
      // The empty-list message depends on the mode: equip mode gets one text and every other mode
      // gets the other.
      Common.SetFindTextVal2( gameObject, "List/List/IfEmptyList/text_noItem", "「沒有技能可以裝備！」" );
    }
    else
    {
      Common.SetFindTextVal2( gameObject, "List/List/IfEmptyList/text_noItem", "「目前沒有可出售的技能！」" );
    }
  }
  #endregion
}

}
