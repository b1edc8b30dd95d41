/*
 * Shows the result of a skipped match: SetScore writes the score and win or lose case, then fan,
 * gold and experience texts and reward icons in numbered slots, and the next button returns to
 * league selection. SubWnd_GameSkipSSP shows only the score and win state and, on a screen tap,
 * moves to SubWnd_GameSkip if the root has one, otherwise straight to league selection.
 */
using System.Collections.Generic;
using UnityEngine;
using League2Result;

namespace GameLib
{
	/// <summary>
	/// チケットでとばした試合の結果（スコア、勝敗、収入、報酬）。次へでリーグへ戻る
	/// </summary>
	public class SubWnd_GameSkip : SubWnd
	{
		public override void StartWnd()
		{
			League2ResultDataI	result	= SetScore(gameObject, _root.GetLeagueResultData());
			// Each text is "+" followed by the value the helpers derive from that category's
			// reward array.
			Common.SetFindTextVal2(gameObject, "_dytext_fan", "+" + Common.GetValueCommaStr(Common.GetCalcSum(result.GetRewardFanAry())));
			Common.SetFindTextVal2(gameObject, "_dytext_gold", "+" + Common.GetValueCommaStr(Common.GetCalcSum(result.GetRewardGoldAry())));
			Common.SetFindTextVal2(gameObject, "_dytext_exp", "+" + Common.GetValueCommaStr(Common.GetCalcSum(result.GetRewardCharaExpAry())));

			List<RewardNode>	reward_list	= result.GetRewardItemAllList();
			for(int i = 0; i < reward_list.Count; i++)
			{
				// Rewards fill reward_icon1, reward_icon2 and onward in GetRewardItemAllList
				// order; at the first missing slot the remaining rewards are not shown.
				GameObject	icon_obj	= Common.GetFindGameObj_formPath(gameObject, "reward_list/reward_icon" + (i + 1));
				if(icon_obj == null)
				{
					break;
				}
				int[]	id_ary	= reward_list[i].CreateIconIdAry();
				// The first three entries of the id array are passed to the icon.
				icon_obj.GetComponent<ObjectIcon>().SetIcon(reward_list[i].GetObjIconType(), ObjectIcon.SIZE.SIZE_76, id_ary[0], id_ary[1], id_ary[2]);
				Common.SetFindTextVal2(icon_obj, "_dytext_num", "×" + reward_list[i]._num);
			}

			Common.GetFindGameObj_formPath(gameObject, "btn_next").GetComponent<ButtonAction>().SetActionFunction(() =>
			{
				_root.MoveNextScene("league2_select");
			});
		}

		/// <summary>
		/// スコアと勝敗を出す
		/// </summary>
		public static League2ResultDataI SetScore(GameObject a_wnd, League2ResultDataI a_result)
		{
			int[]	score	= a_result.GetScoreValAry();
			// Index 0 is printed first, e.g. {2, 1} shows "2 - 1"; the PK score is not shown here.
			Common.SetFindTextVal2(a_wnd, "_dytext_score", score[0] + " - " + score[1]);
			// Exactly one of the win and lose cases is active; a PK win counts as a win.
			Common.GetFindGameObj_formPath(a_wnd, "_case_win").SetActive(a_result.IsWinResult());
			Common.GetFindGameObj_formPath(a_wnd, "_case_lose").SetActive(! a_result.IsWinResult());
			// Returns the same result object so the caller can keep using it.
			return a_result;
		}
	}

	/// <summary>
	/// チケットでとばした試合の結果の演出（スコアと勝敗）。画面を押すと結果へ
	/// </summary>
	public class SubWnd_GameSkipSSP : SubWnd
	{
		public override void StartWnd()
		{
			SubWnd_GameSkip.SetScore(gameObject, _root.GetLeagueResultData());
			Common.GetFindGameObj_formPath(gameObject, "TouchScreen").GetComponent<ButtonAction>().SetActionFunction(() =>
			{
				// Falls back to league selection when the root holds no SubWnd_GameSkip.
				SubWnd	skip_wnd	= _root.GetSubWnd<SubWnd_GameSkip>();
				if(skip_wnd != null)
				{
					_root.SetActiveSubWnd(skip_wnd);
					return;
				}
				_root.MoveNextScene("league2_select");
			});
		}
	}
}
