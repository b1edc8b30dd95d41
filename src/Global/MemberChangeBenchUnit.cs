/*
 * Runs one bench slot of the substitution screen. The slot owns two MemberChangeUnit icons: one
 * for its bench character and one for the field character it would replace. It moves between the
 * NONE, RESERVE, LOCK and EXCHANGE states of MemberChange. The owning MemberChange calls Init
 * first, then SetReserve, SetExchange, SetNone or UpdateData as swaps are planned or applied.
 * Hover selection is shared through the parent: OnMouseEnter writes this slot into select_bench
 * only under its guards, OnMouseExit sets it to null, and Update reads both parent selections each
 * frame to gate the collider and pulse the background.
 */
using UnityEngine;
using GameLib;
using LeagueGame2;

public class MemberChangeBenchUnit : MonoBehaviour
{
    [SerializeField] GameObject _obj_bench;                 // ベンチ側キャラオブジェクト
    [SerializeField] GameObject _obj_field;                 // フィールド側キャラオブジェクト
    [SerializeField] TextUnit _text_time;                   // 時間を制限する場合
    [SerializeField] ButtonAction _button_detail;           // 詳細を確認するボタン
    /// <summary>
    /// Stays -1 until Init runs. The bench icon's member index is derived from it as 11 + this
    /// value.
    /// </summary>
    private int _index = -1;                                // 自分のインデックス
    private MemberChange.STATE _state;                      // 自身の状態
    private MemberChange _parent;                           // 親
    private MemberChangeUnit _unit_bench;                   // ベンチ側ユニット
    private MemberChangeUnit _unit_field;                   // フィールド側のユニット
    private GameObject _obj_back;                           // 自分の背景
    private GameObject _obj_arrow;                          // 矢印
    private BoxCollider2D _collider;                        // コライダー

    public int index { get { return _index; } }
    public MemberChange.STATE state { get { return _state; } }
    public MemberChangeUnit unit_bench { get { return _unit_bench; } }
    public MemberChangeUnit unit_field { get { return _unit_field; } }

	/// <summary>
	/// Must run before any other state call, because SetNone, SetReserve and Update use the units,
	/// parent and button set up here. Icons are instantiated only on the first call. Later calls
	/// reuse them and only rebind the character, so re-initialising adds no extra children.
	/// </summary>
	public void Init(int a_index, LeagueGame2.Chara a_chara, LeagueGame2.MemberChange a_parent)
	{
        _index = a_index;
		
		_state = MemberChange.STATE.NONE;
        _parent = a_parent;
		
        if (_unit_bench == null)
        {
	        GameObject unit_obj = (GameObject)GameObject.Instantiate(Resources.Load("League/MemberChangeUnit"));
	        unit_obj.transform.parent = this._obj_bench.transform;
	        unit_obj.transform.localPosition = Vector3.zero;
	        this._unit_bench = unit_obj.GetComponent<MemberChangeUnit>();
            // bench_flg marks the icon as a bench icon, so OnMouseEnter ignores it if it ever
            // becomes the parent's select_field.
            this._unit_bench.bench_flg = true;
            this._unit_bench.SetLock(true);
        }
        if (_unit_field == null)
        {
            GameObject unit_obj = (GameObject)GameObject.Instantiate(Resources.Load("League/MemberChangeUnit"));
            unit_obj.transform.parent = this._obj_field.transform;
            unit_obj.transform.localPosition = Vector3.zero;
            this._unit_field = unit_obj.GetComponent<MemberChangeUnit>();
            this._unit_field.bench_flg = true;
            this._unit_field.SetLock(true);
        }
        this._unit_bench.gameObject.SetActive(true);
        // The member index is 11 plus the slot index, matching MemberChange.UpdateData, which
        // binds slot i to a_chara_list[11 + i]. For example, slot 2 shows member 13. Position NONE
        // is passed because the bench character is not placed in the formation.
        this._unit_bench.Init(11 + _index, a_chara, StdChara.POSITION.NONE, a_parent);
        // Both children are looked up by name and may be absent, which is why Update and the state
        // setters null-check them.
        this._obj_back = Common.GetFindGameObj(gameObject, "back");
        this._obj_arrow = Common.GetFindGameObj(gameObject, "Arrow");
        this._collider = this.gameObject.GetComponent<BoxCollider2D>();


        this._button_detail.gameObject.SetActive(false);

        // Resets the state through SetNone so a freshly initialised slot starts with the field
        // icon, arrow, timer and detail button hidden.
        SetNone();
    }

