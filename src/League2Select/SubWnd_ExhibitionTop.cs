/*
 * Shows the exhibition entry screen and swaps between a start button and a lack-of-action-points
 * button, depending on whether current motivation covers the exhibition's cost. Startup wires both
 * buttons once. InitWnd must supply the exhibition data before StartWnd, which registers a refresh
 * callback with the root so that recovering action points re-runs UpdateParam. Starting clears any
 * chosen opponent and moves to team edit, and the footer back button returns to the exhibition
 * select list.
 */
using System.Collections.Generic;
using UnityEngine;
using GameLib;

namespace League2Select
{
	/// <summary>
	/// 交流戦（アリーナ）1つの入口：行動力が足りれば対戦相手を探してデッキ選びへ
	/// </summary>
	public class SubWnd_ExhibitionTop : SubWnd
	{
		private Main_League2Select	_root;
		private Exhibition2DataM	_exhibition_data_m;

		public void Startup(Main_League2Select root)
		{
			_root	= root;
			gameObject.SetActive(false);
			// Only one of the two cases is visible at a time (see UpdateParam), so each button
			// gets its own action: play goes to team edit, lack opens the motivation window.
			Common.GetFindGameObj_formPath(gameObject, "game_start/_case_can_play/btn_game_start").GetComponent<ButtonAction>().SetActionFunction(() => { MoveTeamEdit(); });
			Common.GetFindGameObj_formPath(gameObject, "game_start/_case_lack_actionP/btn_game_start").GetComponent<ButtonAction>().SetActionFunction(() => { _root.SetOpenMotivationWnd(); });
		}

		public void InitWnd(Exhibition2DataM exhibition_data_m)
		{
			_exhibition_data_m	= exhibition_data_m;
		}

		public override void StartWnd()
		{
			// Registered again on every StartWnd so a recovery re-checks the cost: with a cost of
			// 10 and 8 points, the lack case shows until recovery brings the points to 10.
			_root.SetMotivationCureAction(() => { UpdateParam(); });
			UpdateParam();
			base.StartWnd();
		}

		/// <summary>
		/// 行動力が足りるかでスタートボタンを切り替える
		/// </summary>
		public void UpdateParam()
		{
			// Having exactly the cost is enough: a cost of 10 with 10 points shows the play case.
			bool	can_play	= UserData.GetMotivationNow(false) >= _exhibition_data_m._use_act;
			Common.SetFindTextVal2(gameObject, "game_start/_case_can_play/_dytext_need_actionP", "行動力 " + _exhibition_data_m._use_act);
			Common.GetFindGameObj_formPath(gameObject, "game_start/_case_can_play").SetActive(can_play);
			Common.GetFindGameObj_formPath(gameObject, "game_start/_case_lack_actionP").SetActive(! can_play);
		}

		/// <summary>
		/// 相手探し（デッキ選びで行う）とデッキ選びへ
		/// </summary>
		private void MoveTeamEdit()
		{
			// A null opponent leaves no fixed opponent for team edit, whereas friend match stores
			// the chosen user here.
			_root.SetSelectExhibitionUserData(null);
			SubWnd_TeamEdit	wnd	= _root.GetSubWndClass<SubWnd_TeamEdit>();
			wnd.InitWnd(false);
			_root.SetMoveWnd(wnd);
		}

		public override void StartupMenu()
		{
			_root.SetCustomFooterMenu(() => { MovePrevWnd(); }, "交流戰");
		}

		public override void MovePrevWnd(int param_val = 0, params object[] param_obj_ary)
		{
			SubWnd_ExhibitionSelect	wnd	= _root.GetSubWndClass<SubWnd_ExhibitionSelect>();
			wnd.InitWnd();
			_root.SetMoveWnd_Quick(wnd);
		}

		public override bool IsShowMotivation()
		{
			return true;
		}
	}
}
