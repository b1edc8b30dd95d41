/*
 * Shows one selectable skill in the mixer list: its name with the available count, its
 * description, and each positive passive parameter. It also holds a plus-minus control capped at
 * the given maximum, whose current value GetNum returns.
 */
using UnityEngine;
using GameData;

namespace SkillMixer
{
	/// <summary>
	/// スキルリスト要素
	/// </summary>
	public class SkillCompositionUnit : MonoBehaviour
	{
		[SerializeField]
		TextUnit				_text_skill_name;
		[SerializeField]
		TextUnit				_text_skill_text;
		[SerializeField]
		TextUnit[]				_text_skill_param;
		[SerializeField]
		PlusMinusBehaviourShere _plus_minus_btn;
		
		SkillData 				_skill_data;
		int						_num;
		
		GameObject				_obj_param_back;
		/// <summary>
		/// Init
		/// </summary>
		public void Init(SkillData a_skill_data, int a_max_val)
		{
			// The maximum is both the displayed ×count and the control's upper bound, and every
			// Init resets the selection to 0.
			_num = a_max_val;
			_plus_minus_btn.MaxVal = a_max_val		;
			_skill_data = a_skill_data;
			_plus_minus_btn.SetVal(0);
			SetParam();
		}

		public void SetParam()
		{
			_text_skill_name.SetText(_skill_data._skill_name + " ×" + _num.ToString());
			_text_skill_text.SetText(_skill_data._skill_text);

			if( _obj_param_back == null )
			{
				_obj_param_back = Common.GetFindGameObj_formPath( gameObject, "status_back" );
			}
			
			if(_skill_data.IsPassive && _obj_param_back != null )
			{
				_obj_param_back.SetActive(true);
			}

			int[] active_status = new int[]{ 0, 1, 2, 3};

			// Only slots 0 to 3 are used, so _text_skill_param needs at least four entries. Each
			// slot is hidden first, then shown with "+value" if the skill is passive and that
			// parameter is above 0.
			for(int i = 0 ; i < active_status.Length ; i++)
			{
				_text_skill_param[i].transform.parent.gameObject.SetActive(false);

				if(_skill_data.IsPassive && _skill_data.PassiveData._param[active_status[i]] > 0)
				{
					_text_skill_param[i].transform.parent.gameObject.SetActive(true);
					_text_skill_param[i].SetText("+" + _skill_data.PassiveData._param[active_status[i]]);
				}
			}
		}

		public int GetNum()
		{
			return _plus_minus_btn.Val;
		}

		public PlusMinusBehaviourShere GetPlusMinusBehaviour()
		{
			return _plus_minus_btn;
		}

		public SkillData GetSkillData()
		{
			return _skill_data;
		}

	}
}
