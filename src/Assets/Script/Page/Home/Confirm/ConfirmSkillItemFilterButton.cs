/*
 * A tri-state filter button for ConfirmSkillItemSort, keyed by SkillItemSort.FILTER. Its state
 * chooses which of three state objects is active and whether the button is marked invalid. Each
 * tap toggles ON and OFF and pushes the result to the parent, which Init must set before the first
 * tap.
 */
using System;
using GameLib;
using Chara;
using UnityEngine;

public class ConfirmSkillItemFilterButton : ButtonAction
{
    public enum FILTER_STATE : int
    {
        DISABLE,
        OFF,
        ON,
    }

    [SerializeField]
    GameObject[] _obj_state;

    /// <summary>
    /// 親のConfirm
    /// </summary>
    ConfirmSkillItemSort _parent_confirm;

    [SerializeField]
    SkillItemSort.FILTER _filter = SkillItemSort.FILTER.NONE;

    FILTER_STATE _filter_state = FILTER_STATE.OFF;
    public FILTER_STATE filter_state { get { return _filter_state; } }

    public void Init(ConfirmSkillItemSort a_parent, FILTER_STATE a_state = FILTER_STATE.OFF)
    {
        _parent_confirm = a_parent;

        SetFilterState(a_state);
    }
    public void SetFilter(SkillItemSort.FILTER a_filter) { _filter = a_filter; }
    public SkillItemSort.FILTER GetFilter() { return _filter; }

    /// <summary>
    /// DISABLE is never changed here and returns false, so a disabled button sends nothing to the
    /// parent.
    /// </summary>
    public bool UpdateFilterState()
    {
        if (_filter_state == FILTER_STATE.ON)
        {
            SetFilterState(FILTER_STATE.OFF);
            return true;
        }
        else if (_filter_state == FILTER_STATE.OFF)
        {
            SetFilterState(FILTER_STATE.ON);
            return true;
        }
        return false;
    }

    public void SetFilterState(FILTER_STATE a_filter_state)
    {
        _filter_state = a_filter_state;

        // Indexes follow the enum, DISABLE 0, OFF 1, ON 2, so _obj_state needs three entries in
        // that order.
        _obj_state[(int)FILTER_STATE.DISABLE].SetActive(_filter_state == FILTER_STATE.DISABLE);   //無効化
        _obj_state[(int)FILTER_STATE.OFF].SetActive(_filter_state == FILTER_STATE.OFF);            //オフ
        _obj_state[(int)FILTER_STATE.ON].SetActive(_filter_state == FILTER_STATE.ON);              //オン
        _invalid_flg = (_filter_state == FILTER_STATE.DISABLE);
    }

    public override void Action()
    {
        base.Action();

        if (UpdateFilterState())
        {
            // ON passes this button's filter; OFF passes ALL instead of it.
            _parent_confirm.SetFilter( _filter_state==FILTER_STATE.ON ? GetFilter() : SkillItemSort.FILTER.ALL );
        }
    }

    // Use this for initialization
    void Awake()
    {
        base.Awake();
    }

    // Use this for initialization
    new void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    new void Update()
    {
        base.Update();
    }
}
