/*
 * Shows the dragon league status screen and starts a dragon league match from it. Startup sets the
 * parent screen and wires the two start buttons. InitWnd stores the exhibition data and derives
 * join state from the rank, and both must run before StartWnd. StartWnd fills the medal, record,
 * five-day points, rank-change time and start-button state, then lays out the
 * promotion/stay/demotion bar and starts a coroutine that eases the player's marker into place.
 * The start button runs a coroutine that gets opponent data from the parent's cache or the server,
 * hands the first opponent to the parent, and moves on to team edit.
 */
namespace League2Select
{
	using System;
	using System.Collections.Generic;
	using System.Collections;
	using UnityEngine;
	using GameLib;
	using LeagueGame2;
	
	
	//========================================================================.
	// 龍対応.
	//========================================================================.
	public class SubWnd_DragonLeagueTop : SubWnd 
	{
		/// <summary>
		/// Key under which this window's assets are grouped; DestoryWnd releases everything held
		/// under it.
		/// </summary>
		private const string ASSET_CTRL_KEY = "SubWnd_DragonLeagueTop" ;

		// 上下バー.
		private const int	UP_DOWN_TEXT_WIDTH			= 84	;
		/// <summary>
		/// Degrees added to the marker angle per frame; from 0 to 90 this takes 15 steps.
		/// </summary>
		private const float	MY_POINT_ADD_ANGLE			= 6.0f	;
		/// <summary>
		/// Full bar length used to turn percentages into positions: a percentage p gives 588 * p /
		/// 10000, so 100% is 5.88 local units.
		/// </summary>
		private const int	UP_DOWN_BAR_WIDTH			= 588	;

		// 度数法でsin, cos関数を使うためのテーブル.
		private const float	RADIAN						=  0.017452778f ;

		/// <summary>
		/// Parent screen set in Startup; nearly every other method reads data from it or asks it to
		/// switch windows.
		/// </summary>
		private Main_League2Select		_root	 ;
		
		/// <summary>
		/// Set in InitWnd; its _use_act is the motivation cost checked when the start button is
		/// laid out.
		/// </summary>
		private Exhibition2DataM _exhibition_data_m ;
		private bool			_is_setup ;
		/// <summary>
		/// Opponents built from the matching response; cleared and refilled on each match attempt.
		/// </summary>
		private List<League2UserInfoData> _target_user_data_list = new List<League2UserInfoData>() ;
		/// <summary>
		/// True when the dragon league rank is above 0; it controls whether the marker or the
		/// not-joined notice is shown.
		/// </summary>
		private bool _isJoin ;

		// 自分の参加レベル表示.
		private UnityEngine.GameObject 	_my_point_obj ;

		// 自分の参加レベル表示用パラメータ.
		private double					_my_point_angle ;	// 動作角度.
		/// <summary>
		/// Current marker x, always _my_point_pos_x_max times the sine of _my_point_angle.
		/// </summary>
		private double					_my_point_pos_x ;	// 現状のpos.
		/// <summary>
		/// Target x the marker eases toward, derived from the player's percentage in
		/// SetDragonLeagueUpDownInfo.
		/// </summary>
		private double					_my_point_pos_x_max ;	// 可動限界.
		
		//------------------------------------------------------------------.
		// Awake.
		//------------------------------------------------------------------.
		public SubWnd_DragonLeagueTop() { }
		
		/**
		 * @brief	クラスの初期化.
		 */
		public void Startup( Main_League2Select root )
		{
			_root = root ;

			// ボタン登録.
			{
				// The start area has two variants, one for enough motivation and one for too
				// little; SetDragonLeagueOwnerInfo activates exactly one of them.
				GameObject game_start_root		= Common.GetFindGameObj( this.gameObject, "game_start" ) ;
				GameObject btn_game_start		= Common.GetFindGameObj_formPath( game_start_root, "_case_can_play/btn_game_start" ) ;
				GameObject btn_game_start_lack	= Common.GetFindGameObj_formPath( game_start_root, "_case_lack_actionP/btn_game_start" ) ;
				
				// Runs matching as a coroutine on this component, so the window must be active
				// when the button is pressed.
				btn_game_start.GetComponent<ButtonAction>().SetActionFunction( delegate(){
					StartCoroutine( tmp_matching() ) ;
				} ) ;
				
				// With too little motivation, the button opens the parent's motivation window
				// instead of matching.
				btn_game_start_lack.GetComponent<ButtonAction>().SetActionFunction( delegate(){
					_root.SetOpenMotivationWnd();
				} ) ;
			}
		}
		
