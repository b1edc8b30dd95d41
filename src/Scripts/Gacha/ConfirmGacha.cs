/*
 * Confirmation popup for a gacha draw. Init stores the draw delegate, wires the shop button and
 * hides the popup. Open then picks single or multi values from a GachaData and compares the held
 * item count with the price. It shows the available, insufficient or expired panel, fills the
 * texts and binds the buy button to call the delegate. Init must come before Open, because the buy
 * action calls _action. UpdateData re-checks the period while the popup is shown.
 */
using System;
using UnityEngine;

namespace Gacha
{
	/// <summary>
	/// ガチャの確認
	/// </summary>
    public class ConfirmGacha : ConfirmBase
    {
		/// <summary>
		/// ガチャを回すdelegate
		/// </summary>
		public delegate void DelegateFuncScout(int a_scout_id, int a_try_num, int a_scout_num, int a_need_item_id, int a_need_num, bool a_is_free, bool a_is_hina, int a_extra_type);	
		protected DelegateFuncScout _action = null;

		[SerializeField] private GameObject _obj_possible;
		[SerializeField] private GameObject _obj_impossible;
		[SerializeField] private GameObject _obj_timelimit;
		[SerializeField] private GameObject _obj_token;
		[SerializeField] private GameObject _obj_friend;

        [SerializeField] private TextUnit _text_head;
        [SerializeField] private TextUnit _text_before;
        [SerializeField] private TextUnit _text_after;
		[SerializeField] private TextUnit _text_error;
		
		[SerializeField] private ButtonAction _button_buy;
		[SerializeField] private ButtonAction _button_shop;

		private GachaData _gacha_data;

		/// <summary>
		/// Open fills #NUM#, #UNIT# and #NAME#. For example, a price of 1500 for item 13 gives
		/// "1,500" and "Pt".
		/// </summary>
		private string _set_text_head = "使用#NUM##UNIT##NAME#、\n挖掘人材！";
		private string _set_text_error = "#NAME#不足";

        /// <summary>
        /// 初期化
        /// </summary>
        public void Init(DelegateFuncScout a_func)
        {
			_action = a_func;

			_button_buy.SetDecisionState(ButtonAction.State.NONE);
			_button_shop.SetDecisionState(ButtonAction.State.NONE);

			_button_shop.SetActionFunction(() =>
			{
				SingletonMonoBehaviour2<FadeManager>.GetInstance().LoadLevel("shop", 0.2f);
			});

            // The popup stays hidden until Open calls On.
            Off();
        }

		/// <summary>
		/// 開ける
		/// </summary>
		public void Open(GachaData a_data, bool a_multi)
		{
			_gacha_data = a_data;
		
			int scout_id = a_multi ? _gacha_data._multi_scout_id : _gacha_data._single_scout_id;
			int scout_num = a_multi ? _gacha_data._multi_num : _gacha_data._single_num;
			int price = a_multi ? _gacha_data._multi_price : _gacha_data._single_price;
			// Scout ID 999 forces this flag on, whatever the data's own _is_hina says.
			bool is_hina = scout_id == 999 ? true : a_data._is_hina;
			int item_id = _gacha_data._need_item_id;
			ItemManager.ItemData item_data = ItemManager.GetItemData(item_id);

			int have_num = Singleton<UserItemHolder>.GetInstance().GetItemNum(item_data._item_id.ToString());
			
			// 有効期間外の場合は問答無用で期間外にする
			if(!_gacha_data.IsEffective)
			{
				// The period check runs first, so an expired gacha shows only the time-limit panel
				// even when the player holds enough items.
				_obj_possible.SetActive(false);
				_obj_impossible.SetActive(false);
				_obj_timelimit.SetActive(true);
			}
			// 回数の所持比較
			else if(have_num >= price)	
			{
				_obj_possible.SetActive(true);
				_obj_impossible.SetActive(false);
				_obj_timelimit.SetActive(false);
				
				_button_buy.SetActionFunction(() =>
				{
					// The try count is fixed at 1 and is_free at false. The price passed is the
					// single or multi price chosen above.
					_action(scout_id, 1, scout_num, item_id, price, false, is_hina, (int)_gacha_data._extra_type);
					return;
				});
			}
			else
			{
				_obj_possible.SetActive(false);
				_obj_impossible.SetActive(true);
				_obj_timelimit.SetActive(false);

				string header_error = _set_text_error;
				header_error = header_error.Replace("#NAME#", item_data._item_name);
				_text_error.SetText(header_error);
				
				_button_buy.SetActionFunction(() =>
				{
				});
				
				// The shop shortcut appears only when the needed item is item 1.
				_button_shop.gameObject.SetActive(item_id == 1);
			}

			string header = _set_text_head;
			header = header.Replace("#NAME#", item_data._item_name);
			header = header.Replace("#UNIT#", item_id == 13 ? "Pt" : "個");
			header = header.Replace("#NUM#", price.ToString("#,0"));
			_text_head.SetText(header);

			_text_before.SetText(have_num.ToString("#,0"));
			// Computed even when the player is short, so holding 100 against a price of 300
			// displays "-200".
			_text_after.SetText((have_num - price).ToString("#,0"));
			
			_obj_token.SetActive(item_id == 1);
			_obj_friend.SetActive(item_id == 13);
			
			On();
		}

		public void UpdateData()
		{
			// Only switches to the time-limit panel and never back. Open must have set _gacha_data
			// before this runs while the popup is active.
			if(IsActive() && !_gacha_data.IsEffective)
			{
				_obj_possible.SetActive(false);
				_obj_impossible.SetActive(false);
				_obj_timelimit.SetActive(true);
			}
		}

        // Use this for initialization
        private new void Awake()
        {
            // Hides the base method with new and forwards to it, so the base logic still runs for
            // this component.
            base.Awake();
        }
		
		// Use this for initialization
        private new void Start()
        {
            base.Start();
        }

        // Update is called once per frame
        private new void Update()
        {
            base.Update();
        }
    }
}
