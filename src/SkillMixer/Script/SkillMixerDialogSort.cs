/*
 * Sort-choice dialog: Init ties each button to the SORT value equal to its array index. Pressing
 * one records the choice, gives the callback a freshly sorted copy of the dictionary's values and
 * closes the dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using SkillMixer;

namespace GameLib
{
	/// <summary>
	/// スキル合成の並べ替え（選んだ並べ方で並べた一覧を渡して閉じる）
	/// </summary>
	public class SkillMixerDialogSort : ConfirmBase
	{
		public delegate void DelegateSort(SkillMixerSort.SORT a_sort, int[] a_sort_result);

		[SerializeField] private ButtonAction[] _button_sort;	// SkillMixerSort.SORT順（TYPE_ASC～NUM_DESC）

		private SkillMixerSort.SORT _sort;

		public void Init(SkillMixerSort.SORT a_sort, DelegateSort a_func, Dictionary<int, MixerSkillData> a_skill_dic)
		{
			_sort = a_sort;
			for (int i = 0; i < _button_sort.Length; ++i)
			{
				// A per-iteration local, so each lambda keeps its own value instead of sharing the
				// loop counter.
				SkillMixerSort.SORT sort = (SkillMixerSort.SORT)i;
				_button_sort[i].SetActionFunction(() => {
					_sort = sort;
					a_func(sort, SkillMixerSort.SortData(sort, new List<MixerSkillData>(a_skill_dic.Values)));
					Off();
				});
			}
		}

		public SkillMixerSort.SORT GetSort()
		{
			return _sort;
		}
	}
}
