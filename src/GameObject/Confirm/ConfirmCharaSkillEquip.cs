/*
 * Shows a before/after comparison for putting a skill item into one of a character's skill slots,
 * then asks the server to apply it. Open finds the learned skill in the target slot by management
 * id and shows it or an empty-slot panel. It then shows the incoming skill taken from the item's
 * _effect and binds the equip button to this slot and item. ExeSkillEquip converts the character's
 * management id to _chara_id and starts a coroutine that posts the request. The coroutine then
 * waits for the reply and the CharaSkillEquip asset group, refreshes the parent's data and status,
 * and closes. _isLoading blocks a second request while one runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameLib;

namespace Chara
{
	public class ConfirmCharaSkillEquip : ConfirmBase
	{
		[SerializeField]
		GameObject _obj_skill_update;

		[SerializeField]
		GameObject _obj_limit_over_after;
		[SerializeField]
		ButtonAction _button_equip_after;
		
		[SerializeField][Header("装備中")]
		GameObject _obj_none_before;
		[SerializeField]
		GameObject _obj_set_before;
		[SerializeField]
		SkillRarityEmblem _skill_rarity_emblem_before;
		[SerializeField]
		TextUnit _text_skill_name_before;
		[SerializeField]
		TextUnit _text_skill_cost_before;
		
		[SerializeField][Header("上書き")]
		SkillRarityEmblem _skill_rarity_emblem_after;
		[SerializeField]
		TextUnit _text_skill_name_after;
		[SerializeField]
		TextUnit _text_skill_cost_after;
		
		CharaSkill _parent;
		bool _isLoading = false;
		HttpLoader _http_loader = new HttpLoader();
		
		public ConfirmCharaSkillEquip()
		{
		}
		
		/// <summary>
		/// Must run before Open, since the coroutine reports back through _parent. The dialog
		/// starts closed.
		/// </summary>
		public void Init(CharaSkill a_parent)
		{
			_parent = a_parent;

			base.Off();
		}

		public void Open(int a_man_id, int a_skill_man_id, ItemManager.ItemData a_item_data)
		{
			StdChara.CharaDataEx chara_data = GameMgr.GetInstance().GetCharaData(a_man_id);

			//装備スキル取得
			SkillData skill_data_before = null;
			// Matches the slot by _man_id. If no learned skill matches, the before panels keep
			// whatever state the previous Open left.
			foreach (var skill in chara_data._lern_skill)
			{
				if (skill._man_id == a_skill_man_id)
				{
					skill_data_before = skill;
					break;
				}
			}
			if (skill_data_before != null)
			{
				// A _skill_id of -1 marks an empty slot: the none panel shows and the update
				// marker _obj_skill_update is hidden.
				if (skill_data_before._skill_id == -1)
				{
					_obj_none_before.SetActive(true);
					_obj_set_before.SetActive(false);
					_obj_skill_update.SetActive(false);
				}
				else
				{
					_obj_none_before.SetActive(false);
					_obj_set_before.SetActive(true);

					_skill_rarity_emblem_before.SetType(skill_data_before, true, SkillRarityEmblem.ICON_TYPE.SMALL);

					_text_skill_name_before.SetText(skill_data_before._skill_name, 0, false);

					// Cost text shows only for active skills, read as a string from ActiveData.
					if (skill_data_before.IsActive)
					{
						_text_skill_cost_before.gameObject.SetActive(true);
						_text_skill_cost_before.SetText(skill_data_before.ActiveData.GetCostStr(), 0, false);
					}
					else
					{
						_text_skill_cost_before.gameObject.SetActive(false);
					}

					_obj_skill_update.SetActive(true);
				}
			}


			//上書きスキル取得
			SkillData skill_data_after = GameMgr.GetInstance().GetSkillData(a_item_data._effect);

			// Resolved from the item's _effect id through GameMgr's skill table.
			_skill_rarity_emblem_after.SetType(skill_data_after, true, SkillRarityEmblem.ICON_TYPE.SMALL);

			_text_skill_name_after.SetText(skill_data_after._skill_name, 0, false);

			if (skill_data_after.IsActive)
			{
				_text_skill_cost_after.gameObject.SetActive(true);
				_text_skill_cost_after.SetText(skill_data_after.ActiveData.GetCostStr(), 0, false);
			}
			else
			{
				_text_skill_cost_after.gameObject.SetActive(false);
			}


			bool is_limit = false;
			_obj_limit_over_after.SetActive(is_limit);


			_button_equip_after.SetDecisionState(ButtonAction.State.NONE);
			// The closure captures this Open's arguments, so the button always acts on the slot
			// and item currently displayed.
			_button_equip_after.SetActionFunction(()=>
			{
				ExeSkillEquip(a_man_id, a_skill_man_id, a_item_data._item_id);
			});

			base.On();
		}

		/// <summary>
		/// The request needs _chara_id, while the parent refresh later takes the management id, so
		/// both are passed to the coroutine.
		/// </summary>
		public void ExeSkillEquip(int a_man_id, int a_skill_man_id, int a_item_id)
		{
			if (_isLoading == false)
			{
				StdChara.CharaDataEx manage_data = GameMgr.GetInstance().GetCharaData(a_man_id);
				GameMgr.GetInstance().StartIndicatorPanel();
				StartCoroutine(ExeSkillEquipCoroutine(a_man_id, manage_data._chara_id, a_skill_man_id, a_item_id));
			}
		}
		
		private IEnumerator ExeSkillEquipCoroutine(int a_chara_man_id, int a_chara_id, int a_skill_man_id, int a_item_id)
		{
			_isLoading = true;
			
			_http_loader.Startup();
			var data = new Dictionary<string, object>()
			{
				{"chara_id", a_chara_id},
				{"skill_man_id", a_skill_man_id},
				{"item_id", a_item_id},
			};
			_http_loader.AddRequest("exe_chara_skill_equip", 
			                        Common.GetWebServerURL("web/chara/exe_chara_skill_equip.php"),
			                        data,
			                        HttpRequest2.SIMPLE_MODE.NONE);
			
			_http_loader.StartRequest();
			
			while (_http_loader.IsCmpAll()==false)
			{
				yield return 0;
			}

			var asset = Singleton<GameAssetMgr>.GetInstance();
			// After the reply, waits until the asset group tagged CharaSkillEquip reports loaded
			// before touching the parent.
			while (asset.IsEndLoadAsset("CharaSkillEquip") == false)
			{
				yield return 0;
			}
			
			_parent.UpdateData(a_chara_man_id);
			_parent.SetStatus();
			
			base.Off();

			GameMgr.GetInstance().EndIndicatorPanel();
			// Cleared only after the parent has been refreshed and the indicator closed.
			_isLoading = false;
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
