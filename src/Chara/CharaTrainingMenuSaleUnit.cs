/*
 * Fills one row of the sale confirmation with a menu's training icon, name and buy price. The icon
 * prefab is created on the first Init and reused on later calls.
 */
using UnityEngine;

namespace Chara
{
	public class CharaTrainingMenuSaleUnit : MonoBehaviour
	{
		[SerializeField] private GameObject _obj_icon;
		private ObjectIcon				_icon;

		[SerializeField] private TextUnit _text_menu_name;
		[SerializeField] private TextUnit _text_buy_price;

		public void Init(GameLib.TrainingData.TrainingMenu a_menu_data)
		{
			if(_icon == null)
			{
				GameObject load_prefab = Instantiate(Resources.Load("Prefabs/Common/Icon")) as GameObject;
				load_prefab.transform.parent = _obj_icon.transform;

				load_prefab.transform.localPosition = Vector3.zero;
				load_prefab.transform.localScale = Vector3.one;

				_icon = load_prefab.GetComponent<ObjectIcon>();
				// Puts the icon on the "ConfirmList" layer, so it draws with the dialog rather
				// than the main list.
				_icon.SetLayer("ConfirmList", "middle", 40);
			}

			_icon.SetIconTraining(a_menu_data._menu, ObjectIcon.SIZE.SIZE_96, ObjectIcon.FRAME.NOT_TOUCH);

			_text_menu_name.SetText(a_menu_data._param._menu_name, 0, false);
			_text_buy_price.SetText(a_menu_data._buy_price.ToString(), 0, true);
		}
	}
}
