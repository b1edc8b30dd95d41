/*
 * Loads everything for the selected league and division in one request: the owners offering rental
 * players, their players, each owner's deepest division, the friend IDs and the opponent's data.
 * It then lists one row per owner. Tapping a row, or the no-rental button with nulls, stores the
 * choice on the root and moves to team edit with InitWnd(true), and back returns quickly to
 * division confirm. IsOKStartWnd stays false until loading finishes, and the getters expose the
 * loaded data and the selection.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameLib;

namespace League2Select
{
	/// <summary>
	/// 借りる選手（他のオーナーの貸し出し選手）を選ぶウインドウ。対戦相手もここで受け取る
	/// [league2/get_rental_data.php]
	/// </summary>
	public class SubWnd_RentalSelect : SubWnd
	{
		private Main_League2Select				_root;
		/// <summary>
		/// False from InitWnd until the loading coroutine finishes.
		/// </summary>
		private bool							_is_setup;
		private List<League2UserInfoData>		_rental_user_data_list	= new List<League2UserInfoData>();
		private List<StdChara.CharaDataEx>		_rental_chara_data_list	= new List<StdChara.CharaDataEx>();
		/// <summary>
		/// Maps an owner user ID to "leagueId:divisionId" text, which GetRentalUserDeepestDivisionM
		/// parses on demand.
		/// </summary>
		private Dictionary<int, string>			_rental_user_id_deepest_division_id_map	= new Dictionary<int, string>();
		private List<int>						_friend_id_list			= new List<int>();
		private League2UserInfoData				_target_user_data;
		private StdChara.CharaDataEx			_select_chara_data;
		private List<GameObject>				_row_list				= new List<GameObject>();

		public List<int>						GetFriendIdList()			{ return _friend_id_list; }
		public List<StdChara.CharaDataEx>		GetRentalCharaDataList()	{ return _rental_chara_data_list; }
		public List<League2UserInfoData>		GetRentalUserDataList()		{ return _rental_user_data_list; }
		public League2UserInfoData				GetTargetUserData()			{ return _target_user_data; }
		public StdChara.CharaDataEx				GetSelectRentalCharaData()	{ return _select_chara_data; }

		public void Startup(Main_League2Select root)
		{
			_root	= root;
			gameObject.SetActive(false);
			Common.GetFindGameObj_formPath(gameObject, "btn_no_rental").GetComponent<ButtonAction>().SetActionFunction(() => { SetSelectRental(null, null); });
		}

		public void InitWnd()
		{
			_is_setup	= false;
		}

		/// <summary>
		/// 借り入れ先のオーナーが一番進んでいるディビジョン（"リーグID:ディビジョンID"）.
		/// </summary>
		public League2DivisionDataM GetRentalUserDeepestDivisionM(int user_id)
		{
			// An owner with no entry yields null, and the row then shows an empty division name.
			if(! _rental_user_id_deepest_division_id_map.ContainsKey(user_id))
			{
				return null;
			}
			// "3:2" splits into league 3 and division 2 for the master lookup, so the stored text
			// must contain a colon.
			string[]	ary	= _rental_user_id_deepest_division_id_map[user_id].Split(':');
			return GameMgr.GetInstance().GetLeagueDivisionDataM(int.Parse(ary[0]), int.Parse(ary[1]));
		}

		public override void StartupWnd()
		{
			// Started on the root because Startup deactivated this object, and Unity does not run
			// coroutines on an inactive GameObject.
			_root.StartCoroutine(tmp_startup_loading());
		}

		private IEnumerator tmp_startup_loading()
		{
			HttpLoader	http_loader	= new HttpLoader();
			http_loader.Startup();
			Dictionary<string, object>	query	= new Dictionary<string, object>();
			query["league_id"]		= _root.GetSelectLeagueId();
			query["division_id"]	= _root.GetSelectDivisionId();
			http_loader.AddRequest("get_rental_data", Common.GetWebServerURL("web/league2/get_rental_data.php"), query);
			http_loader.StartRequest();
			while(! http_loader.IsCmpAll())
			{
				yield return null;
			}
			Dictionary<string, object>	res	= http_loader.GetResponceData("get_rental_data");
			// Every collection is cleared before refilling, so reopening the window replaces the
			// data instead of appending to it.
			_rental_user_data_list.Clear();
			_rental_chara_data_list.Clear();
			_rental_user_id_deepest_division_id_map.Clear();
			_friend_id_list.Clear();
			foreach(object node in ((IDictionary<string, object>)res["rental_user_data_ary"]).Values)
			{
				League2UserInfoData	data	= new League2UserInfoData();
				data.SetData_fromMetaObj((IDictionary<string, object>)node);
				_rental_user_data_list.Add(data);
			}
			foreach(object node in ((IDictionary<string, object>)res["rental_chara_data_ary"]).Values)
			{
				// Players are kept in one flat list and matched to owners later by _user_id.
				_rental_chara_data_list.Add(new StdChara.CharaDataEx((Dictionary<string, object>)node, true));
			}
			foreach(KeyValuePair<string, object> node in (IDictionary<string, object>)res["rental_user_id_deepest_division_id_map"])
			{
				// Keys arrive as text and are parsed to int, and values are stored in their string
				// form.
				_rental_user_id_deepest_division_id_map[int.Parse(node.Key)]	= node.Value.ToString();
			}
			foreach(object node in ((IDictionary<string, object>)res["friend_id_ary"]).Values)
			{
				_friend_id_list.Add(int.Parse(node.ToString()));
			}
			// The opponent for the coming match comes from this same response and is rebuilt on
			// each load.
			_target_user_data	= new League2UserInfoData();
			_target_user_data.SetData_fromMetaObj((IDictionary<string, object>)res["target_user_data"]);
			_is_setup	= true;
		}

		public override bool IsOKStartWnd()
		{
			return _is_setup;
		}

		public override void StartWnd()
		{
			// Rows from the previous opening are destroyed so reopening does not duplicate them.
			for(int i = 0; i < _row_list.Count; i++)
			{
				Destroy(_row_list[i]);
			}
			_row_list.Clear();
			GameObject	list_obj	= Common.GetFindGameObj_formPath(gameObject, "List");
			for(int i = 0; i < _rental_user_data_list.Count; i++)
			{
				League2UserInfoData		user_data	= _rental_user_data_list[i];
				// Each owner's row uses the first player whose _user_id matches the owner and
				// reads the name and icon from it.
				StdChara.CharaDataEx	chara_data	= _rental_chara_data_list.Find(chara => chara._user_id == user_data.GetOwnerUserId());
				League2DivisionDataM	division_m	= GetRentalUserDeepestDivisionM(user_data.GetOwnerUserId());
				GameObject				row			= GameObject.Instantiate(_root.GetSrcLeagueRentalOne()) as GameObject;
				row.SetActive(true);
				row.transform.SetParent(list_obj.transform, false);
				Common.SetFindTextVal2(row, "_dytext_owner_name", user_data.GetOwnerName());
				Common.SetFindTextVal2(row, "_dytext_owner_lv", user_data.GetOwnerLvStr());
				Common.SetFindTextVal2(row, "_dytext_division", division_m != null ? division_m._name : string.Empty);
				Common.SetFindTextVal2(row, "_dytext_chara_name", chara_data._name);
				// The friend mark shows only when the owner's ID is in the loaded friend list.
				Common.GetFindGameObj_formPath(row, "friend_mark").SetActive(_friend_id_list.Contains(user_data.GetOwnerUserId()));
				Common.GetFindGameObj_formPath(row, "Icon").GetComponent<ObjectIcon>().SetIcon(chara_data, ObjectIcon.SIZE.SIZE_96, ObjectIcon.FRAME.TOUCH, true);
				// Captures this iteration's owner and player, so each row selects its own pair.
				Common.Add_OR_GetComponent<ButtonAction>(row).SetActionFunction(() => { SetSelectRental(user_data, chara_data); });
				_row_list.Add(row);
			}
			base.StartWnd();
		}

		/// <summary>
		/// 借りる選手を決めた（nullなら借りない）
		/// </summary>
		private void SetSelectRental(League2UserInfoData owner_user_data, StdChara.CharaDataEx chara_data)
		{
			// Null means no rental. The choice is kept here for GetSelectRentalCharaData and is
			// also handed to the root.
			_select_chara_data	= chara_data;
			_root.SetSelectRentalChara(owner_user_data, chara_data);
			MoveNextWnd();
		}

		public override void StartupMenu()
		{
			_root.SetCustomFooterMenu(() => { MovePrevWnd(); }, "請選擇要借用的選手");
		}

		public override void MoveNextWnd(int param_val = 0, params object[] param_obj_ary)
		{
			SubWnd_TeamEdit	wnd	= _root.GetSubWndClass<SubWnd_TeamEdit>();
			// Passes true, whereas the exhibition, friend match and team battle paths call
			// InitWnd(false).
			wnd.InitWnd(true);
			_root.SetMoveWnd(wnd);
		}

		public override void MovePrevWnd(int param_val = 0, params object[] param_obj_ary)
		{
			_root.SetMoveWnd_Quick(_root.GetSubWndClass<SubWnd_DivisionConfirm>());
		}

		public override bool IsShowMotivation()
		{
			return true;
		}
	}
}