		/**
		 * @brief	ウィンドウの初期化.
		 */
		public void InitWnd( Exhibition2DataM exhibitionData )
		{
			// エキシビションデータ設定も行う.
			_exhibition_data_m = exhibitionData ;

			// Uses _root, so Startup must have run before this.
			DragonLeague2Data dragondata = _root.GetDragonLeagueData() ;
			int rank = dragondata.GetRank() ;
			// A rank of 0 or below counts as not joined.
			_isJoin = rank > 0 ? true : false ;
		}

		/**
		* @brief	起動待ち.
		*/
		public override void StartupWnd()
		{
			// Runs on _root rather than on this window, whose object is only activated later in
			// StartWnd.
			_root.StartCoroutine( tmp_startup_loading() );
		}

		// ローディング.
		private IEnumerator tmp_startup_loading()
		{
			// ロード完了するまで待ち　念のため.
			do
			{
				// The do/while(false) body runs once, so loading is reported done after exactly
				// one frame.
				yield return null;
			} while ( false ) ;

			_is_setup = true;
		}

		/**
		 * @brief	起動しているか.
		 */
		public override bool IsOKStartWnd()
		{
			// Becomes true once tmp_startup_loading has waited its one frame.
			return _is_setup ;
		}

		/**
		 * @brief	ウィンドウ起動.
		 */
		public override void StartWnd()
		{
			DragonLeague2Data dragon_league_data = _root.GetDragonLeagueData();

			// Needs _exhibition_data_m from InitWnd to lay out the start button.
			SetDragonLeagueOwnerInfo( dragon_league_data ) ;
			SetDragonLeagueUpDownInfo( dragon_league_data ) ;

			// Activated before the marker animation because StartCoroutine on this component needs
			// an active object.
			gameObject.SetActive( true );

			// 開始着弾動作.
			StartMyPointBarAnm();
		}

		/**
		 * @brief ウィンドウ終了
		 */
		public override void DestoryWnd()
		{
			base.DestoryWnd() ;
			GameAssetMgr asset_mgr = Singleton<GameAssetMgr>.GetInstance() ;

			asset_mgr.ReleaseAsset( ASSET_CTRL_KEY ) ;
		}

		/**
		 * @brief	次ウィンドウを呼び出す.
		 */
		public override void MoveNextWnd( int param_val=0, params System.Object[] param_obj_ary )
		{
			// Next window is team edit, reached after matching has stored the selected opponent on
			// the parent.
			SubWnd_TeamEdit sub_team_edit = _root.GetSubWndClass<SubWnd_TeamEdit>() ;
			sub_team_edit.InitWnd( false ) ;
			
			_root.SetMoveWnd( sub_team_edit ) ;
		}

		/**
		 * @brief	前ウィンドウを呼び出す.
		 */
		public override void MovePrevWnd( int param_val=0, params System.Object[] param_obj_ary )
		{
			// InitWnd clears the select window's setup flag, so it reloads before it reports
			// ready.
			SubWnd_ExhibitionSelect sub_sel = _root.GetSubWndClass<SubWnd_ExhibitionSelect>() ;
			sub_sel.InitWnd() ;
			
			_root.SetMoveWnd_Quick( sub_sel ) ;
		}

		/**
		 * @brief	メニューの設定
		 */
		public override void	StartupMenu()
		{
			// 戻るをユニークメニューにする。
			GameObject root = _root.gameObject ;
			GameObject button_obj = null ;

			button_obj = Common.GetFindGameObj_formPath( root, "Footer/Footer/help_btn" ) ;
			help.HelpButtonAction help_btn_action = button_obj.GetComponent<help.HelpButtonAction>() ;
			help_btn_action.SetHelpUrl( "web/html/ranking/dragon/index_dragon.php" ) ;

			// カスタムメニューバー設定
			_root.SetCustomFooterMenu(
				delegate(){
					// Footer back action returns to the exhibition select window.
					MovePrevWnd() ;
				},
				// help内表記文言
				"現在龍聯盟的狀況") ;
		}
		
		/**
		 * @brief	モチベーション可能か.
		 */
		public override bool IsShowMotivation()
		{
			// 本人のみ表示.
			return true ;
		}

