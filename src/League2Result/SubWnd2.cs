/*
 * Fills the result sub-window with the MVP's character, pose, costume and name, and each of the
 * user's players with icon, name and level looked up by owner and management id. The next button
 * then switches to SubWnd3.
 */
using System.Collections.Generic;
using UnityEngine;
using GameLib;

namespace League2Result
{
	/// <summary>
	/// 試合に出た選手の確認（MVPと自分の選手）
	/// </summary>
	public class SubWnd2 : SubWnd
	{
		public override void StartWnd()
		{
			gameObject.SetActive(true);
			League2ResultCharaInfoData		chara_info	= _root.GetLeagueResultCahraInfoData();
			League2ResultCharaInfoData.Node	mvp			= chara_info.GetCharaInfoNode(chara_info.GetMvpCharaGlobalManId());
			// If the MVP id matches no player node, the MVP area is left unchanged.
			if(mvp != null)
			{
				Common.GetFindGameObj_formPath(gameObject, "mvp/NaviChara").GetComponent<NaviChara>().SetChara(mvp.GetCharaId(), mvp.GetPose(), mvp.GetCostume());
				Common.SetFindTextVal2(gameObject, "mvp/_dytext_name", GameMgr.GetInstance().GetCharaMasterData(mvp.GetCharaId())._name);
			}

			// 自分の選手（持ち主と管理IDから今のデータ）
			List<League2ResultCharaInfoData.Node>	my_list	= chara_info.GetCharaInfoNodeList().FindAll(node => node.IsMy());
			for(int i = 0; i < my_list.Count; i++)
			{
				// The global id is "owner:id", e.g. "123:45" looks up user 123's player with
				// management id 45.
				string[]				global_man_id	= my_list[i].GetGlobalManId().Split(':');
				StdChara.CharaDataEx	chara_data		= _root.GetCharaDataEx(int.Parse(global_man_id[0]), int.Parse(global_man_id[1]));
				GameObject				member_obj		= Common.GetFindGameObj_formPath(gameObject, "members/member" + (i + 1));
				// Players with no member slot or no data in the root are skipped; slot numbers
				// follow list positions, so a skipped player leaves its slot untouched.
				if(member_obj == null || chara_data == null)
				{
					continue;
				}
				Common.GetFindGameObj_formPath(member_obj, "Icon").GetComponent<ObjectIcon>().SetIcon(chara_data, ObjectIcon.SIZE.SIZE_76, ObjectIcon.FRAME.NOT_TOUCH);
				Common.SetFindTextVal2(member_obj, "_dytext_name", chara_data._name);
				Common.SetFindTextVal2(member_obj, "_dytext_lv", "Lv" + chara_data._lv);
			}

			Common.GetFindGameObj_formPath(gameObject, "btn_next").GetComponent<ButtonAction>().SetActionFunction(() =>
			{
				_root.SetActiveSubWnd(_root.GetSubWnd<SubWnd3>());
			});
		}
	}
}
