/*
 * Confirms removing a skill from a character at a virtual-currency cost. Open shows the character,
 * the skill and the coin total before and after subtracting the COST_SKILL_REMOVE constant. It
 * marks the remove button invalid when coins fall short and binds it to this character and skill.
 * ExeSkillRemove converts the management id to _chara_id and starts a coroutine that posts the
 * removal. The coroutine then applies any returned currency data, waits for the CharaSkillRemove
 * asset group, refreshes the parent and closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameLib;

namespace Chara
{
	public class ConfirmCharaSkillRemove : ConfirmBase
	{
		[SerializeField]
		TextUnit _text_title;
		
		[SerializeField]
		RarityEmblem _rarity_emblem;
		[SerializeField]
		SkillRarityEmblem _skill_rarity_emblem;
		[SerializeField]
		TextUnit _text_skill_name;
		[SerializeField]
		TextUnit _text_skill_cost;
		
		[SerializeField]
		ButtonAction _button_remove;

		[SerializeField]
		TextUnit _text_virtual_currency_before;
		[SerializeField]
		TextUnit _text_virtual_currency_after;



		
		CharaSkill _parent;
		HttpLoader _http_loader = new HttpLoader();
		
		public ConfirmCharaSkillRemove()
		{
		}
		
		/// <summary>
		/// Stores the parent refreshed after removal. Must run before Open.
		/// </summary>
		public void Init(CharaSkill a_parent)
		{
			_parent = a_parent;
			base.Off();
		}
		
		public void Open(int a_man_id, SkillData a_skill_data)
		{
			StdChara.CharaDataEx chara_data = GameMgr.GetInstance().GetCharaData(a_man_id);

			_text_title.SetText(chara_data._name + "卸除", 0, false);

			_rarity_emblem.SetRarity(chara_data);
			_skill_rarity_emblem.SetType(a_skill_data, true, SkillRarityEmblem.ICON_TYPE.SMALL);

			_text_skill_name.SetText(a_skill_data._skill_name, 0, false);
			if (a_skill_data.IsActive)
			{
				_text_skill_cost.gameObject.SetActive(true);
				_text_skill_cost.SetText(a_skill_data.ActiveData.GetCostStr(), 0, false);
			}
			else
			{
				_text_skill_cost.gameObject.SetActive(false);
			}

			// For example, 500 coins and a cost of 100 show 500 and 400. With 80 coins the after
			// value shows -20 and the button is flagged invalid.
			int current_coin = GameMgr.GetInstance().GetVirtualCurrancySum();
			// The constant is stored as a string; int.Parse throws if it is not an integer.
			int skill_remove_coin = int.Parse(Def.GetConstData(Def.COST_SKILL_REMOVE));
			_text_virtual_currency_before.SetText(current_coin.ToString(), 0, true);
			_text_virtual_currency_after.SetText((current_coin - skill_remove_coin).ToString(), 0, true);


			_button_remove._invalid_flg = current_coin < skill_remove_coin;
			_button_remove.SetDecisionState(ButtonAction.State.NONE);
			_button_remove.SetActionFunction(()=>
			{
				ExeSkillRemove(a_man_id, a_skill_data._man_id);
			});

			base.On();
		}
		
		/// <summary>
		/// The request sends _chara_id, while the parent refresh uses the management id, so both go
		/// to the coroutine.
		/// </summary>
		public void ExeSkillRemove(int a_man_id, int a_skill_man_id)
		{
			StdChara.CharaDataEx manage_data = GameMgr.GetInstance().GetCharaData(a_man_id);
			GameMgr.GetInstance().StartIndicatorPanel();
			StartCoroutine(ExeSkillRemoveCoroutine(a_man_id, manage_data._chara_id, a_skill_man_id));
		}
		
		private IEnumerator ExeSkillRemoveCoroutine(int a_chara_man_id, int a_chara_id, int a_skill_man_id)
		{
			_http_loader.Startup();
			var data = new Dictionary<string, object>()
			{
				{"chara_id", a_chara_id},
				{"skill_man_id", a_skill_man_id},
			};
			_http_loader.AddRequest("exe_chara_skill_remove", 
			                        Common.GetWebServerURL("web/chara/exe_chara_skill_remove.php"),
			                        data,
			                        HttpRequest2.SIMPLE_MODE.NONE);
			
			_http_loader.StartRequest();
			
			while (_http_loader.IsCmpAll()==false)
			{
				yield return 0;
			}

			//webデータ
			Dictionary<string, object> ret_data = _http_loader.GetResponceData("exe_chara_skill_remove");
			//仮想通貨
			if (ret_data.ContainsKey("virtual_currancy_data"))
			{
				// The coin total is replaced only when the response includes currency data.
				GameMgr.GetInstance().SetVitrualCurrancyData(ret_data["virtual_currancy_data"]);
			}

			var asset = Singleton<GameAssetMgr>.GetInstance();
			// Waits for the asset group tagged CharaSkillRemove before refreshing the parent and
			// closing.
			while (asset.IsEndLoadAsset("CharaSkillRemove") == false)
			{
				yield return 0;
			}
			
			_parent.UpdateData(a_chara_man_id);
			base.Off();
			
			GameMgr.GetInstance().EndIndicatorPanel();
		}
		

		// Use this for initialization
		void Awake()
		{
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
