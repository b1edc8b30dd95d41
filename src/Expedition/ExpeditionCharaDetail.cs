/*
 * Fills one character panel on the expedition screen. SetCharaDetail looks a character up by id,
 * passes its data to the icon, name, parameter and position widgets, and wires the detail button.
 * SetStaminaGauge separately draws a now/max stamina readout. The two calls do not depend on each
 * other and can run in either order.
 */
namespace Expedition
{
	public class ExpeditionCharaDetail : UnityEngine.MonoBehaviour
	{
		[UnityEngine.SerializeField]
		private ObjectIcon _icon = null;
		[UnityEngine.SerializeField]
		private UnityEngine.GameObject _preset_name = null;
		[UnityEngine.SerializeField]
		private UnityEngine.GameObject _obj_favor_base = null;
		[UnityEngine.SerializeField]
		private UnityEngine.GameObject _obj_favor_extra = null;
		[UnityEngine.SerializeField]
		private TextUnit _text_favor = null;
		[UnityEngine.SerializeField]
		private SpriteUtil.BarSpriteRenderer _bar_favor = null;
		[UnityEngine.SerializeField]
		private PositionPanel _position_panel = null;
		[UnityEngine.SerializeField]
		private TextUnit _text_stamina = null;
		[UnityEngine.SerializeField]
		private SpriteUtil.BarSpriteRenderer _bar_stamina = null;
		[UnityEngine.SerializeField]
		private TextUnit[] _text_param_total = null;
		[UnityEngine.SerializeField]
		private PresetParam _presetParam = null;
		[UnityEngine.SerializeField]
		private ButtonAction _btnDetail = null;
		[UnityEngine.SerializeField]
		private UnityEngine.GameObject _charaDetailWindow = null;

		private StdChara.CharaDataEx _charaData;

		/// <summary>
		/// When the id has no character data the method does nothing, so the previous contents stay
		/// on screen. affiliation_position defaults to -1. That value is still written onto the
		/// data, but it skips the position label on the name widget.
		/// </summary>
		public void SetCharaDetail( int a_chara_id, int affiliation_position = -1 , bool favor = false , bool isharftime = false )
		{
			StdChara.CharaDataEx chara_data = GameLib.GameMgr.GetInstance().GetCharaData_fromCharaId( a_chara_id );
			if( chara_data != null )
			{
				_charaData = chara_data;

				_presetParam.SetParam( chara_data , false , favor );
				chara_data._affiliation_position = affiliation_position;
				_icon.gameObject.SetActive( true );
				
				_icon.SetIcon( chara_data , ObjectIcon.SIZE.SIZE_76 , ObjectIcon.FRAME.NOT_TOUCH );
				_icon.SetBackActive( false );
				_icon.SetRarity( chara_data._rarity , chara_data._rank );
				_icon.SetCondition( chara_data );

				PresetName pn = _preset_name.GetComponent<PresetName>();
				pn.SetParam( chara_data );

				if( affiliation_position != -1 )
				{
					pn.SetPosition( affiliation_position );
				}

				_position_panel.SetProper( chara_data , true );

				if( _btnDetail != null )
				{
					// The handler reads the _charaData field at click time, so after several
					// SetCharaDetail calls it opens the window for the last character that was
					// found.
					_btnDetail.SetActionFunction( () =>{ 
						((ExpeditionManager)CommonManager.Instance).ShowCharaDetailWindow( _charaData );
					});
				}

			}
		}

		/// <summary>
		/// The text and the bar are each optional in the inspector. For 30 and 50 the text reads
		/// 30/50 and the horizontal bar is drawn 30 out of 50 full.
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
