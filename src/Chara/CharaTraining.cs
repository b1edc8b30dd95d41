/*
 * Runs a scrolling list of training menus with two tabs: one for picking menus to train a
 * character with, one for marking menus to sell. GetData starts a coroutine that fetches training
 * data over HTTP and stores it in GameMgr. The coroutine then preloads item icons and creates one
 * CharaTrainingMenuUnit per menu, keyed by _man_id in _list_data. SortMenu reorders _menu_list,
 * lays out and shows the matching units, hides the rest, and refreshes the counters, the selection
 * limit and the sale total. Units call back into UpdateTrainingState and UpdateTotalPrice when
 * toggled. Most methods walk _menu_list or _list_data, so they need the coroutine to have
 * finished, which loaded reports.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameLib;

namespace Chara
{
	public class CharaTraining : MonoBehaviour
	{
		[SerializeField] private NaviChara _navi_chara;
		[SerializeField] private ScrollControlList _list;
		[SerializeField] private ScrollControlListCamera _list_camera;
		[SerializeField] private TextUnit				_text_menu_num;
		[SerializeField] private TextUnit				_text_menu_max;
		[SerializeField] private ButtonAction _button_sort;
		[SerializeField] private ButtonAction[] _tab_training;
		[SerializeField] private ButtonAction[] _tab_buy;
		[SerializeField] private ButtonAction _button_training;
		[SerializeField] private ButtonAction _button_sale;
		[SerializeField] private ButtonAction _button_limit_up;
		[SerializeField] private TextUnit				_text_total_sale;
		[SerializeField] private NumberDisp	_number_g;

		[SerializeField] private ConfirmCharaTrainingBuy		_confirm_buy;
		[SerializeField] private ConfirmCharaTrainingLimitUp	_confirm_limit_up;

		/// <summary>
		/// Units keyed by menu _man_id, created once in GetDataCoroutine; later sorts and tab
		/// changes only reactivate, reposition and update these same objects.
		/// </summary>
		private Dictionary<int, CharaTrainingMenuUnit> _list_data;

		/// <summary>
		/// Menus in the current sort order; after the first load, UpdateData rebuilds it from
		/// GameMgr's TrainingData.
		/// </summary>
		private List<TrainingData.TrainingMenu> _menu_list;

		public class ExtendData
		{
			public int _extend;
			public int _token;
		}

		private ConfirmCharaTraining _confirm_training;
		private ConfirmCharaTrainingResult _confirm_result;

		/// <summary>
		/// Set true only as the last step of GetDataCoroutine.
		/// </summary>
		private bool						_loaded			= false;

		public bool loaded { get { return _loaded; } }

		/// <summary>
		/// Starts at NONE so that the first SortMenu(GET_TIME_DESC) is not skipped by the same-sort
		/// early return.
		/// </summary>
		private SORT		_sort 		= SORT.NONE;
		
		/// <summary>
		/// Values 0 to 4 also index the sort button's renderers in SortMenu; NONE is -1, so no
		/// renderer is shown for it.
		/// </summary>
		public enum SORT
		{
			NONE = -1,
			GET_TIME_DESC = 0,
			SHOOT_DESC,
			DRIBBLE_DESC,
			PASS_DESC,
			TECHNIC_DESC,
		}

		/// <summary>
		/// a_man_id is captured by the training button's handler, so that dialog always opens for
		/// the character passed here.
		/// </summary>
		public void Init(int a_man_id)
		{
			_button_sort.SetDecisionState(ButtonAction.State.NONE);
			_button_sort.SetActionFunction(() => {
				// Cycles 0 to 4 and wraps: TECHNIC_DESC goes back to GET_TIME_DESC, and NONE (-1)
				// plus one is also GET_TIME_DESC.
				SORT sort = (_sort >= SORT.TECHNIC_DESC) ? SORT.GET_TIME_DESC : _sort + 1;
				SortMenu(sort);
			});

			// The training dialog is built from a prefab at runtime, while the buy and limit-up
			// dialogs are serialized references; all three get this list as their parent.
			GameObject load_prefab = Instantiate(Resources.Load("Prefabs/Confirm/DialogCharaTraining")) as GameObject;
			_confirm_training = load_prefab.GetComponent<ConfirmCharaTraining>();
			_confirm_training.Init(this);
			_confirm_buy.Init(this);
			_confirm_limit_up.Init(this);

			ScrollControlListBar _bar = _list.GetBar();
			if(_bar != null)
			{
				_bar.SetBarActive(false);
			}

			// Only index 1 of each tab pair gets a handler here; SetTab shows index 1 for the
			// inactive tab and index 0 for the active one.
			_tab_training[1].SetActionFunction(() => {
				SetTab(TAB.TRAINING);
			});

			_tab_buy[1].SetActionFunction(() => {
				SetTab(TAB.BUY);
			});

			_button_training.SetDecisionState(ButtonAction.State.NONE);
			_button_training.SetActionFunction(() => {
				_confirm_training.Open(a_man_id, GetSelectTrainingMenu().ToArray());
			});

			_button_sale.SetDecisionState(ButtonAction.State.NONE);
			_button_sale.SetActionFunction(() => {
				_confirm_buy.Open(GetBuyTrainingMenu());
			});

			_button_limit_up.SetDecisionState(ButtonAction.State.NONE);
			_button_limit_up.SetActionFunction(() => {
				// Passes the current _extend, the same value SortMenu shows after the slash as the
				// menu capacity.
				TrainingData ideal_condition_data = GameMgr.GetInstance().GetTrainingData();
				_confirm_limit_up.Open(ideal_condition_data._extend);
			});
		}

		/// <summary>
		/// With -1, the character redraw is skipped. The first call loads everything through
		/// GetData; later calls refill _menu_list from the stored data and force a re-sort in the
		/// current order so the existing units pick up the new values.
		/// </summary>
		public void UpdateData(int a_man_id = -1)
		{
			if(a_man_id != -1)
			{
				StdChara.CharaDataEx chara_data = GameMgr.GetInstance().GetCharaData(a_man_id);
				_navi_chara.SetChara(chara_data._chara_id, chara_data._pose, chara_data._costume, StdChara.FACE.BASIC, false, false);
			}

			if(_menu_list == null)
			{
				GetData();
			}
			else
			{
				TrainingData data = GameMgr.GetInstance().GetTrainingData();
				_menu_list.Clear();
				// ConvertAll(x => x) yields a new list holding the same menu references.
				_menu_list = new List<TrainingData.TrainingMenu>(data._menu_list.Values).ConvertAll(x => x);
				SortMenu(_sort, true);
			}
		}

		public void GetData()
		{
			// The result dialog is created on the first call and reused after that.
			if(_confirm_result == null)
			{
				GameObject load_prefab = Instantiate(Resources.Load("Prefabs/Confirm/DialogCharaTrainingResult")) as GameObject;
				_confirm_result = load_prefab.GetComponent<ConfirmCharaTrainingResult>();
				_confirm_result.Init(this, "CharaTraining");
			}

			StartCoroutine("GetDataCoroutine");
		}

		/// <summary>
		/// Order matters: server data, then item icons, then unit prefabs, then building the list
		/// and sorting. The indicator panel stays up until the sort is done.
		/// </summary>
		private IEnumerator GetDataCoroutine()
		{
			GameMgr.GetInstance().StartIndicatorPanel();

			// HTTP通信、データ要求
			_http_loader.Startup();
			_http_loader.AddRequest("get_chara_training",
									Common.GetWebServerURL("web/chara/get_chara_training.php"),
									new Dictionary<string, object> {},
									HttpRequest2.SIMPLE_MODE.NONE);

			_http_loader.StartRequest();
			// Polls once per frame until every queued request is complete.
			while(!_http_loader.IsCmpAll())
			{
				yield return 0;
			}
			Dictionary<string, object> ret_data = _http_loader.GetResponceData("get_chara_training");
			
			// The server's "training_data" replaces the stored TrainingData, and the rest of the
			// coroutine reads it back from GameMgr.
			GameMgr.GetInstance().SetTrainingData(new TrainingData(ret_data["training_data"]));

			// アイテムアイコンを先にロードしておく
			List<int> loaded_item_list = new List<int>();
			TrainingData training_data = GameMgr.GetInstance().GetTrainingData();
			// Collects distinct item ids so each icon is requested once; for example, three menus
			// mapping to one item id cause a single load.
			foreach(TrainingData.TrainingMenu menu_data in training_data._menu_list.Values)
			{
				int item_id = ItemManager.TrainingMenuId2ItemId(menu_data._menu);
				if( !loaded_item_list.Contains(item_id) )
				{
					loaded_item_list.Add( item_id );
				}
			}
			
			foreach(int item_id in loaded_item_list)
			{
				GameAssetMgr.GetInstance().StartLoadAsset_Item(this, item_id, "CharaTraining");
			}
			// Waits on the "CharaTraining" tag that each item load above was started with.
			while( ! GameAssetMgr.GetInstance().IsEndLoadAsset("CharaTraining") )
			{
				yield return 0;
			}
			training_data = GameMgr.GetInstance().GetTrainingData();
			_menu_list = new List<TrainingData.TrainingMenu>(training_data._menu_list.Values).ConvertAll(x => x);

			Dictionary<int, ResourceRequest> request_list = new Dictionary<int, ResourceRequest>();
			foreach(var data in _menu_list)
			{
				// Starts one async load of the same prefab per menu, keyed by _man_id; a repeated
				// _man_id would make Add throw.
				request_list.Add(data._man_id, Resources.LoadAsync("Prefabs/Chara/CharaTrainingMenuUnit"));
			}
			
			yield return 0;
			while(true)
			{
				bool loaded = true;
				foreach(ResourceRequest request in request_list.Values)
				{
					if(!request.isDone)
					{
						loaded = false;
						break;
					}
				}
				
				if(loaded)
				{
					break;
				}
				
				yield return 0;
			}
			yield return 0;

			// Resets the list count to zero so SetObjectParam places each new unit at the next
			// index.
			_list.SetNum(0);
			_list_camera.SetTarget(_list);
			_list_data = new Dictionary<int, CharaTrainingMenuUnit>();
			foreach(var data in _menu_list)
			{
				GameObject load_prefab = Instantiate(request_list[data._man_id].asset) as GameObject;
				_list.SetObjectParam(ref load_prefab, _list.GetNum());

				var content = load_prefab.GetComponent<CharaTrainingMenuUnit>();
				// Each unit is initialised with StdChara._man_id and the current tab.
				content.Init(data, StdChara._man_id, GetTab(), this);
				_list.AddNum(content.gameObject);
				_list_data.Add(data._man_id, content);
			}

			ScrollControlListBar _bar = _list.GetBar();
			if(_bar != null)
			{
				_bar.SetScale();
			}
				
			// Because _sort is still NONE, this call always runs; it lays out the units and fills
			// the counters.
			SortMenu(SORT.GET_TIME_DESC);

			GameMgr.GetInstance().EndIndicatorPanel();

			// Disables limit-up once the dialog reports that the extend limit is reached.
			_button_limit_up._invalid_flg = _confirm_limit_up.IsExtendMax();

			_loaded = true;
		}

		/// <summary>
		/// a_update forces a full relayout even when the order is unchanged, which UpdateData needs
		/// after the data is refreshed.
		/// </summary>
		public void SortMenu(SORT a_sort, bool a_update = false)
		{
			if(_sort == a_sort && !a_update)
			{
				return;
			}
			
			_sort = a_sort;

			List<int> sort_list = new List<int>();

			switch(_sort)
			{
				// Sorts by _menu descending. Every branch breaks ties by _man_id ascending so that
				// the order is repeatable.
				case SORT.NONE:
				{
					_menu_list.Sort((TrainingData.TrainingMenu a, TrainingData.TrainingMenu b) => {
						if(a._menu > b._menu)	return -1;
						if(a._menu < b._menu)	return 1;

						return a._man_id - b._man_id;
					});
					break;
				}

				case SORT.GET_TIME_DESC:
				{
					_menu_list.Sort((TrainingData.TrainingMenu a, TrainingData.TrainingMenu b) => {
						// Get times become longs, so a newer entry has the larger value and sorts
						// first.
						long diff = ( TimeManager.String2Long(a._get_time) - TimeManager.String2Long(b._get_time) );
						if(diff > 0)	return -1;
						if(diff < 0)	return 1;

						return a._man_id - b._man_id;
					});
					break;
				}
				case SORT.SHOOT_DESC:
				{
					_menu_list.Sort((TrainingData.TrainingMenu a, TrainingData.TrainingMenu b) => {
						if(a._param._shoot > b._param._shoot)	return -1;
						if(a._param._shoot < b._param._shoot)	return 1;
						
						return a._man_id - b._man_id;
					});
					break;
				}

				case SORT.DRIBBLE_DESC:
				{
					_menu_list.Sort((TrainingData.TrainingMenu a, TrainingData.TrainingMenu b) => {
						if(a._param._dribble > b._param._dribble)	return -1;
						if(a._param._dribble < b._param._dribble)	return 1;
						
						return a._man_id - b._man_id;
					});
					break;
				}
				case SORT.PASS_DESC:
				{
					_menu_list.Sort((TrainingData.TrainingMenu a, TrainingData.TrainingMenu b) => {
						if(a._param._pass > b._param._pass)	return -1;
						if(a._param._pass < b._param._pass)	return 1;
						
						return a._man_id - b._man_id;
					});
					break;
				}

				case SORT.TECHNIC_DESC:
				{
					_menu_list.Sort((TrainingData.TrainingMenu a, TrainingData.TrainingMenu b) => {
						if(a._param._technic > b._param._technic)	return -1;
						if(a._param._technic < b._param._technic)	return 1;
						
						return a._man_id - b._man_id;
					});
					break;
				}
			}

			foreach(TrainingData.TrainingMenu menu_data in _menu_list)
			{
				// Menus whose _menu is -1 are left out of the visible list, and their units are
				// hidden below.
				if(menu_data._menu == -1)
				{
					continue;
				}
				sort_list.Add(menu_data._man_id);
			}

			_list.SetNum(0);

			foreach(var man_id in sort_list)
			{
				_list_data[man_id].UpdateData(StdChara._man_id, GetTab());

				_list_data[man_id].gameObject.SetActive(true);
				// The position comes from the count before AddNum increments it; for example, the
				// third visible unit goes to GetListPos(2).
				_list_data[man_id].gameObject.transform.localPosition = _list.GetListPos(_list.GetNum());
				_list.AddNum(_list_data[man_id].gameObject);
			}

			ScrollControlListBar _bar = _list.GetBar();
			if(_bar != null)
			{
				_bar.SetScale();
			}

			// Each unit not shown is hidden and has its buy flag and training state cleared, so it
			// no longer counts toward the total or the selection.
			foreach(int man_id in _list_data.Keys)
			{
				if(System.Array.IndexOf(sort_list.ToArray(), man_id) != -1)
				{
					continue;
				}

				_list_data[man_id].gameObject.SetActive(false);
				_list_data[man_id].SetBuy(false);
				_list_data[man_id].SetTraining(CharaTrainingMenuUnit.BUTTON_STATE.NONE);
			}

			// Scrolls back to the top after every relayout.
			_list.SetPosY_fromRate(0, true, true);

			// Shows the visible count over the capacity, for example "12" and "/20".
			_text_menu_num.SetText(_list.GetNum().ToString(), 0, false);
			TrainingData data = GameMgr.GetInstance().GetTrainingData();
			_text_menu_max.SetText("/" + data._extend, 0, false);

			// Runs after the hidden units are cleared, so only the shown units count.
			UpdateTrainingState();
			UpdateTotalPrice();

			for(int i = 0; i < _button_sort._renderer.Length; i++)
			{
				// Only the renderer whose index equals the current sort value is active.
				_button_sort._renderer[i].gameObject.SetActive(i == (int)_sort);
			}
		}

		public void OpenConfirmTraining(int a_man_id, int[] a_menu_man_id)
		{
			_confirm_training.Open(a_man_id, a_menu_man_id);
		}

		public void OpenConfirmTrainingResult(List<string> a_menu_ssp_name)
		{
			_confirm_result.Open(a_menu_ssp_name);
		}

		public enum TAB
		{
			TRAINING = 0,
			BUY,
		}

		private TAB		_tab = TAB.TRAINING; 

		public TAB GetTab()
		{
			return _tab;
		}

		public void SetTab(TAB a_tab)
		{
			_tab = a_tab;

			// UpdateData re-sorts with the update flag, so each unit's UpdateData switches to the
			// panels for the new tab.
			UpdateData();

			_tab_training[0].gameObject.SetActive(_tab == TAB.TRAINING);
			_tab_training[1].gameObject.SetActive(_tab != TAB.TRAINING);

			_tab_buy[0].gameObject.SetActive(_tab == TAB.BUY);
			_tab_buy[1].gameObject.SetActive(_tab != TAB.BUY);
		}

		/// <summary>
		/// Clears the picks by turning ON into OFF; units in NONE or MAX are left as they are.
		/// </summary>
		public void ResetTrainingState()
		{
			foreach(var data in _list_data.Values)
			{
				if(data.GetTraining() == CharaTrainingMenuUnit.BUTTON_STATE.ON)
				{
					data.SetTraining(CharaTrainingMenuUnit.BUTTON_STATE.OFF);
				}
			}
		}

		/// <summary>
		/// When SAME_TRAINING_MENU_MAX (5) menus are picked, every OFF unit becomes MAX so no more
		/// can be chosen; below 5, MAX units go back to OFF. Each SetTraining call re-enters this
		/// method, and this stops because a pass only changes units still in OFF or MAX.
		/// </summary>
		public void UpdateTrainingState()
		{
			List<int> select_menu_list = GetSelectTrainingMenu();
			if(select_menu_list.Count >= SAME_TRAINING_MENU_MAX)
			{
				foreach(var data in _list_data.Values)
				{
					if(data.GetTraining() == CharaTrainingMenuUnit.BUTTON_STATE.OFF)
					{
						data.SetTraining(CharaTrainingMenuUnit.BUTTON_STATE.MAX);
					}
				}
			}
			else
			{
				foreach(var data in _list_data.Values)
				{
					if(data.GetTraining() == CharaTrainingMenuUnit.BUTTON_STATE.MAX)
					{
						data.SetTraining(CharaTrainingMenuUnit.BUTTON_STATE.OFF);
					}
				}
			}
			// The training button is disabled when nothing is picked.
			_button_training._invalid_flg = select_menu_list.Count == 0;
		}

		/// <summary>
		/// Returns the _man_id of every unit in the ON state, skipping menus whose _menu is -1.
		/// </summary>
		private List<int> GetSelectTrainingMenu()
		{
			List<int> ret = new List<int>();

			foreach(var data in _list_data.Values)
			{
				if(data.GetMenuData()._menu == -1)
				{
					continue;
				}

				if(data.GetTraining() != CharaTrainingMenuUnit.BUTTON_STATE.ON)
				{
					continue;
				}

				ret.Add(data.GetMenuData()._man_id);
			}

			return ret;
		}

		/// <summary>
		/// Each SetBuy(false) also makes the unit call UpdateTotalPrice.
		/// </summary>
		public void ResetBuyFlg()
		{
			foreach(var data in _list_data.Values)
			{
				if(data.GetBuy())
				{
					data.SetBuy(false);
				}
			}
		}

		private int		_total_price = 0;

		/// <summary>
		/// Sums _buy_price over the marked units; for example, 300 plus 500 shows 800. The sale
		/// button is enabled only when the total is above zero.
		/// </summary>
		public void UpdateTotalPrice()
		{
			_total_price = 0;

			foreach(var data in _list_data.Values)
			{
				if(!data.GetBuy())
				{
					continue;
				}
				
				_total_price += data.GetMenuData()._buy_price;
			}
			
			_text_total_sale.SetText(_total_price.ToString(), 0, true);
			_number_g.updateDisp();
			_button_sale._invalid_flg = _total_price <= 0;
		}

		/// <summary>
		/// Builds the list of marked menus that the buy dialog receives.
		/// </summary>
		private List<TrainingData.TrainingMenu> GetBuyTrainingMenu()
		{
			List<TrainingData.TrainingMenu> ret = new List<TrainingData.TrainingMenu>();
			
			foreach(var data in _list_data.Values)
			{
				if(!data.GetBuy())
				{
					continue;
				}

				ret.Add(data.GetMenuData());
			}
			
			return ret;
		}
		#pragma warning disable 219
		/// <summary>
		/// The largest number of menus that can be picked at once.
		/// </summary>
		private const int			SAME_TRAINING_MENU_MAX = 5;
		#pragma warning restore
		/// <summary>
		/// The loader is reused; GetDataCoroutine calls Startup before adding each request.
		/// </summary>
		private HttpLoader _http_loader = new HttpLoader();
	}
}
