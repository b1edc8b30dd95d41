/*
 * Fills the skill detail dialog. It binds the skill to the character that uses it, then sets the
 * emblem, name and description, and shows the cost text only for skills whose IsActive is true.
 */
using UnityEngine;

namespace GameLib
{
	/// <summary>
	/// スキル解説
	/// </summary>
	public class CharaSkillDetail : ConfirmBase
	{
		[SerializeField] private SkillRarityEmblem _skill_rarity_emblem;
		[SerializeField] private TextUnit _text_skill_name;
		[SerializeField] private TextUnit _text_skill_text;
		[SerializeField] private TextUnit _text_skill_cost;

		/// <summary>
		/// 表示するスキル(a_chara_data:使うキャラ)
		/// </summary>
		public void SetParam(SkillData a_skill_data, StdChara.CharaDataEx a_chara_data)
		{
			// Called before any display call, so every read below happens after the character is
			// attached.
			a_skill_data.SetCharaData(a_chara_data);
			_skill_rarity_emblem.SetType(a_skill_data, true, SkillRarityEmblem.ICON_TYPE.MIDDLE);
			_text_skill_name.SetText(a_skill_data._skill_name, 0, false);
			_text_skill_text.SetText(a_skill_data._skill_text, 0, false);
			_text_skill_cost.gameObject.SetActive(a_skill_data.IsActive);
			if(a_skill_data.IsActive) _text_skill_cost.SetText(a_skill_data.ActiveData.GetCostStr(), 0, false);
		}
	}
}
