/*
 * Fills the skill mix confirmation and wires its mix button. Free uses switch to the free display
 * instead of the heart cost. Paying without enough hearts shows the shortage and disables the
 * button.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GameLib
{
	/// <summary>
	/// スキル合成の確認（できるスキル・成功率・必要なハート。無料の回数があればハートは要らない）
	/// </summary>
	public class SkillMixerDialogComposition : ConfirmBase
	{
		[SerializeField] private TextUnit _text_skill_name;			// できるスキル
		[SerializeField] private TextUnit _text_use_skill;			// 使うスキル
		[SerializeField] private TextUnit _text_success_rate;		// 成功率
		[SerializeField] private GameObject _obj_free;				// 無料
		[SerializeField] private GameObject _obj_pay;				// ハートを使う
		[SerializeField] private TextUnit _text_heart;				// 必要なハート
		[SerializeField] private TextUnit _text_heart_have;			// 所持ハート
		[SerializeField] private GameObject _obj_heart_short;		// ハート不足
		[SerializeField] private ButtonAction _button_mix;

		public void Init(List<SkillData> a_use_skill_list, string a_skill_name, int a_heart_num, int a_free_num, float a_success_rate, DelegateFunc a_mix)
		{
			_text_skill_name.SetText(a_skill_name);
			_text_use_skill.SetText(string.Join("\n", a_use_skill_list.ConvertAll(skill => skill._skill_name).ToArray()));
			// Capped at 100 and rounded to a whole number, so 120.4 shows "100%" and 57.6 shows
			// "58%".
			_text_success_rate.SetText(Mathf.Min(100f, a_success_rate).ToString("0") + "%");

			bool is_free = a_free_num > 0;
			int have_heart = GameMgr.GetInstance().GetVirtualCurrancySum();
			// A free use never counts as short, even with zero hearts.
			bool is_short = !is_free && have_heart < a_heart_num;
			_obj_free.SetActive(is_free);
			_obj_pay.SetActive(!is_free);
			_text_heart.SetText(a_heart_num.ToString());
			_text_heart_have.SetText(have_heart.ToString());
			_obj_heart_short.SetActive(is_short);

			_button_mix._invalid_flg = is_short;
			_button_mix.SetActionFunction(() => {
				// The button is disabled before a_mix runs, so a second tap cannot start another
				// mix.
				_button_mix._invalid_flg = true;
				a_mix();
			});
		}
	}
}
