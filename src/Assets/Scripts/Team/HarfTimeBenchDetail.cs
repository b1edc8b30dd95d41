/*
 * Fills up to BENCH_MAX bench slots from a deck list through each slot's BenchMemberDetail, hiding
 * slots past the list's end. It can also refresh, show or hide a single slot by index.
 * SetPositionMaching looks up a character's position index through HarfTimeEditManager and passes
 * that index, or -1, to every slot.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLib;

namespace Team
{
	public class HarfTimeBenchDetail : MonoBehaviour
	{
		/// <summary>
		/// _bench_member needs at least this many entries. With 2 members, slots 0 and 1 are filled
		/// and slots 2 and 3 are hidden.
		/// </summary>
		public const int BENCH_MAX = 4;
		[SerializeField] private List<GameObject> _bench_member;

		private int _memberNum;

		public void SetBenchMember(List<StdChara.CharaDataEx> deck_data)
		{
			_memberNum = deck_data.Count;

			for (int num = 0; num < BENCH_MAX; ++num)
			{
				if (_memberNum <= num)
				{
					_bench_member[num].SetActive(false);
				}
				else
				{
					// Filled slots are not activated here; they keep their current active state
					// until ShowMemberDetail runs.
					StdChara.CharaDataEx charaData = deck_data[num];
					BenchMemberDetail obj = _bench_member[num].GetComponent<BenchMemberDetail>();
					obj.SetCharaDetail(charaData, num);
				}
			}

		}

		public void SetBenchMemberOne(StdChara.CharaDataEx chara_data, int deck_num)
		{
			BenchMemberDetail obj = _bench_member[deck_num].GetComponent<BenchMemberDetail>();
			obj.SetCharaDetail(chara_data, deck_num);		
		}

		public void ShowMemberDetail(int deck_num)
		{
			_bench_member[deck_num].SetActive(true);
		}

		public void HideMemberDetail(int deck_num)
		{
			_bench_member[deck_num].SetActive(false);
		}

		public void SetPositionMaching(StdChara.CharaDataEx chara_data)
		{
			int index = -1;
			CommonManager cmn_mgr = GameLib.GameMgr.GetInstance().GetActiveCommonMgr();
			// The index stays -1 when chara_data is null or the active manager is not exactly
			// HarfTimeEditManager.
			if( chara_data != null && cmn_mgr.GetType() == typeof(HarfTimeEditManager) )
			{
				index = ((HarfTimeEditManager)cmn_mgr).GetAffiliationPositionIndex(chara_data.GetGlobalManId());
			}

			// Covers every list entry, unlike SetBenchMember, which stops at BENCH_MAX.
			for(int i=0; i < _bench_member.Count; i++)
			{
				BenchMemberDetail obj = _bench_member[i].GetComponent<BenchMemberDetail>();
				obj.SetPositionMaching(index);
			}
		}
		

		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
		
		}
	}
}
