/*
 * Fills one detail row of the team character list for a character looked up by man id: the four
 * parameter values, the icon, the preset name, a mask when the character cannot be picked, the
 * change and detail buttons, and an event special-point badge. SetCharaDetail must run first,
 * because SetPositionMaching and GetCharaData read the _chara_data it stores. SetPositionMaching
 * then shows the proper rate for one formation slot through SetProperRate. SetStaminaGauge is set
 * on its own. Both button callbacks call back into the active TeamSelectManager.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Team
{
public class TeamCharaListDetail : MonoBehaviour
{

    /////////////////////////////////////////////////////////////////////////////////////////
    // inspector parameter 
    /////////////////////////////////////////////////////////////////////////////////////////

    [SerializeField]
    private TeamCharaUnit	_charaUnit				= null;
	[SerializeField]
	private ObjectIcon		_icon					= null;
	[SerializeField]
	private GameObject		_preset_name 			= null;
	[SerializeField]
	private ButtonAction    _btn_change  			= null;
	[SerializeField]
	private ButtonAction		_btnDetail					= null;
	[SerializeField]
	private GameObject      _positionMaching  		= null;
	[SerializeField]
	private PositionPanel		_position_panel			= null;
	[SerializeField]
	private TextUnit        _text_stamina       	= null;
	[SerializeField]
	private SpriteUtil.BarSpriteRenderer _bar_stamina = null;
	[SerializeField]
	private TextUnit[]      _text_param_total		= null;
	[SerializeField]
	private GameObject		_canNotSelectMask		= null;		// チームに入れないキャラクターに表示はずせないマスク
	[SerializeField]
	private GameObject		_caseStaff				= null;
	[SerializeField]
	private GameObject[]	_caseStaffList			= null;
	[SerializeField]
	private GameObject		_caseInjury				= null;
	[SerializeField]
	private GameObject		_caseExpedition			= null;
	[SerializeField]
	private TextUnit[]      _text_param_pos_match	= null;
	[SerializeField]
	private GameObject[]	_obj_param_pos_match	= null;
	[SerializeField]
	private GameObject[]    _obj_param				= null;
	[SerializeField]
	private PositionPanelProperRate[]	_proper_rate = null;				// 適正

	/////////////////////////////////////////////////////////////////////////////////////////
	// member
	/////////////////////////////////////////////////////////////////////////////////////////
	private StdChara.CharaDataEx	_chara_data = null;
	/// <summary>
	/// Slot index handed to ChangeDeckChara by the change button; the callback reads this field
	/// when clicked, not when assigned.
	/// </summary>
	private int						_index = 0;

	[SerializeField]
	private PresetParam				_presetParam = null;

	[SerializeField]
	private NumericObj								_specialPointUpObj		= null;

	/////////////////////////////////////////////////////////////////////////////////////////
	// method
	/////////////////////////////////////////////////////////////////////////////////////////
	public void SetCharaDetail(int a_man_id, int index)
	{
		// A direct cast, so this throws if the active CommonManager is not a TeamSelectManager.
		TeamSelectManager	mgr = (TeamSelectManager)CommonManager.Instance;

		// メンバー変数保持
		_index = index;

		// プレハブキャラクタ詳細コンポーネントのセッター
		_chara_data = GameLib.GameMgr.GetInstance().GetCharaData( a_man_id );
		
		// When no character matches the id, nothing below runs and the row keeps whatever it
		// showed before.
		if( _chara_data != null )
		{
			//HP、ATK情報を表示(コスト含む)
			bool	canSelect = SetSelectMask(_chara_data);
			_presetParam.SetParam(_chara_data);
			SetParam();		// 適正値を設定する

			// アイコン設定
			_icon.gameObject.SetActive( true );
			_icon.SetBackActive( false );									// 背景非表示
			_icon.SetIcon( _chara_data, ObjectIcon.SIZE.SIZE_76, ObjectIcon.FRAME.TOUCH, true );
            _icon.SetRarity( _chara_data._rarity, _chara_data._rank );			// レアリティ/はげ情報を設定する
			_icon.SetCondition( _chara_data );
			TeamSelectManager.SetIcon_TeamBtlBonus(ref _icon, mgr, _chara_data);

			// プリセット名
			PresetName presetName = _preset_name.GetComponent<PresetName>();
			presetName.SetParam( _chara_data );

			// Selectable: the change button is enabled and both callbacks are wired; they read
			// _chara_data and _index at click time, so they act on the latest SetCharaDetail call.
			if( canSelect == false )
			{
				_btn_change._invalid_flg = false;
				if( _btn_change != null )
				{
					// ボタン処理設定
					_btn_change.SetActionFunction( delegate()
					{
						((TeamSelectManager)CommonManager.Instance).ChangeDeckChara(_chara_data, _index);		// スタメン変更用コール
						AudioManager.PlaySe( "se_0009" ) ;		// 入れ替えボタン
					});
				}
				_btnDetail.SetVisible(true);
				if(_btnDetail != null)
				{
					_btnDetail.SetActionFunction(delegate() {
						((TeamSelectManager)CommonManager.Instance).ShowCharaDetailWindow(_chara_data);
					});
				}
			}
			else
			{
				// Blocked: the change button is disabled and the detail button hidden; no callback
				// is reassigned here.
				_btn_change._invalid_flg = true;
				_btnDetail.SetVisible(false);
			}

			// 適正率
			for( int n = 0; n < _proper_rate.Length; ++n )
			{
				// Sorting is applied to every entry, although SetProperRate later shows at most
				// one of them.
				_proper_rate[ n ].SetSortingOrder( "middle", 40 );
			}

			//特攻があれば特攻表示する
			if(_specialPointUpObj != null)
			{
				// The badge starts hidden so that a reused row does not keep the previous
				// character's value.
				_specialPointUpObj.SetActive( false );
			}
			// アクティブのEventDataMgrのイベントデータ情報を取得
			List<GameLib.EventDataMgr.OneEventData> eventActiveList = GameLib.EventDataMgr.GetInstance().GetEventActiveList();
			foreach ( GameLib.EventDataMgr.OneEventData one in eventActiveList )
			{
				// Each active event of the team-edit special-point type repeats the same check; a
				// total of 12 shows 12, and a total of 0 hides the badge.
				if(one.IsEventType_TeamEditCharaSpPoint() && _specialPointUpObj != null)
				{
					int parm = _chara_data.GetSpecialTotalParam();
					if( parm > 0 )
					{
						_specialPointUpObj.SetActive( true );
						_specialPointUpObj.SetNum( parm, Common.GetFindGameObj_formPath(_specialPointUpObj.gameObject, "+(3ケタの時のみ使用)") );
					}
					else
					{
						_specialPointUpObj.SetActive( false );
					}
				}
			}
		}
	}

	//ステータス変動要素によって、メンバーセレクトへすすめない場合、マスクを表示する
	private bool SetSelectMask(StdChara.CharaDataEx chara_data)
	{
		// Starts as selectable and clears the mask, so a reused row is reset before the checks
		// run.
		bool	canNotSelect = false;		//trueなら選択不可

		_canNotSelectMask.SetActive(false);

		//新人スタッフは選択不可
		if( chara_data._affiliation == 3 || chara_data._affiliation == 2 || chara_data._affiliation == 1)
		{
			canNotSelect = true;
			_canNotSelectMask.SetActive(true);
			_caseStaff.SetActive(true);
			_caseInjury.SetActive(false);
			_caseExpedition.SetActive(false);

			switch(chara_data._affiliation)
			{
				case 3:
					_caseStaffList[0].SetActive(true);
					_caseStaffList[1].SetActive(false);
					_caseStaffList[2].SetActive(false);
					break;
				case 2:
					_caseStaffList[0].SetActive(false);
					_caseStaffList[1].SetActive(true);
					_caseStaffList[2].SetActive(false);
					break;
				case 1:
					_caseStaffList[0].SetActive(false);
					_caseStaffList[1].SetActive(false);
					_caseStaffList[2].SetActive(true);
					break;
				default:
					break;
			}
		}
		// 派遣中は選択不可
		if( chara_data._expedition_join == 1)
		{
			canNotSelect = true;
			_canNotSelectMask.SetActive(true);
			_caseExpedition.SetActive(true);
			_caseStaff.SetActive(false);
			_caseInjury.SetActive(false);
		}

		return canNotSelect;
	}

	//適正値を設定する
	private void SetParam()
	{
		//総合力と属性値を表示
		int[] rank = {(int)StdChara.PARAM.MAX_HP,
			(int)StdChara.PARAM.ATIME,
			(int)StdChara.PARAM.GUARD,
			(int)StdChara.PARAM.STEAL};

		// Values are written in the order of rank, so text slot 0 gets MAX_HP, 1 ATIME, 2 GUARD
		// and 3 STEAL; _text_param_pos_match and _obj_param_pos_match need at least four entries.
		Dictionary<int, int> dicParam = new Dictionary<int, int>();
		foreach(int r in rank)
		{
			dicParam[r] = _chara_data._param[r];
		}

		for( int n = 0; n < rank.Length; ++n )
		{
			//TextUnitをセット
			_text_param_pos_match[n].SetText(dicParam[rank[n]].ToString() );
			_obj_param_pos_match[n].SetActive( true );
		}
	}

	/// <summary>
	/// Shows the pair as now/max, for example 30 and 100 give 30/100, and drives the horizontal bar
	/// with the same values; either widget may be absent.
	/// </summary>
	public void SetStaminaGauge(int a_now, int a_max)
	{
		if(_text_stamina != null)
		{
			_text_stamina.SetText( a_now.ToString() + "/" + a_max.ToString() );
		}
		if(_bar_stamina != null)
		{
			_bar_stamina.Val = a_now;
			_bar_stamina.MaxVal = a_max;
			_bar_stamina.Dir = SpriteUtil.BarSpriteRenderer.DIR.HORIZONTAL;
			_bar_stamina.UpdateSprite();
		}
	}

/////詳細画面で選択したキャラのデータを返す/////
	public StdChara.CharaDataEx GetCharaData()
	{
		return _chara_data;
	}

	//ポジション適正
	public void SetPositionMaching(int select_deck_num)
	{
		//選択されている循環番号のテキストを表示
		_presetParam.SetParam(_chara_data, true, false, select_deck_num);

		// Needs a prior SetCharaDetail. The match marker is hidden first and is shown again only
		// if the selected slot's proper value is at least 1.
		_positionMaching.SetActive(false);
		//総合力と属性値を表示
		for(int n = 0; n < _text_param_pos_match.Length; ++n)
		{
			// _obj_param is indexed up to the length of _text_param_pos_match, so it must be at
			// least that long.
			_obj_param[n].SetActive(true);
		}

		//ポジションの適性値に換算して表示する
		for(int n = 0; n < _chara_data._proper.Count; ++n)
		{
			// select_deck_num is zero-based while the _proper keys are one-based, so slot 2 reads
			// position3. If select_deck_num is not below _proper.Count, no rate is shown.
			if (n == select_deck_num)
			{
				if (_chara_data._proper["position" + (n + 1)] >= 1)
				{
					_positionMaching.SetActive(true);
				}
				SetProperRate(select_deck_num, _chara_data._proper["position" + (n + 1)]);
			}
		}
	}

	/// <summary>
	/// All four labels are hidden first, so only the group of a_position can show; a value of zero
	/// or less leaves them all hidden.
	/// </summary>
	private void SetProperRate(int a_position, int proper_val)
	{
		// active flg 初期化
		_proper_rate[ 0 ].gameObject.SetActive( false );
		_proper_rate[ 1 ].gameObject.SetActive( false );
		_proper_rate[ 2 ].gameObject.SetActive( false );
		_proper_rate[ 3 ].gameObject.SetActive( false );

		if( proper_val <= 0 )
		{
			return;
		}
		// Slots 0 to 2 use label 0, 3 to 5 label 1, 6 to 8 label 2, and 9 label 3. The shown rate
		// is the value times 5, so proper 4 in slot 7 shows 20 on label 2.
		switch( a_position )
		{
		case 0 :
		case 1 :
		case 2 :
			_proper_rate[ 0 ].gameObject.SetActive( true );
			_proper_rate[ 0 ].SetProperRate( proper_val * 5 );		// 5で固定

			break;
		case 3 :
		case 4 :
		case 5 :
			_proper_rate[ 1 ].gameObject.SetActive( true );
			_proper_rate[ 1 ].SetProperRate( proper_val * 5 );		// 5で固定

			break;
		case 6 :
		case 7 :
		case 8 :
			_proper_rate[ 2 ].gameObject.SetActive( true );
			_proper_rate[ 2 ].SetProperRate( proper_val * 5 );		// 5で固定

			break;
		case 9 :
			_proper_rate[ 3 ].gameObject.SetActive( true );
			_proper_rate[ 3 ].SetProperRate( proper_val * 5 );		// 5で固定

			break;
		default :	// ここには来ない
			break;
		}
	}

	/////////////////////////////////////////////////////////////////////////////////////////
	// unity method
	/////////////////////////////////////////////////////////////////////////////////////////
	private void Start()
	{
	}

	private void Update()
	{
	}
}
}
