/*
 * Runs one league match scene: it loads and reference-counts sound effects, builds the teams and
 * match UI, picks the game loop, and posts the result to the web server when the scene ends.
 * InitScene reads saved settings, resets match state and starts the pre-startup coroutine, and
 * IsStartSceneOK holds the scene back until _is_pre_setup is set. tmp_pre_startup_step2 wires the
 * UI, builds all players and enemies and restores saved play data. StartScene then calls Startup,
 * which starts one game coroutine. StartEndScene saves settings and sends either the first-half or
 * the final-result request, and IsEndSceneOK waits for the reply under the key "LeagueGame2".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace LeagueGame2
{
	public partial class LeagueGame2 : CommonManager
	{




		//デモで使うSEの読み込み
		private IEnumerator tmp_LoadDemoSe()
		{
			//通常デモのSEを作る
			List<DemoNodeBase> se_node_list = _demo_data_mgr.GetCreateAllDemoNode_fromType_Fillter(DEMO_CMD_TYPE.SE, (DemoCmdData demo_cmd_data) => {
				// A demo belongs to the normal set when its id does not start with "sp_"; the
				// second pass below takes the ones that do, so each SE node falls into exactly one
				// of the two passes.
				if(demo_cmd_data.GetDemoId().IndexOf("sp_") != 0)
				{
					return true;
				}
				return false;
			});

			// Counts only SEs that were newly loaded, not ones already registered, so the frame is
			// yielded after every second real load; with five new SEs it yields after the 2nd and
			// 4th, then once more at the end.
			int tmp_cnt = 0;
			for(int i=0;i<se_node_list.Count;++i)
			{
				DemoNode_Se se_node = se_node_list[i] as DemoNode_Se;
				if(se_node == null)
				{
					continue;
				}

				DemoCmdData demo_cmd_data = se_node.GetDemoCmdData();

				string se_id = se_node.GetDataName();
				// Core names are recorded before loading, so the skill pass below can skip any SE
				// that a normal demo already uses.
				AddCoreSeName(se_id);
				// A force value of 1 pins the reference count at 1 no matter how many demos share
				// this SE, so one UnloadSe call is enough to free it.
				if(LoadSe(se_id, 1) == true)
				{
					++tmp_cnt;
					if(tmp_cnt % 2 == 0)
					{
						yield return null;//処理飛ばない様に
					}
				}
			}

			//必殺デモのSEを作る
			se_node_list = _demo_data_mgr.GetCreateAllDemoNode_fromType_Fillter(DEMO_CMD_TYPE.SE, (DemoCmdData demo_cmd_data) => {
				if(demo_cmd_data.GetDemoId().IndexOf("sp_") == 0)
				{
					return true;
				}
				return false;
			});
			// Skill demo SEs are not loaded here; they are only mapped to their demo so they can
			// be handled per skill.
			tmp_cnt = 0;
			for(int i=0;i<se_node_list.Count;++i)
			{
				DemoNode_Se se_node = se_node_list[i] as DemoNode_Se;
				if(se_node == null)
				{
					continue;
				}

				DemoCmdData demo_cmd_data = se_node.GetDemoCmdData();
				string demo_id = demo_cmd_data.GetDemoId();
				string se_id = se_node.GetDataName();

				if(IsCoreSeName(se_id) == false)
				{
					// The key drops the last three characters of the demo id, so a 9-character id
					// is keyed by its first 6; ids shorter than three characters would make
					// Substring throw.
					AddSkillSeNameMap(demo_id.Substring(0,demo_id.Length - 3), se_id);
				}
			}
			yield return null;//最後に飛ばしておく
		}
		//デモで使うSEの読み込み
		private IEnumerator tmp_LoadDemoSe_tool()
		{
			// Only runs in a demo player mode; otherwise it yields a single frame and loads
			// nothing.
			if(IsDemoPlayerMode() == true)
			{
				List<DemoNodeBase> se_node_list = _demo_data_mgr.GetCreateAllDemoNode_fromType(DEMO_CMD_TYPE.SE);
				int tmp_cnt = 0;
				for(int i=0;i<se_node_list.Count;++i)
				{
					DemoNode_Se se_node = se_node_list[i] as DemoNode_Se;
					if(se_node == null)
					{
						continue;
					}
					string se_id = se_node.GetDataName();
					// A force value of -1 keeps normal counting, so every node that names an
					// already loaded SE adds one to its reference count.
					if(LoadSe(se_id,-1) == true)
					{
						++tmp_cnt;
						if(tmp_cnt % 2 == 0)
						{
							yield return null;//処理飛ばない様に
						}
					}
				}
			}
			yield return null;
		}


		public void PlayVoice(int chara_id , int voice_no , string a_group = null, bool a_overwrite = true, System.Action a_callback = null, int costume_id = 0)
		{
			// Voices are muted only through _enable_voice, which InitScene turns off in light
			// sound mode.
			if(_enable_voice == false)
			{
				return;
			}
			AudioManager.PlayVoice(chara_id , voice_no , a_group , a_overwrite , a_callback, costume_id);
		}

		//スキルデモのSEかどうか
		private bool tmp_IsUseSe(List<string> skill_demo_id_list,DemoNode_Se demo_node_se)
		{
			// An SE with no command data is always counted as used.
			DemoCmdData demo_cmd_data = demo_node_se.GetDemoCmdData();
			if(demo_cmd_data == null)
			{
				return true;
			}
			string demo_id = demo_cmd_data.GetDemoId();
			// Skill demos ("sp_" prefix) are used only when their id starts with one of the listed
			// skill demo ids, while every other demo is used; for example "sp_a_01" matches a list
			// entry "sp_a".
			if(demo_id.IndexOf("sp_") == 0)
			{
				for(int i=0;i<skill_demo_id_list.Count;++i)
				{
					if(demo_id.IndexOf(skill_demo_id_list[i]) == 0)
					{
						return true;
					}
				}
			}
			else
			{
				return true;
			}
			return false;
		}


		/// <summary>
		/// Returns true only when the SE is new and AudioManager.LoadSe was called; an existing
		/// entry just gains a reference and returns false. When SE is disabled nothing is
		/// registered, so PlaySe and StopSe later ignore these ids.
		/// </summary>
		private bool LoadSe(string se_id, int force_set_ref_cnt = -1)
		{
			if(_enable_se == false)
			{
				return false;
			}
			SE_DATA se_data = GetSeData(se_id);
			if(se_data == null)
			{
				//新しく作る
				SE_DATA tmp_se_data = new SE_DATA();
				tmp_se_data._se_id = se_id;
				tmp_se_data._ref_cnt = 1;
				// A non-negative force value replaces the starting count of 1.
				if(force_set_ref_cnt >= 0)
				{
					tmp_se_data._ref_cnt = force_set_ref_cnt;
				}
				_se_data_list.Add(tmp_se_data);
				AudioManager.LoadSe(se_id);
				return true;
			}
			else
			{
				//カウント上げる
				se_data._ref_cnt++;
				// The increment is overwritten when a force value is given, so the count becomes
				// that value rather than rising.
				if(force_set_ref_cnt >= 0)
				{
					se_data._ref_cnt = force_set_ref_cnt;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Ids that are not registered are ignored. The clip is unloaded and its entry removed only
		/// when the count drops to zero or below.
		/// </summary>
		private void UnloadSe(string se_id)
		{
			SE_DATA se_data = GetSeData(se_id);
			if(se_data == null)
			{
				return;
			}
			//カウントを減らす
			se_data._ref_cnt--;
			
			if(se_data._ref_cnt <= 0)
			{
				//カウントが０なので解放
				AudioManager.UnloadSe(se_id);
				//リストから削除
				_se_data_list.Remove(se_data);
			}
		}
		
		
		
		/// <summary>
		/// Linear search by id over the registered SEs; returns null when the id was never loaded
		/// or was already freed.
		/// </summary>
		private SE_DATA GetSeData(string se_id)
		{
			SE_DATA tmp_sed = _se_data_list.Find((SE_DATA t_tmp) => {
				return (t_tmp._se_id == se_id);
			});
			return tmp_sed;
		}


		/// <summary>
		/// The sound plays only if this scene registered the SE through LoadSe; other ids return
		/// without a sound.
		/// </summary>
		public void PlaySe(string se_id, string group = null, bool loop = false)
		{
			if(_enable_se == false)
			{
				return;
			}

			SE_DATA se_data = GetSeData(se_id);
			if(se_data == null)
			{
				//登録がなかったらおかしいが・・・・
				return;
			}
			
			AudioManager.PlaySe(se_id, group, loop);
			
		}


		public void StopSe(string se_id)
		{
			if(_enable_se == false)
			{
				return;
			}

			SE_DATA se_data = GetSeData(se_id);
			if(se_data == null)
			{
				//登録がなかったらおかしいが・・・・
				return;
			}

			AudioManager.StopSe(se_id);
			
		}

		/// <summary>
		/// Stops and unloads every registered SE whatever its reference count, then clears the
		/// list, so later Play or Unload calls for these ids do nothing.
		/// </summary>
		private void UnloadAllSe()
		{
			foreach(SE_DATA tmp_sed in _se_data_list)
			{
				AudioManager.StopSe(tmp_sed._se_id);
				AudioManager.UnloadSe(tmp_sed._se_id);
			}
			//リストを空に
			_se_data_list.Clear();
		}

		public string GetTestURL(string local_url)
		{
			if(string.IsNullOrEmpty(string.Empty) == true)
			{
				return Common.GetTargetDataServerURL(local_url);
			}
			else
			{
				return "file:///" + local_url;
			}
		}

		/// <summary>
		/// Settings saved by StartEndScene on the last match, namely speed, special action and team
		/// strategy, are read back here.
		/// </summary>
		public override void InitScene()
		{
			base.InitScene();
			GameLib.LocalData local_data = GameLib.GameMgr.GetInstance().Loacl_data;



			if(local_data._league_hi_speed_mode == true)
			{
				SetGameSpeedRate(Def.GAME_SPEED_HI);
			}
			else
			{
				SetGameSpeedRate(Def.GAME_SPEED);
			}

			_is_enable_sp_action = local_data._league_enable_sp_action;
			_team_strategy = local_data._league_team_strategy;

			// Light sound mode turns off both voices and SEs for the whole scene.
			_enable_voice = (local_data._league_light_sound_mode == false);
			_enable_se = (local_data._league_light_sound_mode == false);
			
			_turn_phase_no = 0;
			// Clearing _is_pre_setup makes IsStartSceneOK return false until the flag is set
			// again.
			_is_setup = false;
			_is_pre_setup = false;
			_is_save_data = false;
			
			// Records the random seed at match start.
			_start_rand_seed = Random.seed;


			_action_point_obj.Init(this);
			//actionポイントカウンタを初期化
			_action_point_obj.ResetActionComboCnt(true);

			SetScore1P(0);
			SetScore2P(0);
			SetTurnCnt(0);

			// The tutorial flag is only taken from the opening tutorial outside demo player modes;
			// in those modes it keeps its current value.
			if(IsDemoPlayerMode() == false)
			{
				_is_tutorial_mode = OpeningTutorial.GetInstance().IsNowOpening();
			}

			// Pre-startup runs as a coroutine, so the scene start waits for it through
			// IsStartSceneOK.
			StartCoroutine(tmp_pre_startup());
		}

		public override bool IsStartSceneOK()
		{
			if(_is_pre_setup == false)
			{
				return false;
			}
			return true;
		}
		public override void StartScene()
		{
			Startup();
		}

		/// <summary>
		/// Builds the managers, UI references, teams and buttons the game loop depends on, so it
		/// must finish before Startup starts a game coroutine.
		/// </summary>
		private void tmp_pre_startup_step2()
		{
			_action_select_ui.SetActive(true);

			//スリープ無し
			Screen.sleepTimeout = SleepTimeout.NeverSleep;

			_cmd_panel_mgr = new CmdPanelMgr();
			_cmd_panel_mgr.Startup(this);

			_cmd_ui_mgr = new CmdUIMgr();
			_cmd_ui_mgr.Startup(this);

			// Two team AIs, one for each side.
			_team_ai_ary = new TeamAI[2];
			for(int i=0;i<2;++i)
			{
				_team_ai_ary[i] = new TeamAI();
				_team_ai_ary[i].Startup(this);
			}

			GameLib.GameAssetMgr asset_mgr = GameLib.GameAssetMgr.GetInstance();
			//ジングルのテクスチャを読み込む
			_demo_core_tex_ary = asset_mgr.LoadAll_league_ssp_texutre();

			if(_commentary_mask_panel != null)
			{
				_commentary_mask_panel.SetActive(true);
			}
			// Each commentary character gets its sprite set directly on the SpriteRenderer found
			// by path, so both arrays must be the same length.
			for(int i=0;i<_commentary_chara_id_ary.Length;++i)
			{
				//テクスチャを読み込む
				Sprite tmp_spt = asset_mgr.Load2_chara_league<Sprite>(_commentary_chara_id_ary[i],"nsd_00");
				//そのままセットする
				GameObject tmp_chara_obj = Common.GetFindGameObj_formPath(_commentary_obj[i],"chara_position/Mask/motion_base/chara");
				tmp_chara_obj.GetComponent<SpriteRenderer>().sprite = tmp_spt;
			}
			
			_game_speed_obj.Startup(this,IsHiSpeedMode());

			// コマンド選択画面はpre_startupじゃないと出来ない
			_action_select_ui.SetActive(true);
			
			
			//漫画
			_action_point_obj.Startup();
			_action_point_obj.SetActionPoint(0, true);
			
			for(int i=0;i<2;++i)
			{
				GameObject tmp_ui_info_1P = Common.GetFindGameObj_formPath(_ui_item, "CharaInfo_" + (i + 1) + "p");
				_chara_gauge_demo[i] = Common.Add_OR_GetComponent<CharaGauge2>(tmp_ui_info_1P);
				_chara_gauge_demo[i].Startup(null);
				
			}
			
			
			//フィールドマップのドット絵
			_field_map = Common.GetFindGameObj_formPath(_main_ui, "Footer/FieldMap");
			_field_map_base = Common.GetFindGameObj_formPath(_main_ui, "Footer/FieldMap/map_base");
			_field_map_dot_1p = Common.GetFindGameObj_formPath(_main_ui, "Footer/FieldMap/map_base/1P");
			_field_map_dot_2p = Common.GetFindGameObj_formPath(_main_ui, "Footer/FieldMap/map_base/2P");
			_field_map_dot_ball = Common.GetFindGameObj_formPath(_main_ui, "Footer/FieldMap/map_base/Ball");
			
			
			//フィールドマップの攻撃戦略
			_field_map_strategy_base_R = Common.GetFindGameObj_formPath(_field_map, "arrow_left");
			_field_map_strategy_front_R = Common.GetFindGameObj_formPath(_field_map, "arrow_left/center");
			_field_map_strategy_side_R_upper = Common.GetFindGameObj_formPath(_field_map, "arrow_left/side_left");
			_field_map_strategy_side_R_lower = Common.GetFindGameObj_formPath(_field_map, "arrow_left/side_right");
			
			_field_map_strategy_base_L = Common.GetFindGameObj_formPath(_field_map, "arrow_right");
			_field_map_strategy_front_L = Common.GetFindGameObj_formPath(_field_map, "arrow_right/center");
			_field_map_strategy_side_L_upper = Common.GetFindGameObj_formPath(_field_map, "arrow_right/side_left");
			_field_map_strategy_side_L_lower = Common.GetFindGameObj_formPath(_field_map, "arrow_right/side_right");
			
			// Strategy arrows on the field map are shown only in semi-auto play and hidden
			// otherwise.
			if(IsPlayMode_SemiAuto() == true)
			{
				//攻撃戦略は半自動の時だけ有効
				if(_field_map_strategy_base_L != null)
					_field_map_strategy_base_L.SetActive(true);
				if(_field_map_strategy_base_R != null)
					_field_map_strategy_base_R.SetActive(true);
			}
			else
			{
				if(_field_map_strategy_base_L != null)
					_field_map_strategy_base_L.SetActive(false);
				if(_field_map_strategy_base_R != null)
					_field_map_strategy_base_R.SetActive(false);
			}
			
			//技リストパネル
			_skill_list_panel = Common.GetFindGameObj_formPath(_main_ui, "SkillList");
			
			//スコアボードピリオド時間
			_scorborad_time_obj = Common.GetFindGameObj_formPath(_main_ui, "Footer/Scoreboard_time");
			
			//スコアボード
			_scorborad_L_obj = Common.GetFindGameObj_formPath(_main_ui, "Footer/Scoreboard/left");
			_scorborad_R_obj = Common.GetFindGameObj_formPath(_main_ui, "Footer/Scoreboard/right");
			
			//色替え
			if(_is_second_half == true)
			{
				Common.GetFindGameObj_formPath(_scorborad_L_obj, "score_back_red").SetActive(true);
				Common.GetFindGameObj_formPath(_scorborad_L_obj, "score_back_blue").SetActive(false);
				Common.GetFindGameObj_formPath(_scorborad_R_obj, "score_back_red").SetActive(false);
				Common.GetFindGameObj_formPath(_scorborad_R_obj, "score_back_blue").SetActive(true);
			}
			else
			{
				Common.GetFindGameObj_formPath(_scorborad_L_obj, "score_back_red").SetActive(false);
				Common.GetFindGameObj_formPath(_scorborad_L_obj, "score_back_blue").SetActive(true);
				Common.GetFindGameObj_formPath(_scorborad_R_obj, "score_back_red").SetActive(true);
				Common.GetFindGameObj_formPath(_scorborad_R_obj, "score_back_blue").SetActive(false);
			}
			
			//スペシャルゲージ
			GameObject ball_list  = Common.GetFindGameObj_formPath(_main_ui, "BallList");
			_sp_gauge = ball_list.AddComponent<SkillGauge>();
			_sp_gauge.Startup(this);
			
			
			// Area grids of 11 by 7 cells for each side.
			_player_area_ary = new int[11, 7];
			_enemy_area_ary = new int[11, 7];
			
			
			// Eleven members of each side take the field; the rest of the loaded members stay only
			// in the _all_ arrays.
			int user_num = 11;
			_all_enemy_ary = new Enemy[_load_enemy_data_list.Count];
			_all_player_ary = new Player[_load_player_data_list.Count];
			_enemy_ary = new Enemy[user_num];
			_player_ary = new Player[user_num];
			
			_chara_list = new List<Chara>();
			
			// Create Ball
			_ball = new Ball();
			_ball.Startup(this);
			
			
			// Set Player
			_league_cmd = new LeagueCommand();
			_command_node_org = GameObject.Find("command_node");
			_league_cmd.Startup(this, _command_obj, _command_node_org);
			_command_node_org.SetActive(false);
			
			_spTalkEffectBlue = Resources.Load<Texture2D>("League/effect_sptalk_tex/effect_sptalk_blue");
			_spTalkEffectPink = Resources.Load<Texture2D>("League/effect_sptalk_tex/effect_sptalk_pink");
			
			
			_event_list = new List<EventNode>();

			_status_select = new Panel();
			_status_select.Startup(this, GameObject.Find("status_select"));

			_status1 = new Panel();
			_status1.Startup(this, GameObject.Find("status1"));
			
			_status2 = new Panel();
			_status2.Startup(this, GameObject.Find("status2"));
			
			_status3 = new Panel();
			_status3.Startup(this, GameObject.Find("status3"));

			_status4 = new Panel();
			_status4.Startup(this, GameObject.Find("status4"));

			//ボタンのアクションをセットアップ
			_team_strategy_btn = Common.GetFindGameObj_formPath(_main_ui, "Footer/Tactic/FrontOrSideAttack");
			ButtonAction strategy_btn_di = LeagueUtil.CreateButtonAction(_team_strategy_btn,"se_0003");
			// Each press moves the strategy to the next value given by GetTeamStrategyNext.
			strategy_btn_di.SetActionFunction(() => {
				SetTeamStrategy(GetTeamStrategyNext(_team_strategy), 0, false);
			});

			_sp_action_btn = Common.GetFindGameObj_formPath(_main_ui, "Footer/Tactic/SkillBtn_motionBase");
			ButtonAction sp_action_btn_di = LeagueUtil.CreateButtonAction(_sp_action_btn,"se_0008");
			sp_action_btn_di.SetActionFunction(() => {

				SetEnableSPAction(!IsEnableSPAction(false));
			});
			// Applies the saved special action setting to the button at startup.
			SetEnableSPAction(_is_enable_sp_action);

			//ボタンの表示制御
			if(IsPlayMode_SemiAuto() == false)
			{
				_team_strategy_btn.SetActive(false);
				_sp_action_btn.SetActive(false);
			}
			else
			{
				_team_strategy_btn.SetActive(true);
				_sp_action_btn.SetActive(true);
			}

			_enable_sp_act_btn = new TestButton();
			_enable_sp_act_btn.Startup(this, GameObject.Find("enable_sp_action"));
			_enable_sp_act_btn.GetBtnAction().SetActionFunction(()=>{
				_is_enable_sp_action = !_is_enable_sp_action;
			});
			
			_enable_side_attack = new TestButton();
			_enable_side_attack.Startup(this, GameObject.Find("enable_side_attack"));
			_enable_side_attack.GetBtnAction().SetActionFunction(()=>{
				SetTeamStrategy(GetTeamStrategyNext(_team_strategy), 0, false);
			});

			//EnemyとPlayerをCreate
			List<Chara> tmp_chara_list = new List<Chara>();
			// Formation slots are indexed by i, but the data comes from a reversed index for the
			// first eleven: with 11 on the field, i=0 takes entry 10 and i=10 takes entry 0, while
			// entries from 11 up keep their own index. Each load list must therefore hold at least
			// eleven entries.
			FormationData[] tmp_new_form = GetFormationPosAry_Test(_is_atk_right,false);

			for(int i=0;i<_load_player_data_list.Count;++i)
			{
				Player player = new Player();
				player.Init(this);
				int plyer_idx = (i < 11) ? _player_ary.Length - i - 1 : i;
				player.SetData(_load_player_data_list[plyer_idx]);
				
				Sprite tmp_spt = asset_mgr.Load2_chara_icon<Sprite>(player.GetCharaId() ,player.GetPose() ,player.GetCostume());
				
				Sprite tmp_face_spt = asset_mgr.Load2_chara_league_face<Sprite>(player.GetCharaId() ,"sd_face_00");
				
				player.SetHeadSprite(tmp_face_spt);
				player.SetIconSprite(tmp_spt);
				
				player.member_index = i;
				tmp_chara_list.Add((Chara)player);
				_all_player_ary[i] = player;
				// Only the first eleven are started at a formation slot and added to _chara_list,
				// so players take slots 0 to 10; enemies added next take slots 11 to 21.
				if(i < user_num)
				{
					_all_player_ary[i].Startup(this, tmp_new_form[i]);
					_player_ary[i] = _all_player_ary[i];
					_chara_list.Add(_all_player_ary[i]);
				}
			}
			
			//敵チーム作り直し
			tmp_new_form = GetFormationPosAry_Test(!_is_atk_right,true);
			for(int i=0;i<_load_enemy_data_list.Count;++i)
			{
				Enemy enemy = new Enemy();
				enemy.Init(this);
				
				int enemy_idx = (i < 11) ? _enemy_ary.Length - i - 1 : i;
				
				enemy.SetData(_load_enemy_data_list[enemy_idx]);
				
				Sprite tmp_spt = asset_mgr.Load2_chara_icon<Sprite>(enemy.GetCharaId() ,enemy.GetPose() ,enemy.GetCostume());
				
				Sprite tmp_face_spt = asset_mgr.Load2_chara_league_face<Sprite>(enemy.GetCharaId() ,"sd_face_00");
				
				enemy.SetHeadSprite(tmp_face_spt);
	
				enemy.SetIconSprite(tmp_spt);
				// Every enemy starts with the same fixed condition value.
				enemy.SetCondition(60);
				enemy.member_index = i;
				_all_enemy_ary[i]=enemy;
				tmp_chara_list.Add((Chara)enemy);
				if(i < user_num)
				{
					_all_enemy_ary[i].Startup(this, tmp_new_form[i]);
					_enemy_ary[i] = _all_enemy_ary[i];
					_chara_list.Add(_all_enemy_ary[i]);
				}
			}
			
			
			
			// Four shared uniform sets with ids 1 to 4; each loads its two textures only when
			// requested and otherwise stores two nulls, so each list always holds two entries.
			for(int i=0;i<4;++i)
			{
				List<Texture2D> tmp_uniform_core_tex_list = new List<Texture2D>();
				int uniform_id = i+1;
				if(_is_req_uniform_core_tex_ary[i] == true)
				{
					tmp_uniform_core_tex_list.Add(asset_mgr.Load2_chara_uniform2<Texture2D>(uniform_id, "uniform_00"));
					tmp_uniform_core_tex_list.Add(asset_mgr.Load2_chara_uniform2<Texture2D>(uniform_id, "uniform_01"));
				}
				else
				{
					tmp_uniform_core_tex_list.Add(null);
					tmp_uniform_core_tex_list.Add(null);
				}
				_uniform_core_tex_list[i] = tmp_uniform_core_tex_list;
			}
			//ユニホームのテクスチャを読み込んで他の選手にセットする
			for(int i=0;i<tmp_chara_list.Count;++i)
			{
				Chara t_chara = tmp_chara_list[i];
				if(t_chara.IsUniformCoreTexture() == true)
				{
					continue;
				}
				int uniform_id = t_chara.GetUniformId();
				List<Texture2D> tmp_uniform_core_tex_list = new List<Texture2D>();
				tmp_uniform_core_tex_list.Add(asset_mgr.Load2_chara_uniform2<Texture2D>(uniform_id, "uniform_00"));
				tmp_uniform_core_tex_list.Add(asset_mgr.Load2_chara_uniform2<Texture2D>(uniform_id, "uniform_01"));
				t_chara.SetUniformTextureList(tmp_uniform_core_tex_list);
			}
			
			if(IsTutorial() == false)
			{
				//クッキーデータあり
				string cookie_str = _league_game_data._play_data_str;
				// Saved play data is restored from JSON only outside the tutorial and only when
				// the string is not empty.
				if(!string.IsNullOrEmpty(cookie_str))
				{
					IDictionary tmp_org_dict = Common.JsonData2DictionaryEx(LitJson.JsonMapper.ToObject(cookie_str));
					Load_SaveData(tmp_org_dict as IDictionary<string, object>);
				}
			}

			// In the second half the member change dialog order is raised to 200.
			if(_is_second_half == true)
			{
				//モーダル画面の中に入っていれないように強制的に優先度を上げておく０が優先度100
				_member_change.order = 200;
			}
			//メンバー交代
			string[] btn_str_ary = new string[]{
				"touchArea_left",
				"touchArea_right",
			};
			foreach(string name in btn_str_ary)
			{
				ButtonAction tmp_ba = LeagueUtil.CreateButtonAction(Common.GetFindGameObj_formPath(_main_ui, "Footer/FieldMap/" + name),"se_0001");
				if(tmp_ba != null)
				{
					// The demo is paused while the member change dialog is open and resumed by its
					// close callback; nothing happens while member change is disabled.
					tmp_ba.SetActionFunction(()=>{
						
						if(_is_enable_member_change == true)
						{
							PauseDemo(true);
							_member_change.Open(_all_player_ary, () => {
								PauseDemo(false);
							});
						}
					});
				}
			}
			
			GameObject tmp_back = Common.GetFindGameObj_formPath(_main_ui, "Footer/back");
			if(IsPlayMode_SemiAuto() == true)
			{
				tmp_back.SetActive(true);
			}
			else
			{
				tmp_back.SetActive(false);
			}
			
			//フラグ
			Chara.PLAY_GAME_FLAG play_game_flag = 
				(_is_second_half == true) ? Chara.PLAY_GAME_FLAG._2P_PLAY : Chara.PLAY_GAME_FLAG._1P_PLAY;
			
			// The playing line-ups replace the first-pass arrays, and their members overwrite
			// _chara_list slots 0 to 10 for players and 11 to 21 for enemies, which both arrays
			// must fill with eleven members.
			_player_ary = CreatePlayingPlayerAry();
			for(int i=0;i<11;++i)
			{
				_player_ary[i].SetPlayGame(play_game_flag);
				_chara_list[i] = _player_ary[i];
			}
			_enemy_ary = GetEnemyAry();
			for(int i=0;i<11;++i)
			{
				_enemy_ary[i].SetPlayGame(play_game_flag);
				_chara_list[(i + 11)] = _enemy_ary[i];
			}
			
			// BattleUI Set
			BattleUI battle_ui = Common.Add_OR_GetComponent<BattleUI>(_battle_ui);
			battle_ui.Startup(this);
			
			SkillUI skill_ui = Common.Add_OR_GetComponent<SkillUI>(_skill_ui);
			skill_ui.Startup(this);
			
			// Set Offside Line
			SetTeamStrategy(_team_strategy,0,true);


			Update_ScoreBoard();
			
			Common.Log("game_start:------------------------------");
			for(int i=0;i<_player_ary.Length;++i){
				Common.Log("game_start:------------player------------------");
				LeagueUtil.SetLogBaseInfo(_player_ary[i]);
			}
			Common.Log("game_start:------------------------------");
			for(int i=0;i<_enemy_ary.Length;++i){
				Common.Log("game_start:----------enemy--------------------");
				LeagueUtil.SetLogBaseInfo(_enemy_ary[i]);
			}
			
		}
		
		
		/// <summary>
		/// Loads league SEs and starts exactly one game coroutine chosen by mode. The tutorial
		/// takes two coroutines and takes priority over the demo player modes; the normal game loop
		/// is the default.
		/// </summary>
		private void Startup()
		{
			InitLeagueSe();
			
			if(_is_tutorial_mode == true)
			{
				StartCoroutine(Update_GameProc_tutorial());
				StartCoroutine(Update_GameProc_tutorial2());
			}
			else
			{
				switch(_demo_player_mode)
				{
				case DEMO_PLAYER_MODE.DEMO_PLAYER:
					StartCoroutine(Update_GameProc_DemoPlayer());
					break;
				case DEMO_PLAYER_MODE.FATE_PLAYER:
					StartCoroutine(Update_GameProc_DemoFatePlayer());
					break;
				default:
					StartCoroutine(Update_GameProc());
					break;
				}
			}
			tmp_setup_debug_btn();
			//SP技の連携解説
			SetCommentaryText(0, string.Empty);
			SetCommentaryText(1, string.Empty);
			// Set last, after the coroutines are started and the commentary is cleared.
			_is_setup = true;
		}

		public bool IsDemoPlayerMode()
		{
			return (_demo_player_mode != DEMO_PLAYER_MODE.NONE);
		}

		/// <summary>
		/// A skipped game only sends an empty result request. A cancelled scene returns before
		/// saving settings or sending any request, so IsEndSceneOK then depends on whatever
		/// requests _http_loader already holds.
		/// </summary>
		public override void StartEndScene()
		{
			base.StartEndScene();

			if(_league_game_data.IsSkipGamePlayMode() == true)
			{
				tmp_EndTicketSkipGame();
				return;
			}


			if(_scnene_cancel == true)
			{
				return;
			}
			GameLib.LocalData local_data = GameLib.GameMgr.GetInstance().Loacl_data;

			// Current speed, special action and strategy are saved so the next InitScene starts
			// with them.
			local_data._league_hi_speed_mode = IsHiSpeedMode();
			local_data._league_enable_sp_action = IsEnableSPAction(false);
			local_data._league_team_strategy = GetTeamStrategy(0);

			local_data.Save();

			Common.Log(string.Format("game_end:cnt={0}:formation_id=[1P:{1},2P:{2}]",
				_debug_play_cnt,
				_player_ary[0].GetFormationData().GetFormationId(),
				_enemy_ary[0].GetFormationData().GetFormationId()
			));

			// The tutorial always sends the final result. A second half sends it only when no PK
			// manager exists, and any other case sends the first-half data.
			if(IsTutorial() == true)
			{
				tmp_EndSecondHalfGame();
			}
			else if(_is_second_half == true)
			{
				//後半終了
				if(_pk_manager == null)
				{
					//PK戦は実際の試合が終わっていないので終了しない
					tmp_EndSecondHalfGame();
				}
			}
			else
			{
				tmp_EndFirstHalfGame();
			}

		}

		private void tmp_EndTicketSkipGame()
		{
			
			// The request body is empty; the request still uses the "LeagueGame2" key that
			// IsEndSceneOK reads.
			HttpLoader loader = _http_loader;
			
			Dictionary<string, object> send = new Dictionary<string, object>();
			
			loader.Startup();
			
			loader.AddRequest("LeagueGame2",
			                  Common.GetWebServerURL("web/league2/exe_result_league_game.php"),
			                  send,
			                  HttpRequest2.SIMPLE_MODE.NONE,
			                  true);
			loader.StartRequest();
		}

		private void tmp_EndFirstHalfGame()
		{
			Dictionary<string, object> post_param = new Dictionary<string, object>();
			
			
			//データをDictionaryにして送る
			IDictionary tmp_dict = CreateDictionary(0,0,true,false,true);
			
			string tmp_str = Common.ConvertObjectToJsonStr(tmp_dict);
			post_param.Add("play_data_str", tmp_str);

			post_param.Add("cheat_result", _cheat_result);
			post_param.Add("cheat_result_msg", _cheat_result_msg);
			// The halftime skip flag is sent as 1 or 0.
			post_param.Add("is_halftime_skip", (_is_halftime_skip == true)?1:0);

			Common.Log(string.Format("game_end:前半終了:cnt={0}:{1}-{2}",
				_debug_play_cnt,
				_score_1p,
				_score_2p));
			_http_loader.Startup();
			_http_loader.AddRequest("LeagueGame2",
			                        Common.GetWebServerURL("web/league2/exe_end_first_half.php"),
			                        post_param,
			                        HttpRequest2.SIMPLE_MODE.NONE,
			                        true);
			
			_http_loader.StartRequest();
		}

		private void tmp_EndSecondHalfGame()
		{
			//リザルトを送る

			int result_type = Def.RESULT_VAL_NONE;

			// 1P score against 2P score decides win, draw or loss, and a draw is settled by the PK
			// result.
			if(_score_1p > _score_2p)
			{
				//勝利
				result_type = Def.RESULT_VAL_WIN;
				Common.Log(string.Format("game_end:後半終了:cnt={0}:勝利:{1}-{2}",
					_debug_play_cnt,
					_score_1p,
					_score_2p));
			}
			else if(_score_1p == _score_2p)
			{
				//スコアが同じ場合はPKで決着をつける

				if(_pk_manager.result == 0 && _pk_manager.first_player == true||
				   _pk_manager.result == 1 && _pk_manager.first_player == false)
				{
					result_type = Def.RESULT_VAL_PK_WIN;
				
					Common.Log(string.Format("game_end:後半終了:cnt={0}:勝利PK:{1}-{2}",
						_debug_play_cnt,
						_score_1p,
						_score_2p));
				}
				else
				{
					result_type = Def.RESULT_VAL_PK_LOSE;
				
					Common.Log(string.Format("game_end:後半終了:cnt={0}:敗北PK:{1}-{2}",
						_debug_play_cnt,
						_score_1p,
						_score_2p));
				}
				Common.Log("[RESULT:" + result_type + "]");
			}
			else
			{
				result_type = Def.RESULT_VAL_LOSE;
				Common.Log(string.Format("game_end:後半終了:cnt={0}:敗北:{1}-{2}",
					_debug_play_cnt,
					_score_1p,
					_score_2p));
			}
			// Counts finished matches for the log lines only.
			++_debug_play_cnt;

			//送信データ
			Dictionary<string, object> post_param = new Dictionary<string, object>();
			post_param.Add("result",result_type);
			post_param.Add("score", string.Format("{0}-{1}", _score_1p, _score_2p));
			post_param.Add("cheat_result", _cheat_result);
			post_param.Add("cheat_result_msg", _cheat_result_msg);
			post_param.Add("league_key_id", League.StdLeague.GetLeagueKeyId());

			//データをDictionaryにして送る
			IDictionary tmp_dict = CreateDictionary(0,0,true,false,true);
			
			string tmp_str = Common.ConvertObjectToJsonStr(tmp_dict);
			post_param.Add("play_data_str", tmp_str);

			//見ている選手など
			Dictionary<int, int> tmp_man_cnt = new Dictionary<int, int>();
			string fan_info_str = string.Empty;
			string shoot_info_str = string.Empty;
			string skill_info_str = string.Empty;
			Dictionary<int, int> tmp_skill_cnt = new Dictionary<int, int>();
			//後半1Pの選手情報
			for(int i=0;i<_all_player_ary.Length;++i)
			{
				
				Chara tmp_chara = _all_player_ary[i];
				// Statistics use the string format "|a,b|" per entry, joined with no separator,
				// for example "|12,30||15,8|" for two members.
				fan_info_str += string.Format("|{0},{1}|",tmp_chara.GetManId(),tmp_chara.GetFan());
				//シュートカウント
				shoot_info_str += string.Format("|{0},{1},{2}|",tmp_chara.GetManId(),tmp_chara.GetShootCnt(),tmp_chara.GetShootSuccessCnt());
				
				if(tmp_man_cnt.ContainsKey(tmp_chara.GetManId()) == true)
				{
					tmp_man_cnt[tmp_chara.GetManId()]++;
				}
				else
				{
					tmp_man_cnt[tmp_chara.GetManId()] = 1;
				}

				//ゲス技
				foreach(SkillData skill_data in tmp_chara.GetActiveTypeSkillList())
				{
					SkillDataActive active_data = skill_data.ActiveData;
					if(active_data.GetUseCount() > 0)
					{
						if(tmp_skill_cnt.ContainsKey(active_data._skill_id) == false)
						{
							tmp_skill_cnt[active_data._skill_id] = 0;
						}
						tmp_skill_cnt[active_data._skill_id] += active_data.GetUseCount();
					}
				}
			}
			//前半のみの選手情報(後半交代で抜けた子)
			for(int i=0;i<_first_half_only_player_list.Count;++i)
			{
				
				Chara tmp_chara = _first_half_only_player_list[i];
				fan_info_str += string.Format("|{0},{1}|",tmp_chara.GetManId(),tmp_chara.GetFan());
				
				if(tmp_man_cnt.ContainsKey(tmp_chara.GetManId()) == true)
				{
					tmp_man_cnt[tmp_chara.GetManId()]++;
				}
				else
				{
					tmp_man_cnt[tmp_chara.GetManId()] = 1;
				}
			}
			post_param.Add("fan", fan_info_str);
			post_param.Add("shoot_info", shoot_info_str);
			string field_str = string.Empty;
			// Sends every member's play flag, including those who never took the field.
			foreach(Chara tmp_chara in _all_player_ary)
			{
				field_str += string.Format("|{0},{1}|",tmp_chara.GetManId(),tmp_chara.GetPlayGame());
			}
			post_param.Add("field_flg", field_str);
			
			//スキル統計
			if(tmp_skill_cnt.Count > 0)
			{
				string skill_str = string.Empty;
				foreach(int skill_id in tmp_skill_cnt.Keys)
				{
					skill_str += string.Format("|{0},{1}|",skill_id,tmp_skill_cnt[skill_id]);
				}
				post_param.Add("use_skill", skill_str);
			}

			// The PK result string is sent only when a PK shootout took place.
			if(_pk_manager != null)
			{
				post_param.Add("pk_result", _pk_manager.GetResultStr());
			}

			
			_http_loader.Startup();
			_http_loader.AddRequest("LeagueGame2",
			                        Common.GetWebServerURL("web/league2/exe_result_league_game.php"),
			                        post_param,
			                        HttpRequest2.SIMPLE_MODE.NONE,
			                        true);
			
			_http_loader.StartRequest();

			
		}


		/// <summary>
		/// Returns false until every HTTP request has finished. After that, the reply to
		/// "LeagueGame2" is stored as the league result only for a second half without PK, or for
		/// the tutorial outside the second half; a first-half reply is not read here.
		/// </summary>
		public override bool IsEndSceneOK()
		{
			bool is_ok = _http_loader.IsCmpAll();

			if(is_ok == true)
			{
				if(_is_second_half == true)
				{
					if(_pk_manager == null)
					{
						//後半終了
						Dictionary<string, object> tmp_ref_dict = _http_loader.GetResponceData("LeagueGame2");
						League.StdLeagueResult.SetLeagueResultDBData(tmp_ref_dict);

					}
				}
				else if(IsTutorial() == true)
				{
					//後半終了
					Dictionary<string, object> tmp_ref_dict = _http_loader.GetResponceData("LeagueGame2");
					League.StdLeagueResult.SetLeagueResultDBData(tmp_ref_dict);
				}
			}

			return is_ok;
		}
	}
}
