/*
 * Lists a player's active skills of the requested types that its current stamina can pay for, one
 * button each. A non-pass skill sets the result straight from an id registered earlier by
 * AddSelectNodeSkill. Pass and keeper-restart skills instead open the SkillPass panel to pick a
 * receiver, and their node ids carry that receiver's league-man id. Both registering and display
 * filter through GetUseSkillList, so the buttons line up with the registered nodes when the same
 * type filter is used. Set the type filter and receiver list after pre-start, which clears the
 * list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LeagueGame2 {
	/// <summary>
	///  CmdUIPanel:スキルのコマンド（指定した種類のスキルから選ぶ）
	/// </summary>
	public class CmdUIPanel_Skill : CmdUIPanel {
		private SkillDataActive.SKILL_TYPE[] _skill_type_ary;	//出すスキルの種類
		private List<Chara> _pass_chara_list;					//パスのスキルを出せる相手

		public override void Startup(LeagueGame2 a_league, CmdUIMgr a_cmd_mgr) {
			base.Startup(a_league, a_cmd_mgr);
			_main_obj = CmdUIPanel_Offence.GetFindPanelObj(_league, "Skill");
		}

		/// <summary>
		/// パスのスキルか（相手を選ぶ）
		/// </summary>
		private static bool IsPassSkill(SkillDataActive a_skill_data) {
			// Keeper restart counts as a pass skill, so it also goes through receiver selection.
			return a_skill_data.GetSkillType() == (int)SkillDataActive.SKILL_TYPE.PASS || a_skill_data.GetSkillType() == (int)SkillDataActive.SKILL_TYPE.KEEPER_RESTART;
		}

		/// <summary>
		/// 指定した種類で、スタミナの足りるスキルを返す
		/// </summary>
		private static List<SkillDataActive> GetUseSkillList(Chara a_chara, SkillDataActive.SKILL_TYPE[] a_skill_type_ary) {
			List<SkillDataActive> list = new List<SkillDataActive>();
			foreach (SkillDataActive skill_data in a_chara.GetActiveTypeSkillList()) {
				// A skill is kept only if its type is in the filter and the player's stamina
				// covers the computed cost. For example, stamina 30 against a computed cost of 35
				// drops the skill.
				if (System.Array.IndexOf(a_skill_type_ary, (SkillDataActive.SKILL_TYPE)skill_data.GetSkillType()) >= 0
				&& a_chara.GetStamina() >= a_chara.GetCalcUseStamina(skill_data.GetSkillStaminaCost())) {
					list.Add(skill_data);
				}
			}
			return list;
		}

		/// <summary>
		/// スキルの選択肢のID（"skill_"+スキルID、パスのスキルは"_"+相手のリーグマンID）
		/// </summary>
		public static string GetSkillNodeId(SkillDataActive a_skill_data, Chara a_pass_chara) {
			string node_id = "skill_" + a_skill_data._skill_id;
			if (a_pass_chara != null) {
				// Example: skill id 5 passed to league-man id 12 gives "skill_5_12"; without a
				// receiver the id is "skill_5".
				node_id += "_" + a_pass_chara.GetCharaData().GetLeagueManId();
			}
			return node_id;
		}

		/// <summary>
		/// スキルの選択肢を登録する（パスのスキルは相手ごと）
		/// </summary>
		public static void AddSelectNodeSkill(CmdUIMgr a_cmd_mgr, Chara a_chara, List<Chara> a_pass_chara_list, SkillDataActive.SKILL_TYPE[] a_skill_type_ary) {
			foreach (SkillDataActive skill_data in GetUseSkillList(a_chara, a_skill_type_ary)) {
				int use_stamina = a_chara.GetCalcUseStamina(skill_data.GetSkillStaminaCost());
				if (IsPassSkill(skill_data)) {
					// Each pass skill gets one node per receiver, so callers that offer pass types
					// must supply a non-null receiver list.
					foreach (Chara pass_chara in a_pass_chara_list) {
						a_cmd_mgr.AddSelectNode(new CmdNode_Skill_Pass(GetSkillNodeId(skill_data, pass_chara), skill_data._skill_name, use_stamina, a_chara, skill_data, pass_chara));
					}
				}
				else {
					a_cmd_mgr.AddSelectNode(new CmdNode_Skill(GetSkillNodeId(skill_data, null), skill_data._skill_name, use_stamina, a_chara, skill_data));
				}
			}
		}

		public void SetStartParam_TypeFillter(SkillDataActive.SKILL_TYPE[] a_skill_type_ary) {
			_skill_type_ary = a_skill_type_ary;
		}

		public void SetStartParam_PassCharaList(List<Chara> a_pass_chara_list) {
			_pass_chara_list = a_pass_chara_list;
		}

		protected override void onPreStart() {
			// Cleared on every opening so that a receiver list from an earlier opening cannot
			// bring up pass skills.
			_pass_chara_list = null;
		}

		protected override void onStart() {
			_main_obj.SetActive(true);
			Common.SetActive_OneChild(_main_obj, false);

			//スキルごとのボタン（名前と消費スタミナ）
			int idx = 1;
			foreach (SkillDataActive skill_data in GetUseSkillList(_target_chara, _skill_type_ary)) {
				bool is_pass = IsPassSkill(skill_data);
				// Without a receiver list a pass skill has no one to target, so it gets no button
				// and uses no slot.
				if (is_pass && _pass_chara_list == null) {
					continue;
				}
				GameObject btn_obj = Common.GetFindGameObj_formPath(_main_obj, "SkillButton" + idx);
				Common.SetFindTextVal(btn_obj, "text_name", skill_data._skill_name);
				CmdUIUtil.SetBtnStamina(btn_obj, _target_chara.GetCalcUseStamina(skill_data.GetSkillStaminaCost()));
				// Each button's delegate captures this iteration's skill_data and is_pass.
				LeagueUtil.CreateButtonAction(btn_obj, "se_0001").SetActionFunction(delegate() {
					SetEnable(false);
					if (is_pass) {
						//パスのスキルは相手を選ぶ
						CmdUIPanel_SkillPass panel = _cmd_mgr.GetFindPanel_AndPreStart<CmdUIPanel_SkillPass>();
						panel.SetPrevPanel(this);
						panel.SetStartParam_Skill(skill_data);
						panel.SetStartParam_PassCharaList(_pass_chara_list);
						panel.Start(_target_chara);
					}
					else {
						// Relies on AddSelectNodeSkill having registered this id beforehand with
						// the same type filter.
						_cmd_mgr.SetResultNode_forNodeId(GetSkillNodeId(skill_data, null));
					}
				});
				btn_obj.SetActive(true);
				idx++;
			}

			GameObject back_obj = Common.GetFindGameObj_formPath(_main_obj, "BackButton");
			LeagueUtil.CreateButtonAction(back_obj, "se_0001").SetActionFunction(MovePrevPanel);
			back_obj.SetActive(true);
		}
	}
}