    //---------------------------------------------------
    // Name        : UpdateData
    // Description : データを更新
    //---------------------------------------------------
    public void UpdateData(LeagueGame2.Chara a_target_chara)
    {
        // Only a pending reservation is refreshed. The field icon keeps its existing member index
        // and is rebound to the new character data and that character's current formation
        // position.
        if (_state == MemberChange.STATE.RESERVE)
        {
            _unit_field.gameObject.SetActive(true);
            _unit_field.Init(_unit_field.index, a_target_chara, a_target_chara._formation_data.ToStdCharaPosition(), this._parent);
        }
    }
    
    //---------------------------------------------------
    // Name        : SetNone
    // Description : Noneステートにする
    //---------------------------------------------------
    public void SetNone()
    {
        // Hiding the field icon here is what makes GetFieldMemberIndex return -1 afterwards,
        // because that method checks the icon's active flag.
        _state = MemberChange.STATE.NONE;

        _unit_bench.SetState(MemberChangeUnit.STATE.NONE);
        _unit_field.SetState(MemberChangeUnit.STATE.NONE);
        _unit_field.gameObject.SetActive(false);
        if (this._obj_arrow != null)
        {
            this._obj_arrow.SetActive(false);
        }
        _text_time.gameObject.SetActive(false);

        this._button_detail.gameObject.SetActive(false);
        
    }

    //---------------------------------------------------
    // Name        : SetReserve
    // Description : Reserveステートにする
    //---------------------------------------------------
    public void SetReserve(int a_index, LeagueGame2.Chara a_chara, LeagueGame2.FormationData a_pos_data)
    {
        // a_index is the field member index being replaced. It becomes the field icon's index,
        // which MemberChange.ExeReset and GetReserveData later read back through
        // GetFieldMemberIndex. The bench icon is shown IN and the field icon OUT.
        _state = MemberChange.STATE.RESERVE;

        _unit_bench.SetState(MemberChangeUnit.STATE.IN);
        _unit_field.gameObject.SetActive(true);
        _unit_field.Init(a_index, a_chara, a_pos_data.ToStdCharaPosition(), this._parent);
        _unit_field.SetState(MemberChangeUnit.STATE.OUT);
        if (this._obj_arrow != null)
        {
            this._obj_arrow.SetActive(true);
        }
        _text_time.gameObject.SetActive(false);

        this._button_detail.gameObject.SetActive(false);
    }
    
    //---------------------------------------------------
    // Name        : SetLock
    // Description : Lockステートにする
    //---------------------------------------------------
    public void SetLock()
    {
        // Only the state and the timer and detail visibility change. Both icons keep whatever
        // state and character they already show.
        _state = MemberChange.STATE.LOCK;

        _text_time.gameObject.SetActive(false);

        this._button_detail.gameObject.SetActive(false);
    }

    //---------------------------------------------------
    // Name        : SetExchange
    // Description : Exchangeステートにする
    //---------------------------------------------------
    public void SetExchange(LeagueGame2.Chara a_bench_chara, LeagueGame2.Chara a_field_chara, LeagueGame2.FormationData a_pos_data, int a_field, int a_stamina, string a_time)
    {
        // Rebinds both icons for a swap recorded on the characters. The bench icon gets
        // a_bench_chara with member index 11 + slot, and the field icon gets a_field_chara at
        // field slot a_field with that slot's position. The arrow is shown as for a reservation.
        _state = MemberChange.STATE.EXCHANGE;

        this._unit_bench.Init(11 + _index, a_bench_chara, StdChara.POSITION.NONE, this._parent);
        this._unit_bench.SetState(MemberChangeUnit.STATE.IN);
        this._unit_field.gameObject.SetActive(true);
        this._unit_field.Init(a_field, a_field_chara, a_pos_data.ToStdCharaPosition(), this._parent);
        this._unit_field.SetState(MemberChangeUnit.STATE.OUT);
        if (this._obj_arrow != null)
        {
            this._obj_arrow.SetActive(true);
        }
        _text_time.gameObject.SetActive(false);

        this._button_detail.gameObject.SetActive(false);
    }