		// 龍聯盟持ってるユーザー情報.
		public void	SetDragonLeagueOwnerInfo( DragonLeague2Data a_dragon_league_data )
		{
			GameObject OwnerInfo_root		= Common.GetFindGameObj( this.gameObject, "OwnerInfo" ) ;
			{
				// メダルの種別(金の竜的な奴）.
				{
					GameObject medal_root			= Common.GetFindGameObj_formPath( OwnerInfo_root, "belong/LeagueRank" ) ;
					// Medal children are named "1" to "6". Child i+1 is shown when i equals the
					// current stage, so stage 0 shows "1". A stage outside 0..5 hides all six.
					for ( int i=0; i<6; i++ )
					{
						GameObject medal_child		= Common.GetFindGameObj( medal_root, (i+1).ToString() ) ;
						if ( medal_child != null )
						{
							medal_child.SetActive( false ) ;

							if ( i == a_dragon_league_data.GetNowStage() )
							{
								medal_child.SetActive( true ) ;
							}
						}
					}
				}

				// 記録.
				{
					// Record-breaking needs at least 1 point and the current point at or above the
					// max. For example, now 1200 and max 1200 gives true, while now 0 and max 0
					// gives false.
					bool is_record_break = ( ( a_dragon_league_data.GetNowPoint() >= 1 ) && ( a_dragon_league_data.GetNowPoint() >= a_dragon_league_data.GetMaxPoint() ) ) ;

					string win_num_str = Common.GetValueCommaStr( a_dragon_league_data.GetMaxPoint() ) ;
					
					// The record text shows the max point, not the current point.
					GameObject point_obj		= Common.GetFindGameObj( OwnerInfo_root, "point" ) ;
					Common.SetFindTextVal( point_obj, "_dytext_rank", win_num_str, 0 ) ;

					// 記録更新中表示の切り替え.
					GameObject record_break_obj = Common.GetFindGameObj( point_obj, "_if_over") ;
					record_break_obj.SetActive( is_record_break ) ;
				}
			}

			// 過去5日のポイント表示.
			GameObject sub5day_root		= Common.GetFindGameObj( this.gameObject, "5past" ) ;
			{
				// とりあえず過去5日分表示.
				int [] now_data_ary = a_dragon_league_data.GetNowDataAry() ;
				// Five slots "past1" to "past5" take entries 0 to 4. A missing entry (e.g. array
				// length 3 leaves past4 and past5) or a negative value shows "-".
				for ( int i=0; i<5; i++ )
				{
					GameObject dst_bace	= Common.GetFindGameObj( sub5day_root, "past"+(i+1) ) ;
					if ( ( i < now_data_ary.Length ) &&
						 ( now_data_ary[ i ] >= 0 ) )
					{
						Common.SetFindTextVal( dst_bace, "_dytext_point", Common.GetValueCommaStr( now_data_ary[ i ] ), 0 ) ;
					}
					else
					{
						Common.SetFindTextVal( dst_bace, "_dytext_point", "-", 0 ) ;
					}
				}
				
				// 合計表示.
				GameObject           sum_bace				= Common.GetFindGameObj( sub5day_root, "past_total" ) ;
				// The total comes from GetNowPoint, not from adding the five entries shown above.
				Common.SetFindTextVal( sum_bace, "_dytext_point", Common.GetValueCommaStr( a_dragon_league_data.GetNowPoint() ), 0 ) ;
			}

			// 順位変動時間表示.
			GameObject NextLeagueRankChange_root		= Common.GetFindGameObj( this.gameObject, "NextLeagueRankChange" ) ;
			{
				Common.SetFindTextVal( NextLeagueRankChange_root, "_dytext_title", a_dragon_league_data.GetNextRankChangeTime(), 0 ) ;
			}




			// ゲームスタートボタン.
			GameObject game_start		= Common.GetFindGameObj( this.gameObject, "game_start" ) ;
			{
				GameObject case_can_play	= Common.GetFindGameObj( game_start, "_case_can_play" ) ;
				GameObject case_lack 		= Common.GetFindGameObj( game_start, "_case_lack_actionP" ) ;
				
				int motivation_now = UserData.GetMotivationNow(false);
				int need_motivation	= _exhibition_data_m._use_act ;
				
				// Equal motivation is enough to play; only strictly less switches to the lacking
				// variant and shows the required amount.
				if ( motivation_now < need_motivation )
				{
					Common.SetFindTextVal( case_lack, "_dytext_need_actionP", need_motivation.ToString(), 0 ) ;
					
					case_can_play.SetActive( false ) ;
					case_lack.SetActive( true ) ;
				}
				else
				{
					// The can-play label prefixes the cost with its own text, while the lacking
					// variant shows the bare number.
					Common.SetFindTextVal( case_can_play, "_dytext_need_actionP", "行動力 "+need_motivation.ToString(), 0 ) ;
					
					case_can_play.SetActive( true ) ;
					case_lack.SetActive( false ) ;
				}
			}
		}

