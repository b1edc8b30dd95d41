/*
 * Builds and runs the league result sub-window that lists the match rewards as up to six icons and
 * leads on to the event and rental windows. Startup fills a fixed six-slot array in display order,
 * padding each reward category with empty entries up to set slot counts. It then creates one icon
 * per slot under the matching animation item and wires the next button for the current mode:
 * tutorial, exhibition or normal. StartWnd then runs the opening sequence, which may chain
 * dragon-league, team-battle or tutorial coroutines. Tapping an icon fills and opens the shared
 * reward detail dialog.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace League2Result
{
	public class SubWnd3 : SubWnd {

		/// <summary>
		/// One display slot: the reward category that decides the mark and label, plus the reward
		/// node, which may be null when the slot is only padding.
		/// </summary>
		public class WorkRewardData
		{
			public enum TYPE
			{
				NONE = 0,
				CHAMPIONSHIP,
				WIN,		//	勝利報酬
				MANUAL,	//	手動操作報酬
				JOIN,		//	参加報酬
			}

			/// <summary>
			/// NONE slots get no icon at all. Other types with a null _reward still get an icon,
			/// shown as empty.
			/// </summary>
			public TYPE					_type;
			public RewardNode			_reward;

			public WorkRewardData()
			{
			}

			/// <summary>
			/// Gives the label shown in the detail dialog's type line. NONE, or any value not
			/// listed, gives an empty string.
			/// </summary>
			public string GetTypeName()
			{
				string ret_name = string.Empty;

				switch(_type)
				{
				case TYPE.CHAMPIONSHIP:
					ret_name = "優勝報酬";
					break;

				case TYPE.WIN:
					ret_name = "勝利報酬";
					break;
					
				case TYPE.MANUAL:
					ret_name = "手動操作報酬";
					break;
					
				case TYPE.JOIN:
					ret_name = "參加報酬";
					break;
				}

				return ret_name;
			}

			//	空かどうか
			public bool	IsEmpty()
			{
				if (_reward == null) return true;

				return false;
			}
		}

		/// <summary>
		/// Index i is shown under "animation_item" + (i + 1). Six slots match the padding targets
		/// used in Startup, 1, 3, 5 and 6.
		/// </summary>
		private WorkRewardData[]			_reward_data_ary = new WorkRewardData[6];		//	報酬情報をWindow表示順番にキャッシュしておいる配列
		/// <summary>
		/// Next free slot in _reward_data_ary. AddRewardData moves it forward, and
		/// AddRewardData_PadingNop compares it with its cumulative targets.
		/// </summary>
		private int							_reward_data_idx;
		
		/// <summary>
		/// Local position of the rarity mark as laid out in the scene. SetRewardWindow offsets from
		/// this saved value, so reopening the dialog does not add up earlier shifts.
		/// </summary>
		private Vector3						_chara_rarity_obj_base_pos;

		private Coroutine					_anim_coroutine;

		public override void Startup(Main_League2Result root)
		{
			base.Startup(root);

			// Read before any dialog is opened, so the value is the layout position of the rarity
			// mark.
			GameObject cr_obj = Common.GetFindGameObj_formPath(_root.gameObject, "DialogRewardDetail/item_name/texts/Rarity");

			if (cr_obj != null)
			{
				_chara_rarity_obj_base_pos = cr_obj.transform.localPosition;
			}

			League2ResultDataI l2_result = _root.GetLeagueResultData();


			//	当画面表示物の初期値設定
			GameObject reward_title_obj = Common.GetFindGameObj_formPath(gameObject, "reward_title");
			reward_title_obj.SetActive(true);

			//	Window表示順の報酬リストを作成

			InitRewardData();

			//	表示用の報酬リストが作成できた。

			if (l2_result.IsExhibition())
			{
				List<RewardNode> reward_node_list = new List<RewardNode>();

				AddRewardData_PadingNop(WorkRewardData.TYPE.NONE, 1);
			}
			else
			{
				AddRewardData_fromNodeList(WorkRewardData.TYPE.CHAMPIONSHIP, l2_result.GetRewardChampionshipList());
				AddRewardData_PadingNop(WorkRewardData.TYPE.CHAMPIONSHIP, 1);
			}

			// Each padding target counts slots from the start of the array, not within the
			// category. Example: 1 championship, 1 win, 0 join and 2 manual rewards give CHAMP,
			// WIN, empty WIN, empty JOIN, empty JOIN, MANUAL, and the second manual reward is
			// dropped because the array is full. When a category overflows its share, later
			// categories start at higher slots.
			AddRewardData_fromNodeList(WorkRewardData.TYPE.WIN, l2_result.GetRewardWinList());
			AddRewardData_PadingNop(WorkRewardData.TYPE.WIN, 3);

			AddRewardData_fromNodeList(WorkRewardData.TYPE.JOIN, l2_result.GetRewardJoinList());
			AddRewardData_PadingNop(WorkRewardData.TYPE.JOIN, 5);

			AddRewardData_fromNodeList(WorkRewardData.TYPE.MANUAL, l2_result.GetRewardPlayModeList());
			AddRewardData_PadingNop(WorkRewardData.TYPE.MANUAL, 6);

			GameObject anim_obj = Common.GetFindGameObj_formPath(gameObject, "items/animation_root6");
			GameObject reward_icon_obj_base = Common.GetFindGameObj_formPath(_root.gameObject, "Items/reward_confirm_icon");

			// A fresh copy of the template icon is made for each non-NONE slot. Instantiating with
			// SetParent(..., false) keeps the template's local transform under the slot's parent.
			for (int i = 0  ;  i < _reward_data_ary.Length  ;  ++i)
			{
				if (_reward_data_ary[i]._type == WorkRewardData.TYPE.NONE)
				{
					continue;
				}

				GameObject work_parent = Common.GetFindGameObj_formPath(anim_obj, "animation_item" + (i + 1));
				GameObject reward_icon_obj = GameObject.Instantiate(reward_icon_obj_base);
				reward_icon_obj.transform.SetParent(work_parent.transform, false);

				tmp_SetupRewardIcon(reward_icon_obj, _reward_data_ary[i]);

				reward_icon_obj.SetActive(true);

			}

			anim_obj.SetActive(true);

			// next
			GameObject btn_obj = Common.GetFindGameObj_formPath(this.gameObject, "btn_next");
			GameObject btn_exhivition_obj = Common.GetFindGameObj_formPath(this.gameObject, "btn_return_exhivition");

			//	チュートリアルの場合
			if (_root.IsTutorial())
			{
				btn_obj.SetActive(true);
				btn_exhivition_obj.SetActive(false);
				ButtonAction btn_act_next = btn_obj.GetComponent<ButtonAction>();
				btn_act_next.SetActionFunction( () =>
				{
					_root.MoveNextScene("treatment");		//	チュートリアル最中はリーグトップへ戻しておく（Back対応）
				});
			}
			else if (l2_result.IsExhibition())
			{
				btn_obj.SetActive(false);
				btn_exhivition_obj.SetActive(true);
				ButtonAction btn_act_ex_next = btn_exhivition_obj.GetComponent<ButtonAction>();
				btn_act_ex_next.SetActionFunction( () =>
				{
					_root.MoveNextScene("league2_select%1");		//	エキシビションへ戻しておく
				});
			}
			else
			{
				btn_obj.SetActive(true);
				btn_exhivition_obj.SetActive(false);
				ButtonAction btn_act_next = btn_obj.GetComponent<ButtonAction>();
				btn_act_next.SetActionFunction( () =>
				{
					// The coroutine runs on _root, so it keeps going after this sub-window is
					// replaced. It ends by switching to SubWnd4.
					_root.StartCoroutine(StartEventResultWnd());
				});
			}

		}

		public override void StartWnd()
		{
			_root.StartCoroutine(tmp_startup());
		}

		/// <summary>
		/// Shows the window, then runs mode-specific follow-up windows one after another.
		/// Score-attack data takes priority: a win shows the mira league window and then the roton
		/// event window. Otherwise a dragon-league result opens its window with a callback, and an
		/// exhibition may first show the team-battle result. The coroutine then either runs the
		/// tutorial or shows the reward-confirm speech bubble.
		/// </summary>
		private IEnumerator tmp_startup()
		{
			gameObject.SetActive(true);
			AudioManager.PlaySe("se_0115");

			League2ResultDataI result_data_i = _root.GetLeagueResultData();

			//score attack
			ScoreAttackUserDataICls score_attack_user_data_i_cls = _root.GetScoreAttackUserDataICls();
			if (score_attack_user_data_i_cls != null)
			{
				if (result_data_i.IsWinResult())
				{
					//	チーム勝利の場合みらいリーグチケットを付与するか表示
					//	「みらいリーグへ行ける可能性があります」
					yield return _root.StartCoroutine( _root.StartMiraLeagueWnd_Coroutine() );
					yield return _root.StartCoroutine( _root.StartEventRotonWnd() );
				}
			}
			else
			{
				DragonLeague2ResultData dragon_league_result_data = _root.GetDragonLeagueResultData();
				if (dragon_league_result_data != null)
				{
					// This call is not awaited. The footer and SD character updates happen in the
					// callback, once that window finishes.
					_root.StartDragonLeagueWnd(()=>
					{
						_root.SetActiveFooterMenu(true);
						StartCoroutine(_root.UpdateSDCharaPos());
					});
				}
				else if (result_data_i.IsExhibition())
				{
					int league_id = League2Util.GetLeagueId_fromLeagueManId(result_data_i.GetLeagueManId());
					if (League2Util.IsTeamBtlId(league_id))
					{
						yield return _root.StartCoroutine(_root.StartTeamBtlResultWnd());
					}

					_root.SetActiveFooterMenu(true);
					StartCoroutine(_root.UpdateSDCharaPos());
				}
			}

			//	チュートリアルの場合
			if (_root.IsTutorial())
			{
				yield return StartCoroutine(tmp_tutorial());
			}
			else
			{
				GameObject fukidashi_ryou = Common.GetFindGameObj_formPath(_root.gameObject, "SDChara/fukidashi_reward_confirm");
				fukidashi_ryou.SetActive(true);
			}

			yield return null;
		}
		
		/// <summary>
		/// Runs when the normal next button is pressed. With no event, it moves straight to
		/// SubWnd4. For events other than score attack, the point result window is shown only if a
		/// point node exists for this event. Every reward node of every event point reward entry is
		/// then shown one at a time, each window awaited, with the entry index passed along.
		/// SubWnd4 is opened last.
		/// </summary>
		private IEnumerator StartEventResultWnd()
		{
			var event_data = _root.GetDivisionDataM().getEventData();
			if(event_data == null)
			{
				_root.SetActiveSubWnd( _root.GetSubWnd<SubWnd4>() );
				yield break;
			}

			if(!event_data.IsScoreAttackEvent())
			{
				League2ResultDataI result_data_i = _root.GetLeagueResultData();
				EventSpecialNode  event_speial_node = result_data_i.GetEventSpecialNode_fromEventId(EVENT_SPECIAL_TYPE.TYPE_POINT, event_data._eventId, 0);
				// point_historyにカウントされなかった場合（あり得ない？）.
				if(event_speial_node != null)
				{
					yield return _root.StartCoroutine( _root.StartEventPointResultWnd() );
				}
			}
			//	参加賞ポイント
			List<EventPointRewardData> event_point_reward_data = _root.GetEventPointRewardData();

			if(event_point_reward_data.Count > 0)
			{
				for(int i = 0; i < event_point_reward_data.Count; i ++)
				{
					List<RewardNode> tmp_reward_node_list = event_point_reward_data[i]._item_data_list;
					if(tmp_reward_node_list.Count > 0)
					{
						for(int j = 0; j < tmp_reward_node_list.Count; j ++)
						{
							var tmp_reward_node = tmp_reward_node_list[j];

							//	参加賞ポイントの取得画面
							yield return _root.StartCoroutine( _root.StartEventPointRewardWnd(event_point_reward_data[i], tmp_reward_node, i));
						}
					}
				}
			}

			_root.SetActiveSubWnd( _root.GetSubWnd<SubWnd4>() );
		}
		
		// ボタンを押されるまで待つ
		private IEnumerator tmp_wait_click( GameObject mask)
		{
			// Replaces whatever action the button had before. The flag is captured by the lambda,
			// so a press ends the per-frame wait loop below.
			ButtonAction btn_act = mask.GetComponent<ButtonAction>();
			bool is_wait = true;
			btn_act.SetActionFunction( () =>
			{
				is_wait = false;
			});

			while(is_wait)
			{
				yield return null;
			}
		}

		//	報酬アイコンセット
		private void tmp_SetupRewardIcon(GameObject reward_icon_obj, WorkRewardData reward_data)
		{
			//	（仮の事前オブジェクトNON）
			Common.SetActive_OneChild(reward_icon_obj, false);

			//	参照情報を取得
			GameObject reward_type_obj = Common.GetFindGameObj_formPath(reward_icon_obj, "reward_type");
			GameObject reward_ratio_obj = Common.GetFindGameObj_formPath(reward_icon_obj, "reward_ratio");
			GameObject item_empty_obj = Common.GetFindGameObj_formPath(reward_icon_obj, "item_empty");
			GameObject icon_obj = Common.GetFindGameObj_formPath(reward_icon_obj, "Icon");

			GameObject number_parent_obj = Common.GetFindGameObj_formPath(reward_icon_obj, "number");
			GameObject num_by_obj		= null;
			NumericObj numeric_obj 	= null;
			// The number display is optional. Without a "number" child, the count is simply not
			// shown.
			if (number_parent_obj != null)
			{
				numeric_obj 	= Common.Add_OR_GetComponent<NumericObj>(number_parent_obj);
				num_by_obj 	= Common.GetFindGameObj_formPath(number_parent_obj, "by");
			}

			//	種別開示【現在、報酬タイプ開示のみ】
			reward_type_obj.SetActive(true);
			string obj_name = string.Empty;

			switch (reward_data._type)
			{
			case WorkRewardData.TYPE.CHAMPIONSHIP:
				obj_name = "mark_reward_victory";
				break;
			case WorkRewardData.TYPE.WIN:
				obj_name = "mark_reward_win";
				break;

			case WorkRewardData.TYPE.MANUAL:
				obj_name = "mark_reward_manual";
				break;

			case WorkRewardData.TYPE.JOIN:
			// Any other type, including NONE, falls back to the join mark. NONE slots never reach
			// here because Startup skips them.
			default:
				obj_name = "mark_reward_join";
				break;
			}

			GameObject mark_obj = Common.GetFindGameObj_formPath(reward_type_obj, obj_name);
			if (mark_obj != null)
			{
				mark_obj.SetActive(true);
			}

			//	データが空なら
			if (reward_data.IsEmpty())
			{
				item_empty_obj.SetActive(true);

				//	デバックメニューから実行時にコリジョンがバッティングするのでおとしておく
				reward_icon_obj.GetComponent<BoxCollider2D>().enabled = false;
				return;
			}

			//	表示初期設定
			icon_obj.SetActive(true);

			//	アイコン設定
			RewardNode reward = reward_data._reward;

			// CreateIconIdAry is expected to return at least three ids, and they are passed to
			// SetIcon in order.
			ObjectIcon icon_t = icon_obj.GetComponent<ObjectIcon>();
			int[] icon_id_ary = reward.CreateIconIdAry();
			icon_t.SetIcon(reward.GetObjIconType(), ObjectIcon.SIZE.SIZE_120, icon_id_ary[0], icon_id_ary[1], icon_id_ary[2], ObjectIcon.FRAME.NOT_TOUCH);

			//	NOTE ボタン動作決め
			ButtonAction btn_act_pc_prefab = reward_icon_obj.GetComponent<ButtonAction>();
			// Captures this slot's data, so each icon opens the detail dialog for its own reward.
			btn_act_pc_prefab.SetActionFunction( () =>
			{
				SetRewardWindow(reward_data);
			});

			btn_act_pc_prefab.SetPlaySe("se_0001");

			//	数字も設定する
			if (numeric_obj != null)
			{
				numeric_obj.gameObject.SetActive(true);

				string num_str = reward_data._reward._num.ToString();
				numeric_obj.SetNum(num_str);

				//	位置も補正
				//指定された文字数によって間の線の位置を変更する
				Vector3 tmp_pos = num_by_obj.transform.localPosition;
				// Moves the separator left by 0.24 for each digit. Example: a count of 15 gives
				// "15", length 2, so x = -0.48. The y and z values are kept.
				tmp_pos.Set(num_str.Length * -0.24f, tmp_pos.y, tmp_pos.z);
				num_by_obj.transform.localPosition = tmp_pos;
				num_by_obj.SetActive(true);
			}
		}


		/* ****************************************

		報酬イメージ初期化処理

		 * ****************************************/

		//	報酬イメージリスト初期化
		private void	InitRewardData()
		{
			//	報酬イメージリスト作成
			for (int i = 0  ;  i < _reward_data_ary.Length  ;  ++i)
			{
				_reward_data_ary[i] = new WorkRewardData();
			}

			_reward_data_idx = 0;
		}

		//	報酬リスト→報酬イメージへ追加
		private void AddRewardData_fromNodeList(WorkRewardData.TYPE type,  List<RewardNode> reward_node_list)
		{
			// Event-point items are skipped here and never take a slot. Event points are shown
			// later by the event windows in StartEventResultWnd.
			for (int i = 0  ;  i < reward_node_list.Count  ;  ++i)
			{
				RewardNode node = reward_node_list[i];
				if (node._type == ObjectManager.OBJ_TYPE.ITEM)
				{
					var item = ItemManager.GetItemData(node._id);

					if(item != null &&
						item._item_category == ItemManager.CATEGORY.EVENT_POINT)
					{
						continue;
					}
				}
				WorkRewardData data = new WorkRewardData();
				
				data._type = type;
				data._reward = node;
				
				AddRewardData( data);
			}
		}

		//	報酬イメージ情報追加
		private void AddRewardData(WorkRewardData data)
		{
			// Anything past the sixth slot is silently dropped.
			if (_reward_data_idx >= _reward_data_ary.Length)
			{
				return;
			}

			_reward_data_ary[_reward_data_idx] = data;
			++_reward_data_idx;
		}

		//	報酬イメージに空データを追加
		private void AddRewardData_PadingNop(WorkRewardData.TYPE type, int num)
		{
			// num is an absolute slot count, not how many to add. Example: with the index at 1 and
			// num 3, two empty entries of the given type fill slots 1 and 2. With the index
			// already at 3 or more, nothing is added.
			if (_reward_data_idx >= num)
			{
				return;
			}

			//	表示数に満たない場合は、空データで埋める
			int fill_num = num - _reward_data_idx;
			for (int i = 0  ;  i < fill_num  ;  ++i)
			{
				WorkRewardData data = new WorkRewardData();
				data._type = type;
				AddRewardData(data);
			}
		}

		//	リワードウィンドウセットアップ
		void SetRewardWindow(WorkRewardData reward_data)
		{
			GameLib.GameMgr game_mgr = GameLib.GameMgr.GetInstance();
			RewardNode reward = reward_data._reward;

			GameObject reward_window = Common.GetFindGameObj_formPath(_root.gameObject, "DialogRewardDetail");

			//	内部データ参照用オブジェクト取り出し
			GameObject navi_chara_obj = Common.GetFindGameObj_formPath(reward_window, "NaviChara");
			GameObject large_icon_obj = Common.GetFindGameObj_formPath(reward_window, "large_icon");
			GameObject item_name_obj = Common.GetFindGameObj_formPath(reward_window, "item_name/texts");


			int[] icon_id_ary = reward.CreateIconIdAry();
			if (reward.IsType_Chara())
			{
				//	キャラ設定
				GameLib.CharaMasterData cmd = game_mgr.GetCharaMasterData(icon_id_ary[0]);
				NaviChara navi_chara = navi_chara_obj.GetComponent<NaviChara>();
				navi_chara.SetChara(icon_id_ary[0], icon_id_ary[1], icon_id_ary[2], StdChara.FACE.BASIC, false, false);
				navi_chara.gameObject.SetActive(true);

				//	属性/コスチューム名
				StdChara.AppearanceData ap_cmd = game_mgr.GetAppearanceData(icon_id_ary[0], icon_id_ary[1], icon_id_ary[2]);
				// For character rewards, _extra is cast to a rarity value to pick the rarity
				// sprite.
				Sprite marker_sprite = SpriteManager.SetSprite(Resource.GetRarity((StdChara.RARITY)reward_data._reward._extra, 1, "icondata"));

				Common.SetFindTextVal(item_name_obj,	"_dytext_name", 		cmd._name, 0);
				Common.SetFindTextVal(item_name_obj,	"_dytext_type", 		reward_data.GetTypeName(), 0);
				Common.SetFindTextVal(item_name_obj,	"_dytext_explain", 		ap_cmd._name, 0);

				GameObject rarity_obj = Common.GetFindGameObj_formPath(item_name_obj, "Rarity");
				(rarity_obj.GetComponent<Renderer>() as SpriteRenderer).sprite = marker_sprite;

				//	レアリティ位置調整
				rarity_obj.transform.localPosition = new Vector3(_chara_rarity_obj_base_pos.x + (cmd._name.Length * 0.493f), rarity_obj.transform.localPosition.y,  rarity_obj.transform.localPosition.z);
				rarity_obj.SetActive(true);

				navi_chara_obj.SetActive(true);
				large_icon_obj.SetActive(false);

			}
			else
			{
				//	アイテム設定
				ItemManager.ItemData item_cmd = ItemManager.GetItemData(icon_id_ary[0]);
				ObjectIcon large_icon = Common.GetFindGameObj_formPath(large_icon_obj, "animation_base/Icon").GetComponent<ObjectIcon>();
				large_icon.SetIcon(reward.GetObjIconType(), ObjectIcon.SIZE.SIZE_120, icon_id_ary[0], icon_id_ary[1], icon_id_ary[2], ObjectIcon.FRAME.NOT_TOUCH);

				GameObject window_rot = Common.GetFindGameObj_formPath(reward_window, "item_name/texts");

				Common.SetFindTextVal(item_name_obj,	"_dytext_name", 		item_cmd._item_name, 0);
				Common.SetFindTextVal(item_name_obj,	"_dytext_type", 		reward_data.GetTypeName(), 0);
				Common.SetFindTextVal(item_name_obj,	"_dytext_explain", 		item_cmd._item_text, 0);

				GameObject rarity_obj = Common.GetFindGameObj_formPath(item_name_obj, "Rarity");
				rarity_obj.SetActive(false);

				navi_chara_obj.SetActive(false);
				large_icon_obj.SetActive(true);
			}


			//	画面制御ボタン取得
			GameObject close_obj = Common.GetFindGameObj(reward_window, "Close");

			ButtonAction close_action = close_obj.GetComponent<ButtonAction>();
			close_action.SetActionFunction( () =>
			{
				reward_window.SetActive(false);
			} );

			reward_window.SetActive(true);
		}

		#region チュートリアル

		/// <summary>
		/// Three tap-gated steps on the SD character. Each step changes the bubble text, and the
		/// later ones also re-focus the scene tutorial through a one-element JSON settings array.
		/// The last step points at the next button. The mask's button action is replaced by
		/// tmp_wait_click each time, so taps on the mask only advance the steps.
		/// </summary>
		private IEnumerator tmp_tutorial()
		{
			var sd_parent = Common.GetFindGameObj_formPath(_root.gameObject, "SDChara");
			var sd_mask = Common.GetFindGameObj_formPath(_root.gameObject, "SDChara/Mask");
			var sd_tsugumi = Common.GetFindGameObj_formPath(_root.gameObject, "SDChara/SD");
			var sd_fukidashi_tutorial = Common.GetFindGameObj_formPath(_root.gameObject, "SDChara/fukidashi_tutorial");

			sd_parent.SetActive(true);
			_root.SetActiveFooterMenu(false);
			sd_mask.SetActive(true);
			sd_tsugumi.SetActive(true);
			sd_fukidashi_tutorial.SetActive(true);

			var sd_tsugumi_text_unit = Common.GetFindGameObj(sd_fukidashi_tutorial, "text_tsugumi1").GetComponent<TextUnit>();
			sd_tsugumi_text_unit.SetText("比賽報酬中，\n獲得了特訓板及巧克力");

			yield return _root.StartCoroutine(tmp_wait_click(sd_mask));

			// Moves the character and bubble to the tutorial sprite layer before the first focus
			// overlay is started.
			Common.SetLayer(sd_tsugumi, "TutorialSprite");
			Common.SetLayer(sd_fukidashi_tutorial, "TutorialSprite");

			_root.StartSceneTutorial("[\r\n{\"scene\":\"league2_result\",\"dispType\":1,\"waitFrame\":10,\"focusPos\":\"-0.5,1.03\",\"sizeWH\":\"1.49,1.49\",\"isCircle\":0,\"isScreenTap\":0,\"isShowArrow\":0,\"isNaviShow\":0,\"naviPos\":\"\",\"isNaviRight\":1,\"naviMsg\":\"\"}\r\n]");

			sd_tsugumi_text_unit.SetText("特訓板是培養選手\n所使用的道具");

			yield return _root.StartCoroutine(tmp_wait_click(sd_mask));

			_root.StartSceneTutorial("[\r\n{\"scene\":\"league2_result\",\"dispType\":1,\"waitFrame\":10,\"focusPos\":\"-0.5,-0.6\",\"sizeWH\":\"1.49,1.49\",\"isCircle\":0,\"isScreenTap\":0,\"isShowArrow\":0,\"isNaviShow\":0,\"naviPos\":\"\",\"isNaviRight\":1,\"naviMsg\":\"\"}\r\n]");

			sd_tsugumi_text_unit.SetText("巧克力是用來送給選手，\n提升好感度的道具");

			yield return _root.StartCoroutine(tmp_wait_click(sd_mask));

			sd_tsugumi.SetActive(false);
			sd_fukidashi_tutorial.SetActive(false);
			sd_parent.SetActive(false);

			_root.StartSceneTutorial("[\r\n{\"scene\":\"league2_result\",\"dispType\":1,\"waitFrame\":0,\"focusPos\":\"0,-2.13\",\"sizeWH\":\"3,1\",\"isCircle\":1,\"isScreenTap\":0,\"isShowArrow\":1,\"isNaviShow\":0,\"isDark\":1,\"naviId\":0,\"arrowType\":1}\r\n]");

			//	next
			ButtonAction btn_act = Common.GetFindGameObj_formPath(this.gameObject, "btn_next").GetComponent<ButtonAction>();
			// Replaces the action that Startup set on btn_next. It clears the overlay and records
			// the opening-tutorial step before leaving for the treatment scene.
			btn_act.SetActionFunction( () =>
			{
				_root.DestroySceneTutorial();
				OpeningTutorial.GetInstance().SetStartOpeningStep(OpeningTutorial.OpeningTutorialStep.GameResult);
				_root.MoveNextScene("treatment");		//	チュートリアル最中はリーグトップへ戻しておく（Back対応）
			});
		}

		#endregion チュートリアル
	}
}
