/*
 * Shows the first result popup of a league match as one coroutine run on the root screen object.
 * It reads reward, score and user data from the root, fills the fan, sales and experience panels
 * and the match header, and sets the event-reward and semi-auto badges. It then waits for any
 * loading panel to close before playing the middle animation and counting the total gold up. Taps
 * on the TouchScreen button skip first the animation and then the count. It ends by enabling the
 * next button, which opens SubWnd2, or by running the tutorial, which wires that button itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using League2Result;

namespace League2Result
{
	/// <summary>
	/// サブ画面のポップアップのベース
	/// </summary>
	public class SubWnd1 : SubWnd
	{
		///	コンストラクタ
		public SubWnd1(){
		}

		#region プロセス
		// 初期化処理
		public override void StartWnd(){
			// The coroutine runs on the root rather than on this window. Startup must already have
			// set _root, or this call throws.
			_root.StartCoroutine (tmp_startup ());
		}

		IEnumerator tmp_startup(){
			gameObject.SetActive(true);
			League2ResultDataI	league_result_data 	= _root.GetLeagueResultData();
			League2UserInfoData	my_user_data		= _root.GetMyUserData();
			League2UserInfoData	target_user_data	= _root.GetTargetUserData();

			int[]	fan_ary			= league_result_data.GetRewardFanAry();
			int[]	gold_ary		= league_result_data.GetRewardGoldAry();
			int[]	temp_chara_exp_ary		= league_result_data.GetRewardCharaExpAry();
			int[]	chara_exp_ary			= new int[temp_chara_exp_ary.Length];

			League2ResultCharaInfoData chara_info_data = _root.GetLeagueResultCahraInfoData();
			// The double comparison reads as a non-null test. With no character info the count is
			// 0, so each experience value is multiplied by 1; with a base of 50 and two
			// characters, the loop stores 150.
			int my_chara_num = (chara_info_data == null == false) ? chara_info_data.GetMyCharaNum() : 0;

			for(int i = 0 ; i < temp_chara_exp_ary.Length ; ++i){
				chara_exp_ary[i] = temp_chara_exp_ary[i] * (my_chara_num + 1);
			}

			// Totals sum every entry, but the detail rows below show only indexes 0 to 2, so each
			// reward array needs at least three entries.
			int		fan_total		= Common.GetCalcSum( fan_ary );
			int		gold_total		= Common.GetCalcSum( gold_ary );
			int		chara_exp_total	= Common.GetCalcSum( chara_exp_ary );


			GameObject	middle_obj	= Common.GetFindGameObj_formPath(gameObject , "Scene/middle");


			GameObject	fan_obj		= null; 
			GameObject	gold_obj	= null; 
			GameObject	exp_obj		= null;

			GameObject	total_obj	= null;

			// MiddleAnim部分のオブジェクトの取得
			for (int i = 0; i < middle_obj.transform.childCount; i++) {
				// Each child of middle is checked for fan, sale, exp and the total text, in that
				// order. The first child holding a path claims that slot, and a child that fills
				// one slot is not checked for later ones.
				var	middle_anim_obj	= middle_obj.transform.GetChild(i).gameObject;
				if (fan_obj == null) {
					fan_obj = Common.GetFindGameObj_formPath(middle_anim_obj , "fan");
					if( fan_obj != null )
						continue;
				}
				if (gold_obj == null) {
					gold_obj = Common.GetFindGameObj_formPath(middle_anim_obj , "sale");
					if( gold_obj != null )
						continue;
				}
				if (exp_obj == null) {
					exp_obj = Common.GetFindGameObj_formPath(middle_anim_obj , "exp");
					if( exp_obj != null )
						continue;
				}
				if (total_obj == null) {
					total_obj = Common.GetFindGameObj_formPath(middle_anim_obj , "sales_amount/_dytext_gold_amount");
					if( total_obj != null )
						continue;
				}
			}

			// 球団応援数
			Common.SetFindTextVal2(fan_obj , "animation_root/_dytext_amount"						,"+"+Common.GetValueCommaStr( fan_total)	);
			Common.SetFindTextVal2(fan_obj , "_amout_detail/animation_root1/_dytext_stadium_Lv"		,"+"+Common.GetValueCommaStr( fan_ary[0])	);
			Common.SetFindTextVal2(fan_obj , "_amout_detail/animation_root2/_dytext_staff"			,"+"+Common.GetValueCommaStr( fan_ary[1])	);
			Common.SetFindTextVal2(fan_obj , "_amout_detail/animation_root3/_dytext_staff"			,"+"+Common.GetValueCommaStr( fan_ary[2])	);

			// 売上
			Common.SetFindTextVal2(gold_obj , "animation_root/_dytext_amount"						,"+"+Common.GetValueCommaStr( gold_total)			);
			Common.SetFindTextVal2(gold_obj , "_amout_detail/animation_root1/_dytext_company_Lv"	,"+"+Common.GetValueCommaStr( gold_ary[0])			);
			Common.SetFindTextVal2(gold_obj , "_amout_detail/animation_root2/_dytext_staff"			,"+"+Common.GetValueCommaStr( gold_ary[1])			);
			Common.SetFindTextVal2(gold_obj , "_amout_detail/animation_root3/_dytext_player_popularity"	,"+"+Common.GetValueCommaStr( gold_ary[2])	);

			// 選手経験値
			Common.SetFindTextVal2(exp_obj , "animation_root/_dytext_amount"						,"+"+Common.GetValueCommaStr( chara_exp_total)			);
			Common.SetFindTextVal2(exp_obj , "_amout_detail/animation_root1/_dytext_clubhouse_Lv"	,"+"+Common.GetValueCommaStr( chara_exp_ary[0])			); 
			Common.SetFindTextVal2(exp_obj , "_amout_detail/animation_root2/_dytext_staff"			,"+"+Common.GetValueCommaStr( chara_exp_ary[1])			);
			Common.SetFindTextVal2(exp_obj , "_amout_detail/animation_root3/_dytext_staff"			,"+"+Common.GetValueCommaStr( chara_exp_ary[2])			);

			// Index 0 is used as the start value and index 1 as the end value of the total gold
			// count-up.
			long[]	user_gold_ary		= league_result_data.GetUserGoldAry();

			// ヘッダーの起動
			start_up_header(league_result_data , my_user_data , target_user_data);

			// イベント報酬
			int			eventFlag = league_result_data.IsEventWin();
			GameObject	obj = Common.GetFindGameObj_formPath(gameObject , "Scene/bottom/initial_bounus/");
			// 初白星
			if( league_result_data.IsDayFirstWin()  ){
				// Adding 10 for the day's first win chooses the sprites. A flag of 10 shows
				// rewardSprite[0] alone, 1 to 9 shows rewardSprite[flag] alone, and above 10 shows
				// rewardSprite[0] next to rewardSprite[flag - 10].
				eventFlag += 10;
			}
			// 季節イベント特典
			if(	eventFlag != 0 ){
				if( eventFlag <= 10 ){
					if( eventFlag == 10){
						// 初白星単体
						obj.transform.FindChild("motion_base/TextSet/singleEvent").GetComponent<SpriteRenderer>().sprite = _root.rewardSprite[0];
					}else{
						// 星集め単体
						obj.transform.FindChild("motion_base/TextSet/singleEvent").GetComponent<SpriteRenderer>().sprite = _root.rewardSprite[eventFlag];
					}
					obj.transform.FindChild("motion_base/TextSet/singleEvent").gameObject.SetActive(true);
				}else if( eventFlag > 10 ){
					// 初白星＋星集め
					obj.transform.FindChild("motion_base/TextSet/doubleEvent").GetComponent<SpriteRenderer>().sprite = _root.rewardSprite[0];
					// For example, an event result of 2 on a first win gives 12, so doubleEvent
					// gets sprite 0 and doubleEvent2 gets sprite 2.
					obj.transform.FindChild("motion_base/TextSet/doubleEvent2").GetComponent<SpriteRenderer>().sprite = _root.rewardSprite[eventFlag-10];
					obj.transform.FindChild("motion_base/TextSet/doubleEvent").gameObject.SetActive(true);
					obj.transform.FindChild("motion_base/TextSet/doubleEvent2").gameObject.SetActive(true);
				}

				obj.SetActive(true);
			}

			// 半自動なら各ウィンドウに追加
			if( league_result_data.IsSemiauto() ){
				// All three panels must contain their _case_semiauto child for this branch.
				Common.GetFindGameObj_formPath( fan_obj , "back_fan_result/_case_semiauto").SetActive(true);
				Common.GetFindGameObj_formPath( gold_obj , "back_sales_result/_case_semiauto").SetActive(true);
				Common.GetFindGameObj_formPath( exp_obj , "back_exp_result/_case_semiauto").SetActive(true);
			}
				
			// チュートリアルでなければ
			if (!_root.IsTutorial() ) {
				//　SDキャラの起動
				_root.StartUpSDCharaPos ();
				// Outside the tutorial, the SD character shows at once in its win or lose form,
				// and the next button stays hidden until the count-up ends. In the tutorial,
				// tmp_tutorial shows the character later.
				Common.GetFindGameObj_formPath (_root.gameObject, "SDChara/SD").SetActive (true);
				if (league_result_data.IsWinResult ()) {
					Common.GetFindGameObj_formPath (_root.gameObject, "SDChara/animation_root").SetActive (true);
				} else {
					Common.GetFindGameObj_formPath (_root.gameObject, "SDChara/lose_hina(負けた時)").SetActive (true);
				}

				// チュートリアルでなければ、下部の矢印は表示させない
				Common.GetFindGameObj_formPath(gameObject , "Scene/btn_next").gameObject.SetActive(false);
			}

			// とりあえず隠す
			middle_obj.SetActive(false);
			// データのロード完了を待つ
			while(GameLib.GameMgr.GetInstance().IsLoadingPanel()){
				// Middle stays hidden while the loading panel is up and is reactivated afterwards,
				// so its animation plays only after loading.
				yield return null;
			}

			// 表示
			middle_obj.SetActive(true);

			/// アニメーションの連結
			var			touch_act		= Common.GetFindGameObj_formPath(gameObject , "Scene/TouchScreen").GetComponent<ButtonAction>();
			// This Startup only shows the start gold and resets the finished flag; the count waits
			// for StartAnim below. Sixty frames with a sound every third pass gives 20 plays.
			var			total_add_anim_obj	= Common.Add_OR_GetComponent<AddAnimTextObj>(total_obj);
			total_add_anim_obj.Startup( user_gold_ary[0] , user_gold_ary[1] , 60 , total_obj ,"se_0066");
			Animator	anim			= middle_obj.GetComponent<Animator>();
			touch_act.gameObject.SetActive(true);
			// A tap here jumps the layer-0 state middle to its end and sets the total to the final
			// gold as a one-frame run. It then empties and hides the button so the tap is handled
			// once. StartAnim still runs later, but with equal start and end values it only shows
			// the final value.
			touch_act.SetActionFunction(() =>{
				anim.Play("middle" , 0 , 1f);
				total_add_anim_obj.Startup( user_gold_ary[1] , user_gold_ary[1] , 1 , total_obj ,"se_0066");
				touch_act.SetActionFunction(()=>{return;});
				touch_act.gameObject.SetActive(false);
				return;
			});
			// アニメーションが終わるまで
			while (anim.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
			{
				// This wait ends once normalized time reaches 1, which the tap above forces.
				yield return null;
			}
			// 気休め程度に
			while ( !total_obj.transform.parent.gameObject.activeSelf ){
				yield return null;
			}
			// 総合収入のアニメーション開始
			total_add_anim_obj.StartAnim();
			// タッチされたらアニメーションスキップ
			touch_act.SetActionFunction(() =>{
				// A tap during the count calls Startup with one frame. The running loop rereads
				// the frame count, stops at its next check, writes the final gold and sets the
				// finished flag.
				total_add_anim_obj.Startup( user_gold_ary[1] , user_gold_ary[1] , 1 , total_obj , "se_0066");
				touch_act.SetActionFunction(()=>{return;});
				touch_act.gameObject.SetActive(false);
				return;
			});
			// アニメーション終了まで待つ
			while( total_add_anim_obj.IsFinish() == false ){
				yield return null;
			}

			// 余計なタッチの防止
			touch_act.gameObject.SetActive(false);
			touch_act.SetActionFunction(()=>{return;});

			// チュートリアル用ならここで待つ
			if (_root.IsTutorial() ) {
				// The tutorial path waits for the whole tutorial script before this coroutine
				// ends.
				yield return _root.StartCoroutine( tmp_tutorial() );
			}else{
				//　次へボタン
				var	btn_act		= Common.GetFindGameObj_formPath(gameObject , "Scene/btn_next").GetComponent<ButtonAction>();
				btn_act.gameObject.SetActive(true);
				btn_act.SetActionFunction(()=>
				{
					// Before switching to SubWnd2, the win SD animation is turned on and the lose
					// form off, whatever the result was.
					Common.GetFindGameObj_formPath(_root.gameObject, "SDChara/animation_root").SetActive (true);
					Common.GetFindGameObj_formPath(_root.gameObject, "SDChara/lose_hina(負けた時)").SetActive (false);
					_root.SetActiveSubWnd(_root.GetSubWnd<SubWnd2>());
				});
			}		
			yield return null;
		}

		/// <summary>
		/// ヘッダーの起動
		/// </summary>
		private void start_up_header(League2ResultDataI league_result_data , League2UserInfoData my_user_data , League2UserInfoData target_user_data){
			// Left side gets the player's team and right side the opponent, and both score arrays
			// need two entries. For the centre, a PK result shows _if_PK with both PK scores and
			// winpoint child 1 or 0. A non-exhibition match without PK shows _if_NOT_PK with
			// winpoint child 3 or 0, and an exhibition without PK changes neither block.
			GameObject	obj		= Common.GetFindGameObj_formPath(gameObject , "Scene/header");

			// 自チーム
			var			user_data = my_user_data;
			Common.SetFindTextVal2(obj , "left/_dytext_owner_name"	,user_data.GetOwnerName());
			Common.SetFindTextVal2(obj , "left/_dytext_team_name"	,user_data.GetOwnerTeamName());
			Common.SetFindTextVal2(obj , "left/_dytext_ownerLv"		,user_data.GetOwnerLvStr());
			var icon = Common.GetFindGameObj_formPath(obj , "left/Icon" ).GetComponent<ObjectIcon>();
			icon.SetIcon(ObjectIcon.TYPE.CHARA_ICON, ObjectIcon.SIZE.SIZE_96, user_data.GetCaptainCharaId(), user_data.GetCaptainCharaPose(), user_data.GetCaptainCharaCostume(), ObjectIcon.FRAME.NOT_TOUCH);


			//　対戦チーム
			user_data = target_user_data;
			Common.SetFindTextVal2(obj , "right/_dytext_owner_name"		,user_data.GetOwnerName());
			Common.SetFindTextVal2(obj , "right/_dytext_team_name"		,user_data.GetOwnerTeamName());
			Common.SetFindTextVal2(obj , "right/_dytext_ownerLv"		,user_data.GetOwnerLvStr());
			icon = Common.GetFindGameObj_formPath(obj , "right/Icon" ).GetComponent<ObjectIcon>();
			icon.SetIcon(ObjectIcon.TYPE.CHARA_ICON, ObjectIcon.SIZE.SIZE_96, user_data.GetCaptainCharaId(), user_data.GetCaptainCharaPose(), user_data.GetCaptainCharaCostume(), ObjectIcon.FRAME.NOT_TOUCH);

			/// 勝敗関連
			int[]	score_val_ary	= league_result_data.GetScoreValAry();
			int[]	pk_score_val_ary= league_result_data.GetPKScoreValAry();
			// エキシビション
			if(	league_result_data.IsExhibition() ){ 
				// PK戦の場合のみ
				if(league_result_data.IsPKResult()){

					// 値の設置
					Common.GetFindGameObj_formPath(obj , "center/_if_NOT_PK").SetActive(false);
					var				pk_parent_obj	= Common.GetFindGameObj_formPath(obj , "center/_if_PK");
					pk_parent_obj.SetActive(true);
					Common.SetFindTextVal2(pk_parent_obj, "PK/_dytext_pk_our",pk_score_val_ary[0].ToString());
					Common.SetFindTextVal2(pk_parent_obj, "PK/_dytext_pk_enemy",pk_score_val_ary[1].ToString());
					
					// 勝敗結果
					if( league_result_data.IsWinResult() ){
						Common.GetFindGameObj_formPath(obj , "center/_if_PK/winpoint/1" ).SetActive(true);
					}else{
						Common.GetFindGameObj_formPath(obj , "center/_if_PK/winpoint/0" ).SetActive(true);
					}
				}
			
			}else{
				// PK戦の存在
				if(league_result_data.IsPKResult()){
					Common.GetFindGameObj_formPath(obj , "center/_if_NOT_PK").SetActive(false);
					var				pk_parent_obj	= Common.GetFindGameObj_formPath(obj , "center/_if_PK");
					pk_parent_obj.SetActive(true);
					Common.SetFindTextVal2(pk_parent_obj, "PK/_dytext_pk_our",pk_score_val_ary[0].ToString());
					Common.SetFindTextVal2(pk_parent_obj, "PK/_dytext_pk_enemy",pk_score_val_ary[1].ToString());

					if( league_result_data.IsWinResult() ){
						Common.GetFindGameObj_formPath(obj , "center/_if_PK/winpoint/1" ).SetActive(true);
					}else{
						Common.GetFindGameObj_formPath(obj , "center/_if_PK/winpoint/0" ).SetActive(true);
					}
				}else{
					Common.GetFindGameObj_formPath(obj , "center/_if_PK").SetActive(false);
					Common.GetFindGameObj_formPath(obj , "center/_if_NOT_PK").SetActive(true);
					if( league_result_data.IsWinResult() ){
						Common.GetFindGameObj_formPath(obj , "center/_if_NOT_PK/winpoint/3" ).SetActive(true);
					}else{
						Common.GetFindGameObj_formPath(obj , "center/_if_NOT_PK/winpoint/0" ).SetActive(true);
					}
				}
			}
			
			/// 得点
			var		left_point_num	= Common.GetFindGameObj_formPath(obj , "left/_goals_num");
			var left_num_obj = Common.Add_OR_GetComponent<NumericObj>(left_point_num);
			left_num_obj.SetNum(score_val_ary[0]);
			
			var		right_point_num	= Common.GetFindGameObj_formPath(obj , "right/_goals_num");
			var right_num_obj = Common.Add_OR_GetComponent<NumericObj>(right_point_num);
			// Only the right goal count is set to left packing.
			right_num_obj.SetLeftPacking( true );
			right_num_obj.SetNum(score_val_ary[1]);
		}
		#endregion

		#region チュートリアル
		/// <summary>
		/// Hides the footer menu and shows the mask, character and bubble. It then steps through
		/// messages, each waiting for a mask tap. Three steps also start a one-element JSON
		/// highlight whose focusPos x goes -3.55, 0, 3.53.
		/// </summary>
		IEnumerator tmp_tutorial(){
			GameObject		sd_parent	= Common.GetFindGameObj_formPath(_root.gameObject , "SDChara");
			GameObject		sd_mask		= Common.GetFindGameObj_formPath(_root.gameObject , "SDChara/Mask");
			GameObject		sd_tsugumi	= Common.GetFindGameObj_formPath(_root.gameObject , "SDChara/SD");
			GameObject		sd_fukidashi_tutorial	= Common.GetFindGameObj_formPath(_root.gameObject , "SDChara/fukidashi_tutorial");

			_root.SetActiveFooterMenu(false);

			sd_mask.SetActive(true);
			sd_tsugumi.SetActive(true);
			sd_fukidashi_tutorial.SetActive(true);

			TextUnit sd_tsugumi_text_unit = Common.GetFindGameObj(sd_fukidashi_tutorial,"text_tsugumi1").GetComponent<TextUnit>();
			sd_tsugumi_text_unit.SetText("比賽已結束，\n來確認這次的成果吧");

			yield return _root.StartCoroutine( tmp_wait_click( sd_mask) );

			sd_tsugumi_text_unit.SetText("比賽可獲得\n「球迷數」「金幣」「經驗値」");

			yield return _root.StartCoroutine( tmp_wait_click( sd_mask) );

			sd_tsugumi_text_unit.SetText("球迷數可以變換成投票券，\n在人氣投票排行榜中投票！");

			_root.StartSceneTutorial("[\r\n{\"scene\":\"league2_result\",\"dispType\":1,\"waitFrame\":10,\"focusPos\":\"-3.55,0.26\",\"sizeWH\":\"3.4,2.4\",\"isCircle\":0,\"isScreenTap\":0,\"isShowArrow\":0,\"isNaviShow\":0,\"naviPos\":\"\",\"isNaviRight\":1,\"naviMsg\":\"\"}\r\n]");

			// While those highlights run, the character and bubble sit on the TutorialSprite
			// layer; they return to Default after DestroySceneTutorial.
			Common.SetLayer(sd_tsugumi , "TutorialSprite");
			Common.SetLayer(sd_fukidashi_tutorial , "TutorialSprite");

			yield return _root.StartCoroutine( tmp_wait_click( sd_mask) );

			sd_tsugumi_text_unit.SetText("營業額是獲得的金錢，\n主要可以用在經營設施上或是到商店中購物");

			_root.StartSceneTutorial("[\r\n{\"scene\":\"league2_result\",\"dispType\":1,\"waitFrame\":10,\"focusPos\":\"0,0.26\",\"sizeWH\":\"3.4,2.4\",\"isCircle\":0,\"isScreenTap\":0,\"isShowArrow\":0,\"isNaviShow\":0,\"naviPos\":\"\",\"isNaviRight\":1,\"naviMsg\":\"\"}\r\n]");

			yield return _root.StartCoroutine( tmp_wait_click( sd_mask) );

			sd_tsugumi_text_unit.SetText("經驗値是選手提升等級時\n需要的點數");

			_root.StartSceneTutorial("[\r\n{\"scene\":\"league2_result\",\"dispType\":1,\"waitFrame\":10,\"focusPos\":\"3.53,0.26\",\"sizeWH\":\"3.4,2.4\",\"isCircle\":0,\"isScreenTap\":0,\"isShowArrow\":0,\"isNaviShow\":0,\"naviPos\":\"\",\"isNaviRight\":1,\"naviMsg\":\"\"}\r\n]");

			yield return _root.StartCoroutine( tmp_wait_click( sd_mask) );

			_root.DestroySceneTutorial();

			Common.SetLayer(sd_tsugumi , "Default");
			Common.SetLayer(sd_fukidashi_tutorial , "Default");

			sd_tsugumi_text_unit.SetText("利用經營設施，\n這三者的數字將會提升");

			yield return _root.StartCoroutine( tmp_wait_click( sd_mask) );

			sd_tsugumi_text_unit.SetText("詳細說明，\n就等你下次利用經營設施時再說吧♪");

			yield return _root.StartCoroutine( tmp_wait_click( sd_mask) );

			sd_tsugumi_text_unit.SetText("接下來是MVP。MVP是比賽中最活躍\n的選手。無論比賽是否獲勝都會選出。");

			yield return _root.StartCoroutine( tmp_wait_click( sd_mask) );

			// The last step hides the character and mask and highlights the next button. Only that
			// button's action below removes the overlay and opens SubWnd2.
			sd_parent.SetActive(false);

			sd_mask.SetActive(false);

			_root.StartSceneTutorial("[\r\n{\"scene\":\"league2_result\",\"dispType\":1,\"waitFrame\":0,\"focusPos\":\"0,-2.13\",\"sizeWH\":\"3,1\",\"isCircle\":1,\"isScreenTap\":0,\"isShowArrow\":1,\"isNaviShow\":0,\"isDark\":1,\"naviId\":0,\"arrowType\":1}\r\n]");

			var	btn_act		= Common.GetFindGameObj_formPath(gameObject , "Scene/btn_next").GetComponent<ButtonAction>();
			btn_act.SetActionFunction(()=>
			{
				_root.DestroySceneTutorial();
				_root.SetActiveSubWnd(_root.GetSubWnd<SubWnd2>());
			});

			// Returning here lets tmp_startup finish while the highlight waits for the button.
			yield return null;
		}

		/// <summary>
		/// Waits for one press of the mask button. Each call replaces the mask's action with one
		/// that clears this call's own flag, so only taps after the call count.
		/// </summary>
		IEnumerator tmp_wait_click(GameObject mask){
			var		btn_act = mask.GetComponent<ButtonAction>();
			bool	is_wait = true;
			btn_act.SetActionFunction(	()=>{
				is_wait = false;
			});
			while( is_wait ){
				yield return null;
			}
		}
		#endregion

	}
}
