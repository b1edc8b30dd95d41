/*
 * Displays one skill item as a list row: its name with the owned count, its description, its cost
 * or passive stat bonuses, and an equip or buy button. Init wires the buttons with the callbacks
 * CharaSkillEquip supplies and fills the row through SetParam. SetParam chooses which of the
 * _button entries to show from the character's equip check. UpdateData later refreshes only the
 * header fields, and SetMode switches between the equip area and the buy area.
 */
using UnityEngine;
using static GameLib.StdChara;

namespace Chara {
/// <summary>
/// キャラスキル装備ユニット
/// </summary>
public class CharaSkillEquipUnit : MonoBehaviour 
{
  #region ビュー変数
  /// <summary>
  /// スキルレア度エンブレム
  /// </summary>
  [SerializeField]
  SkillRarityEmblem   _skill_rarity_emblem;

  /// <summary>
  /// スキル名テキスト
  /// </summary>
  [SerializeField]
  TextUnit            _text_skill_name;

  /// <summary>
  /// スキルテキスト
  /// </summary>
  [SerializeField]
  TextUnit            _text_skill_text;

  /// <summary>
  /// スキルピーステキスト
  /// </summary>
  [SerializeField]
  TextUnit            _text_skill_cost;

  /// <summary>
  /// スキル効果テキスト
  /// </summary>
  [SerializeField]
  TextUnit[]          _text_skill_param;

  /// <summary>
  /// ボタンアクション
  /// </summary>
  [SerializeField]
  ButtonAction[]      _button;

  /// <summary>
  /// 購入ボタンアクション
  /// </summary>
  [SerializeField]
  ButtonAction        _button_buy;

  /// <summary>
  /// 装備オブジェクト
  /// </summary>
  [SerializeField]
  GameObject          _obj_equip;

  /// <summary>
  /// 購入オブジェクト
  /// </summary>
  [SerializeField]
  GameObject          _obj_buy;
  #endregion


  #region メンバ変数
  /// <summary>
  /// キャラマン
  /// </summary>
  int           _man_id;

  /// <summary>
  /// アイテムデータ
  /// </summary>
  ItemManager.ItemData     _item_data;

  /// <summary>
  /// スキルデータ
  /// </summary>
  SkillData     _skill_data;

  GameObject    _obj_param_back;
  #endregion


  #region パブリックメソッド
  /// <summary>
  /// 初期化
  /// </summary>
  public void Init( int a_man_id, ItemManager.ItemData a_item_data, ButtonAction.DelegateFunc2 a_equip, ButtonAction.DelegateFunc2 a_buy )
  {
    _man_id      = a_man_id;
    _item_data   = a_item_data;

    // スキルデータ
    _skill_data  = GameLib.GameMgr.GetInstance().GetSkillData(a_item_data._effect);

    // 装備ボタン
    _button[0].SetDecisionState(ButtonAction.State.NONE);
    // The equip button carries the ItemData and the buy button carries the int skill id, which
    // matches the casts in CharaSkillEquip's callbacks.
    _button[0].SetUserParamObj(_item_data);
    _button[0].SetActionFunction2(a_equip);

    // 購入ボタン
    _button_buy.SetDecisionState(ButtonAction.State.NONE);
    _button_buy.SetUserParamObj(_skill_data._skill_id);
    _button_buy.SetActionFunction2(a_buy);

    // The buy button is marked invalid when _g_ball is zero or negative.
    _button_buy._invalid_flg = _item_data._g_ball <= 0;

    // Rows start in equip mode, and CharaSkillEquip.SetMode can change that later.
    SetMode(CharaSkill.MODE.EQUIP);

    SetParam();
  }

