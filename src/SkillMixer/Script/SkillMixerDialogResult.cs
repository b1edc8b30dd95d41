/*
 * Shows the outcome of a skill mix. Init turns on only the state object whose index matches the
 * outcome, fills in the skill name and the bonus line, then plays that outcome's animation.
 * Animations load on first use and are cached per outcome, so IsEndAnim reports finished for any
 * outcome whose animation was never loaded.
 */
using UnityEngine;

namespace GameLib
{
	/// <summary>
	/// スキル合成の結果（結果ごとの演出と表示、できたスキル、おまけ）
	/// </summary>
	public class SkillMixerDialogResult : ConfirmBase
	{
		public enum SuccessState
		{
			FAILURE,
			SUCCESS,
			GOOD,
			EXCELLENT,
		}

		[SerializeField] private GameObject[] _obj_state;		// 結果ごとの表示（SuccessState順）
		[SerializeField] private TextUnit _text_skill_name;		// できたスキル
		[SerializeField] private GameObject _obj_omake;			// おまけ
		[SerializeField] private TextUnit _text_omake;

		/// <summary>
		/// One slot per SuccessState value, indexed by the enum's int value (FAILURE 0 to EXCELLENT
		/// 3).
		/// </summary>
		private SSPUnit[] _anim = new SSPUnit[4];

		public void Init(SuccessState a_state, string a_skill_name, int a_omake_item_id, int a_omake_item_num)
		{
			for (int i = 0; i < _obj_state.Length; ++i)
			{
				_obj_state[i].SetActive(i == (int)a_state);
			}
			_text_skill_name.SetText(a_skill_name);
			// The bonus row is hidden when the count is zero or below, and its text is only set
			// when it is shown; for example, a count of 2 gives the item name followed by " ×2".
			_obj_omake.SetActive(a_omake_item_num > 0);
			if (a_omake_item_num > 0)
			{
				_text_omake.SetText(ItemManager.GetItemData(a_omake_item_id)._item_name + " ×" + a_omake_item_num);
			}
			AnimStart(a_state);
		}

		/// <summary>
		/// 結果の演出を再生する
		/// </summary>
		public void AnimStart(SuccessState a_state)
		{
			// Load on first use; the asset name ends in the state's number, so GOOD loads
			// skillmixer_result_2.
			if (_anim[(int)a_state] == null)
			{
				_anim[(int)a_state] = new SSPUnit();
				_anim[(int)a_state].LoadFile_fromResourceObj(Singleton<GameAssetMgr>.GetInstance().Load2_ssp<GameObject>("ssp_skillmixer", "skillmixer_result_" + (int)a_state));
			}
			_anim[(int)a_state].AnimationPlay(0, ANIMATION_TYPE.ONCE);
		}

		public bool IsEndAnim(SuccessState a_state)
		{
			return _anim[(int)a_state] == null || !_anim[(int)a_state].AnimationCheckPlay();
		}
	}
}
