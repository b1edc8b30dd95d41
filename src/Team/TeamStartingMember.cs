/*
 * Manages the on-pitch starting eleven for two screens. The team-select editor reaches
 * TeamSelectManager through CommonManager.Instance, while the half-time editor passes in a
 * HarfTimeEditManager. The Set methods instantiate one unit prefab per member and append it to
 * _starting_member, so list index i stands for deck slot i. Every later method looks units up by
 * that index and expects the matching unit component, TeamCharaUnit or HarfTimeCharaUnit.
 * ChangeFormation, SetParamStatus and both cursor methods touch the first eleven entries, so one
 * of the Set methods must have filled them first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using GameLib;
using static GameLib.StdChara;
using static ObjectIcon;
using Deck2;

namespace Team
{
    public class TeamStartingMember : MonoBehaviour
    {
        //キャラのIcon
        [SerializeField]
        private List<GameObject> _starting_member;

        /// <summary>
        /// Assigned only by SetStartingMemberHarfTime. The half-time methods that need it therefore
        /// depend on that call.
        /// </summary>
        private HarfTimeEditManager _root;

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }

        //メンバーのセット
        public void SetStartingMember(DeckData deck_data)
        {
            //デッキデータよりメンバーのセット
            //11人分
            int deck_num = 11;
            // The member list must hold at least 11 ids, one per deck slot, or the loop indexes
            // past the array.
            int[] deck_chara_id_array = deck_data._member_list.ToArray();

            CharaDataEx c_data;

            //選択中のフォーメーション
            int formation_id = ((TeamSelectManager)CommonManager.Instance).GetFormationId();
            FormationMasterData.NODE formation = ((TeamSelectManager)CommonManager.Instance).GetFormationDataAll()[formation_id];

            for (int i = 0; i < deck_num; i++)
            {
                //フォーメーションの位置データ取得
                float pos_x = formation._pos_ary[i].x;
                float pos_y = formation._pos_ary[i].y;

                GameObject obj = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Team/TeamCharaUnit")) as GameObject;

                TeamCharaUnit chara_unit = obj.GetComponent<TeamCharaUnit>();

                int chara_id = deck_chara_id_array[i];

                c_data = GameMgr.GetInstance().GetCharaData(chara_id);
                // Ids with no character data become icon id -1. Empty slots still get a unit,
                // which keeps list indices aligned with deck slots.
                int icon_chara_id = (c_data != null) ? c_data._chara_id : -1;

                //キャラの初期化
                chara_unit.Init(icon_chara_id, "Default", "front", 10, i);

                // Units are appended, so index i addresses slot i only when the list started
                // empty.
                _starting_member.Add(chara_unit.gameObject);
            }
        }
        public void SetStartingMemberHarfTime(HarfTimeEditManager root, List<CharaDataEx> deck_data)
        {
            _root = root;

            int counter = 0;

            CommonManager common_mgr = GameMgr.GetInstance().GetActiveCommonMgr();
            int formation_id = -1;
            FormationMasterData.NODE formation = null;
            GameObject root_obj = null;

            //選択中のフォーメーション
            formation_id = _root.GetFormationId();
            formation = _root.GetFormationDataAll()[formation_id];
            root_obj = _root.GetFormationPosRootData();

            // counter indexes the formation arrays and _starting_member alike. The deck list must
            // not be longer than the formation's position arrays.
            foreach (CharaDataEx chara_data in deck_data)
            {
                //フォーメーションの位置データ取得
                float pos_x = formation._pos_ary[counter].x;
                float pos_y = formation._pos_ary[counter].y;

                GameObject obj = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Team/HarfTimeCharaUnit")) as GameObject;

                // Each unit is placed at the formation root plus this member's offset. For
                // example, a root at (0,2) with offset (1.5,-3) gives (1.5,-1).
                obj.transform.position = root_obj.transform.position + new Vector3(pos_x, pos_y, 0);

                string pos_name = formation._postion_id_ary[counter];
                // Position ids carry an 8-character prefix before a 1-based number, and
                // Substring(8) keeps only the number, so a tail of "3" gives index 2. A shorter id
                // throws ArgumentOutOfRangeException and a non-numeric tail throws
                // FormatException.
                pos_name = pos_name.Substring(8);

                int pos_num = int.Parse(pos_name);

                int index = pos_num - 1;

                // Records the zero-based formation position this character now occupies, keyed by
                // its global id.
                _root.SetAffiliationPositionIndex(chara_data.GetGlobalManId(), index);



                HarfTimeCharaUnit chara_unit = obj.GetComponent<HarfTimeCharaUnit>();


                //キャラの初期化
                chara_unit.Init(_root, chara_data, "Default", "front", 10, counter, false);

                _starting_member.Add(chara_unit.gameObject);

                counter++;
            }
        }

        public void ChangeFormation(DeckData deck_data)
        {
            //デッキデータよりメンバーのセット
            //11人分
            int deck_num = 11;
            int[] deck_chara_id_array = deck_data._member_list.ToArray();

            CharaDataEx c_data;

            //選択中のフォーメーション
            int formation_id = ((TeamSelectManager)CommonManager.Instance).GetFormationId();
            FormationMasterData.NODE formation = ((TeamSelectManager)CommonManager.Instance).GetFormationDataAll()[formation_id];

            for (int i = 0; i < deck_num; i++)
            {
                //フォーメーションの位置データ取得
                float pos_x = formation._pos_ary[i].x;
                float pos_y = formation._pos_ary[i].y;

                // Reuses the units built by SetStartingMember instead of creating new ones, so
                // that method must have run with an empty list.
                TeamCharaUnit chara_unit = _starting_member[i].GetComponent<TeamCharaUnit>();

                int chara_id = deck_chara_id_array[i];

                c_data = GameMgr.GetInstance().GetCharaData(chara_id);
                int select_num = ((TeamSelectManager)CommonManager.Instance).GetSelectMemberNum();


                // Empty slots skip the position-index update and icon refresh, but they are still
                // re-seated below like every other slot.
                if (c_data != null)
                {
                    string pos_name = formation._postion_id_ary[i];
                    pos_name = pos_name.Substring(8);
                    int pos_num = int.Parse(pos_name);

                    // Uses the same prefix-stripping, 1-based to 0-based conversion as the
                    // half-time path.
                    c_data._affiliation_position_index = pos_num - 1;

                    // Only the currently selected slot asks for its detail view. SetMemberDetail
                    // enforces the same rule on its own.
                    if (select_num == i)
                    {
                        SetMemberDetail(c_data, i);
                    }
                    else
                    {
                        SetMemberDetail(c_data, i, false);
                    }
                }

                chara_unit.SetPosition(-1, -1);

                chara_unit.SetBasePosition();
            }
        }

        public void SetMemberDetail(CharaDataEx chara_data, int deck_num, bool detail_flg = true)
        {
            GameObject obj = _starting_member[deck_num];

            TeamCharaUnit chara = obj.GetComponent<TeamCharaUnit>();

            int select_num = ((TeamSelectManager)CommonManager.Instance).GetSelectMemberNum();
            // Detail is forced off for every slot except the selected one, so detail_flg = true
            // only takes effect on the selected member.
            if (deck_num != select_num)
            {
                detail_flg = false;
            }

            chara.UpdateIcon(chara_data, detail_flg);        }
        public void SetMemberDetailHarfTime(CharaDataEx chara_data, int deck_num)
        {
            GameObject obj = _starting_member[deck_num];

            HarfTimeCharaUnit chara = obj.GetComponent<HarfTimeCharaUnit>();
            chara.UpdateIcon(chara_data);
        }

        public void SetSelectCircleHarfTime(int deck_num, bool flg)
        {
            GameObject obj = _starting_member[deck_num];

            HarfTimeCharaUnit chara = obj.GetComponent<HarfTimeCharaUnit>();
            chara.SetCircle(flg);
        }

        /// <summary>
        /// Maps type 0 to 4 onto rarity, shoot, dribble, pass and technic. Any other value leaves
        /// DECK_PARAM.NONE, which is still applied to all eleven units.
        /// </summary>
        public void SetParamStatus(int type, DeckData deck_data)
        {
            int deck_num = 11;

            DECK_PARAM status = DECK_PARAM.NONE;

            switch (type)
            {
                case 0:
                    {
                        status = DECK_PARAM.RARITY;

                    }
                    break;
                case 1:
                    {
                        status = DECK_PARAM.SHOOT;

                    }
                    break;
                case 2:
                    {
                        status = DECK_PARAM.DRIBBLE;

                    }
                    break;
                case 3:
                    {
                        status = DECK_PARAM.PASS;

                    }
                    break;
                case 4:
                    {
                        status = DECK_PARAM.TECHNIC;

                    }
                    break;
                default:
                    break;
            }

            for (int i = 0; i < deck_num; i++)
            {
                TeamCharaUnit chara_unit = _starting_member[i].GetComponent<TeamCharaUnit>();

                chara_unit.SetParam(status);

            }
        }

        /// <summary>
        /// When num is -1 there is no current pick. In SETPOSITION mode with a deck-side selection,
        /// only the unit at select_deck_num keeps a cursor; otherwise every cursor clears. For a
        /// real num, that unit gets the cursor only if its bench flag equals is_bench, and the
        /// arrow shows only when select_deck_num was given. Example: num 3, is_bench false,
        /// select_deck_num 5, SETPOSITION with DECK type. Unit 3 gets cursor and arrow, unit 5 is
        /// left untouched, and the rest clear.
        /// </summary>
        public void SetSelectCursor(int num, bool is_bench, int select_deck_num = -1)
        {
            int deck_num = 11;

            TeamSelectManager.Mode mode = ((TeamSelectManager)CommonManager.Instance).GetEditMode();
            TeamSelectManager.SELECT_DECK_TYPE type = ((TeamSelectManager)CommonManager.Instance).GetSelectDeckType();
            bool arrow_flg = false;

            for (int i = 0; i < deck_num; i++)
            {
                TeamCharaUnit chara_unit = _starting_member[i].GetComponent<TeamCharaUnit>();

                if (num == -1)
                {
                    if (mode == TeamSelectManager.Mode.SETPOSITION)
                    {
                        if(i == select_deck_num && type == TeamSelectManager.SELECT_DECK_TYPE.DECK)
                        { 
                            chara_unit.SetCursor(true);
                        }
                        else
                        {
                            chara_unit.SetCursor(false);
                        }
                    }
                    else
                    { 
                        chara_unit.SetCursor(false);
                    }
                    continue;
                }

                bool bench_flg = chara_unit.GetBenchFlg();


                if (num == i && is_bench == bench_flg)
                {
                    if(select_deck_num != -1)
                    {
                        arrow_flg = true;
                    }

                    chara_unit.SetCursor(true, arrow_flg);
                }
                else
                {
                  // In SETPOSITION with a deck-side selection, the unit at select_deck_num is
                  // skipped, so the cursor marking the pending swap source stays visible.
                  if(mode ==  TeamSelectManager.Mode.SETPOSITION)
                  {
                        if(type == TeamSelectManager.SELECT_DECK_TYPE.BENCH)
                        {
                            chara_unit.SetCursor(false);
                        }
                        else if(i != select_deck_num)
                        { 
                            chara_unit.SetCursor(false);
                        }
                    }
                    else
                    { 
                        chara_unit.SetCursor(false);
                    }
                }
            }
        }
        /// <summary>
        /// Half-time version with no mode or arrow handling. Exactly the unit at num with a
        /// matching bench flag gets the cursor.
        /// </summary>
        public void SetSelectCursorHarfTime(int num, bool is_bench)
        {
            int deck_num = 11;
            for (int i = 0; i < deck_num; i++)
            {
                HarfTimeCharaUnit chara_unit = _starting_member[i].GetComponent<HarfTimeCharaUnit>();

                bool bench_flg = chara_unit.GetBenchFlg();

                if (num == i && is_bench == bench_flg)
                {
                    chara_unit.SetCursor(true);
                }
                else
                {
                    chara_unit.SetCursor(false);
                }
            }
        }

        /// <summary>
        /// Forwards to the half-time unit at this slot, so it needs the list built by
        /// SetStartingMemberHarfTime.
        /// </summary>
        public void SetAffiliationPosition(int deck_num, int affiliation_pos, int affiliation_pos_index)
        {
            GameObject obj = _starting_member[deck_num];
                 
            HarfTimeCharaUnit chara = obj.GetComponent<HarfTimeCharaUnit>();
            chara.SetAffiliationPosition(affiliation_pos, affiliation_pos_index);
        }
    }
}
