/*
 * Lets the user page through their own decks and pick one for a league match, then builds the
 * opponent's deck and hands both decks to the game-starting window. Startup wires the prev, next
 * and decide buttons once, and InitWnd can rebuild the deck list and go back to the first deck.
 * For an exhibition match with no opponent chosen yet, StartupWnd runs a matching request as a
 * coroutine, and IsOKStartWnd holds the window back until that request finishes. SetDeckIndex
 * wraps the index and redraws through StartWnd, and MoveNextWnd takes the opponent from the
 * exhibition selection or from the rental window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameLib;

namespace League2Select
{
	/// <summary>
	/// 試合に出すデッキを選ぶウインドウ（選手を押すと詳細）。決めると相手のデッキを作って試合開始準備へ
	/// </summary>
	public class SubWnd_TeamEdit : SubWnd, TeamEditTeam_IconActInterface
	{
		private Main_League2Select	_root;
		private TeamEditTeam		_team;
		private int					_deck_index;
		/// <summary>
		/// False only while the exhibition matching request is running; IsOKStartWnd reports it.
		/// </summary>
		private bool				_is_setup;

		public void Startup(Main_League2Select root)
		{
			_root	= root;
			gameObject.SetActive(false);
			_team	= Common.Add_OR_GetComponent<TeamEditTeam>(Common.GetFindGameObj_formPath(gameObject, "Team"));
			_team.Startup(0, this, true);
			_team.SetIconAction(this);
			// Each lambda captures its own step, so prev adds -1 and next adds +1 to whatever
			// _deck_index is at click time.
			foreach(int step in new int[] { -1, 1 })
			{
				ButtonAction	btn	= Common.GetFindGameObj_formPath(gameObject, step < 0 ? "btn_prev" : "btn_next").GetComponent<ButtonAction>();
				btn.SetDecisionState(ButtonAction.State.NONE);
				btn.SetActionFunction(() => { SetDeckIndex(_deck_index + step); });
			}
			Common.GetFindGameObj_formPath(gameObject, "btn_decide").GetComponent<ButtonAction>().SetActionFunction(() => { MoveNextWnd(); });
		}

		/// <summary>
		/// 初期化（is_reset：デッキを受信し直したものから作り直して1番目を選ぶ）
		/// </summary>
		public void InitWnd(bool is_reset)
		{
			if(is_reset)
			{
				_root.ResetUserDeck();
				_deck_index	= 0;
			}
		}

		/// <summary>
		/// 交流戦で相手が決まっていなければ、相手を探す（最初の相手と戦う）
		/// </summary>
		public override void StartupWnd()
		{
			// Outside exhibition mode, or once an exhibition opponent is already chosen, the
			// window is ready at once.
			_is_setup	= ! _root.IsExhibitionMode() || _root.GetSelectExhibitionUserData() != null;
			if(! _is_setup)
			{
				_root.StartCoroutine(tmp_matching());
			}
		}

		private IEnumerator tmp_matching()
		{
			HttpLoader	http_loader	= new HttpLoader();
			http_loader.Startup();
			http_loader.AddRequest("exe_matching_exhibition_game", Common.GetWebServerURL("web/league2/exe_matching_exhibition_game.php"), new Dictionary<string, object>{ { "exhibition_id", _root.GetSelectExhibitionId() } });
			http_loader.StartRequest();
			while(! http_loader.IsCmpAll())
			{
				yield return null;
			}
			// Only the first entry of target_user_data_ary becomes the opponent; the loop breaks
			// after it. If there is no entry, no opponent is set but _is_setup still turns true,
			// and MoveNextWnd later returns without moving.
			foreach(object node in ((IDictionary<string, object>)http_loader.GetResponceData("exe_matching_exhibition_game")["target_user_data_ary"]).Values)
			{
				League2UserInfoData	data	= new League2UserInfoData();
				data.SetData_fromMetaObj((IDictionary<string, object>)node);
				_root.SetSelectExhibitionUserData(data);
				break;
			}
			_is_setup	= true;
		}

		public override bool IsOKStartWnd()
		{
			return _is_setup;
		}

		private void SetDeckIndex(int index)
		{
			int	num	= _root.GetUserDeckDataList().Count;
			// Adding num before the modulo wraps in both directions: with 3 decks, index -1 gives
			// (-1+3)%3 = 2 and index 3 gives 0. The list must hold at least one deck, since num is
			// the divisor.
			_deck_index	= (index + num) % num;
			StartWnd();
		}

		public override void StartWnd()
		{
			League2DeckData	deck	= _root.GetUserDeckDataList()[_deck_index];
			// The deck number is shown 1-based.
			Common.SetFindTextVal2(gameObject, "_dytext_deck_no", (_deck_index + 1).ToString());
			_team.StartWnd(deck);
			// The event point is worked out from _team after _team.StartWnd has loaded this deck,
			// so these two steps must stay in this order.
			Common.SetFindTextVal2(gameObject, "_dytext_event_point", Common.GetValueCommaStr(_root.GetCalcEventTotalPoint(_team)));
			base.StartWnd();
		}

		public override void StartWnd_Quick()
		{
			StartWnd();
		}

		public override void StartupMenu()
		{
			_root.SetCustomFooterMenu(() => { MovePrevWnd(); }, "請選擇出場的隊伍");
		}

		/// <summary>
		/// デッキを決めた：借りた選手を入れ、相手のデッキを作って試合開始準備へ
		/// </summary>
		public override void MoveNextWnd(int param_val = 0, params object[] param_obj_ary)
		{
			League2DeckData			deck		= _root.GetUserDeckDataList()[_deck_index];
			League2UserInfoData		enemy		= _root.GetSelectExhibitionUserData();
			// Clears any rental character first, so a rental from an earlier pass does not stay on
			// the deck; in exhibition mode the deck goes in with no rental.
			deck.SetRentalChara(0, null);
			if(! _root.IsExhibitionMode())
			{
				SubWnd_RentalSelect		rental_wnd	= _root.GetSubWndClass<SubWnd_RentalSelect>();
				StdChara.CharaDataEx	rental		= rental_wnd.GetSelectRentalCharaData();
				if(rental != null)
				{
					deck.SetRentalChara(rental._user_id, rental);
				}
				// Outside exhibition mode the opponent comes from the rental window, replacing the
				// exhibition selection read above.
				enemy	= rental_wnd.GetTargetUserData();
			}
			if(enemy == null)
			{
				return;
			}
			_root.SetSelectDeckData(deck);

			int	enemy_id	= enemy.GetOwnerUserId();
			foreach(Dictionary<string, object> meta in enemy.GetCharaMetaList())
			{
				StdChara.CharaDataEx	chara	= new StdChara.CharaDataEx(meta, true);
				// An enemy character is added only if none with this owner id and _man_id is known
				// yet, so deciding again does not add it twice.
				if(_root.GetCharaDataEx_Enemy(enemy_id, chara._man_id) == null)
				{
					_root.AddTargetCharaData(chara);
				}
			}
			// The enemy deck looks up each man_id through GetCharaDataEx_Enemy, which is why the
			// loop above must add the characters first.
			League2DeckData	enemy_deck	= new League2DeckData(enemy_id, enemy.GetDeckData(), man_id => _root.GetCharaDataEx_Enemy(enemy_id, man_id));

			SubWnd_GameStarting	wnd	= _root.GetSubWndClass<SubWnd_GameStarting>();
			wnd.InitWnd(deck, enemy_deck, enemy);
			_root.SetMoveWnd(wnd);
		}

		public override void MovePrevWnd(int param_val = 0, params object[] param_obj_ary)
		{
			// In exhibition mode the exhibition list is reset before going back to it; otherwise
			// the view goes back to the rental window.
			if(_root.IsExhibitionMode())
			{
				SubWnd_ExhibitionSelect	wnd	= _root.GetSubWndClass<SubWnd_ExhibitionSelect>();
				wnd.InitWnd();
				_root.SetMoveWnd_Quick(wnd);
				return;
			}
			_root.SetMoveWnd_Quick(_root.GetSubWndClass<SubWnd_RentalSelect>());
		}

		public override bool IsShowMotivation()
		{
			return true;
		}

		// TeamEditTeam_IconActInterface：選手の詳細を出す
		public void OnClick(ButtonAction btn_act, TeamEditNode edit_node)
		{
			_root.SetDetailWindow(edit_node.GetDeckNode().GetCharaDataEx());
		}
		public void OnClickPressed(ButtonAction btn_act, TeamEditNode edit_node)
		{
		}
	}
}
