/*
 * Holds the ranking selection (character, month, current or previous month, world flag), which
 * several ranking components read and write.
 */
using UnityEngine;

namespace Ranking {
	//*****************************************************
	public class RankingSaveData : SingletonMonoBehaviour<RankingSaveData> {
		
		public int _chara_id;
		public int _month;

		public bool _reset_flg = true;
		
		public bool _this_month_flg = true;

		public bool _world_flg = true;

		//*****************************************************
		void Start () {
			
		}
		
		//*****************************************************
		void Update () {
		}
		//*****************************************************
		public void Reset()
		{
			
			// When _reset_flg is false, Reset keeps the current selection.
			if( _reset_flg != true )
			{
				return;
			}

			// Restores the defaults: this month, world view, character 0 and month 0.
			_this_month_flg = true;
			
			_world_flg = true;
			
			_chara_id = 0;
			
			_month = 0;
		}
	}
}
