/*
 * Fills one row of a character picker that reports choices to the ExpeditionManager.
 * SetCharaDetail stores the character and asks SetSelectMask whether it may be picked. It then
 * either wires the change and detail buttons or disables them. SetParam, SetStaminaGauge and
 * SetPositionMaching read the stored character later, so SetCharaDetail must first have been given
 * a non-null character. Each mask call resets the shared label objects before setting them again.
 */
using System.Collections.Generic;

namespace Expedition
{
	public class ExpeditionCharaListDetail : UnityEngine.MonoBehaviour
	{
		[UnityEngine.SerializeField]
		private Team.TeamCharaUnit _charaUnit = null;
		[UnityEngine.SerializeField]
		private ObjectIcon _icon = null;
		[UnityEngine.SerializeField]
		private UnityEngine.GameObject _preset_name = null;
		[UnityEngine.SerializeField]
		private ButtonAction _btn_change = null;
		[UnityEngine.SerializeField]
		private ButtonAction _btnDetail = null;
		[UnityEngine.SerializeField]
		private UnityEngine.GameObject _positionMaching = null;
		[UnityEngine.SerializeField]
		private PositionPanel _position_panel = null;
		[UnityEngine.SerializeField]
		private TextUnit _text_stamina = null;
		[UnityEngine.SerializeField]
		private SpriteUtil.BarSpriteRenderer _bar_stamina = null;
		[UnityEngine.SerializeField]
		private TextUnit[] _text_param_total = null;
		[UnityEngine.SerializeField]
		private UnityEngine.GameObject _canNotSelectMask = null;
		[UnityEngine.SerializeField]
		private UnityEngine.GameObject _caseStaff = null;
		[UnityEngine.SerializeField]
		private UnityEngine.GameObject[] _caseStaffList = null;
		[UnityEngine.SerializeField]
		private UnityEngine.GameObject _caseInjury = null;
		[UnityEngine.SerializeField]
		private UnityEngine.GameObject _caseTeamMember = null;
		[UnityEngine.SerializeField]
		private UnityEngine.GameObject _caseExpedition = null;

		/// <summary>
		/// Set by SetCharaDetail and read by every later setter and by GetCharaData; it becomes
		/// null when SetCharaDetail is given null.
		/// </summary>
		private StdChara.CharaDataEx _chara_data;

		/// <summary>
		/// The change-button callback reads this field at click time, so it sends the id from the
		/// most recent non-null SetCharaDetail call.
		/// </summary>
		private int _man_id;

		[UnityEngine.SerializeField]
		private PresetParam _presetParam = null;

		public void SetCharaDetail( StdChara.CharaDataEx chara_data )
		{
			_chara_data = chara_data;
			// On null only the field is cleared; the icon, labels and buttons keep whatever the
			// previous character set.
			if( _chara_data != null )
			{
				_man_id = chara_data._man_id;
				bool select_mask_flg = SetSelectMask( _chara_data );
				_presetParam.SetParam( _chara_data , true , true );
				_icon.gameObject.SetActive( true );
				_icon.SetBackActive( false );
				_icon.SetIcon( _chara_data, ObjectIcon.SIZE.SIZE_76, ObjectIcon.FRAME.TOUCH );
				_icon.SetRarity( _chara_data._rarity, _chara_data._rank );
				_icon.SetCondition( _chara_data );

				PresetName pn = _preset_name.GetComponent<PresetName>();
				pn.SetParam( _chara_data );

	
				// Pickable rows get live callbacks. Masked rows flag the change button invalid and
				// hide the detail button; SetSelectMask has already disabled the change button's
				// collider for them.
				if( !select_mask_flg ){
					_btn_change._invalid_flg = false;
					if( _btn_change != null )
					{
						_btn_change.SetActionFunction( () =>{
							((ExpeditionManager)CommonManager.Instance).ChangeMemberData(_man_id);
							AudioManager.PlaySe( "se_0009" );
						});
					}
					_btnDetail.SetVisible( true );
					if( _btnDetail != null )
					{
						_btnDetail.SetActionFunction( () =>{ 
							((ExpeditionManager)CommonManager.Instance).ShowCharaDetailWindow( _chara_data );
						});
					}
				}else
				{
					_btn_change._invalid_flg = true;
					_btnDetail.SetVisible( false );
				}

			}
		}

