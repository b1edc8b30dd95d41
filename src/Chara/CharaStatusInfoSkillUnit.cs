/*
 * One skill slot of the status panel. It keeps the learned-skill id of the shown skill, or -1 when
 * the slot is empty, and shows "-" both when there is no data and when the entry's skill id is -1.
 */
using UnityEngine;
using GameLib;

namespace Chara
{
	/// <summary>
	/// キャラステータスの情報欄のスキル枠
	/// </summary>
	public class CharaStatusInfoSkillUnit : MonoBehaviour
	{
		[SerializeField] private TextUnit _skill_name_text;		// スキル名

		private int _skill_man_id = -1;
		public int skill_man_id { get { return _skill_man_id; } }

		/// <summary>
		/// スキルの設定（null:空き枠）
		/// </summary>
		public void SetParam(SkillData a_skill_data)
		{
			_skill_man_id = a_skill_data == null ? -1 : a_skill_data._man_id;
			_skill_name_text.SetText(a_skill_data == null || a_skill_data._skill_id == -1 ? "-" : a_skill_data._skill_name);
		}
	}
}
