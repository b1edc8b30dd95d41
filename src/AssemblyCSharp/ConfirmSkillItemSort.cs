/*
 * Lets the player pick a sort order and a filter for a list of skill item IDs, and hands the
 * sorted IDs to a callback. Init lights the buttons that match the caller's current choice, wires
 * the decision button and hides the dialog. Each ConfirmSkillItemSortButton flips its own state
 * and then reports to SetSort. SetFilter also disables stamina-cost sorting under passive filters.
 * The values held when the dialog is enabled are snapshotted so the close button can restore them.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConfirmSkillItemSort:ConfirmBase
{
	public delegate void DelegateFuncSort(Chara.SkillItemSort.SORT a_sort,Chara.SkillItemSort.FILTER a_filter,int[] a_sort_resut);
	protected DelegateFuncSort	_action;
	
	[SerializeField]
	private ConfirmSkillItemSortButton[]	_sort_list;
	[SerializeField]
	private ConfirmSkillItemFilterButton[]	_filter_list;
	[SerializeField]
	private ButtonAction	_button;
	
	private Chara.SkillItemSort.SORT	_sort_now;
	private Chara.SkillItemSort.FILTER	_filter_now;
	private Chara.SkillItemSort.SORT	_sort_init;
	private Chara.SkillItemSort.FILTER	_filter_init;
	
	private List<int> _item_id_list;
	
	public void Init(Chara.SkillItemSort.SORT a_sort,Chara.SkillItemSort.FILTER a_filter,DelegateFuncSort a_action,List<int> a_item_id_list)
	{
		_action = a_action;
		_item_id_list = a_item_id_list;
		// _filter_now is taken as given even if no filter button matches it. _sort_now below is
		// only set when some button carries a_sort, so an unmatched sort leaves the earlier value
		// in place.
		_filter_now = a_filter;
		
		foreach(ConfirmSkillItemFilterButton filter_button in _filter_list){
			if(filter_button.GetFilter()==a_filter){
				filter_button.Init(this,ConfirmSkillItemFilterButton.FILTER_STATE.ON);
			}else{
				filter_button.Init(this,ConfirmSkillItemFilterButton.FILTER_STATE.OFF);
			}
		}
		
		foreach(ConfirmSkillItemSortButton sort_button in _sort_list){
			sort_button.SetDecisionState(ButtonAction.State.NONE);
			// Whichever of a button's two values equals a_sort decides the arrow shown. Every
			// other button is drawn OFF with the default DESC order.
			if(sort_button.GetSortAsc()==a_sort){
				sort_button.SetSortState(ConfirmSkillItemSortButton.SORT_STATE.ON,ConfirmSkillItemSortButton.ORDER_STATE.ASC);
				_sort_now = a_sort;
			}else if(sort_button.GetSortDesc()==a_sort){
				sort_button.SetSortState(ConfirmSkillItemSortButton.SORT_STATE.ON,ConfirmSkillItemSortButton.ORDER_STATE.DESC);
				_sort_now = a_sort;
			}else{
				sort_button.SetSortState(ConfirmSkillItemSortButton.SORT_STATE.OFF,ConfirmSkillItemSortButton.ORDER_STATE.DESC);
			}
		}

		_button.SetDecisionState(ButtonAction.State.NONE);
		_button.SetActionFunction(delegate(){
			// The IDs are sorted only when a callback exists. Sort and filter are read at press
			// time, so changes made after Init are used, and the dialog closes either way.
			if(_action!=null){
				int[] a_sort_resut = Chara.SkillItemSort.SortData(GetSort(),GetFilter(),_item_id_list);
				_action(GetSort(),GetFilter(),a_sort_resut);
			}
			Off();
		});
		
		this.SetFunctionEnable(delegate(){
			_sort_init = _sort_now;
			_filter_init = _filter_now;
		});
		this.SetFunctionCloseButton(delegate(){
			this.SetSort(_sort_init);
			this.SetFilter(_filter_init);
		});

		Off();
	}
	
	public void SetSort(Chara.SkillItemSort.SORT a_sort)
	{
		// Reselecting the current value does nothing. Otherwise only the button whose current
		// value equals the old sort is switched OFF, and no button is switched ON here. Example: a
		// button showing X_DESC is pressed again; its Action flips it to X_ASC first, so it no
		// longer equals the old X_DESC and stays ON.
		if (_sort_now == a_sort) {
			return;
		}
		
		foreach(ConfirmSkillItemSortButton sort_button in _sort_list){
			if (sort_button.GetSortState() == ConfirmSkillItemSortButton.SORT_STATE.DISABLE) {
				continue;
			}
			if (_sort_now == sort_button.GetSort()) {
				sort_button.SetSortState(ConfirmSkillItemSortButton.SORT_STATE.OFF, ConfirmSkillItemSortButton.ORDER_STATE.DESC);
			}
		}

		_sort_now = a_sort;
	}
	
	public void SetFilter(Chara.SkillItemSort.FILTER a_filter)
	{
		_filter_now = a_filter;
		
		foreach(ConfirmSkillItemFilterButton filter_button in _filter_list){
			if (filter_button.filter_state == ConfirmSkillItemFilterButton.FILTER_STATE.DISABLE) {
				continue;
			}
			if (_filter_now==filter_button.GetFilter()) {
				filter_button.SetFilterState(ConfirmSkillItemFilterButton.FILTER_STATE.ON);
			}else{
				filter_button.SetFilterState(ConfirmSkillItemFilterButton.FILTER_STATE.OFF);
			}
		}

		// Under ACTIVE or NONE, the first stamina-cost button is re-enabled. It is drawn OFF
		// unless a stamina sort is current, in which case it is ON with its existing order. It is
		// found by its current value, which is the descending one while it is DISABLE.
		if (_filter_now == Chara.SkillItemSort.FILTER.ACTIVE || _filter_now == Chara.SkillItemSort.FILTER.NONE) {
			foreach(ConfirmSkillItemSortButton sort_button in _sort_list){
				if (sort_button.GetSort() == Chara.SkillItemSort.SORT.COST_STAMINA_ASC || sort_button.GetSort() == Chara.SkillItemSort.SORT.COST_STAMINA_DESC) {
					if (_sort_now != Chara.SkillItemSort.SORT.COST_STAMINA_ASC && _sort_now != Chara.SkillItemSort.SORT.COST_STAMINA_DESC) {
						sort_button.SetSortState(ConfirmSkillItemSortButton.SORT_STATE.OFF,ConfirmSkillItemSortButton.ORDER_STATE.DESC);
					}else{
						sort_button.SetSortState(ConfirmSkillItemSortButton.SORT_STATE.ON, sort_button.GetOrderState());
					}
					break;
				}
			}
		}else if(_filter_now == Chara.SkillItemSort.FILTER.PASSIVE || _filter_now == Chara.SkillItemSort.FILTER.SUB_PASSIVE){
			// Under PASSIVE or SUB_PASSIVE the stamina-cost button is disabled, and if it held the
			// current sort, the type button's Action moves the sort there. Example: with
			// COST_STAMINA_ASC active and PASSIVE chosen, an OFF type button turns ON with DESC,
			// and SetSort stores its descending value.
			bool switch_sort = false;
			foreach(ConfirmSkillItemSortButton sort_button in _sort_list){
				if (sort_button.GetSort() == Chara.SkillItemSort.SORT.COST_STAMINA_ASC || sort_button.GetSort() == Chara.SkillItemSort.SORT.COST_STAMINA_DESC) {
					sort_button.SetSortState(ConfirmSkillItemSortButton.SORT_STATE.DISABLE,ConfirmSkillItemSortButton.ORDER_STATE.DESC);
					if (_sort_now == Chara.SkillItemSort.SORT.COST_STAMINA_ASC || _sort_now == Chara.SkillItemSort.SORT.COST_STAMINA_DESC) {
						switch_sort = true;
					}
					break;
				}
			}
			
			if(switch_sort == true){
				foreach (ConfirmSkillItemSortButton sort_button in _sort_list) {
					if (sort_button.GetSort() == Chara.SkillItemSort.SORT.TYPE_ASC || sort_button.GetSort() == Chara.SkillItemSort.SORT.TYPE_DESC) {
						sort_button.Action();
						break;
					}
				}
			}
		}
	}
	
	
	public  Chara.SkillItemSort.SORT	GetSort()
	{
		return _sort_now;
	}
	
	public Chara.SkillItemSort.FILTER GetFilter()
	{
		return _filter_now;
	}
	
	
	//============================================================
	private void Awake()
	{
		base.Awake();
	}

	// Use this for initialization
	private void Start () 
	{
		base.Start();
	}
	
	// Update is called once per frame
	private void Update () 
	{
		base.Update();
	}
}