  /// <summary>
  /// パラメータの設定
  /// </summary>
  public void SetParam()
  {
    var char_data = GameLib.GameMgr.GetInstance().GetCharaData(_man_id);
    var item_num  = Singleton<UserItemHolder>.GetInstance().GetItemNum(_item_data._item_id.ToString());

    _skill_data.SetCharaData(char_data);

    _skill_rarity_emblem.SetType(_skill_data, true, SkillRarityEmblem.ICON_TYPE.SMALL);

    _text_skill_name.SetText(_skill_data._skill_name + " ×" + item_num);
    _text_skill_text.SetText(_skill_data._skill_text);

    if ( _obj_param_back == null )
    {
      // The "status_back" child is looked up once and then cached. If it is not found, the null
      // checks below skip it.
      _obj_param_back = Common.GetFindGameObj_formPath( gameObject, "status_back" );
    }

    // The cost text appears only for active skills, and the stat background only for passive ones.
    // A skill that is none of the three kinds leaves both in their previous state.
    if ( _skill_data.IsActive )
    {
      _text_skill_cost.gameObject.SetActive(true);
      _text_skill_cost.SetText(_skill_data.ActiveData.GetCostStr());

      if ( _obj_param_back != null ) _obj_param_back.SetActive(false);
    }
    else if ( _skill_data.IsPassive )
    {
      _text_skill_cost.gameObject.SetActive(false);

      if ( _obj_param_back != null ) _obj_param_back.SetActive(true);
    }
    else if ( _skill_data.IsSubPassive )
    {
      _text_skill_cost.gameObject.SetActive(false);

      if ( _obj_param_back != null ) _obj_param_back.SetActive(false);
    }

    // The four slots map to PassiveData._param[0..3], so _text_skill_param needs at least four
    // entries.
    int[] param_index = new int[]{0, 1, 2, 3};

    for ( int t = 0 ; t < param_index.Length ; t++ )
    {
      _text_skill_param[t].transform.parent.gameObject.SetActive(false);

      // A row is shown only for a passive skill with a positive value. For example, params {5, 0,
      // 3, 0} show "+5" in slot 0 and "+3" in slot 2.
      if ( _skill_data.IsPassive && _skill_data.PassiveData._param[param_index[t]] > 0 )
      {
        _text_skill_param[t].transform.parent.gameObject.SetActive(true);
        _text_skill_param[t].SetText("+" + _skill_data.PassiveData._param[param_index[t]]);
      }
    }


    // ボタン消しておく
    foreach( var button in _button ) button.gameObject.SetActive(false);

    // 基本ボタン有効化は条件が整っている場合
    var result = char_data.IsEquipSkill(_skill_data);

    // All buttons were hidden above, so at most one is shown here. A result other than the three
    // handled ones leaves the row with no button.
    if ( result == CharaDataEx.EQUIP.POSSIBLE )
    {
      _button[0].gameObject.SetActive(true);
    }
    else if ( result == CharaDataEx.EQUIP.IMPOSSIBLE_SAME )
    {
      _button[1].gameObject.SetActive(true);
    }
    else if ( result == CharaDataEx.EQUIP.IMPOSSIBLE_RARITY )
    {
      // Rarities 2 to 5 use buttons 2 to 5, rarity 7 uses button 6 and rarity 6 uses button 7. Any
      // other rarity shows nothing.
      if ( _skill_data._skill_rarity == 2)
      {
        _button[2].gameObject.SetActive(true);
      }
      else if ( _skill_data._skill_rarity == 3)
      {
        _button[3].gameObject.SetActive(true);
      }
      else if ( _skill_data._skill_rarity == 4)
      {
        _button[4].gameObject.SetActive(true);
      }
      else if ( _skill_data._skill_rarity == 5)
      {
        _button[5].gameObject.SetActive(true);
      }
      else if ( _skill_data._skill_rarity == 7)
      {
        _button[6].gameObject.SetActive(true);
      }
      else if ( _skill_data._skill_rarity == 6)
      {
        _button[7].gameObject.SetActive(true);
      }
    }
  }

  /// <summary>
  /// データの更新
  /// </summary>
  /// <param name="a_item_data">Item data.</param>
  public void UpdateData( ItemManager.ItemData a_item_data )
  {
    // Only the emblem, the name with its count, the description and the cost are refreshed. The
    // stat rows, the background and the equip buttons keep what SetParam set.
    _item_data   = a_item_data;
    _skill_data  = GameLib.GameMgr.GetInstance().GetSkillData(a_item_data._effect);

    var item_num   = Singleton<UserItemHolder>.GetInstance().GetItemNum(_item_data._item_id.ToString());

    _skill_rarity_emblem.SetType(_skill_data, true, SkillRarityEmblem.ICON_TYPE.SMALL);

    _text_skill_name.SetText(_skill_data._skill_name + " ×" + item_num);
    _text_skill_text.SetText(_skill_data._skill_text);

    if ( _skill_data.IsActive )
    {
      _text_skill_cost.gameObject.SetActive(true);
      _text_skill_cost.SetText(_skill_data.ActiveData.GetCostStr());
    }
    else
    {
      _text_skill_cost.gameObject.SetActive(false);
    }
  }

  //-----------------------------------------------------------------------------
  public void SetMode( CharaSkill.MODE a_mode )
  {
    // EQUIP shows the equip area, and any other mode shows the buy area.
    if ( a_mode == CharaSkill.MODE.EQUIP )
    {
      _obj_equip.SetActive(true);
      _obj_buy.SetActive(false);
    }
    else
    {
      _obj_equip.SetActive(false);
      _obj_buy.SetActive(true);
    }
  }
  #endregion
}

}