		// バーの設定.
		private void	SetDragonLeagueUpDownInfo( DragonLeague2Data a_dragon_league_data )
		{
			// The marker label shows the max point, like the record text.
			string win_num_str		= Common.GetValueCommaStr( a_dragon_league_data.GetMaxPoint() ) ;
			int    rank				= a_dragon_league_data.GetRank() ;
			int    my_per_pos		= a_dragon_league_data.GetMyPer() ;
			int    up_per_pos		= a_dragon_league_data.GetUpPer() ;
			int    down_per_pos		= a_dragon_league_data.GetDownPer() ;
			
			// 上下矢印バーの表示.
			GameObject UpDownBar_root = Common.GetFindGameObj_formPath( this.gameObject, "UpDownBar" ) ;
			{
				// トータルポイント.
				_my_point_obj				= Common.GetFindGameObj_formPath( UpDownBar_root, "position_base/myPoint" ) ;
				
				// 未参加なら.
				GameObject undi_join_obj	= Common.GetFindGameObj_formPath( UpDownBar_root, "_if_not_join" ) ;
				
				// 昇格・降格順位.
				GameObject span_up_obj		= Common.GetFindGameObj_formPath( UpDownBar_root, "position_base/span/upspan" ) ;
				GameObject span_down_obj	= Common.GetFindGameObj_formPath( UpDownBar_root, "position_base/span/downspan" ) ;
				
				// バー部分.
				GameObject bar_up_grade_obj		= Common.GetFindGameObj_formPath( UpDownBar_root, "position_base/bar/bar_up_grade" ) ;
				GameObject bar_leave_grade_obj	= Common.GetFindGameObj_formPath( UpDownBar_root, "position_base/bar/bar_leave_grade" ) ;
				GameObject bar_down_grade_obj	= Common.GetFindGameObj_formPath( UpDownBar_root, "position_base/bar/bar_down_grade" ) ;
				
				// テキスト.
				GameObject up_text_obj		= Common.GetFindGameObj_formPath( UpDownBar_root, "position_base/text_img/d_up_grade" ) ;
				GameObject leave_text_obj	= Common.GetFindGameObj_formPath( UpDownBar_root, "position_base/text_img/d_leave_grade" ) ;
				GameObject down_text_obj	= Common.GetFindGameObj_formPath( UpDownBar_root, "position_base/text_img/d_down_grade" ) ;
				
				// 自分の獲得ポイント.
				{
					Common.SetFindTextVal( _my_point_obj, "_dytext_point", win_num_str, 0 ) ;
					
					// 動作ポイントを初期化.
					_my_point_angle		= 0.0f ;
					_my_point_pos_x		= 0.0f ;
					// For example, my_per_pos 50 gives 588 * 50 / 10000 = 2.94. The marker is
					// placed at 0 here and UpdateMyPointMove moves it out to this value.
					_my_point_pos_x_max	= (float)UP_DOWN_BAR_WIDTH * my_per_pos/10000.0f ;
					_my_point_obj.transform.localPosition = new Vector3( (float)_my_point_pos_x, 0.04f, 0.0f ) ;
					
					// 未参加の場合は非表示.
					_my_point_obj.SetActive( _isJoin ) ;
					
					// Exactly one of the marker and the not-joined notice is visible.
					undi_join_obj.SetActive( !_isJoin ) ;
				}
				
				// ％バーの設定.
				{
					// 上
					float   span_up_pos		=   (float)UP_DOWN_BAR_WIDTH * up_per_pos/10000.0f ;
					// For example, up 70 and down 20 put the boundaries at 4.116 and 1.176.
					float   span_down_pos	=   (float)UP_DOWN_BAR_WIDTH * down_per_pos/10000.0f ;
					span_up_obj.transform.localPosition   = new Vector3( span_up_pos, 0.04f, 0.0f ) ;
					span_down_obj.transform.localPosition = new Vector3( span_down_pos, 0.04f, 0.0f ) ;
					Common.SetFindTextVal( span_up_obj, "_dytext_spanpoint",  string.Format( "{0:D}%", up_per_pos  ), 0 ) ;	
					Common.SetFindTextVal( span_down_obj, "_dytext_spanpoint",  string.Format( "{0:D}%", down_per_pos  ), 0 ) ;	
					
					// Boundary labels are hidden at 0% or 100%, where they would sit on a bar end.
					bool up_enable		= (   up_per_pos == 0 ) || (   up_per_pos == 100 ) ? false : true ;
					bool down_enable	= ( down_per_pos == 0 ) || ( down_per_pos == 100 ) ? false : true ;
					span_up_obj.SetActive( up_enable ) ;	
					span_down_obj.SetActive( down_enable ) ;	
					
					{
						// Segment fractions and widths, e.g. up 70 and down 20: up (100-70)/100 =
						// 0.3, floor(588*0.3) = 176; stay (70-20)/100 = 0.5, 294; down 0.2,
						// floor(117.6) = 117.
						float   up_grade_per	= (100-up_per_pos)/100.0f ;
						int     up_grade_pos	= Mathf.FloorToInt( UP_DOWN_BAR_WIDTH * up_grade_per ) ;
						
						float   leave_grade_per	= (up_per_pos - down_per_pos)/100.0f ;
						int     leave_grade_pos	= Mathf.FloorToInt( UP_DOWN_BAR_WIDTH * leave_grade_per ) ;
						
						float   down_grade_per	=  down_per_pos/100.0f ;
						int     down_grade_pos	= Mathf.FloorToInt( UP_DOWN_BAR_WIDTH * down_grade_per ) ;
						
						// 上昇ライン
						bar_up_grade_obj.transform.localPosition	= new Vector3( span_up_pos	, 0.0f, 0.0f ) ;
						bar_up_grade_obj.transform.localScale		= new Vector3( up_grade_per	, 1.0f, 1.0f ) ;
						
						bar_leave_grade_obj.transform.localPosition	= new Vector3( span_down_pos, 0.0f, 0.0f ) ;
						bar_leave_grade_obj.transform.localScale	= new Vector3( leave_grade_per	, 1.0f, 1.0f ) ;
						
						// 下降バーの初期地点が決まってないのと動かさない情報なので気にしない.
						bar_down_grade_obj.transform.localPosition	= new Vector3( 0.0f , 0.0f, 0.0f ) ;
						bar_down_grade_obj.transform.localScale		= new Vector3( down_grade_per, 1.0f, 1.0f ) ;
						
						
						
						// テキスト移動.
						float up_text_pos	= span_up_pos + ((5.88f-span_up_pos)/2.0f) ;
						// Labels shrink when their segment is narrower than 84: width 176 keeps
						// scale 1.0, while width 42 gives 42/84 = 0.5.
						float up_text_scale	= ( UP_DOWN_TEXT_WIDTH <= up_grade_pos ) ? 1.0f : up_grade_pos / (float)UP_DOWN_TEXT_WIDTH ;
						
						// Stay text is centred between the two boundaries and down text between 0
						// and the down boundary.
						float leave_text_pos	= span_down_pos + ((span_up_pos-span_down_pos)/2.0f) ;
						float leave_text_scale	= ( UP_DOWN_TEXT_WIDTH <= leave_grade_pos ) ? 1.0f : leave_grade_pos / (float)UP_DOWN_TEXT_WIDTH ;
						
						float down_text_pos		= 0.0f + (span_down_pos/2.0f) ;
						float down_text_scale	= ( UP_DOWN_TEXT_WIDTH <= down_grade_pos ) ? 1.0f : down_grade_pos / (float)UP_DOWN_TEXT_WIDTH ;
						
						up_text_obj.transform.localPosition		= new Vector3( up_text_pos	, 0.0f, 0.0f ) ;
						up_text_obj.transform.localScale		= new Vector3( up_text_scale	, 1.0f, 1.0f ) ;
						
						leave_text_obj.transform.localPosition	= new Vector3( leave_text_pos	, 0.0f, 0.0f ) ;
						leave_text_obj.transform.localScale		= new Vector3( leave_text_scale	, 1.0f, 1.0f ) ;
						
						down_text_obj.transform.localPosition	= new Vector3( down_text_pos	, 0.0f, 0.0f ) ;
						down_text_obj.transform.localScale		= new Vector3( down_text_scale	, 1.0f, 1.0f ) ;
						
						
					}
				}
			}
		}