    //---------------------------------------------------
    // Name        : GetBenchMemberIndex
    // Description : ベンチ側のIndexを取得
    //---------------------------------------------------
    public int GetBenchMemberIndex()
    {
        return this._unit_bench.index;
    }

    //---------------------------------------------------
    // Name        : GetFieldMemberIndex
    // Description : フィールド側のIndexを取得
    //---------------------------------------------------
    public int GetFieldMemberIndex()
    {
        // A slot whose field icon is hidden, as after SetNone, has no target, and -1 is returned
        // as the no-target value.
        if (_unit_field.gameObject.activeSelf)
        {
            return _unit_field.index;
        }
        return -1;
    }

    //---------------------------------------------------
    // Name        : Awake
    // Desctipiton : UnityEngineのAwake関数
    //---------------------------------------------------
    private void Awake()
    {
    }

    //---------------------------------------------------
    // Name        : Start
    // Desctipiton : UnityEngineのStart関数
    //---------------------------------------------------
    private void Start()
    {
    }

    //---------------------------------------------------
    // Name        : Update
    // Desctipiton : UnityEngineのUpdate関数
    //---------------------------------------------------
    private void Update()
    {
        // The collider, which Unity needs for the mouse callbacks below, is enabled only while a
        // field unit is selected in the parent and this slot is still NONE. Reserved, locked and
        // exchanged slots cannot be hovered.
        if (this._collider != null)
        {
            this._collider.enabled = (this._parent.select_field != null && this._state == MemberChange.STATE.NONE);
        }
        if (this._obj_back != null)
        {
            SpriteRenderer sprite = this._obj_back.GetComponent<SpriteRenderer>();
            if (sprite != null)
            {
                // The hovered slot pulses its background alpha between 0.2 and 0.8.
                // PingPong(Time.time * 4, 1) rises and falls once every 0.5 s. For example, at t =
                // 0.125 s the factor is 0.5, giving alpha 0.5. Every other slot is drawn opaque
                // white.
                if (_parent.select_bench == this)
                {
                    Color color_from = new Color(1.0f, 1.0f, 1.0f, 0.2f);
                    Color color_to = new Color(1.0f, 1.0f, 1.0f, 0.8f);
                    sprite.color = Color.Lerp(color_from, color_to, Mathf.PingPong(Time.time * 4f, 1f));
                }
                else
                {
                    Color color = Color.white;
                    color.a = 1.0f;
                    sprite.color = color;
                }
            }

        }
    }

    //---------------------------------------------------
    // Name        : OnMouseUp
    // Desctipiton : 上げた
    //---------------------------------------------------
    public void OnMouseUp()
    {
    }
    
    //---------------------------------------------------
    // Name        : OnMouseDown
    // Desctipiton : 押した
    //---------------------------------------------------
    public void OnMouseDown()
    {
    }

    //---------------------------------------------------
    // Name        : OnMouseExit
    // Desctipiton : 退出
    //---------------------------------------------------
    public void OnMouseExit()
    {
        // Sets the selection to null unconditionally, even if a different slot was the one
        // selected.
        _parent.select_bench = null;
    }

    //---------------------------------------------------
    // Name        : OnMouseEnter
    // Desctipiton : 参入
    //---------------------------------------------------
    public virtual void OnMouseEnter()
    {
        // フィールドで選んだキャラが無ければ無視
        if (_parent.select_field == null)
        {
            return;
        }

        // ベンチが０以下であればパス
        if (_parent.change_num <= 0)
        {
            return;
        }

        // 選択キャラがベンチならパス
        if (_parent.select_field.bench_flg)
        {
            return;
        }


        // Reached only after all three guards pass: a field unit is selected, at least one swap
        // remains, and that selection is not a bench icon.
        _parent.select_bench = this;
    }

    //---------------------------------------------------
    // Name        : OnMouseOver
    // Desctipiton : 触れてる間の処理
    //---------------------------------------------------
    public virtual void OnMouseOver()
    {
    }

    //---------------------------------------------------
    // Name        : OnMouseDrag
    // Desctipiton : ドラッグ中の処理
    //---------------------------------------------------
    public virtual void OnMouseDrag()
    {
    }
}
