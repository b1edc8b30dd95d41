/*
 * Runs a selection screen that works in two modes, league or exhibition, chosen by the first scene
 * parameter. InitScene attaches the sub window components, calls Startup(this) on each and
 * registers it, then starts a three-step coroutine: it downloads the player's data, links that
 * data to the master records, preloads textures, sound effects and sprite assets, and shows the
 * background. Only after that coroutine finishes does IsStartSceneOK report true, so StartScene
 * can rely on the lists it built. StartScene either hands off to a prologue scenario or opens the
 * first window. Sub windows read selections and lookups from this object and switch windows
 * through SetMoveWnd. Coroutine_LeaugeSubmit sends the chosen match and loads the game scene, and
 * StartEndScene flushes the queued friend match records before the scene closes.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using GameLib;
using Team;
using static GameLib.StdChara;

namespace League2Select
{
	/// <summary>
	/// Each sub window gets this object in Startup and treats it as the shared hub for selections,
	/// master and instance lookups, window switching, and the footer and motivation displays.
	/// </summary>
	public class Main_League2Select : CommonManager 
	{
		//----------------------------------------------------------
		// static.
		//----------------------------------------------------------
		private			const			string									ASSET_CTRL_KEY			= "League2Select"						;
		private			const			string									DATA_CACHE_KEY			= "League2Select"						;
		/// <summary>
		/// PlayScenarioPrologue sets this just before it leaves for a scenario. Because the field
		/// is static, it outlives this instance, so the scene that loads afterwards can still read
		/// it through IsBeginHelp.
		/// </summary>
		private 		static 			bool									s_is_begin_help			= false									;
		/// <summary>
		/// Holds the exe_start_league response from Coroutine_LeaugeSubmit. It is static so the
		/// response stays readable after the scene switches to the game.
		/// </summary>
		private			static			Dictionary<string,object>				s_submit_respons		= null									;

		// フレンドマッチ関連.
		public			SubWnd											friendmatch_select_mode				{ get{ return _friendmatch_select_mode ; } set{ _friendmatch_select_mode=value ; } }	// 初期起動時、一度だけ内部で値セットされる.
		/// <summary>
		/// Backing field for friendmatch_select_mode. Nothing in this class reads or writes it
		/// except through the property.
		/// </summary>
		private			SubWnd											_friendmatch_select_mode	= null 					;
		public			List<string>									friendmatch_regist_list		{ get{ return _friendmatch_regist_list ; } }
		/// <summary>
		/// Each entry has the form "type,target_id,unixSeconds". StartEndScene joins the entries
		/// with "|", sends them in one request and then empties the list.
		/// </summary>
		private			List<string>									_friendmatch_regist_list	= new List<string>() ;
		/// <summary>
		/// Keyed by the id from GetOwnerUserId. Storing another entry for the same owner replaces
		/// the old one instead of adding a second.
		/// </summary>
		private			Dictionary<int,League2UserInfoData>				_user_data_chaceh			= new Dictionary<int,League2UserInfoData>() ;
		public			void											AddFriendMatchRegist(string a_type, int a_target_id)
		{
			// 時間を文字列化.
			long										two_josinzu_for_the_second			= TimeManager.convDateTimeToUnixTime( TimeManager.GetNowDateTime() ) ;
			// Builds the entry string from the type, the target id and the current Unix time in
			// seconds. For example, type "f", target 42 and time 1000 give "f,42,1000".
			string										str									= a_type+","+a_target_id.ToString()+","+two_josinzu_for_the_second.ToString() ;
			_friendmatch_regist_list.Add( str ) ;
		}
		public			void											SetUserDataCache(League2UserInfoData a_user_info_data)
		{
			_user_data_chaceh[a_user_info_data.GetOwnerUserId()]	= a_user_info_data ;
		}
		public			League2UserInfoData								GetUserDataCache(int a_user_id)
		{
			// Returns null for any user id that has never been cached.
			return _user_data_chaceh.ContainsKey(a_user_id) ? _user_data_chaceh[a_user_id] : null ;
		}


		public 			object 											GetCacheData(string a_key)
		{
			// Even a plain read creates an empty dictionary under ASSET_CTRL_KEY when none exists.
			// As a result, later calls to SetCacheData and RemoveCacheData all work on the same
			// instance.
			object						obj							= Singleton<DataCache>.GetInstance().getData( ASSET_CTRL_KEY ) ;
			if(obj == null)
			{
				obj						= new Dictionary<string,object>() ;
				Singleton<DataCache>.GetInstance().addData( ASSET_CTRL_KEY , obj ) ;
			}
			Dictionary<string,object>	dict						= obj as Dictionary<string, object> ;
			// A key that was never stored returns null, the same as a key stored with a null
			// value. Callers cannot tell the two apart.
			if(dict.ContainsKey(a_key))
			{
				return dict[a_key] ;
			}
			return null ;
		}
		public			void											SetCacheData(string a_key,object a_data)
		{
			object						obj							= Singleton<DataCache>.GetInstance().getData( ASSET_CTRL_KEY ) ;
			if(obj == null)
			{
				obj						= new Dictionary<string,object>() ;
				Singleton<DataCache>.GetInstance().addData( ASSET_CTRL_KEY , obj ) ;
			}
			Dictionary<string,object>	dict						= obj as Dictionary<string, object> ;
			// The indexer inserts a new key or overwrites an existing one, so storing the same key
			// twice keeps only the last value.
			dict[a_key]			= a_data ;
			// Writes the same dictionary instance back under the key. Every value stays in this
			// one shared dictionary until DestoryScene removes the whole cache entry.
			Singleton<DataCache>.GetInstance().setData( ASSET_CTRL_KEY , dict ) ;
		}
		public 			void 											RemoveCacheData(string a_key)
		{
			// Unlike the getter and setter, this method creates nothing when the entry is missing.
			// Removing a key that was never set does nothing.
			object						obj							= Singleton<DataCache>.GetInstance().getData( ASSET_CTRL_KEY ) ;
			if(obj == null)
			{
				return ;
			}
			Dictionary<string,object>	dict						= obj as Dictionary<string, object> ;
			if(dict.ContainsKey(a_key))
			{
				dict.Remove(a_key) ;
			}
		}

		// ヘルプで呼び出す.フレンドマッチ用.
		public			void											SetBeginHelp(bool val)
		{
			// This instance method writes the static flag, so the value is shared by every
			// instance of the scene, including the one loaded after a scenario.
			s_is_begin_help	= val ;
		}
		public 			bool											IsBeginHelp()
		{
			return s_is_begin_help ;
		}

		// リーグの参加メッセージで呼び出す.参加送信したときのレスポンスデータ.
		public 			static 			Dictionary<string, object> 		GetSubmitRespons()
		{
			// Returns null until a submit has finished, or after ClearSubmitRespons has run.
			return s_submit_respons;
		}
		public 			static 			void 							ClearSubmitRespons()
		{
			s_submit_respons	= null ;
		}
		public 			static 			bool 							IsSubmitRespons()
		{
			// Checks only that a response object was stored. It does not look at what the response
			// contains.
			if(s_submit_respons != null)
			{
				return true ;
			}
			return false ;
		}
		public 			static 			void 							SetSubmitRespons(Dictionary<string,object> res_data)
		{
			s_submit_respons = res_data ;
		}

		// 選択情報の記憶.
		public			void											SetSelectResetLeagueId(int league_id)						{ _select_reset_league_id		= league_id ; }
		/// <summary>
		/// The values stored by these setters are read back by the getters below and by
		/// Coroutine_LeaugeSubmit when it builds the submit query.
		/// </summary>
		public			void											SetSelectCheerFlag(bool is_cheer)							{ _select_cheer_flag			= is_cheer ; }
		public			void											SetSelectRentalChara(League2UserInfoData owner_user_data, StdChara.CharaDataEx chara_data)
		{
			_select_rental_user_data		= owner_user_data ;
			_select_rental_chara_data		= chara_data ;
		}
		public			void											SetSelectLeagueDivision(League2DivisionDataM division_data)	{ _select_league_division		= division_data ; }
		public			void											SetSelectDeckData(League2DeckData deck_data)				{ _select_deck					= deck_data ; }
		public			void											SetSelectExhibitionData(Exhibition2DataM exhibition_data)	{ _select_exhibition_data		= exhibition_data ; }
		/// <summary>
		/// Because this overload takes a bool, it sets the skip-ticket flag that
		/// IsUseGameSkipTicket returns. It does not change the selected exhibition.
		/// </summary>
		public			void											SetSelectExhibitionData(bool is_use)						{ _select_use_game_skip_ticket	= is_use ; }

		// イベント総合得点を計算する.
		public			int												GetCalcEventTotalPoint(TeamEditTeam active_team)
		{
			// The stored total is reset to 0 first. When the selected league or exhibition is not
			// an event, both the stored value and the return value therefore stay 0.
			int								total_point		= 0 ;
			SetEventTotalPoint( 0 ) ;
			bool							is_event		= false ;
			// In exhibition mode the event check uses the selected exhibition's master data;
			// otherwise it uses the selected league's. If no match is found, the lookup returns
			// null and the entry counts as non-event.
			if( IsExhibitionMode() )
			{
				int							exhibition_id	= GetSelectExhibitionId() ;
				Exhibition2DataM			exhibition_m	= GetExhibitionDataM( exhibition_id ) ;
				if( exhibition_m != null && exhibition_m.IsEvent() )
				{
					is_event		= true ;
				}
			}
			else
			{
				int							league_id		= GetSelectLeagueId() ;
				League2DataM				league_m		= GetLeagueDataM( league_id ) ;
				if( league_m != null && league_m.IsEvent() )
				{
					is_event		= true ;
				}
			}
			if( is_event )
			{
				List<TeamEditNode>			node_list		= active_team.GetTeamEditNodeList() ;
				for(int i = 0 ; i < node_list.Count ; i++)
				{
					// The break runs only once i exceeds 10, so nodes at indices 0 through 10 are
					// summed, at most eleven of them.
					if( i > 10 )
					{
						break ;
					}
					StdChara.CharaDataEx	chara_data		= node_list[i].GetDeckNode().GetCharaDataEx() ;
					if( chara_data != null )
					{
						// Example: nodes whose characters score 100, nothing and 50 give 150.
						// Nodes without character data are skipped and add nothing.
						total_point		+= chara_data.GetSpecialTotalParam( null , null , true ) ;
					}
				}
				SetEventTotalPoint( total_point ) ;
			}
			return total_point ;
		}
		public			void											SetEventTotalPoint(int point)								{ _event_total_point			= point ; }
		public			void											SetSelectExhibitionUserData(League2UserInfoData a_user_data)	{ _select_exhibition_user_data	= a_user_data ; }
		public			void											SetManualOrAuto(LEAGUE_PLAY_MODE playMode)					{ _select_play_mode				= playMode ; }
		public			bool											IsExhibitionMode()											{ return _is_exhibition_mode ; }
		public			bool											IsUseGameSkipTicket()										{ return _select_use_game_skip_ticket ; }
		public			List<League2DeckData>							GetUserDeckDataList()										{ return _deck_data_list ; }
		public			List<int>										GetMyMemberInjuryManIdList()								{ return _my_member_injury_man_id_list ; }
		/// <summary>
		/// Delegates to the registered SubWnd_RentalSelect, so it only works after InitScene has
		/// registered that window.
		/// </summary>
		public			List<int>										GetFriendIdList()											{ return GetSubWndClass<SubWnd_RentalSelect>().GetFriendIdList() ; }
		public			int												GetSelectLeagueId()
		{
			// With no division selected, this returns 0 instead of an id.
			if( _select_league_division == null )
			{
				return 0 ;
			}
			return _select_league_division._league_id ;
		}
		public			int												GetSelectDivisionId()
		{
			if( _select_league_division == null )
			{
				return 0 ;
			}
			return _select_league_division._division_id ;
		}
		public			int												GetSelectExhibitionId()
		{
			// Returns 0 until an exhibition has been selected.
			if( _select_exhibition_data == null )
			{
				return 0 ;
			}
			return _select_exhibition_data._exhibition_id ;
		}
		public			League2UserInfoData								GetSelectExhibitionUserData()								{ return _select_exhibition_user_data ; }
		public			int												GetSelectLeagueId_OR_ExhibitionId()
		{
			// Returns the exhibition id or the league id depending on the mode fixed in InitScene.
			// Callers get whichever id is active without checking the mode themselves.
			if( IsExhibitionMode() )
			{
				return GetSelectExhibitionId() ;
			}
			return GetSelectLeagueId() ;
		}
		public			LEAGUE_TYPE										GetSelectLeagueType()
		{
			if( IsExhibitionMode() )
			{
				return LEAGUE_TYPE.EXHIBTION ;
			}
			return LEAGUE_TYPE.NORMAL ;
		}
		public			League2DivisionDataM							GetSelectLeagueDivision()									{ return _select_league_division ; }
		public			Exhibition2DataM								GetSelectExhibision()										{ return _select_exhibition_data ; }
		public			DragonLeague2Data								GetDragonLeagueData()										{ return _dragonLeagueData ; }
		public			ScoreAttackUserDataICls							GetScoreAttackUserDataICls()								{ return _score_attack_user_data_i_cls ; }
		/// <summary>
		/// _score_attack_user_data_i_cls is only created when the startup response contained
		/// score_attak_user_data_i_cls, so this call depends on that data being present.
		/// </summary>
		public			ScoreAttackUserDataI							GetScoreAttackUserDataI(int stage)							{ return _score_attack_user_data_i_cls.GetScoreAttackUserDataI( stage ) ; }
		public			int												GetEventTotalPoint()										{ return _event_total_point ; }
		public			bool											GetGameFirstWinFlg()										{ return _game_first_win_flg ; }

		// ウインドウ移動.
		public			void											SetMoveWnd(SubWnd next_wnd)
		{
			// The handle is kept so that CancelMoveWnd can stop a transition still in progress.
			// _active_sub_wnd keeps pointing at the old window until the coroutine finishes.
			_next_move_coroutine	= StartCoroutine( tmp_NextWnd( next_wnd ) ) ;
		}
		public			void											SetMoveWnd_Quick(SubWnd sub_wnd)
		{
			// This switch is immediate: no indicator panel, no waiting for IsOKStartWnd, and
			// _prev_sub_wnd is not updated. It needs a current window to end.
			_active_sub_wnd.EndWnd( true ) ;
			_active_sub_wnd		= sub_wnd ;
			_active_sub_wnd.StartupMenu() ;
			_active_sub_wnd.StartWnd_Quick() ;
			bool			is_show_motivation	= _active_sub_wnd.IsShowMotivation() ;
			_motivationDispObj.SetActive( is_show_motivation ) ;
		}
		public			void											CancelMoveWnd(SubWnd active_sub_wnd)
		{
			// Stops a pending tmp_NextWnd and makes the given window the active one. This
			// overrides the assignment the coroutine would have made at its end.
			if( _next_move_coroutine != null )
			{
				StopCoroutine( _next_move_coroutine ) ;
			}
			_active_sub_wnd		= active_sub_wnd ;
		}
		private			IEnumerator										tmp_NextWnd(SubWnd next_wnd)
		{
			// Captures the window that is current when the coroutine starts. The window that gets
			// ended is the one shown when the move was requested.
			SubWnd			now_wnd		= _active_sub_wnd ;
			GameMgr			game_mgr	= GameMgr.GetInstance() ;
			game_mgr.StartIndicatorPanel(0.5f) ;
			// Waits one frame after showing the indicator before starting the next window's setup.
			yield return null ;
			if( next_wnd != null )
			{
				next_wnd.StartupWnd() ;
				// The old window stays open until the new one reports it is ready. The screen is
				// therefore never left without a window while the next one loads.
				while( ! next_wnd.IsOKStartWnd() )
				{
					yield return null ;
				}
			}
			if( now_wnd != null )
			{
				// Passes false here, while SetMoveWnd_Quick passes true for its immediate switch.
				now_wnd.EndWnd( false ) ;
			}
			if( next_wnd != null )
			{
				next_wnd.StartupMenu() ;
				next_wnd.StartWnd() ;
				// The motivation display follows the window that was just opened, so each window
				// decides whether that display is visible.
				bool		is_show_motivation	= next_wnd.IsShowMotivation() ;
				_motivationDispObj.SetActive( is_show_motivation ) ;
			}
			game_mgr.EndIndicatorPanel() ;
			// When next_wnd is null, the old window is only closed and _active_sub_wnd becomes
			// null.
			_prev_sub_wnd		= _active_sub_wnd ;
			_active_sub_wnd		= next_wnd ;
		}
		//----------------------------------------------------------
		// Inspector
		//----------------------------------------------------------		
		private			GameObject										_items_obj								= null ;					// アイテム群
		/// <summary>
		/// The same array drives LoadSe in startup step 2 and UnloadSe in DestoryScene, so every
		/// sound effect that is loaded is also unloaded.
		/// </summary>
		private readonly string[]                                       _load_se                                = new string[]           
                                                                                                                  {
                                                                                                                      "se_0007",
                                                                                                                      "se_0008",
                                                                                                                      "se_0009",
                                                                                                                      "se_0100"
                                                                                                                  };
		//----------------------------------------------------------
		private			HttpLoader										_http_loader							= null ;					// 通信管理.
		/// <summary>
		/// Set false in InitScene and true only after all three startup steps have finished.
		/// IsStartSceneOK returns this value.
		/// </summary>
		private			bool											_is_startup_cmp							= false	;					// 起動時の前処理が終わったかどうか.
		private			bool											_is_exhibition_mode						= false ;					// アリーナモードフラグ.
		/// <summary>
		/// Once true, DestoryScene leaves the event banner flag as it is, and PlayScenarioPrologue
		/// keeps returning true.
		/// </summary>
		private			bool											_is_play_scenario						= false ;
		private			bool											_is_division_change_ok					= false ;					// ディビジョン変更の予約フラグ.
		/// <summary>
		/// The default -1 is sent as reset_league_id whenever no reset league has been set.
		/// </summary>
		private			int												_select_reset_league_id					= -1 ;						// リセットリーグID（予約しておいてダイアログ入力後に破棄）.	
		/// <summary>
		/// Filled from the startup response and used only to pick which master leagues go into
		/// _league_data_m_list.
		/// </summary>
		private			List<int>										_active_league_id_list					= new List<int>() ;			// このアクセスでチェックが必要なidのリスト.
		private			List<int>										_active_exhibition_list					= new List<int>() ;			// このアクセスでチェックが必要なid（アリーナ）のリスト
		private			List<int>										_my_member_injury_man_id_list			= new List<int>() ;
		private			List<League2DataM>								_league_data_m_list						= new List<League2DataM>();		// 現在の時間に該当するリーグ情報.
		private			List<League2DivisionDataM>						_league_division_data_m_list			= new List<League2DivisionDataM>() ;
		private			List<League2DivisionDataI>						_division_data_i_list					= new List<League2DivisionDataI>() ;
		private			List<League2DivisionPlayDataI>					_league_divison_play_data_i_list		= new List<League2DivisionPlayDataI>()	;
		private			List<League2RewardDataM>						_league_reward_data_m_list				= new List<League2RewardDataM>();
		/// <summary>
		/// Stays null until StartScene or ResetUserDeck builds it from the deck data held by
		/// GameMgr.
		/// </summary>
		private			List<League2DeckData>							_deck_data_list							= null ;					// ローカルのデータに変換したデッキリスト.
		/// <summary>
		/// GetCharaDataEx searches this list after the rental list, and GetCharaDataEx_Enemy
		/// searches only this list.
		/// </summary>
		private			List<StdChara.CharaDataEx>						_target_chara_data_list					= new List<StdChara.CharaDataEx>() ;	// リーグの相手チーム選手（借り入れ枠に存在しないときに作る）　Ｅｘ＝ フレンドマッチＩＤで出てきた人.
		private			ScoreAttackUserDataICls							_score_attack_user_data_i_cls			= null ;					// レイドのユーザーデータ.
		private			DragonLeague2Data								_dragonLeagueData						= null ;
		private 		GameObject										_motivationDispObj						= null ;					// やる気管理へのインスタンス
		private 		System.Action 									_motivation_cure_custom_act				= null ;					// やる気回復時の特殊動作.
		private			GameObject										_venus_heart_obj						= null ;					// ベヌスの心のインスタンス.
		private			SubWnd											_active_sub_wnd							= null ;					// SUBWindowの現在表示中のクラス
		private			SubWnd											_prev_sub_wnd							= null ;					// 前回表示していたウインドウ（キャンセル時に使用）
		private			bool											_game_first_win_flg						= false ;					// ゲームで初勝利を行ったか.
		private			League2DivisionDataM							_select_league_division					= null ;					// 選択中のディビジョン.
		private			League2UserInfoData								_select_rental_user_data				= null ;					// 選択した借り入れユーザー.
		private			StdChara.CharaDataEx							_select_rental_chara_data				= null ;					// 選択した借り入れキャラクター.
		private			League2DeckNode									_select_rental_chara					= null ;					// 選択した借り入れキャラクター.
		private			League2DeckData									_select_deck							= null ;					// 選択したデッキ.
		private			bool											_select_cheer_flag						= false ;					// 選択したチアフラグ.
		private			Exhibition2DataM								_select_exhibition_data					= null ;					// 選択したアリーナ.
		private			League2UserInfoData								_select_exhibition_user_data			= null ;					// 選択したアリーナのユーザー情報.
		private			LEAGUE_PLAY_MODE								_select_play_mode						= LEAGUE_PLAY_MODE.MANUAL ;	// 選択したムーブ(とばす・オート・あそぶ)モード.
		private			bool											_select_use_game_skip_ticket			= false ;					// チケット使用フラグ.
		private			int												_event_total_point						= 0 ;						// イベント総合得点.
		private			List<Exhibition2DataM>							_exhibition_data_m_list					= new List<Exhibition2DataM>();	// 現在表示されているアリーナ.
		private			List<Exhibition2RewardDataM>					_exhibition_reward_data_m_list			= new List<Exhibition2RewardDataM>();
		private			CharaDetailWindow								_detail_window							= null ;					// 選手詳細を見る.
		private			List<AdvPrologue>								_adv_prologue_data_list					= new List<AdvPrologue>() ;	// リーグ初回起動時ストーリー終了時の会話データ.
		private			List<TeamBtlDataI>								_team_btl_data_i_list					= new List<TeamBtlDataI>() ;	// チーム戦データ.
		private			List<TeamBtlDataW>								_team_btl_data_w_list					= new List<TeamBtlDataW>() ;	// チーム戦データ.
		/// <summary>
		/// Filled in registration order during InitScene. GetSubWndClass searches it in that order,
		/// and DestoryScene destroys every entry.
		/// </summary>
		private			List<SubWnd>									_sub_wnd_list							= new List<SubWnd>() ;
		private			Coroutine										_next_move_coroutine					= null ;
		/// <summary>
		/// Filled at the end of startup step 2 with the three loaded SSP objects. GetCharaSSPObj
		/// looks them up by GameObject name.
		/// </summary>
		private			List<GameObject>								_chara_ssp_res_obj_lit					= new List<GameObject>() ;
		// 起動.
		public override void InitScene()
		{
			// The base initialisation runs before this class reads any scene parameter or child
			// object.
			base.InitScene() ;

			_is_exhibition_mode					= false ;
			// Any nonzero value in the first parameter selects exhibition mode; a missing
			// parameter falls back to 0, which selects league mode.
			int							exhibition_param		= this.GetParamInt(0,0) ;
			if( exhibition_param != 0 )
			{
				_is_exhibition_mode				= true ;
			}

			_is_division_change_ok		= false ;
			_is_play_scenario			= false ;

			GameObject					root_obj					= this.gameObject ;
			{
				if(IsExhibitionMode())				// アリーナの時だけ飛ぶように変更.
				{
					// The custom help page is set only in exhibition mode. In league mode the
					// button keeps whatever URL it already had.
					GameObject 					help_btn_obj			= Common.GetFindGameObj_formPath( root_obj , "Footer/FooterMenu/motion_base/help_btn" ) ;
					help.HelpButtonAction		help_btn		= help_btn_obj.GetComponent<help.HelpButtonAction>() ;
					help_btn.SetHelpUrl("web/html/help/help_league_exhibition.html") ;

				}
			}

			// アイテムを記憶.
			_items_obj	= Common.GetFindGameObj_formPath( root_obj , "Items" ) ;
			// The children of Items are templates returned by the GetSrc methods. The container is
			// hidden so the templates never appear on screen themselves.
			_items_obj.SetActive( false ) ;

			// 自前クラス生成（中でStartupも呼び出す）.
			{
				// Every block below follows the same pattern: find the child object by path, add
				// the component or reuse the existing one, call Startup(this), and register it.
				// Each type is registered once, which GetSubWndClass relies on when it looks
				// windows up by type.
				GameObject		league_2_select_obj	= Common.GetFindGameObj_formPath( root_obj , "League2Select" ) ;
				SubWnd_LeagueSelect 		league_2_select_cls	= Common.Add_OR_GetComponent<SubWnd_LeagueSelect>( league_2_select_obj ) ;
				league_2_select_cls.Startup( this ) ;
				_sub_wnd_list.Add( league_2_select_cls ) ;
			}

			{
				GameObject		division_confirm_obj	= Common.GetFindGameObj_formPath( root_obj , "League2DivisionConfirm" ) ;
				SubWnd_DivisionConfirm division_confirm_cls	= Common.Add_OR_GetComponent<SubWnd_DivisionConfirm>( division_confirm_obj ) ;
				division_confirm_cls.Startup( this ) ;
				_sub_wnd_list.Add( division_confirm_cls ) ;
			}

			{
				GameObject		rental_select_obj	= Common.GetFindGameObj_formPath( root_obj , "RentalSelect" ) ;
				SubWnd_RentalSelect rental_select_cls	= Common.Add_OR_GetComponent<SubWnd_RentalSelect>( rental_select_obj ) ;
				rental_select_cls.Startup( this ) ;
				_sub_wnd_list.Add( rental_select_cls ) ;
			}

			{
				GameObject		team_edit_obj	= Common.GetFindGameObj_formPath( root_obj , "League2TeamEdit" ) ;
				SubWnd_TeamEdit team_edit_cls	= Common.Add_OR_GetComponent<SubWnd_TeamEdit>( team_edit_obj ) ;
				team_edit_cls.Startup( this ) ;
				_sub_wnd_list.Add( team_edit_cls ) ;
			}

			{
				GameObject		game_starting_obj	= Common.GetFindGameObj_formPath( root_obj , "GameStarting" ) ;
				SubWnd_GameStarting game_starting_cls	= Common.Add_OR_GetComponent<SubWnd_GameStarting>( game_starting_obj ) ;
				game_starting_cls.Startup( this ) ;
				_sub_wnd_list.Add( game_starting_cls ) ;
			}

			{
				GameObject		exhibition_select_obj	= Common.GetFindGameObj_formPath( root_obj , "Exhivition Select" ) ;
				SubWnd_ExhibitionSelect exhibition_select_cls	= Common.Add_OR_GetComponent<SubWnd_ExhibitionSelect>( exhibition_select_obj ) ;
				exhibition_select_cls.Startup( this ) ;
				_sub_wnd_list.Add( exhibition_select_cls ) ;
			}

			{
				GameObject		exhibition_top_obj	= Common.GetFindGameObj_formPath( root_obj , "ExhibitionTop" ) ;
				SubWnd_ExhibitionTop exhibition_top_cls	= Common.Add_OR_GetComponent<SubWnd_ExhibitionTop>( exhibition_top_obj ) ;
				exhibition_top_cls.Startup( this ) ;
				_sub_wnd_list.Add( exhibition_top_cls ) ;
			}

			{
				GameObject		dragon_league_obj	= Common.GetFindGameObj_formPath( root_obj , "DragonLeague" ) ;
				SubWnd_DragonLeagueTop dragon_league_cls	= Common.Add_OR_GetComponent<SubWnd_DragonLeagueTop>( dragon_league_obj ) ;
				dragon_league_cls.Startup( this ) ;
				_sub_wnd_list.Add( dragon_league_cls ) ;
			}
			
			// フレンドマッチのトップ.
			{
				GameObject		friendmatch_top_obj	= Common.GetFindGameObj_formPath( root_obj , "FrendlyMatch_IDorFriend_select" ) ;
				SubWnd_FriendMatchTop	friendmatch_top_cls	= Common.Add_OR_GetComponent<SubWnd_FriendMatchTop>( friendmatch_top_obj ) ;
				friendmatch_top_cls.Startup( this ) ;
				_sub_wnd_list.Add( friendmatch_top_cls ) ;
			}

			// フレンドマッチのＩＤ登録.
			{
				GameObject		friendmatch_reg_obj	= Common.GetFindGameObj_formPath( root_obj , "FriendlyMatch_ID" ) ;
				SubWnd_FriendMatchRegist	friendmatch_reg_cls	= Common.Add_OR_GetComponent<SubWnd_FriendMatchRegist>( friendmatch_reg_obj ) ;
				friendmatch_reg_cls.Startup( this ) ;
				_sub_wnd_list.Add( friendmatch_reg_cls ) ;
			}

			// フレンドマッチのフレンド.
			{
				GameObject		friendmatch_fri_obj	= Common.GetFindGameObj_formPath( root_obj , "FriendlyMatch_friend" ) ;
				SubWnd_FriendMatchFriend	friendmatch_fri_cls	= Common.Add_OR_GetComponent<SubWnd_FriendMatchFriend>( friendmatch_fri_obj ) ;
				friendmatch_fri_cls.Startup( this ) ;
				_sub_wnd_list.Add( friendmatch_fri_cls ) ;
			}

			// フレンドマッチのリザルト（対戦履歴）.
			{
				GameObject		friendmatch_rst_obj	= Common.GetFindGameObj_formPath( root_obj , "FriendlyMatch_history" ) ;
				SubWnd_FriendMatchResult	friendmatch_rst_cls	= Common.Add_OR_GetComponent<SubWnd_FriendMatchResult>( friendmatch_rst_obj ) ;
				friendmatch_rst_cls.Startup( this ) ;	
				_sub_wnd_list.Add( friendmatch_rst_cls ) ;
			}

			// チーム戦の登録.
			{
				GameObject		team_btl_select_obj	= Common.GetFindGameObj_formPath( root_obj , "team_competition_entry" ) ;
				SubWnd_TeamBtlTeamSelect	team_btl_select_cls	= Common.Add_OR_GetComponent<SubWnd_TeamBtlTeamSelect>( team_btl_select_obj ) ;
				team_btl_select_cls.Startup( this ) ;
				_sub_wnd_list.Add( team_btl_select_cls ) ;
			}

			//--------------------------------------------
			// ステータスの表示数値を作る.
			_motivationDispObj = Common.GetFindGameObj_formPath(root_obj, "Yaruki");
			// Both display objects must exist before StartScene. StartScene sets up the motivation
			// manager, and the cure callback refreshes the heart's NumberDisp.
			_venus_heart_obj = Common.GetFindGameObj_formPath(this.gameObject, "heart");


			// The flag is reset before the startup coroutine starts, so IsStartSceneOK stays false
			// until step 3 has finished.
			_is_startup_cmp						= false ;
			StartCoroutine(tmp_pre_startup());
		}
		// 登録済みのサブウインドウを型から検索.
		public			T												GetSubWndClass<T>() where T : SubWnd
		{
			// The match is on the exact runtime type, so asking for a base class finds nothing.
			// The first registered window wins, and null is returned when no window of that type
			// is registered.
			for(int i = 0 ; i < _sub_wnd_list.Count ; i++)
			{
				if( _sub_wnd_list[i].GetType() == typeof(T) )
				{
					return (T)_sub_wnd_list[i] ;
				}
			}
			return null ;
		}
		public override bool IsStartSceneOK()
		{
			return _is_startup_cmp ;
		}


		public 			List<Exhibition2DataM>							GetExhibitionDataMList()									{ return _exhibition_data_m_list ; }																		// アリーナの起動時間に来たもの.
		public 			List<League2DataM>								GetLeagueDataMList()										{ return _league_data_m_list ; }																			// 現在のリーグデータ.
		/// <summary>
		/// These single-line lookups each scan their list in order and return the first entry whose
		/// ids match, or null when none does.
		/// </summary>
		public			Exhibition2DataM								GetExhibitionDataM( int exhibition_id )						{ for(int i = 0 ; i < _exhibition_data_m_list.Count;i++) { if(_exhibition_data_m_list[i]._exhibition_id == exhibition_id ) return _exhibition_data_m_list[i] ; } return null ; }	// アリーナを検索する.
		public			Exhibition2RewardDataM							GetExhibitionRewardDataM( int exhibition_id )				{ for(int i = 0 ; i < _exhibition_reward_data_m_list.Count;i++) { if(_exhibition_reward_data_m_list[i]._exhibition_id == exhibition_id ) return _exhibition_reward_data_m_list[i] ; } return null ; }
		public			League2DataM									GetLeagueDataM( int league_id )								{ for(int i = 0 ; i < _league_data_m_list.Count;i++) { if(_league_data_m_list[i]._league_id == league_id ) return _league_data_m_list[i] ; } return null ; }				// 開催リーグを検索.
		public			League2DivisionDataI							GetDivisionDataI( int league_id, int division_id )			{ for(int i = 0 ; i < _division_data_i_list.Count;i++) { var tmp = _division_data_i_list[i] ; if(tmp._league_id == league_id && tmp._division_id == division_id ) return _division_data_i_list[i] ; } return null ; }	// リーグのディビジョンを入手.
		public			League2RewardDataM								GetLeagueRewardData( int league_id, int division_id )		{ for(int i = 0 ; i < _league_reward_data_m_list.Count;i++) { var tmp = _league_reward_data_m_list[i] ; if(tmp._league_id == league_id && tmp._division_id == division_id ) return _league_reward_data_m_list[i] ; } return null ; }				// 報酬.
		public			AdvPrologue										GetLeagueAdvPrologueData(AdvPrologue.SCENARIO_TYPE type, int event_id = -1 ) 						// リーグ初回起動時ストーリー終了時の会話データ.
		{ 
			for(int i = 0 ; i < _adv_prologue_data_list.Count;i++) 
			{ 
				// Prologues of type LEAGUE must also match event_id; any other type returns the
				// first entry of that type. For example, asking for LEAGUE with event 5 skips
				// LEAGUE entries whose event id is not 5.
				if(_adv_prologue_data_list[i]._type == type )
				{
					if(type == AdvPrologue.SCENARIO_TYPE.LEAGUE)
					{
						if(_adv_prologue_data_list[i]._event_id == event_id)
						{
							return _adv_prologue_data_list[i] ;
						}
					}
					else
					{
						return _adv_prologue_data_list[i] ;
					}
				} 
			} 
			return null ; 
		}
		public			TeamBtlDataI									GetTeamBtlDataI( int exhibition_id )						// チーム戦データ.
		{
			for(int i = 0 ; i < _team_btl_data_i_list.Count;i++) 
			{
				TeamBtlDataI		team_btl_data	= _team_btl_data_i_list[i] ;
				// Matches on exhibition id and returns the first hit, or null.
				if(team_btl_data.GetExhibitionId() == exhibition_id )
				{
					return team_btl_data ;
				}
			}
			return null ;
		}
		public			void											SetTeamBtlDataI( TeamBtlDataI team_btl_i )					// チーム戦データ記憶.
		{
			for(int i = 0 ; i < _team_btl_data_i_list.Count;i++) 
			{
				TeamBtlDataI			team_btl_data	= _team_btl_data_i_list[i] ;
				// Replaces an existing entry that has the same exhibition id, otherwise adds a new
				// one, so the list holds at most one entry per exhibition.
				if(team_btl_data.GetExhibitionId() == team_btl_i.GetExhibitionId() )
				{
					_team_btl_data_i_list[i]	= team_btl_i ;
					return ;
				}
			}
			_team_btl_data_i_list.Add( team_btl_i ) ;
			return ;
		}
		public			TeamBtlDataW									GetTeamBtlDataW( int exhibition_id )						// チーム戦データ.
		{
			for(int i = 0 ; i < _team_btl_data_w_list.Count;i++) 
			{
				TeamBtlDataW		team_btl_data_w	= _team_btl_data_w_list[i] ;
				// Matches on exhibition id in the same way as GetTeamBtlDataI, but reads the list
				// filled from team_btl_data_w_ary.
				if(team_btl_data_w.GetExhibitionId() == exhibition_id )
				{
					return team_btl_data_w ;
				}
			}
			return null ;
		}
		public 			void 											ResetUserDeck()
		{
			// Rebuilds the deck list from GameMgr's current data, the same way StartScene does, so
			// edits made since startup are picked up.
			Dictionary< int , Deck2.DeckData >			deck_data_ary				= GameMgr.GetInstance().GetDeckDataAry() ;	// メインサーバーから受信したデッキデータ一覧
			int									user_id						= UserData.GetUserId() ;
			_deck_data_list						= League2DeckData.CreateList_fromDeckDataDictionary( user_id , deck_data_ary ) ;	// デッキ情報のリストを作る.

		}




		private			League2DivisionDataM							GetPlayingDivisionDataM( League2DataM league_m )
		{
			// Returns the first division in the league's own list that reports IsPlaying, or null.
			List<League2DivisionDataM>		division_data_list	= league_m.GetDivisionDataMList() ;
			for(int i = 0 ; i < division_data_list.Count ; i++)
			{
				if( division_data_list[i].IsPlaying() )
				{
					return division_data_list[i] ;
				}
			}
			return null ;
		}
		private			League2DivisionDataM							GetDeepestDivisionDataM( League2DataM league_m )
		{
			League2DivisionDataM			select_d		= null ;
			List<League2DivisionDataM>		division_data_list	= league_m.GetDivisionDataMList() ;
			for(int i = 0 ; i < division_data_list.Count ; i++)
			{
				// Divisions without instance data are skipped. Of the rest, the one with the
				// highest _division_id is picked. For example, if divisions 1 to 3 exist and only
				// 1 and 2 have instance data, division 2 is returned. If none have instance data,
				// the result is null.
				if( division_data_list[i].GetDivisionDataI() == null )
				{
					continue ;
				}
				if( select_d == null || division_data_list[i]._division_id > select_d._division_id )
				{
					select_d	= division_data_list[i] ;
				}
			}
			return select_d ;
		}



		// 開始.
		public override void StartScene()
		{
			// プレイ中フラグを使ってプレイ中フラグを立てる.
			for(int i = 0 ; i < _league_data_m_list.Count ; i++)
			{
				// For each active league, the division the player is playing is preferred. If
				// there is none, the deepest division with instance data is used. Whichever is
				// chosen is marked through SetPrePlaying, and a league that has neither is left
				// unmarked.
				League2DataM		league_m		= _league_data_m_list[i] ;
				// プレイ中（次に挑むべきディビジョン）決定ルール.
				// 現在プレイ中のものがあったらそれを選ぶ..
				// なければ、最強のディビジョンを選んで、次に挑むべきプレイ中扱いに変更.
				League2DivisionDataM				division_m			= GetPlayingDivisionDataM( league_m ) ;
				if( division_m == null )
				{
					division_m			= GetDeepestDivisionDataM( league_m ) ;
				}
				if( division_m != null )
				{
					division_m.GetDivisionDataI().SetPrePlaying(true);
				}
			}

			// チュートリアル＝起動本人.
			if(PlayScenarioPrologue( AdvPrologue.SCENARIO_TYPE.TUTORIAL ))
			{
				// Each prologue check is tried in order. The first one that starts a scenario ends
				// StartScene, because a scene load has already been issued and the rest of the
				// setup would be wasted.
				return ;
			}
			// イベント―起動本人.
			bool		event_banner_flag		= GameMgr.GetInstance().GetEventBannerFlg();
			// The event and league prologues are considered only when the player came in through
			// the event banner. The league prologue is matched against that banner's event id.
			if( event_banner_flag == true )
			// バナーからリーグに飛んできていたら.
			{
				// リーグ系とイベント
				if(PlayScenarioPrologue( AdvPrologue.SCENARIO_TYPE.EVENT ))
				{
					return ;
				}

				int			event_id	= GameMgr.GetInstance().GetEventBannerId() ;
				if(PlayScenarioPrologue( AdvPrologue.SCENARIO_TYPE.LEAGUE , event_id ))
				{
					return ;
				}
			}

			// チーム対戦.
			if(PlayScenarioPrologue( AdvPrologue.SCENARIO_TYPE.TEAM_BTL ))
			{
				return ;
			}

			//--------------------------------------------
			MotivationManager mManager = _motivationDispObj.GetComponent<MotivationManager>();
			// The motivation manager is set up only on the normal path, after no prologue has
			// taken over.
			mManager.Init();

			// 総合仮想通貨枚数更新
			mManager.SetAccountItemData (GameMgr.GetInstance ().GetVirtualCurrancySum (), -1);


			// ベヌスの心が使われた.
			mManager.SetCostomCureAction(() =>
			{
				// Each time the cure action fires, the heart count display is refreshed first and
				// then the optional action set through SetMotivationCureAction runs.
				_venus_heart_obj.GetComponent<NumberDisp>().updateDisp();
				if(_motivation_cure_custom_act != null)
				{
					_motivation_cure_custom_act() ;
				}
			}
			);
			//--リーグに使えるユーザーデッキ一覧を取得する

			Dictionary<int , Deck2.DeckData>	deck_data_ary			= GameMgr.GetInstance().GetDeckDataAry() ;	// メインサーバーから受信したデッキデータ一覧
			int									user_id					= UserData.GetUserId() ;
			// The deck list must be built before the first window opens, because the windows read
			// it through GetUserDeckDataList.
			_deck_data_list												= League2DeckData.CreateList_fromDeckDataDictionary( user_id , deck_data_ary ) ;	// デッキ情報のリストを作る.
			//------------------------------------------
			// 動作開始.
			if( _is_exhibition_mode )
			{
				// The first window is chosen by mode. Its InitWnd runs before SetMoveWnd starts
				// the transition.
				SubWnd_ExhibitionSelect		wnd		= GetSubWndClass<SubWnd_ExhibitionSelect>() ;
				wnd.InitWnd() ;
				SetMoveWnd(wnd) ;
			}
			else
			{
				SubWnd		wnd		= GetSubWndClass<SubWnd_LeagueSelect>() ;
				((SubWnd_LeagueSelect)wnd).InitWnd() ;
				SetMoveWnd(wnd) ;
			}

			// ホーム画面とのダイアログ処理の切り分けによりここで起動する.
			if(Singleton<SceneTutorialManager>.GetInstance().IsSceneHaveTutorial == false)
			{
				if(ConfirmLoiginBonus.IsShowLoginBonusNotification() == true)
				{
					ConfirmLoiginBonus.ShowLoginBonusNotification();
				} 
				else
				{
					PresentBoxOverConfirm.Create(Singleton<UserInfo>.GetInstance().PresentGeneralNum);
				}
			}
		}
		public League2DivisionDataM									GetDivisionDataM( int league_id , int division_id )			// ディビジョンを入手.
		{
			// Searches the sorted division master list built in tmp_SetupData and returns the
			// first entry matching both ids, or null.
			for(int i = 0 ; i < _league_division_data_m_list.Count ; i++)
			{
				League2DivisionDataM		tmp			= _league_division_data_m_list[i] ;
				if(tmp._league_id == league_id && tmp._division_id == division_id)
				{
					return tmp ;
				}
			}
			return null ;
		}
		// 終了.
		public override void StartEndScene()
		{
			// Joins the queued friend match entries with "|". A request is sent only when the
			// joined text is not empty.
			string		str		= Common.JoinTextEx<string>( friendmatch_regist_list , "|" ) ;
			if( str != string.Empty )														// リストが空だったら送信しない.
			{
				// The list is emptied before the request is queued, so the entries cannot be sent
				// a second time.
				friendmatch_regist_list.Clear() ;
				// リーグを閉じる前に送信を送る（閉じると処理できない）.
				if(_http_loader == null)
				{
					_http_loader	= new HttpLoader() ;
				}
				_http_loader.Startup() ;
				// All queued entries travel in a single request, under the update_id parameter.
				_http_loader.AddRequest( "get_data" , Common.GetWebServerURL( "web/league2/exe_friendmatch_data.php" ), new Dictionary<string, object>{{"update_id",str}} ) ;
				_http_loader.StartRequest();
			}
		}
		public override bool IsEndSceneOK()
		{
			// When no request was sent, this reports the state of the loader used at startup,
			// which has already finished.
			return _http_loader.IsCmpAll();
		}

		// 破棄；
		public override void DestoryScene()
		{
			// The active window is ended first. Then every registered window is destroyed,
			// including ones that were never shown.
			if( _active_sub_wnd != null )
			{
				_active_sub_wnd.EndWnd(false) ;
				_active_sub_wnd		= null ;
			}
			for(int i = 0 ; i < _sub_wnd_list.Count ; i++)
			{
				_sub_wnd_list[i].DestoryWnd() ;
			}

			GameAssetMgr				asset_mgr	= Singleton<GameAssetMgr>.GetInstance() ;
			asset_mgr.ReleaseAsset( ASSET_CTRL_KEY ) ;
			// When the scene is left for a scenario, the banner flag is kept, so the scene that
			// loads again can still see it in StartScene.
			if( ! _is_play_scenario )
			{
				GameMgr.GetInstance().SetEventBannerFlg( false ) ;
			}
			foreach( var eachSe in _load_se )
			{
				AudioManager.UnloadSe(eachSe);
			}
			// データキャッシュの情報を削除する
		    Singleton<DataCache>.GetInstance().removeCache(ASSET_CTRL_KEY) ;
			GameMgr.GetInstance().ReleaseScenarioInfoAll() ;
		}



		// 事前に起動時やっておきたいこと.
		private 		void 											tmp_SetupData(HttpLoader http_loader)
		{
			// Every block below is optional and runs only when its key is present in the response.
			// Scalar ids are read with int.Parse on each value's ToString.
			Dictionary<string,object>								res_person			= http_loader.GetResponceData( "get_league_data" ) ;
			if( res_person.ContainsKey( "active_league_data_id_ary") )						// 生きているリーグ.
			{
				IDictionary<string,object>								active_league_id_ary	= res_person[ "active_league_data_id_ary"] as IDictionary<string,object> ;
				foreach( KeyValuePair<string, object> kvp in active_league_id_ary )
				{
					_active_league_id_list.Add( int.Parse( kvp.Value.ToString() ) ) ;
				}
			}
			if( res_person.ContainsKey( "active_exhibition_data_m_id_ary") )				// 生きているアリーナ.
			{
				IDictionary<string,object>								active_league_id_ary	= res_person[ "active_exhibition_data_m_id_ary"] as IDictionary<string,object> ;
				foreach( KeyValuePair<string, object> kvp in active_league_id_ary )
				{
					_active_exhibition_list.Add( int.Parse( kvp.Value.ToString() ) ) ;
				}
			}
			if( res_person.ContainsKey( "my_member_injury_man_id_ary") )					// 自分の怪我をしている人.
			{
				IDictionary<string,object>								my_member_injury_man_id_ary		= res_person[ "my_member_injury_man_id_ary"] as IDictionary<string,object> ;
				foreach( KeyValuePair<string, object> kvp in my_member_injury_man_id_ary )
				{
					_my_member_injury_man_id_list.Add( int.Parse( kvp.Value.ToString() ) ) ;
				}
			}
			if( res_person.ContainsKey( "event_data") )										// イベントのデータ.
			{
				Dictionary<string,object>		event_finish_data		= (Dictionary<string,object>)res_person[ "event_data"] ;
				// Only the nested "event" dictionary inside event_data is handed to EventDataMgr.
				Singleton<GameLib.EventDataMgr>.GetInstance().SetData( (Dictionary<string,object>)event_finish_data["event"] ) ;

			}
			if( res_person.ContainsKey( "league_division_data_i_ary" ) )					// ディビジョンの挑戦したいデータなど.
			{
				IDictionary<string,object>								division_data_i_ary	= res_person[ "league_division_data_i_ary" ] as IDictionary<string,object> ;
				foreach( KeyValuePair<string, object> kvp in division_data_i_ary )
				{
					League2DivisionDataI		league_division_data_i	= new League2DivisionDataI() ;
					league_division_data_i.SetData_fromMetaObj( kvp.Value as IDictionary<string,object> ) ;
					_division_data_i_list.Add( league_division_data_i ) ;
				}
			}
			if( res_person.ContainsKey( "team_btl_data_i_ary" ) )					// チーム戦データ.
			{
				IDictionary<string,object>								team_btl_data_i_ary	= res_person[ "team_btl_data_i_ary" ] as IDictionary<string,object> ;
				foreach( KeyValuePair<string, object> kvp in team_btl_data_i_ary )
				{
					TeamBtlDataI		team_btl_data_i	= new TeamBtlDataI() ;
					team_btl_data_i.SetData_fromMetaObj( kvp.Value as IDictionary<string,object> ) ;
					_team_btl_data_i_list.Add( team_btl_data_i ) ;
				}
			}
			if( res_person.ContainsKey( "team_btl_data_w_ary" ) )					// チーム戦定数データ.
			{
				IDictionary<string,object>								team_btl_data_w_ary	= res_person[ "team_btl_data_w_ary" ] as IDictionary<string,object> ;
				foreach( KeyValuePair<string, object> kvp in team_btl_data_w_ary )
				{
					TeamBtlDataW		team_btl_data_w	= new TeamBtlDataW() ;
					team_btl_data_w.SetData_fromMetaObj( kvp.Value as IDictionary<string,object> ) ;
					_team_btl_data_w_list.Add( team_btl_data_w ) ;
				}
			}
			if( res_person.ContainsKey( "score_attak_user_data_i_cls" ) )										// スコアアタックの今の自分のデータ.
			{
				_score_attack_user_data_i_cls	= new ScoreAttackUserDataICls() ;
				_score_attack_user_data_i_cls.SetData_fromMetaObj( res_person[ "score_attak_user_data_i_cls"] as IDictionary<string,object> ) ;
			}
			if( res_person.ContainsKey( "league_division_play_data_i_ary" ) )					// ディビジョンの挑戦したいデータなど.
			{
				IDictionary<string,object>							division_play_data_i_ary	= res_person[ "league_division_play_data_i_ary" ] as IDictionary<string,object> ;
				foreach( KeyValuePair<string, object> kvp in division_play_data_i_ary )
				{
					League2DivisionPlayDataI		league_division_play_data_i	= new League2DivisionPlayDataI() ;
					league_division_play_data_i.SetData_fromMetaObj( kvp.Value as IDictionary<string,object> ) ;
					_league_divison_play_data_i_list.Add( league_division_play_data_i ) ;
				}
			}
			if( res_person.ContainsKey( "dragon_league_data" ) )											// ドラゴンリーグデータ.
			{
				_dragonLeagueData	= new DragonLeague2Data() ;
				_dragonLeagueData.SetDragonLeagueData( (Dictionary<string,object>)res_person[ "dragon_league_data" ] );
			}
			if( res_person.ContainsKey( "adv_data_ary" ) )
			{
				IDictionary<string,object>								adv_data_ary	= res_person[ "adv_data_ary" ] as IDictionary<string,object> ;
				foreach( KeyValuePair<string, object> kvp in adv_data_ary )
				{
					AdvPrologue		adv_prologue_i	= new AdvPrologue() ;
					adv_prologue_i.SetData_fromMetaObj( kvp.Value as IDictionary<string,object> ) ;
					_adv_prologue_data_list.Add( adv_prologue_i ) ;
				}
			}
			if( res_person.ContainsKey("game_first_win_flg") )
			{
				// A value of 0 means false, and any other integer means true.
				_game_first_win_flg	= (int.Parse( res_person[ "game_first_win_flg" ].ToString() ) == 0) ? false : true ;
			}

			// 自分がいまいるときのマスターデータを作る.
			GameMgr									game_mgr		= GameMgr.GetInstance() ;
			_league_data_m_list					= new List<League2DataM>() ;												// 現在のリーグデータ記憶作る.

			IDictionary<string,object> event_league_data_id_ary = res_person.ContainsKey( "event_league_data_id_ary" ) ? res_person["event_league_data_id_ary"] as IDictionary<string,object> : null;

			// Active leagues are kept in the server's order. An id with no master record in
			// GameMgr is skipped.
			for(int i = 0 ; i < _active_league_id_list.Count ; i++)															// 現在起動中のリーグリスト順番に.
			{
				League2DataM		tmp_league_m		= game_mgr.GetLeagueDataM( _active_league_id_list[i] ) ;				// 現在のリーグデータに追加する.
				if( tmp_league_m == null )
				{
					continue ;
				}
				//イベント中のリーグか判断しフラグをセット
				if( res_person.ContainsKey( "event_league_data_id_ary" ) )			// 生きているリーグ.
				{
					// When event_league_data_id_ary is present, every kept league is set to true
					// or false. When it is absent, the existing _event_win_flg stays as it was.
					if(event_league_data_id_ary.Values.Contains(tmp_league_m._league_id))
					{
						tmp_league_m._event_win_flg = true;
					}
					else
					{
						tmp_league_m._event_win_flg = false;
					}

				}

				_league_data_m_list.Add( tmp_league_m ) ;
			}
			//-----------------------------
			// ディビジョンのマスターデータを作る.
			_league_division_data_m_list.Clear() ;
			_league_division_data_m_list.AddRange( game_mgr.GetLeagueDivisionDataMList() ) ;
			// Sorts by league id ascending, then by division id descending within each league. For
			// example, (1,1), (2,3), (1,2) becomes (1,2), (1,1), (2,3).
			_league_division_data_m_list.Sort( delegate ( League2DivisionDataM a, League2DivisionDataM b )
				{
					if( a._league_id > b._league_id )
					{
						return 1 ;
					}
					else if( a._league_id < b._league_id )
					{
						return -1 ;
					}
					else if( a._league_id == b._league_id )
					{
						if( a._division_id > b._division_id )
						{
							return -1 ;
						}
						else if( a._division_id < b._division_id )
						{
							return 1 ;
						}
					}
					return 0 ;
				});

			_league_reward_data_m_list			= game_mgr.GetLeagueRewardDataMList() ;

			//-----------------------------
			// 現在のアリーナデータ記憶作る.
			_exhibition_data_m_list				= new List<Exhibition2DataM>() ;												

			for(int i = 0 ; i < _active_exhibition_list.Count ; i++)															// 現在起動中のアリーナ（id).
			{
				Exhibition2DataM		tmp_exhibition_m	= game_mgr.GetExhibitionDataM( _active_exhibition_list[i] ) ;				// 現在のアリーナデータに追加する.
				if( tmp_exhibition_m == null )
				{
					continue ;
				}
				//イベント中のアリーナか判断しフラグをセット
				if( res_person.ContainsKey( "event_league_data_id_ary" ) )			// 生きているアリーナ.
				{
					// Exhibitions are flagged from the same event_league_data_id_ary values that
					// are used for leagues.
					if(event_league_data_id_ary.Values.Contains(tmp_exhibition_m._exhibition_id))
					{
						tmp_exhibition_m._event_win_flg = true;
					}
					else
					{
						tmp_exhibition_m._event_win_flg = false;
					}
					
				}
				_exhibition_data_m_list.Add( tmp_exhibition_m ) ;
			}

			_exhibition_reward_data_m_list	= game_mgr.GetExhibitionRewardDataMList() ;

			//------------------------------
			// ＥＸＣＥＬのデータ記憶.
			{
				List<League2DataM>			league_data_m_list		= game_mgr.GetLeagueDataMList() ;
				for(int i = 0 ; i < league_data_m_list.Count ; i++)
				{
					// Divisions are cleared on every master league in GameMgr, not just the active
					// ones. The links from a previous visit are therefore dropped before new ones
					// are added.
					league_data_m_list[i].ClearDivisionDataM();
				}
				for(int i = 0 ; i < _league_division_data_m_list.Count ; i++)
				{
					League2DivisionDataM		league_division_data_m	= _league_division_data_m_list[i] ;

					League2DataM				league_m				= GetLeagueDataM( league_division_data_m._league_id ) ;
					// Divisions whose league is not active are skipped, so they get no instance or
					// reward links.
					if(league_m == null)
					{
						continue ;
					}
					League2DivisionDataI		league_division_data_i	= GetDivisionDataI( league_division_data_m._league_id , league_division_data_m._division_id ) ;

					League2RewardDataM			league_reward_data_m	= GetLeagueRewardData( league_division_data_m._league_id , league_division_data_m._division_id ) ;

					league_m.AddDivisionDataM( league_division_data_m ) ;

					if(league_reward_data_m != null)
					{
						league_reward_data_m.SetLeagueDivisionDataM( league_division_data_m ) ;
					}

					// Instance and reward data may be null here. The reverse links from the reward
					// and the instance are set only when those objects exist.
					league_division_data_m.SetDivisionDataI( league_division_data_i ) ;

					league_division_data_m.SetLeagueRewardData( league_reward_data_m ) ;

					if(league_division_data_i != null)
					{
						league_division_data_i.SetDivisionDataM( league_division_data_m ) ;
					}
				}

				// ディビジョン内の再生済みデータを記憶.
				for(int i = 0 ; i < _league_divison_play_data_i_list.Count ; i++)
				{
					League2DivisionPlayDataI		league_divison_play_data_i	= _league_divison_play_data_i_list[i] ;

					League2DivisionDataI			league_division_i			= GetDivisionDataI( league_divison_play_data_i.GetLeagueId(), league_divison_play_data_i.GetDivisionId() ) ;


					// Play records are attached to their division's instance data. A record with
					// no matching instance is dropped.
					if(league_division_i == null)
					{
						continue ;
					}

					league_division_i.AddDivisionPlayDataIList( league_divison_play_data_i ) ;

					league_divison_play_data_i.SetDivisionUserData( league_division_i ) ;
				}

				for(int i = 0 ; i < _exhibition_data_m_list.Count ; i++)
				{
					Exhibition2DataM		exhibition_m		= _exhibition_data_m_list[i] ;
					Exhibition2RewardDataM	exhibition_reward_m	= GetExhibitionRewardDataM( exhibition_m._exhibition_id ) ;

					// Exhibitions without reward data are left unlinked. Those with reward data
					// are linked in both directions.
					if(exhibition_reward_m == null)
					{
						continue ;
					}
					exhibition_reward_m.SetExhibitionDataM( exhibition_m ) ;
					exhibition_m.SetRewardData( exhibition_reward_m ) ;
				}

			}
		}

		// 事前起動。通信（データを受け取るのち、読み込みを行う）.
		private 		IEnumerator										tmp_pre_startup()
		{
			// The steps run strictly in sequence: step 2 loads images for the lists that step 1
			// builds, and step 3 shows the background only after everything has loaded.
			yield return StartCoroutine( tmp_pre_startup_step1() ) ;
			yield return StartCoroutine( tmp_pre_startup_step2() ) ;
			yield return StartCoroutine( tmp_pre_startup_step3() ) ;

			_is_startup_cmp					= true ;
		}
		// リーグ系起動要素のデータをサーバーから受け取る.
		private 		IEnumerator										tmp_pre_startup_step1()
		{
			// Both modes use the response key get_league_data, so tmp_SetupData reads the result
			// the same way whichever URL was called. The query is empty.
			_http_loader = new HttpLoader();
			_http_loader.Startup();
			Dictionary<string, object>				tmp_query				= new Dictionary<string, object>() ;
			if( _is_exhibition_mode )
			{
				_http_loader.AddRequest( "get_league_data" , Common.GetWebServerURL( "web/league2/get_exhibition_data.php" ), tmp_query ) ;
			}
			else
			{
				_http_loader.AddRequest( "get_league_data" , Common.GetWebServerURL( "web/league2/get_league_data.php" ), tmp_query ) ;
			}
			_http_loader.StartRequest();
			while( ! _http_loader.IsCmpAll() )
			{
				yield return null;
			}
			// The response is parsed only after every request has completed.
			tmp_SetupData(_http_loader);
		}
		/**
		 * Step2
		 * SE, TEXTURE, SSPを事前ロードしておく
		 */
		private IEnumerator tmp_pre_startup_step2()
		{
            foreach (var eachSe in _load_se)
            {
                // Sound effects are queued first. Their loading is awaited only at the end of this
                // step through AudioManager.IsLoadingEnd.
                AudioManager.LoadSe(eachSe);
            }
            DataLoaderMgr				data_mgr				= Singleton<DataLoaderMgr>.GetInstance() ;
			{
				for(int i = 0 ; i < _league_data_m_list.Count ; i++)									// 現在のリーグたち分の.
				{
					League2DataM				data			= _league_data_m_list[i] ;
					string url 					= Common.GetDataServerURL(data._image, "cmn/");
					// The league object is passed as the parameter and comes back in the callback,
					// which attaches the texture to it. On failure the callback returns early and
					// the league keeps no symbol texture.
					data_mgr.requestLoad(1, url, data,(bool a_isSuccess, int a_type, string a_url, object a_load_data, object a_param_data)=>
					{							
						if( ! a_isSuccess ) 
						{
							return ;
						}
                        League2DataM                tmp_data        = (League2DataM)a_param_data ;
						tmp_data.SetSymbolTexture( (Texture)a_load_data ) ;
                    });
				}
			}
			{

				for(int i = 0 ; i < _exhibition_data_m_list.Count ; i++)							// 現在のアリーナたち分の.
				{
					Exhibition2DataM			data		= _exhibition_data_m_list[i] ;
					string url 					= Common.GetDataServerURL(data._image, "cmn/");
					data_mgr.requestLoad(1, url, data,(bool a_isSuccess, int a_type, string a_url, object a_load_data, object a_param_data)=>
					{							
						if( ! a_isSuccess ) 
						{
							return ;
						}
                        Exhibition2DataM                tmp_data        = (Exhibition2DataM)a_param_data ;
						tmp_data.SetSymbolTexture( (Texture)a_load_data ) ;
                    });

					// 現在がチーム戦なら.
					if( data.IsTeamBtl() )
					{
						// Team battle exhibitions also queue their team select image, cast to
						// Texture2D, through the same loader.
						TeamBtlDataM				team_btl_data_m		= data.GetTeamBtlDataM() ;
						string						tmp_url				= Common.GetDataServerURL(team_btl_data_m.GetTeamSelectImageStr(), "cmn/");
						data_mgr.requestLoad(1, tmp_url, team_btl_data_m,( bool a_isSuccess, int a_type, string a_url, object a_load_data, object a_param_data ) =>
						{
							if( ! a_isSuccess )
							{
								return ;
							}
							TeamBtlDataM				tmp_team_btl_data		= (TeamBtlDataM)a_param_data ;
							tmp_team_btl_data.SetTeamSelectImage( (Texture2D)a_load_data ) ;
						}
						) ;
					}
				}
			}
			// Waits for every queued texture request, including failed ones, before loading the
			// asset group.
			while( ! data_mgr.isLoadingEnd() )
			{
				yield return null ;
			}
			
			LoadBGAsset( ASSET_CTRL_KEY ) ;
			GameAssetMgr		asset_mgr	= Singleton<GameAssetMgr>.GetInstance() ;

			//------------------------
			// キャラＳＳＰ .
			asset_mgr.StartLoadAsset_Ssp( this , "ssp_player_run1" , ASSET_CTRL_KEY ) ;
			asset_mgr.StartLoadAsset_Ssp( this , "ssp_player_jump1" , ASSET_CTRL_KEY ) ;
			asset_mgr.StartLoadAsset_Ssp( this , "ssp_player_jump2" , ASSET_CTRL_KEY ) ;
			asset_mgr.StartLoadAsset_Chara( this , 6, 0, 0, ASSET_CTRL_KEY ) ;
			// The SSP and character loads are all grouped under ASSET_CTRL_KEY, and this loop
			// waits until the whole group has finished.
			while( ! asset_mgr.IsEndLoadAsset( ASSET_CTRL_KEY ) )
			{
				yield return 0 ;
			}			

			GameObject		ssp_obj_run		= asset_mgr.Load2_ssp<GameObject>( "ssp_player_run1" , "player_run1" ) ;
			GameObject		ssp_obj_jump1	= asset_mgr.Load2_ssp<GameObject>( "ssp_player_jump1" , "player_jump1" ) ;
			GameObject		ssp_obj_jump2	= asset_mgr.Load2_ssp<GameObject>( "ssp_player_jump2" , "player_jump2" ) ;
			// These are stored so GetCharaSSPObj can find them by name later.
			_chara_ssp_res_obj_lit.Add( ssp_obj_run ) ;
			_chara_ssp_res_obj_lit.Add( ssp_obj_jump1 ) ;
			_chara_ssp_res_obj_lit.Add( ssp_obj_jump2 ) ;
			while( ! AudioManager.GetInstance().IsLoadingEnd() )
			{
				yield return null;
			}
			yield return null ;
		}

		/// <summary>
		/// 回転する背景を表示する
		/// </summary>
		/// <returns></returns>
		private IEnumerator tmp_pre_startup_step3()
		{
            // Runs after every preload has finished, so the background appears only once the data
            // is ready.
            Common.GetFindGameObj_formPath(this.gameObject, "Back/Rotation Back").SetActive(true);
			// BGはもう表示してもＯＫ.
			SetupBG();

			// 遅延読み込み画像のロードを始める.
			DelaySprite.RequestLoadImg( "common/template_tab_Delay.png" ) ;
			DelaySprite.RequestLoadImg( "common/template_scroll_bar_Delay.png" ) ;
			DelaySprite.RequestLoadImg( "common/template_dialog0_Delay.png" ) ;
			DelaySprite.RequestLoadImg( "league/league2_Sp_CharaList_Delay.png" ) ;
			// The extra delayed images are requested only in exhibition mode.
			if( IsExhibitionMode() )															// アリーナロードのデータ.
			{
				DelaySprite.RequestLoadImg( "league/league2_FriendlyMatch_symbol_Delay.png" ) ;
				DelaySprite.RequestLoadImg( "league/league2_FriendlyMatch_Delay.png" ) ;
				DelaySprite.RequestLoadImg( "league/team_competition_Delay.png" );
				DelaySprite.RequestLoadImg( "league/team_competition2_Delay.png" );
				DelaySprite.RequestLoadImg( "league/twitter_team_competition_Delay.png" );
			}
			yield return null ;
		}

		public 			GameObject										GetCharaSSPObj(string obj_name)
		{
			// Compares GameObject names and returns the first match, or null. It only finds
			// objects after startup step 2 has filled the list.
			for(int i = 0 ; i < _chara_ssp_res_obj_lit.Count ; i++)
			{
				if(_chara_ssp_res_obj_lit[i].name == obj_name)
				{
					return _chara_ssp_res_obj_lit[i] ;
				}
			}
			return null ;
		}

		// リーグ参加通信.
		public 			IEnumerator 									Coroutine_LeaugeSubmit()
		{
			// Needs a selected deck and the enemy data from SubWnd_GameStarting, and in league
			// mode a selected division. These are read without null checks.
			GameMgr										game_mgr		= GameMgr.GetInstance() ;
			game_mgr.StartIndicatorPanel(0.5f);

			HttpLoader									http_loader		= new HttpLoader() ;
			http_loader.Startup();

			// デッキリストをＪＳＯＮ文に.
			IDictionary									deck_data_dic	= _select_deck.CreateDictionary() ;
			string										deck_data_json	= Common.ConvertObjectToJsonStr(deck_data_dic) ;

			Dictionary<string, object>					query			= new Dictionary<string, object>() ;
			query.Add( "deck_data_json" , deck_data_json ) ;
			query.Add( "cheer_flag" , _select_cheer_flag ? 1 : 0 ) ;							// チアフラグ.
			query.Add( "play_mode" , (int)_select_play_mode ) ;									// プレイモード.
			query.Add( "formation_id" , _select_deck.GetFormationData().GetFormationId() ) ;	//メインフォーメーションIDの指定.
			query.Add( "captain_man_id" , _select_deck.GetCaptainNode().GetCharaManId() ) ;		// キャプテンの指定.
			// The reset league id set earlier goes out with the submit. It is -1 when nothing was
			// set.
			query.Add( "reset_league_id" , _select_reset_league_id ) ;							// 投稿してあったとき、上書きしてよいかどうかのチェックをいれる.
			{
				// 相手デッキと防御者.
				SubWnd_GameStarting							game_starting_wnd	= GetSubWndClass<SubWnd_GameStarting>() ;
				League2UserInfoData							user_data			= game_starting_wnd.GetEnemyUserData() ;
				query.Add( "target_type" , (int)user_data.GetOwnerType() ) ;
				query.Add( "target_id" , user_data.GetOwnerUserId() ) ;	
				League2DeckData								enemy_deck_data		= game_starting_wnd.GetEnemyDeckData() ;
				query.Add( "target_formation" , enemy_deck_data.GetFormationData().GetFormationId() ) ;
			}


			string										php_url ;
			//  通信系データをくっつける.
			if( IsExhibitionMode() )
			{
				query.Add( "league_type" , 1 ) ;													// リーグの種類（アリーナ）.
				query.Add( "exhibition_id" , _select_exhibition_data._exhibition_id ) ;				// リーグＩＤ.
				if( _select_exhibition_data.IsTeamBtl() )
				{
					php_url					= "web/league2/exe_start_league_exhibition_team_btl.php" ;
					TeamBtlDataI				team_btl_data_i		= GetTeamBtlDataI( _select_exhibition_data._exhibition_id ) ;
					TeamBtlDataM				team_btl_data_m		= game_mgr.GetTeamBtlDataM( _select_exhibition_data._exhibition_id ) ;
					// The action cost shown for a team battle comes from the master data, indexed
					// by the player's current action rank from the instance data.
					int							view_use_act		= team_btl_data_m.GetUseAct( team_btl_data_i.GetUseActRank() ) ;
					query.Add( "view_use_act" , view_use_act ) ;
				}
				else
				{
					php_url					= "web/league2/exe_start_league.php" ;
				}
			}
			else
			{
				// League mode sends league_type 0 and both ids. Exhibition mode sends league_type
				// 1 and the exhibition id, with a separate URL for team battles.
				query.Add( "league_type" , 0 ) ;													// リーグの種類（ノーマル）.
				query.Add( "league_id" , _select_league_division._league_id ) ;							// リーグＩＤ.
				query.Add( "division_id" , _select_league_division._division_id ) ;							// ディビジョン値.
				php_url					= "web/league2/exe_start_league.php" ;
			}
			http_loader.AddRequest( "exe_start_league" , Common.GetWebServerURL( php_url ), query ) ;
			http_loader.StartRequest() ;
			while( ! http_loader.IsCmpAll() )
			{
				yield return null ;
			}
			// The response is stored in the static field so that it stays readable after the game
			// scene loads.
			s_submit_respons						= http_loader.GetResponceData( "exe_start_league" ) ;

			game_mgr.EndIndicatorPanel();

		    // "-1" means no story. If the response carries start_adv_id, that story plays first
		    // and then leads into the game scene.
		    string start_adv_id = "-1";
			Dictionary<string, object> res_exe_start_league = GetSubmitRespons();
		    if (res_exe_start_league.ContainsKey("start_adv_id") == true)
		    {
				start_adv_id = res_exe_start_league["start_adv_id"].ToString();
			}

		    if (start_adv_id != "-1")
		    {
		        Adv.StdAdv.LoadLevel(start_adv_id, LeagueGame2.LeagueGame2.GetSceneName(), 0.2f, -0.2f);
		    }
		    else
		    {
		        FadeManager.Instance.LoadLevel(LeagueGame2.LeagueGame2.GetSceneName(), 0.2f, -0.2f);
		    }
			yield return null ;
		}

		// クリックが使えるか使えないか（計算等のために止める）.
		public 			void 											SetEnableClick(bool enable)
		{
			GameObject		mask	= Common.GetFindGameObj_formPath( this.gameObject , "Mask" ) ;
			// Clicks are blocked by showing the Mask object and allowed again by hiding it.
			mask.SetActive( ! enable ) ;
		}

		// 登録されているアイテム.DivisionOne
		public 			GameObject 										GetSrcLeagueDivisionOne()
		{
			// These template lookups search the hidden Items container each time they are called.
			// No result is cached.
			return Common.GetFindGameObj_formPath( _items_obj , "League2DivisionOne" ) ;
		}
		// 登録されているアイテム.SymbolOne
		public 			GameObject 										GetSrcLeagueSymbolOne()
		{
			return Common.GetFindGameObj_formPath( _items_obj , "League2SymbolOne" ) ;
		}
		// 登録されているアイテム.RentalOne
		public 			GameObject 										GetSrcLeagueRentalOne()
		{
			return Common.GetFindGameObj_formPath( _items_obj , "League2RentalOne" ) ;
		}
		// 登録されているアイテム.LeagueExhibitionSymbolOne
		public 			GameObject 										GetSrcExhibitionSymbolOne()
		{
			return Common.GetFindGameObj_formPath( _items_obj , "LeagueExhibitionSymbolOne" ) ;
		}
		// 登録されているアイテム.LeagueExhibitionOne
		public 			GameObject 										GetSrcExhibitionOne()
		{
			return Common.GetFindGameObj_formPath( _items_obj , "LeagueExhibitionOne" ) ;
		}
		// 登録されているアイテム.FriendlyMatchOne_ID_Deray
		public 			GameObject 										GetSrcExhibitionFriendMatchRegistOne()
		{
			return Common.GetFindGameObj_formPath( _items_obj , "FriendlyMatchOne_ID_Deray" ) ;
		}
		// 登録されているアイテム.FriendlyMatchOne_friend_Deray
		public 			GameObject 										GetSrcExhibitionFriendMatchFriendOne()
		{
			return Common.GetFindGameObj_formPath( _items_obj , "FriendlyMatchOne_friend_Deray" ) ;
		}

		// やる気ウインドを開いてください.
		public			void 											SetOpenMotivationWnd()
		{
			// Opens the confirm dialog on the same MotivationManager that StartScene set up.
			MotivationManager	mManager = _motivationDispObj.GetComponent<MotivationManager>() ;
			mManager.OpenConfirm() ;
		}
		// リーグ用のやる気ウインドの回復したときの命令.
		public			void 											SetMotivationCureAction(System.Action action)
		{
			// Only one action is kept, and each call replaces the previous one. It runs after the
			// heart display refresh in StartScene's cure callback.
			_motivation_cure_custom_act = action;
		}

		// やる気管理の差し込み.
		public			void 											SetActiveMenu_Act(bool enable)
		{
			// Tmp_NextWnd and SetMoveWnd_Quick also set this object's visibility when a window
			// opens, so a later window switch overrides this setting.
			_motivationDispObj.SetActive( enable );
		}

		// ベヌスハートの差し込み.
		public			void 											SetActiveMenu_Token(bool enable)
		{
			_venus_heart_obj.SetActive( enable );
		}

		/*
		 * 借りキャラデータ.
		 */
		public			List<StdChara.CharaDataEx>						GetRentalCharaDataList()													{ return GetSubWndClass<SubWnd_RentalSelect>().GetRentalCharaDataList() ; }
		/*
		 * ユーザーデータ.
		 */
		public			List<League2UserInfoData>						GetRentalUserDataList()														{ return GetSubWndClass<SubWnd_RentalSelect>().GetRentalUserDataList();	}			//	借りているユーザーを入手.	
		/*
		 * ディビジョンデータ.
		 */
		public			League2DivisionDataM							GetRentalUserDeepestDivisionM(int user_id)									{ return GetSubWndClass<SubWnd_RentalSelect>().GetRentalUserDeepestDivisionM(user_id) ; }
		/*
		 * ターゲットキャラを登録（フレンドマッチとかで出現するとき）.
		 */
		public			void											AddTargetCharaData(StdChara.CharaDataEx a_chara_data)						{ _target_chara_data_list.Add( a_chara_data ) ; }
		/*
		 * キャラデータ.
		 */
		public			StdChara.CharaDataEx							GetCharaDataEx(int owner_user_id , int chara_man_id)
		{
			// The player's own characters come from GameMgr. Other players' characters are
			// searched in the rental list first and then in the target list, and null is returned
			// if neither has them.
			int								my_user_id				= UserData.GetUserId() ;
			if(owner_user_id == my_user_id)																									// 自分のデータ.
			{
				return GameMgr.GetInstance().GetCharaData( chara_man_id ) ;
			}
			else
			{
				// まず借りているキャラから探す.
				List<StdChara.CharaDataEx>				rental_chara_data_list	= GetRentalCharaDataList() ;
				for(int i = 0 ; i < rental_chara_data_list.Count ; i++)
				{
					StdChara.CharaDataEx				tmp						= rental_chara_data_list[i] ;
					if(tmp._user_id == owner_user_id && tmp._man_id == chara_man_id )
					{
						return tmp ;
					}
				}
			
				for(int i = 0 ; i < _target_chara_data_list.Count ; i++)
				{
					StdChara.CharaDataEx				tmp						= _target_chara_data_list[i] ;

					if(tmp._user_id == owner_user_id && tmp._man_id == chara_man_id )
					{
						return tmp ;
					}
				}
				return null ;
			}
		}
		/*
		 * キャラデータ（敵用）.
		 */
		public			StdChara.CharaDataEx							GetCharaDataEx_Enemy(int owner_user_id , int chara_man_id)
		{
			// Searches only the target list, so rental characters are never returned here.
			for(int i = 0 ; i < _target_chara_data_list.Count ; i++)
			{
				StdChara.CharaDataEx				tmp						= _target_chara_data_list[i] ;

				if(tmp._user_id == owner_user_id && tmp._man_id == chara_man_id )
				{
					return tmp ;
				}
			}
			return null ;
		}
		/*
		 * キャラ詳細ウインドウを出す.
		 */
		public			void											SetDetailWindow(StdChara.CharaDataEx chara_data, int affi_pos = -1)	
		{
			// The detail window is looked up once and then reused on every later call. If the
			// component is not found, nothing opens.
			if(_detail_window == null)
			{
				GameObject		prefab			= Common.GetFindGameObj_formPath( this.gameObject , "PlayerDetailWindow" ) ;
				_detail_window					= prefab.GetComponent<Team.CharaDetailWindow>() ;
			}
			if(_detail_window != null)
			{
				_detail_window.OpenDetailWindow( this , chara_data , CharaDetailWindow.DETAIL_TYPE.STATUS , affi_pos ) ;
				// The condition and injury panels are hidden every time the detail window opens
				// from this screen.
				_detail_window.SetActiveCondition( false ) ;
				_detail_window.SetActiveInjury( false ) ;
			}
		}
		private			void											tmp_update_condition_injury(GameObject condition_obj,GameObject injury_obj,StdChara.CharaDataEx chara_data)
		{
			// The three limits are read from the constant table with int.Parse on each call.
			int							now_cond_tmp			= chara_data.GetCondition();
			int							cond_sec_max			= int.Parse( Def.GetConstData( Def.MAX_CHARA_CONDITION_TIME ) ) ;
			int							chara_cond_bord_zero	= int.Parse( Def.GetConstData( Def.CHARA_CONDITION_BORDER_ZERO ) ) ;
			int							cond_recover_sec		= int.Parse( Def.GetConstData( Def.REC_CHARA_CONDITION_INTERVAL ) ) ;
			// An injured character shows only the injury panel with its remaining time. Otherwise
			// the condition panel is shown.
			if( chara_data.IsInjury() )
			{
				condition_obj.SetActive( false ) ;
				injury_obj.SetActive( true ) ;
				string left			= Common.GetTimeLeft(0, 1, chara_data.GetInjuryTime() );
				Common.SetFindTextVal2( injury_obj , "_dytext_allcure_time" , left ) ;
			}
			else
			{
				string						cond_str			= string.Empty ;
				string						time_str			= string.Empty ;
				// When now_cond_tmp has reached cond_sec_max, the full label is shown with no
				// time. Otherwise the other label is shown with the time left, and "0:00" is
				// passed as the fallback.
				if( ( cond_sec_max - now_cond_tmp ) <= 0 )
				{
					// 分が満タンだったら.
					cond_str		= "痊癒";
					time_str		= string.Empty;
				}
				else
				{
					cond_str		= "痊癒為止";

					time_str		= Common.GetTimeLeft(	now_cond_tmp ,
						cond_sec_max,
						chara_data.GetConditionTime() ,
						cond_recover_sec,
						"0:00"
					);
				}
				Common.SetFindTextVal2( condition_obj , "condition_bar/text_time" , cond_str ) ;
				Common.SetFindTextVal2( condition_obj , "_dytext_allcure_time" , time_str ) ;


				GameObject		rarity_icon_obj	= Common.GetFindGameObj_formPath( condition_obj , "Condition" ) ;
				rarity_icon_obj.GetComponent<PresetCondition>().SetCondition( chara_data ) ;
				condition_obj.SetActive( true ) ;
				injury_obj.SetActive( false ) ;
			}
		}

		// フッダメニューを差し込みで変化させる.
		public 			void 											SetCustomFooterMenu(ButtonAction.DelegateFunc back_func , string msg)
		{
			GameObject		footer			= Common.GetFindGameObj_formPath( this.gameObject , "Footer/Footer" ) ;
			GameObject		footer_menu		= Common.GetFindGameObj_formPath( this.gameObject , "Footer/FooterMenu" ) ;
			Footer			footer_cls		= Common.GetFindGameObj_formPath( this.gameObject , "Footer" ).GetComponent<Footer>() ;

			// The message is set in both branches.
			footer_cls.SetMessageText( msg ) ;
			// Passing null restores the standard footer menu. Passing a callback hides the menu
			// and wires the callback to the return button.
			if( back_func == null )																	// なしなら、普通のフッタ＋ヘルプ表示.
			{
				footer_menu.SetActive( true ) ;
				footer.SetActive( false ) ;
			}
			else																					// 存在するなら、ヘルプを非表示し、コールバックを入れたフッダーにする.
			{
				footer_menu.SetActive( false ) ;
				footer.SetActive( true ) ;
				GameObject		button_return	= Common.GetFindGameObj_formPath( footer , "ButtonReturn" ) ;
				ButtonAction		btn_act		= button_return.GetComponent<ButtonAction>() ;
				btn_act.SetActionFunction( back_func ) ;
			}
		}
		private 		IEnumerator 									tmp_DivisionChangeMsg(int league_id,GameObject wnd,League2DivisionDataM select_division)
		{
			HttpLoader					http_loader		= new HttpLoader() ;
			http_loader.Startup() ;

			Dictionary<string, object>	query			= new Dictionary<string, object>() ;
			// Asks the server to reset the given league. The scene reloads only after the request
			// has completed.
			query.Add( "reset_league_id" , league_id ) ;
			http_loader.AddRequest( "exe_reset_league" , Common.GetWebServerURL( "web/league2/exe_reset_league.php" ), query ) ;
			http_loader.StartRequest() ;
			while( ! http_loader.IsCmpAll() )
			{
				yield return null;
			}
			wnd.SetActive(false) ;

			// The reload string adds parameters after the scene name with a leading 0, the value
			// InitScene reads as league mode. For example, league 3 and division 2 give
			// "league2_select%0%3%2".
			string						scene_name				= string.Format("league2_select%{0}%{1}%{2}",0 , select_division._league_id, select_division._division_id) ;

			FadeManager.GetInstance().LoadLevel( scene_name , 0.2f , -0.2f ) ;

		}



		/*
		 * 次のディビジョンが挑戦できます.
		 */
		public 			void 											SetDivisionChangeMsg(League2DivisionDataM division_data_m , League2DivisionDataI play_division_data_i , System.Action ok_funk )
		{
			// 「＊＊に挑戦できます」.
			GameObject		msg_obj			= Common.GetFindGameObj_formPath( this.gameObject , "Challenge Dialog" ) ;
			// The dialog title combines the league name with the target division's name.
			msg_obj.SetActive(true);
			string						base_showname		= division_data_m.GetLeagueDataM()._name ;

			GameObject		dialog			= Common.GetFindGameObj_formPath( msg_obj , "Window/Dialog/Dialog0" ) ;
			League.LeagueChallengeConfirmBase		cls		= dialog.GetComponent<League.LeagueChallengeConfirmBase>() ; 
			cls.SetFunctionCloseButton(()=>
			{
				msg_obj.SetActive(false);
			}) ;
			dialog.SetActive(true);
			GameObject		cont			= Common.GetFindGameObj_formPath( dialog , "Dialog Content/Texts" ) ;
			Common.SetFindTextVal2( cont , "_dytext_challenge2" , base_showname + division_data_m._name ) ;

			GameObject		cond			= Common.GetFindGameObj_formPath( dialog , "Dialog Content/Challenge Can" ) ;
			League2DivisionDataI				data_i			= division_data_m.GetDivisionDataI() ;
			string							play_str		= string.Empty ;
			string							warning_str		= string.Empty ;

			string							dis_name		= string.Empty;
			// Without a current play division, dis_name stays empty and the play and warning texts
			// show only their fixed parts.
			if( play_division_data_i != null )
			{
				dis_name	= base_showname + play_division_data_i.GetDivisionDataM()._name ;
			}
			play_str		= "現在：" + dis_name;
			warning_str		= dis_name + "無法挑戰" ;
			bool							is_clear		= false ;
			if( play_division_data_i != null )
			{
				is_clear		= play_division_data_i.IsClear() ;
			}
			// The warning text and marker are shown unless the division currently being played is
			// cleared. A missing play division counts as not cleared.
			if( ! is_clear )
			{
				Common.GetFindGameObj_formPath( cond , "_dytext_warning1" ).SetActive( true ) ;
			}
			else
			{
				warning_str		= string.Empty ;
				Common.GetFindGameObj_formPath( cond , "_dytext_warning1" ).SetActive( false ) ;
			}

			// メッセージを流し込む.
			Common.SetFindTextVal2( cond , "_dytext_warning2" , warning_str ) ;
			Common.SetFindTextVal2( cont , "_dytext_challenge3" , play_str ) ;

			GameObject		ok_btn_obj		= Common.GetFindGameObj_formPath( cond , "ButtonChallenge" ) ;
			ButtonAction	challenge_btn_act	= ok_btn_obj.GetComponent<ButtonAction>() ;
			// The challenge button starts the reset-and-reload coroutine for the chosen division's
			// league.
			challenge_btn_act.SetActionFunction( () => 
				{
					StartCoroutine( tmp_DivisionChangeMsg( division_data_m._league_id , msg_obj , division_data_m ) ) ;
				})  ;
		}
		public 			League2DivisionDataI							GetFindPlayDivisionDataI(int league_id)											// 現在積んでいるかチェック.
		{
			// Returns the first instance record of the league that reports IsPlaying(true), or
			// null.
			for(int i = 0 ; i < _division_data_i_list.Count ; i++)
			{
				League2DivisionDataI	data			= _division_data_i_list[i] ;
				if( data._league_id != league_id )
				{
					continue ;
				}
				if( data.IsPlaying(true) )
				{
					return data ;
				}
			}
			return null ;
		}
		public 			League2DivisionDataM							GetFindDeepestDivisionM(int league_id)											// リーグから、最強のディビジョン.
		{
			League2DivisionDataI				find_data		= null ;
			int									clear_index		= 0 ;
			// Stops at the first instance record of the league that reports IsPlaying(true).
			for(int i = 0 ; i < _division_data_i_list.Count ; i++)
			{
				League2DivisionDataI			data			= _division_data_i_list[i] ;
				if( data._league_id != league_id )
				{
					continue ;
				}
				if( data.IsPlaying(true) )
				{
					find_data				= data ;
					break ;
				}
				else if( data.IsClear() )
				{
					clear_index				= i ;
				}
			}

			// もし、systemで未開催だったら.
			if( find_data == null )
			{
				return null ;
			}

			return GetDivisionDataM( find_data._league_id , find_data._division_id ) ;
		}

		// リーグ初回起動時ストーリーを再生する？.
		private			bool											PlayScenarioPrologue( AdvPrologue.SCENARIO_TYPE type , int event_id = -1 )
		{
			// Returns false when there is no prologue data of that type.
			AdvPrologue			data_i	= GetLeagueAdvPrologueData( type , event_id ) ;
			if( data_i == null )
			{
				return false ;
			}
			// A prologue plays only if it has content and its _adv_flg is not set. Setting the
			// flag keeps the same data object from starting the scenario twice.
			if( ! data_i.IsEmpty() && ( ! data_i._adv_flg ) )
			{
				_play_bgm	= null ;
				data_i._adv_flg = true ;
				SetBeginHelp( true ) ;										// リーグから飛んでいったときのヘルプをすぐに表示したいのでセットする.
				
				
				// The scenario returns to this same scene with all current parameters, so the mode
				// and selection survive the round trip.
				string					next_scene		= "league2_select" + this.GetParamAllStr() ;

				Adv.StdAdv.LoadLevel( data_i.GetAdvId() , next_scene , 0.2f , -0.2f ) ;

				_is_play_scenario	= true ;
			}
			// Returns _is_play_scenario instead of a local result. Once a scenario has been
			// started in this instance, later calls return true even when nothing new plays.
			return _is_play_scenario ;
		}
	}
}
