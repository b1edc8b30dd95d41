/*
 * Coordinates one character's skill screen: a slot panel, a skill list that opens when a slot is
 * chosen, and three dialogs (sell, remove, error) created from Resources in Init. _skill_man_id
 * holds the chosen slot's learned-skill id, and is -1 while only the slot panel is shown. SetEquip
 * and SetStatus switch between the two views, and both end in UpdateData, which refreshes the
 * panels and shows the remove button only when the chosen slot holds a skill. Init must run before
 * any other method, since it creates the dialogs and wires every button.
 */
using UnityEngine;
using GameLib;

namespace Chara
{
	/// <summary>
	/// キャラスキル（スキル枠の表示と、選んだ枠へのスキルの装備・取り外し・売却）
	/// </summary>
	public class CharaSkill : MonoBehaviour
	{
		/// <summary>
		/// リストのモード
		/// </summary>
		public enum MODE
		{
			EQUIP,		// 装備
			BUY,		// 売却
		}

		[SerializeField] private CharaSkillStatus _skill_status;	// スキル枠
		[SerializeField] private CharaSkillEquip _skill_equip;		// スキルリスト
		[SerializeField] private ButtonAction _button_mode_equip;	// 装備リストへ
		[SerializeField] private ButtonAction _button_mode_buy;		// 売却リストへ
		[SerializeField] private ButtonAction _button_remove;		// 選んだ枠のスキルを外す

		private int _man_id = -1;
		private int _skill_man_id = -1;		// 選んだ枠の習得スキルID
		private ConfirmCharaSkillBuy _confirm_buy;
		private ConfirmCharaSkillRemove _confirm_remove;
		private ConfirmError _confirm_error;

		/// <summary>
		/// 初期化
		/// </summary>
		public void Init(int a_man_id)
		{
			_man_id = a_man_id;
			_confirm_buy = ((GameObject)Instantiate(Resources.Load("Prefabs/Confirm/DialogCharaSkillBuy"))).GetComponent<ConfirmCharaSkillBuy>();
			_confirm_buy.Init(this);
			_confirm_remove = ((GameObject)Instantiate(Resources.Load("Prefabs/Confirm/DialogCharaSkillRemove"))).GetComponent<ConfirmCharaSkillRemove>();
			_confirm_remove.Init(this);
			_confirm_error = ((GameObject)Instantiate(Resources.Load("Prefabs/Confirm/DialogError"))).GetComponent<ConfirmError>();
			// The error dialog's OK button only closes it, and the dialog starts hidden.
			_confirm_error.GetButtonOk().SetDecisionState(ButtonAction.State.NONE);
			_confirm_error.GetButtonOk().SetActionFunction(() => { _confirm_error.Off(); });
			_confirm_error.Off();

			_button_mode_equip.SetDecisionState(ButtonAction.State.NONE);
			_button_mode_equip.SetActionFunction(() => { _skill_equip.SetMode(MODE.EQUIP); });
			_button_mode_buy.SetDecisionState(ButtonAction.State.NONE);
			_button_mode_buy.SetActionFunction(() => { _skill_equip.SetMode(MODE.BUY); });
			_button_remove.SetDecisionState(ButtonAction.State.NONE);
			_button_remove.SetActionFunction(() => { _confirm_remove.Open(_man_id, GetSelectSkill()); });

			_skill_status.Init(this, a_man_id);
			// The list is told that no slot is selected before its own Init runs.
			_skill_equip.SetSkillManId(-1);
			_skill_equip.Init(this, a_man_id);
			SetStatus();
		}

		/// <summary>
		/// 表示の更新（a_man_id:-1なら今のキャラのまま）
		/// </summary>
		public void UpdateData(int a_man_id)
		{
			if(a_man_id != -1) _man_id = a_man_id;
			_skill_status.UpdateData();
			// The list is refreshed only while it is visible; SetEquip activates it before calling
			// this so that it is refreshed when it opens.
			if(_skill_equip.gameObject.activeSelf) _skill_equip.UpdateData();
			SkillData skill = GetSelectSkill();
			// An entry with _skill_id -1 is an empty slot, so there is nothing to remove from it.
			_button_remove.gameObject.SetActive(skill != null && skill._skill_id != -1);
		}

		/// <summary>
		/// 枠を選んでスキルリストを開く
		/// </summary>
		public void SetEquip(int a_skill_man_id)
		{
			_skill_man_id = a_skill_man_id;
			_skill_equip.SetSkillManId(a_skill_man_id);
			_skill_equip.gameObject.SetActive(true);
			UpdateData(-1);
			_skill_equip.SetMode(MODE.EQUIP);
		}

		/// <summary>
		/// スキル枠の表示に戻す
		/// </summary>
		public void SetStatus()
		{
			_skill_man_id = -1;
			_skill_equip.gameObject.SetActive(false);
			UpdateData(-1);
		}

		/// <summary>
		/// スキルの売却確認を開く
		/// </summary>
		public void OpenBuyConfirm(int a_skill_id)
		{
			_confirm_buy.Open(GameMgr.GetInstance().GetSkillData(a_skill_id));
		}

		public void OpenError(string a_message)
		{
			_confirm_error.SetTextMessage(a_message);
			_confirm_error.On();
		}

		// 選んだ枠のスキル
		private SkillData GetSelectSkill()
		{
			foreach(SkillData skill in GameMgr.GetInstance().GetCharaData(_man_id)._lern_skill)
			{
				// Returns null when no learned skill of the current character has the selected id,
				// which hides the remove button.
				if(skill._man_id == _skill_man_id) return skill;
			}
			return null;
		}
	}
}
