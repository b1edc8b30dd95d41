/*
 * Runs the league substitution dialog. It creates one MemberChangeUnit per formation slot, binds
 * bench slots to characters from member index 11 upward, and lets the player reserve up to three
 * swaps, each pairing one bench slot with one field member. The owning LeagueGame2 calls Init
 * once, then Open before each showing. Open refreshes data through UpdateData, recounts the
 * remaining swaps from the bench states and turns the dialog on. ExeReserve and ExeReset move
 * slots between NONE and RESERVE while keeping _change_num and its label in step. SetSpecialParam
 * recomputes event-point totals during events, and GetChangeLog rebuilds recorded swaps from saved
 * logs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameLib;
using static GameLib.StdChara;
using LitJson;

namespace LeagueGame2
{
    /// <summary>
    /// Relies on ConfirmBase for On, Off, IsActive and the Awake, Start and Update calls it
    /// forwards to.
    /// </summary>
    public class MemberChange : ConfirmBase
    {
        /// <summary>
        /// In the dialog, slots move only between NONE and RESERVE. Open locks the icons of
        /// EXCHANGE slots and counts both RESERVE and EXCHANGE slots against the swap limit.
        /// </summary>
        public enum STATE
        {
            NONE,       // 何もしてない
            RESERVE,    // 交代予約中
            LOCK,       // 変更不可能
            EXCHANGE,   // 交代済み
        };
        /// <summary>
        /// One bench slot's plan in saved form: its state, its bench slot index and the field
        /// member index it replaces, where -1 means none.
        /// </summary>
        public class ChangeData
        {
            public MemberChange.STATE _state = MemberChange.STATE.NONE;
            public int _index = -1;
            public int _field_index = -1;

            /// <summary>
            /// State is written as its integer value so SetData_fromMetaObj can cast it back. For
            /// example, slot 1 reserved against field member 4 gives state 1, index 1, field_index
            /// 4.
            /// </summary>
            public Dictionary<string, object> CreateMetaObj()
            {
                return new Dictionary<string, object>
                {
                    {"state",  (int)_state},
                    {"index", _index}, 
                    {"field_index", _field_index}  
                };
            }

            /// <summary>
            /// A missing key leaves that field unchanged, so a partial object overrides only what
            /// it carries. Values are parsed from their string form, so a non-numeric value makes
            /// int.Parse throw.
            /// </summary>
            public void SetData_fromMetaObj(Dictionary<string, object> meta_obj)
            {
                if (meta_obj.ContainsKey("state"))
                {
                    _state = (MemberChange.STATE)(int.Parse(meta_obj["state"].ToString()));
                }
                if (meta_obj.ContainsKey("index"))
                {
                    _index = int.Parse(meta_obj["index"].ToString());
                }
                if (meta_obj.ContainsKey("field_index"))
                {
                    _field_index = int.Parse(meta_obj["field_index"].ToString());
                }
            }
        }

        [SerializeField] ButtonAction _button_ok;                   // OKボタン
        [SerializeField] ButtonAction _button_reset;                // リセットボタン
        [SerializeField] TextUnit _text_left;                       // のこり
        [SerializeField] MemberChangeBenchUnit [] _bench;           // ベンチ
        [SerializeField] GameObject _obj_list_parent;               // リストの親オブジェクト
        /// <summary>
        /// Snapshot of the bench plan (NONE and RESERVE slots) taken by Open when the dialog is
        /// shown.
        /// </summary>
        private List<ChangeData> _init_reserve_data = new List<ChangeData>();
        private bool _decision;                                     // 決定したか
        private bool _bench_init;                                   // ベンチステータスの初期化を行ったかどうか
        /// <summary>
        /// Open resets this to 3 and then subtracts one per RESERVE or EXCHANGE slot. ExeReserve
        /// spends from it and ExeReset refunds it.
        /// </summary>
        private int _change_num = 3;                                // 交代ができる回数
        /// <summary>
        /// Keyed by formation slot index. Filled lazily by SetCharaIconList and read by ExeReserve
        /// and ExeReset.
        /// </summary>
        private Dictionary<int, MemberChangeUnit> _unit_list = new Dictionary<int, MemberChangeUnit>();    // キャラアイコンリスト
        private Dictionary<int, Chara> _member_chara_data;          // メンバーキャラデータ
        private List<FormationData> _position_data;                 // ポジションデータ
        private int _order;                                         // 何回目の交代か
        private MemberChangeUnit _select_field;                     // フィールド上で選択したユニット
        private MemberChangeUnit _select_field_target;              // フィールド上で選択したユニットのターゲット
        private MemberChangeBenchUnit _select_bench;                // ベンチから選択したユニット
        private LeagueGame2 _parent;                                // 親オブジェクト
        private Camera _camera;                                     // 摘出するカメラ
        private MemberChangeDetail _detail;                         // 詳細
        private int _event_id = -1;                                 // イベントＩＤ(-1だと通常どおり)
        private Dictionary<int, int> _special_param_data = new Dictionary<int, int>();              // 予備セーブしてるものを解除した時の装着指定特殊パラメータ
        private Dictionary<int, int> _special_param_reserve = new Dictionary<int, int>();           // 現在装着指定特殊パラメータ
        private Dictionary<int, TextUnit> _text_special_param;                                      // ※表示用テキスト(-1は総合、0〜3はポジションごと0がFW, 1がMF, 2がDF, 3がGK)

        public int change_num { get { return _change_num; } }
        public int order { get { return _order; } set { _order = value; } }
        /// <summary>
        /// This is the shared drag selection. MemberChangeBenchUnit reads select_field every frame
        /// and writes select_bench on hover.
        /// </summary>
        public MemberChangeUnit select_field { set { _select_field = value; } get { return _select_field; } }
        public MemberChangeUnit select_field_target { set { _select_field_target = value; } get { return _select_field_target; } }
        public MemberChangeBenchUnit select_bench { set { _select_bench = value; } get { return _select_bench; } }
        public LeagueGame2 GetLeagueGame() { return _parent; }
        public Camera GetCameara { get { return _camera; } }
        public MemberChangeDetail detail { get { return _detail; } }

        //---------------------------------------------------
        // Name        : GetEventId
        // Description : イベントＩＤを取得する
        //---------------------------------------------------
        public int GetEventId()
        {
            return _event_id;
        }

        //---------------------------------------------------
        // Name        : GetChangeLog
        // Description : 指定の変更履歴リストを取得する
        //---------------------------------------------------
        public static Dictionary<int, ChangeData> GetChangeLog(IDictionary<string, object> a_data)
        {
            Dictionary<int, ChangeData> o_data = new Dictionary<int, ChangeData>();

            foreach(KeyValuePair<string,object> pair in a_data)
            {
                IDictionary<string, object> log = pair.Value as IDictionary<string, object>;
                // Each value is expected to be a nested dictionary, and entries without
                // exchange_order are skipped.
                if (!log.ContainsKey("exchange_order"))
                {
                    continue;
                }

                int order = int.Parse(log["exchange_order"].ToString());
                // An order of -1 marks no swap. Any other order becomes an EXCHANGE entry keyed by
                // that order: a log with order 2, bench 0 and field 5 yields [2] = {EXCHANGE, 0,
                // 5}. A repeated order makes Add throw.
                if (order != -1)
                {
                    ChangeData data = new ChangeData();
                    data._state = MemberChange.STATE.EXCHANGE;
                    data._index = int.Parse(log["exchange_bench"].ToString());
                    data._field_index = int.Parse(log["exchange_field"].ToString());

                    o_data.Add(order, data);
                }

            }

            return o_data;
        }


        //---------------------------------------------------
        // Name        : Init
        // Desctipiton : 初期化
        //---------------------------------------------------
        public void Init(List<StdChara.CharaDataEx> a_deck_chara_list, FormationData[] a_position_data, LeagueGame2 a_parent, DelegateFunc a_function)
        {
            // The reset button is optional. When present it is wired to ExeReset.
            if (_button_reset != null)
            {
                _button_reset.SetDecisionState(ButtonAction.State.NONE);
                _button_reset.SetActionFunction(() =>
                {
                    ExeReset();
                });
            }
            this.SetFunctionCloseButton(a_function);

            _parent = a_parent;

            // カメラの摘出
            GameObject cameraObj = Common.GetFindGameObj(gameObject, "Dialog Camera");
            if (cameraObj != null)
            {
                _camera = cameraObj.GetComponent<Camera>();
            }

            // Needs _parent, which is set just above. An event id of -1 hides the event point
            // window, and it also makes SetSpecialParam return immediately.
            _event_id = _parent.GetLeagueEventId();

            GameObject eventHide = Common.GetFindGameObj_formPath(gameObject, "Dialog/event_point_window");
            if(eventHide != null)
            {
                eventHide.SetActive(_event_id != -1);
            }

            // Copied into a fresh list. Formation slot i here is the position used for field
            // member i in UpdateData, ExeReserve and SetCharaIconList.
            _position_data = new List<FormationData>();
            foreach (FormationData data in a_position_data)
            {
                _position_data.Add(data);
            }

            Off();
        }

        //---------------------------------------------------
        // Name        : UpdateData
        // Desctipiton : Updateデータ(チームのステが最新化されるので毎戦闘毎に更新が必要)
        //---------------------------------------------------
        public void UpdateData(Chara [] a_chara_list)
        {
            // Bench slots are bound only on the first call, because their Init forces the state
            // back to NONE and would wipe reservations. Slot i takes a_chara_list[11 + i], and
            // slots past the end of the list are deactivated. For example, a 14-entry list fills
            // slots 0 to 2 and hides the rest.
            if (!_bench_init)
            {
                for (int index = 0; index < _bench.Length; ++index)
                {
                    if (11 + index < a_chara_list.Length)
                    {
                        _bench[index].Init(index, a_chara_list[11 + index], this);
                    }
                    else
                    {
                        _bench[index].gameObject.SetActive(false);
                    }
                }
                _bench_init = true;
            }

            // キャラのステータスを代入
            _member_chara_data = new Dictionary<int, Chara>();
            for (int index = 0; index < a_chara_list.Length; ++index)
            {
                Chara chara = a_chara_list[index];
                _member_chara_data.Add(chara.member_index, chara);

                // 交代状態なら更新する
                if (chara.exchange_field != -1)
                {
                    Chara field_chara = chara;
                    Chara bench_chara = this.GetChara_fromGlobalManId(a_chara_list, chara.exchange_chara_man_id);
                    FormationData pos_data = this._position_data[chara.exchange_field];
                    this._bench[chara.exchange_bench].SetExchange(bench_chara, field_chara, pos_data, chara.exchange_field, chara.exchange_stamina, chara.exchange_time);
                }
            }

            // フィールド上のメンバーを設定(点滅してないと差し替え対象とわからない)
            this.SetCharaIconList();
        }

        //---------------------------------------------------
        // Name        : Open
        // Description : オープン
        //---------------------------------------------------
        public void Open(Chara[] a_chara_list, DelegateFunc a_func = null)
        {
            // UpdateData runs first so that SetSpecialParam and the reserve snapshot see the fresh
            // character data.
            this.UpdateData(a_chara_list);
            this.SetSpecialParam();
            this._decision = false;

            _init_reserve_data = this.GetReserveData();

            // リザーブ状態と交代状態と残りの交代回数のリセット
            _change_num = 3;
            // The remaining count is rebuilt from the slot states. Starting at 3, one exchanged
            // slot and one reserved slot leave 1. Reserved slots get their field icon refreshed
            // with current data, and exchanged slots have both icons locked.
            foreach (MemberChangeBenchUnit bench in this._bench)
            {
                if (bench.state == MemberChange.STATE.RESERVE)
                {
                    bench.UpdateData(this.GetChara_fromMemberId(a_chara_list, bench.GetFieldMemberIndex()));
                    _change_num--;
                }
                else if (bench.state == MemberChange.STATE.EXCHANGE)
                {
                    bench.unit_bench.SetLock(true);
                    bench.unit_field.SetLock(true);
                    _change_num--;
                }
            }

            SetTextLeft();

            SetFunctionDisable(a_func);
            On();
        }

        //---------------------------------------------------
        // Name        : IsOpen
        // Description : 開いてるかどうか
        //---------------------------------------------------
        public bool IsOpen()
        {
            return IsActive();
        }

        //---------------------------------------------------
        // Name        : IsDecision
        // Description : 決定ボタンを押したか？
        //---------------------------------------------------
        public bool IsDecision()
        {
            return this._decision;
        }
        
        //---------------------------------------------------
        // Name        : ExeReserve
        // Description : リザーブ実行
        //---------------------------------------------------
        public void ExeReserve(int a_bench_index, int a_field_index)
        {
            // フィールドだけ選べるように
            if (a_field_index >= 11)
            {
                return;
            }

            // ベンチの空きを這った後に、残りの交代できる回数が0が入ったらリターン
            if (_change_num <= 0)
            {
                return;
            }

            // a_field_index must exist in both _member_chara_data and _position_data, otherwise
            // the indexer throws. Only a NONE slot accepts the reservation; in any other state
            // nothing changes and no swap is spent.
            Chara field_chara = this._member_chara_data[a_field_index];
            FormationData pos_data = this._position_data[a_field_index];
             // NONEであれば予約可能
            if (this._bench[a_bench_index].state == MemberChange.STATE.NONE)
            {
                // On success the bench slot shows the field character as OUT, and that field icon
                // is set to OUT and locked along with the bench icon. One swap is spent, and the
                // label and event totals are refreshed.
                this._bench[a_bench_index].SetReserve(a_field_index, field_chara, pos_data);

                this._unit_list[a_field_index].SetState(MemberChangeUnit.STATE.OUT);
                this._unit_list[a_field_index].SetLock(true);
                this._bench[a_bench_index].unit_bench.SetLock(true);

                _change_num--;
                SetTextLeft();
                this.SetSpecialParam();
            }
        }

        //---------------------------------------------------
        // Name        : ExeReset
        // Description : リセットボタン処理
        //---------------------------------------------------
        public void ExeReset()
        {
            // Undoes only RESERVE slots. EXCHANGE and LOCK slots keep their state and refund
            // nothing, so two reservations with 1 swap left bring the count back to 3. The field
            // index is read before SetNone because SetNone hides the field icon, after which
            // GetFieldMemberIndex returns -1.
            foreach (MemberChangeBenchUnit bench in this._bench)
            {
                if (bench.state == MemberChange.STATE.RESERVE)
                {
                    this._unit_list[bench.GetFieldMemberIndex()].SetLock(false);
                    bench.unit_bench.SetLock(false);
                    this._unit_list[bench.GetFieldMemberIndex()].SetState(MemberChangeUnit.STATE.NONE);
                    bench.SetNone();
                    _change_num++;
                    SetTextLeft();
                }
            }
            this.SetSpecialParam();
        }

        //---------------------------------------------------
        // Name        : ExeChangePosition
        // Description : ポジション交換実行
        //---------------------------------------------------
        public void ExeChangePosition(int a_target_index, int a_field_index)
        {
            // The parent applies the position change. UpdateData then rereads every player so
            // icons and exchange states follow the new arrangement.
            this._parent.PositionChangeProc(false, a_target_index, a_field_index);
            this.UpdateData(this._parent.GetAllPlayerAry());
        }
        

        //---------------------------------------------------
        // Description : 予備リストを取得する
        //---------------------------------------------------
        public List<ChangeData> GetReserveData()
        {
            // Lists NONE and RESERVE slots in bench order and leaves out LOCK and EXCHANGE slots.
            // NONE entries keep field_index -1.
            List<ChangeData> o_result = new List<ChangeData>();
            foreach (MemberChangeBenchUnit bench in this._bench)
            {
                if (bench.state == MemberChange.STATE.NONE)
                {
                    ChangeData data = new ChangeData();
                    data._state = STATE.NONE;
                    data._index = bench.index;
                    o_result.Add(data);
                }
                else if (bench.state == MemberChange.STATE.RESERVE)
                {
                    ChangeData data = new ChangeData();
                    data._state = STATE.RESERVE;
                    data._index = bench.index;
                    data._field_index = bench.GetFieldMemberIndex();
                    o_result.Add(data);
                }
            }

            return o_result;
        }
        
        //---------------------------------------------------
        // Name        : GetChara_fromGlobalManId
        // Description : グローバルManIDからキャラクターを取得
        //---------------------------------------------------
        private Chara	GetChara_fromGlobalManId(Chara [] a_chara_list, string a_global_man_id)
        {
            // Linear search that returns the first character whose global man id string matches by
            // value, or null if none does.
            foreach (Chara chara in a_chara_list)
            {
                if (chara.GetCharaData().GetGlobalManId() == a_global_man_id)
                {
                    return chara;
                }
            }
            return null;
        }

        //---------------------------------------------------
        // Name        : GetChara_fromMemberId
        // Description : メンバーIDからキャラクターを取得
        //---------------------------------------------------
        private Chara	GetChara_fromMemberId(Chara [] a_chara_list, int a_member_index)
        {
            // Linear search that returns the first character with this member_index, or null if
            // none matches.
            foreach (Chara chara in a_chara_list)
            {
                if (chara.member_index == a_member_index)
                {
                    return chara;
                }
            }
            return null;
        }

        //---------------------------------------------------
        // Name        : SetTextLeft
        // Description : 残り帽の設定
        //---------------------------------------------------
        private void SetTextLeft()
        {
            // Called after every change to _change_num so the label always shows the current
            // count.
            _text_left.SetText("剩下 " + _change_num + "回");
        }

        //---------------------------------------------------
        // Name        : SetCharaIconList
        // Description : キャラアイコンのリストを作る
        //---------------------------------------------------
        private void SetCharaIconList()
        {
            // One icon per formation slot, created on first need and kept in _unit_list under the
            // slot index, so later calls only rebind. A slot is rebound only when a character has
            // the same member_index; with no match the icon keeps its previous binding.
            for (int index = 0; index < _position_data.Count; ++index)
            {
                FormationData pos_data = this._position_data[index];
                if (!this._unit_list.ContainsKey(index))
                {
                    GameObject unit_obj = (GameObject)GameObject.Instantiate(Resources.Load("League/MemberChangeUnit"));
                    unit_obj.transform.parent = this._obj_list_parent.transform;
                    unit_obj.transform.localPosition = Vector3.zero;
                    this._unit_list.Add(index, unit_obj.GetComponent<MemberChangeUnit>());
                }
                foreach (int member_index in _member_chara_data.Keys)
                {
                    if (member_index == index)
                    {
                        _unit_list[index].Init(index, this._member_chara_data[member_index], pos_data, this);
                        break;
                    }
                }
            }
        }

        //---------------------------------------------------
        // Name        : OpenDetail
        // Description : キャラの詳細表示
        //---------------------------------------------------
        public void OpenDetail(int a_to_field_index, int a_to_bench_index)
        {
            // Both arguments are member indexes into _member_chara_data, and a missing one throws
            // before the detail dialog opens.
            Chara to_field_chara = this._member_chara_data[a_to_field_index]; // 比較元はフィールドから
            Chara to_bench_chara = this._member_chara_data[a_to_bench_index]; // 比較先はベンチから
            this.detail.Open(to_field_chara, to_bench_chara);
        }

        //---------------------------------------------------
        // Name        : SetSpecialParam
        // Description : ※現在装着してる指定特殊パラメータとこれを予定している指定特殊パラメータを色で比較
        //---------------------------------------------------
        public void SetSpecialParam()
        {
            // イベント中以外では無効
            if(_event_id == -1)
            {
                return;
            }
            // ポジション毎に表示(0 : FW, 1 : MF, 2 : DF 3 : GK)
            Dictionary<int, string> textNameList = new Dictionary<int, string>
            {
                {-1, "_dytext_amount_eventpoint"},
                {0, "_dytext_fw_eventpoint"},
                {1, "_dytext_mf_eventpoint"},
                {2, "_dytext_df_eventpoint"},
                {3, "_dytext_gk_eventpoint"},
            };
            // テキスト取得
            if( _text_special_param == null)
            {
                // The labels are found by path under the event window once, then cached for later
                // calls and for Update.
                _text_special_param = new Dictionary<int, TextUnit>();
                foreach(int key in textNameList.Keys)
                {
                    GameObject obj = Common.GetFindGameObj_formPath(gameObject, "Dialog/event_point_window/" + textNameList[key]);
                    _text_special_param.Add(key, obj.GetComponent<TextUnit>());
                }
            }

            // 値を初期化
            foreach(int key in textNameList.Keys)
            {
                // Both tables are zeroed on every call, so totals never build up across calls. Key
                // -1 holds the overall sum and keys 0 to 3 hold the positions.
                _special_param_data[key] = 0;
                _special_param_reserve[key] = 0;
            }

            // 現在装着してる指定特殊パラメータを取得(ベンチは対象外)
            foreach (Chara chara in _member_chara_data.Values)
            {
                // Characters without formation data are skipped, as are those that already have an
                // exchange order.
                if (chara._formation_data == null)
                {
                    continue;
                }

                int index = (int)chara._formation_data.ToStdCharaPosition();

                // 変更対象
                if (chara.exchange_order != -1)
                {
                    continue;
                }

                StdChara.CharaDataEx chara_ex_data = chara.GetCharaData();

                // The current total and the planned total both start from this character's
                // event-point value.
                int value = chara_ex_data.GetSpecialTotalParam(new List<int>() { _event_id }, new List<int>() { int.Parse(Def.GetConstData(Def.CHARA_SPECIAL_TYPE_EVENT_PT)) }, true);
                _special_param_data[index] += value;

                ChangeData changeData = null;
                // 「ベンチとフィールド両方に存在する＝既存の交換予定」か判別
                foreach (MemberChange.ChangeData data in this.GetReserveData())
                {
                    if(data._state == STATE.RESERVE
                        && chara.member_index == data._field_index)
                    {
                        changeData = data;
                        break;
                    }
                }

                // 交換予約を新規に行っている
                if (changeData != null)
                {
                    // The bench character is member 11 + bench slot index, mirroring how
                    // UpdateData binds bench slots, so slot 1 reads member 12. Its value replaces
                    // the current one only in the planned total.
                    Chara bench_chara = _member_chara_data[11 + changeData._index];
                    StdChara.CharaDataEx chara_bench_ex_data = bench_chara.GetCharaData();
                    value = chara_bench_ex_data.GetSpecialTotalParam(new List<int>() { _event_id }, new List<int>() { int.Parse(Def.GetConstData(Def.CHARA_SPECIAL_TYPE_EVENT_PT)) }, true);
                }
                _special_param_reserve[index] += value;
            }

            // ポジション毎に合計を挿入
            for (StdChara.POSITION pos = StdChara.POSITION.FW; pos < StdChara.POSITION.GK + 1; pos++)
            {
                // The overall entry sums FW through GK. For example, positions 10, 0, 5, 0 current
                // and 10, 0, 8, 0 planned give totals 15 and 18.
                _special_param_data[-1] += _special_param_data[(int)pos];
                _special_param_reserve[-1] += _special_param_reserve[(int)pos];
            }

            // 色を決める
            // 黄色 : 増える 水色 : 減る・変化なし 白 : 変更前キャラ(現状維持)
            foreach (int key in textNameList.Keys)
            {
                Color text_color = Color.white;
                // The color compares planned against current for each key, and the label shows the
                // planned value. With 18 against 15 the label reads "+18%" in the increase color.
                // A planned value of 0 or less shows a dash.
                if(_special_param_reserve[key] > _special_param_data[key])
                {
                    text_color = ColorManager.GetColor("#FFFF00");
                }else if (_special_param_reserve[key] < _special_param_data[key])
                {
                    text_color = ColorManager.GetColor("#00FFFF");
                }

                _text_special_param[key].SetColor(text_color);
                if (_special_param_reserve[key] <= 0)
                {
                    _text_special_param[key].SetText("-");
                }
                else
                {
                    _text_special_param[key].SetText("+" + _special_param_reserve[key] + "%");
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
            // Keys exist only after SetSpecialParam has filled the tables, so outside events this
            // loop never runs. Labels whose planned value differs from the current one pulse their
            // alpha between 1 and 0.3 every half second. Unchanged labels are reset to opaque only
            // when their alpha has drifted.
            base.Update();
            // 現在のイベントポイントを点滅させる
            foreach (int key in _special_param_reserve.Keys)
            {
                Color color = _text_special_param[key].GetColor();
                if (_special_param_reserve[key] != _special_param_data[key])
                {
                    _text_special_param[key].SetColor(Color.Lerp(new Color(color.r,color.g,color.b,1.0f), new Color(color.r,color.g,color.b,0.3f), Mathf.PingPong(Time.time * 4f, 1f)));
                }
                else
                {
                    // 元に戻す処理
                    if(color.a != 1.0f)
                    {
                        _text_special_param[key].SetColor(new Color(color.r,color.g,color.b,1.0f));
                    }
                }
            }
        }
    }
}
