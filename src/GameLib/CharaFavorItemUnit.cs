/*
 * Shows one item row in the costume favor item list. Init stores the item id, creates the icon
 * once, and wires the button so a tap writes the id into the shared ConfirmCharaFavor and switches
 * it to its USE_ITEM state. UpdateData then redraws the icon, name and count from the item master
 * and the user's item holder.
 */
using UnityEngine;
using Chara;

namespace GameLib
{
	/// <summary>
	/// 衣装好感度に使うアイテムの一覧の1行（タップで使用数の選択へ）
	/// </summary>
	public class CharaFavorItemUnit : MonoBehaviour
	{
		[SerializeField] private GameObject		_obj_icon;
		private ObjectIcon						_icon;
		[SerializeField] private TextUnit		_text_item_name;
		[SerializeField] private TextUnit		_text_item_num;
		[SerializeField] private ButtonAction	_button_select;

		private int		_item_id;

		/// <summary>
		/// 初期化
		/// </summary>
		public void Init(int a_item_id, ConfirmCharaFavor a_confirm)
		{
			_item_id = a_item_id;

			// The icon is created only on the first Init, so a reused row keeps its ObjectIcon.
			if(_icon == null) _icon = ObjectIcon.Create(_obj_icon, "ConfirmList", 40);

			_button_select.SetDecisionState(ButtonAction.State.NONE);
			_button_select.SetActionFunction(() => {
				a_confirm.use_item_id = _item_id;
				a_confirm.Change(ConfirmCharaFavor.STATE.USE_ITEM);
			});

			UpdateData();
		}

		/// <summary>
		/// 表示更新（所持数）
		/// </summary>
		public void UpdateData()
		{
			ItemManager.ItemData item_data = ItemManager.GetItemData(_item_id);

			_icon.SetIcon(item_data, ObjectIcon.SIZE.SIZE_96, ObjectIcon.FRAME.NOT_TOUCH);
			_text_item_name.SetText(item_data._item_name, 0, false);
			// The count is looked up by the id as a string and shown with thousands separators,
			// e.g. 1234 shows as ×1,234.
			_text_item_num.SetText("×" + Singleton<UserItemHolder>.GetInstance().GetItemNum(_item_id.ToString()).ToString("#,0"), 0, false);
		}
	}
}
