/*
 * Shows the exhibition selection screen, a scrolling row of one symbol per exhibition. Loading
 * first queues reward icons and models for every exhibition, plus previous dragon league result
 * rewards when present, under one asset key. It then waits for them and for character league
 * loading before reporting ready. StartWnd clones a symbol template per exhibition, scrolls to the
 * saved or parameter-given exhibition, and may play a dragon league result effect that hides this
 * window until its end callback. SetSelectExhibition saves the choice and routes to the dragon
 * league, id 5001, team battle or general exhibition window. EndWnd destroys the nodes, and
 * DestoryWnd releases the assets.
 */
namespace League2Select
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	using GameLib;
	
	//========================================================================.
	// エキシビジョン.
	//========================================================================.
	public class SubWnd_ExhibitionSelect : SubWnd 
	{
		/// <summary>
		/// Every load in this window is queued under this key, and the readiness wait and release
		/// both use it.
		/// </summary>
		private const string ASSET_CTRL_KEY = "SubWnd_ExhibitionSelect" ;
		private Main_League2Select		_root ;
		private bool					_is_setup ;

		// 表示ノードリスト.
		private ScrollControl			_exhibition_symbol_scroll ;
		/// <summary>
		/// Nodes in the same order they were added to the scroll list, so an index here is a scroll
		/// index.
		/// </summary>
		private List<Exhibition2SymbolOne>	_exhibition_symbol_node_list = new List<Exhibition2SymbolOne>() ;

		private bool _isShowDragonLeagueEff;
		private GameObject _dragonLeagueEffObj;
		
		//------------------------------------------------------------------.
		// Awake.
		//------------------------------------------------------------------.
		public SubWnd_ExhibitionSelect() { }
		
		/**
		 * @brief	クラスの初期化.
		 */
		public void Startup( Main_League2Select root )
		{
			_root = root ;

			// Registers the left and right arrow buttons with the symbol scroll control.
			GameObject symbol_list_root	= Common.GetFindGameObj_formPath( this.gameObject, "SymbolList/Symbol Camera" ) ;
			GameObject btn_arrow_left	= Common.GetFindGameObj_formPath( symbol_list_root, "Interface/Csr/Csr_L/arrow" ) ;
			GameObject btn_arrow_right	= Common.GetFindGameObj_formPath( symbol_list_root, "Interface/Csr/Csr_R/arrow" ) ;
			ButtonAction[] actions = new ButtonAction[]
			{
				btn_arrow_left.GetComponent<ButtonAction>(),
				btn_arrow_right.GetComponent<ButtonAction>()
			};
			
			// シンボルのスクロールの初期設定.
			_exhibition_symbol_scroll			= symbol_list_root.GetComponent<ScrollControl>() ;
			_exhibition_symbol_scroll.RegButton( actions );
		}

		public void SetActiveCsr( bool enable)
		{
			// Toggles the whole cursor container, so both arrows at once.
			GameObject symbol_list_root	= Common.GetFindGameObj_formPath( this.gameObject, "SymbolList/Symbol Camera/Interface/Csr" ) ;

			symbol_list_root.SetActive(enable);
		}

		//----------------------------------------------------.
		// 初期化処理.
		//----------------------------------------------------.
		public void InitWnd()
		{
			// Resets readiness so IsOKStartWnd is false until the loading coroutine finishes
			// again.
			_is_setup = false ;
		}
		
		/**
		 * @brief	起動待ち.
		 */
		public override void StartupWnd()
		{
			// Runs on _root, the same as the dragon league window.
			_root.StartCoroutine( tmp_startup_loading() ) ;
		}

		/*
		* @brief	メニューの設定
		*/
		public override void	StartupMenu()
		{
			// 戻るをユニークメニューにする。
			GameObject button_obj = Common.GetFindGameObj_formPath( _root.gameObject, "Footer/Footer/help_btn" ) ;
			help.HelpButtonAction help_btn_action = button_obj.GetComponent<help.HelpButtonAction>() ;
			help_btn_action.SetHelpUrl( "web/html/help/help_league_exhibition.html" ) ;

			// カスタムメニューバー設定
			_root.SetCustomFooterMenu(
				null,
				"" ) ;
		}

		// ローディング.
		private IEnumerator tmp_startup_loading()
		{
			GameMgr game_mgr		= GameMgr.GetInstance() ;
			GameAssetMgr asset_mgr = Singleton<GameAssetMgr>.GetInstance() ;

			List<Exhibition2DataM> exhibition_list = _root.GetExhibitionDataMList() ;
			for ( int i=0; i<exhibition_list.Count; i++ )
			{
				Exhibition2DataM exhibition_data = exhibition_list[ i ] ;

				Exhibition2RewardDataM reward_data = exhibition_data.GetRewardData() ;
				// Exhibitions without reward data are skipped.
				if ( reward_data == null )
				{
					continue ;
				}

				List<RewardNode> reward_all_list = reward_data._reward_all_list ;
				for ( int j=0; j<reward_all_list.Count; j++ )
				{
					RewardNode reward_node = reward_all_list[ j ] ;

					// キャラのアイコンだけはロードしておかないと、起動してから落とすためロードが切り替え時になるのスレッドでロード.
					int[] id_ary = reward_node.CreateIconIdAry() ;
					// CHARA rewards load both an icon and a model from three ids; ITEM, G and VC
					// load an item asset from the first id; any other type loads nothing.
					switch( reward_node._type )
					{
						case ObjectManager.OBJ_TYPE.CHARA:
							Dictionary<string, int> info_data = StdChara.CharaFormat( reward_node._id ) ;

							asset_mgr.StartLoadAsset_CharaIcon		( _root, id_ary[ 0 ], id_ary[ 1 ], id_ary[ 2 ], ASSET_CTRL_KEY ) ;
							asset_mgr.StartLoadAsset_Chara			( _root, id_ary[ 0 ], id_ary[ 1 ], id_ary[ 2 ], ASSET_CTRL_KEY ) ;
							break ;

						case ObjectManager.OBJ_TYPE.ITEM:
						case ObjectManager.OBJ_TYPE.G:
						case ObjectManager.OBJ_TYPE.VC:
							asset_mgr.StartLoadAsset_Item			( _root, id_ary[ 0 ], ASSET_CTRL_KEY ) ;
							break ;
					}
				}
			}
		
			// 龍結果表示用.
			if ( IsShowDragonLeagueResult() == true )
			{
				// Previous dragon league rank rewards are queued the same way so the result effect
				// can show them.
				DragonLeague2Data dragon_league_data = _root.GetDragonLeagueData();
				DragonLeague2Data.DragonLeague2PrevResultData prev_result_data = dragon_league_data.GetResult();

				// リザルト画像ロード終了待ち.
				List<RewardNode> reward_all_list = prev_result_data.GetRankReward() ;
				foreach( RewardNode reward_one in reward_all_list )
				{
					LoadResourceRewardNode( _root, asset_mgr, reward_one ) ;
				}
			}
		
			// Waits until everything queued under ASSET_CTRL_KEY has finished.
			while ( asset_mgr.IsEndLoadAsset( ASSET_CTRL_KEY ) == false )
			{
				yield return null ;
			}


			// キャラ一覧が混みあってるので待ち処理.
			while (game_mgr.IsLoading_CharaLeague())
			{
				// Also waits for the manager's character league loading before continuing.
				yield return null;
			}

			yield return null ;
			// One extra frame passes before readiness is reported.
			_is_setup = true;
		}

		/**
		 * @brief	リザルト画像のロード.
		 */
		private static void LoadResourceRewardNode( MonoBehaviour coroutineRoot, GameAssetMgr asset_mgr, RewardNode reward_node )
		{
			// キャラのアイコンだけはロードしておかないと、起動してから落とすためロードが切り替え時になるのスレッドでロード.
			int[] id_ary = reward_node.CreateIconIdAry() ;
			// Same type rules as the loop in tmp_startup_loading. It takes the coroutine owner as
			// a parameter and, being static, uses the class key constant.
			switch( reward_node._type )
			{
				case ObjectManager.OBJ_TYPE.CHARA:
					Dictionary<string, int> info_data = StdChara.CharaFormat( reward_node._id ) ;

					asset_mgr.StartLoadAsset_CharaIcon		( coroutineRoot, id_ary[ 0 ], id_ary[ 1 ], id_ary[ 2 ], ASSET_CTRL_KEY ) ;

					asset_mgr.StartLoadAsset_Chara			( coroutineRoot, id_ary[ 0 ], id_ary[ 1 ], id_ary[ 2 ], ASSET_CTRL_KEY ) ;
					break ;

				case ObjectManager.OBJ_TYPE.ITEM:
				case ObjectManager.OBJ_TYPE.G:
				case ObjectManager.OBJ_TYPE.VC:
					asset_mgr.StartLoadAsset_Item			( coroutineRoot, id_ary[ 0 ], ASSET_CTRL_KEY ) ;
					break ;
			}
		}
		
		/**
		 * @brief	起動しているか.
		 */
		public override bool IsOKStartWnd()
		{
			return _is_setup ;
		}

		/**
		 * @brief	ウィンドウ起動クィック.
		 */
		public override void StartWnd_Quick()
		{
			// Quick start runs the base quick start and then the normal StartWnd.
			base.StartWnd_Quick() ;
			StartWnd() ;
		}

		/**
		 * @brief	ウィンドウ起動.
		 */
		public override void StartWnd()
		{
			// Activated first, before nodes are created.
			this.gameObject.SetActive( true ) ;

			// シンボルノードを削除.
			_exhibition_symbol_node_list.Clear();

			// 行動正方終了時の着弾動作内でリフレッシュをかける.
			_root.SetMotivationCureAction( delegate() {
				// When motivation recovery finishes, every symbol node refreshes its parameters.
				UpdateParam() ;
			} ) ;

			// シンボルノードの更新処理先.
			GameObject symbol_src = _root.GetSrcExhibitionSymbolOne();

			// シンボルノードを生成.
			List<Exhibition2DataM> exhibitionDataMList = _root.GetExhibitionDataMList();
			for (int i = 0; i < exhibitionDataMList.Count; ++i)
			{
				Exhibition2DataM node = exhibitionDataMList[i];
				// Each exhibition gets its own clone of the parent's template, with an
				// Exhibition2SymbolOne added and started with this window and its data.
				GameObject symbol_one = UnityEngine.GameObject.Instantiate(symbol_src) as GameObject;
				symbol_one.SetActive( true ) ;

				Exhibition2SymbolOne symbolOne = symbol_one.AddComponent<Exhibition2SymbolOne>();
				symbolOne.Startup(_root, this, node);

				// 生成した物をリストに登録.
				_exhibition_symbol_node_list.Add(symbolOne);

				// エフェクトの表示.
				GameObject pickup		= Common.GetFindGameObj_formPath( symbol_one, "league_symbol" ) ;
				// Exhibitions with the event-win flag show their "Event" child.
				if ( node._event_win_flg == true )
				{
					symbol_one.transform.FindChild( "Event" ).gameObject.SetActive( true ) ;
				}

				// スクロールリストに登録.
				_exhibition_symbol_scroll.AddWithPosition( symbol_one, true ) ;
			}

			// 選択シンボルの移動処理.
			GameMgr game_mgr		= GameMgr.GetInstance() ;
			int index = 0 ;
			// 対象idからリスト上のidを取得.
			index = this.GetExhibitionIndex_fromExhibitionId(
				game_mgr.Loacl_data._select_exhibition_id,
				0) ;

			// 念のためid指定があれば上書きで再抽出.
			int paramNum = _root.GetParamNum();
			// Only when exactly two parameters are present does parameter 1 override the saved id.
			switch (paramNum)
			{
				case 2:
					int tmp_exhibition_id = _root.GetParamInt( 1 ) ;
					index = this.GetExhibitionIndex_fromExhibitionId(
						tmp_exhibition_id,
						0) ;
					break ;
			}

			_exhibition_symbol_scroll.ListMoveIndex( index );

			// 通常リーグへ.
			ButtonAction btn_normal_league_move	= Common.GetFindGameObj_formPath( this.gameObject, "btn_normal_league" ).GetComponent<ButtonAction>() ;
			btn_normal_league_move.SetActionFunction( delegate(){
				// リーグへ
				SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel( "league2_select%0", 0.2f, -0.2f );
			} ) ;

			// リザルト演出準備.
			if ( IsShowDragonLeagueResult() == true )
			{
				// Runs after the nodes are built; it hides this window until the effect's end
				// callback reactivates it.
				ShowDragonLeagueResult();
			}


			// クレジット/行動力の切り替えボタンを有効にする.
			_root.SetActiveMenu_Act( true );
			_root.SetActiveMenu_Token( true );
		}

		private int GetExhibitionIndex_fromExhibitionId( int exhibition_id, int null_val=0 )
		{
			// Linear search returning the first matching index, or null_val (0 by default) when
			// nothing matches.
			for ( int i=0; i<_exhibition_symbol_node_list.Count; i++ )
			{
				Exhibition2SymbolOne exhibition_two = _exhibition_symbol_node_list[ i ].GetComponent<Exhibition2SymbolOne>();
				Exhibition2DataM exhibite_m = exhibition_two.GetExhibitionDataM() ;

				if ( exhibite_m._exhibition_id == exhibition_id )
				{
					return i ;
				}
			}

			return null_val ;
		}

		/**
		 * @brief	ウィンドウ終了
		 */
		public override void EndWnd( bool is_back )
		{
			base.EndWnd( is_back ) ;

			// シンボルノードが全て存在する状況でないと、動作できない。
			for ( int i=0; i<_exhibition_symbol_node_list.Count; i++ )
			{
				// Node objects are destroyed and both lists cleared so the next StartWnd rebuilds
				// from empty.
				Destroy( _exhibition_symbol_node_list[ i ].gameObject ) ;
			}

			_exhibition_symbol_node_list.Clear();
			_exhibition_symbol_scroll.GetList().Clear() ;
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
		 * @brief　選択中のイベントのパラメータ表示を更新.
		 */
		public void UpdateParam()
		{
			// パラメータ更新.
			for ( int i=0; i<_exhibition_symbol_node_list.Count; i++ )
			{
				_exhibition_symbol_node_list[i].UpdateParam() ;
			}
		}

		/**
		 * @brief　タッチ参加時処理.
		 */
		private bool CanEntryTeamBtl( TeamBtlDataM team_btl_data_m )
		{
			// Entry is allowed only in the entry phase, with player data present and not yet
			// entered.
			TeamBtlDataI team_btl_data_i = _root.GetTeamBtlDataI( team_btl_data_m.GetExhibitionId() ) ;

			// 開催中以外では弾く.
			if ( team_btl_data_m.IsPhase( TEAM_BTL_PHASE.ENTRY, true ) == false )
			{
				return false ;
			}

			// データが無ければ対象外.
			if ( team_btl_data_i == null )
			{
				return false ;
			}

			// 参加済みであれば弾く.
			if ( team_btl_data_i.IsEntry() == true )
			{
				return false ;
			}

			return true ;
		}

		/**
		 * @brief　タッチ参加できるかを調べる.
		 */
		private bool IsEnterTeamBtl( TeamBtlDataM team_btl_data_m )
		{
			// Entering a battle needs the battle phase, player data present, and an existing
			// entry; the opposite entry test from CanEntryTeamBtl.
			TeamBtlDataI team_btl_data_i = _root.GetTeamBtlDataI( team_btl_data_m.GetExhibitionId() ) ;

			// 開催中以外では弾く.
			if ( team_btl_data_m.IsPhase( TEAM_BTL_PHASE.BTL, true ) == false )
			{
				return false ;
			}

			// データが無ければ対象外.
			if ( team_btl_data_i == null )
			{
				return false ;
			}

			// 参加済みでなければ弾く.
			if ( team_btl_data_i.IsEntry() == false )
			{
				return false ;
			}

			return true ;
		}

		/**
		 * @brief	選択を決定する.
		 */
		public void SetSelectExhibition( Exhibition2DataM exhibition_data_m ) 
		{
			GameMgr game_mgr = GameMgr.GetInstance() ;
			// エキシビションのデータを現在選択しているエキシビジョンに設定する.
			_root.SetSelectExhibitionData( exhibition_data_m ) ;
			
			// 最後に選択したエキシビジョンIDを保存.
			game_mgr.Loacl_data._select_exhibition_id = exhibition_data_m._exhibition_id ;
			// Saved so the next StartWnd scrolls back to this exhibition.
			game_mgr.Loacl_data.Save() ;

			// ドラゴンリーグの場合はそっちに
			if ( DragonLeague2Data.IsDragonLeagueId( exhibition_data_m._exhibition_id ) == true )
			{
				// 遷移先の更新を行う.
				SubWnd_DragonLeagueTop sub_wnd = _root.GetSubWndClass<SubWnd_DragonLeagueTop>() ;
				// Checks run in order: dragon league id first, then id 5001, then team battle,
				// then the general exhibition top.
				sub_wnd.InitWnd( exhibition_data_m) ;
				_root.SetMoveWnd( sub_wnd ) ;
			}
			else
			if ( exhibition_data_m._exhibition_id == 5001 )
			{
				// 遷移先の更新を行う.
				SubWnd_FriendMatchTop sub_wnd = _root.GetSubWndClass<SubWnd_FriendMatchTop>() ;
				sub_wnd.InitWnd( exhibition_data_m) ;
				_root.SetMoveWnd( sub_wnd ) ;
			}
			else
			if ( exhibition_data_m.IsTeamBtl() == true )
			{
				TeamBtlDataM team_btl_data_m = exhibition_data_m.GetTeamBtlDataM();
				// A team battle that passes neither check causes no window switch.
				if ( CanEntryTeamBtl( team_btl_data_m ) == true )
				{
					SubWnd_TeamBtlTeamSelect sub_wnd = _root.GetSubWndClass<SubWnd_TeamBtlTeamSelect>() ;
					sub_wnd.InitWnd( exhibition_data_m) ;
					_root.SetMoveWnd( sub_wnd ) ;
				}
				else
				if ( IsEnterTeamBtl( team_btl_data_m ) == true )
				{
					SubWnd_TeamEdit sub_wnd = _root.GetSubWndClass<SubWnd_TeamEdit>() ;
					sub_wnd.InitWnd( false ) ;
					
					_root.SetMoveWnd( sub_wnd ) ;
				}

			}
			else
			{
				// 遷移先の更新を行う.
				SubWnd_ExhibitionTop sub_wnd = _root.GetSubWndClass<SubWnd_ExhibitionTop>() ;
				sub_wnd.InitWnd( exhibition_data_m) ;
				_root.SetMoveWnd( sub_wnd ) ;
			}
		}
		
		/**
		 * @brief	次ウィンドウを呼び出す.
		 */
		public override void MoveNextWnd( int param_val=0, params System.Object[] param_obj_ary )
		{
			// 主に戻りボタンでの遷移なので使わない.
		}

		/**
		 * @brief	前ウィンドウを呼び出す.
		 */
		public override void MovePrevWnd( int param_val=0, params System.Object[] param_obj_ary )
		{
			// 主に戻りボタンでの遷移なので使わない.
		}
		
		/**
		 * @brief	モチベーション可能か.
		 */
		public override bool IsShowMotivation()
		{
			// 本人のみ表示.
			return true ;
		}
		
		///////////////////////////////// ドラゴン達成時とかリザルト表示について/////////////////////////////////
		
		// 表示する.
		private void ShowDragonLeagueResult()
		{
			DragonLeague2Data dragonLeagueData = _root.GetDragonLeagueData();
			DragonLeague2Data.DragonLeague2PrevResultData prevResultData = dragonLeagueData.GetResult();
			
			// Builds the result effect from a Resources prefab each time it is shown.
			GameObject dragonLeagueGo = (GameObject)GameObject.Instantiate( Resources.Load( "Prefabs/League/DragonLeagueResultEffect" ) );
			// リザルト表示の先を登録しておく.
			DragonLeague2PrevResultEffect result = dragonLeagueGo.GetComponent<DragonLeague2PrevResultEffect>();
			
			// EffectEndCallback is passed as the end callback and reactivates this window.
			result.SetDragonLeaguePrevResultEffectData( dragonLeagueData, prevResultData, EffectEndCallback );
			result.StartDragonLeaguePrevResultEffect();
			
			// This window stays hidden while the effect plays.
			gameObject.SetActive( false );
		}
		
		// 演出が終了した時.
		private void EffectEndCallback()
		{
			gameObject.SetActive( true ) ;
		}


		/**
		 * @brief 非表示にする.
		 */
		private void	HideDragonLeagueResult()
		{
			// 消してしまう.
			_dragonLeagueEffObj.SetActive( false ) ;
			Destroy( _dragonLeagueEffObj ) ;
		}
		
		/**
		 * @brief ドラゴンリーグ結果演出を表示すべきか.
		 */
		private bool	IsShowDragonLeagueResult()
		{
			// The effect is shown only when dragon league data exists and it has a previous
			// result.
			DragonLeague2Data dragon_league_data = _root.GetDragonLeagueData();
			if ( dragon_league_data == null )
			{
			return false ;
			}
			
			// 結果を見たら消す.
			DragonLeague2Data.DragonLeague2PrevResultData prev_result = dragon_league_data.GetResult();
			if ( prev_result != null )
			{
				return true ;
			}
			return false ;
		}
	}
}