		/**
		 * @brief   バーのアニメーション開始
		 */
		private void	StartMyPointBarAnm()
		{
			StartCoroutine( UpdateMyPoint() ) ;
		}

		// グラフバーの動作を更新.
		private IEnumerator UpdateMyPoint()
		{
			
			// 動かさない時間.
			for ( int i=0; i<10; i++ )
			{
				// The marker is held at 0 for 10 frames before it starts moving.
				yield return null ;
			}
			
			// Advances one step per frame until the marker reports it has reached 90 degrees.
			while ( UpdateMyPointMove() == false )
			{
				yield return null ;
			}
	
		}
	
		// 自分の到達ポイント玉の動きの更新.
		private bool UpdateMyPointMove()
		{
			// Sine easing: the marker moves fast at first and slows near the target. Angles 0, 6,
			// ..., 90 take 16 calls; the call at 90 places the marker at exactly the max (sin 90 =
			// 1) and returns true.
			double   rad = System.Math.Sin( _my_point_angle * RADIAN ) ;
			_my_point_pos_x	= _my_point_pos_x_max * rad ;
			_my_point_obj.transform.localPosition = new Vector3( (float)_my_point_pos_x, 0.04f, 0.0f ) ;
			
			if ( _my_point_angle >= 90.0f )
			{
				return true ;
			}
			
			_my_point_angle += MY_POINT_ADD_ANGLE ;
			// Clamping makes the final step land exactly on 90 even if the increment did not
			// divide it.
			if ( _my_point_angle > 90.0f  )
			{
				_my_point_angle = 90.0f ;
			}
			
			return false ;
		}

