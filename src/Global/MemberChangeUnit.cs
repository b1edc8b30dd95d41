/*
 * Shows one member card in a drag-and-drop lineup editor and turns drags between cards into swap
 * requests on a shared LeagueGame2.MemberChange parent. Init fills in the icon, stamina bar and
 * text, position marker, rental mark, event points and team-battle bonus, and records where the
 * card rests. The parent's select_field, select_field_target and select_bench fields hold the drag
 * state that all cards share. OnMouseDown claims select_field, OnMouseEnter and OnMouseExit set or
 * clear select_field_target, and Update moves the dragged card and blinks the target. OnMouseUp
 * then calls ExeReserve or ExeChangePosition and snaps the card back. Init must run first, because
 * every mouse handler returns while _parent is null.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLib;



public class MemberChangeUnit : MonoBehaviour {
	/// <summary>
	/// Each value doubles as an index into _obj_state, so SetState shows the matching object. NONE
	/// is -1, which matches no index and hides them all.
	/// </summary>
	public enum STATE
	{
		NONE = -1,
		IN = 0,
		OUT,
	}
	[SerializeField]
	private SpriteRenderer			_sprite_chara = null;
	[SerializeField]
	private SpriteUtil.BarSpriteRenderer	_bar_stamina = null;
	[SerializeField]
	private GameObject[]			_obj_position = null;
	[SerializeField]
	private GameObject[]			_obj_state = null;
	[SerializeField]
	private TextUnit			_text_name = null;
	[SerializeField]
	private TextUnit			_text_stamina = null;
	[SerializeField]
	private GameObject			_obj_rental = null;
	/// <summary>
	/// Parent whose selection fields hold the drag state shared by every card; it stays null until
	/// Init runs.
	/// </summary>
	protected LeagueGame2.MemberChange 	_parent = null;
	protected int				_index = -1;
	/// <summary>
	/// While true, Update disables the collider so the card cannot be grabbed, and the card blinks
	/// if its state is not NONE.
	/// </summary>
	protected bool				_lock_flg = false;
	protected StdChara.POSITION			_position = StdChara.POSITION.NONE;
	protected GameObject			_obj_unit = null;
	protected MemberChangeUnit.STATE	_state = MemberChangeUnit.STATE.NONE;
	private bool				_bench_flg = false;
	protected BoxCollider2D	_collider = null;	// コライダー

	private NumericObj	_number_event = null;	// プラスポイント
	private GameObject	_obj_number_plus = null;	// プラスポイント

	//**************************************************
	// MouseDrag
	private Vector3 _screenPoint = new Vector3();
	/// <summary>
	/// Difference between the card's position and the cursor's world point at grab time. It is
	/// added back each frame so the card keeps its grab point instead of centring on the cursor.
	/// </summary>
	private Vector3 _offset = new Vector3();
	/// <summary>
	/// World position the card returns to in OnMouseUp after any drop, whether or not a swap was
	/// requested.
	/// </summary>
	private Vector3 _base_pos = new Vector3();
	//----------------------------------------
	// アクセサ
	//========================================
	public int index
	{
		get
		{
			return _index;
		}
	}
	//----------------------------------------
	public StdChara.POSITION position
	{
		get
		{
			return _position;
		}
	}
	//----------------------------------------
	public bool bench_flg
	{
		get
		{
			return _bench_flg;
		}
		set
		{
			_bench_flg = value;
		}
	}

	/// <summary>
	/// Sets up a field card: the fixed position comes from the formation data, and the card is
	/// moved to that data's list coordinates before its rest position is taken.
	/// </summary>
	public void Init( int a_index, LeagueGame2.Chara a_chara, LeagueGame2.FormationData a_pos_data, LeagueGame2.MemberChange a_parent )
	{
		_index = a_index;

		_parent = a_parent;

		_position = a_pos_data.ToStdCharaPosition();	// 固定ポジション

		//****************************************
		// スプライト
		Sprite icon_sprite = SpriteManager.SetSprite( Resource.GetPath( Resource.Type.CharaExtra, Resource.Kind.Icon, a_chara.GetCharaId(), a_chara.GetPose(), a_chara.GetCostume() ), "icon_" + StdChara.CharaFormat( a_chara.GetPose(), a_chara.GetCostume() ) );
		_sprite_chara.sprite = icon_sprite;
		//****************************************

		//****************************************
		// スタミナ
		_bar_stamina.SetParam( a_chara.GetStamina(), a_chara.GetStaminaMax(), SpriteUtil.BarSpriteRenderer.DIR.HORIZONTAL );
		//****************************************

		for( int i = 0; i < _obj_position.Length; i ++ )
		{
			// Only the marker whose index equals the position's numeric value stays visible, so
			// _obj_position must follow the POSITION order.
			_obj_position[i].SetActive( i == ( int )_position );
		}

		//****************************************
		// 名前
 		_text_name.SetText( GetStringValue( _index < 11 ? 11 - _index - 1 : _index ) + a_chara.GetName() );
		_text_stamina.SetText( a_chara.GetStamina() + "/" + a_chara.GetStaminaMax() );
		//****************************************

		if( _obj_unit == null )
		{
			// Cached child named "Unit"; Update pushes it to local z -0.1 while the card is
			// dragged, and OnMouseUp resets it.
			_obj_unit = Common.GetFindGameObj( this.gameObject, "Unit" );
		}

		if( _collider == null )
		{
			_collider = this.gameObject.GetComponent<BoxCollider2D>();
		}

		//----------
		// 元の座標へ
		this.gameObject.transform.localPosition = new Vector3( a_pos_data.GetListPos().x, a_pos_data.GetListPos().y, 0.0f );	// 配置

		// この位置が基準座標
		_base_pos = this.gameObject.transform.position;

		//****************************************
		// スタミナピンチ
		GameObject obj_pinch = Common.GetFindGameObj_formPath( this.gameObject, "Unit/Staminagauge_pinch" );
		if( obj_pinch != null )
		{
			obj_pinch.SetActive( a_chara.IsStaminaPinch() );
		}
		//****************************************
		
		//****************************************
		// レンタル
		if( _obj_rental != null )
		{
			_obj_rental.SetActive( a_chara.GetCharaData().IsRental );
		}
		//****************************************
		
		//****************************************
		// 特別枠
		SetSpecialParam( a_chara.GetCharaData(), _parent.GetEventId() );
		//****************************************
		
		//****************************************
		// ボーナス
		SetBounsParam( a_chara.GetCharaData(), _parent.GetLeagueGame().GetLeagueId() );
		//****************************************

		// 状態
		SetState( _state );
	}

	//****************************************
	// ベンチの時
	public void Init( int a_index, LeagueGame2.Chara a_chara, StdChara.POSITION a_position, LeagueGame2.MemberChange a_parent )
	{
		// Bench variant: the position is passed in directly and the card is not moved, so
		// _base_pos is wherever the card already sits. The stamina pinch indicator is left
		// untouched.
		_index = a_index;

		_parent = a_parent;

		_position = a_position;	// 固定ポジション

		//****************************************
		// スプライト
		Sprite icon_sprite = SpriteManager.SetSprite( Resource.GetPath( Resource.Type.CharaExtra, Resource.Kind.Icon, a_chara.GetCharaId(), a_chara.GetPose(), a_chara.GetCostume() ), "icon_" + StdChara.CharaFormat( a_chara.GetPose(), a_chara.GetCostume() ) );
		_sprite_chara.sprite = icon_sprite;
		//****************************************

		//****************************************
		// スタミナ
		_bar_stamina.SetParam( a_chara.GetStamina(), a_chara.GetStaminaMax(), SpriteUtil.BarSpriteRenderer.DIR.HORIZONTAL );
		//****************************************

		for( int i = 0; i < _obj_position.Length; i ++ )
		{
			_obj_position[i].SetActive( i == ( int )_position );
		}

		//****************************************
		// 名前
 		_text_name.SetText( GetStringValue( _index < 11 ? 11 - _index - 1 : _index ) + a_chara.GetName() );
		_text_stamina.SetText( a_chara.GetStamina() + "/" + a_chara.GetStaminaMax() );
		//****************************************

		if( _obj_unit == null )
		{
			_obj_unit = Common.GetFindGameObj( this.gameObject, "Unit" );
		}

		if( _collider == null )
		{
			_collider = this.gameObject.GetComponent<BoxCollider2D>();
		}

		// Taken from the current transform because the bench card keeps its scene placement.
		_base_pos = this.gameObject.transform.position;

		//****************************************
		// レンタル
		if( _obj_rental != null )
		{
			_obj_rental.SetActive( a_chara.GetCharaData().IsRental );
		}
		//****************************************
		
		//****************************************
		// 特別枠
		SetSpecialParam( a_chara.GetCharaData(), _parent.GetEventId() );
		//****************************************
		
		//****************************************
		// ボーナス
		SetBounsParam( a_chara.GetCharaData(), _parent.GetLeagueGame().GetLeagueId() );
		//****************************************

		// 状態
		SetState( _state );
	}
	//****************************************

	//----------------------------------------
	// ロック状態
	public void SetLock( bool a_lock )
	{
		_lock_flg = a_lock;
	}
	//----------------------------------------
	// 状態
	public void SetState( MemberChangeUnit.STATE a_state )
	{
		// Stores the state and shows only the _obj_state entry at the same index, so _obj_state
		// must be ordered IN, then OUT.
		_state = a_state;

		for( int i = 0; i < _obj_state.Length; i ++ )
		{
			_obj_state[i].SetActive( i == ( int )_state );
		}
	}

	//----------------------------------------
	// 文字列取得（番号用）
	private string GetStringValue( int a_value )
	{
		// Callers pass 11 - index - 1 for indices below 11, so field index 0 shows "⑪" and index
		// 10 shows "①". Indices 11 and up pass unchanged and hit the default, giving a full-width
		// space before the name.
		switch( a_value )
		{
		case 0:
			return "①";
		case 1:
			return "②";
		case 2:
			return "③";
		case 3:
			return "④";
		case 4:
			return "⑤";
		case 5:
			return "⑥";
		case 6:
			return "⑦";
		case 7:
			return "⑧";
		case 8:
			return "⑨";
		case 9:
			return "⑩";
		case 10:
			return "⑪";
		default:
			return "　";
		}
	}

	//========================================
	// データ設定メソッド
	//========================================
	// 特別枠ポイント
	protected void SetSpecialParam( StdChara.CharaDataEx a_chara_data, int a_event_id = -1 )
	{
		// Looked up once and cached; "Unit/event_pointUp" must exist under this card. Its child
		// found here is handed to SetNum as the sign object, so it follows the digits.
		if( _number_event == null )
		{
			GameObject _obj_number_event = Common.GetFindGameObj_formPath( this.gameObject, "Unit/event_pointUp" );
			_number_event = Common.Add_OR_GetComponent<NumericObj>( _obj_number_event );
			_obj_number_plus = Common.GetFindGameObj_formPath( _obj_number_event, "+(3ケタの時のみ使用)" );
		}

		// -1 is the default and means no event, which hides the counter.
		if( a_event_id == -1 )
		{
			_number_event.gameObject.SetActive( false );
		}
		else
		{
			// Sums the character's special points for this single event, under the event-point
			// type read from the constant table.
			int temp_event_sp = a_chara_data.GetSpecialTotalParam(
				new List<int>(){ a_event_id },
				new List<int>(){ int.Parse( GameLib.Def.GetConstData( GameLib.Def.CHARA_SPECIAL_TYPE_EVENT_PT ) ) }
				, true );

			_number_event.SetNum( temp_event_sp, _obj_number_plus );

			// A zero or negative total hides the counter instead of showing 0.
			_number_event.gameObject.SetActive( temp_event_sp > 0 );
		}
		
	}
	
	// エンブレムボーナス
	protected void SetBounsParam( StdChara.CharaDataEx a_chara_data, int exhibition_id )
	{
		// Looked up and hidden on every call, so each early return below leaves no stale bonus
		// visible.
		GameObject _obj_bouns = Common.GetFindGameObj_formPath( this.gameObject, "Unit/bouns_pointUp" );
		// 初期：非表示
		_obj_bouns.SetActive( false );

		GameLib.GameMgr game_mgr = GameLib.GameMgr.GetInstance();

		// チームバトル以外は処理しない
		if( !League2Util.IsTeamBtlId( exhibition_id ) )
		{
			// The bonus appears only for team-battle ids with both team records loaded and a bonus
			// entry for this character under the selected team.
			return;
		}

		LeagueGame2.LeagueGame2 league_game = _parent.GetLeagueGame();
		TeamBtlDataI team_data_i = league_game.GetTeamBtlDataI();
		TeamBtlDataW team_data_w = league_game.GetTeamBtlDataW();

		if( team_data_i == null )
		{
			return;
		}
		if( team_data_w == null )
		{
			return;
		}

		// 選択中のチームのボーナス
		TeamBtlCharaSpDataM bonus_data_m = game_mgr.GetTeamBtlCharaSpDataM( exhibition_id, team_data_i.GetSelectTeamId(), a_chara_data );
		if( bonus_data_m == null )
		{
			return;
		}

		// 指定チームのポイント補正レートを取得
		float team_point_rate = team_data_w.GetTeamPointRate( team_data_i.GetSelectTeamId() );

		// 値を取得
		NumericObj num_obj = Common.Add_OR_GetComponent<NumericObj>( _obj_bouns );
		// The shown value depends on the character's rarity and the selected team's point rate.
		num_obj.SetNum( bonus_data_m.GetBonusVal( a_chara_data._rarity, team_point_rate ) );

		_obj_bouns.SetActive( true );
	}
	
	//========================================
	// 処理
	//========================================
	//----------------------------------------
	void Awake()
	{
	}
	
	//----------------------------------------
	void Start()
	{
	}
	
	//----------------------------------------
	void Update()
	{
		//********************
		// 点滅
		// ベンチ-----
		if( !_bench_flg )
		{
			// The current drop target blinks fast: PingPong(Time.time * 12, 1) runs from 0 to 1
			// and back every 1/6 second, fading alpha between 1 and 0.3.
			if( _parent != null && _parent.select_field_target == this )
			{
				_sprite_chara.color = Color.Lerp(Color.white , new Color( 1.0f, 1.0f, 1.0f, 0.3f ),Mathf.PingPong(Time.time * 12, 1.0f)); 
			}
			else if( _lock_flg && _state != STATE.NONE ) // ロック中は点滅を早く
			{
				// Locked cards with a visible state blink on a 0.5 second cycle (Time.time * 4);
				// bench cards skip blinking altogether.
				_sprite_chara.color = Color.Lerp(Color.white , new Color( 1.0f, 1.0f, 1.0f, 0.3f ),Mathf.PingPong(Time.time * 4, 1.0f)); 
			}
			else
			{
				_sprite_chara.color = Color.white;
			}
		}
		
		if( _lock_flg )
		{
			//********************
			// ドラッグできない
			if( _collider != null )
			{
				_collider.enabled = false;
			}
		}
		else
		{
			//********************
			// ドラッグ
			if( _parent.select_field == this )
			{
				//********************
				// ドラッグ中はCOLLIDER処理を切る
				if( _collider != null )
				{
					// Turning off the dragged card's collider keeps it from catching the cursor,
					// so the cards beneath can get OnMouseEnter and become the drop target.
					_collider.enabled = false;
				}

				// Converts the cursor back to world space at the grab-time depth plus 0.1, then
				// adds the grab offset so the card follows the cursor.
				Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, _screenPoint.z +0.1f); // カメラとオブジェクトの距離を再設定
				Vector3 curPosition = _parent.GetCameara.ScreenToWorldPoint(curScreenPoint) + _offset; // オブジェクトの位置座標情報を更新
				
				transform.position = curPosition;

				//********************
				// [正面]タグ
				if( _obj_unit != null )
				{
					_obj_unit.transform.localPosition = new Vector3( 0.0f, 0.0f, -0.1f	);
				}
			}
			else
			{
				//********************
				// ドラッグ中以外はCOLLIDER処理を有効
				if( _collider != null )
				{
					// Re-enabled for every unlocked card that is not being dragged, which restores
					// hit testing after a drop.
					_collider.enabled = true;
				}
			}
			
		}
	}
	
	//----------------------------------------
	// マウスから指離した時
	public void OnMouseUp()
	{
		// Only the card that owns the drag handles the release. A pending bench selection takes
		// precedence and goes to ExeReserve with this card's index; otherwise a pending target
		// triggers a swap.
		if( _parent == null )
		{
			return;
		}

		if( _parent.select_field != this )
		{
			return;
		}

		if( _parent.select_bench != null )
		{
			_parent.ExeReserve( _parent.select_bench.index, _index );
			_parent.select_bench = null;
		}
		else if( _parent.select_field_target != null )
		{
			// ベンチとフィールドの入れ替え
			if( ( bench_flg == true ) && ( _parent.select_field_target.bench_flg == false ) )
			{
				// Bench card dropped on a field card: subtracting 11 turns bench index 11 into 0,
				// 12 into 1 and so on before calling ExeReserve.
				_parent.ExeReserve( index - 11, _parent.select_field_target.index );
			}
			else
			{
				// Any other pairing is sent as a position swap between the target's index and this
				// card's index.
				_parent.ExeChangePosition( _parent.select_field_target.index, _index );
			}
			
			_parent.select_field_target = null;
		}

		// 位置設定
		transform.position = _base_pos;

		//------------------------------
		// [正面]ﾀｸﾞ
		if( _obj_unit != null )
		{
			_obj_unit.transform.localPosition = Vector3.zero;
		}
			
		// Clearing select_field ends the drag, so OnMouseDown on any card can start a new one.
		_parent.select_field = null;


		//****************************************
		// オブジェの順番を戻す
		SpriteManager.SetSortingLayer( this.gameObject, "middle" );
		// Restores the "middle" sorting layer that OnMouseDown raised to "front".
		TextUnit.SetSortingLayer( this.gameObject, "middle" );
		//****************************************
	}

	//----------------------------------------
	// マウスが触れている時
	public void OnMouseDown()
	{
		// Starts a drag only when no other card holds select_field, so only one card moves at a
		// time.
		if( _parent == null )
		{
			return;
		}
		
		if( _parent.select_field != null )
		{
			return;
		}

		//****************************************
		// オブジェの順番を変更
		SpriteManager.SetSortingLayer( this.gameObject, "front" );
		TextUnit.SetSortingLayer( this.gameObject, "front" );
		//****************************************
		
		_screenPoint 	= _parent.GetCameara.WorldToScreenPoint( transform.position );
		// Records the card's screen depth and the world offset between card and cursor, which
		// Update uses to move the card without a jump.
		_offset 		= transform.position - _parent.GetCameara.ScreenToWorldPoint( new Vector3( Input.mousePosition.x, Input.mousePosition.y, _screenPoint.z ) );
		
		_parent.select_field = this;
	}

	//----------------------------------------
	// マウスが離れた時
	public void OnMouseExit()
	{
		// Clears select_field_target when the cursor leaves the current target, but only during a
		// bench-to-field drag. Every other case returns and leaves the target set.
		if( _parent == null )
		{
			return;
		}

		if( _parent.select_field == this )
		{
			return;
		}

		if( _parent.select_field_target != this )
		{
			return;
		}

		//ベンチとフィールドの選手を入れ替え始めた時処理するように変更
		if (_parent.select_field.bench_flg == true && bench_flg == false) {
		}
		else
		{
			return;
		}

		_parent.select_field_target = null;
	}
	
	//----------------------------------------
	// マウスが触れた時
	public virtual void OnMouseEnter()
	{
		// A card becomes the drop target only when a bench card is dragged over a field card.
		// Every other pairing, including same-position hovers, returns before the assignment.
		if( _parent == null )
		{
			return;
		}
		
		if( _parent.select_field == null )
		{
			return;
		}
		
		if( _parent.select_field == this )
		{
			return;
		}

		//ベンチとフィールドの選手を入れ替え始めた時処理するように変更

		if (_parent.select_field.bench_flg == true && bench_flg == false) {
		}
		else if (_parent.select_field.position == position) {
			return;
		}
		else
		{
			return;
		}

		_parent.select_field_target = this;
	}

	//----------------------------------------
	// マウスが置かれている時
	public virtual void OnMouseOver()
	{
	}
	
	//----------------------------------------
	// マウスがドラッグされた時
	public virtual void OnMouseDrag()
	{
	}
}
