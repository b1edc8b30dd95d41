/*
 * Lets the player join one of two teams in a team battle exhibition, labelling btn_team1 and
 * btn_team2 with the team names from the exhibition's team battle master. Choosing a team builds
 * the entry data on the client, stores it on the root, clears any fixed opponent and moves to team
 * edit. InitWnd must set the exhibition data before StartWnd reads it.
 */
using System.Collections.Generic;
using UnityEngine;
using GameLib;

namespace League2Select
{
	/// <summary>
	/// チーム対戦で参加するチームを選ぶウインドウ（選んだらデッキ選びへ）
	/// </summary>
	public class SubWnd_TeamBtlTeamSelect : SubWnd
	{
		private const int			TEAM_NUM	= 2;
		private Main_League2Select	_root;
		private Exhibition2DataM	_exhibition_data_m;

		public void Startup(Main_League2Select root)
		{
			_root	= root;
			gameObject.SetActive(false);
			for(int i = 1; i <= TEAM_NUM; i++)
			{
				// Copied into a new local each iteration so each button keeps its own ID (1 or 2);
				// a for-loop variable is shared by every lambda that captures it.
				int	team_id	= i;
				Common.GetFindGameObj_formPath(gameObject, "btn_team" + i).GetComponent<ButtonAction>().SetActionFunction(() => { SetSelectTeam(team_id); });
			}
		}

		public void InitWnd(Exhibition2DataM exhibition_data_m)
		{
			_exhibition_data_m	= exhibition_data_m;
		}

		public override void StartWnd()
		{
			TeamBtlDataM	team_btl_m	= _exhibition_data_m.GetTeamBtlDataM();
			for(int i = 1; i <= TEAM_NUM; i++)
			{
				// Team IDs 1..TEAM_NUM are cast directly to TEAM_BTL_TEAM_ID, so the enum values
				// must match the button numbers.
				Common.SetFindTextVal2(gameObject, "btn_team" + i + "/_dytext_team_name", team_btl_m.GetTeamName((TEAM_BTL_TEAM_ID)i));
			}
			base.StartWnd();
		}

		/// <summary>
		/// チームを選んで参加した：参加データを記憶して、相手探しとデッキ選びへ
		/// </summary>
		private void SetSelectTeam(int team_id)
		{
			TeamBtlDataI	team_btl_i	= new TeamBtlDataI();
			// The entry record is built on the client: marked as entered, with the chosen team and
			// use_act_rank set to 0.
			team_btl_i.SetData_fromMetaObj(new Dictionary<string, object>{ { "exhibition_id", _exhibition_data_m._exhibition_id }, { "entry_flg", 1 }, { "select_team_id", team_id }, { "use_act_rank", 0 } });
			_root.SetTeamBtlDataI(team_btl_i);
			_root.SetSelectExhibitionUserData(null);
			SubWnd_TeamEdit	wnd	= _root.GetSubWndClass<SubWnd_TeamEdit>();
			wnd.InitWnd(false);
			_root.SetMoveWnd(wnd);
		}

		public override void StartupMenu()
		{
			_root.SetCustomFooterMenu(() => { MovePrevWnd(); }, "請選擇要加入的隊伍");
		}

		public override void MovePrevWnd(int param_val = 0, params object[] param_obj_ary)
		{
			SubWnd_ExhibitionSelect	wnd	= _root.GetSubWndClass<SubWnd_ExhibitionSelect>();
			wnd.InitWnd();
			_root.SetMoveWnd_Quick(wnd);
		}
	}
}
