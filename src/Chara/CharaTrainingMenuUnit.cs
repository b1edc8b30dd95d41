/*
 * Shows one training menu row. Init stores the menu and its parent, builds the icon once, and
 * wires the paired on/off buttons for training and buying. UpdateData switches between the
 * training and buy panels, shows each parameter gain, and decides whether the menu can be picked.
 * SetTraining and SetBuy keep one button of each pair visible and report back to the parent, which
 * is CharaTraining or TutorialCharaManager depending on the tutorial flag.
 */
using System.Collections.Generic;
using UnityEngine;
using GameLib;

namespace Chara
{
	public class CharaTrainingMenuUnit : MonoBehaviour
	{
		[SerializeField] private GameObject _obj_icon;
		private ObjectIcon				_icon;
		[SerializeField] private TextUnit _text_menu_name;
		[SerializeField] private TextUnit _text_menu_text;
		[SerializeField] private GameObject[] _obj_param;
		[SerializeField] private GameObject[] _obj_param_zero;
		[SerializeField] private TextUnit[] _text_param_up;
		[SerializeField] private GameObject		_obj_training;
		[SerializeField] private ButtonAction _button_training_on;
		[SerializeField] private ButtonAction _button_training_off;
		[SerializeField] private GameObject	_obj_training_max;
		[SerializeField] private GameObject	_obj_training_none;
		[SerializeField] private GameObject		_obj_buy;
		[SerializeField] private ButtonAction		_button_buy_off;
		[SerializeField] private ButtonAction		_button_buy_on;
		[SerializeField] private TextUnit _text_buy_price;

		private TrainingData.TrainingMenu _menu_data;
		public TrainingData.TrainingMenu GetMenuData() { return _menu_data; }
		/// <summary>
		/// Stored as object and cast when a callback fires, based on _tutorial_flg: it must be a
		/// TutorialCharaManager when the flag is set and a CharaTraining otherwise.
		/// </summary>
		private object	_object_param;

		private bool	_tutorial_flg;

		public void Init(TrainingData.TrainingMenu a_menu_data, int a_man_id, CharaTraining.TAB a_tab, object a_parent, bool a_tutorial_flg = false)
		{
			_menu_data = a_menu_data;
			_object_param = a_parent;
			_tutorial_flg = a_tutorial_flg;

			// For a _menu of -1, all setup is skipped: no icon, no button handlers, and no
			// UpdateData.
			if(a_menu_data._menu != -1)
			{
				if(_icon == null)
				{
					GameObject load_prefab = Instantiate(Resources.Load("Prefabs/Common/Icon")) as GameObject;
					load_prefab.transform.parent = _obj_icon.transform;

					load_prefab.transform.localPosition = Vector3.zero;

					_icon = load_prefab.GetComponent<ObjectIcon>();
					_icon.SetLayer("List", "middle", 30);
				}
				_icon.SetIconTraining(a_menu_data._menu, ObjectIcon.SIZE.SIZE_96, ObjectIcon.FRAME.NOT_TOUCH);
				
				_text_menu_name.SetText(a_menu_data._param._menu_name, 0, false);
				_text_menu_text.SetText(a_menu_data._param._menu_text, 0, false);

				// The off button sets ON and the on button sets OFF, so pressing whichever one is
				// visible toggles the state.
				_button_training_off.SetActionFunction(() => {
					SetTraining(BUTTON_STATE.ON);
				});
				_button_training_on.SetActionFunction(() => {
					SetTraining(BUTTON_STATE.OFF);
				});

				_button_buy_off.SetActionFunction(() => {
					SetBuy(true);
				});
				_button_buy_on.SetActionFunction(() => {
					SetBuy(false);
				});

				_text_buy_price.SetText(a_menu_data._buy_price.ToString(), 0, true);

				UpdateData(a_man_id, a_tab);
			}
		}
		
		public void UpdateData(int a_man_id, CharaTraining.TAB a_tab)
		{
			_obj_training.SetActive(a_tab == CharaTraining.TAB.TRAINING);
			_obj_buy.SetActive(a_tab == CharaTraining.TAB.BUY);

			// Indices 0 to 3 of _param._param map by position to the four display slots; a gain of
			// 3 shows "+3", while zero or less shows the zero object instead.
			int[] param = { 0, 1, 2, 3 };
			for(int i = 0; i < param.Length; i++)
			{
				if(_menu_data._param._param[param[i]] > 0)
				{
					_obj_param[i].SetActive(true);
					_obj_param_zero[i].SetActive(false);
					_text_param_up[i].SetText("+" + _menu_data._param._param[param[i]], 0, false);
				}
				else
				{
					_obj_param[i].SetActive(false);
					_obj_param_zero[i].SetActive(true);
				}
			}
			// Tutorial rows keep their current state. Other rows become OFF, meaning they can be
			// picked, only when StdTraining.IsTraining accepts the character and menu, and NONE
			// otherwise; any earlier ON pick is reset.
			if(_tutorial_flg)
			{
				SetTraining(_training_state);
			}
			else
			{
				StdChara.CharaDataEx chara_data = GameMgr.GetInstance().GetCharaData(a_man_id);
				if(Training.StdTraining.IsTraining(chara_data, _menu_data))
				{
					SetTraining(BUTTON_STATE.OFF);
				}
				else
				{
					SetTraining(BUTTON_STATE.NONE);
				}
			}
		}

		/// <summary>
		/// NONE means not available, OFF means it can be picked, ON means picked, and MAX means
		/// blocked by the selection limit.
		/// </summary>
		public enum BUTTON_STATE
		{
			NONE = -1,
			OFF = 0,
			ON,
			MAX
		}
		private BUTTON_STATE	_training_state;
		public BUTTON_STATE GetTraining() { return _training_state; }
		/// <summary>
		/// Exactly one of the four visuals is active after each call. Every call notifies the
		/// parent, which may set other rows in turn.
		/// </summary>
		public void SetTraining(BUTTON_STATE a_state)
		{
			_training_state = a_state;
			_button_training_on.gameObject.SetActive(_training_state == BUTTON_STATE.ON);
			_button_training_off.gameObject.SetActive(_training_state == BUTTON_STATE.OFF);
			_obj_training_max.gameObject.SetActive(_training_state == BUTTON_STATE.MAX);
			_obj_training_none.gameObject.SetActive(_training_state == BUTTON_STATE.NONE);

			if(_tutorial_flg)
			{
				((TutorialCharaManager)_object_param).UpdateTrainingState();
			}
			else
			{
				((CharaTraining)_object_param).UpdateTrainingState();
			}
		}

		private bool	_buy_flg	= false;
		public bool GetBuy() { return _buy_flg; }

		public void SetBuy(bool a_buy)
		{
			_buy_flg = a_buy;
			_button_buy_off.gameObject.SetActive(!_buy_flg);
			_button_buy_on.gameObject.SetActive(_buy_flg);

			// Tutorial rows skip the price total.
			if(!_tutorial_flg)
			{
				((CharaTraining)_object_param).UpdateTotalPrice();
			}
		}
	}
}
