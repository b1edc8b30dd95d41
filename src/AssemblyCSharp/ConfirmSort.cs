/*
 * Sort and filter dialog for character lists, with three separate button panels chosen by TYPE;
 * only the panel for the chosen type is shown and used. The Init overloads feed one full Init,
 * defaulting the type to CHARA_LIST and the house to -1. Sort buttons flip themselves and report
 * to SetSort, which redraws every enabled button in the active panel from the new value; SetFilter
 * does the same for filter buttons. The decision button sorts the character dictionary through
 * StdChara.SortCharaData and passes the result to the callback. The close button restores the
 * values snapshotted when the dialog was enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConfirmSort:ConfirmBase
{
	public enum TYPE{
		CHARA_LIST=0,
		MANAGE,
		TEAM_EDIT,
	}

	public delegate void DelegateFuncSort(StdChara.SORT a_sort,StdChara.FILTER a_filter,int[] a_sort_resut);
	protected DelegateFuncSort	_action;
	
	[Header("■キャラクタ一覧")]
	[SerializeField]
	private GameObject	_obj_type_chara_list;
	[SerializeField]
	private ConfirmSortButton[]	_chara_sort_list;
	[SerializeField]
	private ConfirmFilterButton[]	_chara_filter_list;
	[SerializeField]
	private ButtonAction	_chara_button;
	
	[Header("■経営")]
	[SerializeField]
	private GameObject	_obj_type_manage;
	[SerializeField]
	private ConfirmSortButton[]	_manage_sort_list;
	[SerializeField]
	private ConfirmFilterButton[]	_manage_filter_list;
	[SerializeField]
	private ButtonAction	_manage_button;

	[Header("■編成")]
	[SerializeField]
	private GameObject	_obj_type_team_edit;
	[SerializeField]
	private ConfirmSortButton[]	_team_sort_list;
	[SerializeField]
	private ConfirmFilterButton[]	_team_filter_list;
	[SerializeField]
	private ButtonAction	_team_button;
	
	
	private TYPE		_type;
	private StdChara.SORT	_sort_now;
	private StdChara.FILTER _filter_now;
	private StdChara.SORT	_sort_init;
	private StdChara.FILTER _filter_init;

	private int			_house_now;
	
	private Dictionary<int,StdChara.CharaDataEx> _chara_data;
	
	public void Init(StdChara.SORT a_sort,StdChara.FILTER a_filter,DelegateFuncSort a_action,Dictionary<int,StdChara.CharaDataEx> a_chara_data = null)
	{
		Init(TYPE.CHARA_LIST,a_sort,a_filter,-1,a_action,a_chara_data);
	}
	
	public void Init(StdChara.SORT a_sort,StdChara.FILTER a_filter,int a_house,DelegateFuncSort a_action,Dictionary<int,StdChara.CharaDataEx> a_chara_data = null)
	{
		Init(TYPE.CHARA_LIST,a_sort,a_filter,a_house,a_action,a_chara_data);
	}
	
	public void Init(TYPE a_type,StdChara.SORT a_sort,StdChara.FILTER a_filter,DelegateFuncSort a_action,Dictionary<int,StdChara.CharaDataEx> a_chara_data = null)
	{
		Init(a_type,a_sort,a_filter,-1,a_action,a_chara_data);
	}

	public void Init(TYPE a_type,StdChara.SORT a_sort,StdChara.FILTER a_filter,int a_house,DelegateFuncSort a_action,Dictionary<int,StdChara.CharaDataEx> a_chara_data = null)
	{
		// The dictionary and house are read again when the decision button is pressed, so later
		// SetCharaDataList and SetHouse calls still take effect.
		_action = a_action;
		_chara_data = a_chara_data;
		_house_now = a_house;
		
		_type = a_type;
		
		// For a valid type exactly one of the three panel roots is active.
		_obj_type_chara_list.SetActive(_type == TYPE.CHARA_LIST);
		_obj_type_manage.SetActive(_type == TYPE.MANAGE);
		_obj_type_team_edit.SetActive(_type == TYPE.TEAM_EDIT);
		
		if (_type == TYPE.CHARA_LIST) {
			foreach(ConfirmFilterButton filter_button in _chara_filter_list){
				if(filter_button.GetFilter()==a_filter){
					filter_button.Init(this,ConfirmFilterButton.FILTER_STATE.ON);
					// _filter_now is only set when a panel button carries a_filter; otherwise the
					// value from an earlier Init stays.
					_filter_now = a_filter;
				}else{
					filter_button.Init(this,ConfirmFilterButton.FILTER_STATE.OFF);
				}
			}
			
			foreach(ConfirmSortButton sort_button in _chara_sort_list){
				sort_button.SetDecisionState(ButtonAction.State.NONE);
				// The button whose ascending value equals a_sort is shown ON ascending, and one
				// whose descending value equals it is shown ON descending. The rest are OFF, and
				// _sort_now keeps its earlier value if no button matches.
				if(sort_button.GetSortAsc()==a_sort){
					sort_button.SetSortState(ConfirmSortButton.SORT_STATE.ON,ConfirmSortButton.ORDER_STATE.ASC);
					_sort_now = a_sort;
				}else if(sort_button.GetSortDesc()==a_sort){
					sort_button.SetSortState(ConfirmSortButton.SORT_STATE.ON,ConfirmSortButton.ORDER_STATE.DESC);
					_sort_now = a_sort;
				}else{
					sort_button.SetSortState(ConfirmSortButton.SORT_STATE.OFF,ConfirmSortButton.ORDER_STATE.DESC);
				}
			}
			
			_chara_button.SetDecisionState(ButtonAction.State.NONE);
			_chara_button.SetActionFunction(delegate(){
				// With no callback nothing is sorted, but the dialog still closes. Only this panel
				// passes the house to SortCharaData; the other panels use the overload without it.
				if (_action != null) {
					int[] a_sort_resut = StdChara.SortCharaData(GetSort(),GetFilter(),GetHouse(),_chara_data);
					_action(GetSort(),GetFilter(),a_sort_resut);
				}
				Off();
			});
		}else if(_type == TYPE.MANAGE){
			// Same setup as the character list panel, using this panel's own arrays and decision
			// button.
			foreach(ConfirmFilterButton filter_button in _manage_filter_list){
				if(filter_button.GetFilter()==a_filter){
					filter_button.Init(this,ConfirmFilterButton.FILTER_STATE.ON);
					_filter_now = a_filter;
				}else{
					filter_button.Init(this,ConfirmFilterButton.FILTER_STATE.OFF);
				}
			}
			
			foreach(ConfirmSortButton sort_button in _manage_sort_list){
				sort_button.SetDecisionState(ButtonAction.State.NONE);
				if(sort_button.GetSortAsc()==a_sort){
					sort_button.SetSortState(ConfirmSortButton.SORT_STATE.ON,ConfirmSortButton.ORDER_STATE.ASC);
					_sort_now = a_sort;
				}else if(sort_button.GetSortDesc()==a_sort){
					sort_button.SetSortState(ConfirmSortButton.SORT_STATE.ON,ConfirmSortButton.ORDER_STATE.DESC);
					_sort_now = a_sort;
				}else{
					sort_button.SetSortState(ConfirmSortButton.SORT_STATE.OFF,ConfirmSortButton.ORDER_STATE.DESC);
				}
			}

			_manage_button.SetDecisionState(ButtonAction.State.NONE);
			_manage_button.SetActionFunction(delegate(){
				if (_action != null) {
					int[] a_sort_resut = StdChara.SortCharaData(GetSort(),GetFilter(),_chara_data);
					_action(GetSort(),GetFilter(),a_sort_resut);
				}
				Off();
			});
		}else if(_type == TYPE.TEAM_EDIT){
			foreach(ConfirmFilterButton filter_button in _team_filter_list){
				if(filter_button.GetFilter()==a_filter){
					filter_button.Init(this,ConfirmFilterButton.FILTER_STATE.ON);
					_filter_now = a_filter;
				}else{
					filter_button.Init(this,ConfirmFilterButton.FILTER_STATE.OFF);
				}
			}
			
			foreach(ConfirmSortButton sort_button in _team_sort_list){
				sort_button.SetDecisionState(ButtonAction.State.NONE);
				if(sort_button.GetSortAsc()==a_sort){
					sort_button.SetSortState(ConfirmSortButton.SORT_STATE.ON,ConfirmSortButton.ORDER_STATE.ASC);
					_sort_now = a_sort;
				}else if(sort_button.GetSortDesc()==a_sort){
					sort_button.SetSortState(ConfirmSortButton.SORT_STATE.ON,ConfirmSortButton.ORDER_STATE.DESC);
					_sort_now = a_sort;
				}else{
					sort_button.SetSortState(ConfirmSortButton.SORT_STATE.OFF,ConfirmSortButton.ORDER_STATE.DESC);
				}
			}
			
			_team_button.SetDecisionState(ButtonAction.State.NONE);
			_team_button.SetActionFunction(delegate(){
				if (_action != null) {
					int[] a_sort_resut = StdChara.SortCharaData(GetSort(),GetFilter(),_chara_data);
					_action(GetSort(),GetFilter(),a_sort_resut);
				}
				Off();
			});
		}
		
		// Snapshot taken by the enable callback. The close-button callback writes it back through
		// SetSort and SetFilter, so closing without the decision button discards the changes.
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
	
	public void SetSort(StdChara.SORT a_sort)
	{
		// Every enabled button's state is rebuilt from a_sort, while disabled buttons keep theirs.
		// Example: if a_sort equals a button's descending value, that button shows ON with the
		// DESC arrow and all others show OFF.
		_sort_now = a_sort;
		foreach(ConfirmSortButton sort_button in GetSortButtonList()){
			if (sort_button.sort_state == ConfirmSortButton.SORT_STATE.DISABLE) {
				continue;
			}
			if (_sort_now == sort_button.GetSortAsc()) {
				sort_button.SetSortState(ConfirmSortButton.SORT_STATE.ON,ConfirmSortButton.ORDER_STATE.ASC);
			}else if(_sort_now == sort_button.GetSortDesc()){
				sort_button.SetSortState(ConfirmSortButton.SORT_STATE.ON,ConfirmSortButton.ORDER_STATE.DESC);
			}else{
				sort_button.SetSortState(ConfirmSortButton.SORT_STATE.OFF,ConfirmSortButton.ORDER_STATE.DESC);
			}
		}
	}
	
	public void SetFilter(StdChara.FILTER a_filter)
	{
		_filter_now = a_filter;

		// Same rule for filters: only the enabled button whose filter equals a_filter is ON.
		foreach(ConfirmFilterButton filter_button in GetFilterButtonList()){
			if (filter_button.filter_state == ConfirmFilterButton.FILTER_STATE.DISABLE) {
				continue;
			}
			if (_filter_now==filter_button.GetFilter()) {
				filter_button.SetFilterState(ConfirmFilterButton.FILTER_STATE.ON);
			}else{
				filter_button.SetFilterState(ConfirmFilterButton.FILTER_STATE.OFF);
			}
		}
	}
	
	
	public  StdChara.SORT	GetSort()
	{
		return _sort_now;
	}
	
	public  StdChara.FILTER	GetFilter()
	{
		return _filter_now;
	}
	public int GetHouse()
	{
		return _house_now;
	}
	/// <summary>
	/// Changes the house used by the next character list decision press.
	/// </summary>
	public void SetHouse(int a_house)
	{
		_house_now = a_house;
	}
	
	/// <summary>
	/// Returns the current panel's array, or null when _type matches none of the three types.
	/// </summary>
	private ConfirmSortButton[] GetSortButtonList()
	{
		ConfirmSortButton[] button_list = null;
		if (_type == TYPE.CHARA_LIST) {
			button_list = _chara_sort_list;
		}else if (_type == TYPE.MANAGE) {
			button_list = _manage_sort_list;
		}else if(_type == TYPE.TEAM_EDIT){
			button_list = _team_sort_list;
		}
		return button_list;
	}

	private ConfirmFilterButton[] GetFilterButtonList()
	{
		ConfirmFilterButton[] button_list = null;
		if (_type == TYPE.CHARA_LIST) {
			button_list = _chara_filter_list;
		}else if (_type == TYPE.MANAGE) {
			button_list = _manage_filter_list;
		}else if(_type == TYPE.TEAM_EDIT){
			button_list = _team_filter_list;
		}
		return button_list;
	}

	private ConfirmSortButton GetSortButton(StdChara.SORT a_sort)
	{
		ConfirmSortButton[] button_list = GetSortButtonList();
		foreach(ConfirmSortButton sort_button in button_list){
			// A button matches on its current value or on either of its two values. The first
			// match in the panel array wins, and null is returned when none matches.
			if (sort_button.GetSort() == a_sort || sort_button.GetSortAsc() == a_sort || sort_button.GetSortDesc() == a_sort) {
				return sort_button;
			}
		}
		return null;
	}

	private ConfirmFilterButton GetFilterButton(StdChara.FILTER a_filter)
	{
		ConfirmFilterButton[] button_list = GetFilterButtonList();
		foreach(ConfirmFilterButton filter_button in button_list){
			if (filter_button.GetFilter() == a_filter) {
				return filter_button;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Replaces the data used by the next decision press; no sort is run here.
	/// </summary>
	public void SetCharaDataList(Dictionary<int,StdChara.CharaDataEx> a_chara_data)
	{
		 _chara_data = a_chara_data;
	}

	//============================================================
	private void Awake()
	{
		// Forwards the Unity Awake message to ConfirmBase.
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