		/**
		 * @brief   マッチメィキングの処理
		 */	
		private IEnumerator tmp_matching()
		{
			int exhibition_id = _root.GetSelectExhibitionId() ;
			// The cache key is built from the selected exhibition id, so a cached result is reused
			// for the same exhibition.
			string league_man_id = LeagueUtil.CreateLeagueManId( LEAGUE_TYPE.EXHIBTION, exhibition_id, 0, 0 ) ;
			object cache_obj = _root.GetCacheData( league_man_id ) ;
			
			
			// The server is only asked when nothing is cached. A response without
			// "target_user_data_ary" leaves cache_obj null and caches nothing.
			if ( cache_obj == null )
			{
				// リクエスト作成.
				HttpLoader web_loader = new HttpLoader();
				web_loader.Startup() ;
				
				Dictionary<string,object> query = new Dictionary<string, object>() ;
				
				// 対象のエキシビジョンIDのデータを取得.
				query["exhibition_id"] = exhibition_id ;
				
				web_loader.AddRequest( "exe_matching_exhibition_game", Common.GetWebServerURL( "web/league2/exe_matching_exhibition_game.php" ), query ) ;
				web_loader.StartRequest() ;
				
				// 通信待ち.
				while ( web_loader.IsCmpAll() == false )
				{
					// Waits a frame at a time until every queued request has completed.
					yield return null ;
				}
				
				Dictionary<string,object> res_data_obj = web_loader.GetResponceData( "exe_matching_exhibition_game" ) ;
				if ( res_data_obj.ContainsKey( "target_user_data_ary" ) == true )
				{
					cache_obj = res_data_obj[ "target_user_data_ary" ] ;
					
					//キャッシュに保存.
					_root.SetCacheData( league_man_id, cache_obj ) ;
				}
			}
			
			// Cleared first so entries from an earlier attempt are not kept.
			_target_user_data_list.Clear() ;
			
			// 取得成功時の処理.
			IDictionary<string, object> work_ary = ( cache_obj as IDictionary<string, object> ) ;
			// Each value becomes one user info and the keys are ignored.
			foreach( KeyValuePair<string, object> node in work_ary )
			{
				League2UserInfoData data = new League2UserInfoData() ;
				
				data.SetData_fromMetaObj( node.Value as IDictionary<string, object> ) ;
				_target_user_data_list.Add( data ) ;
			}
			
			// The first entry in enumeration order becomes the selected opponent; then the screen
			// moves on to team edit.
			_root.SetSelectExhibitionUserData( _target_user_data_list[0] ) ;

			// 次のシーンへ.
			MoveNextWnd() ;
		}
	}
}
