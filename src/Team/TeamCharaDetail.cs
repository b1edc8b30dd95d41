/*
 * Fills the team screen's character detail: icon with condition, name, parameters and position
 * aptitude. The position label is only overwritten when a_position isn't -1. The favor flag is
 * false for rental characters, and a position index of -1 also passes false as the parameter
 * panel's flag.
 */
using UnityEngine;

namespace Team
{
	/// <summary>
	/// チーム編成の右側のキャラ詳細（アイコン・名前・パラメータ・ポジション適性）
	/// </summary>
	public class TeamCharaDetail : MonoBehaviour
	{
		[SerializeField] private ObjectIcon _icon;
		[SerializeField] private PresetName _preset_name;
		[SerializeField] private PresetParam _preset_param;
		[SerializeField] private PositionPanel _position_panel;

		/// <summary>
		/// キャラ詳細を表示（a_position:所属ポジション a_favor:好感度を出す）
		/// </summary>
		public void SetCharaDetail(StdChara.CharaDataEx a_chara_data, int a_position = -1, bool a_favor = true)
		{
			_icon.SetIcon(a_chara_data, ObjectIcon.SIZE.SIZE_76, ObjectIcon.FRAME.NOT_TOUCH, true);
			_icon.SetCondition(a_chara_data);
			_preset_name.SetParam(a_chara_data);
			if (a_position != -1)
			{
				_preset_name.SetPosition(a_position);
			}
			_preset_param.SetParam(a_chara_data, a_chara_data._affiliation_position_index != -1, a_favor && !a_chara_data.IsRental, a_chara_data._affiliation_position_index);
			_position_panel.SetProper(a_chara_data, true);
		}
	}
}
