/*
 * Shows one coach's status card. Start copies the public fields (name, reading, level, next level,
 * the home, away and charisma values and three strategy strings) into their TextUnit labels once,
 * and turns on exactly one coach-type marker and one formation marker. Because Start is the only
 * place those fields are read, a caller must fill them before the component's first frame, and
 * later changes are not shown. The selection highlight is the one live part: SetSelect only stores
 * a flag, and Update mirrors it onto the normal and selected objects every frame.
 */
using UnityEngine;

namespace Team
{
	public class TeamCoachStatus : MonoBehaviour
	{
		[SerializeField] TextUnit _name_txt_unit = null;
		[SerializeField] TextUnit _furigana_txt_unit = null;
		[SerializeField] TextUnit _lv_txt_unit = null;
		[SerializeField] TextUnit _next_lv_txt_unit = null;
		[SerializeField] GameObject _type_1;
		[SerializeField] GameObject _type_2;
		[SerializeField] GameObject _type_3;

		[SerializeField] GameObject _formation_1;
		[SerializeField] GameObject _formation_2;
		[SerializeField] GameObject _formation_3;
		[SerializeField] GameObject _formation_4;
		[SerializeField] GameObject _formation_5;
		[SerializeField] GameObject _formation_6;

		[SerializeField] GameObject _normal_obj;
		[SerializeField] GameObject _select_obj;

		[SerializeField] TextUnit _status_home = null;
		[SerializeField] TextUnit _status_away = null;
		[SerializeField] TextUnit _status_charismatic = null;
		[SerializeField] TextUnit _status_strategy_1 = null;
		[SerializeField] TextUnit _status_strategy_2 = null;
		[SerializeField] TextUnit _status_strategy_3 = null;

		[SerializeField] GameObject _next_lv_label;
		[SerializeField] GameObject _lv_max_label;

		/// <summary>
		/// Read every frame by Update: true shows _select_obj and hides _normal_obj, false does the
		/// reverse.
		/// </summary>
		public bool _select = false;
		public string _name = string.Empty;
		public string _furigana = string.Empty;
		public int _lv = 0;
		public int _next_lv = 0;
		public int _home = 0;
		public int _away = 0;
		public int _charismatic = 0;

		public string _strategy_1 = string.Empty;
		public string _strategy_2 = string.Empty;
		public string _strategy_3 = string.Empty;

		public int _coach_type = 0;
		public int _coach_formation_type = 0;

		public void SetSelect( bool _set)
		{
			_select = _set;
		}

		/// <summary>
		/// Hides all six formation markers first so that only one stays visible. Types 1 to 5 pick
		/// their own marker, and every other value, including the default 0 and negatives, falls
		/// through to _formation_6.
		/// </summary>
		public void SetFormation(int _formation_type = 0 )
		{
			_formation_1.SetActive( false );
			_formation_2.SetActive( false );
			_formation_3.SetActive( false );
			_formation_4.SetActive( false );
			_formation_5.SetActive( false );
			_formation_6.SetActive( false );
			if (_formation_type == 1)
			{
				_formation_1.SetActive( true );
			}
			else if (_formation_type == 2)
			{
				_formation_2.SetActive( true );
			}
			else if (_formation_type == 3)
			{
				_formation_3.SetActive( true );
			}
			else if (_formation_type == 4)
			{
				_formation_4.SetActive( true );
			}
			else if (_formation_type == 5)
			{
				_formation_5.SetActive( true );
			}
			else
			{
				_formation_6.SetActive( true );
			}
		}
		private void init()
		{
		}

		// Use this for initialization
		void Start()
		{
			// 名前
			_name_txt_unit.SetText( _name, 0, false );
			// ふりがな
			_furigana_txt_unit.SetText( _furigana, 0, false );
			// Lv
			_lv_txt_unit.SetText( _lv.ToString(), 0, false );
			// 次Lv
			_next_lv_txt_unit.SetText( _next_lv.ToString(), 0, false );

			// 能力値
			_status_home.SetText( _home.ToString(), 0, false );
			_status_away.SetText( _away.ToString(), 0, false );
			_status_charismatic.SetText( _charismatic.ToString(), 0, false );

			// 戦術
			_status_strategy_1.SetText( _strategy_1, 0, false );
			_status_strategy_2.SetText( _strategy_2, 0, false );
			_status_strategy_3.SetText( _strategy_3, 0, false );
			// Passes _coach_formation_type, so a value of 0 shows the sixth marker rather than
			// none.
			SetFormation( _coach_formation_type );
			// Type 0 shows _type_1, type 1 shows _type_2, and any other value shows _type_3.
			if (_coach_type == 0)
			{
				_type_1.SetActive( true );
				_type_2.SetActive( false );
				_type_3.SetActive( false );
			}
			else if (_coach_type == 1)
			{
				_type_1.SetActive( false );
				_type_2.SetActive( true );
				_type_3.SetActive( false );       
			}
			else
			{
				_type_1.SetActive( false );
				_type_2.SetActive( false );
				_type_3.SetActive( true );       
			}
		}

		// Update is called once per frame
		void Update()
		{
			if( _select )
			{
				_normal_obj.SetActive( false );
				_select_obj.SetActive( true );
			} else {
				_normal_obj.SetActive( true );
				_select_obj.SetActive( false );
			}
		}
	}
}
