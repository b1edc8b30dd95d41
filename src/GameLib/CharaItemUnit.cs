/*
 * Draws one gift row and opens the present confirmation when tapped. Init keeps the item,
 * character and parent, creates the icon once and sets the button action. How the action casts the
 * parent depends on the tutorial flag. Outside the tutorial, Init fills the row through the first
 * UpdateData, which works out the count and passes it to the second overload that sets the texts
 * and the button state.
 */
using UnityEngine;
using Chara;

namespace GameLib
{
	/// <summary>
	/// 贈り物一覧の1行（アイテムと所持数。タップでプレゼント確認を開く）
	/// </summary>
	public class CharaItemUnit : MonoBehaviour
	{
		[SerializeField] private GameObject		_obj_icon;
		private ObjectIcon						_icon;
		[SerializeField] private TextUnit		_text_item_name;
		[SerializeField] private TextUnit		_text_item_text;
		[SerializeField] private TextUnit		_text_item_num;
		[SerializeField] private ButtonAction	_button_present;

		private ItemManager.ItemData	_item_data;
		private int						_man_id;
		private object					_object_param;
		private bool					_tutorial_flg;

		/// <summary>
		/// 初期化（a_parent:CharaPresent、チュートリアルならTutorialCharaManager）
		/// </summary>
		public void Init(ItemManager.ItemData a_item_data, int a_man_id, object a_parent, bool a_tutorial_flg = false)
		{
			_item_data = a_item_data;
			_man_id = a_man_id;
			_object_param = a_parent;
			_tutorial_flg = a_tutorial_flg;

			if(_icon == null) _icon = ObjectIcon.Create(_obj_icon, "List", 30);

			_button_present.SetDecisionState(ButtonAction.State.NONE);
			_button_present.SetActionFunction(() => {
				// a_parent must be a TutorialCharaManager when the flag is set and a CharaPresent
				// otherwise, or the cast throws when the row is tapped.
				if(_tutorial_flg)
				{
					((TutorialCharaManager)_object_param).OpenConfirmCharaPresent();
				}
				else
				{
					((CharaPresent)_object_param).GetConfirmCharaPresent().Open(_man_id, _item_data._item_id, _object_param);
				}
			});

			// In tutorial mode nothing is drawn here, so the texts stay as they are until
			// UpdateData is called.
			if(!_tutorial_flg)
			{
				UpdateData(a_item_data, a_man_id);
			}
		}

		/// <summary>
		/// 表示更新（所持数は共有の所持数、無ければキャラの所持数）
		/// </summary>
		public void UpdateData(ItemManager.ItemData a_item_data, int a_man_id)
		{
			StdChara.CharaDataEx chara_data = GameMgr.GetInstance().GetCharaData(a_man_id);

			int item_num = Singleton<UserItemHolder>.GetInstance().GetItemNum(a_item_data._item_id.ToString());
			if(item_num <= 0)
			{
				item_num = Singleton<CharaItemHolder>.GetInstance().GetItemNum(chara_data._chara_id, a_item_data._item_id.ToString());
			}

			UpdateData(a_item_data, chara_data, item_num);
		}

		/// <summary>
		/// 表示更新（キャラに使えなければ押せない）
		/// </summary>
		public void UpdateData(ItemManager.ItemData a_item_data, StdChara.CharaDataEx a_chara_data, int a_num)
		{
			_item_data = a_item_data;

			_icon.SetIcon(a_item_data, ObjectIcon.SIZE.SIZE_96, ObjectIcon.FRAME.NOT_TOUCH);
			_text_item_name.SetText(a_item_data._item_name, 0, false);
			_text_item_text.SetText(a_item_data._item_text, 0, false);
			_text_item_num.SetText("×" + a_num.ToString("#,0"), 0, false);

			// The button stays tappable only while ItemManager.GetUseNum returns a positive amount
			// for this item, character and count.
			_button_present._invalid_flg = ItemManager.GetUseNum(a_item_data, a_chara_data, a_num) <= 0;
		}
	}
}
