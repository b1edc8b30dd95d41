/*
 * One toggle in the skill item sort dialog, pairing an ascending and a descending sort value and
 * drawing which of them, if any, is active. Each press moves OFF to ON descending, then alternates
 * between ascending and descending, and reports the resulting value to the parent
 * ConfirmSkillItemSort.
 */
using UnityEngine;

public class ConfirmSkillItemSortButton:ButtonAction
{
	public enum ORDER_STATE{
		ASC=0,
		DESC,
	}
	
	public enum SORT_STATE{
		DISABLE=0,
		OFF,
		ON,
	}

	[SerializeField]
	private	ConfirmSkillItemSort	_parent_confirm;
	/// <summary>
	/// _obj_state is indexed by SORT_STATE (DISABLE, OFF, ON), so it needs at least three entries;
	/// _obj_order is indexed by ORDER_STATE and needs two.
	/// </summary>
	[SerializeField]
	private	GameObject[] _obj_state;
	[SerializeField]
	private	GameObject[] _obj_order;
	
	private	SORT_STATE	_sort_state;


	[SerializeField]
	private	Chara.SkillItemSort.SORT	_sort_asc = Chara.SkillItemSort.SORT.NONE;
	[SerializeField]
	private	Chara.SkillItemSort.SORT	_sort_desc = Chara.SkillItemSort.SORT.NONE;
	
	private	ORDER_STATE	_order_state = ORDER_STATE.DESC;
	
	public void SetSort(Chara.SkillItemSort.SORT a_sort_asc,Chara.SkillItemSort.SORT a_sort_desc)
	{
		_sort_asc = a_sort_asc;
		_sort_desc = a_sort_desc;
	}
	
	/// <summary>
	/// A button left OFF or DISABLE carries DESC order, so it reports its descending value.
	/// </summary>
	public Chara.SkillItemSort.SORT GetSort()
	{
		if(_order_state == ORDER_STATE.ASC){
			return _sort_asc;
		}
		return _sort_desc;
	}
	
	public Chara.SkillItemSort.SORT	GetSortAsc()
	{
		return _sort_asc;
	}
	
	public Chara.SkillItemSort.SORT	GetSortDesc()
	{
		return _sort_desc;
	}

	public SORT_STATE GetSortState()
	{
		return _sort_state;
	}

	public ORDER_STATE GetOrderState()
	{
		return _order_state;
	}
	
	public void UpdateSortState()
	{
		if (_sort_state == SORT_STATE.DISABLE) {
			return;
		}

		if (_sort_state == SORT_STATE.ON) {
			if (_order_state == ORDER_STATE.DESC) {
				SetSortState(SORT_STATE.ON,ORDER_STATE.ASC);
			}else{
				SetSortState(SORT_STATE.ON,ORDER_STATE.DESC);
			}
		}else{
			SetSortState(SORT_STATE.ON);
		}
	}

	public void SetSortState(SORT_STATE a_sort_state,ORDER_STATE a_order_state = ORDER_STATE.DESC)
	{
		_sort_state = a_sort_state;
		_order_state = a_order_state;
		
		// _invalid_flg is set only for DISABLE, and the order arrows show only while ON.
		if (_sort_state != SORT_STATE.DISABLE) {
			_invalid_flg = false;
			_obj_state[0].SetActive(false);
			_obj_state[1].SetActive(_sort_state==SORT_STATE.OFF);
			_obj_state[2].SetActive(_sort_state==SORT_STATE.ON);
			
			if(_sort_state == SORT_STATE.ON){
				_obj_order[0].SetActive(_order_state==ORDER_STATE.ASC);
				_obj_order[1].SetActive(_order_state==ORDER_STATE.DESC);
			}else{
				_obj_order[0].SetActive(false);
				_obj_order[1].SetActive(false);
			}
		}else{
			_invalid_flg = true;
			_obj_state[0].SetActive(true);
			_obj_state[1].SetActive(false);
			_obj_state[2].SetActive(false);
			_obj_order[0].SetActive(false);
			_obj_order[1].SetActive(false);
		}
	}

	//-------------------------------------------------------------------
	public override void Action()
	{
		base.Action();
		// The state flips before GetSort is read, so the parent receives the newly chosen value.
		UpdateSortState();
		_parent_confirm.SetSort(GetSort());
	}
	
	//============================================================
	private void Awake()
	{
		base.Awake();
	}

	private void Start () 
	{
		base.Start();
	}
	
	private void Update () 
	{
		base.Update();
	}
}
