/*
 * Fills the skill frames for one character. Frame 0 gets the skill of the current appearance, and
 * each later frame gets the first learned skill whose _lern_rarity is 3, 4, 5, 6 or 7, or null
 * (shown locked) if there is none. The detail callback opens the shared CharaSkillDetail for the
 * skill stored on the button, and the equip callback asks the parent CharaSkill to equip by that
 * skill's _man_id. Init stores the parent and character id, and UpdateData reads fresh data from
 * GameMgr on every call.
 */
using UnityEngine;
using GameLib;

namespace Chara
{
    // キャラステータス
    public class CharaSkillStatus : MonoBehaviour
    {

        // UI TOP
        [SerializeField]
        private CharaSkillDetail _skill_detail = null;

        // UI 3段
        [SerializeField]
        private CharaSkillFrameUnit[] _skill_frame = null;

        /// <summary>
        /// Optional frame for the character's _venus_skill; its equip callback has an empty body.
        /// </summary>
        [SerializeField]
        private CharaSkillFrameUnit _venus_skill_frame = null;

        // パラメーター
        [SerializeField]
        private NumberDisp _token = null;

        /// <summary>
        /// Stays -1 until Init runs. Both UpdateData and OpenSkillDetail look up the character by
        /// this id on each call.
        /// </summary>
        int _man_id = -1;
        CharaSkill _parent = null;

        // 初期化
        public void Init(CharaSkill a_parent, int a_man_id)
        {
            _parent = a_parent;
            _man_id = a_man_id;
            UpdateData();
        }

        public void UpdateData()
        {
            StdChara.CharaDataEx user_chara_data = GameMgr.GetInstance().GetCharaData(_man_id);

         

            _token.updateDisp();

            // スキルのセット
            int[] lern_list = new int[]{ -1, 3, 4, 5, 6, 7 };
            // _skill_frame needs at least six entries, one per lern_list value; indexing past its
            // end throws.
            for (int i = 0; i < lern_list.Length; ++i)
            {
                SkillData skill_data = null;

                // 開放されてるスキル
                if (lern_list[i] == -1)
                {
                    // 今装備してるやつ
                    skill_data = user_chara_data._now_appearance_data._skill_data;
                }
                else
                {
                    // If two learned skills share a rarity, only the first in list order is shown.
                    // For example, if no learned skill has rarity 5, skill_data stays null and
                    // frame 3 shows as locked.
                    foreach (var lern in user_chara_data._lern_skill)
                    {
                        if (lern._lern_rarity == lern_list[i])
                        {
                            skill_data = lern;
                            break;
                        }
                    }
                }

                // 心猫専用スキル
                _skill_frame[i].SetParam(skill_data, user_chara_data,
                    (ButtonAction a_self) =>
                    {
                        // スキル解説画面を開く(SkillDataが取得できていないといけない)
                        OpenSkillDetail((SkillData)a_self._user_param_obj);
                    },
                    (ButtonAction a_self) =>
                    {
                        // スキル外すボタン
                    },
                    (ButtonAction a_self) => 
                    {
                        // スキル 付け替え
                        _parent.SetEquip(((SkillData)a_self._user_param_obj)._man_id);
                    } );
            }

            // 神器スキル
            if (_venus_skill_frame != null)
            {
                _venus_skill_frame.SetParam(user_chara_data._venus_skill, user_chara_data,
                    (ButtonAction a_self) =>
                    {
                        // スキル解説画面を開く(SkillDataが取得できていないといけない)
                        OpenSkillDetail((SkillData)a_self._user_param_obj);
                    },
                    (ButtonAction a_self) =>
                    {
                        // スキル外すボタン
                    },
                    (ButtonAction a_self) =>
                    {
                        // スキル 付け替え
                    });
            }

            // Every refresh closes the detail panel, so it is only open again after a new
            // OpenSkillDetail call.
            _skill_detail.Off();
        }

        public void OpenSkillDetail(SkillData a_skill_data)
        {
            // Character data is read again here instead of being cached, so the detail view
            // matches the latest GameMgr state.
            StdChara.CharaDataEx user_chara_data = GameMgr.GetInstance().GetCharaData(_man_id);
            _skill_detail.SetParam(a_skill_data, user_chara_data);
            _skill_detail.On();
        }
    }
}
