/*
 * Shows one skill slot in one of three states (locked, empty or equipped) by switching child
 * panels from the SkillData given to SetParam. Each call rewires the buttons and stores the skill
 * on each one as its user parameter, so click handlers can cast ButtonAction._user_param_obj back
 * to SkillData. In the equipped state it also fills the rarity emblem and the name, and shows the
 * SP cost for active skills only.
 */
using UnityEngine;
using GameLib;

namespace Chara
{
    // スキルUnit(テキトウ)
    public class CharaSkillFrameUnit : MonoBehaviour
    {
        // UI構成物
        [SerializeField]
        private GameObject _obj_equip = null;
        [SerializeField]
        private GameObject _obj_empty = null;
        [SerializeField]
        private GameObject _obj_lock = null;
        /// <summary>
        /// Optional. It is only switched in the equipped state and only when character data is
        /// passed; in every other case it keeps whatever visibility it already had.
        /// </summary>
        [SerializeField]
        private GameObject _obj_seal = null;
        [Header("■装備中")]
        [SerializeField]
        private SkillRarityEmblem _rarity_emblem = null;
        [SerializeField]
        private TextUnit _text_skill_name = null;
        [SerializeField]
        private TextUnit _text_skill_cost = null;
        [SerializeField]
        private ButtonAction _button_detail = null;
        [SerializeField]
        private ButtonAction _button_remove = null;
        [Header("空")]
        [SerializeField]
        private ButtonAction _button_equip = null;


        // パラメーターセット
        public void SetParam(SkillData a_skill_data, StdChara.CharaDataEx a_chara_data,
                             ButtonAction.DelegateFunc2 a_detail, ButtonAction.DelegateFunc2 a_remove,
                             ButtonAction.DelegateFunc2 a_equip)
        {
            // アクションボタンを便宜上着けているので
            _button_detail.gameObject.SetActive(false);

            // デリゲート初期化
            _button_detail.SetDecisionState(ButtonAction.State.NONE);
            // The skill, which may be null, is stored here even though the detail button is
            // hidden. Callers open the detail view by reading this value back, so it has to match
            // the slot.
            _button_detail.SetUserParamObj(a_skill_data);
            _button_detail.SetActionFunction2(a_detail);

            // 除外ボタン
            if (_button_remove != null)
            {
                _button_remove.SetDecisionState(ButtonAction.State.NONE);
                _button_remove.SetUserParamObj(a_skill_data);
                // Both optional buttons are reset and given the same skill, so each call replaces
                // any handler left from an earlier SetParam on a reused unit.
                _button_remove.SetActionFunction2(a_equip);
            }

            // 装備ボタン
            if (_button_equip != null)
            {
                _button_equip.SetDecisionState(ButtonAction.State.NONE);
                _button_equip.SetUserParamObj(a_skill_data);
                _button_equip.SetActionFunction2(a_equip);
            }

            // States are checked in this order: null means locked, a _skill_id of -1 means
            // unlocked but empty, and anything else is equipped. For example, a SkillData with
            // _skill_id -1 shows only _obj_empty.
            if (a_skill_data == null)
            {
                // スキル未開放時
                _obj_equip.SetActive(false);
                _obj_empty.SetActive(false);
                _obj_lock.SetActive(true);
            }
            else if (a_skill_data._skill_id == -1)
            {
                // スキル未装備時
                _obj_equip.SetActive(false);
                _obj_empty.SetActive(true);
                _obj_lock.SetActive(false);
            }
            else
            {
                // スキル装備時
                _obj_equip.SetActive(true);
                _obj_empty.SetActive(false);
                _obj_lock.SetActive(false);

                _rarity_emblem.SetType(a_skill_data, true, SkillRarityEmblem.ICON_TYPE.SMALL);

                _text_skill_name.SetText(a_skill_data._skill_name, 0, false);

                // アクティブなら消費SP表示、パッシブなら非表示
                if (a_skill_data.IsActive == true)
                {
                    // This is switched back on here because an earlier call with a passive skill
                    // may have hidden it on this same unit.
                    _text_skill_cost.gameObject.SetActive(true);
                    _text_skill_cost.SetText(a_skill_data.ActiveData.GetCostStr(), 0, false);
                }
                else
                {
                    _text_skill_cost.gameObject.SetActive(false);
                }

                if (a_chara_data != null && _obj_seal != null)
                {
                    // The seal shows when IsUse is false and hides when it is true.
                    _obj_seal.SetActive(!a_skill_data.IsUse);
                }
            }

        }
    }
}
