/*
 * Fills one row of the costume list: icon, name, favor as "favor/max", worn and locked marks, and
 * the signature skill with whether it can be used. The favor button opens the dialog for this
 * row's appearance and is hidden when no dialog is given. The change button is shown only in
 * tutorial mode.
 */
using UnityEngine;
using Chara;

namespace GameLib
{
	/// <summary>
	/// 着せ替え一覧の1行（衣装・衣装好感度・シグニチャースキル）
	/// </summary>
	public class CharaAppearanceUnit : MonoBehaviour
	{
		[SerializeField] private GameObject		_obj_icon;
		private ObjectIcon						_icon;
		[SerializeField] private TextUnit		_text_name;				// 衣装名
		[SerializeField] private TextUnit		_text_favor;			// 衣装好感度
		[SerializeField] private GameObject		_obj_now;				// 着用中
		[SerializeField] private GameObject		_obj_lock;				// 未解放
		[SerializeField] private GameObject		_obj_skill;				// シグニチャースキル
		[SerializeField] private TextUnit		_text_skill_name;
		[SerializeField] private GameObject		_obj_skill_disable;		// キャラのレアリティでは使えない
		[SerializeField] private ButtonAction	_button_change;			// 着替え
		[SerializeField] private ButtonAction	_button_favor;			// 衣装好感度

		/// <summary>
		/// 初期化（a_now:着用中か、a_confirm_favor:衣装好感度ダイアログ(無ければnull)）
		/// 着替えの通信先が無いので、着替えはチュートリアル(a_parent:TutorialCharaManager)だけ
		/// </summary>
		public void Init(object a_parent, StdChara.AppearanceData a_data, bool a_now, StdChara.CharaDataEx a_chara_data, ConfirmCharaFavor a_confirm_favor, bool a_tutorial_flg = false)
		{
			// The icon is created on the first Init and reused afterwards.
			if(_icon == null) _icon = ObjectIcon.Create(_obj_icon, "List", 30);
			_icon.SetIcon(ObjectIcon.TYPE.CHARA_ICON, ObjectIcon.SIZE.SIZE_96, a_data._chara_id, a_data._pose, a_data._costume, ObjectIcon.FRAME.NOT_TOUCH);

			_text_name.SetText(a_data._name, 0, false);
			_text_favor.SetText(a_data._favor + "/" + a_data._max_favor, 0, true);
			_obj_now.SetActive(a_now);
			// Any non-zero lock value shows the lock mark.
			_obj_lock.SetActive(a_data._lock != 0);

			// シグニチャースキル
			_obj_skill.SetActive(a_data._skill_data != null);
			if(a_data._skill_data != null)
			{
				// The character data is given to the skill before IsUse is read, so IsUse reflects
				// this character.
				a_data._skill_data.SetCharaData(a_chara_data);
				_text_skill_name.SetText(a_data._skill_data._skill_name, 0, false);
				_obj_skill_disable.SetActive(!a_data._skill_data.IsUse);
			}

			// Shown only when a_tutorial_flg is set; its action casts a_parent to
			// TutorialCharaManager, so a_parent must be one whenever the flag is true.
			_button_change.gameObject.SetActive(a_tutorial_flg);
			_button_change.SetActionFunction(() => {
				((TutorialCharaManager)a_parent).ChangeAppearance();
			});

			// Hidden when no dialog is given, so the action below cannot be pressed with a null
			// dialog.
			_button_favor.gameObject.SetActive(a_confirm_favor != null);
			_button_favor.SetDecisionState(ButtonAction.State.NONE);
			_button_favor.SetActionFunction(() => {
				a_confirm_favor.Open(a_data.Appearance);
			});
		}
	}
}
