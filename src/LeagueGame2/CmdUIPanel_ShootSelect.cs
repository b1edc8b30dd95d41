/*
 * Registers the shoot command and any direct-shoot or big-chance skills. It then shows a plain
 * shoot button, a skill button that opens the skill panel filtered to those two types, and a back
 * button. AddSelectNodeShoot must run before this panel starts, because onStart reads the "shoot"
 * node it creates.
 */
namespace LeagueGame2 {
	/// <summary>
	///  CmdUIPanel:シュートのコマンド（シュートの種類：普通のシュートかシュートのスキル）
	/// </summary>
	public class CmdUIPanel_ShootSelect : CmdUIPanel_Offence {
		/// <summary>
		/// シュートとして選べるスキルの種類
		/// </summary>
		private static readonly SkillDataActive.SKILL_TYPE[] SKILL_TYPE_ARY = new SkillDataActive.SKILL_TYPE[] {
			SkillDataActive.SKILL_TYPE.DIRECT_SHOOT,
			SkillDataActive.SKILL_TYPE.BIG_CHANCE,
		};

		protected override string GetPanelName() {
			return "ShootSelect";
		}

		/// <summary>
		/// シュートの選択肢を登録する（スタミナが足りなければ登録しない）
		/// </summary>
		public static bool AddSelectNodeShoot(CmdUIMgr a_cmd_mgr, Chara a_chara) {
			// The base cost is 60. If the shooter's stamina is below the computed cost, nothing is
			// registered, not even skills, and false is returned.
			int use_stamina = a_chara.GetCalcUseStamina(60);
			if (a_chara.GetStamina() < use_stamina) {
				return false;
			}
			a_cmd_mgr.AddSelectNode(new CmdNode_Shoot("shoot", "シュート", use_stamina, false));
			if (a_chara.IsUseSkill_Ok(SKILL_TYPE_ARY)) {
				// Passes a null receiver list; the list is only iterated for pass skills, which
				// this type filter does not hold.
				CmdUIPanel_Skill.AddSelectNodeSkill(a_cmd_mgr, a_chara, null, SKILL_TYPE_ARY);
			}
			return true;
		}

		protected override void onStart() {
			_main_obj.SetActive(true);
			Common.SetActive_OneChild(_main_obj, false);
			SetupCharaGauge();

			//選択肢は開いたパネルで登録済み
			CmdNode shoot_node = _cmd_mgr.GetSelectNode("shoot");
			SetupPanelButton("ActionButton_shoot", true, delegate() {
				_cmd_mgr.SetResultNode(shoot_node);
			});
			CmdUIUtil.SetBtnStamina(Common.GetFindGameObj_formPath(_main_obj, "ActionButton_shoot"), shoot_node.GetUseVal());

			SetupPanelButton("ActionButton_sp", _target_chara.IsUseSkill_Ok(SKILL_TYPE_ARY), delegate() {
				// The skill panel is pre-started here, which clears its receiver list, so pass
				// skills stay hidden in it. This panel becomes its back target.
				CmdUIPanel_Skill panel = _cmd_mgr.GetFindPanel_AndPreStart<CmdUIPanel_Skill>();
				panel.SetPrevPanel(this);
				panel.SetStartParam_TypeFillter(SKILL_TYPE_ARY);
				panel.Start(_target_chara);
			});
			SetupPanelButton("BackButton", true, MovePrevPanel);
		}
	}
}
