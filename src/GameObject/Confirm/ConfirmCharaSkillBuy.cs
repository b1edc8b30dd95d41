/*
 * Runs a two-step dialog that exchanges a skill item for a chosen count, capped at the user's held
 * count of that item. Init binds both buttons and must come first. Open fills in the skill and the
 * cap and wires the plus/minus control, whose changes go through UpdateNum into _buy_num. The
 * select button (ExeConfirm) then shows the price panel, and the buy button posts item_id and num
 * to the server in a coroutine. On the reply it refreshes the parent, then either plays the effect
 * and closes or closes and shows the server's error message.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameLib;

namespace Chara
{
	public class ConfirmCharaSkillBuy : ConfirmBase
	{
		[SerializeField]
		private GameObject _obj_select_num;
		[SerializeField]
		private GameObject _obj_select_skill;
		[SerializeField]
		private SkillRarityEmblem _skill_rarity_select;
		[SerializeField]
		private ButtonAction _button_select_num;
		[SerializeField]
		private CharaSkillPlusMuinus _plus_minus;
		
		[SerializeField]
		private GameObject _obj_buy_confirm;
		[SerializeField]
		private GameObject[] _obj_buy_skill;
		[SerializeField]
		private TextUnit _text_buy_total_price;
		[SerializeField]
		private ButtonAction _button_buy;
		[SerializeField]
		private GameObject _obj_effect;

		[SerializeField]
		private AnimationCallback 	_anim_callback;
		
		private HttpLoader _http_loader = new HttpLoader();
		private CharaSkill _parent;
		
		private SkillData _skill_data;
		private ItemManager.ItemData _item_data;
		private int _item_num;
		/// <summary>
		/// The user's held count of the skill's item, read in Open. It caps _buy_num and feeds the
		/// remaining-count text.
		/// </summary>
		private int _max_num;
		private int _buy_num;
		
		/// <summary>
		/// Stays set while the buy coroutine runs, so repeated taps on the buy button start no
		/// second request.
		/// </summary>
		private bool _isLoading = false;
		
		public ConfirmCharaSkillBuy()
		{
		}
		
		/// <summary>
		/// Stores the parent used after the request and binds both buttons once. Stop and Off leave
		/// the effect and the dialog hidden until Open.
		/// </summary>
		public void Init(CharaSkill a_parent)
		{
			_parent = a_parent;
			
			_button_select_num.SetDecisionState(ButtonAction.State.NONE);
			_button_select_num.SetActionFunction(()=>
			{
				ExeConfirm();
			});
			
			_button_buy.SetDecisionState(ButtonAction.State.NONE);
			_button_buy.SetActionFunction(()=>
			{
				ExeBuy();
			});
			
			Stop();
			base.Off();
		}
		
		public void Open(SkillData a_skill_data)
		{
			_skill_data = a_skill_data;
			
			
			_skill_rarity_select.SetType(_skill_data, true, SkillRarityEmblem.ICON_TYPE.MIDDLE);
			Common.SetFindTextVal2(_obj_select_skill, "_dytext_item", _skill_data._skill_name);
			
			_item_data = ItemManager.GetItemData(_skill_data._item_id);
			
			_max_num = Singleton<UserItemHolder>.GetInstance().GetItemNum(_item_data._item_id.ToString());
			
			_plus_minus.Init(1, 1, _max_num, ()=>
			{
				UpdateNum(_plus_minus.GetConvert);
			});
			

			Stop();
			_obj_select_num.SetActive(true);
			_obj_buy_confirm.SetActive(false);
			base.On();
		}
		
		/// <summary>
		/// Clamps the request into 0.._max_num and shows "before→after" remaining. With max 5, a
		/// request of 7 gives _buy_num 5 and the text 5→0. When _max_num is 0 or less, it returns
		/// false and leaves _buy_num unchanged.
		/// </summary>
		public bool UpdateNum(int a_num)
		{
			if (_max_num <= 0)
			{
				//購入条件不完全
				return false;
			}
			
			if (a_num > _max_num)
				a_num = _max_num;
			if (a_num < 0)
				a_num = 0;
			
			_buy_num = a_num;
			
			string dy = "(剩下：" + _max_num +"→<color=#FFDD00>"+ (_max_num - _buy_num) + "</color>)";
			Common.SetFindTextVal2(_obj_select_skill, "_dytext_item_num", dy);

			
			return true;
		}

		public void Play(System.Action a_finish_callback = null)
		{
			_anim_callback.SetCallbackAnimationFinish(a_finish_callback);
			_obj_effect.SetActive(true);
			AudioManager.PlaySe("se_0107");
		}

		public void Stop()
		{
			_obj_effect.SetActive(false);
		}

		/// <summary>
		/// Only slot 0 of _obj_buy_skill is filled and the rest are hidden, so total equals that
		/// one price. For example, _g_ball 300 × 4 gives 1200, shown as "1,200" by the "#,0"
		/// format.
		/// </summary>
		private void ExeConfirm()
		{
			_obj_select_num.SetActive(false);
			_obj_buy_confirm.SetActive(true);
			
			int total = 0;
			for (int i = 0; i < _obj_buy_skill.Length; i++)
			{
				if (i == 0)
				{
					_obj_buy_skill[i].SetActive(true);

					GameObject rarty_emblem = Common.GetFindGameObj_formPath(_obj_buy_skill[i], "skill_rarity_emblem");
					if (rarty_emblem != null)
					{
						SkillRarityEmblem skill_rarity_emblem = rarty_emblem.GetComponent<SkillRarityEmblem>();
						if (skill_rarity_emblem != null)
						{
							skill_rarity_emblem.SetType(_skill_data, true, SkillRarityEmblem.ICON_TYPE.SMALL);
						}
					}
					Common.SetFindTextVal2(_obj_buy_skill[i], "_dytext_item", _item_data._item_name + " × " + _buy_num);

					int price = _item_data._g_ball * _buy_num;
					Common.SetFindTextVal2(_obj_buy_skill[i], "_dytext_gold", price.ToString("#,0"));

					total += price;
				}
				else
				{
					_obj_buy_skill[i].SetActive(false);
				}
			}

			_text_buy_total_price.SetText(total.ToString(), 0, true);
		}
		
		private void ExeBuy()
		{
			if (_isLoading == false)
			{
				GameMgr.GetInstance().StartIndicatorPanel();
				StartCoroutine(ExeBuyCoroutine());
			}
		}
		
		private IEnumerator ExeBuyCoroutine()
		{
			_isLoading = true;
			
			_http_loader.Startup();
			var data = new Dictionary<string, object>()
			{
				{"item_id", _item_data._item_id},
				{"num", _buy_num}
			};
			_http_loader.AddRequest("exe_chara_skill_buy", 
			                        Common.GetWebServerURL("web/chara/exe_chara_skill_buy.php"),
			                        data,
			                        HttpRequest2.SIMPLE_MODE.NONE);
			
			_http_loader.StartRequest();
			
			// Polls once per frame until every queued request has finished.
			while (_http_loader.IsCmpAll()==false)
			{
				yield return 0;
			}
			
			int error = 0;
			string error_msg = string.Empty;
			//webデータ取得
			Dictionary<string, object> ret_data = _http_loader.GetResponceData("exe_chara_skill_buy");
			// Missing keys leave error at 0 and the message empty, which is treated as success.
			// The message key is read exactly as "error_messsage". int.Parse throws if the error
			// value is not an integer.
			if (ret_data.ContainsKey("error"))
			{
				error = int.Parse(ret_data["error"].ToString());
			}
			if (ret_data.ContainsKey("error_messsage"))
			{
				error_msg = ret_data["error_messsage"].ToString();
			}


			// Runs on both outcomes, before the indicator closes.
			_parent.UpdateData(-1);
			
			GameMgr.GetInstance().EndIndicatorPanel();

			if (error == 0)
			{
				// On success, the dialog closes only when the effect animation reports finishing.
				// _isLoading is cleared right after Play starts, not after the animation.
				Play(
					()=>
					{
						base.Off();
					}
				);
			}
			else
			{
				base.Off();
				_parent.OpenError(error_msg);
			}
			
			_isLoading = false;
		}
		
		// Use this for initialization
		void Awake()
		{
			// These Unity message methods forward to ConfirmBase so its startup and per-frame
			// logic still run.
			base.Awake();
		}
		
		// Use this for initialization
		void Start()
		{
			base.Start();
		}
		
		// Update is called once per frame
		void Update()
		{
			base.Update();
		}
	}
}
