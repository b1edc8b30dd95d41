/*
 * Builds one symbol per league in the root's list and routes taps on their divisions. The division
 * currently being challenged goes to the confirm window, any other division with player data asks
 * the root for a change-division message, and a division without data does nothing. If the scene
 * has at least three parameters, parameters 1 and 2 pick a division that is marked as being played
 * and is opened automatically one frame after the window starts. League2DivisionOne draws one
 * division's state and win points and forwards its tap to SetSelectDivision.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace League2Select
{
	/// <summary>
	/// リーグとディビジョン（等階）を選ぶウインドウ
	/// </summary>
	public class SubWnd_LeagueSelect : SubWnd
	{
		private Main_League2Select		_root;
		private List<League2SymbolOne>	_symbol_list	= new List<League2SymbolOne>();
		private League2DivisionDataM	_open_division_m;		// 開いたらすぐ確認へ進むディビジョン

		public void Startup(Main_League2Select root)
		{
			_root	= root;
			gameObject.SetActive(false);
		}

		/// <summary>
		/// 開催中のリーグのシンボルを作る（シーン引数%0%リーグ%ディビジョンなら、そのディビジョンを次に挑むものにして、開いたら確認へ進む）
		/// </summary>
		public void InitWnd()
		{
			GameObject	list_obj	= Common.GetFindGameObj_formPath(gameObject, "SymbolList");
			List<League2DataM>	league_list	= _root.GetLeagueDataMList();
			for(int i = 0; i < league_list.Count; i++)
			{
				GameObject	obj		= GameObject.Instantiate(_root.GetSrcLeagueSymbolOne()) as GameObject;
				obj.SetActive(true);
				obj.transform.SetParent(list_obj.transform, false);
				League2SymbolOne	one	= obj.AddComponent<League2SymbolOne>();
				one.Startup(_root, this, league_list[i]);
				_symbol_list.Add(one);
			}
			// Parameter 0 is not read here; parameters 1 and 2 are passed to the root's division
			// lookup.
			if(_root.GetParamNum() >= 3)
			{
				League2DivisionDataM	division_m	= _root.GetDivisionDataM(_root.GetParamInt(1), _root.GetParamInt(2));
				// The division's league must be among the symbols built above, because Find
				// returns null when no symbol matches.
				League2SymbolOne		symbol		= _symbol_list.Find(one => one.GetLeagueId() == division_m._league_id);
				symbol.SetPrePlaying(division_m.GetDivisionDataI());
				_open_division_m	= division_m;
			}
		}

		/// <summary>
		/// ディビジョンを選んだ：次に挑むものなら確認へ、他の解放済みのものなら挑戦し直すかを聞く
		/// </summary>
		public void SetSelectDivision(League2DivisionDataM division_m)
		{
			// IsPlaying(true) marks the division being challenged; only that one becomes the
			// root's selected division and goes to confirmation.
			if(division_m.IsPlaying(true))
			{
				_root.SetSelectLeagueDivision(division_m);
				SubWnd_DivisionConfirm	wnd	= _root.GetSubWndClass<SubWnd_DivisionConfirm>();
				wnd.InitWnd(division_m);
				_root.SetMoveWnd(wnd);
			}
			else if(division_m.GetDivisionDataI() != null)
			{
				_root.SetDivisionChangeMsg(division_m, _root.GetFindPlayDivisionDataI(division_m._league_id), null);
			}
		}

		public override void StartWnd()
		{
			for(int i = 0; i < _symbol_list.Count; i++)
			{
				_symbol_list[i].UpdateParam();
			}
			base.StartWnd();
			// Called after base.StartWnd, so the window has already switched in when the delayed
			// selection runs.
			if(_open_division_m != null)
			{
				StartCoroutine(tmp_open_division());
			}
		}

		/// <summary>
		/// このウインドウに切り替わった次のフレームで、ディビジョンの確認へ進む
		/// </summary>
		private IEnumerator tmp_open_division()
		{
			yield return null;
			SetSelectDivision(_open_division_m);
			// Cleared so that later returns to this window do not reopen the confirm window.
			_open_division_m	= null;
		}

		public override void StartupMenu()
		{
			_root.SetCustomFooterMenu(null, "請選擇要挑戰的聯盟");
		}

		public override bool IsShowMotivation()
		{
			return true;
		}
	}

	/// <summary>
	/// リーグのシンボルの中のディビジョン1つ（次に挑む・優勝済み・解放済み・未解放）
	/// </summary>
	public class League2DivisionOne : MonoBehaviour
	{
		private SubWnd_LeagueSelect		_sub_wnd;
		private League2DivisionDataM	_division_m;

		public League2DivisionDataM GetDivisionDataM() { return _division_m; }

		public void Startup(Main_League2Select root, SubWnd_LeagueSelect sub_wnd, League2SymbolOne symbol, League2DivisionDataM division_m)
		{
			_sub_wnd	= sub_wnd;
			_division_m	= division_m;
			Common.SetFindTextVal2(gameObject, "_dytext_name", division_m._name);
			Common.Add_OR_GetComponent<ButtonAction>(gameObject).SetActionFunction(() => { _sub_wnd.SetSelectDivision(_division_m); });
			UpdateParam();
		}

		public void UpdateParam()
		{
			// No instance data means locked. Otherwise, playing takes priority over clear, and
			// clear over open.
			League2DivisionDataI	division_i	= _division_m.GetDivisionDataI();
			string					case_name	= "_case_lock";
			if(division_i != null)
			{
				case_name	= division_i.IsPlaying(true) ? "_case_playing" : division_i.IsClear() ? "_case_clear" : "_case_open";
			}
			GameObject	state_obj	= Common.GetFindGameObj_formPath(gameObject, "state");
			Common.SetActive_OneChild(state_obj, false);
			// Exactly one case child named by case_name is turned on after the reset above.
			GameObject	case_obj	= Common.GetFindGameObj_formPath(state_obj, case_name);
			case_obj.SetActive(true);
			if(division_i != null && division_i.IsPlaying(true))
			{
				// Shows progress toward promotion: 7 win points with a promote point of 10
				// displays "7/10".
				Common.SetFindTextVal2(case_obj, "_dytext_point", string.Format("{0}/{1}", division_i._now_win_point, _division_m._promote_point));
			}
		}
	}
}
