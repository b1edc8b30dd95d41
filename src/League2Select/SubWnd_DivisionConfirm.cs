/*
 * Drives the league division confirmation screen. It shows the running points graph or a
 * first/final banner, up to six reward slots, and a start or skip button for the next game.
 * Startup caches scene objects once. InitWnd must then run to choose the character, fill the
 * reward slots and classify the next game, because StartupWnd's loading coroutine and StartWnd
 * both branch on that classification. The coroutine sets _is_setup, which IsOKStartWnd reports,
 * and StartWnd then builds the visible panels from the loaded data. Skipping sends a start request
 * and a result request together, then loads the result scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using GameLib;

namespace League2Select {
	/// <summary>
	/// Sub-window owned by Main_League2Select. Navigation goes forward to SubWnd_RentalSelect and
	/// back to SubWnd_LeagueSelect through the root.
	/// </summary>
	public class SubWnd_DivisionConfirm : SubWnd {

		///////////////////////////
		//	BASIC
		///////////////////////////

		private const string ASSET_CTRL_KEY = "SubWnd_DivisionConfirm";

		/// <summary>
		/// Classifies the upcoming game from the count of games already played. Only NORMAL shows
		/// the points graph and the running character, and only NORMAL can enable skipping. FIRST
		/// and FINAL show a downloaded banner instead.
		/// </summary>
		private enum NEXT_GAME_TYPE { 
			NORMAL,
			FIRST,
			FINAL,
		}

		private NEXT_GAME_TYPE		_nextGameType;
		/// <summary>
		/// Banner URL last requested. The loading coroutine downloads again, and destroys the
		/// previous sprite, only when the newly computed URL differs from this one.
		/// </summary>
		private String				_backImgUrl = string.Empty;
		/// <summary>
		/// Banner sprite built in onEndLoadLeagueImg. A failed download does not assign it.
		/// </summary>
		private Sprite				_backImg;

		private GameObject			_leagueImgParentObj;
		private GameObject			_leagueImgGameObj;
		private GameObject			_winPointLineParent;
		private League2WinPointLine	_winPointLine;
		private SSPUnit				_chara_ssp;
		private GameObject			_chara_ssp_posObj;
		private Sprite				_chara_head_sprite;
		/// <summary>
		/// Local position of the reward window's rarity sprite, captured in Startup.
		/// SetRewardWindow shifts its x by the character name length. It stays Vector3.zero if that
		/// object is missing.
		/// </summary>
		private Vector3				_chara_rarity_obj_base_pos;
		private GameObject			_skipObjCan;
		private GameObject			_skipObjNotCan;
		private GameObject			_skipDialogObj;
		private League2GameSkipConfirm _skipConfirm;
		private League2DivisionDataM _division_data_m;
		private Main_League2Select	_root;
		private GameObject			_game_start;
		private GameObject			_reward_list;
		private StdChara.CharaDataEx _chara_data;
		private GameObject			_winPtDispObj;
		private TextUnit			_winPtText;
		/// <summary>
		/// Original local position of the points label. SetLineMoveObjPos adds the current line end
		/// to it, so the label follows the graph.
		/// </summary>
		private Vector3				_winPtDispBasePos;
		/// <summary>
		/// Reset to false by InitWnd and set true only at the end of tmp_startup_loading, so
		/// IsOKStartWnd holds the window back until its assets are ready.
		/// </summary>
		private bool				_is_setup;
		/// <summary>
		/// Uniform textures in load order. SetupCharaSSP maps index 0 and 1 to the player_uf_00_00
		/// and player_uf_00_01 texture keys.
		/// </summary>
		private List<Texture2D>		_chara_uniform_tex_list = new List<Texture2D>();
		/// <summary>
		/// One result column per game in the graph, found by the names "LeagueDivisionStageOne 1"
		/// through "LeagueDivisionStageOne 5".
		/// </summary>
		private GameObject[]		_division_info_obj_ary = new GameObject[5];
		/// <summary>
		/// Six reward slots, shown by the six fixed icons in StartWnd. Padding in InitWnd normally
		/// lays them out as championship at 0, win at 1 to 2, join at 3 to 4 and manual at 5.
		/// </summary>
		private WorkRewardData[]	_reward_data_ary = new WorkRewardData[6];

		public SubWnd_DivisionConfirm() {
		}
		/// <summary>
		/// Runs once before InitWnd, because InitWnd toggles the skip objects cached here. Every
		/// lookup is by fixed path under this window or under the graph parent.
		/// </summary>
		public void Startup(Main_League2Select root) {
			this._root	= root;

			// Stays hidden until StartWnd activates it as its last step.
			this.gameObject.SetActive(false);

			///////////////////////
			// イメージ取得
			///////////////////////
			this._winPointLineParent = Common.GetFindGameObj_formPath( this.gameObject, "left/normal" );
			this._game_start		 = Common.GetFindGameObj_formPath( this.gameObject, "right/game_start" );
			this._reward_list		 = Common.GetFindGameObj_formPath( this.gameObject, "right/reward_list" );


		
			GameObject lineObj = Common.GetFindGameObj_formPath(this._winPointLineParent, "LeagueWinPointLine" );
			this._winPointLine = lineObj.GetComponent<League2WinPointLine>();
			this._chara_ssp_posObj = Common.GetFindGameObj_formPath( this._winPointLineParent, "ssp_view/player_one1" );
			this._winPtDispObj = Common.GetFindGameObj_formPath( this._winPointLineParent, "ssp_view/league_point" );
			// Captured before any repositioning, so later offsets are always relative to the
			// authored position.
			this._winPtDispBasePos = this._winPtDispObj.transform.localPosition;
			this._winPtText    = Common.GetFindGameObj_formPath( this._winPtDispObj, "_dytext_get_fan" ).GetComponent<TextUnit>();

			this._leagueImgParentObj = Common.GetFindGameObj_formPath( this.gameObject, "left/_if_gradeup_battle" );
			this._leagueImgGameObj   = Common.GetFindGameObj_formPath( this._leagueImgParentObj, "banner_img" );


			this._skipDialogObj   = Common.GetFindGameObj_formPath( this.gameObject, "DialogGameSkip" );
			this._skipConfirm	= this._skipDialogObj.GetComponent<League2GameSkipConfirm>();

			this._skipObjCan		= Common.GetFindGameObj_formPath( this.gameObject, "_case_can_skip" );
			this._skipObjNotCan		= Common.GetFindGameObj_formPath( this.gameObject, "_case_cannot_skip" );
			ButtonAction ba = Common.GetFindGameObj_formPath( _skipObjCan, "btn_gameskip" ).GetComponent<ButtonAction>();
			// The lambda reads _division_data_m when clicked, so the dialog gets the division from
			// the most recent InitWnd, not the one present at Startup.
			ba.SetActionFunction(()=> { 
					this._skipConfirm.SetGameSkipConfirmData( this, this._division_data_m );
					this._skipConfirm.Show(); 
				}
			);

			// The rarity object is optional. Without it the base position stays at zero.
			GameObject rarityBaseObj = Common.GetFindGameObj_formPath( this.gameObject, "LeagueRewardWindow/item_name/texts/Rarity" );
			if (rarityBaseObj != null)
				this._chara_rarity_obj_base_pos = rarityBaseObj.transform.localPosition;

			for (int i=0; i<this._division_info_obj_ary.Length; ++i) {
				// Child names are 1-based, so i=0 finds "LeagueDivisionStageOne 1".
				this._division_info_obj_ary[i] = Common.GetFindGameObj_formPath( this.gameObject, "left/normal/graph_base/LeagueDivisionStageOne " + (i+1) );
			}
		}
		/// <summary>
		/// Prepares the data for one division: resets the setup flag, picks the displayed
		/// character, builds the reward slots, classifies the next game and chooses which skip
		/// object is visible. It must run after Startup and before StartupWnd.
		/// </summary>
		public void InitWnd( League2DivisionDataM division_dasta_m ) {
			this._is_setup			= false;
			this._division_data_m	= division_dasta_m;

			League2DivisionDataI div_data_i = division_dasta_m.GetDivisionDataI();

			GameMgr game_mgr = GameMgr.GetInstance();
			// Without a captain, the first member of deck 1 is used instead.
			this._chara_data = game_mgr.GetCharaData_fromCaptain();
			if (this._chara_data == null) {
				Deck2.DeckData deck_data = game_mgr.GetDeckData( 1 );
				this._chara_data = game_mgr.GetCharaData( deck_data._member_list[0] );
			}

			League2RewardDataM reward_data_m = division_dasta_m.GetLeagueRewardData();
			// Runs even when there is no reward data, so all six slots hold non-null empty
			// entries. The loading coroutine and StartWnd index them without null checks.
			this.InitRewardData();
			if (reward_data_m != null) {
				// 優勝報酬
				if (division_dasta_m.IsDivisionClear() == true) {
					// 2回目以降贈呈
					this.AddRewardData_fromNodeList( WorkRewardData.TYPE.CHAMPIONSHIP, reward_data_m._reward_championship_since_list );
				} else {
					// An uncleared division gets the first-clear championship list. A cleared one
					// gets the repeat list in the branch above.
					this.AddRewardData_fromNodeList( WorkRewardData.TYPE.CHAMPIONSHIP, reward_data_m._reward_championship_first_list );
				}
				// Padding targets are cumulative slot counts of 1, 3, 5 and 6. For example, one
				// championship reward and one win reward leave the index at 2, and padding to 3
				// adds one empty win slot. Longer lists spill into later types' slots, and
				// anything past six is dropped.
				this.AddRewardData_PadingNop( WorkRewardData.TYPE.CHAMPIONSHIP, 1 );

				// 勝利報酬
				this.AddRewardData_fromNodeList( WorkRewardData.TYPE.WIN, reward_data_m._reward_win_list );
				this.AddRewardData_PadingNop( WorkRewardData.TYPE.WIN, 3 );

				// 参加報酬
				this.AddRewardData_fromNodeList( WorkRewardData.TYPE.JOIN, reward_data_m._reward_join_list );
				this.AddRewardData_PadingNop( WorkRewardData.TYPE.JOIN, 5 );

				// 手動操作報酬
				this.AddRewardData_fromNodeList( WorkRewardData.TYPE.MANUAL, reward_data_m._reward_manual_list );
				this.AddRewardData_PadingNop( WorkRewardData.TYPE.MANUAL, 6 );
			}

			// Stored so StartupWnd, StartWnd_Quick and StartWnd all branch on the same
			// classification.
			this._nextGameType = GetNextGameType( division_dasta_m );


			// Score attack divisions always hide skipping. Otherwise only a NORMAL game shows the
			// skip button.
			if (division_dasta_m.IsScoreAttackEvent()) {
				this._skipObjCan.SetActive( false );
				this._skipObjNotCan.SetActive( true );
			}
			else 
			if( this._nextGameType != NEXT_GAME_TYPE.NORMAL ){
				this._skipObjCan.SetActive( false );
				this._skipObjNotCan.SetActive( true );
			}else{
				this._skipObjCan.SetActive( true );
				this._skipObjNotCan.SetActive( false );
			}
		}
		/// <summary>
		/// Next free index in _reward_data_ary. InitRewardData resets it and AddRewardData advances
		/// it.
		/// </summary>
		private int _reward_data_idx;
		static private ButtonAction.DelegateFunc bai;


		/// <summary>
		/// Starts asset loading on the root's MonoBehaviour. It hides the character and the points
		/// label until StartWnd places them on the graph.
		/// </summary>
		public override void StartupWnd() {
			// データロード
			this._root.StartCoroutine( this.tmp_startup_loading() );

			// ラインオブジェクト非表示
			this._chara_ssp_posObj.SetActive( false );
			this._winPtDispObj.SetActive( false );

			this._root.SetActiveMenu_Token( false );
		}

		/// <summary>
		/// Rebuilds the running character on quick re-entry. SetupCharaSSP does nothing if the
		/// NORMAL assets were never loaded.
		/// </summary>
		public override void StartWnd_Quick() {
			base.StartWnd_Quick();
			if( this._nextGameType == NEXT_GAME_TYPE.NORMAL ){
				this.SetupCharaSSP();
			}
		}
		/// <summary>
		/// First loads item asset 6 and every non-empty reward's icon assets under ASSET_CTRL_KEY,
		/// and waits for them. Then a NORMAL game loads the uniform, league character and run
		/// animation. Any other game downloads the banner. _is_setup becomes true only after every
		/// wait has finished.
		/// </summary>
		private IEnumerator tmp_startup_loading() {
			GameMgr			game_mgr = GameMgr.GetInstance();
			GameAssetMgr	asset_mgr = Singleton<GameAssetMgr>.GetInstance();
			asset_mgr.StartLoadAsset_Item( this._root, 6, SubWnd_DivisionConfirm.ASSET_CTRL_KEY );

			for (int ii=0; ii<this._reward_data_ary.Length; ++ii) {
				if (this._reward_data_ary[ii].IsEmpty() == true)
					continue;

				RewardNode reward_data = this._reward_data_ary[ii]._reward;
				// id_ary[0..2] are passed as the three ids for character icons. Item, G and VC
				// rewards use only id_ary[0].
				int[] id_ary = reward_data.CreateIconIdAry();

				switch (reward_data._type) {
				case ObjectManager.OBJ_TYPE.CHARA:
					Dictionary<string, int> dic = StdChara.CharaFormat(reward_data._id);
					asset_mgr.StartLoadAsset_CharaIcon( this._root, id_ary[0], id_ary[1], id_ary[2], SubWnd_DivisionConfirm.ASSET_CTRL_KEY );
					asset_mgr.StartLoadAsset_Chara( this._root, id_ary[0], id_ary[1], id_ary[2], SubWnd_DivisionConfirm.ASSET_CTRL_KEY );
					break;

				case ObjectManager.OBJ_TYPE.ITEM:
				case ObjectManager.OBJ_TYPE.G:
				case ObjectManager.OBJ_TYPE.VC:
					asset_mgr.StartLoadAsset_Item( this._root, id_ary[0], SubWnd_DivisionConfirm.ASSET_CTRL_KEY );
					break;
				}
			}

			// Waits for every asset requested under the shared key so far, not just the reward
			// assets.
			while (asset_mgr.IsEndLoadAsset( SubWnd_DivisionConfirm.ASSET_CTRL_KEY ) == false)
				yield return null;


			// Lets any character league load already in flight finish before the NORMAL branch
			// starts another.
			while (game_mgr.IsLoading_CharaLeague() == true)
				yield return null;

			// game
			int uniform_id = 1;
			if( this._nextGameType == NEXT_GAME_TYPE.NORMAL ){
				
				// リーグ用アセットロード
				asset_mgr.StartLoadAsset_CharaUniform2( this._root, uniform_id, SubWnd_DivisionConfirm.ASSET_CTRL_KEY );
				game_mgr.StartLoad_CharaLeague( this._chara_data._chara_id );
				asset_mgr.StartLoadAsset_Ssp( this, "ssp_player_run1", SubWnd_DivisionConfirm.ASSET_CTRL_KEY );

				// A second wait is needed because new loads were queued under the same key after
				// the first wait finished.
				while (asset_mgr.IsEndLoadAsset( SubWnd_DivisionConfirm.ASSET_CTRL_KEY ) == false)
					yield return null;
				while (game_mgr.IsLoading_CharaLeague() == true)
					yield return null;

				Texture2D unifrom_tex1 = asset_mgr.Load2_chara_uniform2<Texture2D>( uniform_id, "uniform_00" );
				Texture2D unifrom_tex2 = asset_mgr.Load2_chara_uniform2<Texture2D>( uniform_id, "uniform_01" );
				// Order matters: list index becomes the texture slot number in SetupCharaSSP.
				this._chara_uniform_tex_list.Add( unifrom_tex1 );
				this._chara_uniform_tex_list.Add( unifrom_tex2 );
				// A null face sprite here makes SetupCharaSSP return early, so no character is
				// shown.
				this._chara_head_sprite = asset_mgr.Load2_chara_league_face<Sprite>( this._chara_data._chara_id, "sd_face_00" ); 

				this.SetupCharaSSP();
			} 
			// final or first
			else
			{
				// リーグ用アセットロード
				// バナー
				string imgUrl = GetLeagueImgUrl( this._division_data_m );
				// The same division and stage give the same URL, so the existing sprite is reused
				// without a download.
				if(this._backImgUrl != imgUrl ){
					if( _backImg != null ){
						Destroy( this._backImg );
					}
					this._backImgUrl = imgUrl ;

					// The callback parameter dictionary doubles as a completion flag.
					// onEndLoadLeagueImg sets "isEnd" on success and failure alike, so this loop
					// always ends once the loader calls back.
					Dictionary<string,object> cbParam = new Dictionary<string,object>();
					cbParam[ "isEnd" ] = false;
					Singleton<DataLoaderMgr>.GetInstance().requestLoad(1,imgUrl,cbParam,onEndLoadLeagueImg);

					while ((bool)cbParam[ "isEnd" ] == false)
						yield return 0;
				}
			}

			this._is_setup = true;
		}


		/// <summary>
		/// Builds the running character animation from the loaded run file, uniform textures and
		/// face texture, and places it under the graph's resize object. Any previous instance is
		/// deleted first, so repeated calls from the coroutine and StartWnd_Quick do not stack
		/// characters.
		/// </summary>
		private void SetupCharaSSP() {
			GameAssetMgr asset_mgr = Singleton<GameAssetMgr>.GetInstance();

			if (this._chara_head_sprite == null) {
				return;
			}

			if (this._chara_ssp != null) {
				this._chara_ssp.Delete();
			}


			this._chara_ssp = new SSPUnit();
			// Loads the player_run1 object from the ssp_player_run1 asset queued in the loading
			// coroutine, so this only works after that load completes.
			this._chara_ssp.LoadFile_fromResourceObj( asset_mgr.Load2_ssp<GameObject>( "ssp_player_run1", "player_run1" ), false, null );

			this._chara_ssp._obj.transform.position		= Vector3.zero;
			this._chara_ssp._obj.transform.localScale	= new Vector3( 1, 1, 1 );
			this._chara_ssp._obj_ssp.transform.localScale = new Vector3( 1, 1, 1 );

			this._chara_ssp.AnimationPlay( 0, 0, -1, 0.0f );

			// Copies the window's layer so the character renders together with the rest of this
			// window.
			this._chara_ssp._obj.layer = this.gameObject.layer;


			string tex_key;
			for (int ii=0; ii<this._chara_uniform_tex_list.Count; ++ii) {
				// For ii=1 this yields "player_uf_00_01". D2 pads both numbers to two digits.
				tex_key = string.Format( "player_uf_{0:D2}_{1:D2}", 0, ii );
				this._chara_ssp.SetTexture( tex_key, this._chara_uniform_tex_list[ii] );
			}

			tex_key = string.Format( "player_{0:D2}_00", 0 );
			// The face sprite's whole texture replaces the "player_00_00" slot.
			this._chara_ssp.SetTexture( tex_key, this._chara_head_sprite.texture );

			GameObject resizeObj = Common.GetFindGameObj_formPath( this.gameObject, "left/normal/ssp_view/player_one1/resize" );
			// Passing false keeps the local position and scale set above, so the character sits at
			// the resize object's origin at unit scale.
			this._chara_ssp._obj.transform.SetParent( resizeObj.transform, false );
		}
		
		/// <summary>
		/// Download callback for the banner. cbParam is the dictionary created in
		/// tmp_startup_loading.
		/// </summary>
		private void onEndLoadLeagueImg (bool isSuccess, int type, string url, object loadingData,object cbParam) {
			Dictionary<string,object> param = (Dictionary<string,object>)cbParam;
			if( isSuccess == true ){
				Texture baseImg = loadingData as Texture;
				Texture2D img = baseImg as Texture2D;
				// Uses the full texture rectangle with a centred pivot.
				this._backImg = Sprite.Create(img,new Rect(0,0,baseImg.width,baseImg.height),new Vector2(0.5f,0.5f));
			}

			// Set regardless of success so the waiting coroutine can finish.
			param[ "isEnd" ] = true;
		}
		
		/// <summary>
		/// The root waits on this before calling StartWnd, which needs the assets loaded by
		/// tmp_startup_loading.
		/// </summary>
		public override bool IsOKStartWnd () {
			return this._is_setup;
		}
		/// <summary>
		/// Sets the footer help page to the league help and makes the footer's back action return
		/// to league select.
		/// </summary>
		public override void StartupMenu() {
			GameObject go;
			
			// ヘルプ
			go = Common.GetFindGameObj_formPath( this._root.gameObject, "Footer/Footer/help_btn" );
			help.HelpButtonAction help_ba = go.GetComponent<help.HelpButtonAction>();
			help_ba.SetHelpUrl( "web/html/help/help_league.html" );
			
			this._root.SetCustomFooterMenu( () => { this.MovePrevWnd(); },"依據比賽結果，會決定在聯盟中的升級或降級");
		}	

		/// <summary>
		/// Hides the score attack, graph and banner panels, then shows exactly one. Score attack
		/// events get their panel, NORMAL games get the points graph, and FIRST and FINAL get the
		/// banner. It then fills the six reward icons, refreshes the start button and finally
		/// activates the window.
		/// </summary>
		public override void StartWnd() {
			GameObject score_attack_parent = Common.GetFindGameObj_formPath( this.gameObject, "left/_if_mira" );
			score_attack_parent.SetActive( false );
			this._winPointLineParent.SetActive( false );
			this._leagueImgParentObj.SetActive( false );


			// イベント情報
			GameLib.EventDataMgr event_data_mgr = Singleton<GameLib.EventDataMgr>.GetInstance();
			GameLib.EventDataMgr.OneEventData event_data = this._division_data_m.getEventData();

			// 体力回復時の処理
			this._root.SetMotivationCureAction( () => {
					this.UpdateParam();
			} );

			if (event_data != null && event_data.IsScoreAttackEvent() == true) {
				score_attack_parent.SetActive( true );

				ScoreAttackUserDataICls scorAttackUserDataICls = this._root.GetScoreAttackUserDataICls();
				ScoreAttackUserDataI    scoreAttackUserDataI   = scorAttackUserDataICls.GetScoreAttackUserDataI( this._division_data_m._division_id );

				// Scores are shown with comma grouping. The division name is wrapped in
				// parentheses in the rank text.
				string score    = Common.GetValueCommaStr( scoreAttackUserDataI.GetMaxPoint() );
				string sumScore = Common.GetValueCommaStr( scorAttackUserDataICls.GetTotalPoint() );
				Common.SetFindTextVal2( this.gameObject, "left/_if_mira/point/_dytext_highest", score, 0 );			// 最高点数
				Common.SetFindTextVal2( this.gameObject, "left/_if_mira/point/_dytext_amount", sumScore, 0 );			// 総合点
				Common.SetFindTextVal2( this.gameObject, "left/_if_mira/title/rank/primary", "(" + this._division_data_m._name + ")", 0 );			// 部
				
			}
			else if (this._nextGameType == NEXT_GAME_TYPE.NORMAL) {
				// 今のポイントのせてます
				
				League2DataM league_data_m = this._division_data_m.GetLeagueDataM();
				string		 team_name	   = UserData.GetTeamName();
				
				string		point_kind	= "積分";
				
				string		 point_info	   = string.Format( "{0}社長目前的積分{1}({2}{3})", team_name, point_kind, league_data_m._name, this._division_data_m._name );
				Common.SetFindTextVal( this._winPointLineParent, "_dytext_title", point_info, 0 );
				
				// With no play data, every column below is only reset to its not-played state and
				// the line gets no points.
				List<League2DivisionPlayDataI> division_play_data_list = null;
				League2DivisionDataI div_data_i = this._division_data_m.GetDivisionDataI();
				if (div_data_i != null) {
					division_play_data_list = div_data_i.GetDivisionPlayDataIList();
				}
				int total_point = 0;

				// Graph mapping: x steps 0.86 per game index and y steps 0.13 per cumulative point
				// from a -0.05 baseline. Game index 2 with 4 total points plots at (1.72, 0.47,
				// 0).
				List<UnityEngine.Vector3> pos_list = new List<UnityEngine.Vector3>();
				UnityEngine.Vector3 baseVec = new Vector3( 0, -0.05f, 0 );
				float ofs_x = 0.86f;
				float ofs_y = 0.13f;

				for (int ii=0; ii<this._division_info_obj_ary.Length; ++ii) {
					// Every column is reset first, so columns past the played games, or games
					// without a result, keep the not-played label with their game number.
					this.ResetdivisionInfoObj( ii, this._division_info_obj_ary[ii] );
					if (division_play_data_list == null)
						continue;
					if (ii >= division_play_data_list.Count)
						continue;

					League2DivisionPlayDataI data = division_play_data_list[ii];
					if (data.IsNoneResult())
						continue;

					// レポート内容
					this.UpdatedivisionInfoObj( ii, division_play_data_list[ii], this._division_info_obj_ary[ii], ref total_point );

					UnityEngine.Vector3 pos = baseVec;
					pos.x += ofs_x * ii;
					pos.y += ofs_y * total_point;
					pos_list.Add( pos );
				}

				// グラフダミーで追加
				if (pos_list.Count > 0) {
					UnityEngine.Vector3 pos = pos_list[pos_list.Count-1];
					pos.x += ofs_x;
					pos_list.Add( pos );
				}

				// UpdateLinePos is called with the current line end while the line draws, moving
				// the character and the label along with it.
				this._winPointLine.SetParam( pos_list, UpdateLinePos );
				this._winPointLine.SetStartDrawFlg( true );
				
				this._winPtText.SetText( total_point.ToString() + "點", 0 );

				// Starts the character and label at the graph origin before drawing begins.
				SetLineMoveObjPos( UnityEngine.Vector3.zero );

				// ラインオブジェクト再表示
				this._chara_ssp_posObj.SetActive( true );
				this._winPtDispObj.SetActive( true );


				// 昇格・降格ポイント
				int prom		= this._division_data_m._promote_point;
				int demote_point = this._division_data_m._demote_point;

				GameObject uppostObj = Common.GetFindGameObj_formPath( this.gameObject, "left/normal/graph_base/grade_up" );
				Vector3 chara_pos = uppostObj.transform.localPosition;
				// The promote marker sits at (prom-1)*0.13+0.05, with the index clamped at 0. A
				// promote point of 5 gives y 0.57.
				int textInd = prom-1;
				if( textInd<0 )textInd = 0;

				uppostObj.transform.localPosition = new Vector3( chara_pos.x, textInd * 0.13f + 0.05f, chara_pos.z );
				Common.SetFindTextVal( uppostObj, "_dytext_point", prom.ToString(), 0 );

				GameObject downpostObj = Common.GetFindGameObj_formPath( this.gameObject, "left/normal/graph_base/grade_down" );
				chara_pos = downpostObj.transform.localPosition;
				// The demote marker uses the point value without the -1 offset. A demote point of
				// 2 gives y 0.31, and values of 0 or less hide the marker.
				downpostObj.transform.localPosition = new Vector3( chara_pos.x, demote_point * 0.13f + 0.05f, chara_pos.z );
				Common.SetFindTextVal( downpostObj, "_dytext_point", demote_point.ToString(), 0 );
				if( demote_point  > 0){
					downpostObj.SetActive(true);
				}else{
					downpostObj.SetActive(false);
				}

				this._winPointLineParent.SetActive(true);
			}
			else {
				// バナー画像変更
				SpriteRenderer leagueBanner = this._leagueImgGameObj.GetComponent<SpriteRenderer>();
				// Uses the sprite downloaded in the loading coroutine. It can be null if the
				// download failed.
				leagueBanner.sprite = this._backImg;
				this._leagueImgParentObj.SetActive( true );
			}

			// 報酬表示
			int reward_icon_cnt = 0;
			// Slot i goes to "reward_icon" for i=0 and "reward_icon i" after that, in the order
			// set by InitWnd's padding.
			tmp_SetupRewardIcon( Common.GetFindGameObj_formPath( this.gameObject, "right/reward_list/reward_icon" ),  this._reward_data_ary[reward_icon_cnt++] );
			tmp_SetupRewardIcon( Common.GetFindGameObj_formPath( this.gameObject, "right/reward_list/reward_icon 1" ),  this._reward_data_ary[reward_icon_cnt++] );
			tmp_SetupRewardIcon( Common.GetFindGameObj_formPath( this.gameObject, "right/reward_list/reward_icon 2" ),  this._reward_data_ary[reward_icon_cnt++] );
			tmp_SetupRewardIcon( Common.GetFindGameObj_formPath( this.gameObject, "right/reward_list/reward_icon 3" ),  this._reward_data_ary[reward_icon_cnt++] );
			tmp_SetupRewardIcon( Common.GetFindGameObj_formPath( this.gameObject, "right/reward_list/reward_icon 4" ),  this._reward_data_ary[reward_icon_cnt++] );
			tmp_SetupRewardIcon( Common.GetFindGameObj_formPath( this.gameObject, "right/reward_list/reward_icon 5" ),  this._reward_data_ary[reward_icon_cnt++] );

			// ゲームスタートボタン用
			this.UpdateParam();
			this.gameObject.SetActive( true );
		}
		
		public override void DestoryWnd() {
			// Releases everything loaded under ASSET_CTRL_KEY, including both reward assets and
			// character or banner-related assets.
			base.DestoryWnd();
			Singleton<GameAssetMgr>.GetInstance().ReleaseAsset( SubWnd_DivisionConfirm.ASSET_CTRL_KEY );   
		}

		///////////////////////////
		// ゲートスタート準備
		///////////////////////////
		public void	UpdateParam() {
			// Picks one of the game start button variants from current motivation, maximum
			// motivation and this game's cost. Button actions are re-registered on every call.
			GameObject cost_lack_obj  = Common.GetFindGameObj_formPath( this._game_start, "_case_lack_actionP" );
			GameObject can_play_obj   = Common.GetFindGameObj_formPath( this._game_start, "_case_can_play" );
			GameObject injury_obj     = Common.GetFindGameObj_formPath( this._game_start, "_case_injury" );
			GameObject can_not_play0_obj = Common.GetFindGameObj_formPath( this._game_start, "_case_can_not_play" );

			int act_point = UserData.GetMotivationNow();
			int act_maxpoint = UserData.GetMotivationMax();
			int reward_actp = this.GetUseAct();

			cost_lack_obj.SetActive( false );
			can_play_obj.SetActive( false );
			injury_obj.SetActive( false );
			can_not_play0_obj.SetActive( false );

			string str = string.Empty;
			// Shown in the lack state as current minus cost, so 3 points against a cost of 5 shows
			// "-2".
			str = string.Format( "{0}", act_point-reward_actp  );
			Common.SetFindTextVal( Common.GetFindGameObj_formPath( cost_lack_obj, "btn_game_start" ), "_dytext_need_actionP",  str );

			// A cost of 0 keeps the no-cost label. Otherwise the label carries the cost number.
			str = "行動力 無";
			if(reward_actp > 0){
				str = string.Format( "行動力 {0}", reward_actp );
			}
			Common.SetFindTextVal( Common.GetFindGameObj_formPath( can_play_obj, "btn_game_start" ), "_dytext_need_actionP",  str );
			Common.SetFindTextVal( Common.GetFindGameObj_formPath( can_not_play0_obj, "btn_game_start" ), "_dytext_need_actionP",  str );

			// アクション設定
			Common.GetFindGameObj_formPath( can_play_obj, "btn_game_start" ).GetComponent<ButtonAction>().SetActionFunction( () => { this.SetSelectOK(); } );
			Common.GetFindGameObj_formPath( cost_lack_obj, "btn_game_start" ).GetComponent<ButtonAction>().SetActionFunction( () => { this._root.SetOpenMotivationWnd(); } );
			Common.GetFindGameObj_formPath( injury_obj, "btn_game_start" ).GetComponent<ButtonAction>().SetActionFunction( () =>{ SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel("treatment", 0.2F, -0.2F); } );

			// 表示物
			if (reward_actp > act_maxpoint) {
				can_not_play0_obj.SetActive( true );
			} else if (act_point < reward_actp) {
				cost_lack_obj.SetActive( true );
			} else {
				can_play_obj.SetActive( true );
			}
		}

		/// <summary>
		/// The last game of a division costs no action points. Otherwise the division's configured
		/// cost applies.
		/// </summary>
		private int GetUseAct() {
			if( this._division_data_m.IsLastGame() ){
				return 0;
			}
			return this._division_data_m._use_act;
		}
		
		///////////////////////////
		// 報酬
		///////////////////////////
		private void InitRewardData() {
			// Fresh empty entries replace the previous division's slots, and the write index
			// restarts at 0.
			for (int ii=0; ii<this._reward_data_ary.Length; ++ii) {
				this._reward_data_ary[ii] = new WorkRewardData();
			}
			this._reward_data_idx = 0;
		}
		/// <summary>
		/// Wraps each reward node in a slot tagged with the given type. Slots past the sixth are
		/// dropped by AddRewardData.
		/// </summary>
		private void AddRewardData_fromNodeList( WorkRewardData.TYPE type, List<RewardNode> reward_node_list ) {
			for (int ii=0; ii < reward_node_list.Count; ++ii) {
				RewardNode node = reward_node_list[ii];
				WorkRewardData data = new WorkRewardData();
				data._type = type;
				data._reward = node;

				this.AddRewardData( data );
			}
		}
		private void AddRewardData( WorkRewardData data ) {
			// Extra rewards beyond the six slots are silently ignored.
			if (this._reward_data_idx >= this._reward_data_ary.Length)
				return;

			this._reward_data_ary[this._reward_data_idx] = data;
			++this._reward_data_idx;
		}
		private void AddRewardData_PadingNop( WorkRewardData.TYPE type , int num ) {
			// 足りない分だけ埋める
			if (this._reward_data_idx >= num )
				return;
			// num is the cumulative slot count to reach, not how many to add. With the index at 2
			// and num 3, one empty slot is added, and nothing is added if the index is already 3
			// or more.
			int num2 = num - this._reward_data_idx;

			for (int ii = 0; ii < num2; ++ii ) {
				WorkRewardData data = new WorkRewardData();
				data._type = type;
				this.AddRewardData( data );
			}
		}

		/// <summary>
		/// One reward slot. A null _reward marks an empty placeholder that still carries a type, so
		/// its icon shows the type mark with the empty frame.
		/// </summary>
		public class WorkRewardData {
			public enum TYPE {
				NONE,
				CHAMPIONSHIP,
				WIN,
				MANUAL,
				JOIN,
			};

			public TYPE _type;
			public RewardNode _reward;

			public WorkRewardData() {
			}
			/// <summary>
			/// Returns the display label for the type. NONE returns an empty string.
			/// </summary>
			public string GetTypeName() {
				string name = string.Empty;
				switch (this._type) {
				case TYPE.CHAMPIONSHIP:		name = "優勝報酬";	break;
				case TYPE.WIN:				name = "勝利報酬";	break;
				case TYPE.MANUAL:			name = "手動操作報酬"; break;
				case TYPE.JOIN:				name = "參加報酬";	break;
				}
				return name;
			}
			public bool IsEmpty() {
				if (this._reward == null)
					return true;
				return false;
			}
		}

		/// <summary>
		/// Hides every child of the scale and report parents, then shows only the not-played label
		/// with the 1-based game number.
		/// </summary>
		private void ResetdivisionInfoObj( int index, GameObject division_info_obj ) {
			GameObject scores_edit_parent = Common.GetFindGameObj_formPath( division_info_obj, "scales" );
			Common.SetActive_OneChild( scores_edit_parent, false );
			GameObject report_text_parent = Common.GetFindGameObj_formPath( division_info_obj, "score" );
			Common.SetActive_OneChild( report_text_parent, false );

			GameObject none_obj = Common.GetFindGameObj_formPath( report_text_parent, "_case_not_play" );
			none_obj.SetActive( true );
			Common.SetFindTextVal( none_obj, "_dytext_stageNum", (index+1).ToString(), 0 );
		}

		/// <summary>
		/// Adds this game's win points to the running total and lights scale markers one_scale_1 up
		/// to that total, so each column shows the cumulative score. Totals of 1, then 1+2, light 1
		/// and then 3 markers. The result label shows only this game's gain, such as "+2".
		/// </summary>
		private void UpdatedivisionInfoObj( int index, League2DivisionPlayDataI division_play_data, GameObject division_info_obj,ref int work_total_point) {
			GameObject scores_edit_parent = Common.GetFindGameObj_formPath( division_info_obj, "scales" );
			GameObject report_text_parent = Common.GetFindGameObj_formPath( division_info_obj, "score" );
			Common.SetActive_OneChild( scores_edit_parent, false );
			Common.SetActive_OneChild( report_text_parent, false );

			work_total_point += division_play_data._win_point_get;
			for (int ii=0; ii<work_total_point; ++ii) {
				GameObject one_scale = Common.GetFindGameObj_formPath( scores_edit_parent, "one_scale_" + (ii+1) );
				one_scale.SetActive( true );
			}
			
			string point_txt = "+" + division_play_data._win_point_get.ToString(); 

			if (division_play_data.IsWinResult()) {
				GameObject win_report_parent = Common.GetFindGameObj_formPath( report_text_parent, "_case_win" );
				win_report_parent.SetActive( true );
				// A PK result counts as a win here but shows the draw text instead of the win
				// text.
				if( division_play_data.IsPKResult() ){
					Common.GetFindGameObj_formPath( win_report_parent, "text_win" ).SetActive(false);
					Common.GetFindGameObj_formPath( win_report_parent, "text_draw" ).SetActive(true);
				}else{
					Common.GetFindGameObj_formPath( win_report_parent, "text_win" ).SetActive(true);
					Common.GetFindGameObj_formPath( win_report_parent, "text_draw" ).SetActive(false);
				}
				Common.SetFindTextVal( win_report_parent, "_dytext_challenge1", point_txt, 0 );
			} else if (division_play_data.IsLoseResult()) {
				GameObject lose_report_parent = Common.GetFindGameObj_formPath( report_text_parent, "_case_lose" );
				lose_report_parent.SetActive( true );
				Common.GetFindGameObj_formPath( lose_report_parent, "text_lose" ).SetActive(true);
				Common.SetFindTextVal( lose_report_parent, "_dytext_challenge1", point_txt, 0 );
			}
		}

		/// <summary>
		/// Resets the icon, then always shows the reward type mark. Unknown or NONE types fall back
		/// to the join mark. Empty slots show the empty frame and return before the ratio, icon and
		/// detail button are set.
		/// </summary>
		private void tmp_SetupRewardIcon( GameObject reward_icon_obj, WorkRewardData reward_data ) {
			Common.SetActive_OneChild( reward_icon_obj, false );

			GameObject		reward_type_obj	= Common.GetFindGameObj_formPath( reward_icon_obj, "reward_type" );
			GameObject		reward_ratio_obj = Common.GetFindGameObj_formPath( reward_icon_obj, "reward_ratio" );

			GameObject		item_empty_obj	= Common.GetFindGameObj_formPath( reward_icon_obj, "item_empty" );
			GameObject		item_obj		= Common.GetFindGameObj_formPath( reward_icon_obj, "Icon" );


			// タイプアイコン変更
			reward_type_obj.SetActive( true );
			string			food_icon = string.Empty;
			switch (reward_data._type) {
			case WorkRewardData.TYPE.CHAMPIONSHIP:	food_icon = "mark_reward_victory";	break;
			case WorkRewardData.TYPE.WIN:			food_icon = "mark_reward_win";		break;
			case WorkRewardData.TYPE.MANUAL:		food_icon = "mark_reward_manual";	break;
			case WorkRewardData.TYPE.JOIN:
			default:								food_icon = "mark_reward_join";		break;
			}
			GameObject tmpObj = Common.GetFindGameObj_formPath( reward_type_obj, food_icon );
			// A missing mark object is tolerated and simply shows nothing.
			if (tmpObj != null) {
				tmpObj.SetActive( true );
			}

			// なしの場合
			if (reward_data.IsEmpty() == true) {
				item_empty_obj.SetActive( true );
				return;
			}

			item_obj.SetActive( true );

			// アイテムあり
			RewardNode node = reward_data._reward;

			// 獲得数
			reward_ratio_obj.SetActive( true );
			Common.SetFindTextVal( reward_ratio_obj, "_dytext_ratio", node.GetPerLvStr() );

			// アイコン
			ObjectIcon objIcon = item_obj.GetComponent<ObjectIcon>();
			int[] id_ary = node.CreateIconIdAry();

			ObjectIcon.TYPE type = node.GetObjIconType();
			// Character rewards use the larger 96 icon and take rarity from _extra. Every other
			// reward type uses the 76 icon.
			if (type == ObjectIcon.TYPE.CHARA_ICON) {
				objIcon.SetIcon( type, ObjectIcon.SIZE.SIZE_96, id_ary[0], id_ary[1], id_ary[2], ObjectIcon.FRAME.TOUCH );
				objIcon.SetRarity( node._extra, 1 );
			} else {
				objIcon.SetIcon( type, ObjectIcon.SIZE.SIZE_76, id_ary[0], id_ary[1], id_ary[2], ObjectIcon.FRAME.TOUCH );
			}


			// 詳細アクションの登録
			ButtonAction btn_action = reward_icon_obj.GetComponent<ButtonAction>();
			// The lambda captures this slot's data, so each icon opens its own details.
			btn_action.SetActionFunction( () => { this.SetRewardWindow( reward_data ); } );
		}
		/// <summary>
		/// Fills the shared reward window for either a character or an item reward, then shows it.
		/// Its Close button just hides it again.
		/// </summary>
		private void SetRewardWindow( WorkRewardData reward_data ) {
			GameMgr		game_mgr = GameMgr.GetInstance();
			RewardNode	node = reward_data._reward;

			GameObject reward_window = Common.GetFindGameObj_formPath( this.gameObject, "LeagueRewardWindow" ); //RewardWindow
			GameObject navi_chara_obj = Common.GetFindGameObj_formPath( reward_window, "NaviChara" );
			GameObject large_icon_obj = Common.GetFindGameObj_formPath( reward_window, "large_icon" );

			GameObject name_obj      = Common.GetFindGameObj_formPath( reward_window, "item_name/texts" );

			int[] id_ary = node.CreateIconIdAry();
			if (node.IsType_Chara() == true) {
				CharaMasterData chara_md	= game_mgr.GetCharaMasterData( id_ary[0] );

				NaviChara navi_chara = navi_chara_obj.GetComponent<NaviChara>();
				navi_chara.SetChara( id_ary[0], id_ary[1], id_ary[2], StdChara.FACE.BASIC, false, false );
				navi_chara.gameObject.SetActive( true );

				StdChara.AppearanceData app_data = game_mgr.GetAppearanceData( id_ary[0], id_ary[1], id_ary[2] );

				Sprite rarity_sprite = SpriteManager.SetSprite( Resource.GetRarity( (StdChara.RARITY)node._extra, chara_md._rank, "icondata" ) );

				Common.SetFindTextVal ( name_obj, "_dytext_name", chara_md._name );		
				Common.SetFindTextVal ( name_obj, "_dytext_type", reward_data.GetTypeName() );
				Common.SetFindTextVal ( name_obj, "_dytext_explain", app_data._name );
				GameObject rarity_view = Common.GetFindGameObj_formPath( name_obj, "Rarity" );
				(rarity_view.GetComponent<Renderer>() as SpriteRenderer).sprite = rarity_sprite;
				Vector3 posCh = rarity_view.transform.localPosition;
				// Places the rarity sprite after the name at 0.493 per character. A 4-character
				// name gives base x + 1.972.
				posCh.x = this._chara_rarity_obj_base_pos.x + chara_md._name.Length * 0.493f;
				rarity_view.transform.localPosition = posCh;
				rarity_view.SetActive( true );

				navi_chara_obj.SetActive( true );
				large_icon_obj.SetActive( false );
			} else {
				ItemManager.ItemData item_data = ItemManager.GetItemData( id_ary[0] );
				ObjectIcon objIcon = Common.GetFindGameObj_formPath( large_icon_obj, "animation_base/Icon" ).GetComponent<ObjectIcon>();
				// Items use the non-touch 120 icon inside the large icon view, and the rarity
				// sprite is hidden.
				objIcon.SetIcon( node.GetObjIconType(), ObjectIcon.SIZE.SIZE_120, id_ary[0], id_ary[1], id_ary[2], ObjectIcon.FRAME.NOT_TOUCH );
			
				GameObject item_name_parent = Common.GetFindGameObj_formPath( reward_window, "item_name/texts" );
				Common.SetFindTextVal( name_obj, "_dytext_name", item_data._item_name );
				Common.SetFindTextVal( name_obj, "_dytext_type", reward_data.GetTypeName() );
				Common.SetFindTextVal( name_obj, "_dytext_explain", item_data._item_text );

				GameObject rarity_view = Common.GetFindGameObj_formPath( name_obj, "Rarity" );
				rarity_view.SetActive( false );
				
				navi_chara_obj.SetActive( false );
				large_icon_obj.SetActive( true );
			}

			GameObject close_btn_obj = Common.GetFindGameObj( reward_window, "Close" );
			ButtonAction ba = close_btn_obj.GetComponent<ButtonAction>();
			ba.SetActionFunction( () => { reward_window.SetActive( false ); } );

			reward_window.SetActive( true );
		}


		public void SetSelectOK() {
			// Both paths go to rental select. MoveNextWnd ignores its arguments.
			this.MoveNextWnd( 0 );
		}
		/// <summary>
		/// Initializes SubWnd_RentalSelect before switching to it through the root.
		/// </summary>
		public override void MoveNextWnd( int param_val = 0, params object[] param_obj_ary ) {
			SubWnd_RentalSelect wnd_class = this._root.GetSubWndClass<SubWnd_RentalSelect>();
			wnd_class.InitWnd();
			this._root.SetMoveWnd( wnd_class );
		}

		public override void MovePrevWnd( int param_val = 0, params object[] param_obj_ary ) {
			SubWnd_LeagueSelect wnd_class = this._root.GetSubWndClass<SubWnd_LeagueSelect>();
			// Returns to league select with the quick transition, which calls StartWnd_Quick-style
			// re-entry on that window.
			this._root.SetMoveWnd_Quick( wnd_class );
		}

		private void UpdateLinePos( UnityEngine.Vector3 nowEndLinePos ) {
			this.SetLineMoveObjPos( nowEndLinePos );
		}
		/// <summary>
		/// The character takes x and y from the line end but keeps its own z. The points label is
		/// placed at its authored position plus the same offset.
		/// </summary>
		private void SetLineMoveObjPos( UnityEngine.Vector3 pos ) {
			UnityEngine.Vector3 p2 = pos;
			p2.z = this._chara_ssp_posObj.transform.localPosition.z;
			this._chara_ssp_posObj.transform.localPosition = p2;
			UnityEngine.Vector3 pt = this._winPtDispBasePos + pos;

			this._winPtDispObj.transform.localPosition = pt;
		}

		/// <summary>
		/// data_cnt is the count of recorded games. Zero gives FIRST, and max_games-1 gives FINAL.
		/// With 5 games, counts 1 to 3 give NORMAL and 4 gives FINAL. The zero check runs first, so
		/// a one-game division is FIRST.
		/// </summary>
		static private NEXT_GAME_TYPE GetNextGameType( League2DivisionDataM a_division_data ) {
			League2DataM  league_data_m = a_division_data.GetLeagueDataM();
			League2DivisionDataI div_data_i = a_division_data.GetDivisionDataI();
			int data_cnt    = div_data_i.GetDivisionCnt();
			if (data_cnt == 0) {
				return NEXT_GAME_TYPE.FIRST;
			}

			// +1の法がわかりやすいだろう
			if( ( data_cnt ) == a_division_data._max_games-1) {
				return NEXT_GAME_TYPE.FINAL;
			} 

			return NEXT_GAME_TYPE.NORMAL;
		}

		/// <summary>
		/// Builds the banner URL using the same counts as GetNextGameType. A first game gets the
		/// first-game banner. At the final game, a demoting division whose points are at or below
		/// the demote point gets the downgrade banner, and other divisions get the upgrade banner.
		/// Event leagues use "ev" plus the league id modulo 1000, padded to three digits, so 12034
		/// becomes ev034.
		/// </summary>
		public static string GetLeagueImgUrl( League2DivisionDataM a_division_data ) {
			string imgUrl = string.Empty;
			League2DataM league_data_m = a_division_data.GetLeagueDataM();
			League2DivisionDataI div_data_i = a_division_data.GetDivisionDataI();

			int data_cnt = div_data_i.GetDivisionCnt();

			string fileName = string.Empty;
			if( data_cnt == 0 ){
				if( league_data_m._event_flg == 1 ){
					fileName = "league/banner_first_game/banner_first_game_" + string.Format("ev{0:D3}",a_division_data._league_id%1000) + "_" + a_division_data._division_id + ".png";
				}else{
					fileName = "league/banner_first_game/banner_first_game_" + a_division_data._league_id + "_" + a_division_data._division_id + ".png";
				}
			}else if( data_cnt == (a_division_data._max_games - 1) ){
				if(a_division_data._demote_flg == 1 && div_data_i._now_win_point <= a_division_data._demote_point ){
					fileName = "league/banner_downgrade_game/banner_downgrade_game.png";
				}else if( league_data_m._event_flg == 1 ){
					fileName = "league/banner_upgrade_game/banner_upgrade_game_" +string.Format("ev{0:D3}",a_division_data._league_id%1000) + "_" + a_division_data._division_id + ".png";
				}else{
					fileName = "league/banner_upgrade_game/banner_upgrade_game_" + a_division_data._league_id + "_" + a_division_data._division_id + ".png";
				}
			}
			imgUrl = Common.GetDataServerURL(fileName, "cmn/");
			return imgUrl;
		}
		public void ExeSkip( League2DivisionDataM divisionData) {
			// Disables clicks on the root before starting the skip requests, so the screen cannot
			// be used while they run.
			this._root.SetEnableClick (false);
			StartCoroutine( this.ExeSkipSub( divisionData ) );
		}
		/// <summary>
		/// Queues the start request and the result request on one loader and waits for both. Only
		/// the result response is read. It stores the result data for the result scene, loads that
		/// scene and hides the skip dialog.
		/// </summary>
		private IEnumerator ExeSkipSub( League2DivisionDataM division_data_m ) {
			// スキップリクエスト用
			League2DivisionDataI division_data_i = division_data_m.GetDivisionDataI();
			HttpLoader http_loader = new HttpLoader();
			Dictionary<string, object> query1 = new Dictionary<string, object>();
			// league_type and play_mode are sent as strings, while the league and division ids are
			// sent as their raw values.
			query1[ "league_type" ] = 0.ToString();
			query1[ "league_id" ]	= division_data_m._league_id;
			query1[ "division_id" ] = division_data_m._division_id;
			query1[ "play_mode" ]   = 2.ToString();

			Dictionary<string, object> query2 = new Dictionary<string, object>();


			http_loader.Startup();
			http_loader.AddRequest( "exe_start_league", Common.GetWebServerURL( "web/league2/exe_start_league.php" ), query1 );
			http_loader.AddRequest( "exe_result_league_game", Common.GetWebServerURL( "web/league2/exe_result_league_game.php" ), query2 );
			http_loader.StartRequest();

			while (http_loader.IsCmpAll() == false)
				yield return null;
				
			Dictionary<string, object> league_result_data = http_loader.GetResponceData( "exe_result_league_game" );
			League.StdLeagueResult.SetLeagueResultDBData( league_result_data );

			SingletonMonoBehaviour2<FadeManager>.instance.LoadLevel("league2_result", 0.2F, -0.2F);
			this._skipConfirm.Hide();
			yield break;
		}
		public override bool IsShowMotivation() {
			// This window always shows the motivation display.
			return true;
		}
	}
}
