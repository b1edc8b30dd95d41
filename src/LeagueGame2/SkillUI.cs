/*
 * Shows the skill names of whichever character holds the ball, rebuilding the list only when that
 * character changes.
 */
using UnityEngine;

namespace LeagueGame2 {
	/// <summary>
	///  UnityEngine.MonoBehaviour:スキルの表示（ボール保持者のスキル名）
	/// </summary>
	public class SkillUI : MonoBehaviour {
		private LeagueGame2 _league;
		private Chara _disp_chara;	//表示中のキャラ

		public void Startup(LeagueGame2 a_league) {
			_league = a_league;
		}

		private void Update() {
			Chara chara = _league.GetBallChara();
			if (chara == _disp_chara) {
				return;
			}
			_disp_chara = chara;
			// Hides the previous names first; the i-th skill goes into child skill_i, so each
			// skill needs a matching child.
			Common.SetActive_OneChild(gameObject, false);
			if (chara == null) {
				return;
			}
			int idx = 0;
			foreach (SkillDataActive skill_data in chara.GetActiveTypeSkillList()) {
				GameObject skill_obj = Common.GetFindGameObj_formPath(gameObject, "skill_" + idx);
				skill_obj.GetComponent<TextUnit>().SetText(skill_data._skill_name);
				skill_obj.SetActive(true);
				idx++;
			}
		}
	}
}
