/*
 * Drives one tappable, draggable character slot on the team select screen, either a starter or a
 * bench slot, on top of ButtonAction's press handling. Init must run first: it looks the character
 * up, records the slot number, bench flag and deck, builds the icon and position badge, and sets
 * the sorting layers. UpdateIcon, UpdateIconHarfTime, SetParam and UpdateData later refresh what
 * is drawn. Mouse events and the per-frame press check report to the active TeamSelectManager
 * which slot is selected, which slot a drag is over, and any swap request, and they open the
 * detail views. Most manager calls run only when the active manager's exact type is
 * TeamSelectManager.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Team
{
public class TeamCharaUnit : ButtonAction
{
	/////////////////////////////////////////////////////////////////////////////////////////
	// inspector parameter 
	/////////////////////////////////////////////////////////////////////////////////////////
	[SerializeField, Header( "■アイコン" )]
	private ObjectIcon		_icon			= null;
	[SerializeField, Header( "■アイコン選択時" )]
	private GameObject     	_icon_cursor    = null;
	[SerializeField, Header( "■ポジション" )]
	private GameObject[]	_icon_position	= null;		// ポジションアイコン左下に表示する
	[SerializeField, Header( "■ポジション適正値" )]
	private GameObject		_icon_rate		= null;		// ポジション適正値を表示する
	[SerializeField, Header( "■デッキ内交代する場合に表示" )]
	private GameObject		_swap_circle	= null;
	[SerializeField, Header( "■イベント特攻" )]
	private NumericObj								_specialPointUpObj		= null;

	/////////////////////////////////////////////////////////////////////////////////////////
	// member
	/////////////////////////////////////////////////////////////////////////////////////////
	private Vector3		_screenPoint;
	private Vector3		_offset;
	/// <summary>
	/// World position captured by SetBasePosition, which Init calls on every setup.
	/// </summary>
	private Vector3		_base_pos;

	/// <summary>
	/// Starter or bench, derived from the bench flag in Init; UpdateIcon compares it with the deck
	/// type the manager has selected.
	/// </summary>
	private TeamSelectManager.SELECT_DECK_TYPE	_deck_type;
	private bool								_isBench;
	/// <summary>
	/// -1 means no character. Action ignores presses while it is -1, and only Init or an icon
	/// update replaces it.
	/// </summary>
	private int									_man_id			= -1;
	/// <summary>
	/// Slot number within the starters or the bench; -1 makes SetPosition return early.
	/// </summary>
	private int									_deck_num		= -1;
	/// <summary>
	/// Position group 0 to 3 found by SetPosition and passed to ShowRightCharaDetail; it stays -1
	/// until SetPosition finds a match.
	/// </summary>
	private int									_affiliation_position = -1;		//ポジションスプライト適用範囲
	private int									_affiliation_position_index = -1;
	private float								_formation_top		= 2.8f;
	private float								_formation_bottom	= -2f;
	private float								_formation_left		= -5.4f;
	private float								_formation_right	= -1.4f;
	/// <summary>
	/// Set by the press check in Update and cleared in OnMouseDown; OnMouseUp uses it to skip a
	/// swap after that press.
	/// </summary>
	private bool								_isActiveCharaDetail					= false;
	/// <summary>
	/// Replaced by the lookup in Init, which can leave it null when no character matches.
	/// </summary>
	private StdChara.CharaDataEx				_charaData = new StdChara.CharaDataEx();
	private int									_specialTotalParam					= 0;


	/////////////////////////////////////////////////////////////////////////////////////////
	// method
	/////////////////////////////////////////////////////////////////////////////////////////
	// 初期化
	public void Init( int a_chara_id, string a_layer_name = "", string a_sorting_name = "", int a_sorting_order = -1, int deck_num = -1, bool isBench = false, int deck_id = -1, int affiliation_position_index = -1)
	{
		//ここから先　一時的にタップの閾値を上げる
		SetPressInterval(0.6f);

		// Fetched once and used for the exact-type checks below.
		CommonManager mgr = GameLib.GameMgr.GetInstance().GetActiveCommonMgr();

		// ベンチかデータかを保持
		_isBench = isBench;
		SetBasePosition();

		_deck_num				= deck_num;
		_affiliation_position_index = affiliation_position_index;

		if(!isBench)
		{	// スタメン
			_deck_type = TeamSelectManager.SELECT_DECK_TYPE.STAMEN;
		}
		else
		{	// ベンチ
			_deck_type = TeamSelectManager.SELECT_DECK_TYPE.BENCH;
		}

		// Looked up by character id; a null result marks the slot as empty below.
		StdChara.CharaDataEx	data = GameLib.GameMgr.GetInstance().GetCharaData_fromCharaId( a_chara_id );
        _charaData = data;

		// Hidden first, and shown again only for an active special-point event when the character
		// has a non-zero total.
		_specialPointUpObj.SetActive(false);
		List<GameLib.EventDataMgr.OneEventData> eventActiveList = GameLib.EventDataMgr.GetInstance().GetEventActiveList();
		foreach ( GameLib.EventDataMgr.OneEventData one in eventActiveList )
		{
			if(one.IsEventType_TeamEditCharaSpPoint() && data != null)
			{
			    SetEventPointData(data);
            }
        }

		// An empty slot is marked invalid so it does not act, and it gets a blank icon with no
		// rarity.
		if( data == null )
		{	// データがないので設定なし
			_invalid_flg = true;
			_icon.SetIcon( ObjectIcon.TYPE.CHARA, ObjectIcon.SIZE.SIZE_76, -1, 0, 0, ObjectIcon.FRAME.NONE );
			_icon.SetRarity(-1,1);
			_icon.SetBack( false, a_chara_id );
		}
		else
		{
			_man_id = data._man_id;
			_invalid_flg = false;

			//アイコンを再び有効へ
			_icon.gameObject.SetActive(true);
			_icon.SetIcon( data, ObjectIcon.SIZE.SIZE_76, ObjectIcon.FRAME.TOUCH, true );
			_icon.SetRarity(data._rarity, data._rank);
			_icon.SetCondition( data );
			_icon.SetBackActive( false );

			// position_fieldのスケールと位置調整
			GameObject field = Common.GetFindGameObj_formPath(_icon.gameObject, "position_field");
			if(field != null)
			{
				field.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
				field.transform.localPosition = new Vector3(0f, 0f, 0f);
			}


			// Starters hide the rate icon, draw their position badge for this deck_id, and report
			// their position index to the manager.
			if(!isBench)
			{
				_icon_rate.SetActive(false);
				SetPosition( -1, deck_id );
				if(typeof(TeamSelectManager) == mgr.GetType())
				{
					((TeamSelectManager)mgr).SetAffiliationPositionIndex(deck_id, _charaData._man_id, _affiliation_position_index);		//所属キャラの所属ポジションの番号をセットする
				}
			}

			// Only starter slot 0 starts selected; for deck_id 1 it also fills the right detail
			// panel.
			if( !isBench && _deck_num == 0 )
			{
				// 選択状態にする
				_icon_cursor.SetActive( true );
				SpriteManager.SetSortingOrder( _icon_cursor, 100, null );
				if(typeof(TeamSelectManager) == mgr.GetType())
				{
					((TeamSelectManager)mgr).SetSelectMemberNum(_deck_num, false);
					if(deck_id == 1)
					{
						((TeamSelectManager)mgr).ShowRightCharaDetail(data, _affiliation_position);
					}
				}
			}
			else
			{
				// アイコンカーソル非表示
				_icon_cursor.SetActive( false );
			}
			// サークルは非表示にしておく
			_swap_circle.SetActive( false );
		}

		// The formation marker and cursor children are found by these exact names and must exist
		// on starters; both get the caller's layer and sorting values.
		if(!isBench)
		{
			// 子供のMeshにレイヤー名をセット
			Common.SetLayer(transform.FindChild("team_fw(スタメンの場合該当場所表示)").gameObject, a_layer_name, null );
			SpriteManager.SetSortingLayer( transform.FindChild("team_fw(スタメンの場合該当場所表示)").gameObject, a_sorting_name, null );
			SpriteManager.SetSortingOrder( transform.FindChild("team_fw(スタメンの場合該当場所表示)").gameObject, a_sorting_order, null );
			// 子供のMeshにレイヤー名をセット
			Common.SetLayer(transform.FindChild("icon_cursor(選択時に表示)").gameObject, a_layer_name, null );
			SpriteManager.SetSortingLayer( transform.FindChild("icon_cursor(選択時に表示)").gameObject, a_sorting_name, null );
			SpriteManager.SetSortingOrder( transform.FindChild("icon_cursor(選択時に表示)").gameObject, a_sorting_order, null );
		}
        // スプライトアイコンレイヤー初期設定
        _icon.SetInitLayer( a_layer_name );
        _icon.SetInitSortingLayer( a_sorting_name );
        _icon.SetInitBaseSortingOrder( a_sorting_order );
        _icon.InitLayer();

		//ロングタップ検出クラスを登録する
		TeamSelectManager.SetIcon_TeamBtlBonus(ref _icon ,mgr ,_charaData);

		SetPlaySe( "-1" ) ;			// ここでは鳴らさない
	}

	// アイコンを更新
	public void UpdateIcon(StdChara.CharaDataEx chara_data, bool detail_flg = true)
	{
        _icon.SetIcon( chara_data, ObjectIcon.SIZE.SIZE_76, ObjectIcon.FRAME.TOUCH, true );
        _icon.SetRarity( chara_data._rarity, chara_data._rank );
		_icon.SetCondition( chara_data );
		_icon.SetBackActive( false );

		CommonManager mgr = GameLib.GameMgr.GetInstance().GetActiveCommonMgr();
		// _man_id follows the new character, so later presses and SetParam lookups use it.
		_man_id = chara_data._man_id;

		// The detail panel is refreshed only when detail_flg is set and this unit is on the side,
		// starter or bench, that the manager currently has selected.
		if( detail_flg && typeof(TeamSelectManager) == mgr.GetType() )
		{
			TeamSelectManager.SELECT_DECK_TYPE num = ((TeamSelectManager)mgr).GetSelectDeckType();
			if( _deck_type == num)
			{	// スタメンが同じ場合
				((TeamSelectManager)mgr).ShowRightCharaDetail(chara_data, _affiliation_position);
			}
		}

		if(!_isBench)
		{
			SetPosition();
		}
		// サークルは非表示にしておく
		_swap_circle.SetActive( false );

		_specialPointUpObj.SetActive(false);
		List<GameLib.EventDataMgr.OneEventData> eventActiveList = GameLib.EventDataMgr.GetInstance().GetEventActiveList();
		foreach ( GameLib.EventDataMgr.OneEventData one in eventActiveList )
		{
			if(one.IsEventType_TeamEditCharaSpPoint())
			{
				SetEventPointData(chara_data);
			}
		}

		if(_isBench)
		{	// ベンチの場合はアイコンをカーソルより後ろに表示しないといけない
			_icon.SetLayer( "Default", "front", 50 );
			SpriteManager.SetSortingOrder( _icon_cursor, 60, null );
		}
		else
		{	// スタメンの場合はカーソルよりアイコンが後ろに表示しないといけない
			_icon.SetLayer( "Default", "front", 10 );
			SpriteManager.SetSortingOrder( _icon_cursor, 30, null );
		}

		//ロングタップ検出クラスを見つける
		TeamSelectManager.SetIcon_TeamBtlBonus(ref _icon ,mgr ,chara_data);
	}

	/// <summary>
	/// Bench units never show the badge. Starters cache the total in _specialTotalParam and show it
	/// only when it is above zero.
	/// </summary>
	public void SetEventPointData(StdChara.CharaDataEx chara_data)
	{
		if(_isBench)
		{
			if(_specialPointUpObj != null)
			{
				_specialPointUpObj.SetActive(false);
			}
		}
		else
		{
			if(_specialPointUpObj != null)
			{
				_specialTotalParam = chara_data.GetSpecialTotalParam();
				if( _specialTotalParam > 0 )
				{
					_specialPointUpObj.SetActive( true );
					_specialPointUpObj.SetNum( _specialTotalParam, Common.GetFindGameObj_formPath(_specialPointUpObj.gameObject, "+(3ケタの時のみ使用)") );
				}
				else
				{
					_specialPointUpObj.SetActive( false );
				}
			}
		}
	}

	/// <summary>
	/// Refreshes the icon and condition without touching rarity, the detail panel or the badge, and
	/// leaves the icon at order 50 with the cursor at 100.
	/// </summary>
	public void UpdateIconHarfTime(StdChara.CharaDataEx chara_data)
	{
		_icon.SetIcon( chara_data, ObjectIcon.SIZE.SIZE_76, ObjectIcon.FRAME.TOUCH, true );
		_icon.SetCondition( chara_data );

		if(!_isBench)
		{
			SetPosition();
		}
		_icon.SetLayer( "Default", "front", 50 );
		SpriteManager.SetSortingOrder( _icon_cursor, 100, null );
		_man_id = chara_data._man_id;
	}

	// カーソルをセットする
	public void SetCursor(bool flg, bool change_flg = false)
	{
		// change_flg chooses between the swap circle and the selection cursor; the other one is
		// hidden in both cases.
		if( !change_flg )
		{
			_swap_circle.SetActive( false );
			_icon_cursor.SetActive( flg );
		}
		else
		{
			_swap_circle.SetActive( flg );
			_icon_cursor.SetActive( false );
		}
	}

	// ベンチかどうかを返す
	public bool GetBenchFlg()
	{
		return _isBench;
	}

	/// <summary>
	/// num chooses which formation entry to read, while the badge text below uses _deck_num in
	/// every case.
	/// </summary>
	public void SetPosition(int deck_num = -1, int deck_id = -1)
	{
		if(_isBench)
		{	// ベンチはポジションを表示しない
			return;
		}
		if(_deck_num == -1)
		{	// ベンチではない場合
			return;
		}

		int	num = _deck_num;
		if(deck_num != -1)
		{	// 引数でデッキ番号を指定する
			num = deck_num;
		}
		GameLib.FormationMasterData.NODE	data;
		string                              position;
		CommonManager						mgr = GameLib.GameMgr.GetInstance().GetActiveCommonMgr();
		if(typeof(TeamSelectManager) == mgr.GetType())
		{
			// With no deck_id given, the manager's current deck is used.
			if(deck_id == -1)
			{
				deck_id = ((TeamSelectManager)mgr).GetNowDeckNum();
				data = ((TeamSelectManager)mgr).GetFormationDataFromUserDeckDataList(deck_id);
			}
			else
			{
				data = ((TeamSelectManager)mgr).GetFormationDataFromUserDeckDataList(deck_id);
			}

			position = data._postion_id_ary[num];

			// Position ids map to the four badges: position1 to 3 go to 0, position4 to 6 to 1,
			// position7 to 9 to 2, and position10 to 3. For example, position5 shows badge 1 and
			// hides the others, and the matching index is stored and sent to the manager.
			for(int n = 0; n < _icon_position.Length; ++n)
			{
				if((position == "position1" || position == "position2" || position == "position3") && n == 0 		// フォワード
				   ||(position == "position4" || position == "position5" || position == "position6") && n == 1 		// ミッド
				   ||(position == "position7" || position == "position8" || position == "position9") && n == 2 		// ディフェンス
				   || (position == "position10") && n == 3 )																						// ゴールキーパー
				{
					//ポジションスプライトのアクティベート
					_icon_position[ n ].SetActive( true );
					//属性値を保管する
					_affiliation_position = n;
					((TeamSelectManager)mgr).SetAffiliationPosition(deck_id, _man_id, _affiliation_position);
					//num番目のテキストを表示する
					GameObject pos = Common.GetFindGameObj_formPath(_icon_position[ n ], (_deck_num+1).ToString());
					if(pos != null)
					{
						for(int i = 0; i < 10; ++i)
						{
							GameObject text = Common.GetFindGameObj_formPath(_icon_position[ n ], (i + 1).ToString() );
							if(text != null)
							{
								text.SetActive(false);
							}
						}
						pos.SetActive(true);
					}
				}
				else
				{
					// 非表示に設定
					_icon_position[ n ].SetActive( false );
				}
			}
		}
	}

	//位置をしゅとく
	public void SetBasePosition()
	{
		_base_pos = transform.position;
	}

	//ステータスのセット
	public void SetParam(ObjectIcon.DECK_PARAM a_param)
	{
		// レアリティ等をいったん全部非表示にする
		if( a_param == ObjectIcon.DECK_PARAM.NONE )
		{	// 非表示
			// NONE clears both the rarity and the parameter readout.
			_icon.HideRarity();
			_icon.SetDeckParamActive( false );
		}
		else if( a_param == ObjectIcon.DECK_PARAM.RARITY )
		{	// レアリティ表示
			StdChara.CharaDataEx	data = GameLib.GameMgr.GetInstance().GetCharaData( _man_id );
			_icon.SetRarity( data._rarity, data._rank );
			_icon.SetCondition( data );
			_icon.SetDeckParamActive( false );
		}
		else
		{	// 指定されたパラメータを表示
			_icon.HideRarity();
			_icon.HideCondition();
			// Any other value replaces rarity and condition with that parameter; both non-NONE
			// branches re-read the character by _man_id.
			StdChara.CharaDataEx	data = GameLib.GameMgr.GetInstance().GetCharaData( _man_id );
			_icon.SetDeckParamActive( true );
			_icon.SetDeckParam( a_param, data );
		}
		// Sorting returns to the resting order: 10 for starters and 50 for bench.
		if(!_isBench)
		{
			_icon.SetLayer( "Default", "front", 10 );
		}
		else
		{
			_icon.SetLayer( "Default", "front", 50 );
		}
	}

	// キャプテン表示を更新する
	public void UpdateData(bool a_captain, int a_none = -1)
	{
		// フレームを変更する
		_icon.SetFrame( (a_captain ? ObjectIcon.FRAME.CAPTAIN : ObjectIcon.FRAME.NORMAL), 0, 0);
		// 背景設定
		_icon.SetBack(a_captain, -1);
		// キャプテンの場合はキャラ詳細ボタンを押せなくする
		_invalid_flg = a_captain;
	}

	/////////////////////////////////////////////////////////////////////////////
	// 基底メソッド	
	/////////////////////////////////////////////////////////////////////////////
	public override void Action()
	{
		Common.Log("Action() ----------------------------------------------------");
		// Presses on a slot with no character are dropped before ButtonAction handles them.
		if(_man_id == -1)
		{
			return;
		}
		base.Action();
	}

	public override void OnMouseDown()
	{
		Common.Log("OnMouseDown() ----------------------------------------------------");
		base.OnMouseDown();

		// ロングタップ搭載のため、OnMouseDownイベントを整理してます。
		_icon.SetLayer( "Default", "front", 100 );
		// A new press clears the flag, so only a press detected during this touch blocks the swap
		// on release.
		_isActiveCharaDetail = false;
		// While pressed, the icon and cursor are both raised to order 100 so the unit draws above
		// its neighbours; OnMouseUp restores them.
		SpriteManager.SetSortingOrder( _icon_cursor, 100, null );
	}

	public override void OnMouseUp()
	{
		Common.Log("OnMouseUp() ----------------------------------------------------");
		base.OnMouseUp();

		// main。アクションの位置に戻す
		if(_isBench)
		{	// ベンチの場合はアイコンをカーソルより後ろに表示しないといけない
			_icon.SetLayer( "Default", "front", 50 );
			SpriteManager.SetSortingOrder( _icon_cursor, 60, null );
		}
		else
		{	// スタメンの場合はカーソルよりアイコンが後ろに表示しないといけない
			_icon.SetLayer( "Default", "front", 10 );
			SpriteManager.SetSortingOrder( _icon_cursor, 30, null );
		}

		// 自分にデータが設定されているいないに関わらず呼び出す
		// 必要であればデータをデフォルト値にする
		StdChara.CharaDataEx	data = GameLib.GameMgr.GetInstance().GetCharaData( _man_id );

		// data is read for whatever _man_id holds, even -1, and is used by both the swap path and
		// the selection path.
		CommonManager mgr = GameLib.GameMgr.GetInstance().GetActiveCommonMgr();
		if( typeof(TeamSelectManager) == mgr.GetType() )
		{
			TeamSelectManager.Mode	mode = ((TeamSelectManager)mgr).GetEditMode();
			((TeamSelectManager)CommonManager.Instance).SetRightCharaDetailView( true );

			// In SETPOSITION mode, a release either swaps with the slot already selected or fails.
			// Any other mode plays the failure sound and then falls through to selecting this
			// unit.
			if(mode == TeamSelectManager.Mode.SETPOSITION)
			{
				// The press already opened the detail window in Update, so the release only plays
				// the failure sound.
				if(_isActiveCharaDetail)
				{
					//iPhoneだと、ここに来るから避難用
					AudioManager.PlaySe( "se_0008" ) ;
					return;
				}
				int	select_member_num = ((TeamSelectManager)mgr).GetSelectMemberNum();

				if(select_member_num != -1)
				{
					TeamSelectManager.SELECT_DECK_TYPE		select_type = ((TeamSelectManager)mgr).GetSelectDeckType();
					bool									isBench		= false;
					if( select_type == TeamSelectManager.SELECT_DECK_TYPE.BENCH )
					{
						isBench = true;
					}

					// A swap needs a different slot number, or the same number on the other side:
					// with starter 2 selected, a release on bench 2 swaps, but a release on the
					// selected unit itself does not.
					if( select_member_num != _deck_num || (select_member_num == _deck_num && isBench != _isBench) )
					{
						((TeamSelectManager)mgr).SetChangeCharaDeckNum( _deck_num );
						((TeamSelectManager)mgr).SetChangeCharaIsBench( _isBench );

						((TeamSelectManager)mgr).SetSelectDeckCursor( _deck_num, _isBench, select_member_num, isBench );

						((TeamSelectManager)mgr).SetChangeCharaDetail( data );

						((TeamSelectManager)mgr).SwapDeckChara( select_member_num, isBench, true );
					}
					else
					{	// キャラクター入れ替え失敗
						 AudioManager.PlaySe( "se_0008" ) ;
					}
					// Both a swap and a refusal end here, so the selection code below is skipped.
					return;
				}
				else
				{	// キャラクター入れ替え失敗
					 // With nothing selected, the failure sound plays and control falls through to
					 // select this unit.
					 AudioManager.PlaySe( "se_0008" ) ;
				}
			}
			else
			{	// キャラクター入れ替え失敗
				 AudioManager.PlaySe( "se_0008" ) ;
			}
		}

		// Makes this unit the selection: deck type, slot number, cursor, and the detail panel with
		// its position group.
		if( typeof(TeamSelectManager) == mgr.GetType() )
		{
			((TeamSelectManager)mgr).SetSelectDeckType( _deck_type );
			((TeamSelectManager)mgr).SetSelectMemberNum( _deck_num, true );
			((TeamSelectManager)mgr).SetSelectDeckCursor( _deck_num, _isBench );
			((TeamSelectManager)mgr).ShowRightCharaDetail( data, _affiliation_position );
		}
	}

	// マウスが上にある場合
	public override void OnMouseOver()
	{
		base.OnMouseOver();
	}

	// マウスが上からきた場合
	public override void OnMouseEnter()
	{
		Common.Log("OnMouseEnter() ----------------------------------------------------");
		base.OnMouseEnter();

		// During a drag the swap circle marks this unit; in either case the unit records itself as
		// the swap target slot and side.
		CommonManager mgr = GameLib.GameMgr.GetInstance().GetActiveCommonMgr();
		if( typeof(TeamSelectManager) == mgr.GetType() )
		{
			bool		drag_flg = ((TeamSelectManager)mgr).GetDragStatus();
			if(drag_flg)
			{
				_swap_circle.SetActive( true );
			}
			((TeamSelectManager)mgr).SetSwapDeckNum( _deck_num );
			((TeamSelectManager)mgr).SetSwapBenchFlg( _isBench );

			Common.Log("swap num:" + _deck_num);
		}
	}

	// マウスがアイコンから外れる場合
	public override void OnMouseExit()
	{
		Common.Log("OnMouseExit() ----------------------------------------------------");
		base.OnMouseExit();

		// Leaving resets only the target slot number to -1; the bench flag set in OnMouseEnter
		// stays as it was.
		CommonManager mgr = GameLib.GameMgr.GetInstance().GetActiveCommonMgr();
		if( typeof(TeamSelectManager) == mgr.GetType() )
		{
			bool		drag_flg = ((TeamSelectManager)mgr).GetDragStatus();
			if(drag_flg)
			{
				_swap_circle.SetActive( false );
			}
			((TeamSelectManager)mgr).SetSwapDeckNum( -1 );
		}
	}

	// ドラッグした時の処理
	public override void OnMouseDrag()
	{
		Common.Log("OnMouseDrag() ----------------------------------------------------");
		base.OnMouseDrag();
	}

	/////////////////////////////////////////////////////////////////////////////
	// 継承メソッド	
	/////////////////////////////////////////////////////////////////////////////
	private void Awake()
	{
		// Each Unity message is forwarded so that ButtonAction's own handling still runs.
		base.Awake();
	}
	
	private void Start()
	{
		base.Start();
	}

	private void Update()
	{
		base.Update();


		//ホールドＯＮ
		if(GetIsPressed() )
		{
			// Reached when the base reports a press. The flag set here stops OnMouseUp from
			// swapping, and SetIsPressed(false) below makes this block run once per press.
			CommonManager mgr = GameLib.GameMgr.GetInstance().GetActiveCommonMgr();
			_isActiveCharaDetail = true;
			StdChara.CharaDataEx	data = GameLib.GameMgr.GetInstance().GetCharaData( _man_id );
			if(typeof(TeamSelectManager) == mgr.GetType())
			{
				((TeamSelectManager)mgr).ShowCharaDetailWindow(data);
			}
			SetIsPressed(false);
		}
	}
}
}
