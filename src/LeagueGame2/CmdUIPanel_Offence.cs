/*
 * Builds the command panel for a ball holder challenged by a defender: dribble, pass, shoot and
 * dribble or pass skills. It also provides the button builders that CmdUIPanel_Normal reuses. Each
 * builder registers the affordable options with CmdUIMgr as select nodes, the list the AI chooses
 * from, and wires a button. A direct button sets the result node; a panel button opens a sub-panel
 * that links back through SetPrevPanel. If nothing is affordable, a "do nothing" button is added.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LeagueGame2 {
	/// <summary>
	///  CmdUIPanel:攻撃のコマンド（守備側と接触したボール保持者：ドリブル・パス・シュート・スキル）
	/// </summary>
	public class CmdUIPanel_Offence : CmdUIPanel {
		public override void Startup(LeagueGame2 a_league, CmdUIMgr a_cmd_mgr) {
			base.Startup(a_league, a_cmd_mgr);
			// The panel object is looked up once here by the name the subclass returns, so
			// overrides of GetPanelName take effect.
			_main_obj = GetFindPanelObj(_league, GetPanelName());
		}

		/// <summary>
		/// コマンド選択UIのパネルを探す（1Pが右に攻める時は左側）
		/// </summary>
		public static GameObject GetFindPanelObj(LeagueGame2 a_league, string a_name) {
			// When 1P attacks right, the panel comes from the "left" group, and the other way
			// round.
			string atk_dir_str = a_league.IsAtkRight() ? "left" : "right";
			return Common.GetFindGameObj_formPath(a_league.GetActionSelectUI(), atk_dir_str + "/" + a_name);
		}

		/// <summary>
		/// パネルのオブジェクト名
		/// </summary>
		protected virtual string GetPanelName() {
			return "Offense";
		}

		protected override void onStart() {
			_main_obj.SetActive(true);
			Common.SetActive_OneChild(_main_obj, false);
			SetupCharaGauge();

			List<Chara> pass_chara_list = GetPassCharaList();
			// Dribbling here costs 30 scaled by the team stamina rate.
			bool is_btn_ok = SetupCmdButton("ActionButton_dribble", new CmdNode_Dribble("dribble", "ドリブル", _target_chara.GetCalcUseStamina(30)));
			is_btn_ok |= SetupPassButton<CmdUIPanel_Pass>("ActionButton_pass", pass_chara_list, false);
			is_btn_ok |= SetupShootButton();
			SetupSkillButton(pass_chara_list, SkillDataActive.SKILL_TYPE.DRIBBLE, SkillDataActive.SKILL_TYPE.PASS);
			SetupCantMoveButton(is_btn_ok);
		}

		/// <summary>
		/// ボール保持者のゲージ
		/// </summary>
		protected void SetupCharaGauge() {
			GameObject ui_obj = Common.GetFindGameObj_formPath(_main_obj, "UserPlayerInfo");
			Common.Add_OR_GetComponent<CharaGauge2>(ui_obj).Startup(_target_chara);
			ui_obj.SetActive(true);
		}

		/// <summary>
		/// パスを出せる相手（自分以外の味方）
		/// </summary>
		protected List<Chara> GetPassCharaList() {
			List<Chara> pass_chara_list = new List<Chara>(_league.GetMyTeamAry(_target_chara));
			pass_chara_list.Remove(_target_chara);
			return pass_chara_list;
		}

		/// <summary>
		/// 選ぶと終わるボタン（スタミナが足りれば選択肢を登録して出す）
		/// </summary>
		protected bool SetupCmdButton(string a_btn_name, CmdNode a_node) {
			GameObject btn_obj = Common.GetFindGameObj_formPath(_main_obj, a_btn_name);
			// Affordability uses the current stamina; the cost label is set even when the button
			// ends up hidden.
			bool is_ok = _target_chara.GetStamina() >= a_node.GetUseVal();
			CmdUIUtil.SetBtnStamina(btn_obj, a_node.GetUseVal());
			if (is_ok) {
				// The node is registered only when it is affordable. Clicking it records it as the
				// result and disables this panel.
				_cmd_mgr.AddSelectNode(a_node);
				LeagueUtil.CreateButtonAction(btn_obj, "se_0001").SetActionFunction(delegate() {
					_cmd_mgr.SetResultNode(a_node);
					SetEnable(false);
				});
			}
			btn_obj.SetActive(is_ok);
			return is_ok;
		}

		/// <summary>
		/// 次のパネルを開くボタン
		/// </summary>
		protected bool SetupPanelButton(string a_btn_name, bool a_is_ok, ButtonAction.DelegateFunc a_func) {
			GameObject btn_obj = Common.GetFindGameObj_formPath(_main_obj, a_btn_name);
			if (a_is_ok) {
				LeagueUtil.CreateButtonAction(btn_obj, "se_0001").SetActionFunction(delegate() {
					// This panel is disabled before the next one is opened.
					SetEnable(false);
					a_func();
				});
			}
			btn_obj.SetActive(a_is_ok);
			return a_is_ok;
		}

		/// <summary>
		/// パス（パスアンドゴー）のボタン：相手を選ぶパネルを開く
		/// </summary>
		protected bool SetupPassButton<T>(string a_btn_name, List<Chara> a_pass_chara_list, bool a_is_pass_and_go) where T : CmdUIPanel_Pass {
			bool is_ok = _target_chara.GetStamina() >= CmdUIPanel_Pass.GetUseStamina(_target_chara, a_is_pass_and_go);
			if (is_ok) {
				// The pass targets are registered as select nodes now, before the pass panel
				// opens, so a choice made without the UI still sees them.
				CmdUIPanel_Pass.AddSelectNodePassChara(_cmd_mgr, _target_chara, a_pass_chara_list, a_is_pass_and_go);
			}
			return SetupPanelButton(a_btn_name, is_ok, delegate() {
				T panel = _cmd_mgr.GetFindPanel_AndPreStart<T>();
				panel.SetPrevPanel(this);
				panel.SetStartParam_PassCharaList(a_pass_chara_list);
				panel.Start(_target_chara);
			});
		}

		/// <summary>
		/// シュートのボタン：シュートの種類を選ぶパネルを開く
		/// </summary>
		protected bool SetupShootButton() {
			// AddSelectNodeShoot both registers the shot options and returns whether any can be
			// shown.
			return SetupPanelButton("ActionButton_shoot", CmdUIPanel_ShootSelect.AddSelectNodeShoot(_cmd_mgr, _target_chara), delegate() {
				CmdUIPanel_ShootSelect panel = _cmd_mgr.GetFindPanel_AndPreStart<CmdUIPanel_ShootSelect>();
				panel.SetPrevPanel(this);
				panel.Start(_target_chara);
			});
		}

		/// <summary>
		/// スキルのボタン：使えるならスキルの選択肢を登録して、スキルを選ぶパネルを開く
		/// </summary>
		protected void SetupSkillButton(List<Chara> a_pass_chara_list, params SkillDataActive.SKILL_TYPE[] a_skill_type_ary) {
			// Shown only if at least one skill of the given types is affordable.
			bool is_use_sp = _target_chara.IsUseSkill_Ok(a_skill_type_ary);
			if (is_use_sp) {
				CmdUIPanel_Skill.AddSelectNodeSkill(_cmd_mgr, _target_chara, a_pass_chara_list, a_skill_type_ary);
			}
			SetupPanelButton("ActionButton_sp", is_use_sp, delegate() {
				CmdUIPanel_Skill panel = _cmd_mgr.GetFindPanel_AndPreStart<CmdUIPanel_Skill>();
				panel.SetPrevPanel(this);
				panel.SetStartParam_TypeFillter(a_skill_type_ary);
				panel.SetStartParam_PassCharaList(a_pass_chara_list);
				panel.Start(_target_chara);
			});
		}

		/// <summary>
		/// 何も選べない時の「何もしない」ボタン
		/// </summary>
		protected void SetupCantMoveButton(bool a_is_btn_ok) {
			if (a_is_btn_ok == false) {
				// A cost of -1 lets the stamina check pass at any stamina of zero or more.
				SetupCmdButton("ActionButton_nothing", new CmdNode_CantMove("cant_move", "何もしない", -1));
			}
		}
	}
}
