/*
 * Implements the friend match flow. The top window fetches the candidate opponents and three ID
 * lists (registered, friends, history) in one request, caches each opponent's user data on the
 * root, and hands the lists to three list windows. Each list window builds one row per ID from
 * that cache. Tapping a cached user stores it as the selected opponent and moves to team edit.
 * IsOKStartWnd on the top window stays false until the request is parsed, and the registered list
 * can also add an ID typed into an immediate-mode text field.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameLib;

namespace League2Select
{
	/// <summary>
	/// フレンドマッチの入口：相手の候補（ID登録・フレンド・対戦履歴）を受け取り、一覧を選ぶ
	/// [league2/exe_matching_exhibition_game.php（exhibition_id=5001）]
	/// </summary>
	public class SubWnd_FriendMatchTop : SubWnd
	{
		private Main_League2Select	_root;
		/// <summary>
		/// False from InitWnd until the loading coroutine finishes; IsOKStartWnd reports it.
		/// </summary>
		private bool				_is_setup;

		public void Startup(Main_League2Select root)
		{
			_root	= root;
			gameObject.SetActive(false);
			SetButton<SubWnd_FriendMatchRegist>("btn_regist");
			SetButton<SubWnd_FriendMatchFriend>("btn_friend");
			SetButton<SubWnd_FriendMatchResult>("btn_history");
		}

		private void SetButton<T>(string name) where T : SubWnd
		{
			Common.GetFindGameObj_formPath(gameObject, name).GetComponent<ButtonAction>().SetActionFunction(() =>
			{
				T	wnd	= _root.GetSubWndClass<T>();
				// Records on the root which list window was opened before moving to it.
				_root.friendmatch_select_mode	= wnd;
				_root.SetMoveWnd(wnd);
			});
		}

		public void InitWnd(Exhibition2DataM exhibition_data_m)
		{
			_is_setup	= false;
		}

		public override void StartupWnd()
		{
			// Started on the root rather than on this object, which Startup deactivated; Unity
			// does not run coroutines on an inactive GameObject.
			_root.StartCoroutine(tmp_startup_loading());
		}

		private IEnumerator tmp_startup_loading()
		{
			HttpLoader	http_loader	= new HttpLoader();
			http_loader.Startup();
			http_loader.AddRequest("exe_matching_exhibition_game", Common.GetWebServerURL("web/league2/exe_matching_exhibition_game.php"), new Dictionary<string, object>{ { "exhibition_id", _root.GetSelectExhibitionId() } });
			http_loader.StartRequest();
			// Polls once per frame until every queued request is complete.
			while(! http_loader.IsCmpAll())
			{
				yield return null;
			}
			Dictionary<string, object>	res	= http_loader.GetResponceData("exe_matching_exhibition_game");
			// User records arrive as the values of a dictionary; each becomes a
			// League2UserInfoData cached on the root so the list windows can look it up by ID.
			foreach(object node in ((IDictionary<string, object>)res["target_user_data_ary"]).Values)
			{
				League2UserInfoData	data	= new League2UserInfoData();
				data.SetData_fromMetaObj((IDictionary<string, object>)node);
				_root.SetUserDataCache(data);
			}
			// All three lists are filled here, after the cache, so each list's StartWnd finds its
			// users already cached.
			_root.GetSubWndClass<SubWnd_FriendMatchRegist>().SetUserIdList(res["regist_user_id_ary"]);
			_root.GetSubWndClass<SubWnd_FriendMatchFriend>().SetUserIdList(res["friend_user_id_ary"]);
			_root.GetSubWndClass<SubWnd_FriendMatchResult>().SetUserIdList(res["history_user_id_ary"]);
			// Set last, so an exception while parsing above stops the coroutine and leaves the
			// window not ready.
			_is_setup	= true;
		}

		public override bool IsOKStartWnd()
		{
			return _is_setup;
		}

		public override void StartupMenu()
		{
			_root.SetCustomFooterMenu(() => { MovePrevWnd(); }, "友誼賽");
		}

		public override void MovePrevWnd(int param_val = 0, params object[] param_obj_ary)
		{
			SubWnd_ExhibitionSelect	wnd	= _root.GetSubWndClass<SubWnd_ExhibitionSelect>();
			wnd.InitWnd();
			_root.SetMoveWnd_Quick(wnd);
		}
	}

	/// <summary>
	/// フレンドマッチの相手の一覧（押すとその相手とデッキ選びへ）
	/// </summary>
	public class SubWnd_FriendMatchList : SubWnd
	{
		protected Main_League2Select	_root;
		protected List<int>				_user_id_list	= new List<int>();
		private List<GameObject>		_row_list		= new List<GameObject>();

		public void Startup(Main_League2Select root)
		{
			_root	= root;
			gameObject.SetActive(false);
		}

		public void SetUserIdList(object id_ary)
		{
			// Replaces the previous IDs. Each value is parsed from its text form, so 12345 and
			// "12345" both give 12345.
			_user_id_list.Clear();
			foreach(object id in ((IDictionary<string, object>)id_ary).Values)
			{
				_user_id_list.Add(int.Parse(id.ToString()));
			}
		}

		/// <summary>
		/// Row template; the friend list overrides it and the history list keeps this one.
		/// </summary>
		protected virtual GameObject GetSrcRow()
		{
			return _root.GetSrcExhibitionFriendMatchRegistOne();
		}

		public override void StartWnd()
		{
			// Rows from the previous opening are destroyed first, so reopening or registering a
			// new ID does not duplicate them.
			for(int i = 0; i < _row_list.Count; i++)
			{
				Destroy(_row_list[i]);
			}
			_row_list.Clear();
			GameObject	list_obj	= Common.GetFindGameObj_formPath(gameObject, "List");
			foreach(int user_id in _user_id_list)
			{
				League2UserInfoData	user_data	= _root.GetUserDataCache(user_id);
				GameObject			row			= GameObject.Instantiate(GetSrcRow()) as GameObject;
				row.SetActive(true);
				row.transform.SetParent(list_obj.transform, false);
				Common.SetFindTextVal2(row, "_dytext_user_id", "ID:" + user_id);
				// An ID missing from the cache still gets a row with its ID and "-" as the name,
				// but no level, icon or tap action is set for it.
				Common.SetFindTextVal2(row, "_dytext_owner_name", user_data != null ? user_data.GetOwnerName() : "-");
				if(user_data != null)
				{
					Common.SetFindTextVal2(row, "_dytext_owner_lv", user_data.GetOwnerLvStr());
					Common.GetFindGameObj_formPath(row, "Icon").GetComponent<ObjectIcon>().SetIcon(ObjectIcon.TYPE.CHARA_ICON, ObjectIcon.SIZE.SIZE_76, user_data.GetCaptainCharaId(), user_data.GetCaptainCharaPose(), user_data.GetCaptainCharaCostume(), ObjectIcon.FRAME.TOUCH);
					// The lambda captures this iteration's user_data, so each row selects its own
					// user.
					Common.Add_OR_GetComponent<ButtonAction>(row).SetActionFunction(() => { SetSelectUser(user_data); });
				}
				_row_list.Add(row);
			}
			base.StartWnd();
		}

		public override void StartWnd_Quick()
		{
			// A quick switch back rebuilds the rows as well, which picks up IDs registered in the
			// meantime.
			StartWnd();
		}

		/// <summary>
		/// 相手を決めた：デッキ選びへ
		/// </summary>
		private void SetSelectUser(League2UserInfoData user_data)
		{
			// Unlike the exhibition path, a concrete opponent is stored before moving to team
			// edit.
			_root.SetSelectExhibitionUserData(user_data);
			SubWnd_TeamEdit	wnd	= _root.GetSubWndClass<SubWnd_TeamEdit>();
			wnd.InitWnd(false);
			_root.SetMoveWnd(wnd);
		}

		public override void StartupMenu()
		{
			_root.SetCustomFooterMenu(() => { MovePrevWnd(); }, "請選擇友誼賽的對手");
		}

		public override void MovePrevWnd(int param_val = 0, params object[] param_obj_ary)
		{
			_root.SetMoveWnd_Quick(_root.GetSubWndClass<SubWnd_FriendMatchTop>());
		}
	}

	/// <summary>
	/// IDで相手を登録する一覧（登録はシーンを出るときに exe_friendmatch_data.php で送る）
	/// </summary>
	public class SubWnd_FriendMatchRegist : SubWnd_FriendMatchList
	{
		/// <summary>
		/// Text from the OnGUI field, capped at 10 characters by GUI.TextField.
		/// </summary>
		private string	_input_id	= string.Empty;

		void Start()
		{
			Common.GetFindGameObj_formPath(gameObject, "btn_regist").GetComponent<ButtonAction>().SetActionFunction(() =>
			{
				int	user_id;
				// Non-numeric text and IDs already in the list are ignored, and the field is
				// cleared either way. For example, "00123" parses to 123 and is added unless 123
				// is already listed.
				if(int.TryParse(_input_id, out user_id) && ! _user_id_list.Contains(user_id))
				{
					// Records the registration on the root, then updates and redraws the local
					// list directly.
					_root.AddFriendMatchRegist("regist", user_id);
					_user_id_list.Add(user_id);
					StartWnd();
				}
				_input_id	= string.Empty;
			});
		}

		void OnGUI()
		{
			// Position and size are fractions of the screen: on a 1000x2000 screen the box sits at
			// x 300, y 400 and is 400 by 160.
			_input_id	= GUI.TextField(new Rect(Screen.width * 0.3f, Screen.height * 0.2f, Screen.width * 0.4f, Screen.height * 0.08f), _input_id, 10);
		}
	}

	/// <summary>
	/// フレンドから相手を選ぶ一覧
	/// </summary>
	public class SubWnd_FriendMatchFriend : SubWnd_FriendMatchList
	{
		protected override GameObject GetSrcRow()
		{
			return _root.GetSrcExhibitionFriendMatchFriendOne();
		}
	}

	/// <summary>
	/// フレンドマッチの対戦履歴から相手を選ぶ一覧
	/// </summary>
	public class SubWnd_FriendMatchResult : SubWnd_FriendMatchList
	{
	}
}
