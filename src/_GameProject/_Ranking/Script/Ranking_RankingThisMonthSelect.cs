/*
 * Selects the child for the current month, or for the previous month when _this_month_flg is
 * false.
 */
using UnityEngine;

namespace Ranking {
	//*****************************************************
	public class RankingThisMonthSelect : RankingPrefabChange {

		private void Awake()
		{
			System.DateTime date = TimeManager.GetNowDateTime( false );
			
			if( SingletonMonoBehaviour<RankingSaveData>.Instance._this_month_flg == false )
			{
				// AddMonths wraps across years, so January becomes December and selects index 11.
				date = date.AddMonths(-1);
			}

			Change( date.Month - 1 );
		}
	}
}
