/*
 * One player icon on the half-time lineup screen. Init stores the owning manager and the slot
 * number, sets the icon's layer and sorting, draws the character, turns off the cursor and swap
 * markers, and makes a tap call the manager's SelectMember for this slot. Afterwards the manager
 * sets the cursor, the circle and which position group and number are shown.
 */
using UnityEngine;

namespace Team
{
	/// <summary>
	/// ハーフタイム編成のキャラアイコン（タップで交代するスタメンに選ぶ）
	/// </summary>
	public class HarfTimeCharaUnit : ButtonAction
	{
		[SerializeField] private ObjectIcon _icon = null;
		[SerializeField] private GameObject _icon_cursor = null;		// 選択時
		[SerializeField] private GameObject _swap_circle = null;		// 交代したメンバー
		[SerializeField] private GameObject[] _icon_position = null;	// FW,MF,DF,GK

		private HarfTimeEditManager _root;
		private int _deck_num = -1;
		private bool _is_bench;

		public void Init(HarfTimeEditManager a_root, StdChara.CharaDataEx a_chara_data, string a_layer_name, string a_sorting_name, int a_sorting_order, int a_deck_num, bool a_is_bench)
		{
			_root = a_root;
			_deck_num = a_deck_num;
			_is_bench = a_is_bench;
			_icon.SetInitLayer(a_layer_name);
			_icon.SetInitSortingLayer(a_sorting_name);
			_icon.SetInitBaseSortingOrder(a_sorting_order);
			_icon.InitLayer();
			UpdateIcon(a_chara_data);
			SetCursor(false);
			SetCircle(false);
			// The lambda reads the field, so a tap uses the slot number stored at tap time.
			SetActionFunction(() => _root.SelectMember(_deck_num));
		}

		public void UpdateIcon(StdChara.CharaDataEx a_chara_data)
		{
			_icon.SetIcon(a_chara_data, ObjectIcon.SIZE.SIZE_76, ObjectIcon.FRAME.TOUCH, true);
			_icon.SetCondition(a_chara_data);
		}

		public void SetCursor(bool a_flg) { _icon_cursor.SetActive(a_flg); }
		public void SetCircle(bool a_flg) { _swap_circle.SetActive(a_flg); }
		public bool GetBenchFlg() { return _is_bench; }

		/// <summary>
		/// 所属ポジション（0:FW 1:MF 2:DF 3:GK）のアイコンと、その中のポジション番号（a_position_index+1の子）を出す
		/// </summary>
		public void SetAffiliationPosition(int a_position, int a_position_index)
		{
			// Only the group at a_position stays active. In every group, only the child named
			// a_position_index+1 is shown, so index 4 shows the child named "5", and index -1
			// matches only a child named "0".
			for (int i = 0; i < _icon_position.Length; ++i)
			{
				_icon_position[i].SetActive(i == a_position);
				foreach (Transform number in _icon_position[i].transform)
				{
					number.gameObject.SetActive(number.name == (a_position_index + 1).ToString());
				}
			}
		}
	}
}