		/// <summary>
		/// Returns true when any blocking condition holds. It first hides every mask and label
		/// object and re-enables the change collider, so a reused row carries nothing over from an
		/// earlier character.
		/// </summary>
		private bool SetSelectMask( StdChara.CharaDataEx chara_data )
		{
			bool select_mask_flg = false;
			_canNotSelectMask.SetActive(false);
			_btn_change.GetComponent<UnityEngine.BoxCollider2D>().enabled = true;
			_caseStaff.SetActive( false );
			_caseInjury.SetActive( false );
			_caseTeamMember.SetActive( false );
			_caseExpedition.SetActive( false );
			// Affiliation values 1 to 3 each show one staff label, in reverse order: 3 shows index
			// 0, 2 shows index 1 and 1 shows index 2. Other values leave the row unmasked here.
			if( chara_data._affiliation == 3 || chara_data._affiliation == 2 || chara_data._affiliation == 1 )
			{
				select_mask_flg = true;
				_canNotSelectMask.SetActive(true);
				_btn_change.GetComponent<UnityEngine.BoxCollider2D>().enabled = false;
				_caseStaff.SetActive( true );
				switch( chara_data._affiliation )
				{
				case 3:
					_caseStaffList[0].SetActive( true );
					_caseStaffList[1].SetActive( false );
					_caseStaffList[2].SetActive( false );
					break;
				case 2:
					_caseStaffList[0].SetActive( false );
					_caseStaffList[1].SetActive( true );
					_caseStaffList[2].SetActive( false );
					break;
				case 1:
					_caseStaffList[0].SetActive( false );
					_caseStaffList[1].SetActive( false );
					_caseStaffList[2].SetActive( true );
					break;
				default:
					break;
				}
			}

			//デッキにいるかどうか
			if( GameLib.GameMgr.GetInstance().IsInDeck( chara_data._man_id ) )
			{
				select_mask_flg = true;
				_canNotSelectMask.SetActive(true);
				_btn_change.GetComponent<UnityEngine.BoxCollider2D>().enabled = false;
				_caseTeamMember.SetActive( true );
			}

			// Any count above zero masks the row. Deck membership above and this check can both
			// apply, leaving both labels visible.
			if( 0  < chara_data._expedition_join )
			{
				select_mask_flg = true;
				_canNotSelectMask.SetActive(true);
				_btn_change.GetComponent<UnityEngine.BoxCollider2D>().enabled = false;
				_caseExpedition.SetActive( true );	
			}

			// Checked last so that an injury overrides the others: it hides the staff, team and
			// expedition labels, leaving only the injury label.
			if( chara_data.GetInjury() != 0 )
			{
				select_mask_flg = true;
				_canNotSelectMask.SetActive(true);
				_btn_change.GetComponent<UnityEngine.BoxCollider2D>().enabled = false;
				_caseInjury.SetActive( true );
				_caseStaff.SetActive( false );
				_caseTeamMember.SetActive( false );
				_caseExpedition.SetActive( false );
			}

			return select_mask_flg;
		}

		/// <summary>
		/// NONE only hides the icon's parameter display. Any other value refreshes the icon
		/// parameter, the preset name, the stamina gauge and the parameter totals.
		/// </summary>
		public void SetParam( ObjectIcon.PARAM a_param )
		{
			if( a_param == ObjectIcon.PARAM.NONE )
			{
				_icon.SetParamActive( false );
			}else{
				_icon.SetParamActive( true );
				_icon.SetParam( a_param , _chara_data );

				PresetName pn = _preset_name.GetComponent<PresetName>();
				pn.SetParam( _chara_data );

				int current_stamina = _chara_data._stamina;
				int max_stamina = _chara_data.GetParamMax( (int)StdChara.PARAM_TYPE.PARAM_STAMINA );
				SetStaminaGauge( current_stamina , max_stamina );


				// Entries 0 to 3 of _param are copied under the same keys, so label i shows
				// parameter i. Labels past the array's length are skipped, so three labels show
				// only entries 0 to 2.
				int[] param_array = new int[]{ 0, 1, 2, 3 };
				Dictionary<int, int> param_total = new Dictionary<int, int>();
				foreach( int index in param_array )
				{
					param_total[ index ] = _chara_data._param[ index ];
				}

				for( int i = 0 ; i < param_array.Length ; ++i )
				{
					if( _text_param_total != null && _text_param_total.Length > i )
					{
						_text_param_total[ i ].SetText( param_total[ param_array[ i ] ].ToString() );
					}
				}
			}
		}

		/// <summary>
		/// Either part is skipped when its reference is null. For example, 40 and 100 show
		/// "40/100", and the bar gets the same two values with a horizontal direction.
		/// </summary>
		public void SetStaminaGauge( int a_now, int a_max )
		{
			if( _text_stamina != null )
			{
				_text_stamina.SetText( a_now.ToString()+ "/" + a_max.ToString() );
			}
			if( _bar_stamina != null )
			{
				_bar_stamina.Val = a_now;
				_bar_stamina.MaxVal = a_max;
				_bar_stamina.Dir = SpriteUtil.BarSpriteRenderer.DIR.HORIZONTAL;
				_bar_stamina.UpdateSprite();
			}
		}

		public StdChara.CharaDataEx GetCharaData()
		{
			return _chara_data;
		}

		/// <summary>
		/// The marker is hidden first, then shown only when select_deck_num is below the count of
		/// _proper and that position's entry is at least 1. The key is 1-based, so 0 checks
		/// "position1".
		/// </summary>
		public void SetPositionMaching( int select_deck_num )
		{
			_positionMaching.SetActive( false );
			for( int index = 0 ;index < _chara_data._proper.Count ; index++ )
			{
				if( index == select_deck_num && _chara_data._proper["position"+(index+1)] >= 1 )
				{
					_positionMaching.SetActive( true );
				}
			}
		}

		// Use this for initialization
		private void Start()
		{

		}

		// Update is called once per frame
		private void Update()
		{

		}
	}
}
