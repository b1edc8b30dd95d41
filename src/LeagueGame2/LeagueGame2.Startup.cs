/*
 * Holds the league match manager's search helpers over the two on-field team arrays, the handling
 * of the one demo that plays at a time, the left and right commentary panels, and the pre-match
 * loading. tmp_pre_startup runs two coroutine steps in a fixed order, and each step is skipped
 * once _scnene_cancel is set. Step 1_1 gets the match start response, either from the server or as
 * handed over by the select scene, and copies its settings into fields. Step 1_2 reads the demo
 * lists and command data, numbers and dresses the characters, and starts the asset loads. It waits
 * for those loads, builds the member change panel, and only then sets _is_pre_setup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using LitJson;
using GameLib;
using League;

namespace LeagueGame2
{
	public partial class LeagueGame2 : CommonManager
	{
		#region 便利関数テスト

		/// <summary>
		/// 指定した座標から近い味方か敵を探す
		/// </summary>
		/// <param name="pos">Position.</param>
		/// <param name="is_enemy">If set to <c>true</c> is_enemy.</param>
		public Chara GetFind_NearActionChara_Pos(Vector2 pos, bool is_enemy, params Chara[] exclusion_chara_ary)
		{
			// Scans the chosen team and keeps the nearest character that passes both filters.
			// Returns null when the team is empty, when all are excluded, or when none can act.
			Chara near_chara = null;
		  float near_length = 0.0f;
			Chara[] r_ary;

		  if (is_enemy) {
		    r_ary = _enemy_ary;
			} else {
		    r_ary = _player_ary;
			}

			for (int i=0; i<r_ary.Length; i++) {
				Chara t_chara = r_ary[i];

		    // Each candidate is checked by reference against every excluded character. Passing no
		    // exclusions leaves the params array empty rather than null.
		    bool is_exclusion = false;
		    for (int j=0; j<exclusion_chara_ary.Length; j++) {
		      if (exclusion_chara_ary[j] == t_chara) {
			      is_exclusion = true;
			      break;
			    }
		    }
		    if (is_exclusion) {
		      continue;
		    }

		    // Characters whose IsAction is false are skipped, so any result is one that can act.
		    if (t_chara.IsAction() == false) {
		      continue;
		    }

		    // Squared distances give the same order as real distances, so no square root is
		    // needed.
		    float dist_sqr = Common.GetCalcPointLengthSqr(pos, t_chara._pos);
		    // Using <= keeps the earlier character on a tie, so of two at equal distance the lower
		    // array index wins.
		    if ( (near_chara != null) && (near_length <= dist_sqr) ) {
					continue;
				}

				near_chara = t_chara;
			  near_length = dist_sqr;
			}

			return near_chara;
	  }

		/// <summary>
		/// 指定した方向に一番近い味方か敵を探す
		/// </summary>
		/// <param name="dir">Dir.</param>
		/// <param name="is_enemy">If set to <c>true</c> is_enemy.</param>
	  public Chara GetFind_NearChara_Dir(Chara my_chara, Vector2 dir, bool is_enemy)
	  {
			// Unlike the position search, this one does not check IsAction. It drops my_chara
			// itself and anyone my_chara.IsDir rejects for dir. It then keeps the nearest by
			// squared distance from my_chara, with the earlier index winning ties, or returns
			// null.
			Chara near_chara = null;
		  float near_length = 0.0f;
		  Chara[] r_ary;

		  if (is_enemy) {
		    r_ary = _enemy_ary;
		  } else {
		    r_ary = _player_ary;
		  }

		  Vector2 pos = my_chara._pos;

		  for (int i=0; i<r_ary.Length; i++) {
		    Chara t_chara = r_ary[i];
		    if (my_chara == t_chara) {
		      continue;
		    }

		    if (my_chara.IsDir(t_chara._pos, dir) == false) {
		      continue;
		    }

		    float dist_sqr = Common.GetCalcPointLengthSqr(pos, t_chara._pos);
		    if ( (near_chara != null) && (near_length <= dist_sqr) ) {
		      continue;
		    }

		    near_chara = t_chara;
		    near_length = dist_sqr;
		  }

		  return near_chara;
	  }

	  /// <summary>
    /// 円の中にいる味方か敵の数を調べる
    /// </summary>
    /// <param name="pos">Position.</param>
    /// <param name="r">Radius.</param>
    /// <param name="is_enemy">If set to <c>true</c> is_enemy.</param>
    /// <returns>The cnt chara from circle.</returns>
    public int GetCntChara_FromCircle(Vector2 pos, float r, bool is_enemy)
    {
      // Counts characters of one team that can act and whose position passes
      // Common.IsHitCircle2Point for the circle at pos with radius r. Gives 0 for an empty team or
      // when none qualify.
      int cnt = 0;
      Chara[] find_ary = null;

      if (is_enemy) {
        find_ary = _enemy_ary;
      } else {
        find_ary = _player_ary;
      }

      for (int i=0; i<find_ary.Length; i++) {
        Chara t_chara = find_ary[i];

        if (t_chara.IsAction() == false) {
          continue;
        }

        if (Common.IsHitCircle2Point(pos, r, t_chara._pos)) {
          cnt++;
        }
      }

      return cnt;
    }
		
		
		#endregion
		#region デモ管理

		/// <summary>
		/// 現在のデモを設定
		/// </summary>
		/// <param name="demo">Demo.</param>
		public void SetNowDemo(LeagueDemoPlayer demo)
		{
			_now_demo = demo;
		}

		/// <summary>
    /// 現在のデモを取得
    /// </summary>
    public LeagueDemoPlayer GetNowDemo()
		{
			return _now_demo;
		}

		/// <summary>
    /// 現在のデモを再生中止
    /// </summary>
    public void PauseDemo(bool enable=true)
    {
		  // With no current demo this does nothing, so it can be called at any time.
		  if (_now_demo == null) {
		    return;
		  }
		  _now_demo.PauseDemo(enable);
    }

		/// <summary>
		/// 新しくデモを再生
		/// </summary>
		/// <param name="demo">Demo.</param>
		public void PlayDemo(LeagueDemoPlayer demo)
		{
			// The previous demo is released first before the new one becomes current and starts.
			// Because is_force is false here, it is queued for delayed clearing.
			ClearNowDemo();
			SetNowDemo(demo);
			demo.PlayDemo();
		}

		/// <summary>
		/// 現在のデモをクリア
		/// </summary>
		public void ClearNowDemo(bool is_force=false)
		{
			// With is_force the demo is cleared at once. Otherwise it goes onto
			// _demo_del_data_list, and DeleteDemo_funeral clears it when its countdown runs out,
			// so a demo just replaced is not torn down in the same step. Either way _now_demo ends
			// up null.
			if (_now_demo != null) {
				Common.Log("del:" + _now_demo.GetDebugBaseStr());
				if (is_force) {
					_now_demo.Clear();
				} else {
					_demo_del_data_list.Add( new DEMO_DEL_DATA(_now_demo) );
				}
				_now_demo = null;
			}
    }
    
    /// <summary>
		/// デモ削除処理
		/// </summary>
		protected void DeleteDemo_funeral()
		{
			// Called from UpdateDemo on each update. Every queued entry loses one from cnt and is
			// cleared and removed at zero or below. i advances only when nothing was removed,
			// because RemoveAt shifts the next entry into slot i.
			int i = 0;
			while (i < _demo_del_data_list.Count) {
				DEMO_DEL_DATA t_data = _demo_del_data_list[i];
				t_data.cnt--;
				if (t_data.cnt <= 0) {
					t_data.demo.Clear();
					_demo_del_data_list.RemoveAt(i);
				} else {
		      i++;
		    }
			}
		}

		#endregion
		#region コメンタリ

		/// <summary>
		/// コメンタリを指定
		/// time が負の場合は 150
		/// </summary>
		public void SetCommentary(int no, string msg, int anim_no, int time)
		{
			// A time of 0 leaves the countdown idle, so the text stays until something replaces
			// it.
			if (time < 0) {
				time = 150;
			}
			// Sets the character animation first and then restarts the text slide-in for side no
			// (0 is left, anything else is right). It then writes the message and starts the
			// countdown that UpdateCommentary uses to clear it.
			SetCommentaryAnim(no, anim_no);
			GameObject p_obj = Common.GetFindGameObj_formPath(_commentary_obj[no], "motion_base/text_comment");
		  Animator anim = p_obj.GetComponent<Animator>();
			if (anim != null) {
				if (no == 0) {
					anim.Play("CommentaryText-in");
				} else {
					anim.Play("CommentaryText_right--in");
				}
			}
			SetCommentaryText(no, msg);
			_commentary_cnt_ary[no] = time;
		}
		

		/// <summary>
		/// コメンタリのアニメ
		/// </summary>
		/// <param name="no">No.</param>
		/// <param name="anim_no">Anim no.</param>
		public void SetCommentaryAnim(int no, int anim_no)
		{
			// anim_no indexes these five entries, so it must be 0 to 4. The left and right tables
			// differ only in their last entry, which names the side.
			string[] left_anim_ary = {
				"Commentary--default-normal",
				"Commentary--default-jump",
				"Commentary--large1-jump",
				"Commentary--large2-jump",
				"Commentary--large3-leftChara-jump",
			};

			string[] right_anim_ary = {
				"Commentary--default-normal",
				"Commentary--default-jump",
				"Commentary--large1-jump",
				"Commentary--large2-jump",
				"Commentary--large3-rightChara-jump",
			};

			GameObject p_obj = Common.GetFindGameObj_formPath(_commentary_obj[no], "chara_position/Mask/motion_base/chara");
			Animator anim = p_obj.GetComponent<Animator>();
			string anim_name;
			if (no == 0) {
				anim_name = left_anim_ary[anim_no];
			} else {
				anim_name = right_anim_ary[anim_no];
			}
			if (anim != null) {
				anim.Play(anim_name);
			}
		}
		
		/// <summary>
    /// 移動した回数を得る
    /// </summary>
    public float GetMoveCnt()
    {
      // _move_cnt counts the frames of the current turn's move phase; tmp_TurnProc resets it at
      // the start of that phase.
      return _move_cnt;
    }

		/// <summary>
    /// 初回の移動かどうか
    /// </summary>
    public bool IsFirstMove()
    {
      // True from a kick off until the end of the next move phase.
      return _is_first_move;
    }

    /// <summary>
    /// コメンタリ用テキストを設定
    /// </summary>
    /// <param name="no">No.</param>
    /// <param name="msg">Message.</param>
    public void SetCommentaryText(int no, string msg)
    {
      GameObject p_obj = Common.GetFindGameObj_formPath(_commentary_obj[no], "motion_base/text_comment");
      TextUnit tu = p_obj.GetComponent<TextUnit>() as TextUnit;

      tu._text = msg;
    }

    /// <summary>
    /// コメント関連の更新処理
    /// </summary>
    public void UpdateCommentary()
    {
	    // There is one countdown per panel, and only positive values tick. Reaching zero resets
	    // that side to animation 0 and empties its text, while an idle slot at 0 is left alone.
	    for (int i = 0; i < _commentary_cnt_ary.Length; i++) {
		    if (_commentary_cnt_ary[i] > 0) {
		      _commentary_cnt_ary[i]--;
		      if (_commentary_cnt_ary[i] <= 0) {
		        SetCommentaryAnim(i, 0);

		        SetCommentaryText(i, string.Empty);
		      }
		    }
	    }
	  }

		#endregion
		#region ロード

		/// <summary>
		/// サーバ等から来たレスポンスからディクショナリを作成
		/// </summary>
		/// <returns>The dic data from respons.</returns>
		/// <param name="res_key">Res key.</param>
		private Dictionary<string, object> tmp_get_dic_data_from_respons(string res_key, HttpLoader http_loader)
		{
			// Reads the raw response stored under res_key and decrypts it with
			// TextUtil.DecryptText. Common.JsonData2DictionaryEx then turns the JSON into nested
			// dictionaries.
			int nanonashi;
			string enc_text = http_loader.GetResponceData_SimpleMode(res_key);
			string cmd_data_str = TextUtil.DecryptText(enc_text, "YOUR_DECRYPT_KEY", out nanonashi);

			Dictionary<string, object> ret_dic = Common.JsonData2DictionaryEx(JsonMapper.ToObject(cmd_data_str), null);

			return ret_dic;
		}

		/// <summary>
		/// ファイルパスからディクショナリを作成
		/// </summary>
		/// <returns>The dic data from file.</returns>
		/// <param name="file_path">File path.</param>
		private Dictionary<string, object> tmp_get_dic_data_from_file(string file_path)
		{
			int nanonashi;
			// Follows the same path as the response version, but the encrypted text comes from a
			// local file.
			string cmd_data_str = TextUtil.LoadTextFile_Cryptography(file_path, "YOUR_DECRYPT_KEY", out nanonashi);

			Dictionary<string, object> ret_dic = Common.JsonData2DictionaryEx(JsonMapper.ToObject(cmd_data_str), null);

      return ret_dic;
		}

		/// <summary>
		/// サーバ等から来たコマンドデータを追加
		/// </summary>
		/// <param name="cmd_data_key">Cmd data key.</param>
		private void tmp_add_cmd_data_from_respons(string cmd_data_key, HttpLoader http_loader)
		{
			// The parsed command data is handed to _demo_data_mgr. Callers clear its command data
			// first with ClearCmdData.
			Dictionary<string, object> dic_data = tmp_get_dic_data_from_respons(cmd_data_key, http_loader);
			_demo_data_mgr.SetMetaData_from_CommandData(dic_data);
		}

		/// <summary>
		/// ファイルパスからコマンドデータを追加
		/// </summary>
		/// <param name="file_path">File path.</param>
		private void tmp_add_cmd_data_from_file(string file_path)
		{
			Dictionary<string, object> dic_data = tmp_get_dic_data_from_file(file_path);
			_demo_data_mgr.SetMetaData_from_CommandData(dic_data);
		}

		/// <summary>
		/// キャラidリストを追加
		/// </summary>
		private void tmp_AddCharaIdList(ref List<int> ref_chara_id_list, List<StdChara.CharaDataEx> chara_data_ex_list)
		{
			// Appends ids in list order and keeps duplicates.
			foreach (StdChara.CharaDataEx chara_data_ex in chara_data_ex_list) {
				int chara_id = chara_data_ex._chara_id;
				ref_chara_id_list.Add(chara_id);
			}
		}

		/// <summary>
		/// キャラデータ群を元にロード処理
		/// </summary>
		private void tmp_StartLoadLeagueChara(List<StdChara.CharaDataEx> chara_data_ex_list, bool is_enemy)
		{
			GameAssetMgr asset_mgr = GameAssetMgr.GetInstance();

			// Icons are requested for every enemy, but on the player side only for rental
			// characters. The cut-in and both voice sets are requested for everyone.
			foreach (StdChara.CharaDataEx t_data in chara_data_ex_list) {
				int chara_id = t_data._chara_id;
				int pose = t_data._pose;
				int costume = t_data._costume;

				if (is_enemy) {
					asset_mgr.StartLoadAsset_CharaIcon(this, chara_id, pose, costume, ASSET_KEY);
				} else if (t_data.IsRental) {
					asset_mgr.StartLoadAsset_CharaIcon(this, chara_id, pose, costume, ASSET_KEY);
				}

				int costume_for_cutin = costume;
				// An enemy with costume 0 asks for cut-in costume 99 instead. The other loads keep
				// the costume from the data.
				if (is_enemy && costume == 0) {
					costume_for_cutin = 99;
				}

				asset_mgr.StartLoadAsset_CharaCutin_ToDisk(t_data._chara_id, t_data._pose, costume_for_cutin, ASSET_KEY);
				asset_mgr.StartLoadAsset_CharaVoice(this, chara_id, 2, ASSET_KEY);
				asset_mgr.StartLoadAsset_CharaVoice3(this, chara_id, costume, ASSET_KEY);
			}
		}

		/// <summary>
		/// 事前セットアップ
		/// </summary>
		/// <returns>The pre startup.</returns>
		private IEnumerator tmp_pre_startup()
		{
			// Step 1_2 uses fields that step 1_1 fills, so the order is fixed. Each step checks
			// _scnene_cancel because step 1_1 can set it to abort.
			if (!_scnene_cancel) {
				yield return StartCoroutine(tmp_pre_startup_step1_1());
			}
			if (!_scnene_cancel) {
				yield return StartCoroutine(tmp_pre_startup_step1_2());
			}
		}

		/// <summary>
		/// 事前セットアップ
		/// </summary>
		/// <returns>The pre startup.</returns>
		private IEnumerator tmp_pre_startup_step1_1()
		{
			GameMgr game_mgr = GameMgr.GetInstance();
			GameAssetMgr asset_mgr = GameAssetMgr.GetInstance();
			AudioManager audio_mgr = AudioManager.GetInstance();


			// Each step uses a fresh loader, so responses from one step are not mixed with the
			// next.
			_http_loader = new HttpLoader();
			_http_loader.Startup();

			// The SE master data must load first. On failure the error panel is shown and the
			// scene is cancelled before any request is sent.
			if (LoadLeagueSeDataM() == false) {
			  game_mgr.StartErrorPanel_gotoTop(2000);
				_scnene_cancel = true;
				yield break;
			}

			bool is_http_req = false;
			// The tutorial always requests its own endpoint. Otherwise a response already
			// submitted by the select scene is reused and then cleared, so it is used only once.
			// Only when there is none is the continue endpoint requested, with the pending
			// half-time change query.
			if (IsTutorial()) {
				_http_loader.AddRequest("exe_start_league", Common.GetWebServerURL("web/league2/exe_start_league_tutorial.php"), null, HttpRequest2.SIMPLE_MODE.NONE, true);
				is_http_req = true;
			} else {
				if (League2Select.Main_League2Select.IsSubmitRespons()) {
					_exe_start_league_res = League2Select.Main_League2Select.GetSubmitRespons();
					League2Select.Main_League2Select.ClearSubmitRespons();
				} else {
					_http_loader.AddRequest("exe_start_league", Common.GetWebServerURL("web/league2/exe_start_league_continue.php"), Team.HarfTimeEditManager.PopChangeQuery(), HttpRequest2.SIMPLE_MODE.NONE, true);
					is_http_req = true;
				}

				
			}

			if (is_http_req) {
				_http_loader.StartRequest();
				// Waits one frame at a time until every queued request completes.
				while (_http_loader.IsCmpAll() == false) {
					yield return null;
				}

				//リクエスト
				_exe_start_league_res = _http_loader.GetResponceData("exe_start_league");
			}
			
			//デモデータ管理初期化
			_demo_data_mgr.Startup(this);

			// league_game_data fills _league_game_data. When it reports that game play is skipped,
			// the scene goes straight to the result and startup stops.
			if (_exe_start_league_res.ContainsKey("league_game_data")) {
				_league_game_data.SetData_fromMetaObj((IDictionary<string,object>)_exe_start_league_res["league_game_data"]);
			}

			if (_league_game_data.IsSkipGamePlayMode()) {
				_scnene_cancel = true;
				FadeManager.GetInstance().LoadLevel("league2_result", 0.0f, 0.0f);
				yield break;
			}

			// Both deck lists are rebuilt from the response. Null entries are skipped, and each
			// entry is parsed in league mode.
			_load_my_deck_chara_data_list.Clear();
			if (_exe_start_league_res.ContainsKey("my_deck_chara_data_ex_meta_ary")) {
				IDictionary<string, object> work_ary = (IDictionary<string, object>)_exe_start_league_res["my_deck_chara_data_ex_meta_ary"];
				foreach (KeyValuePair<string, object> node in work_ary) {
					if (node.Value == null) {
						continue;
					}
					StdChara.CharaDataEx chara_data_ex = new StdChara.CharaDataEx((Dictionary<string, object>)node.Value, is_league_mode:true);
					_load_my_deck_chara_data_list.Add(chara_data_ex);
				}
			}

			_load_tgt_deck_chara_data.Clear();
			if (_exe_start_league_res.ContainsKey("tgt_deck_chara_data_ex_meta_ary")) {
				IDictionary<string, object> work_ary = (IDictionary<string, object>)_exe_start_league_res["tgt_deck_chara_data_ex_meta_ary"];
				foreach (KeyValuePair<string, object> node in work_ary) {
					if (node.Value == null) {
						continue;
					}
					StdChara.CharaDataEx chara_data_ex = new StdChara.CharaDataEx((Dictionary<string, object>)node.Value, is_league_mode:true);
					_load_tgt_deck_chara_data.Add(chara_data_ex);
				}
			}

			// The commentary character ids and type read here pick the command data file that step
			// 1_2 requests.
			Dictionary<string, object> league_info_data = (Dictionary<string, object>)_exe_start_league_res["league_info_data"];
			if (league_info_data.ContainsKey("cmt_left_chara_id")) {
				_commentary_chara_id_ary[0] = int.Parse(league_info_data["cmt_left_chara_id"].ToString());
			}
			if (league_info_data.ContainsKey("cmt_right_chara_id")) {
				_commentary_chara_id_ary[1] = int.Parse(league_info_data["cmt_right_chara_id"].ToString());
			}
			if (league_info_data.ContainsKey("cmt_type")) {
				_commentary_type = int.Parse(league_info_data["cmt_type"].ToString());
			}
			if (league_info_data.ContainsKey("league_bg_id")) {
				_league_bg_id = int.Parse(league_info_data["league_bg_id"].ToString());
			}

			if (_exe_start_league_res.ContainsKey("league_man_id")) {
				_league_man_id = _exe_start_league_res["league_man_id"].ToString();
			}
			if (_exe_start_league_res.ContainsKey("game_play_mode")) {
				SetLeaguePlayMode((LEAGUE_PLAY_MODE)(int.Parse(_exe_start_league_res["game_play_mode"].ToString())));
			}

			// The tutorial forces manual play after the server's mode has been applied, so the
			// server value never wins there.
			if (IsTutorial()) {
				//チュートリアルはマニュアル
				SetLeaguePlayMode(LEAGUE_PLAY_MODE.MANUAL);
			}

			if (_exe_start_league_res.ContainsKey("league_ai_lv")) {
				_league_ai_lv = int.Parse(_exe_start_league_res["league_ai_lv"].ToString());
			}

			if (_exe_start_league_res.ContainsKey("league_ai_skill_use_per")) {
				_ai_skill_use_per = int.Parse(_exe_start_league_res["league_ai_skill_use_per"].ToString());
			}

			// Server rates are whole percentages, so 80 becomes 0.8f. A missing key keeps the
			// default 1.0f.
			if (_exe_start_league_res.ContainsKey("stamina_rate_1p")) {
				_stamina_rate_1p = int.Parse(_exe_start_league_res["stamina_rate_1p"].ToString()) * 0.01f;
			}

			if (_exe_start_league_res.ContainsKey("stamina_rate_2p")) {
				_stamina_rate_2p = int.Parse(_exe_start_league_res["stamina_rate_2p"].ToString()) * 0.01f;
			}

			if (_exe_start_league_res.ContainsKey("league_union_data")) {
				_league_data = LeagueUnionData_Base.Create_fromMetaObj((Dictionary<string, object>)_exe_start_league_res["league_union_data"]);
			}
			
			if (_exe_start_league_res.ContainsKey("league_key_id")) {
				StdLeague.SetLeagueKeyId( int.Parse(_exe_start_league_res["league_key_id"].ToString()) );
			}
			
			if (_exe_start_league_res.ContainsKey("league_rand_seed")) {
				_rand.SetRandSeed(int.Parse(_exe_start_league_res["league_rand_seed"].ToString()));
			}

			// The server flag switches the action point display on or off. Demo player mode then
			// turns it on regardless of that flag.
			if (_exe_start_league_res.ContainsKey("is_action_point")) {
				int is_action_point = int.Parse(_exe_start_league_res["is_action_point"].ToString());
				if (is_action_point != 0) {
					//リーグに使用する
					_action_point_obj.SetEnable(true);
				} else {
					//リーグに使用しない
					_action_point_obj.SetEnable(false);
				}
			}
			if (IsDemoPlayerMode()) {
				_action_point_obj.SetEnable (true);
			}

			if (_exe_start_league_res.ContainsKey("action_point_rate")) {
				_action_point_obj.SetActionPointRate(float.Parse(_exe_start_league_res["action_point_rate"].ToString()));
			}

			if (_exe_start_league_res.ContainsKey("bgm_name")) {
				_bgm_name = _exe_start_league_res["bgm_name"].ToString();
			}

			_team_btl_data_i = null;
			if (_exe_start_league_res.ContainsKey("team_btl_data_i")) {
				_team_btl_data_i = new TeamBtlDataI();
				_team_btl_data_i.SetData_fromMetaObj((IDictionary<string,object>)_exe_start_league_res["team_btl_data_i"]);
			}

			_team_btl_data_w = null;
			if (_exe_start_league_res.ContainsKey("team_btl_data_w")) {
				_team_btl_data_w = new TeamBtlDataW();
				_team_btl_data_w.SetData_fromMetaObj((IDictionary<string,object>)_exe_start_league_res["team_btl_data_w"]);
			}

			//ゲームの試合情報から、ホストが後半かどうか判定
			League2GameData league_game_data = new League2GameData();
			// league_game_data is parsed again into a local copy to set the half. In the second
			// half _is_atk_right becomes false; in the first it becomes true. Without the key both
			// flags keep their current values.
			if (_exe_start_league_res.ContainsKey("league_game_data")) {
				league_game_data.SetData_fromMetaObj((IDictionary<string,object>)_exe_start_league_res["league_game_data"]);
				if (league_game_data.IsSecondHalf()) {
					_is_second_half = true;
					_is_atk_right = false;
				} else {
					_is_second_half = false;
					_is_atk_right = true;
				}
			}

			string check_str = string.Format("dev_check: league [league_ai_skill_use_per:{0} stamina_rate_1p:{1} stamina_rate_2p:{2}] ", _ai_skill_use_per, _stamina_rate_1p, _stamina_rate_2p);
			Common.Log(check_str);

			// game_comment_data is read without a key check, so the response must contain it.
			// PlayCommentary looks lines up in this data.
			SetCharaCommentData((Dictionary<string, object>)_exe_start_league_res["game_comment_data"]);
		}

		/// <summary>
		/// 事前セットアップ
		/// </summary>
		/// <returns>The pre startup.</returns>
		private IEnumerator tmp_pre_startup_step1_2()
		{
			GameMgr game_mgr = GameMgr.GetInstance();
			GameAssetMgr asset_mgr = GameAssetMgr.GetInstance();
			AudioManager audio_mgr = AudioManager.GetInstance();

			_http_loader = new HttpLoader();
			_http_loader.Startup();
			// Three demo list files and one commentary command file are fetched together. The
			// command file name is built from the left and right commentary ids and the type; ids
			// 3 and 5 with type 1 give league_cmd_data_1_3_5_1.
			_http_loader.AddRequest("league_demo_list_league", GetTestURL("league_dat/league_demo_list_league.dat"), null, HttpRequest2.SIMPLE_MODE.DATA, false);
			_http_loader.AddRequest("league_demo_list_skill", GetTestURL("league_dat/league_demo_list_skill.dat"), null, HttpRequest2.SIMPLE_MODE.DATA, false);
			_http_loader.AddRequest("league_demo_list_pk", GetTestURL("league_dat/league_demo_list_pk.dat"), null, HttpRequest2.SIMPLE_MODE.DATA, false);

			string cmt_cmd_data_name = string.Format("league_cmd_data_1_{0}_{1}_{2}", 
				_commentary_chara_id_ary[0],
				_commentary_chara_id_ary[1],
				_commentary_type
			);

			_http_loader.AddRequest("league_cmd_data_1", GetTestURL("league_dat/" + cmt_cmd_data_name + ".dat"), null, HttpRequest2.SIMPLE_MODE.DATA, false);
			_http_loader.StartRequest();
			while (_http_loader.IsCmpAll() == false) {
				yield return null;
			}

			//ゲストの味方
			int work_chara_league_man_id = 0;
			// Players get league man ids 0..n-1 and enemies continue from n, so each id is unique
			// across both teams. CreateDictionary and Load_SaveData key characters by this id.
			for (int i=0; i<_load_my_deck_chara_data_list.Count; i++) {
				StdChara.CharaDataEx work_chara = _load_my_deck_chara_data_list[i];

				// With the check flag on, player i wears uniform i+1 and enemy i wears i + player
				// count + 1. For example, with 16 players the first enemy gets uniform 17.
				if (Def.ENABLE_UNIFORM_MEM_PLAYER_CHECK) {
					if (work_chara._now_appearance_data != null) {
						work_chara._now_appearance_data.SetUniformId(i+1);
					}
				}

				work_chara.SetLeagueManId(work_chara_league_man_id);
				work_chara_league_man_id++;

				_load_player_data_list.Add(work_chara);

				int uniform_id = work_chara.GetUniformId();
				// Only positive uniform ids are loaded here; id 0 relies on the shared core
				// textures flagged below.
				if (uniform_id > 0) {
					asset_mgr.StartLoadAsset_CharaUniform2(this, uniform_id, ASSET_KEY);
				}
			}

			//ゲストの敵
			for (int i=0; i<_load_tgt_deck_chara_data.Count; i++) {
				StdChara.CharaDataEx work_chara = _load_tgt_deck_chara_data[i];

				if (Def.ENABLE_UNIFORM_MEM_ENEMY_CHECK) {
					if (work_chara._now_appearance_data != null) {
						work_chara._now_appearance_data.SetUniformId(i + _load_my_deck_chara_data_list.Count + 1);
					}
				}

				work_chara.SetLeagueManId(work_chara_league_man_id);
				work_chara_league_man_id++;

				_load_enemy_data_list.Add(work_chara);

				int uniform_id = work_chara.GetUniformId();
				if (uniform_id > 0) {
					asset_mgr.StartLoadAsset_CharaUniform2(this, uniform_id, ASSET_KEY);
				}
			}

			//--- ユニフォームコア用テクスチャ一覧 ---
			_is_req_uniform_core_tex_ary = tmp_CreateIsReqUniformCoreTexAry(_load_player_data_list, _load_enemy_data_list);
			for (int i = 0; i < 4; i++) {
				int uniform_id = i + 1;
				if (_is_req_uniform_core_tex_ary[i] == false) {
					continue;
				}

				asset_mgr.StartLoadAsset_CharaUniform2(this, uniform_id, ASSET_KEY);
			}

			//--- デモ情報 ---
			//基本情報
			_demo_data_mgr.ClearDemoList();

			// The demo lists are rebuilt from the three responses. The command data is rebuilt
			// from the commentary response plus six installed files, in that order.
			Dictionary<string, object> demo_info_res = tmp_get_dic_data_from_respons("league_demo_list_league", _http_loader);
			_demo_data_mgr.AddMetaData_from_InfoData(demo_info_res);

			demo_info_res = tmp_get_dic_data_from_respons("league_demo_list_skill", _http_loader);
			_demo_data_mgr.AddMetaData_from_InfoData(demo_info_res);
			
			demo_info_res = tmp_get_dic_data_from_respons("league_demo_list_pk", _http_loader);
			_demo_data_mgr.AddMetaData_from_InfoData(demo_info_res);

			//--- コマンドデータ群 ---
			_demo_data_mgr.ClearCmdData();
			tmp_add_cmd_data_from_respons("league_cmd_data_1", _http_loader);
			tmp_add_cmd_data_from_file(Common.GetLocalInstallFilePath("league_dat/league_cmd_data_2.dat"));
			tmp_add_cmd_data_from_file(Common.GetLocalInstallFilePath("league_dat/league_cmd_data_3.dat"));
			tmp_add_cmd_data_from_file(Common.GetLocalInstallFilePath("league_dat/league_cmd_data_4.dat"));
			tmp_add_cmd_data_from_file(Common.GetLocalInstallFilePath("league_dat/league_cmd_data_5.dat"));
			tmp_add_cmd_data_from_file(Common.GetLocalInstallFilePath("league_dat/league_cmd_data_6.dat"));
			tmp_add_cmd_data_from_file(Common.GetLocalInstallFilePath("league_dat/league_cmd_data_7.dat"));
			
			// Demo player mode overwrites id, costume and pose from the Def tables, cycling
			// through each table. With three entries and five characters, they get entries 0, 1,
			// 2, 0, 1. An empty table leaves that team unchanged.
			if (_demo_player_mode != DEMO_PLAYER_MODE.NONE) {
				//デモプレイヤーモードの場合キャラをオーバーライドする
				int cnt;
				DEMO_PLAYER_OR_CHARA_DATA[] or_chara_data_ary;
				List<StdChara.CharaDataEx> chara_data_list;

				cnt = 0;
				or_chara_data_ary = Def.DEMO_PLAYER_OV_CHARA_PLAYER;
				chara_data_list = _load_player_data_list;
				if (or_chara_data_ary.Length > 0) {
					for (int i=0; i<chara_data_list.Count; i++) {
						chara_data_list[i]._chara_id = or_chara_data_ary[cnt].chara_id;
						chara_data_list[i]._costume = or_chara_data_ary[cnt].costume;
						chara_data_list[i]._pose = or_chara_data_ary[cnt].pose;
						
						cnt++;
						if (cnt >= or_chara_data_ary.Length) {
							cnt = 0;
						}
					}
				}

				cnt = 0;
				or_chara_data_ary = Def.DEMO_PLAYER_OV_CHARA_ENEMY;
				chara_data_list = _load_enemy_data_list;
				if (or_chara_data_ary.Length > 0) {
					for (int i=0; i<chara_data_list.Count; i++) {
						chara_data_list[i]._chara_id = or_chara_data_ary[cnt].chara_id;
						chara_data_list[i]._costume = or_chara_data_ary[cnt].costume;
						chara_data_list[i]._pose = or_chara_data_ary[cnt].pose;
						
						cnt++;
						if (cnt >= or_chara_data_ary.Length) {
							cnt = 0;
						}
					}
				}
			}

			//クイック読み込み
			asset_mgr.StartLoadAsset_LeagueSSPAll(this, ASSET_KEY);

			asset_mgr.StartLoadAsset_LeagueBg(this, _league_bg_id, ASSET_KEY);
			

			//キャラアイコン
			game_mgr.StartLoad_CharaIcon();
			// Characters are loaded after the overrides, so the overridden ids are the ones
			// requested.
			tmp_StartLoadLeagueChara(_load_player_data_list, is_enemy:false);
			tmp_StartLoadLeagueChara(_load_enemy_data_list, is_enemy:true);

			//キャラ
			List<int> load_chara_id_list = new List<int>();
			tmp_AddCharaIdList(ref load_chara_id_list, _load_player_data_list);
			tmp_AddCharaIdList(ref load_chara_id_list, _load_enemy_data_list);

			// Both commentary characters also get their league assets and voices.
			for (int i=0; i<_commentary_chara_id_ary.Length; i++) {
				int chara_id = _commentary_chara_id_ary[i];
				
				asset_mgr.StartLoadAsset_CharaLeague(this, chara_id, ASSET_KEY);
				asset_mgr.StartLoadAsset_CharaVoice(this, chara_id, 2, ASSET_KEY);
			}
			game_mgr.StartLoad_CharaLeague(load_chara_id_list);

			//フォーメーションボタン
			AudioManager.LoadSe("se_0004");

			//必殺技SE
			AudioManager.LoadSe("se_0008");

			//入力できなかったSE（チェンジには未登録） (決定とキャンセルは通常クロスフェイドによる直接再生の為不要)
			LoadSe("se_5046", -1);
			LoadSe("se_5047", -1);

			// The waits run in order: icons, then assets under ASSET_KEY, then audio, then league
			// characters. The background textures are read only after all of these finish.
			while (game_mgr.IsLoading_CharaIcon()) {
				yield return null;
			}

			// moved up here to stop comment startup 'flickering'
			while (asset_mgr.IsEndLoadAsset(ASSET_KEY) == false) {
				yield return null;
			}

			while (audio_mgr.IsLoadingEnd() == false) {
				yield return null;
			}

			while (game_mgr.IsLoading_CharaLeague()) {
				yield return 0;
			}

			//--- リーグ背景 ---
			_league_bg_tex_ary = asset_mgr.LoadAll2_league_bg<Texture2D>(_league_bg_id);

			//--- メンバー交代 ---
			if (_member_change == null) {
				// The member change panel is built only once. Its close callback stores the
				// reserved changes in _member_change_reserve, and ExeMemberChange applies them at
				// the next kick off.
				GameObject obj_member_change = Instantiate(Resources.Load("League/ConfirmMemberChange")) as GameObject;
				Vector3 pos = Vector3.zero;
				pos.z = -1.0f;
				obj_member_change.transform.localPosition = pos;
				_member_change = obj_member_change.GetComponent<MemberChange>() as MemberChange;
				_member_change.Init(_load_my_deck_chara_data_list, GetFormationPosAry_Test(_is_atk_right, false), this, delegate(){
					_member_change_reserve = _member_change.GetReserveData();
					_member_change.Off();
				});
			}

			//事前セットアップステップ2
			tmp_pre_startup_step2();

			//--- デモロードSE ---
			if (IsDemoPlayerMode()) {
				yield return StartCoroutine(tmp_LoadDemoSe_tool());
			} else {
				yield return StartCoroutine(tmp_LoadDemoSe());
			}

			// _is_pre_setup is set only after step 2 and the demo SE coroutine have both finished.
			_is_pre_setup = true;
		}

		/// <summary>
		/// リクエストユニフォームコアテクスチャのリストを作成
		/// </summary>

		private bool[] tmp_CreateIsReqUniformCoreTexAry(List<StdChara.CharaDataEx> load_player_data_list, List<StdChara.CharaDataEx> load_enemy_data_list)
		{
			// Flags which of the four core uniform textures are needed by characters with uniform
			// id 0. Index 10 (is_gk) needs gray, indices 11 and up need both black and gray, and
			// the rest need black. Enemies set the rival entries instead. For example, 16 players
			// all with id 0 set both BLACK and GRAY.
			bool[] ret_req_ary = new bool[4];

			//味方
			for (int i=0; i<load_player_data_list.Count; i++) {
				StdChara.CharaDataEx chara_data = load_player_data_list[i];
				bool is_foul = false;
				bool is_gk = false;

				if (i >= 11) {
					is_foul = true;
				}
				if (i == 10) {
					is_gk = true;
				}

				//レンタルキャラの場合はレギュレーションに準ずるよりレンタル先に準じる
				if (chara_data.GetUniformId() == 0) {
					if (is_foul) {
						ret_req_ary[(int)TOP_UNIFORM_CORE_TEX.BLACK] = true;
						ret_req_ary[(int)TOP_UNIFORM_CORE_TEX.GRAY] = true;
					} else {
						if (is_gk) {
							ret_req_ary[(int)TOP_UNIFORM_CORE_TEX.GRAY] = true;
						} else {
							ret_req_ary[(int)TOP_UNIFORM_CORE_TEX.BLACK] = true;
						}
					}
				}
			}

			//敵
			for (int i=0; i<load_enemy_data_list.Count; i++) {
				StdChara.CharaDataEx chara_data = load_enemy_data_list[i];
				bool is_foul = false;
				bool is_gk = false;

				if (i >= 11) {
					is_foul = true;
				}
				if (i == 10) {
					is_gk = true;
				}

				//レンタルキャラの場合はレギュレーションに準ずるよりレンタル先に準じる
				if (chara_data.GetUniformId() == 0) {
					if (is_foul) {
						ret_req_ary[(int)TOP_UNIFORM_CORE_TEX.BLACK_RIVAL] = true;
						ret_req_ary[(int)TOP_UNIFORM_CORE_TEX.GRAY_RIVAL] = true;
					} else {
						if (is_gk) {
							ret_req_ary[(int)TOP_UNIFORM_CORE_TEX.GRAY_RIVAL] = true;
						} else {
							ret_req_ary[(int)TOP_UNIFORM_CORE_TEX.BLACK_RIVAL] = true;
						}
					}
				}
			}

			return ret_req_ary;
		}

		#endregion
	}
}
