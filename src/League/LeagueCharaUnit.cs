/*
 * Turns one icon's selection cursor on or off by activating its cursor object.
 */
using UnityEngine;

namespace League {
	/// <summary>
	/// リーグのチーム表示のキャラアイコン（選択カーソル付き）
	/// </summary>
	public class LeagueCharaUnit : MonoBehaviour {
		[SerializeField] private GameObject _icon_cursor;	// 選択時のカーソル

		public void SetCursor(bool a_flg) {
			_icon_cursor.SetActive(a_flg);
		}
	}
}
