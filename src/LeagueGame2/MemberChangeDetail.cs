/*
 * Shows the substitution comparison: one panel for the character going to the field and one for
 * the character going to the bench. Open turns the dialog on and fills each panel with a cut-in
 * sprite, name, parameters, stamina, position and a centred row of active-skill emblems. Both
 * panels take their position index and standard position from a_to_bench_chara's formation data,
 * so the two are judged against the same slot. Emblems are pooled per panel and reused across
 * calls, so an Open creates icons only when a character has more skills than any shown before in
 * that panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameLib;
using Chara;

namespace LeagueGame2
{
    // ベンチから交代したキャラ情報
    public class MemberChangeDetail : ConfirmBase
    {
        /// <summary>
        /// Horizontal gap between emblems in local units. The same value centres the row.
        /// </summary>
        private static readonly float UNIT_SIZE = 0.6f;         // 比較時のスキルの大きさ

        [Header("⇒フィールド")] [SerializeField] SpriteRenderer  _to_field_chara;              // 置き換え対象のキャラのUI
        [SerializeField] CharaNameDisp _to_field_name;          // 置き換え対象のキャラの名前
        [SerializeField] PresetParam _to_field_param;           // 置き換え対象のキャラのパラメータ
        [SerializeField] PresetAffiliation _to_field_position;  // 置き換え対象のキャラのポジション
        [SerializeField] GameObject _to_field_skill_parent;     // 置き換え対象のキャラのスキル親オブジェクト
        [Header("⇒ベンチ")] [SerializeField] SpriteRenderer _to_bench_chara;                 // 置き換えキャラのUI
        [SerializeField] CharaNameDisp _to_bench_name;          // 置き換えキャラの名前
        [SerializeField] PresetParam _to_bench_param;           // 置き換えキャラのパラメータ
        [SerializeField] PresetAffiliation _to_bench_position;  // 置き換えキャラのポジション
        [SerializeField] GameObject _to_bench_skill_parent;     // 置き換えキャラのスキル親オブジェクト
        /// <summary>
        /// Emblem pools, one per panel. They grow on demand and are never shrunk; surplus entries
        /// are only deactivated.
        /// </summary>
        private List<SkillRarityEmblem> _to_field_skill = new List<SkillRarityEmblem>();
        private List<SkillRarityEmblem> _to_bench_skill = new List<SkillRarityEmblem>();

        //---------------------------------------------------
        // Name        : Open
        // Desctipiton : Open時の処理
        //---------------------------------------------------
        public void Open(Chara a_to_field_chara, Chara a_to_bench_chara)
        {
            this.On();

            // フィールドからの切り替え元
            int position_index = a_to_bench_chara._formation_data.GetPositionIndex();
            int std_position = (int)a_to_bench_chara._formation_data.ToStdCharaPosition();

            // ⇒フィールド
            {
                // キャラ
                _to_field_chara.sprite = Sprite.Create(a_to_field_chara.GetCutInTex(), new Rect(0, 0, a_to_field_chara.GetCutInTex().width, a_to_field_chara.GetCutInTex().height), new Vector2(0.5f, 0.5f));

                // キャラ名
                _to_field_name.SetData(a_to_field_chara.GetCharaData());
                // パラメータ
                _to_field_param.SetParam(a_to_field_chara.GetCharaData());
                // Uses the bench character's position index, so this aptitude is read for that
                // slot as well.
                _to_field_param.SetProper(a_to_field_chara.GetCharaData(), position_index);
                _to_field_param.SetStaminaGauge(a_to_field_chara.GetStamina(), a_to_field_chara.GetStaminaMax());
                // ポジション
                _to_field_position.SetPosition(std_position);
                // スキル
                {
                    // Emblem i is instantiated only when the pool holds fewer than i + 1 entries.
                    // It is placed at x = i * 0.6 under the skill parent and set up as a small
                    // icon. Existing emblems are reactivated and rebound to the new skill.
                    List<SkillDataActive> active_skill_aray = a_to_field_chara.GetActiveTypeSkillList();
                    for (int index = 0; index < active_skill_aray.Count; ++index)
                    {
                        if (index >= _to_field_skill.Count)
                        {
                            GameObject skill_emblem = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Common/skill_rarity_emblem"));
                            Common.SetLayer(skill_emblem, this._to_field_skill_parent, null);
                            skill_emblem.transform.parent = this._to_field_skill_parent.transform;
                            skill_emblem.transform.localPosition = new Vector3(index * MemberChangeDetail.UNIT_SIZE, 0.0f, 0.0f);
                            SkillRarityEmblem emblem = skill_emblem.GetComponent<SkillRarityEmblem>();
                            emblem.InitRarity();
                            emblem.InitType(SkillRarityEmblem.ICON_TYPE.SMALL);
                            emblem.SetLayer("ConfirmList", "middle", 200);
                            this._to_field_skill.Add(emblem);
                        }
                        this._to_field_skill[index].gameObject.SetActive(true);
                        this._to_field_skill[index].SetType(active_skill_aray[index], true, SkillRarityEmblem.ICON_TYPE.SMALL);
                    }
                    // Emblems beyond the current skill count are hidden rather than destroyed, so
                    // a later character with more skills reuses them.
                    for (int index = active_skill_aray.Count; index < _to_field_skill.Count; ++index)
                    {
                        if (index < _to_field_skill.Count)
                        {
                            this._to_field_skill[index].gameObject.SetActive(false);
                        }
                    }
                    // With n skills the parent moves to x = -0.6 * (n - 1) / 2 to centre the row.
                    // For example, three emblems at 0, 0.6 and 1.2 with the parent at -0.6 sit at
                    // -0.6, 0 and 0.6. With no skills the whole parent is hidden, and "Back" is
                    // hidden in both cases.
                    if (active_skill_aray.Count > 0)
                    {
                        this._to_field_skill_parent.SetActive(true);
                        this._to_field_skill_parent.transform.localPosition = new Vector3(MemberChangeDetail.UNIT_SIZE / -2.0f * (active_skill_aray.Count - 1), this._to_field_skill_parent.transform.localPosition.y, this._to_field_skill_parent.transform.localPosition.z);
                        GameObject back = Common.GetFindGameObj(this._to_field_skill_parent, "Back");
                        if (back != null)
                        {
                            back.SetActive(false);
                        }
                    }
                    else
                    {
                        this._to_field_skill_parent.SetActive(false);
                        GameObject back = Common.GetFindGameObj(this._to_field_skill_parent, "Back");
                        if (back != null)
                        {
                            back.SetActive(false);
                        }
                    }
                }
            }

            // ⇒ベンチ
            {
                // キャラ
                _to_bench_chara.sprite = Sprite.Create(a_to_bench_chara.GetCutInTex(), new Rect(0, 0, a_to_bench_chara.GetCutInTex().width, a_to_bench_chara.GetCutInTex().height), new Vector2(0.5f, 0.5f));
                // キャラ名
                _to_bench_name.SetData(a_to_bench_chara.GetCharaData());
                // パラメータ
                _to_bench_param.SetParam(a_to_bench_chara.GetCharaData());
                // Aptitude again uses the bench character's position index, matching the field
                // panel.
                _to_bench_param.SetProper(a_to_bench_chara.GetCharaData(), position_index);
                _to_bench_param.SetStaminaGauge(a_to_bench_chara.GetStamina(), a_to_bench_chara.GetStaminaMax());
                // ポジション
                _to_bench_position.SetPosition(std_position);
                // スキル
                {
                    // Same pooling and placement as the field panel, applied to the bench pool and
                    // its parent.
                    List<SkillDataActive> active_skill_aray = a_to_bench_chara.GetActiveTypeSkillList();
                    for (int index = 0; index < active_skill_aray.Count; ++index)
                    {
                        if (index >= _to_bench_skill.Count)
                        {
                            GameObject skill_emblem = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Common/skill_rarity_emblem"));
                            Common.SetLayer(skill_emblem, this._to_bench_skill_parent, null);
                            skill_emblem.transform.parent = this._to_bench_skill_parent.transform;
                            skill_emblem.transform.localPosition = new Vector3(index * MemberChangeDetail.UNIT_SIZE, 0.0f, 0.0f);
                            SkillRarityEmblem emblem = skill_emblem.GetComponent<SkillRarityEmblem>();
                            emblem.InitRarity();
                            emblem.InitType(SkillRarityEmblem.ICON_TYPE.SMALL);
                            emblem.SetLayer("ConfirmList", "middle", 200);
                            this._to_bench_skill.Add(emblem);
                        }
                        this._to_bench_skill[index].gameObject.SetActive(true);
                        this._to_bench_skill[index].SetType(active_skill_aray[index], true, SkillRarityEmblem.ICON_TYPE.SMALL);
                    }
                    // Spare bench emblems are hidden just as in the field panel.
                    for (int index = active_skill_aray.Count; index < _to_bench_skill.Count; ++index)
                    {
                        if (index < _to_bench_skill.Count)
                        {
                            this._to_bench_skill[index].gameObject.SetActive(false);
                        }
                    }
                    // Same centring as the field panel: one skill leaves the parent at x 0, and
                    // two put it at -0.3.
                    if (active_skill_aray.Count > 0)
                    {
                        this._to_bench_skill_parent.SetActive(true);
                        this._to_bench_skill_parent.transform.localPosition = new Vector3(MemberChangeDetail.UNIT_SIZE / -2.0f * (active_skill_aray.Count - 1), this._to_bench_skill_parent.transform.localPosition.y, this._to_bench_skill_parent.transform.localPosition.z);
                        GameObject back = Common.GetFindGameObj(this._to_bench_skill_parent, "Back");
                        if (back != null)
                        {
                            back.SetActive(false);
                        }
                    }
                    else
                    {
                        this._to_bench_skill_parent.SetActive(false);
                        GameObject back = Common.GetFindGameObj(this._to_bench_skill_parent, "Back");
                        if (back != null)
                        {
                            back.SetActive(false);
                        }
                    }
                }
            }
        }

        //---------------------------------------------------
        // Name        : Awake
        // Desctipiton : UnityEngineのAwake関数
        //---------------------------------------------------
        private void Awake()
        {
            base.Awake();
        }

        //---------------------------------------------------
        // Name        : Start
        // Desctipiton : UnityEngineのStart関数
        //---------------------------------------------------
        private void Start()
        {
            base.Start();
        }

        //---------------------------------------------------
        // Name        : Update
        // Desctipiton : UnityEngineのUpdate関数
        //---------------------------------------------------
        private void  Update()
        {
            base.Update();
        }
    }
}
