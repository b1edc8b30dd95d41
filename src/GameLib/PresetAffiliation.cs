/*
 * Shows a position value as its StdChara.POSITION name, e.g. 0 as "FW", and blanks the text for
 * NONE (-1).
 */
using UnityEngine;

namespace GameLib {
	/// <summary>
	/// 所属ポジションの表示
	/// </summary>
	public class PresetAffiliation : MonoBehaviour {
		[SerializeField] private TextUnit _text_position;

		/// <summary>
		/// ポジション（StdChara.POSITION）を表示
		/// </summary>
		public void SetPosition(int a_position) {
			_text_position.SetText(a_position == (int)StdChara.POSITION.NONE ? string.Empty : ((StdChara.POSITION)a_position).ToString());
		}
	}
}
