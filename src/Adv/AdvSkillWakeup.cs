/*
 * Shows a skill-awakening banner. Init fills the rarity emblem and two labels from the given name
 * and SkillData, then hides the object. Play later registers the finish callback on the animation
 * component and reactivates the object so the animation runs.
 */
using UnityEngine;


namespace Adv
{
	public class AdvSkillWakeup : MonoBehaviour
	{
		[SerializeField] private SkillRarityEmblem _skill_rarity_emblem;
		[SerializeField] private TextUnit _text_appearance_name;
		[SerializeField] private TextUnit _text_skill_name;
		[SerializeField] private AnimationCallback _anim_callback;


		public void Init( string a_appearance_name, SkillData a_skill_data )
		{
			_skill_rarity_emblem.SetType(
				a_skill_data,
				false,
				SkillRarityEmblem.ICON_TYPE.MIDDLE
			);

			// The appearance name is joined to a fixed suffix, so a null name yields just the
			// suffix.
			_text_appearance_name.SetText(a_appearance_name + "的技能");
			_text_skill_name.SetText(a_skill_data._skill_name);

			// Init always ends hidden, so nothing shows until Play is called.
			Stop();
		}

		public void Play( System.Action a_finish_callback=null )
		{
			_anim_callback.SetCallbackAnimationFinish(a_finish_callback);
			gameObject.SetActive(true);
		}

		public void Stop()
		{
			gameObject.SetActive(false);
		}
	}
}
