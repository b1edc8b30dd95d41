/*
 * GameMgr is a lazily created singleton. It holds the game's in-memory master data and the
 * player's server-side state, runs the startup sequence, and owns the shared loading, indicator
 * and error panels. GetInstance builds it, loads the local user file and calls Startup, which
 * creates a persistent root object whose MonoBehaviour runs every coroutine started here.
 * StartupScene then fetches server domains, waits for the caches, runs the install, and loads
 * every master file on a background thread (LoadMasterData2). After that it finishes post-install
 * setup and logs in, and the login response reaches responseBootData. Later server replies are
 * merged through UpdateSystemRespons. The lookup methods scan lists or index dictionaries that
 * this loading filled.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace GameLib {
	/// <summary>
	/// Members are reached through the static s_instance. Most collection getters hand out the
	/// field itself rather than a copy, so a caller that edits a returned list or dictionary edits
	/// the shared data.
	/// </summary>
	class GameMgr {
    // 型宣言.
    // イベント開催期間
    public struct EventBanner {
      public int _event_id;
      public bool _event_flg;
    };

    // ユーザー成長データ
    public struct UserGrowData {
      public int  _lv;          // レベル
      public long _exp;         // 現在レベルから次に必要な経験値
      public int  _add_act_max; // 現在レベルから行動プロダクションの最大値に振り分けるための数値
      public int  _add_friend_max; // 現在レベルからフレンド最大数に振り分けるための数値
    };

    /// <summary>
    /// Keys under which _panel_mgr keeps the indicator and loading prefabs. Startup registers the
    /// originals, and each key allows one live instance.
    /// </summary>
    private const string PANEL_KEY_INDCATOR = "indicator";
    private const string PANEL_KEY_LOADING = "loading";
    /// <summary>
    /// Default mask alpha. StartIndicatorPanel only recolours the mask when the caller asks for a
    /// different value.
    /// </summary>
    private const float INDICATOR_MASK_ALPHA = 0.5f;

		/// <summary>
		/// Created by GetInstance and cleared by FreeInstance. The master-data thread also reaches
		/// the manager through it.
		/// </summary>
		protected static GameMgr s_instance;
		/// <summary>
		/// Root object kept across scene loads. Every object made by CreateSysObj is parented under
		/// it, so destroying it in FreeInstance removes them all.
		/// </summary>
		protected UnityEngine.GameObject _sys_game_obj;
		/// <summary>
		/// Coroutine host for the manager. Every StartCoroutine call in this class goes through
		/// this component, so it must exist (Startup) before any loader or startup routine runs.
		/// </summary>
		protected GameMgrMonoBehaviour _sys_mono_behaviour;
		/// <summary>
		/// Set at the end of sub_func_startup_game and reported by IsStartupGame. ResetSystem
		/// clears it together with the two flags below.
		/// </summary>
		protected bool _is_startup_ok;
		/// <summary>
		/// False while AfterInstallProcess is running. sub_func_startup_game polls it through
		/// isEndAfterInstall.
		/// </summary>
		protected bool _is_install_end_func_ok;
		/// <summary>
		/// Set at the end of subfunc_login. sub_func_startup_game skips the login step while it is
		/// true.
		/// </summary>
		protected bool _is_user_check_cmp;
		private SSPUnit _ssp_touch;
		private UnityEngine.GameObject _debug_status;
		private UnityEngine.GameObject _debug_time;
		private UnityEngine.GameObject _debug_memory;
		private UnityEngine.GameObject _debug_camera;
		private UnityEngine.GameObject _debug_button;
		private UnityEngine.GameObject _loading_camera;
		private UnityEngine.GameObject _skybox_camera;
		private UnityEngine.GameObject _ssp_view;
		private UnityEngine.GameObject _error_panel;
		protected CommonManager _active_cmn_mgr;
		/// <summary>
		/// Set only at the very end of LoadMasterData2Sub. The startup coroutine polls it every
		/// frame, and a true value also stops a second load thread from being started.
		/// </summary>
		private bool _loaded_db_master;
		/// <summary>
		/// Game time taken just before the loader thread starts. Team battle setup and the event
		/// master holder both receive this one timestamp, so they judge periods against the same
		/// moment.
		/// </summary>
		private DateTime _loadMasterExeTime;
		private bool _isEndLoadMasterData;
		/// <summary>
		/// Text of the character cache date list. It stays null until GetCacheDateFileCoroutine
		/// succeeds, IsEndGetCacheDate tests for non-null, and AfterInstallProcess sets it back to
		/// null after use.
		/// </summary>
		private string _cacheFileDateList;
		protected bool _is_first_start;
		protected TrainingData _training_data;
		protected bool _reading_scenario_category;
		/// <summary>
		/// Each loading flag has a reloading partner. While a load is running, new requests only
		/// set the reload flag (and queue ids), and the finishing coroutine starts another pass.
		/// </summary>
		private bool _loading_chara;
		private bool _reloading_chara;
		private bool _loading_chara_icon;
		private bool _reloading_chara_icon;
		private bool _loading_chara_league;
		private bool _reloading_chara_league;
		/// <summary>
		/// Holds single-instance UI panels by key; CreateObj and ReleaseObj_fromKey work on the
		/// instance registered under PANEL_KEY_INDCATOR or PANEL_KEY_LOADING.
		/// </summary>
		private OnlyOneObjManager _panel_mgr = new OnlyOneObjManager();
		private FormationMasterData _formation_master_data = new FormationMasterData();
		/// <summary>
		/// League, exhibition and team battle master lists are filled once by LoadMasterData2Sub in
		/// file order. The Get*DataM lookups return the first matching entry.
		/// </summary>
		private List<League2DataM> _league_data_m_list = new List<League2DataM>();
		private List<League2DivisionDataM> _league_division_data_m_list = new List<League2DivisionDataM>();
		private List<League2RewardDataM> _league_reward_data_m_list = new List<League2RewardDataM>();
		private List<Exhibition2DataM> _exhibition_data_m_list = new List<Exhibition2DataM>();
		private List<TeamBtlDataM> _team_btl_data_m_list = new List<TeamBtlDataM>();
		private List<Exhibition2RewardDataM> _exhibition_reward_data_m_list = new List<Exhibition2RewardDataM>();
		private List<TeamBtlCharaSpDataM> _team_btl_chara_sp_data_m_list = new List<TeamBtlCharaSpDataM>();
		private List<Event2LeagueCharaSpDataM> _event2_league_chara_sp_data_m_list = new List<Event2LeagueCharaSpDataM>();
		/// <summary>
		/// Starts true so IsEndDeleteCache reports finished until exeDeleteCache starts a deletion.
		/// </summary>
		private bool _is_end_cache_delete = true;
		protected Dictionary<string, string> _const_data = new Dictionary<string, string>();
		protected Dictionary<int, CharaMasterData> _charaData = new Dictionary<int, CharaMasterData>();
		/// <summary>
		/// Every character id ever passed to ReadCharaProfDataRequest. Ids are never removed, so
		/// each profile is read at most once per manager.
		/// </summary>
		protected List<int> _chara_prog_request = new List<int>();
		protected Dictionary<int, CharaProfData> _chara_prof_data = new Dictionary<int, CharaProfData>();
		protected Dictionary<int, StdChara.GrowData> _chara_grow_data = new Dictionary<int, StdChara.GrowData>();
		protected Dictionary<int, UserGrowData> _userGrowData = new Dictionary<int, UserGrowData>();
		/// <summary>
		/// Only these two keys exist. SetVitrualCurrancyData updates just these keys, and
		/// GetVirtualCurrancySum adds them.
		/// </summary>
		protected Dictionary<string, int> _virtual_currancy = new Dictionary<string, int>(){{ "free", 0 }, { "pay", 0 }};
		protected Dictionary<int, List<SerifData>> _serif_data_ary = new Dictionary<int, List<SerifData>>();
		/// <summary>
		/// Object data indexed by object type, then id. The loader fills type 1 (characters by
		/// chara id), type 2 (items by item id), type 9 (appearances by packed chara/pose/costume)
		/// and types 3, 5 and 10 at id 0.
		/// </summary>
		protected Dictionary<int, Dictionary<int, ObjectData>> _object_data2_ary = new Dictionary<int, Dictionary<int, ObjectData>>();
		protected Dictionary<int, StdChara.CharaDataEx> _chara_data_ary = new Dictionary<int, StdChara.CharaDataEx>();
		protected Dictionary<int, Deck2.DeckData> _deck_data_ary = new Dictionary<int, Deck2.DeckData>();
		protected Dictionary<int, Deck2.FormationReleaseData> _formation_release_data_ary = new Dictionary<int, Deck2.FormationReleaseData>();
		protected Dictionary<int, StdChara.TypeData> _grow_type_data_ary = new Dictionary<int, StdChara.TypeData>();
		protected Dictionary<int, Dictionary<int, RarityData>> _grow_rarity_data_ary = new Dictionary<int, Dictionary<int, RarityData>>();
		protected Dictionary<int, Dictionary<string, StdChara.AppearanceData>> _appearance_data_ary = new Dictionary<int, Dictionary<string, StdChara.AppearanceData>>();
		protected Dictionary<int, SkillData> _skill_data_ary = new Dictionary<int, SkillData>();
		protected Dictionary<int, List<SkillDataSubPassive.Node>> _skill_sub_passive_node_data_ary = new Dictionary<int, List<SkillDataSubPassive.Node>>();
		protected Dictionary<int, Dictionary<int, string>> _scenario_category_data = new Dictionary<int, Dictionary<int, string>>();
		protected Dictionary<string, Adv.StdAdv.ScenarioUserInfo> _sceanrio_user_info_data_ary = new Dictionary<string, Adv.StdAdv.ScenarioUserInfo>();
		private EventBanner _eventBannerData;
		protected Dictionary<int, CharaRankingData> _chara_ranking_data_ary = new Dictionary<int, CharaRankingData>();
		/// <summary>
		/// -1 means no state has been received. SetLeagueState defaults back to -1.
		/// </summary>
		protected int _league_state = -1;
		protected int _exhibition_state = -1;
		protected Lobi.LobiRecordData _lobiRecData = new Lobi.LobiRecordData();
		protected Dictionary<int, int> _tutorialSceneList = new Dictionary<int, int>();
		protected Dictionary<int, SpecialUserData> _special_user_data = new Dictionary<int, SpecialUserData>();
		protected Dictionary<int, ManageBuildReleaseData> _manage_build_release_data = new Dictionary<int, ManageBuildReleaseData>();
		protected Dictionary<int, CodeData> _code_data_ary = new Dictionary<int, CodeData>();
		protected Dictionary<int, int> _add_house_data_ary = new Dictionary<int, int>();
		/// <summary>
		/// Packed character ids whose model is queued for disk loading (_load_chara_list) or
		/// already moved to memory (_memory_chara_list). Both are needed to skip work on repeated
		/// requests.
		/// </summary>
		private List<int> _load_chara_list = new List<int>();
		private List<int> _memory_chara_list = new List<int>();
		/// <summary>
		/// Ids requested while a model load was running. They are replayed by sub_func_load_chara
		/// when it finishes.
		/// </summary>
		private List<int> _reloading_chara_list = new List<int>();
		private List<string> _load_chara_ctrl_key = new List<string>();
		/// <summary>
		/// Formatted chara/pose/costume strings whose icons were already requested. It is cleared
		/// only by ReleaseCharaIcon.
		/// </summary>
		private List<string> load_chara_icon_list = new List<string>();
		/// <summary>
		/// League asset ids in the disk stage and the memory stage. A third list queues ids
		/// requested during a running league load.
		/// </summary>
		private List<int> load_chara_league_list = new List<int>();
		private List<int> memory_chara_league_list = new List<int>();
		private List<int> _reloading_chara_league_list = new List<int>();

		/// <summary>
		/// Name of the master file currently being read. When the loader fails, the crash report
		/// uses it to say which file broke. It is static because LoadMasterData2 is a static thread
		/// entry.
		/// </summary>
		static string _loadingFileName = string.Empty;

		public FormationMasterData GetFormationMasterData(){
      return _formation_master_data;
    }



    //  イベントのキャラスペシャルエフェクトデータを取得する.
    public List<Event2LeagueCharaSpDataM> GetEventLeagueCharaSpDataMList(int event_id, LEAGUE_TYPE league_type, int league_id, int division_id) {
      // Collects every entry matching all four keys, then sorts them, so an empty list means no
      // matching special-effect rows.
      List<Event2LeagueCharaSpDataM> list = new List<Event2LeagueCharaSpDataM>();
      for (int i = 0; i < _event2_league_chara_sp_data_m_list.Count; ++i) {
        Event2LeagueCharaSpDataM tmp = _event2_league_chara_sp_data_m_list[i];
        if ( tmp.GetEventId() == event_id
        && tmp.GetLeagueType() == league_type
        && tmp.GetLeagueId() == league_id
        && tmp.GetDivisionId() == division_id ) {
          list.Add(tmp);
        }
      }
      // Ascending by sort value: rows with sort values 3, 1, 2 come back as 1, 2, 3. List.Sort is
      // not stable, so the order of rows with equal sort values is not fixed.
      list.Sort( (a, b) => {
        return a.GetSortVal() - b.GetSortVal();
      });
      return list;
    }

    // イベントリーグのキャラスペシャルエフェクトデータを取得する(試合終了後用).
    // 試合開始時の情報が保存されているリーグ戦マンIDから取得
    public List<Event2LeagueCharaSpDataM> GetEventLeagueCharaSpDataMList_fromLeagueManId(int event_id, string league_man_id, CHARA_SP_EFFECT_ID effect_id) {
      LEAGUE_TYPE league_type;
      int league_id;
      int division_id;
      int status_flg;
      // Splits the league man id saved when the match started back into league type, league id and
      // division. The search then uses the match's own values rather than the player's current
      // league.
      League2Util.PauseLeagueManId(out league_type, out league_id, out division_id, out status_flg, league_man_id);

      // Unlike GetEventLeagueCharaSpDataMList, this one also filters on effect_id and leaves the
      // result in master-file order without sorting.
      List<Event2LeagueCharaSpDataM> list = new List<Event2LeagueCharaSpDataM>();
      for (int i = 0; i < _event2_league_chara_sp_data_m_list.Count; ++i) {
        Event2LeagueCharaSpDataM tmp = _event2_league_chara_sp_data_m_list[i];
        if ( tmp.GetEventId() == event_id
        && tmp.GetLeagueType() == league_type
        && tmp.GetLeagueId() == league_id
        && tmp.GetDivisionId() == division_id
        && tmp.GetEffectId() == effect_id ) {
          list.Add(tmp);
        }
      }
      return list;
    }

    // EV稼ぎキャラのキャラスペシャルエフェクトデータを取得する(試合終了後用).
    public Event2LeagueCharaSpDataM GetEventLeagueCharaSpDataM(int event_id, LEAGUE_TYPE league_type, int league_id, int division_id, int chara_id, int chara_pose, int chara_costume) {
      // 基本EVキャラ.
      Event2LeagueCharaSpDataM base_event_dt = tmp_GetEventLeagueCharaSpDataM(event_id, CHARA_SP_EFFECT_ID.EV_POINT, league_type, league_id, division_id, chara_id, "-1");
      // リーダーEVキャラ.
      string chara_pose_costume = StdChara.CharaFormat(chara_pose, chara_costume);
      // Two lookups are made. The base one uses the pose/costume value "-1", meaning any look, and
      // the leader one uses the exact pose/costume string from StdChara.CharaFormat. The exact
      // match wins when it exists; otherwise the generic row is returned, which may itself be
      // null.
      Event2LeagueCharaSpDataM leader_event_dt = tmp_GetEventLeagueCharaSpDataM(event_id, CHARA_SP_EFFECT_ID.EV_POINT, league_type, league_id, division_id, chara_id, chara_pose_costume);
      // 見た目差分ありのデータがあるならそれを使う.
      if ( leader_event_dt != null ) {
        return leader_event_dt;
      }
      return base_event_dt;
    }

    /// <summary>
    /// Returns the first row in master order that matches all seven keys, or null. Pose/costume is
    /// compared as a string, so the "-1" wildcard only matches rows stored literally as "-1".
    /// </summary>
    private Event2LeagueCharaSpDataM tmp_GetEventLeagueCharaSpDataM(int event_id, CHARA_SP_EFFECT_ID effect_id,
      LEAGUE_TYPE league_type, int league_id, int division_id, int chara_id, string chara_pose_costume) {
      for (int i = 0; i < _event2_league_chara_sp_data_m_list.Count; ++i) {
        Event2LeagueCharaSpDataM tmp = _event2_league_chara_sp_data_m_list[i];
        if ( tmp.GetEventId() == event_id
        && tmp.GetEffectId() == effect_id
        && tmp.GetLeagueType() == league_type
        && tmp.GetLeagueId() == league_id
        && tmp.GetDivisionId() == division_id
        && tmp.GetCharaId() == chara_id
        && tmp.GetPoseCostumeId() == chara_pose_costume ) {
          return tmp;
        }
      }
      return null;
    }

    //  リーグマスターデータを取得する
		public List<League2DataM> GetLeagueDataMList(){
			return _league_data_m_list;
		}

		public List<League2DivisionDataM> GetLeagueDivisionDataMList(){
			return _league_division_data_m_list;
		}

		//  リーグマスターデータを取得する
		public League2DivisionDataM GetLeagueDivisionDataM(int league_id, int division_id){
			// Linear scan that returns the first division row matching both league and division
			// id, or null when none does.
			for( int i=0; i<_league_division_data_m_list.Count; ++i ) {
				if( _league_division_data_m_list[i]._league_id == league_id
				 && _league_division_data_m_list[i]._division_id == division_id ) {
					return _league_division_data_m_list[i];
				}
			}
			return null;
		}

		//  リーグ報酬データを取得する
		public List<League2RewardDataM> GetLeagueRewardDataMList(){
			return _league_reward_data_m_list;
		}

		//  交流戦データを取得する
		public List<Exhibition2DataM> GetExhibitionDataMList(){
			return _exhibition_data_m_list;
		}

		//  交流戦報酬データを取得する
		public List<Exhibition2RewardDataM> GetExhibitionRewardDataMList(){
			return _exhibition_reward_data_m_list;
		}

		//  交流戦チーム対人戦データを取得する
		public List<TeamBtlCharaSpDataM> GetTeamBtlCharaSpDataMList(int exhibition_id, TEAM_BTL_TEAM_ID team_id) {
      // The count is read once before the loop. Matching rows for the exhibition and team are then
      // sorted ascending by sort value, as in the event league variant.
      List<TeamBtlCharaSpDataM> list = new List<TeamBtlCharaSpDataM>();
      var cnt = _team_btl_chara_sp_data_m_list.Count;
      for (int i = 0; i < cnt; ++i) {
        TeamBtlCharaSpDataM tmp = _team_btl_chara_sp_data_m_list[i];
        if ( tmp.GetExhibitionId() == exhibition_id
        && tmp.GetTeamId() == team_id ) {
          list.Add(tmp);
        }
      }
      list.Sort( (a, b) => {
                      return a.GetSortVal() - b.GetSortVal();
                  });
      return list;
		}

		//  チーム対戦SP効果対象キャラを取得する（表情、衣装違い同一キャラがいた場合の優先順ありバージョン）.
		public TeamBtlCharaSpDataM GetTeamBtlCharaSpDataM_Simple(int exhibition_id, TEAM_BTL_TEAM_ID team_id, int chara_id, string pose_cos_id) {
      // Exact match on the pose/costume string. Passing "-1" looks for the rows that apply to
      // every look of the character.
      for (int i = 0; i < _team_btl_chara_sp_data_m_list.Count; ++i) {
        TeamBtlCharaSpDataM tmp = _team_btl_chara_sp_data_m_list[i];
        if ( tmp.GetExhibitionId() == exhibition_id
        && tmp.GetTeamId() == team_id
        && tmp.GetPoseCostumeId() == pose_cos_id
        && tmp.GetCharaId() == chara_id ) {
          return tmp;
        }
      }
      return null;
		}

		//  チーム対戦SP効果対象キャラを取得する（表情、衣装違い同一キャラがいた場合の優先順ありバージョン）.
		public TeamBtlCharaSpDataM GetTeamBtlCharaSpDataM(int exhibition_id, TEAM_BTL_TEAM_ID team_id, int chara_id, int chara_pose, int chara_costume) {
      // 表情、衣装違い対応.
      string pose_cos_id = string.Format("{0:D2}{1:D2}",chara_pose, chara_costume);
      // Each part is zero-padded to two digits, so pose 3 with costume 12 searches for "0312". The
      // look-specific row is tried first, and the "-1" row is the fallback for the same character.
      TeamBtlCharaSpDataM data = GetTeamBtlCharaSpDataM_Simple(exhibition_id, team_id, chara_id, pose_cos_id);//指定があるのを検索.
      if ( data == null ) {
        data = GetTeamBtlCharaSpDataM_Simple(exhibition_id, team_id, chara_id, "-1");//指定なしを検索.
      }
      return data;
		}

		//  チーム対戦SP効果対象キャラを取得する（表情、衣装違い同一キャラがいた場合の優先順ありバージョン）.
		public TeamBtlCharaSpDataM GetTeamBtlCharaSpDataM(int exhibition_id, TEAM_BTL_TEAM_ID team_id, StdChara.CharaDataEx chara_data) {
      // Uses the character's currently worn pose and costume.
      return GetTeamBtlCharaSpDataM(exhibition_id, team_id, chara_data._chara_id, chara_data._pose, chara_data._costume);
		}

		//  交流戦データを取得する（交流戦IDで検索）
		public Exhibition2DataM GetExhibitionDataM(int exhibition_id) {
			// First exhibition row with this id, or null. Team battle dummies appended by the
			// loader are also found here.
			for( int i=0; i<_exhibition_data_m_list.Count; ++i ) {
				if( _exhibition_data_m_list[i]._exhibition_id == exhibition_id ) {
					return _exhibition_data_m_list[i];
				}
			}
			return null;
		}

		//  交流戦データを取得する（交流戦IDで検索）
		public TeamBtlDataM GetTeamBtlDataM(int exhibition_id) {
      // First team battle row whose exhibition id matches, or null.
      for( int i=0; i<_team_btl_data_m_list.Count; ++i ) {
        if( _team_btl_data_m_list[i].GetExhibitionId() == exhibition_id ) {
          return _team_btl_data_m_list[i];
        }
      }
      return null;
		}

		//  交流戦報酬データを取得する（交流戦IDで検索）
		public Exhibition2RewardDataM GetExhibitionRewardDataM(int exhibition_id) {
			// First reward row for the exhibition, or null; there is no ordering beyond file
			// order.
			for( int i=0; i<_exhibition_reward_data_m_list.Count; ++i ) {
				if( _exhibition_reward_data_m_list[i]._exhibition_id == exhibition_id ) {
					return _exhibition_reward_data_m_list[i];
				}
			}
			return null;
		}

		//  リーグデータを取得する（リーグIDで検索）
		public League2DataM GetLeagueDataM(int league_id) {
			// First league row with this id, or null.
			for( int i=0; i<_league_data_m_list.Count; ++i ) {
				if( _league_data_m_list[i]._league_id == league_id ) {
					return _league_data_m_list[i];
				}
			}
			return null;
		}
		//  リーグ報酬データを取得する（リーグIDとディビジョンIDで検索）
		public League2RewardDataM GetLeagueRewardData(int league_id, int division_id) {
			// Needs both ids to match; returns null when the league has no reward row for that
			// division.
			for( int i=0; i<_league_reward_data_m_list.Count; ++i ) {
				if( _league_reward_data_m_list[i]._league_id == league_id && _league_reward_data_m_list[i]._division_id == division_id) {
					return _league_reward_data_m_list[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the MD5 digest of the file's bytes as lowercase hex, two characters per byte, so
		/// 16 bytes give a 32-character string. The file is opened read-only with read sharing. It
		/// is only used when building the loader's crash message.
		/// </summary>
		protected static string create_hash_from_file(string file_path) {
      var stream = new FileStream(file_path, FileMode.Open, FileAccess.Read, FileShare.Read);
      var sha1 = new System.Security.Cryptography.MD5CryptoServiceProvider();
      var hash = sha1.ComputeHash(stream);
      sha1.Clear();
      stream.Close();

      var sb = new System.Text.StringBuilder();
      foreach(byte b in hash) {
        sb.Append(b.ToString("x2"));
      }
      return sb.ToString();
		}

		/// <summary>
		/// Entry point for the background loader thread started by sub_func_startup_game. It runs
		/// LoadMasterData2Sub. If anything throws, it reports the failing file, how far the hash
		/// attempt got, and the exception to the crash report and the log.
		/// </summary>
		private static void LoadMasterData2() {
			try	{
				GameMgr.GetInstance().LoadMasterData2Sub();
			}	catch(Exception excpt){
				string tmp_hash = string.Empty;
				// Step values reported: 1 means no file name was being loaded, 2 means the file
				// does not exist, 3 means it was hashed, and 99 means the path lookup or hashing
				// threw.
				int step = 0;
				try{
					// ハッシュ値を取ってみる
					var file = Common.GetLocalInstallFilePath(_loadingFileName);
					step = 1;
					if (string.IsNullOrEmpty(_loadingFileName) == false) {
						step = 2;
						if (File.Exists(file)) {
							tmp_hash = create_hash_from_file(file);
							step = 3;
						}
					}
				}	catch (Exception) {
					step = 99;
				}
				// The hash lets the report show whether the installed file differs from the
				// expected content without sending the file itself.
				CrashReport.AddTyousaMsg("LoadMasterData2 Error:" + (_loadingFileName) + " step:" + step   + " hash:" + tmp_hash);
				CrashReport.ReportLocalLogicalError (excpt.GetType ().ToString (), excpt.StackTrace);
            	Console.Write("LoadMasterData2Sub Thread ocuured an Exception:" + excpt.GetType() + Environment.NewLine + excpt.StackTrace);
            	Common.Log("LoadMasterData2Sub Thread ocuured an Exception:" + excpt.GetType() + Environment.NewLine + excpt.StackTrace);
				while(true){
					Thread.Sleep (1000);
				}
			}
		}

		/// <summary>
		/// Runs on the loader thread. Each block sets _loadingFileName, decrypts a master .dat
		/// file, parses the JSON with LitJson and pushes the rows into the stores. Any non-zero
		/// error_id returns at once, so the later files and the final flags are skipped. The order
		/// matters in places: exhibitions before team battles, and every skill file before the
		/// sub-passive setup at the end.
		/// </summary>
		private void LoadMasterData2Sub() {
		    // Start of the current time slice. Whenever checkSleepTime finds more than 30 ms have
		    // passed, the thread calls Sleep(0) and restarts the slice, giving other threads a
		    // chance to run during the long load.
		    DateTime sleep_time = DateTime.Now;
		    int error_id;

		    //v1001	基本キャラマスタ
		    System.Collections.Generic.Dictionary<string, object> file_data;
		    _loadingFileName = "db/chara_data_m.dat";
		    {
			        string text;
			        text = TextUtil.LoadTextFile_Cryptography( Common.GetLocalInstallFilePath("db/chara_data_m.dat"), "YOUR_16CHAR_KEY_", out error_id );
			        file_data = Common.JsonData2DictionaryEx( LitJson.JsonMapper.ToObject(text) );
			        if(error_id != 0){
			        	return;
			        }
			        // Each character row becomes a CharaMasterData keyed by chara id. The same raw
			        // row is also registered as object type 1 under its chara_id, the key
			        // GetObjectData2 uses for characters.
			        foreach(System.Collections.DictionaryEntry kvp in (System.Collections.IDictionary)file_data) {
		            	CharaMasterData tmp_data = new CharaMasterData(kvp.Value);
		            	SetCharaMasterData(tmp_data);
								SetObjectData2(1, (int)(( (System.Collections.Generic.Dictionary<string, object>)kvp.Value )["chara_id"]), (System.Collections.Generic.Dictionary<string, object>)kvp.Value ); // キャラ
								if( checkSleepTime(sleep_time) ){
										sleep_time = DateTime.Now;
			        			System.Threading.Thread.Sleep( 0 );
			        	}
    	        		
    	        	}
        	}
	        //v1001 基本アイテムマスタ
	        _loadingFileName = "db/item_data_m.dat";
	    	{
		        string text;
		        text = TextUtil.LoadTextFile_Cryptography( Common.GetLocalInstallFilePath("db/item_data_m.dat"), "YOUR_16CHAR_KEY_", out error_id );
		        file_data = Common.JsonData2DictionaryEx( LitJson.JsonMapper.ToObject(text) );
				if(error_id != 0){
					return;
				}
        		// Every item goes to ItemManager and is registered as object type 2 under its item
        		// id. Items 4, 1 and 13 are also stored as types 3, 5 and 10 at id 0, because
        		// GetObjectData2 collapses those types to id 0.
        		foreach(System.Collections.DictionaryEntry kvp in (System.Collections.IDictionary)file_data) { 
	            	ItemManager.ItemData tmp_data = new ItemManager.ItemData((System.Collections.Generic.Dictionary<string, object>)kvp.Value);
					ItemManager.SetItemData(tmp_data);
					// 集約化を進める
					if((int)(( (System.Collections.Generic.Dictionary<string, object>)kvp.Value )["item_id"]) == 4)  { // G
						SetObjectData2(3, 0, (System.Collections.Generic.Dictionary<string, object>)kvp.Value );
					}else if((int)(( (System.Collections.Generic.Dictionary<string, object>)kvp.Value )["item_id"]) == 1)  { // クリスタル
						SetObjectData2(5, 0, (System.Collections.Generic.Dictionary<string, object>)kvp.Value );
					}else if((int)(( (System.Collections.Generic.Dictionary<string, object>)kvp.Value )["item_id"]) == 13)  { // 育成P
						SetObjectData2(10, 0, (System.Collections.Generic.Dictionary<string, object>)kvp.Value );
					}
					SetObjectData2(2, (int)(( (System.Collections.Generic.Dictionary<string, object>)kvp.Value )["item_id"]), (System.Collections.Generic.Dictionary<string, object>)kvp.Value ); // アイテム
					if( checkSleepTime(sleep_time) ){
							sleep_time = DateTime.Now;
        			System.Threading.Thread.Sleep( 0 );
        	}
				}
			}
	        //v1001	育成_キャラレア度メタ
	        _loadingFileName = "db/chara_grow_rarity_data_m.dat";
	    {
	        string text;
	        text = TextUtil.LoadTextFile_Cryptography( Common.GetLocalInstallFilePath("db/chara_grow_rarity_data_m.dat"), "YOUR_16CHAR_KEY_", out error_id );
	        file_data = Common.JsonData2DictionaryEx( LitJson.JsonMapper.ToObject(text) );
	        if(error_id != 0){
	        	return;
	        }
	        // The whole file is passed at once; SetGrowRarityData indexes the rows by rarity and
	        // then by rank.
	        System.Collections.IDictionary grow_rarity_data = file_data;
						 
	        SetGrowRarityData(grow_rarity_data);
					if( checkSleepTime(sleep_time) ){
							sleep_time = DateTime.Now;
	    			System.Threading.Thread.Sleep( 0 );
	    	}
        	}
	        //v1001	育成_キャラグロースメタ
	        _loadingFileName = "db/chara_grow_data_m.dat";
	    {
	        string text;
	        text = TextUtil.LoadTextFile_Cryptography( Common.GetLocalInstallFilePath("db/chara_grow_data_m.dat"), "YOUR_16CHAR_KEY_", out error_id );
	        file_data = Common.JsonData2DictionaryEx( LitJson.JsonMapper.ToObject(text) );
	        if(error_id != 0){
	        	return;
	        }
	        
	        System.Collections.IDictionary grow_data = file_data;
	        // Rows are keyed by character level in _chara_grow_data, and a later row with the same
	        // level replaces the earlier one.
	        SetCharaGrowData(grow_data);
					if( checkSleepTime(sleep_time) ){
							sleep_time = DateTime.Now;
	    			System.Threading.Thread.Sleep( 0 );
	    	}
	    	}
	        //v1001 バリエーション　マスタ
	        _loadingFileName = "db/chara_appearance_data_m.dat";
	    {
	        string text;
	        text = TextUtil.LoadTextFile_Cryptography( Common.GetLocalInstallFilePath("db/chara_appearance_data_m.dat"), "YOUR_16CHAR_KEY_", out error_id );
	        file_data = Common.JsonData2DictionaryEx( LitJson.JsonMapper.ToObject(text) );
	        if(error_id != 0){
	        	return;
	        }
	        // Ids are parsed from their string forms. Each appearance is stored under the chara id
	        // and pose/costume key, and as object type 9 under the integer form of the packed
	        // chara/pose/costume string.
	        foreach(System.Collections.DictionaryEntry kvp in (System.Collections.IDictionary)file_data) { 
	            int chara_id = int.Parse(( (System.Collections.Generic.Dictionary<string, object>)kvp.Value )["chara_id"].ToString());
	            int pose     = int.Parse(( (System.Collections.Generic.Dictionary<string, object>)kvp.Value )["pose"].ToString());
	            int costume  = int.Parse(( (System.Collections.Generic.Dictionary<string, object>)kvp.Value )["costume"].ToString());
	            SetAppearanceData(chara_id, pose, costume, (System.Collections.Generic.Dictionary<string, object>)kvp.Value);
				SetObjectData2(9, int.Parse(StdChara.CharaFormat(chara_id, pose, costume)), (System.Collections.Generic.Dictionary<string, object>)kvp.Value ); // キャラ着せ替え
				if( checkSleepTime(sleep_time) ){
						sleep_time = DateTime.Now;
        			System.Threading.Thread.Sleep( 0 );
        	}
        	}
        	}
            //v1002 スキルノードマスタデータ
            _loadingFileName = "db/skill_sub_passive_node_data_m.dat";
        { 
		        string text;
		        text = TextUtil.LoadTextFile_Cryptography( Common.GetLocalInstallFilePath("db/skill_sub_passive_node_data_m.dat"), "YOUR_16CHAR_KEY_", out error_id );
		        file_data = Common.JsonData2DictionaryEx( LitJson.JsonMapper.ToObject(text) );
		        if(error_id != 0){
		        	return;
		        }
		        
						// Node rows are grouped by skill id here. They must be present before the
						// sub-passive Setup pass that runs after all skill files.
						SetSubPassiveNodeData(file_data);
						if( checkSleepTime(sleep_time) ){
								sleep_time = DateTime.Now;
						  	System.Threading.Thread.Sleep( 0 );
						}
        	}
	        //v1002	スキル　マスタ
	        _loadingFileName = "db/skill_active_data_m.dat";
	    {
		        string text;
		        text = TextUtil.LoadTextFile_Cryptography( Common.GetLocalInstallFilePath("db/skill_active_data_m.dat"), "YOUR_16CHAR_KEY_", out error_id );
		        file_data = Common.JsonData2DictionaryEx( LitJson.JsonMapper.ToObject(text) );
		        if(error_id != 0){
		        	return;
		        }
						// Active, passive and sub-passive skill files all merge into
						// _skill_data_ary by skill id, so a later file overwrites an earlier row
						// with the same id.
						SetSkillData(file_data);
						if( checkSleepTime(sleep_time) ){
								sleep_time = DateTime.Now;
				  	 	System.Threading.Thread.Sleep( 0 );
				 	}
        	}
	        //v1002	スキル　マスタ
	        _loadingFileName = "db/skill_passive_data_m.dat";
	    {
		        string text;
		        text = TextUtil.LoadTextFile_Cryptography( Common.GetLocalInstallFilePath("db/skill_passive_data_m.dat"), "YOUR_16CHAR_KEY_", out error_id );
		        file_data = Common.JsonData2DictionaryEx( LitJson.JsonMapper.ToObject(text) );
		        if(error_id != 0){
		        	return;
		        }
						SetSkillData(file_data);
						if( checkSleepTime(sleep_time) ){
								sleep_time = DateTime.Now;
				  	 	System.Threading.Thread.Sleep( 0 );
				  	}
        	}
            //v1003 追加ファイル　スキルマスタ 
            _loadingFileName = "db/skill_sub_passive_data_m.dat";
        {
		        string text;
		        text = TextUtil.LoadTextFile_Cryptography( Common.GetLocalInstallFilePath("db/skill_sub_passive_data_m.dat"), "YOUR_16CHAR_KEY_", out error_id );
		        file_data = Common.JsonData2DictionaryEx( LitJson.JsonMapper.ToObject(text) );
		        if(error_id != 0){
		        	return;
		        }
						SetSkillData(file_data);
						if( checkSleepTime(sleep_time) ){
								sleep_time = DateTime.Now;
				  	 	System.Threading.Thread.Sleep( 0 );
				  	}
        	}
	        //v1007	種別変更マスタ
	        _loadingFileName = "db/type_revision_data_m.dat";
	    {
		        string text;
		        text = TextUtil.LoadTextFile_Cryptography( Common.GetLocalInstallFilePath("db/type_revision_data_m.dat"), "YOUR_16CHAR_KEY_", out error_id );
		        file_data = Common.JsonData2DictionaryEx( LitJson.JsonMapper.ToObject(text) );
		        if(error_id != 0){
		        	return;
		        }
		        
				System.Collections.IDictionary grow_type_data = file_data;
						 
				// Type revision rows are keyed by their revision id.
				SetGrowTypeData(grow_type_data);
				if( checkSleepTime(sleep_time) ){
						sleep_time = DateTime.Now;
						System.Threading.Thread.Sleep( 0 );
				}
        	}
            //v1007 ユーザー成長データ
            _loadingFileName = "db/user_grow_data_m.dat";
        {
		        string text;
		        text = TextUtil.LoadTextFile_Cryptography( Common.GetLocalInstallFilePath("db/user_grow_data_m.dat"), "YOUR_16CHAR_KEY_", out error_id );
		        file_data = Common.JsonData2DictionaryEx( LitJson.JsonMapper.ToObject(text) );
		        if(error_id != 0){
		        	return;
		        }
		        
				System.Collections.IDictionary grow_data = file_data;
				// Owner level rows; GetNextUserLvExp reads them later.
				SetUserGrowData(grow_data);

				if( checkSleepTime(sleep_time) ){
						sleep_time = DateTime.Now;
				  	 System.Threading.Thread.Sleep( 0 );
				 }
        	}
        	//v1022 ローディング　ティップデータ
		    _loadingFileName = "db/loading_tips_m.dat";
        	// ReadTipsData checks the file itself and returns quietly when it is missing, so tips
        	// are optional here unlike the other master files.
        	ReadTipsData();

        	if( checkSleepTime(sleep_time) ){
							sleep_time = DateTime.Now;
			  	 	System.Threading.Thread.Sleep( 0 );
			  	}
		    //v1023 管理開放マスタデータ
		    _loadingFileName = "db/manage_build_release_data_m.dat";
		    {
		        string text;
		        text = TextUtil.LoadTextFile_Cryptography( Common.GetLocalInstallFilePath("db/manage_build_release_data_m.dat"), "YOUR_16CHAR_KEY_", out error_id );
		        file_data = Common.JsonData2DictionaryEx( LitJson.JsonMapper.ToObject(text) );
		        if(error_id != 0){
		        	return;
		        }
				
				System.Collections.IDictionary manage_build_release_data = file_data;
				// Rows are keyed by their _man_id field.
				SetManageBuildReleaseData(manage_build_release_data);

				if( checkSleepTime(sleep_time) ){
						sleep_time = DateTime.Now;
						System.Threading.Thread.Sleep( 0 );
				}
		    }

		    //v1024 フォーメーションデータ
		    _loadingFileName = "db/formation_data_m.dat";
		    {
		        string text;
		        text = TextUtil.LoadTextFile_Cryptography( Common.GetLocalInstallFilePath("db/formation_data_m.dat"), "YOUR_16CHAR_KEY_", out error_id );
		        file_data = Common.JsonData2DictionaryEx( LitJson.JsonMapper.ToObject(text) );
		        if(error_id != 0){
		        	return;
		        }

                // The formation master object parses the whole file itself. GetFormationMasterData
                // and the deck position lookups read from it.
                _formation_master_data.SetData(file_data);

				if( checkSleepTime(sleep_time) ){
						sleep_time = DateTime.Now;
						System.Threading.Thread.Sleep( 0 );
				}
		    }

		    //v1026 フォーメーション開放データ
		    _loadingFileName = "db/formation_release_data_m.dat";
		    {
		        string text;
		        text = TextUtil.LoadTextFile_Cryptography( Common.GetLocalInstallFilePath("db/formation_release_data_m.dat"), "YOUR_16CHAR_KEY_", out error_id );
		        file_data = Common.JsonData2DictionaryEx( LitJson.JsonMapper.ToObject(text) );
		        if(error_id != 0){
		        	return;
		        }
		        
				// Formation unlock rows are keyed by formation id.
				SetFormationReleaseData(file_data);

				if( checkSleepTime(sleep_time) ){
						sleep_time = DateTime.Now;
						System.Threading.Thread.Sleep( 0 );
				}
		    }

		    //v1108 追加ファイル　リーグ交流戦イベントマスタデータ関連
		    _loadingFileName = "db/league2_data_m.dat";
		    {
		        string text;
		        text = TextUtil.LoadTextFile_Cryptography( Common.GetLocalInstallFilePath("db/league2_data_m.dat"), "YOUR_16CHAR_KEY_", out error_id );
		        file_data = Common.JsonData2DictionaryEx( LitJson.JsonMapper.ToObject(text) );
		        if(error_id != 0){
		        	return;
		        }
						// Rows are appended in the enumeration order of the parsed dictionary, and
						// the first-match lookups above depend on that order.
						foreach (KeyValuePair<string, object> kvp in file_data) {
							League2DataM tmp_data = new League2DataM();
							tmp_data.SetData_fromMetaObj( kvp.Value as System.Collections.Generic.IDictionary<string, object> );
					    _league_data_m_list.Add(tmp_data);
						}
		        if( checkSleepTime(sleep_time) ){
								sleep_time = DateTime.Now;
		  	 	System.Threading.Thread.Sleep( 0 );
		  	}
		    }
		    _loadingFileName = "db/league2_division_data_m.dat";
		    {
		        string text;
		        text = TextUtil.LoadTextFile_Cryptography( Common.GetLocalInstallFilePath("db/league2_division_data_m.dat"), "YOUR_16CHAR_KEY_", out error_id );
		        file_data = Common.JsonData2DictionaryEx( LitJson.JsonMapper.ToObject(text) );
		        if(error_id != 0){
		        	return;
		        }
						foreach (KeyValuePair<string, object> kvp in file_data) {
							League2DivisionDataM tmp_data = new League2DivisionDataM();
							tmp_data.SetData_fromMetaObj( kvp.Value as System.Collections.Generic.IDictionary<string, object> );
					    _league_division_data_m_list.Add(tmp_data);
						}
		        if( checkSleepTime(sleep_time) ){
								sleep_time = DateTime.Now;
		  	 	System.Threading.Thread.Sleep( 0 );
						}
		    }
		    _loadingFileName = "db/league2_reward_data_m.dat";
		    {
		        string text;
		        text = TextUtil.LoadTextFile_Cryptography( Common.GetLocalInstallFilePath("db/league2_reward_data_m.dat"), "YOUR_16CHAR_KEY_", out error_id );
		        file_data = Common.JsonData2DictionaryEx( LitJson.JsonMapper.ToObject(text) );
		        if(error_id != 0){
		        	return;
		        }
						foreach (KeyValuePair<string, object> kvp in file_data) {
							League2RewardDataM tmp_data = new League2RewardDataM();
							tmp_data.SetData_fromMetaObj( kvp.Value as System.Collections.Generic.IDictionary<string, object> );
					    _league_reward_data_m_list.Add(tmp_data);
						}
		        if( checkSleepTime(sleep_time) ){
								sleep_time = DateTime.Now;
		  	 	System.Threading.Thread.Sleep( 0 );
						}
		    }
		    _loadingFileName = "db/exhibition_data_m.dat";
		    {
		        string text;
		        text = TextUtil.LoadTextFile_Cryptography( Common.GetLocalInstallFilePath("db/exhibition_data_m.dat"), "YOUR_16CHAR_KEY_", out error_id );
		        file_data = Common.JsonData2DictionaryEx( LitJson.JsonMapper.ToObject(text) );
		        if(error_id != 0){
		        	return;
		        }
						foreach (KeyValuePair<string, object> kvp in file_data) {
							Exhibition2DataM tmp_data = new Exhibition2DataM();
							tmp_data.SetData_fromMetaObj( kvp.Value as System.Collections.Generic.IDictionary<string, object> );
					    _exhibition_data_m_list.Add(tmp_data);
						}
		        if( checkSleepTime(sleep_time) ){
								sleep_time = DateTime.Now;
			  	 	System.Threading.Thread.Sleep( 0 );
			  	}
		    }
		    _loadingFileName = "db/exhibition_reward_data_m.dat";
		    {
		        string text;
		        text = TextUtil.LoadTextFile_Cryptography( Common.GetLocalInstallFilePath("db/exhibition_reward_data_m.dat"), "YOUR_16CHAR_KEY_", out error_id );
		        file_data = Common.JsonData2DictionaryEx( LitJson.JsonMapper.ToObject(text) );
		        if(error_id != 0){
		        	return;
		        }
						foreach (KeyValuePair<string, object> kvp in file_data) {
							Exhibition2RewardDataM tmp_data = new Exhibition2RewardDataM();
							tmp_data.SetData_fromMetaObj( kvp.Value as System.Collections.Generic.IDictionary<string, object> );
					    _exhibition_reward_data_m_list.Add(tmp_data);
						}
		        if( checkSleepTime(sleep_time) ){
								sleep_time = DateTime.Now;
			  	 	System.Threading.Thread.Sleep( 0 );
						}
		    }
		    _loadingFileName = "db/team_btl_data_m.dat";
		    {
		        string text;
		        text = TextUtil.LoadTextFile_Cryptography( Common.GetLocalInstallFilePath("db/team_btl_data_m.dat"), "YOUR_16CHAR_KEY_", out error_id );
		        file_data = Common.JsonData2DictionaryEx( LitJson.JsonMapper.ToObject(text) );
		        if(error_id != 0){
		        	return;
		        }
						foreach (KeyValuePair<string, object> kvp in file_data) {
							TeamBtlDataM tmp_data = new TeamBtlDataM();
							tmp_data.SetData_fromMetaObj( kvp.Value as System.Collections.Generic.IDictionary<string, object> );
							// チームバトルデータのセットアップ.
              tmp_data.Setup(_loadMasterExeTime);
					    _team_btl_data_m_list.Add(tmp_data);
							// Each team battle also gets a dummy exhibition row appended after the
							// real exhibition rows. Exhibition lists and GetExhibitionDataM can
							// then treat team battles like normal exhibitions.
							Exhibition2DataM dummyExh2DataM = Exhibition2RewardDataM.CreateDummyData_fromTeamBtlDataM(tmp_data);
							_exhibition_data_m_list.Add(dummyExh2DataM);//通常の交流戦と混ぜて扱うのでダミーのマスタデータを作成しておく
						}
						if( checkSleepTime(sleep_time) ){
								sleep_time = DateTime.Now;
			  	 	System.Threading.Thread.Sleep( 0 );
						}
		    }
		    _loadingFileName = "db/team_btl_chara_sp_data_m.dat";
		    {
		        string text;
		        text = TextUtil.LoadTextFile_Cryptography( Common.GetLocalInstallFilePath("db/team_btl_chara_sp_data_m.dat"), "YOUR_16CHAR_KEY_", out error_id );
		        file_data = Common.JsonData2DictionaryEx( LitJson.JsonMapper.ToObject(text) );
		        if(error_id != 0){
		        	return;
		        }
						foreach (KeyValuePair<string, object> kvp in file_data) {
							TeamBtlCharaSpDataM tmp_data = new TeamBtlCharaSpDataM();
							tmp_data.SetData_fromMetaObj( kvp.Value as System.Collections.Generic.IDictionary<string, object> );
					    _team_btl_chara_sp_data_m_list.Add(tmp_data);
						}
		        if( checkSleepTime(sleep_time) ){
								sleep_time = DateTime.Now;
			  	 	System.Threading.Thread.Sleep( 0 );
						}
		    }

		    //イベント情報のマスター.
		    _loadingFileName = "db/event_data_m.dat";
		    {
		        string text;
		        text = TextUtil.LoadTextFile_Cryptography( Common.GetLocalInstallFilePath("db/event_data_m.dat"), "YOUR_16CHAR_KEY_", out error_id );
		        file_data = Common.JsonData2DictionaryEx( LitJson.JsonMapper.ToObject(text) );
		        if(error_id != 0){
		        	return;
		        }
						System.Collections.Generic.Dictionary<string, object> event_data = file_data;
						EventMasterDataHolder ev_holder = EventMasterDataHolder.GetInstance();
						// Event periods use the same start timestamp as the team battle setup.
						ev_holder.SetData(event_data, _loadMasterExeTime);
			    if( checkSleepTime(sleep_time) ){
							sleep_time = DateTime.Now;
			  	 	System.Threading.Thread.Sleep( 0 );
						}
		    }
		    
		    //特別キャラデータ.
		    _loadingFileName = "db/chara_special_data_m.dat";
		    {
		        string text;
		        text = TextUtil.LoadTextFile_Cryptography( Common.GetLocalInstallFilePath("db/chara_special_data_m.dat"), "YOUR_16CHAR_KEY_", out error_id );
		        file_data = Common.JsonData2DictionaryEx( LitJson.JsonMapper.ToObject(text) );
		        if(error_id != 0){
		        	return;
		        }
						System.Collections.IDictionary tmp_data = file_data;
						EventCharaDataMgr ev_char_data_mgr = EventCharaDataMgr.GetInstance();
						// Special character rows go to the EventCharaDataMgr singleton rather than
						// to this manager.
						ev_char_data_mgr.SetEventCharaData(tmp_data);
		        if( checkSleepTime(sleep_time) ){
								sleep_time = DateTime.Now;
			  	 	System.Threading.Thread.Sleep( 0 );
						}
		    }
		    
		    //リーグイベントでのキャラスペシャルエフェクトデータ.
		    _loadingFileName = "db/event2_league_chara_sp_data_m.dat";
		    {
		        string text;
		        text = TextUtil.LoadTextFile_Cryptography( Common.GetLocalInstallFilePath("db/event2_league_chara_sp_data_m.dat"), "YOUR_16CHAR_KEY_", out error_id );
		        file_data = Common.JsonData2DictionaryEx( LitJson.JsonMapper.ToObject(text) );
		        if(error_id != 0){
		        	return;
		        }
						foreach (KeyValuePair<string, object> kvp in file_data) {
							Event2LeagueCharaSpDataM tmp_data = new Event2LeagueCharaSpDataM();
							tmp_data.SetData_fromMetaObj( kvp.Value as System.Collections.Generic.IDictionary<string, object> );
					    // Feeds the lists searched by the GetEventLeagueCharaSpDataM* methods.
					    _event2_league_chara_sp_data_m_list.Add(tmp_data);
						}
		        if( checkSleepTime(sleep_time) ){
								sleep_time = DateTime.Now;
			  	 	System.Threading.Thread.Sleep( 0 );
						}
		    }


      	// Cleared so that a crash report does not name a file that has already loaded.
      	_loadingFileName = string.Empty;
				// Runs only after every skill file and the node file are merged, so each
				// sub-passive skill is set up once against the final data.
				foreach(KeyValuePair<int, SkillData> kvp in _skill_data_ary){
					SkillData data = kvp.Value;
					if(data.IsSubPassive){
						data.SubPassiveData.Setup();
					}
				}
				// Set last, so the polling coroutine only continues once every store above is
				// filled.
				_loaded_db_master = true;
		    _isEndLoadMasterData = true;

		}

		// ローディング時のティップスデータ
		public void ReadTipsData() {
			// Called from Startup and again by the master loader. The first call can happen before
			// the install has placed the file.
			int error_id;
			//	ファイル名
			string file_path = Common.GetLocalInstallFilePath("db/loading_tips_m.dat");
		    //	ローカルデータが無ければ戻る（重要）
		    if(! File.Exists(file_path)){
		    	return;
		    }
			string text;
			text =  TextUtil.LoadTextFile_Cryptography( file_path, "YOUR_16CHAR_KEY_", out error_id );
			var file_data = Common.JsonData2DictionaryEx( LitJson.JsonMapper.ToObject(text) );
			if(error_id != 0){
				return;
			}
			// Existing tips are cleared only when there are some, and then every row is set by its
			// numeric id. setLoadingTips later picks from ids 1 to Count.
			var list = UserData.getTipsList();
			if(list.Count > 0){
				UserData.initTipsList();
			}
			foreach(System.Collections.DictionaryEntry kvp in (System.Collections.IDictionary)file_data) { 
				int id = int.Parse( ((Dictionary<string, object>)kvp.Value)["id"].ToString() );
				string val = ((Dictionary<string, object>)kvp.Value)["text"].ToString();
				UserData.setTipsList(id, val);
			}
		}

		//	イベント終了時に表示するずっと出す用
		public string GetNowTitleDisplayName(DateTime time){
			// Reads and decrypts the title display master on every call; nothing is cached. It
			// returns "title/" plus the name of the first entry whose period contains time. The
			// result is an empty string when the file is missing, decryption fails, nothing
			// matches, or anything throws.
			List<TitleDisplayDataM> dataAry = new List<TitleDisplayDataM>();

			int error_id = 0;
			string file_path = "title/";

			string file_name = string.Empty;

			try {
	            string path = Common.GetLocalInstallFilePath( "db/title_display_data_m.dat" );
	            if ( ! File.Exists( path)) { return string.Empty; }
	            string text = TextUtil.LoadTextFile_Cryptography( path, "YOUR_16CHAR_KEY_", out error_id );
				var file_data = Common.JsonData2DictionaryEx( LitJson.JsonMapper.ToObject(text) );
				if(error_id != 0){	return string.Empty;	}

				//	JSONからのデータを格納
				var d_dict = (IDictionary<string, object>)file_data;
				foreach( KeyValuePair<string, object> kvp in d_dict ) {
					var player = new TitleDisplayDataM();
					player.SetData_fromMetaObj( kvp.Value as System.Collections.Generic.IDictionary<string, object>);
					dataAry.Add(player);
				}

				//	現時間から取得
				foreach(TitleDisplayDataM title in dataAry){
					if(title.IsPeriod(time)){
						return file_path + title.GetName();
					}
				}

			} catch(Exception ){
			}
			return file_name;
		}

		/// <summary>
		/// Sent as adver_id with both the create-user and the get-user-data requests in
		/// subfunc_login.
		/// </summary>
		public string AdverId{
			get{return _adverId;}
			set{_adverId = value;}
		}

		private string	_adverId=string.Empty;

		/// <summary>
		/// Scout state that other scenes set and read; the constructor starts both at null.
		/// </summary>
		public ScoutPlayData ScoutPlayData
		{get; set;}

		public ScoutResultData ScoutResultData
		{get; set;}


		/// <summary>
		/// Runs before Startup, so the root object and coroutine host do not exist yet. The local
		/// user file is loaded here so later calls can read it at once.
		/// </summary>
		public GameMgr()
		{
			this.ScoutPlayData = null;
			this.ScoutResultData = null;
            // ローカルデータ読み込み.
            Loacl_data = new LocalData(
                Common.GetLocalFilePath("user_data.dat")
            );
            Loacl_data.Load();
            STARTUP_GAME_FLAG = false;
		}

		/// <summary>
		/// Forwards to the coroutine host, so it works only after Startup has created it.
		/// </summary>
		public bool IsAllowResumeHttpRequest
		{
			get{ return _sys_mono_behaviour.IsAllowResumeHttpRequest; }
			set{ _sys_mono_behaviour.IsAllowResumeHttpRequest = value; }
		}

		public LocalData Loacl_data
		{get;set;}

		public void SetActiveCommonMgr(CommonManager cmn_mgr) {
			_active_cmn_mgr = cmn_mgr;
		}

		public CommonManager GetActiveCommonMgr() {
			return _active_cmn_mgr;
		}

		public bool STARTUP_GAME_FLAG
		{get;set;}

		/// <summary>
		/// Lazy creation followed by Startup. The loader thread also calls this, but by then the
		/// instance already exists because that thread is started from one of its coroutines.
		/// </summary>
		public static GameMgr GetInstance(){
			if(s_instance == null){
				s_instance = new GameMgr();
				s_instance.Startup();
			}
			return s_instance;
		}

		/// <summary>
		/// Destroys the persistent root, and every system object parented under it, then drops the
		/// instance. The next GetInstance builds a fresh manager with empty data and runs Startup
		/// again.
		/// </summary>
		public static void FreeInstance(){
			if(s_instance != null){
				if(s_instance._sys_game_obj != null){
					UnityEngine.Object.Destroy(s_instance._sys_game_obj);
				}
			}
			s_instance = null;
		}

		/// <summary>
		/// Lets callers test for the instance without creating it as a side effect.
		/// </summary>
		public static bool IsCreated()
		{
			if(s_instance == null){
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// Cameras without a CameraUtility component are left alone; those that have one
		/// recalculate through Calc.
		/// </summary>
		protected void tmp_setupCamera(UnityEngine.Camera cam){
			//  カメラコンポーネントが無ければ何もしない
			//
			if(cam == null) return;
			if(cam.gameObject == null) return;

			CameraUtility camUtil = cam.gameObject.GetComponent<CameraUtility>();
			if(camUtil){
				camUtil.Calc();
			}
    }

		public GameObject GetSSPViewDefaultObj(){
			return _ssp_view;
		}

		public MonoBehaviour GetSystemMonobehaviour(){
			return _sys_mono_behaviour;
		}

		/// <summary>
		/// Expects Camera.main to exist. It gives the main camera a CameraUtility and resets its
		/// scale, then creates the SSP view under it. Finally it recalculates every camera found in
		/// the scene, including ones created at runtime.
		/// </summary>
		public void SetupCamera(){
			if ( ! UnityEngine.Camera.main.gameObject.GetComponent<CameraUtility>() ) {
					UnityEngine.Camera.main.gameObject.AddComponent<CameraUtility>();
			}
			UnityEngine.Camera.main.gameObject.transform.localScale = new UnityEngine.Vector3( 1.0f, 1.0f, 1.0f );
			
			_ssp_view = SSPUnit.CreateSSPViewObj( UnityEngine.Camera.main.gameObject );

			UnityEngine.Camera[] porcess_cameras = UnityEngine.Object.FindObjectsOfType<UnityEngine.Camera>();
			for(int i=0; i < porcess_cameras.Length; ++i) {
					tmp_setupCamera(porcess_cameras[i]);
      }
    }

		/// <summary>
		/// The root and coroutine host are made only once, but the two cameras are instantiated on
		/// every call; GetInstance calls this once per instance. The prefabs are only registered
		/// here, and instances appear when the Start*Panel methods call CreateObj.
		/// </summary>
		protected void Startup(){
			if(_sys_game_obj == null){
				_sys_game_obj = new UnityEngine.GameObject("sys:" + typeof(GameMgr).Name);
				UnityEngine.Object.DontDestroyOnLoad(_sys_game_obj);
				_sys_mono_behaviour = _sys_game_obj.AddComponent<GameMgrMonoBehaviour>();
				_sys_mono_behaviour.Init();
			}

			_loading_camera = CreateSysObj( (UnityEngine.GameObject)(UnityEngine.Resources.Load("Prefabs/Common/Loading Camera")) );
			_skybox_camera  = CreateSysObj( (UnityEngine.GameObject)(UnityEngine.Resources.Load("Prefabs/Common/SkyBoxCamera")) );

			_panel_mgr.AddOriginalObject(PANEL_KEY_INDCATOR, UnityEngine.Resources.Load<UnityEngine.GameObject>("Prefabs/Common/Indicator"));
			_panel_mgr.AddOriginalObject(PANEL_KEY_LOADING, UnityEngine.Resources.Load<UnityEngine.GameObject>("Prefabs/Common/Loading2"));

			ReadTipsData();
		}

		/// <summary>
		/// True while a loading panel instance exists under its key.
		/// </summary>
		public bool IsLoadingPanel() {
			if( _panel_mgr.GetInstanceObject(PANEL_KEY_LOADING) != null ) {
				return true;
			}
			return false;
		}

		public bool IsIndicatorPanel() {
			if( _panel_mgr.GetInstanceObject(PANEL_KEY_INDCATOR) != null ) {
				return true;
			}
			return false;
		}


		/// <summary>
		/// is_create is read before CreateObj, so the mask tint is applied only when this call
		/// creates the panel. A second call with another alpha keeps the first tint. Alpha 0.8 on a
		/// new panel gives a black mask at 0.8, while the default 0.5 keeps the prefab's colour.
		/// </summary>
		public void StartIndicatorPanel(float a_alpha=INDICATOR_MASK_ALPHA) {
			bool is_create = (_panel_mgr.GetInstanceObject(PANEL_KEY_INDCATOR)==null);
			UnityEngine.GameObject obj = _panel_mgr.CreateObj(PANEL_KEY_INDCATOR);
			if(is_create
			&& a_alpha != INDICATOR_MASK_ALPHA
			&& obj != null ) {
				var tmp_maskObj = Common.GetFindGameObj_formPath(obj, "Mask");
				if (tmp_maskObj != null) {
					tmp_maskObj.GetComponent<UnityEngine.SpriteRenderer>().color = new Color(0.0f,0.0f,0.0f,a_alpha);
				}
			}
		}

		public void EndIndicatorPanel() {
			_panel_mgr.ReleaseObj_fromKey(PANEL_KEY_INDCATOR);
		}

		/// <summary>
		/// Creates the loading panel and fills in a random tip.
		/// </summary>
		public void StartLoadingPanel() {
			_panel_mgr.CreateObj(PANEL_KEY_LOADING);
			setLoadingTips();
		}

		public void EndLoadingPanel() {
			_panel_mgr.ReleaseObj_fromKey(PANEL_KEY_LOADING);
		}
		/// <summary>
		/// Force release, as ResetSystem uses, for paths that must remove the panel whatever state
		/// the manager holds.
		/// </summary>
		public void EndLoadingPanelForce() {
			_panel_mgr.ReleaseObj_fromKeyForce(PANEL_KEY_LOADING);
		}
		/// <summary>
		/// Random.Range with int arguments excludes the upper bound, so with 5 tips the index is 1
		/// to 5. Tips are looked up by that number as a string. Any failure, such as a missing
		/// panel, child object or tip id, is caught and ignored, and an empty list shows the fixed
		/// fallback line.
		/// </summary>
		public void setLoadingTips() {
			try {
				GameObject parentObj = _panel_mgr.GetInstanceObject(PANEL_KEY_LOADING);
				GameObject tipsObj = Common.GetFindGameObj(parentObj, "tips");
				TextUnit nameLabel = Common.GetFindGameObj(tipsObj, "_dytext_name").GetComponent<TextUnit>();

				var list = UserData.getTipsList();
				
				if(list.Count > 0){
					int point = UnityEngine.Random.Range( 1, (list.Count+1) );
					nameLabel.SetText2(list[point.ToString()].ToString(), 19, false);
				}else{
					nameLabel.SetText2("有人說「足球是朋友」，但踢朋友真的沒關係嗎？", 19, false);
				}
			}catch {
				UnityEngine.Debug.Log("");
			}
		}

		/// <summary>
		/// -1 means no user id is stored yet. The call is logged and skipped rather than configured
		/// with an invalid id.
		/// </summary>
		public void setPartytrackConfigure(){
			var userId = UserData.GetUserId();
			if(userId == -1){
				UnityEngine.Debug.LogError("PartyTrackConfigure error:UserDataLoadError");
				return;
			}
			Advertise.PartyTrackSetConfigure( userId.ToString() );
		}

		/// <summary>
		/// Initialises the advertising component and registers the user id as its GUID;
		/// subfunc_login sets the GUID again after login.
		/// </summary>
		public void initNoah(){
			Advertise.NoahInit();
			Common.Log2("Noah SetGUID :" + UserData.GetUserId().ToString(),1);
			NoahUnity.Noah.Instance.SetGUID( UserData.GetUserId().ToString() );
		}

		/// <summary>
		/// Both error panel prefabs are instantiated under the persistent root, so they survive the
		/// scene reload done by the cancel paths.
		/// </summary>
		protected UnityEngine.GameObject tmp_CreateErrorPanel() {
			return CreateSysObj( UnityEngine.Resources.Load<UnityEngine.GameObject>("Prefabs/Common/ErrorPanel") );
		}

		protected UnityEngine.GameObject tmp_CreateCustomErrorPanel() {
			return CreateSysObj(UnityEngine.Resources.Load<UnityEngine.GameObject>("Prefabs/Common/ErrorPanelCustom"));
		}

		/// <summary>
		/// Logs the current stack, then replaces any existing error panel so only one shows at a
		/// time. Retry closes the panel before calling retry_proc, so retry_proc may open a new
		/// one. Cancel runs cancel_proc, closes the panel, resets the system and fade, and reloads
		/// the "_common" scene.
		/// </summary>
		public void StartErrorPanel(Action retry_proc, Action cancel_proc=null) {

			//	エラーが起こった箇所の出力
			string stackTrace = Environment.StackTrace;
			Common.Log2("     +*+*+*+*+*+*+*+*+*+*+*+*       " +  Environment.NewLine + stackTrace, 1);

			if(_error_panel != null){
				EndErrorPanel();
			}
			_error_panel = tmp_CreateErrorPanel();
			ErrorPanel err_panel = _error_panel.GetComponent<ErrorPanel>();
			err_panel.Setup(true,
						delegate {
									EndErrorPanel();retry_proc();
						},
						delegate {
									if(cancel_proc!=null){
										cancel_proc();
									}
									EndErrorPanel();
									ResetSystem();
									SingletonMonoBehaviour2<FadeManager>.GetInstance().Reset();
									UnityEngine.Application.LoadLevel("_common");
								} );
			err_panel.StartErrorPanel();
		}

		/// <summary>
		/// Same as StartErrorPanel, but with no retry action and with the error code shown. The
		/// only way out is the cancel path back to the "_common" scene.
		/// </summary>
		public void StartErrorPanel_gotoTop(int errorId, Action cancel_proc=null) {

			//	エラーが起こった箇所の出力
			string stackTrace = Environment.StackTrace;
			Common.Log2("     +*+*+*+*+*+*+A*+*+*+*+*+*       " +  Environment.NewLine + stackTrace, 1);

			if(_error_panel != null){
				EndErrorPanel();
			}
			_error_panel = tmp_CreateErrorPanel();
			ErrorPanel err_panel = _error_panel.GetComponent<ErrorPanel>();
			err_panel.SetErrorCode(errorId);
			err_panel.Setup(false,
						null,
						delegate {
									if(cancel_proc!=null){
										cancel_proc();
									}
									EndErrorPanel();
									ResetSystem();
									SingletonMonoBehaviour2<FadeManager>.GetInstance().Reset();
									UnityEngine.Application.LoadLevel("_common");
								} );
			err_panel.StartErrorPanel();
		}

		/// <summary>
		/// Uses the custom error prefab. The message is set after StartErrorPanel, so it is written
		/// onto the panel after it has started.
		/// </summary>
		public void StartCustomErrorPanel_gotoTop(int errorId, Action cancel_proc = null, string a_message="") {

			//	エラーが起こった箇所の出力
			string stackTrace = Environment.StackTrace;
			Common.Log2("     +*+*+*+*+*+*+A*+*+*+*+*+*       " + Environment.NewLine + stackTrace, 1);

			if (_error_panel != null) {
				EndErrorPanel();
			}
			_error_panel = tmp_CreateCustomErrorPanel();
			ErrorPanel err_panel = _error_panel.GetComponent<ErrorPanel>();
			err_panel.Setup(false,
						null,
						delegate {
							if (cancel_proc != null) {
								cancel_proc();
							}
							EndErrorPanel();
							ResetSystem();
							SingletonMonoBehaviour2<FadeManager>.GetInstance().Reset();
							UnityEngine.Application.LoadLevel("_common");
						});
			err_panel.StartErrorPanel();
			err_panel.SetMsg(a_message);
		}

		/// <summary>
		/// Maintenance variant: the message is set before the panel starts, and closing it returns
		/// to the "_common" scene after cancel_proc.
		/// </summary>
		public void StartErrorPanel_Mainte(Action cancel_proc, string msg) {
			if(_error_panel != null){
				EndErrorPanel();
			}
			_error_panel = CreateSysObj( UnityEngine.Resources.Load<UnityEngine.GameObject>("Prefabs/Common/ErrorPanelMainte") );
			ErrorPanel err_panel = _error_panel.GetComponent<ErrorPanel>();
			err_panel.SetMsg(msg);
			err_panel.Setup(false,
						null,
						delegate {
									if(cancel_proc!=null){
										cancel_proc();
									}
									EndErrorPanel();
									ResetSystem();
									SingletonMonoBehaviour2<FadeManager>.GetInstance().Reset();
									UnityEngine.Application.LoadLevel("_common");
								} );
			err_panel.StartErrorPanel();
		}

		/// <summary>
		/// Update variant: it uses its own ErrorPanelUpdate component and has no callbacks here.
		/// </summary>
		public void StartErrorPanel_Update(string msg) {
			if(_error_panel != null){
				EndErrorPanel();
			}
			_error_panel = CreateSysObj( UnityEngine.Resources.Load<UnityEngine.GameObject>("Prefabs/Common/ErrorPanelUpdate") );
			ErrorPanelUpdate err_panel = _error_panel.GetComponent<ErrorPanelUpdate>();
			err_panel.SetMsg(msg);
			err_panel.StartErrorPanel();
		}


        /// <summary>
        /// Ban variant: it has no caller action, and closing resets the system and reloads
        /// "_common".
        /// </summary>
        public void StartErrorPanel_Ban(string a_message)
        {
            if (_error_panel != null)
            {
                EndErrorPanel();
            }
            _error_panel = CreateSysObj(UnityEngine.Resources.Load<UnityEngine.GameObject>("Prefabs/Common/ErrorPanelBan"));
            ErrorPanel err_panel = _error_panel.GetComponent<ErrorPanel>();
            err_panel.Setup(false,
                        null,
                        delegate {
                            EndErrorPanel();
                            ResetSystem();
                            SingletonMonoBehaviour2<FadeManager>.GetInstance().Reset();
                            UnityEngine.Application.LoadLevel("_common");
                        });
            err_panel.StartErrorPanel();
            err_panel.SetMsg(a_message);
        }




		/// <summary>
		/// Safe to call when no panel is open. Clearing the field afterwards is what IsErrorPanel
		/// reports.
		/// </summary>
		public void EndErrorPanel() {
			if(_error_panel == null) {
				return;
			}
			UnityEngine.Object.Destroy(_error_panel);
			_error_panel = null;
		}

		public bool IsErrorPanel() {
			bool is_error=false;
			if(_error_panel == null) {
			  is_error = false;
			} else {
			  is_error = true;
			}
			return is_error;
		}
		
		/// <summary>
		/// Instantiates the debug overlays as system objects so they persist across scenes.
		/// </summary>
		protected void StartupDebug(){
			//  デバック用オブジェクトの生成
			UnityEngine.GameObject dbg_prefab = (UnityEngine.GameObject)UnityEngine.Resources.Load("Prefabs/Debug/DebugStatus");
			_debug_status = CreateSysObj(dbg_prefab);

			dbg_prefab = (UnityEngine.GameObject)UnityEngine.Resources.Load("Prefabs/Debug/DebugMemory");
			_debug_memory = CreateSysObj(dbg_prefab);

			dbg_prefab = (UnityEngine.GameObject)UnityEngine.Resources.Load("Prefabs/Debug/DebugTime");
			_debug_time = CreateSysObj(dbg_prefab);

			dbg_prefab = (UnityEngine.GameObject)UnityEngine.Resources.Load("Prefabs/Debug/DebugCamera");
			_debug_camera = CreateSysObj(dbg_prefab);

			dbg_prefab = (UnityEngine.GameObject)UnityEngine.Resources.Load("Prefabs/Debug/DebugMenu");
			_debug_button = CreateSysObj(dbg_prefab);
		}
		
		public void StartupDebug3() {
		}

		protected void StartupReleaseDebug () {
		}

		/// <summary>
		/// DontDestroyOnLoad is applied before the object is parented under the persistent root.
		/// Objects made this way live until DeleteSysObj or FreeInstance.
		/// </summary>
		protected void AddChildGameObj(UnityEngine.GameObject obj) {
			UnityEngine.Object.DontDestroyOnLoad(obj);
			obj.transform.SetParent(_sys_game_obj.transform);
		}

		public UnityEngine.GameObject CreateSysObj(UnityEngine.GameObject org_obj) {
			UnityEngine.GameObject obj = UnityEngine.Object.Instantiate(org_obj) as UnityEngine.GameObject;
			AddChildGameObj(obj);
			return obj;
		}

		public UnityEngine.GameObject CreateSysObj(string obj_name) {
			UnityEngine.GameObject obj = new UnityEngine.GameObject(obj_name);
			AddChildGameObj(obj);
			return obj;
		}

		public void DeleteSysObj(UnityEngine.GameObject obj) {
			UnityEngine.Object.Destroy(obj);
		}

		//*********************************************************************
		// システム共通
		//*********************************************************************

		//  サーバからのレスポンスを元に更新する
		//
		public void UpdateSystemRespons(System.Collections.Generic.Dictionary <string, object> respons_data)
		{
			//　時刻ベース送信データが入っていたらベース時刻設定
			if( respons_data.ContainsKey("set_timer")) 
			{
				// The server base time is set before anything else in the response is handled.
				// UpdateSystemRespons merges one server response into the global state; each block
				// runs only when its marker key is present.
				TimeManager.SetBaseTime(respons_data["set_timer"].ToString());
			}
			
			// デバッグ　時刻操作
			if(respons_data.ContainsKey("dbg_time_offs")){
				// When dbg_time_offs is present, dbg_time_base and dbg_time_scale must be present
				// too, or the lookup throws.
				float offs_time  = float.Parse( respons_data["dbg_time_offs"].ToString() );
				int   base_Stamp = int.Parse  ( respons_data["dbg_time_base"].ToString() );
				float scale      = float.Parse( respons_data["dbg_time_scale"].ToString());
				TimeManager.SetTimeOffset(offs_time, base_Stamp, scale);
			}

			UserData.UpdSetUserData(respons_data);

			// user_info may arrive already converted to a dictionary or as raw LitJson data, and
			// the raw form is converted first.
			if(respons_data.ContainsKey("user_info")) {
				object user_info_data = respons_data["user_info"];
				System.Collections.Generic.Dictionary<string, object> user_info = null;
				if(!( user_info_data is System.Collections.Generic.Dictionary<string, object> )){
					user_info = Common.JsonData2DictionaryEx((LitJson.JsonData)user_info_data);
				}else{
					user_info = (System.Collections.Generic.Dictionary<string, object>)user_info_data;
				}
				UserInfo info = Singleton<UserInfo>.GetInstance();
				// These are direct lookups and unboxing casts, so every key must be present and
				// hold a boxed int, or the method throws.
				info.PresentNum               = (int)(user_info["present_num"]); // プレゼントBOXの件数
				info.PresentGeneralNum        = (int)(user_info["present_num_general"]); // プレゼントBOXの件数
				info.PresentAdministrationNum = (int)(user_info["present_num_administration"]); // プレゼントBOXの件数
				info.notYetReadScenarioNum    = (int)(user_info["midoku_scenario_num"]); // 未読ボードシナリオの件数
				info.notYetReadCaptainScenarioNum = (int)(user_info["midoku_captaion_scenario_num"]); // 未読ボードシナリオの件数
				info.FriendMaxNum             = (int)(user_info["friend_max_num"]); // 友達最大数
				info.FriendOffsetNum          = (int)(user_info["friend_offer_num"]); // 申請数
				info.challengeNum 		      = (int)(user_info["challenge_num"]); // 無料挑戦券
				info.InformationNum           = (int)(user_info["infomation_num"]); // お知らせ件数

				info.VipLv                    = (int)(user_info["vip_lv"]); // オーナーレベル
				info.MonthlyDay               = (int)(user_info["monthly_day"]); // 月額プラン残日数
				info.SalePrice                = (int)(user_info["sale_price"]); // 購入価格

				// The key must exist, but a null value is stored as 0.
				if(user_info["rental_point"] != null){
					info.RentalPoint              = (int)(user_info["rental_point"]); // レンタルポイント
				} else {
					info.RentalPoint              = 0; // レンタルポイント
				}

				if(user_info.ContainsKey("update_review")){
					info.ReviewFlg            = (int)(user_info["update_review"]); // レビュー表示フラグ
				}

				System.Collections.Generic.Dictionary<string, object> local_flag = (System.Collections.Generic.Dictionary<string, object>)(user_info["local_flag"]);
				LocalFlags.SetFlags(local_flag);

				if(user_info.ContainsKey("update_review")){
					info.ReviewFlg            = (int)(user_info["update_review"]); // レビュー表示フラグ
				}
				
				//管理モード
				if(respons_data.ContainsKey("req_update_notice_info")) {
					//最高値だけ更新
					int new_level_company  = int.Parse( respons_data["manage_company_lv"].ToString() );
					// Levels only ever rise. A server level of 3 against a stored 5 keeps 5, and a
					// server level of 6 replaces it.
					if(info.ManageCompanyLv <= new_level_company){
						info.ManageCompanyLv = new_level_company;
					}
					int new_level_stadium  = int.Parse( respons_data["manage_stadium_lv"].ToString() );
					if(info.ManageStadiumLv <= new_level_stadium){
						info.ManageStadiumLv = new_level_stadium;
					}
					int new_level_clubhouse  = int.Parse( respons_data["manage_clubhouse_lv"].ToString() );
					if(info.ManageClubhouseLv <= new_level_clubhouse){
						info.ManageClubhouseLv = new_level_clubhouse;
					}
					
					if( respons_data["manage_company_start_time"] != null ) {
						// Because the stored level was just raised to the larger value, the second
						// test means the server's level is not lower than the local one. Local 5
						// with server 5 takes the server start time, and local 5 with server 3
						// keeps the stored one.
						if(info.ManageCompanyStartTime == null){
							info.ManageCompanyStartTime = respons_data["manage_company_start_time"].ToString();
						}else if(info.ManageCompanyLv <= new_level_company){
							info.ManageCompanyStartTime = respons_data["manage_company_start_time"].ToString();
						}
					}
					
					if( respons_data["manage_stadium_start_time"] != null ) {
						if(info.ManageStadiumStartTime == null){
							info.ManageStadiumStartTime = respons_data["manage_stadium_start_time"].ToString();
						}else if(info.ManageStadiumLv <= new_level_stadium){
							info.ManageStadiumStartTime = respons_data["manage_stadium_start_time"].ToString();
						}
					}
					if( respons_data["manage_clubhouse_start_time"] != null ) {
						if(info.ManageClubhouseStartTime == null){
							info.ManageClubhouseStartTime = respons_data["manage_clubhouse_start_time"].ToString();
						}else if(info.ManageClubhouseLv <= new_level_clubhouse){
							info.ManageClubhouseStartTime = respons_data["manage_clubhouse_start_time"].ToString();
						}
					}


					// Rest times are always overwritten while the notice block is present.
					info.ManageCompanyRestTime = respons_data["manage_company_rest_time"].ToString();
					info.ManageStadiumRestTime = respons_data["manage_stadium_rest_time"].ToString();
					info.ManageClubhouseRestTime = respons_data["manage_clubhouse_rest_time"].ToString();
					if (respons_data["expedition_end_time"] != null) {
						info.ExpeditionEndTime	   = respons_data["expedition_end_time"].ToString();
					}
						
					// The existing comment gives the flag's meaning; the value must be a boxed
					// int.
					info.rental_reward_read_flg   = (int)(respons_data["rental_reward_read_flg"]);			// レンタル報酬情報フラグ(0：未読、1：読んだ)
					if( respons_data["rental_reward_data"] != null ) {
						info.rental_reward_data   = respons_data["rental_reward_data"].ToString();	// レンタル報酬情報
					}
				}

				if ( user_info.ContainsKey("release_adv") && user_info["release_adv"] != null ) {
					// The server sends a "|" separated list of ids.
					info.ReleaseAdv = Common.SplitText(user_info["release_adv"].ToString() , "|");//サーバの返答を|で区切って渡す
				}

				if ( user_info.ContainsKey("vote_start_flg") && user_info["vote_start_flg"] != null ) {
					info.VoteStartFlg = int.Parse( user_info["vote_start_flg"].ToString() );
				}

        if (user_info.ContainsKey("is_open_skill_mixer") && user_info["is_open_skill_mixer"] != null)
        {
            // Any non-zero number turns the flag on.
            info.OpenSkillMixerFlg = int.Parse(user_info["is_open_skill_mixer"].ToString()) != 0;
        }
			}

			if(respons_data.ContainsKey("res_notification")) {
				PushNotificationManager notificationMgr = Singleton<PushNotificationManager>.GetInstance();
				notificationMgr.SetEndNotificationSend();
			}

			// Version key "2" uses a compact string per item; other responses send one dictionary
			// per item.
			if(respons_data.ContainsKey("res_res_ver_key") && 
				 respons_data["res_res_ver_key"].ToString() == "2") {
				if(respons_data.ContainsKey("res_update_item")) {
					System.Collections.IDictionary user_item_data = (System.Collections.IDictionary)(respons_data["user_item"]);
					foreach(System.Collections.DictionaryEntry kvp in user_item_data) {
						string tmp_val = kvp.Value.ToString();
						// Format is "item_id:num:unix_time". For example "12:5:" stores item 12
						// with count 5, and the empty time part becomes 0 before conversion to a
						// date string.
						string[] spl_val = tmp_val.Split(':');
                        string item_id         = spl_val[0];
                        int    item_num        = int.Parse(spl_val[1]);
                        int    last_add_time_u = 0;
                        if (!string.IsNullOrEmpty(spl_val[2])) {
                            last_add_time_u = int.Parse(spl_val[2]);
                        }
                        string last_add_time   = TimeManager.convUnixTimeToDateString2(last_add_time_u);

						Singleton<UserItemHolder>.GetInstance().SetItemNum(item_id, item_num, last_add_time);
					}

					//仮想通貨
					System.Collections.IDictionary vc_val = (System.Collections.IDictionary)respons_data["virtual_currancy_data"];

					GameMgr mgr = GameMgr.GetInstance();
					mgr.SetVitrualCurrancyData(vc_val);

					VirtualCurrencyManager.update = true;
				}

				if(respons_data.ContainsKey("res_update_chara_item")) {
					System.Collections.IDictionary ci = (System.Collections.IDictionary)respons_data["chara_item"];
					foreach(System.Collections.DictionaryEntry cikvp in ci) {
						string value_txt = cikvp.Value.ToString();
						// Format is "chara_id:item_id:num:unix_time", with an empty time part read
						// as 0.
						string[] val_list = value_txt.Split(':');
						int chara_id = int.Parse(val_list[0]);
                        string item_id = val_list[1];
                        int item_num = int.Parse(val_list[2]);

                        int last_add_time_u = 0;
                        if (!string.IsNullOrEmpty(val_list[3])) {
                            last_add_time_u = int.Parse(val_list[3]);
                        }
                        string last_add_time = TimeManager.convUnixTimeToDateString2(last_add_time_u);

						Singleton<CharaItemHolder>.GetInstance().SetItemNum(chara_id, item_id, item_num, last_add_time);
					}
				}
			} else {
				if(respons_data.ContainsKey("res_update_item")) {
					System.Collections.IDictionary user_item_data = (System.Collections.IDictionary)(respons_data["user_item"]);
					foreach(System.Collections.DictionaryEntry kvp in user_item_data) {
						System.Collections.IDictionary item_data = (System.Collections.IDictionary)kvp.Value;
						Singleton<UserItemHolder>.GetInstance().SetItemNum(
								item_data["item_id"].ToString(),
								(int)   (item_data["item_num"]   ),
								(string)(item_data["last_add_time"]));
					}

					//仮想通貨
					System.Collections.IDictionary vc_val = (System.Collections.IDictionary)respons_data["virtual_currancy_data"];

					GameMgr mgr = GameMgr.GetInstance();
					mgr.SetVitrualCurrancyData(vc_val);

					VirtualCurrencyManager.update = true;
				}

				if(respons_data.ContainsKey("res_update_chara_item")) {
					System.Collections.IDictionary chara_item_data = (System.Collections.IDictionary)(respons_data["chara_item"]);
					foreach(System.Collections.DictionaryEntry kvp in chara_item_data) {
						System.Collections.IDictionary item_data = (System.Collections.IDictionary)kvp.Value;
						Singleton<CharaItemHolder>.GetInstance().SetItemNum(
								int.Parse(item_data["chara_id"].ToString()),
										  item_data["item_id"].ToString(),
								(int)   (item_data["item_num"]),
								(string)(item_data["last_add_time"]));
					}
				}
			}
			//承認指名の情報の更新
			if (respons_data.ContainsKey("req_update_chara") && respons_data.ContainsKey("user_chara"))
			{
				// Merges the returned characters, then requests icons for any pose/costume not
				// loaded yet.
				System.Collections.IDictionary chara_data = (System.Collections.IDictionary)(respons_data["user_chara"]);
				SetCharaData(chara_data, true);
				StartLoad_CharaIcon();
			}

			if(respons_data.ContainsKey("res_cache_valid_time")) {
				// The data cache is dropped only when the server's validity time is later than the
				// stored one; an equal or earlier time leaves it in place.
				DateTime tmpCheckLocalCacheValudTime = TimeManager.String2DateTime(respons_data["res_cache_valid_time"].ToString());
				UserInfo info = Singleton<UserInfo>.GetInstance();
				// ローカルキャッシュのデータが更新されているか
				if(info.LocalCacheValidTime < tmpCheckLocalCacheValudTime) {
					// タイトル情報のキャッシュを削除
					DataCache dataCache = Singleton<DataCache>.GetInstance();
					dataCache.removeCache();
					// 新しい日付を保存
					info.LocalCacheValidTime = tmpCheckLocalCacheValudTime;
				}
			}

			if(respons_data.ContainsKey("req_us_response")) {
				//データ把握
				if(respons_data.ContainsKey("code_id")) {
					// All four code keys must exist when code_id does. The error message falls
					// back to a fixed text.
					int id = int.Parse(respons_data["code_id"].ToString());
					string name = respons_data["code_name"].ToString();
					int result = int.Parse(respons_data["code_result"].ToString());
					string r_object = respons_data["code_reward"].ToString();
					string do_error_msg = "代碼輸入發生錯誤";
					if( respons_data.ContainsKey("code_error_msg") ) {
						do_error_msg = respons_data["code_error_msg"].ToString();
					}

					SetCodeData(id, name, result, do_error_msg, r_object);

				}
				//URLスキーム削除
				URLSchemeReader.DeleteURLSchemeData();
			}
			//ユーザフラグデータ更新
			if(respons_data.ContainsKey("res_flag")) {
				// Format is "id,value,text|id,value,text". For example "3,1,a|4,0,b" sets two
				// flags, each with two ints, true and the text part.
				List<string> flagData = Common.SplitText(respons_data["res_flag"].ToString(), "|");
				for(int i=0;i<flagData.Count; ++i){
					List<string> valData = Common.SplitText(flagData[i], ",");
					FlagManager.SetFlagData(  int.Parse(valData[0])
										    , int.Parse(valData[1])
											, true
											, valData[2] );
				}
			}
		}

		//		ゲーム開始用
		//
		public void StartupGame() {
			// Hands the install manager to the data loader singleton.
			DataLoaderMgr step_mgr = Singleton<DataLoaderMgr>.GetInstance();
			step_mgr.setup( SingletonMonoBehaviour2<InstallMgr>.GetInstance() );
		}

		public void StartupScene(CommonManager cmn_mgr) {
			// Runs the whole startup chain on the coroutine host; IsStartupGame turns true when it
			// ends successfully.
			_sys_mono_behaviour.StartCoroutine(sub_func_startup_game(cmn_mgr));
		}

		/// <summary>
		/// Every key read here without a Contains check is required; a missing one throws.
		/// league_state is the only optional key.
		/// </summary>
		private void responseBootData(System.Collections.IDictionary boot_data_obj) {
			UserData.SetLoginBonusFlag(bool.Parse(boot_data_obj["is_login_bonus"].ToString()));
			UserData.SetNextLoginBonusDate(TimeManager.String2DateTime(boot_data_obj["next_login_bonus_time"].ToString()));
			System.Collections.IDictionary chara_data = (System.Collections.IDictionary)(boot_data_obj["chara_data"]);
			SetCharaData(chara_data, true);
			System.Collections.IDictionary deck_array = (System.Collections.IDictionary)(boot_data_obj["deck_data"]);
			SetDeckData(deck_array);
			System.Collections.IDictionary const_data = (System.Collections.IDictionary)(boot_data_obj["const_data"]);
			SetConstData(const_data);

			// リーグガチャ状態
			if(boot_data_obj.Contains("league_state")){
				SetLeagueState(int.Parse(boot_data_obj["league_state"].ToString()));
			}


			// Event data arrives nested under an "event" key.
			var event_data = (Dictionary<string, object>)(boot_data_obj["event_data"]);
			EventDataMgr.GetInstance().SetData( (Dictionary<string, object>)event_data["event"] );


			System.Collections.IDictionary tutorial_data = (System.Collections.IDictionary)(boot_data_obj["tutorial_data"]); // チュートリアルシーンデータ
			SetTutorialSceneData(tutorial_data);

			System.Collections.IDictionary scenario_user = (System.Collections.IDictionary)(boot_data_obj["scenario_user"]);
			SetScenarioUserInfoData(scenario_user); // シナリオ閲覧ユーザテーブル

			System.Collections.IDictionary add_house_data = (System.Collections.IDictionary)(boot_data_obj["add_house_data"]); // 拡張クラブデータ
      SetAddHouseData(add_house_data);
		}

		/// ドメインとアセットフォルダ取得
		///
		public System.Collections.IEnumerator GetDomainCoroutine()
		{
			// retry_num is shared by both domains and starts at 2, so the first round tries each
			// domain once. After the error panel it is reset to 0, so in later rounds domain 0
			// gets three attempts one second apart, and domain 1 one attempt because the counter
			// is already used up.
			bool is_domain = false;
			int retry_num = 2;
			for(; ; ){

                // Restarts from domain 0 on every round after the error panel.
                int domain_num = 0;
				for(; domain_num<2; ++domain_num)
				{
					for(; ; ) {
						bool is_retry = false;
						// ポストデータ設定
						bool is_cmp = false;

						string set_base_url = Common.WebFolder;

						string url = Common.GetDomainServerURL(domain_num);
						var http = new HttpSimple(_sys_mono_behaviour, url);
						http.AddData("bin_ver", Common.GetBinVersion() );
						http.AddData("p_type",((int)(Common.GetPlatformType())).ToString() );
						http.AddData("dbg_no", DebugConnectionFolder.GetInstance().GetConnectionNo().ToString() );
						http.AddData("user_id", UserData.GetUserId().ToString() );
						http.Timeout = 20.0f;
						// res_code 0 stores the domains and ends the search. Any other code, or
						// one without res_code, counts as a retry, except code 2.
						http.OnDone = delegate(UnityEngine.WWW www){
							//レスポンスデータ取得
							bool is_res = false;
							System.Collections.Generic.Dictionary<string, object> respons_data = null;
							respons_data = Common.JsonData2DictionaryEx(LitJson.JsonMapper.ToObject(www.text));
							if(respons_data.ContainsKey("res_code"))
							{
								//レスポンス確認(返却）
								//レスポンスコード　通信成功
								if(int.Parse(respons_data["res_code"].ToString()) == 0 ){
									is_res = true;
								}
								//メンテナンス中
								if(int.Parse(respons_data["res_code"].ToString()) == 2){
									if(respons_data["mainte_msg"] != null){
									        StartErrorPanel_Mainte( null, respons_data["mainte_msg"].ToString());
									        return;
									}

									StartErrorPanel_Mainte( null, "正在維護中\n請稍後嘗試.".ToString());
									return; //メンテナンス表示の後はなにもしない
								}
							}
							if(is_res){
								// アセットデータベース設定
								SetDomainData_formMetaData(respons_data);
								is_domain = true;
								is_cmp = true;
							}else{
								// リトライ
								is_cmp = true;
								is_retry = true;
							}
						};
						http.OnFail = delegate(UnityEngine.WWW www){
							Common.Log2(  url+":OnFail",1);
							is_cmp = true;
							is_retry = true;
						};
						http.OnTimeOut = delegate{
							Common.Log2( url+":OnTimeOut" ,1);
							is_cmp = true;
							is_retry = true;
						};
						http.Request();

						// Waits one frame at a time until a done, fail or timeout callback has
						// run.
						while(is_cmp == false){
							yield return null;
						}

						if(is_retry){
							Common.Log2(url+":Retry",1);
							if(retry_num < 2){
								retry_num ++;
								yield return new UnityEngine.WaitForSeconds(1.0f);
								continue;
							}
						}
						break;
					}
					if(is_domain){
						break;
					}
				}

				if(is_domain){
					break;
				}

				Common.Log2("GetDomainCoroutine:ERROR",1);
                // Blocks until the player presses retry; the cancel path reloads the scene
                // instead.
                yield return _sys_mono_behaviour.StartCoroutine(StartError_Panel());
				retry_num = 0;
			}
		}

		void SetDomainData_formMetaData(Dictionary<string, object> meta_data){
			// ドメイン設定
			Common.web_domain = null;
			if(meta_data.ContainsKey("web_domain")) {
				Common.web_domain = "https://" + meta_data["web_domain"].ToString() + "/";
			}
			Common.asset_domain = null;
			if(meta_data.ContainsKey("asset_domain")) {
				Common.asset_domain = "https://" + meta_data["asset_domain"].ToString() + "/";
			}
			Common.page_domain = null;
			if(meta_data.ContainsKey("page_domain")) {
				Common.page_domain = "https://" + meta_data["page_domain"].ToString() + "/";
			}
			if(meta_data.ContainsKey("web_folder")) {
				Common.SetWebFolder(meta_data["web_folder"].ToString());
			}
			if(meta_data.ContainsKey("asset_folder")) {
				Common.SetAssetFolder(meta_data["asset_folder"].ToString());
			}
		}

		/// <summary>
		/// True once more than 30 ms have passed: 31 ms returns true and exactly 30 ms returns
		/// false.
		/// </summary>
		private bool checkSleepTime(DateTime checkTime){
            if((DateTime.Now - checkTime).TotalMilliseconds > 30){
            	return true;
            }
            return false;
		}

		/// <summary>
		/// Passes no cancel action, so cancelling takes StartErrorPanel's reset-and-reload path
		/// instead of resuming here.
		/// </summary>
		protected IEnumerator StartError_Panel() {
			bool retry = false;
			StartErrorPanel(
						delegate {
							retry = true;
						},
						null);
			while(retry == false) {
				yield return null;
			}
		}

		// スタートアップ
		protected IEnumerator sub_func_startup_game(CommonManager cmn_mgr){
			// A null cmn_mgr means both install and login run. Install is skipped entirely if it
			// has already started.
			InstallMgr inst_mgr = SingletonMonoBehaviour2<InstallMgr>.GetInstance();
			bool tmp_install=true;
			bool tmp_check_login=true;
			if(cmn_mgr != null) {
				tmp_install = cmn_mgr.IsInstall();
				tmp_check_login = cmn_mgr.IsCheckLogin();
			}
			// インストール
			if( tmp_install ) {
				if(inst_mgr.IsInstallStart() == false) {
					if((Common.web_domain == null)
					|| (Common.asset_domain == null)) {
						// ドメインを受け取っていない場合にうける
						yield return _sys_mono_behaviour.StartCoroutine(GetDomainCoroutine());
					}

					// キャッシュ情報を反映させないと、正しくないシナリオなどが来るので
					//  プロテクトをかける
					while(Singleton<CacheMgr>.GetInstance().IsEndReadCache() == false) {
						// The caches must finish reading before the install starts; the existing
						// comment gives the reason.
						yield return 0;
					}
					//EventCache対応のため.
					while(Singleton<EventCacheMgr>.GetInstance().IsEndReadCache() == false) {
						yield return 0;
					}

					Common.DebugTimeOut(" end EventCache Init +++++");

					//server_versionデバッグ使用のためリセット
					HttpRequest2.ServerVersion = string.Empty;
					
					// インストール開始
					inst_mgr.StartInstall();
					// wait end install
					while(true) {
						if(inst_mgr.IsEndInstall()) {
							break;
						}
						if(inst_mgr.IsInstallError()) {
							// An install error ends startup here, leaving _is_startup_ok false.
							yield break;
						}
						yield return 0;
					}

		    		//マスターデータのロード.
					if(_loaded_db_master == false) {
						_loadMasterExeTime =  TimeManager.GetNowDateTime();
			   			 // Master data loads on a below-normal priority thread while this
			   			 // coroutine checks the flag each frame. The timestamp is taken first so
			   			 // the loader's period checks use it.
			   			 Thread d = new Thread(new ThreadStart(LoadMasterData2));
			   			 d.Priority=System.Threading.ThreadPriority.BelowNormal;
			   			 d.Start();

						while(_loaded_db_master == false) {
							yield return 0;
						}
					}
					Common.Log2(" end LoadMasterData +++++",1);
					//インストール後の処理
					exeAfterInstallProcess();
						
					while (isEndAfterInstall() == false) {
						yield return 0;
					}
					Common.Log2(" end exeAfterInstallProcess +++++",1);
				}
			}

			// ログイン
			if( tmp_check_login == true ) {
				//チェック
				if(_is_user_check_cmp == false) {
					// Runs login and waits for it. If the check still has not completed, the
					// coroutine ends without marking startup as done.
					yield return _sys_mono_behaviour.StartCoroutine( subfunc_login() );
					while(_is_user_check_cmp == false) {
						yield break;
					}
				}
			}
			
			_is_startup_ok = true;
			yield return null;
		}


		//StartUpProcess
		protected IEnumerator subfunc_login(){

			// Only the get-user-data path fills friendNum; a new user keeps 0.
			int friendNum = 0;

			//データロードを一度ここで行いできるかぎりシーン遷移でのごみへのアクセスを回避（主にUserData3）
			UserData.LoadUserData_fromLoacalDB();
			//データ再取得
			Loacl_data.Load();

			_is_user_check_cmp = false;
			bool end_web_access = false;

			Common.Log("local_user_id="+UserData.GetUserId());

			//まずはID取得
			if(UserData.GetUserId()==-1) {
				Common.Log("create.");
				HttpRequest2 create_user = new HttpRequest2();
				create_user.Startup();
				create_user.Url = Common.GetWebServerURL("web/user/create_user.php");
				// トークンチェックを行わない
				create_user.ChkTokenFlg = false;
				create_user.Field["adver_id"]= AdverId;	//	広告ID for WebStatistic
				create_user.TimeOutSecond= 100000;
				create_user.SetCallBack(delegate{ //	レスポンスエラー
				},delegate {//	通信成功
					var respons_data = create_user.GetReturnData();

					if(respons_data.ContainsKey("time")) {
						TimeManager.SetBaseTime(respons_data["time"].ToString());
					}

					if(respons_data.ContainsKey("user_data")) {
						//ローカルにキャッシュするが、ここではセットしない
						UserData.SetUserData_fromMetaData(respons_data["user_data"]);
					}

					responseBootData(respons_data); // v1007 起動時にレスポンスを受け取る

					end_web_access = true;
				});
				// An assigned id, if set, is sent with the create request.
				string tmpId = UserData.DebugGetAssingedId();
				if(!string.IsNullOrEmpty(tmpId)) {
					create_user.Field["assinged_id"] = tmpId;
				}

				create_user.ConnectionWithRequest();
			}else{
				HttpRequest2 create_user = new HttpRequest2();
				create_user.Startup();
				create_user.Url = Common.GetWebServerURL("web/user/get_user_data.php");
				create_user.ChkTokenFlg = true;
				create_user.Field["user_id"]=UserData.GetUserId();
				create_user.Field["adver_id"]=AdverId;	//	広告ID for WebStatistic
				create_user.SetCallBack(delegate{}	, delegate{
   					Dictionary<string, object> respons_data = create_user.GetReturnData();	// ユーザデータ取得レスポンス（JSONデータ）
    				UserData.SetUserData_fromMetaData(respons_data["user_data"]);
    				friendNum = int.Parse( respons_data["friend_num"].ToString() );
    				// 起動時にレスポンスを受け取る
    				responseBootData(respons_data);
					end_web_access = true;
				});
				create_user.ConnectionWithRequest();
			}
			while(true) {
				if(end_web_access) {
					break;
				}
				yield return null;
			}

			//	イベント情報設定
			_eventBannerData._event_id 	= -1;
			_eventBannerData._event_flg = false;

			//	通知設定をKPIに送る
			int isValidNotification = UserData.GetNotificationSetting() ? 1 : 0;

			//KPIにキーを送る
			AdvertiseTapjoy tapjoyObj = AdvertiseTapjoy.GetInstance();
			// Sends user id, owner level, friend count and notification setting to the KPI object.
			tapjoyObj.SetUserID(UserData.GetUserId().ToString());
			tapjoyObj.SetUserDataLv(UserData.GetOwnerLv());
			tapjoyObj.SetUserFriendCount(friendNum);
			tapjoyObj.SetPushNotificationEnable(isValidNotification);

			yield return null;

			if(UserData.GetUserId()==-1) {
				UnityEngine.Debug.LogError( "error:UserDataLoadError");
			}

			//課金プラグインの設定
			PurchasePlugin.SetupPaymentPlugin(_sys_mono_behaviour);

			// Payment setup must finish before pending purchases can be resumed. The plugin is
			// then ended whether or not setup failed.
			while(PurchasePlugin.IsSetupEnd() == false) {
				yield return 0;
			}

			// エラーでなければ課金処理を再開
			if(PurchasePlugin.IsSetupError() == false){
				//アイテム付与処理再開
				PurchasePlugin.ResumePurchase(_sys_mono_behaviour);
				while(PurchasePlugin.isResumeEnd() == false) {
					yield return 0;
				}
				DebugStatus.SetDebugString("end  Game Mgr Resume");

			}

			yield return 0;
			PurchasePlugin.EndPaymentPlugin();
			DebugStatus.SetDebugString("end  Game Mgr  EndPaymentPlugin");
			yield return 0;

			//Sometimes onPause calls before userdate of current scene load in finished.

			Common.Log2("Login Noah SetGUID :" + UserData.GetUserId().ToString(),1);
			// Registers the user id as GUID again now that login has finished.
			NoahUnity.Noah.Instance.SetGUID( UserData.GetUserId().ToString() );

			_is_user_check_cmp = true;
		}

		/// <summary>
		/// Clears the done flag before starting, so isEndAfterInstall reports false until
		/// AfterInstallProcess completes.
		/// </summary>
		public void exeAfterInstallProcess() {
			_is_install_end_func_ok = false;
			_sys_mono_behaviour.StartCoroutine( AfterInstallProcess() );
		}

		public bool isEndAfterInstall() {
			return _is_install_end_func_ok;
		}
		/// <summary>
		/// Waits for each manager in turn. Asset setup comes first, then the cache clear, the hash
		/// map and version, the character cache refresh, audio and the tutorial manager. The done
		/// flag is set only after all of them. While the flag is already true, calling it does
		/// nothing.
		/// </summary>
		public IEnumerator AfterInstallProcess() {
			Common.DebugTimeOut(" coroutinue AfterInstallProcess start +++++");
			InstallMgr inst_mgr = SingletonMonoBehaviour2<InstallMgr>.GetInstance();
			if(!_is_install_end_func_ok){

				//	アセットマネージャ設定
				Common.DebugTimeOut("  AfterInstallProcess 1 +++++");
				var game_asset_mgr = Singleton<GameAssetMgr>.GetInstance();
				game_asset_mgr.Setup(_sys_mono_behaviour);

				//	アセットマネージャ初期化完了まで待機
				Common.DebugTimeOut("  AfterInstallProcess 2 +++++");
				while(game_asset_mgr.IsSetup() == false) {
					yield return null;
				}

				//	インストールが完了したら、キャッシュファイル群のハッシュを、ローカルデータから
				//	アセットマネージャに設定する。
				//  *.nopack のファイルが _file_hash に存在していないと、キャッシュファイルを捨てて
				//    くれない。 
				Common.DebugTimeOut("  AfterInstallProcess 3 +++++");
				Dictionary<string, string> file_hash = inst_mgr.GetFileHashMap();
				int data_ver = inst_mgr.GetDataVer();
				Common.DebugTimeOut("  AfterInstallProcess 4 +++++");
				// A changed data version clears Unity's asset bundle cache before the new version
				// is saved. With equal versions the cache is kept.
				if(Loacl_data._data_ver != data_ver) {
					Common.Log("CACHE CLEAR " + Loacl_data._data_ver + " != " + data_ver);
					// データバージョンが異なる場合はキャッシュQueueをクリア
					UnityEngine.Caching.CleanCache();
					Common.DebugTimeOut("  AfterInstallProcess 5 +++++");
					while(UnityEngine.Caching.ready == false) {
						yield return null;
					}
				}
				Common.DebugTimeOut("  AfterInstallProcess 6 +++++");
				//ローカルデータ更新
				Loacl_data._data_ver = inst_mgr.GetDataVer();
				Loacl_data.Save();

				game_asset_mgr.SetFileHashMap(file_hash);
				game_asset_mgr.SetDataVer(inst_mgr.GetDataVer());
				var fileListNoFile = FileListNoFile.GetInstance();
				// Only when the file list marks the character date list as updated are the date
				// list downloaded and the icon cache updated from it.
				if(fileListNoFile.IsUpdateCharaDateList){
					int charaCacheNo = fileListNoFile.CharaDateListNo;
			    	_sys_mono_behaviour.StartCoroutine( GetCacheDateFileCoroutine( charaCacheNo ) );
					Common.DebugTimeOut("  AfterInstallProcess 7 +++++");
					while(IsEndGetCacheDate() == false){
						yield return null;
					}
					//キャラアイコンキャッシュ更新処理
					Common.DebugTimeOut("  AfterInstallProcess 8 +++++");
					CacheMgr cacheMgr = Singleton<CacheMgr>.GetInstance();
					cacheMgr.StartCacheUpdate(_cacheFileDateList);
        			Common.DebugTimeOut("  AfterInstallProcess 9 +++++");
					while(cacheMgr.IsEndUpdateCache() == false){
						yield return null;
					}
				}
				fileListNoFile.Save();
				FileListNoFile.Release();
				
				Common.DebugTimeOut("  AfterInstallProcess 10 +++++");
				// The downloaded list is only needed by the cache update, so it is dropped here.
				_cacheFileDateList = null;
				AudioManager audioMgr = SingletonMonoBehaviour2<AudioManager>.GetInstance();
        		audioMgr.setupAfterInstall();

				//	勝手にBGMが再生されないようにしておく
				Common.DebugTimeOut("  AfterInstallProcess 11 +++++");
				while(audioMgr.IsLoadingEnd() == false) {
					yield return 0;
				}
				Common.DebugTimeOut("  AfterInstallProcess 12 +++++");

				yield return 0;
				Common.DebugTimeOut("  AfterInstallProcess 13 +++++");

				//チュートリアルシーン管理の初期化
				SceneTutorialManager sceneTutorialManager = Singleton<SceneTutorialManager>.GetInstance();
				sceneTutorialManager.Initialize();

				// 完了
				_is_install_end_func_ok = true;
				Common.DebugTimeOut("  AfterInstallProcess 14 +++++");

				yield return 0;
				Common.DebugTimeOut(" coroutinue AfterInstallProcess end +++++");
			}
		}

		/// <summary>
		/// Clears the done flag and starts the deletion coroutine; IsEndDeleteCache turns true at
		/// its end.
		/// </summary>
		public void exeDeleteCache() {
			_is_end_cache_delete = false;
			_sys_mono_behaviour.StartCoroutine( deleteCacheCoroutine() );
		}
		public bool IsEndDeleteCache() {
			return _is_end_cache_delete;
		}

		//運営指示キャッシュ削除用
		//キャッシュを消して再インストール
		private IEnumerator deleteCacheCoroutine(){

			// The order matters. It removes the file list and installed files, then Unity's bundle
			// cache, then waits for both cache managers to finish reading before resetting them
			// and deleting their folders. The file list number file goes last, and the install is
			// redone afterwards.
			InstallMgr inst_mgr = SingletonMonoBehaviour2<InstallMgr>.GetInstance();
			//	ファイルリスト削除
			inst_mgr.DeleteFileListText();
			//	公開用ファイルの削除
			TargetDelete(Common.GetInstallDirPath(), false);


			//アセットバンドル削除
			UnityEngine.Caching.CleanCache();
			while(UnityEngine.Caching.ready == false) {
				yield return 0;
			}

			//キャラアイコンキャッシュ削除
			CacheMgr cacheMgr = Singleton<CacheMgr>.GetInstance();
			while(cacheMgr.IsEndReadCache() == false){
				yield return 0;
			}
			cacheMgr.reset();
			//	事前キャッシュデータベースの削除
			EventCacheMgr eventCacheMgr = Singleton<EventCacheMgr>.GetInstance();
			while(eventCacheMgr.IsEndReadCache() == false){
				yield return 0;
			}
			eventCacheMgr.reset();

			//	キャッシュの削除
			TargetDelete(Common.GetDataCacheDirPath(), false);
			TargetDelete(Common.GetDataEventCacheDirPath(), false);


			//	ファイルリストNoの削除
			System.IO.File.Delete(FileListNoFile.GetFilePath());

			//require 1 step for delete pre cache.
			yield return 0;

			//	完了
			_is_end_cache_delete =true;

		}

		/// <summary>
		/// Recursive delete. Files are set to Normal attributes first so read-only files can be
		/// removed, and subfolders are emptied before they are deleted. With isDelDirectory false
		/// the top folder itself is kept. A missing folder does nothing.
		/// </summary>
		public static void TargetDelete(string targetDirectoryPath, bool isDelDirectory) {

			if (!Directory.Exists(targetDirectoryPath)) { return; }

			string[] filePaths = Directory.GetFiles(targetDirectoryPath);
			foreach (string filePath in filePaths){
				File.SetAttributes(filePath, FileAttributes.Normal);
				File.Delete(filePath);
			}

			string[] directositePaths = Directory.GetDirectories(targetDirectoryPath);
			foreach(string directoryPath in directositePaths){
				TargetDelete( directoryPath, true );
			}
			if (isDelDirectory) {
				Directory.Delete(targetDirectoryPath, false);
			}
		}

		private bool IsEndGetCacheDate(){
			return _cacheFileDateList != null;

		}
		/// <summary>
		/// Up to three attempts one second apart. The error panel follows, and pressing retry
		/// resets the counter for another three. On success the text is stored, the request
		/// disposed, and the loop left.
		/// </summary>
		private IEnumerator GetCacheDateFileCoroutine(int charaDateCacheNo){
			int retryNum = 0;
			bool isError;
			while(true) {
				isError = false;
				var http = new HttpSimple(_sys_mono_behaviour,Common.GetTargetDataServerURL("chara_cache.txt?cacheNo=" + charaDateCacheNo));
				http.LoadingPanel = false;		//	通信中はインジケータを出さない
				http.Timeout = 20.0f;
				http.OnFail = delegate(UnityEngine.WWW www) {
					//リトライ
					Common.Log2("getCacheDateFileCoroutine エラーがありました:" + www.url + ":" + www.error,1);
					isError = true;
				};
				http.OnTimeOut = delegate {
					//リトライ
					Common.Log2("getCacheDateFileCoroutine タイムアウトエラーがありました:",1);
					isError = true;
				};
				http.Request();
				while(http.IsCmp() == false){
					yield return null;
				}

				if(isError) {
					if(retryNum < 2) {
						retryNum++;
						yield return new UnityEngine.WaitForSeconds(1.0f);
					}else{
						bool isErrorWait = true;
						GameMgr mgr = GameMgr.GetInstance();
						mgr.StartErrorPanel(delegate {
							isErrorWait = false;
						}, null);
						while(isErrorWait){
							yield return null;
						}
						retryNum = 0;
					}
				}else{
					_cacheFileDateList = http.getWWW().text;
					http.Dispose();
					break;
				}
			}
		}

		public bool IsStartupGame() {
			if(_is_startup_ok == false) {
				return false;
			}
			return true;
		}

		public void StartGame() {
		}

		/// <summary>
		/// Every value is stored as a string. Existing keys are overwritten and keys not in the
		/// source are kept.
		/// </summary>
		public void SetConstData(object a_src) {
			if(a_src == null) {
				return;
			}
			System.Collections.Generic.Dictionary<string, object> data = a_src as System.Collections.Generic.Dictionary<string, object>;
			foreach(string key in data.Keys) {
				_const_data[key] = data[key].ToString();
			}
		}
		public System.Collections.Generic.Dictionary<string, string> GetConstData() {
			return _const_data;
		}
		/// <summary>
		/// Returns null rather than throwing for an unknown key.
		/// </summary>
		public string GetConstData(string a_key) {
			return _const_data.ContainsKey(a_key) ? _const_data[a_key] : null;
		}
		/// <summary>
		/// Keyed by chara id; a second row with the same id replaces the first.
		/// </summary>
		public void SetCharaMasterData(CharaMasterData a_chara_data) {
			_charaData[a_chara_data._chara_id] = a_chara_data;
		}

		public CharaMasterData GetCharaMasterData(int a_chara_id) {
			if(_charaData.ContainsKey(a_chara_id)) {
				return _charaData[a_chara_id];
			}
			return null;
		}

		public System.Collections.Generic.Dictionary<int, CharaMasterData> GetCharaMasterDataArray() {
			return _charaData;
		}
		public void SetCharaProfData(CharaProfData a_chara_data) {
			_chara_prof_data[a_chara_data._chara_id] = a_chara_data;
		}

		public CharaProfData GetCharaProfData(int a_chara_id) {
			if(_chara_prof_data.ContainsKey(a_chara_id)) {
				return _chara_prof_data[a_chara_id];
			}
			return null;
		}

		public System.Collections.Generic.Dictionary<int, CharaProfData> GetCharaProfDataArray() {
			return _chara_prof_data;
		}

		public void ReadCharaProfDataRequest(int a_chara_id) { ReadCharaProfDataRequest(new int[]{ a_chara_id }); }
		/// <summary>
		/// Drops ids that were ever requested before and starts one read for the rest. Asking for
		/// [5, 9] after 5 was requested only reads 9.
		/// </summary>
		public void ReadCharaProfDataRequest(int[] a_chara_id_list) {
			List<int> list = new List<int>();
			foreach(int id in a_chara_id_list) {
				if(!_chara_prog_request.Contains(id)) {
					_chara_prog_request.Add(id);
					list.Add(id);
				}
			}

			if(list.Count > 0) {
				GetSystemMonobehaviour().StartCoroutine( ReadCharaProfDataCoroutine( list.ToArray() ) );
			}
		}
		/// <summary>
		/// Reads the whole profile file and checks one row per frame, stopping once as many rows as
		/// requested have been stored. If decryption fails nothing is stored, and the ids stay
		/// marked as requested.
		/// </summary>
		IEnumerator ReadCharaProfDataCoroutine(int[] a_chara_id_list) {
			string file = "db/chara_prof_data_m.dat";
            int error_id;
            string data_text = TextUtil.LoadTextFile_Cryptography( Common.GetLocalInstallFilePath(file), "YOUR_16CHAR_KEY_", out error_id );
			if(error_id == 0){
				var data = Common.JsonData2DictionaryEx(LitJson.JsonMapper.ToObject(data_text));
				int add_count = 0;
				foreach(System.Collections.DictionaryEntry kvp in (System.Collections.IDictionary)data) {
					int chara_id = (int)(( (System.Collections.Generic.Dictionary<string, object>)kvp.Value )["chara_id"]);
					if(Array.IndexOf( a_chara_id_list, chara_id ) != -1) {
						_chara_prof_data[chara_id] = new CharaProfData((Dictionary<string, object>)kvp.Value);
						++add_count;
					}
					if(add_count >= a_chara_id_list.Length) {
						yield break;
					}
					yield return 0;
				}

			}
            yield return 0;
		}

		// 育成データ
		public void SetCharaGrowData(object a_src) {
			System.Collections.Generic.Dictionary<string, object> data = a_src as System.Collections.Generic.Dictionary<string, object>;
			foreach(string key in data.Keys) {
				StdChara.GrowData tmp_data = new StdChara.GrowData((System.Collections.Generic.Dictionary<string, object>)data[key]);
				_chara_grow_data[tmp_data._lv] = tmp_data;
			}
		}

		public System.Collections.Generic.Dictionary<int, StdChara.GrowData> GetCharaGrowData() {
			return _chara_grow_data;
		}

		// 育成データ
		public StdChara.GrowData GetCharaGrowData(int a_lv) {
			return _chara_grow_data.ContainsKey(a_lv) ? _chara_grow_data[a_lv] : null;
		}

		/// <summary>
		/// All four fields are parsed from their string forms; missing fields throw.
		/// </summary>
		public void SetUserGrowData(object a_src) {
			Dictionary<string, object> data = a_src as Dictionary<string, object>;
			foreach(string key in data.Keys) {
				Dictionary<string, object> userGrowData = (Dictionary<string, object>)data[key];

				UserGrowData tmpGrowData;
				tmpGrowData._lv           = int.Parse(userGrowData["lv"       ].ToString());
				tmpGrowData._exp          = long.Parse(userGrowData["exp"      ].ToString());
				tmpGrowData._add_act_max  = int.Parse(userGrowData["add_act_max"].ToString());
				tmpGrowData._add_friend_max  = int.Parse(userGrowData["add_friend_max"].ToString());
				_userGrowData[tmpGrowData._lv] = tmpGrowData;
			}
		}
		public System.Collections.Generic.Dictionary<int, UserGrowData> GetUserGrowData() {
			return _userGrowData;
		}

		public bool IsExistUserData(int a_lv) {
			return _userGrowData.ContainsKey(a_lv);
		}

		/// <summary>
		/// Throws KeyNotFoundException for an unknown level; IsExistUserData is the check to make
		/// first.
		/// </summary>
		public UserGrowData GetUserGrowData(int a_lv) {
			return _userGrowData[a_lv];
		}

		// 現在のＬＶでの次の経験値取得
		public long GetNextUserLvExp() {
			int lv = UserData.GetOwnerLv();
			if(IsExistUserData(lv) && IsExistUserData(lv + 1)) {
				int exp = UserData.GetUserExp();
				return GetUserGrowData(lv + 1)._exp - exp;
			}
			return -1;
		}

		/// <summary>
		/// Only the existing "free" and "pay" keys are updated; other keys in the source are
		/// ignored.
		/// </summary>
		public void SetVitrualCurrancyData(object a_src) {
			Dictionary<string, object> data = a_src as Dictionary<string, object>;

			List<string> list = new List<string>(_virtual_currancy.Keys);
			foreach(string key in list) {
				if(data.ContainsKey(key)) {
					_virtual_currancy[key] = int.Parse(data[key].ToString());
				}
			}
		}
		public System.Collections.Generic.Dictionary<string, int> GetVirtualCurrancy() {
			return _virtual_currancy;
		}
		public int GetVirtualCurrancySum() {
			return _virtual_currancy["free"] + _virtual_currancy["pay"];
		}

		/*	台詞マスタ データセット
		 *	Param:	object	a_src	台詞一覧データ
		 *	Return:	なし
		 */
		public void SetSerifData(object a_src) {
			Dictionary<string, object> data = a_src as Dictionary<string, object>;
			foreach(string key in data.Keys) {
				int tmp_key = int.Parse(key);
				if(_serif_data_ary.ContainsKey(tmp_key)) {
					_serif_data_ary[tmp_key].Clear();
				} else {
					_serif_data_ary[tmp_key] = new List<SerifData>();
				}
				foreach(object serif_data in (data[key] as Dictionary<string, object>).Values) {
					_serif_data_ary[tmp_key].Add(new SerifData(serif_data));
				}
			}
		}

		/*	総合インターフェイス週替わり台詞データを返す
		 *	Param:	int		a_id			取得するシーンID
		 *			int		a_place			取得する場所ID（指定しない場合は-1）
		 *			boo		a_check_time	システム上の時間を用いるか指定する
		 *	Return:	SerifData[]	ヒットした週替わり台詞
		 */
		public SerifData[] GetSerifData(int a_id, int a_place = -1, bool a_check_time = true) {
			// A place of -1 means any place, and a_check_time keeps only lines that are effective
			// now. An unknown scene returns null, while a known scene with no match returns an
			// empty array.
			if(_serif_data_ary.ContainsKey(a_id)) {
				List<SerifData> data_ary = new List<SerifData>();
				foreach(SerifData serif_data in _serif_data_ary[a_id]) {
					if(a_place != -1 && serif_data._place != a_place) {
						continue;
					}
					if(a_check_time && !serif_data.IsEffective()) {
						continue;
					}
					data_ary.Add(serif_data);
				}
				return data_ary.ToArray();
			}
			return null;
		}
		/// <summary>
		/// Returns each unpacked chara id once. An unknown scene gives an empty array, not null.
		/// </summary>
		public int[] GetSerifDataCharaId(int a_id, int a_place = -1, bool a_check_time = true) {
			if(_serif_data_ary.ContainsKey(a_id)) {
				List<int> ary = new List<int>();
				foreach(SerifData serif_data in _serif_data_ary[a_id]) {
					var chara_id_pose = StdChara.CharaFormat(serif_data._chara_id);
					if(a_place != -1 && serif_data._place != a_place) {
						continue;
					}
					if(a_check_time && !serif_data.IsEffective()) {
						continue;
					}
					if(ary.Contains(chara_id_pose["chara_id"])){
						continue;
					}
					ary.Add(chara_id_pose["chara_id"]);
				}
				return ary.ToArray();
			}
			return new int[0];
		}
		public Dictionary<string, int>[] GetSerifDataCharaIdExtra(int a_id, int a_place = -1, bool a_check_time = true){
			if(_serif_data_ary.ContainsKey(a_id)) {
				List<Dictionary<string, int>> ary = new List<Dictionary<string, int>>();
				foreach(SerifData serif_data in _serif_data_ary[a_id]) {
					var chara_id_pose = StdChara.CharaFormat(serif_data._chara_id);
					if(a_place != -1 && serif_data._place != a_place) {
						continue;
					}
					if(a_check_time && !serif_data.IsEffective()) {
						continue;
					}
					// Contains compares Dictionary objects by reference, so it only skips an entry
					// that is the very same object.
					if(ary.Contains(chara_id_pose)){
						continue;
					}
					ary.Add(chara_id_pose);
				}
				return ary.ToArray();
			}
			return new Dictionary<string, int>[0];	
		}
		/// <summary>
		/// Groups voice entries by character. A one-part voice uses the line's speaker with index
		/// 1. A two-part "chara/number" voice uses index 1 below 5000 and 2 otherwise, so "12/4999"
		/// gives (12, 1) and "12/5000" gives (12, 2). A three-part voice takes the index from the
		/// middle field. Each index appears once per character.
		/// </summary>
		public System.Collections.Generic.Dictionary<int, List<int>> GetSerifDataCharaVoiceExtra(int a_id, int a_place = -1, bool a_check_time = true) {

			if(_serif_data_ary.ContainsKey(a_id)) {
				Dictionary<int, List<int>> tmp_data = new Dictionary<int, List<int>>();

				foreach(SerifData serif_data in _serif_data_ary[a_id]) {
					if(a_place != -1 && serif_data._place != a_place) {
						continue;
					}
					if(a_check_time && !serif_data.IsEffective()) {
						continue;
					}


					if(serif_data._voice==null || serif_data._voice==String.Empty){
						continue;
					}
					List<string> splitVoice = Common.SplitText(serif_data._voice, "/");
					if(splitVoice.Count==1){
						int chara_id = serif_data._chara_id;
						int idx = 1;
						if(!tmp_data.ContainsKey(chara_id)){
							tmp_data.Add(chara_id, new List<int>());
						}
						if(tmp_data[chara_id].Contains(idx)){//すでにセットされている.
							continue;
						}
						tmp_data[chara_id].Add(idx);
					}else if(splitVoice.Count==2){
						int chara_id = int.Parse(splitVoice[0]);
						int idx = int.Parse(splitVoice[1])<5000 ? 1 : 2;//区分判断の閾値は5000にする.
						if(!tmp_data.ContainsKey(chara_id)){
							tmp_data.Add(chara_id, new List<int>());
						}
						if(tmp_data[chara_id].Contains(idx)){//すでにセットされている.
							continue;
						}
						tmp_data[chara_id].Add(idx);
					}else if(splitVoice.Count==3){
						int chara_id = int.Parse(splitVoice[0]);
						int idx = int.Parse(splitVoice[1]);
						if(!tmp_data.ContainsKey(chara_id)){
							tmp_data.Add(chara_id, new List<int>());
						}
						if(tmp_data[chara_id].Contains(idx)){//すでにセットされている.
							continue;
						}
						tmp_data[chara_id].Add(idx);
					}
				}

				return tmp_data;
			}
			return new Dictionary<int, List<int>>();	
		}

		//  オブジェクトデータを設定する
		public void SetObjectData2(int a_type, int a_id, object a_src) {
			Dictionary<string, object> data = a_src as Dictionary<string, object>;

			if(!_object_data2_ary.ContainsKey(a_type)) {
				_object_data2_ary.Add(a_type, new Dictionary<int, ObjectData>());
			}
			if(!_object_data2_ary[a_type].ContainsKey(a_id)) {
				_object_data2_ary[a_type].Add(a_id, null);
			}
			_object_data2_ary[a_type][a_id] = new ObjectData(a_type, a_id, data);
		}

		/// <summary>
		/// Type 7 is read from the item store and re-tagged 7. For types 1 and 9, a_id is a packed
		/// chara/pose/costume id: type 1 looks up the bare chara id, type 9 the full packed id, and
		/// both copy pose and costume. Types 3, 5 and 10 always use id 0. By default a clone is
		/// returned so callers can change it.
		/// </summary>
		public ObjectData GetObjectData2(int a_type, int a_id, int a_num=-1, int a_extra=-1, long a_probability = 10000, bool a_clone_flg = true) 
		{
			ObjectData obj = null;
			bool override_item = false;
			if(a_type == 7){ // クリスタル扱いのアイテム
				a_type = 2;
				override_item = true;
			}
			if(_object_data2_ary.ContainsKey(a_type)) {
				int tmp_id = a_id;
				int tmp_pose = -1;
				int tmp_cos  = -1;
				if( a_type == 1 
				 || a_type == 9 ){
					if(a_type == 1){
						tmp_id = StdChara.CharaFormat(a_id)["chara_id"];
					}
					tmp_pose = StdChara.CharaFormat(a_id)["pose"];
					tmp_cos  = StdChara.CharaFormat(a_id)["costume"];
				}
				if( a_type == 3
				 || a_type == 5
				 || a_type == 10 ){
					tmp_id = 0;
				}
				if(_object_data2_ary[a_type].ContainsKey(tmp_id)) { 
					obj = a_clone_flg ? (ObjectData)_object_data2_ary[a_type][tmp_id].Clone() : _object_data2_ary[a_type][tmp_id];
					
					if(override_item){
						obj._type = 7;
					}
					if( a_type == 1 
					 || a_type == 9 ){
						obj._chara_pose = tmp_pose;
						obj._chara_costume = tmp_cos;
					}
					// -1 keeps the stored count or extra, while probability is always replaced.
					if(a_num != -1) 
					{	obj._num = a_num;
					}
					if(a_extra != -1) 
					{	obj._extra = a_extra;
					}
					obj._probability = a_probability;
				}
			}
			// With no stored entry, a fresh object is built for types 1, 9, 2, 3, 5 and 10; any
			// other type returns null.
			if(obj == null) {
				switch( a_type ) {
				case 1: // キャラ
					Dictionary<string, int> ret_val = StdChara.CharaFormat(a_id);
					obj = new ObjectData(a_type, ret_val["chara_id"]);
					obj._num = a_num;
					obj._extra = a_extra;
					obj._probability = a_probability;
					obj._chara_pose = ret_val["pose"];
					obj._chara_costume = ret_val["costume"];
                    obj._object_name = obj._chara_data._name;
                    obj._object_unit = "人";
					break;
				case 9: // キャラ着せ替え
					Dictionary<string, int> ret_val2 = StdChara.CharaFormat(a_id);
					obj = new ObjectData(a_type, a_id);
					obj._num = a_num;
					obj._extra = a_extra;
					obj._probability = a_probability;
					obj._chara_pose = ret_val2["pose"];
					obj._chara_costume = ret_val2["costume"];
					StdChara.AppearanceData appearance_data = GameMgr.GetInstance().GetAppearanceData(ret_val2["chara_id"],ret_val2["pose"],ret_val2["costume"] );
					obj._object_name = appearance_data._name;
					obj._object_unit = string.Empty;
					break;
				case 2: // アイテム
					obj = new ObjectData(a_type, a_id);
					obj._num = a_num;
					obj._extra = a_extra;
					obj._probability = a_probability;
					obj._object_unit = string.Empty;
					break;
				case 3: // G
					obj = new ObjectData(a_type, 4);
					obj._num = a_num;
					obj._extra = a_extra;
					obj._probability = a_probability;
					obj._id = 0;
                    obj._object_unit = "G";
					break;
				case 5: // クリスタル
					obj = new ObjectData(a_type, 1);
					obj._num = a_num;
					obj._extra = a_extra;
					obj._probability = a_probability;
					obj._id = 0;
                    obj._object_unit = "個";
					break;
				case 10: // 育成P
					obj = new ObjectData(a_type, 13, a_num);
					obj._extra = a_extra;
					obj._probability = a_probability;
					obj._id = 0;
                    obj._object_unit = "Pt";
					break;
				}
			}
			return obj;
		}

		/// <summary>
		/// Each part separated by "|" is "type,id,num[,extra[,probability]]". For example
		/// "2,15,3|3,0,500,-1,5000" gives item 15 ×3 with extra -1 and probability 10000, then G
		/// 500 with probability 5000.
		/// </summary>
		public List<ObjectData> ConvertObjectDataList(string a_object, bool a_clone_flg = true)
		{
			var obj_list=new List<ObjectData>();
			List<string> splitList = Common.SplitText( a_object, "|" );
			
			foreach(var obj in splitList){
        var split_value   = Common.SplitText(obj.ToString(), "," );
				int   a_type    = int.Parse(split_value[0])                ;
				int   a_id      = int.Parse(split_value[1])                ;
				int   a_num     = int.Parse(split_value[2])                ;
				int  a_extra    = split_value.Count >= 4 ? int.Parse(split_value[3]) : -1 ;
				long  probability=split_value.Count >= 5 ? long.Parse(split_value[4]): 10000;
				obj_list.Add(GetObjectData2(a_type, a_id, a_num, a_extra, probability,a_clone_flg));
			}
			return obj_list;
		}

		// 体験版トレーニング情報
		public void SetTrainingData(TrainingData src) {
			_training_data = src;
		}

		public TrainingData GetTrainingData() {
			return _training_data;
		}

		/// <summary>
		/// Merges by _man_id. Characters not in the source are kept, and null entries are skipped.
		/// The injury count is marked dirty so it is recounted.
		/// </summary>
		public void SetCharaData(object a_src, bool a_local_data_flg = true) {
			if(a_src == null) {
				return;
			}
			System.Collections.Generic.Dictionary<string, object> data = a_src as System.Collections.Generic.Dictionary<string, object>;
			var keyAry = new List<string>(data.Keys);
			for(int i=0; i < keyAry.Count; ++i){
				var key = keyAry[i];
				if(data[key] == null) {
					continue;
				}
				StdChara.CharaDataEx tmp_data = new StdChara.CharaDataEx(data[key] as System.Collections.Generic.Dictionary<string, object>, a_local_data_flg);
				int mem_id = tmp_data._man_id;
				_chara_data_ary[mem_id] = tmp_data;

			}
			Singleton<UserInfo>.GetInstance().SetInjuryPlayerNumDusty();
		}
		/// <summary>
		/// Only replaces a character that is already stored; unknown ids are ignored apart from the
		/// dirty mark.
		/// </summary>
		public void UpdateCharaData(StdChara.CharaDataEx a_chara_data) {
			if(a_chara_data == null) {
				return;
			}
			if(_chara_data_ary.ContainsKey(a_chara_data._man_id)) {
				_chara_data_ary[a_chara_data._man_id] = a_chara_data;
			}
			Singleton<UserInfo>.GetInstance().SetInjuryPlayerNumDusty();
		}
		// キャプテン入れ替え
		public void SetCharaData_Captain(int a_man_id) {
			StdChara.CharaDataEx tmp_data;
			tmp_data = GetCharaData_fromCaptain();
			tmp_data._captain = 0;
			_chara_data_ary[tmp_data._man_id] = tmp_data;
			tmp_data = GetCharaData(a_man_id);
			tmp_data._captain = 1;
			_chara_data_ary[a_man_id] = tmp_data;
		}
		public StdChara.CharaDataEx GetCharaData(int a_man_id) {
			if(_chara_data_ary.ContainsKey(a_man_id)) {
				return _chara_data_ary[a_man_id];
			}
			return null;
		}
		/// <summary>
		/// Returns the first owned copy of the chara id in dictionary order, or null.
		/// </summary>
		public StdChara.CharaDataEx GetCharaData_fromCharaId(int a_chara_id) {
			foreach(StdChara.CharaDataEx data in _chara_data_ary.Values) {
				if(data._chara_id == a_chara_id) {
					return data;
				}
			}
			return null;
		}
		public StdChara.CharaDataEx GetCharaData_fromCaptain() {
			foreach(StdChara.CharaDataEx data in _chara_data_ary.Values) {
				if(data._captain == 1) {
					return data;
				}
			}
			return null;
		}
		public StdChara.CharaDataEx GetCharaData_fromRental() {
			foreach(StdChara.CharaDataEx data in _chara_data_ary.Values) {
				if(data._rental == 1) {
					return data;
				}
			}
			return null;
		}

		//  お気に入り度の高い順に抽選してキャラクターを返します
		public StdChara.CharaDataEx GetCharaData_fromFavoriteDesc() {
			System.Collections.Generic.Dictionary<int , System.Collections.Generic.Dictionary<int , int>> favorite_get_list = new System.Collections.Generic.Dictionary<int , System.Collections.Generic.Dictionary<int , int>>();
			foreach (var kvp in  _chara_data_ary) {
				var data = kvp.Value;
				if ( favorite_get_list.ContainsKey(data._favorite) == false ) {
					favorite_get_list[data._favorite] = new Dictionary<int , int>();
				}
				favorite_get_list[data._favorite].Add(data._man_id , 1);
			}

			for (int key = 3; key >= 0; --key) {
				if (favorite_get_list.ContainsKey(key)) {
	        int man_id =  Common.DrawLot(favorite_get_list[key] , null);
	        return _chara_data_ary[man_id];
				}
			}
			return null ; 
		}

		public System.Collections.Generic.Dictionary<int, StdChara.CharaDataEx> GetCharaDataArray() {
			return _chara_data_ary;
		}

		/*	キャラクターデータクラスを返すほう
		 *	Param:	int[]	キャラクターIDの一覧
		 *	Return:	Dictionary<int, StdChara.CharaDataEx>		ヒットしたキャラクターの一覧
		 */
		public System.Collections.Generic.Dictionary<int, StdChara.CharaDataEx> GetCharaDataArray_fromCharaId(int[] a_chara_id_list = null) {
			System.Collections.Generic.Dictionary<int, StdChara.CharaDataEx> data = new System.Collections.Generic.Dictionary<int, StdChara.CharaDataEx>();
			foreach(StdChara.CharaDataEx chara_data in _chara_data_ary.Values) {
				if(a_chara_id_list != null) {
					if(Array.IndexOf(a_chara_id_list, chara_data._chara_id) == -1) {
						continue;
					}
				}
				data.Add(chara_data._chara_id, chara_data);
			}
			return data;
		}

        /// <summary>
        /// Counts owned characters assigned to the given house.
        /// </summary>
        public int GetHouseCharaNum(int a_house_id)
        {
            int num = 0;

			foreach (int man_id in _chara_data_ary.Keys) {
				if (_chara_data_ary[man_id]._house_id == a_house_id)
                {
					num++;
				}
			}
            return num;
        }

		// Deck
		public void SetDeckData(object a_src) {
			if(a_src == null) {
				return;
			}
			System.Collections.Generic.Dictionary<string, object> data = a_src as System.Collections.Generic.Dictionary<string, object>;
			foreach(string key in data.Keys) {
				System.Collections.Generic.Dictionary<string, object> tmp = data[key] as System.Collections.Generic.Dictionary<string, object>;
				Deck2.DeckData tmp_data = new Deck2.DeckData(tmp);
				int id = tmp_data._deck_id;
				_deck_data_ary[id] = tmp_data;
				//デッキ２以降は1番目と同じ扱い
				if(data.Count <= 1) {
					for(int i=2; i < 7; ++i) {
						tmp_data = new Deck2.DeckData(tmp);
						tmp_data._deck_id = i;
						_deck_data_ary[i] = tmp_data;
					}
				}
			}
		}
		public Deck2.DeckData GetDeckData(int deck_id) {
			if(_deck_data_ary.ContainsKey(deck_id)) {
				return _deck_data_ary[deck_id];
			}
			return null;
		}
		
		public System.Collections.Generic.Dictionary<int, Deck2.DeckData> GetDeckDataAry() {
			return _deck_data_ary;
		}

		/// <summary>
		/// True when the character is a starter or on the bench in any stored deck.
		/// </summary>
		public bool IsInDeck(int chara_man_id){
			foreach ( KeyValuePair<int, Deck2.DeckData> kvp in _deck_data_ary ) {
                Deck2.DeckData deck_data = kvp.Value;
				for (int jj=0;jj<deck_data._member_list.Count;++jj) {
					if(deck_data._member_list[jj] == chara_man_id) {
						return true;
					}
				}
				for (int jj=0;jj<deck_data._bench_list.Count;++jj) {
					if(deck_data._bench_list[jj] == chara_man_id) {
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Each deck id appears at most once, whether the match is a starter or on the bench.
		/// </summary>
		public List<int> GetSettingDeckIdList(int chara_man_id){

		    List<int> return_val = new List<int>();
			foreach ( KeyValuePair<int, Deck2.DeckData> kvp in _deck_data_ary ) {
                Deck2.DeckData deck_data = kvp.Value;

				bool isFindMatch = false;
				if(!isFindMatch) {
					for (int jj=0;jj<deck_data._member_list.Count;++jj) {
						if(deck_data._member_list[jj] == chara_man_id) {
							return_val.Add(deck_data._deck_id);
							isFindMatch = true;
							break;
						}
					}
				}

				if(!isFindMatch) {
					for (int jj=0;jj<deck_data._bench_list.Count;++jj) {
						if(deck_data._bench_list[jj] == chara_man_id) {
							return_val.Add(deck_data._deck_id);
							isFindMatch = true;
							break;
						}
					}
				}
			}
			
			return return_val;
		}

		/// <summary>
		/// Starters map to the formation position of their 1-based slot, so list index 0 asks for
		/// slot 1. Bench players map to -1.
		/// </summary>
		public System.Collections.Generic.Dictionary<int, int> GetSettingDeckId_PositionList(int chara_man_id){

		    System.Collections.Generic.Dictionary<int, int> return_val = new System.Collections.Generic.Dictionary<int, int>();
			foreach ( KeyValuePair<int, Deck2.DeckData> kvp in _deck_data_ary ) {
                Deck2.DeckData deck_data = kvp.Value;

				bool isFindMatch = false;
				FormationMasterData masterData = GetFormationMasterData();
				if(!isFindMatch) {
					for (int jj=0;jj<deck_data._member_list.Count;++jj) {
						if(deck_data._member_list[jj] == chara_man_id) {
							//ポジションから格納
							FormationMasterData.NODE node = masterData.GetFormationDataNode(deck_data._formation_id);
							return_val[deck_data._deck_id] = (int)node.GetPosition_fromPositionIndex( jj+1 );
							isFindMatch = true;
							break;
						}
					}
				}

				if(!isFindMatch) {
					for (int jj=0;jj<deck_data._bench_list.Count;++jj) {
						if(deck_data._bench_list[jj] == chara_man_id) {
							return_val[deck_data._deck_id] = -1;
							isFindMatch = true;
							break;
						}
					}
				}
			}
			
			return return_val;
		}

		public System.Collections.Generic.Dictionary<int, FormationMasterData.NODE> GetFormationDataAry() {
			return GetFormationMasterData().GetFormationDataNode();
		}

		// フォーメーション開放データ
		public void SetFormationReleaseData(object a_src) {
			if(a_src == null) {
				return;
			}
			System.Collections.Generic.Dictionary<string, object> data = a_src as System.Collections.Generic.Dictionary<string, object>;
			foreach(string key in data.Keys) {
				System.Collections.Generic.Dictionary<string, object> tmp = data[key] as System.Collections.Generic.Dictionary<string, object>;
				Deck2.FormationReleaseData tmp_data = new Deck2.FormationReleaseData(tmp);
				int id = tmp_data._formation_id;
				_formation_release_data_ary[id] = tmp_data;
			}
		}
		public Deck2.FormationReleaseData GetFormationReleaseData(int formation_id) {
			if(_formation_release_data_ary.ContainsKey(formation_id)) {
				return _formation_release_data_ary[formation_id];
			}
			return null;
		}

		/// <summary>
		/// Returns a row whose required owner level equals owner_lv exactly, or null.
		/// </summary>
		public Deck2.FormationReleaseData GetFormationReleaseDataFromOwnerLv(int owner_lv) {
			List<System.Collections.Generic.KeyValuePair<int, Deck2.FormationReleaseData>> item2List = new List<System.Collections.Generic.KeyValuePair<int, Deck2.FormationReleaseData>>(_formation_release_data_ary);
			foreach(KeyValuePair<int, Deck2.FormationReleaseData> item2 in item2List) {
				Deck2.FormationReleaseData tmp_data = item2.Value;
				int tmp_owner_lv = tmp_data._owner_lv;

				if(owner_lv == tmp_owner_lv) {
					return tmp_data;
				}
        	}

			return null;
		}
		public System.Collections.Generic.Dictionary<int, Deck2.FormationReleaseData> GetFormationReleaseDataAry() {
			return _formation_release_data_ary;
		}

		// 解放フォーメーション数取得
		public int GetFormationReleaseNum(int owner_lv) {
			int ret_num = 0;
			List<System.Collections.Generic.KeyValuePair<int, Deck2.FormationReleaseData>> item2List = new List<System.Collections.Generic.KeyValuePair<int, Deck2.FormationReleaseData>>(_formation_release_data_ary);
			foreach(KeyValuePair<int, Deck2.FormationReleaseData> item2 in item2List) {
				Deck2.FormationReleaseData tmp_data = item2.Value;
				int tmp_owner_lv = tmp_data._owner_lv;

				if(owner_lv >= tmp_owner_lv) {
					++ret_num;
				}
        	}

			return ret_num;
		}

		// 種別
		public void SetGrowTypeData(object a_src) {
			if(a_src == null) {
				return;
			}
			System.Collections.Generic.Dictionary<string, object> data = a_src as System.Collections.Generic.Dictionary<string, object>;
			foreach(string key in data.Keys) {
				System.Collections.Generic.Dictionary<string, object> tmp = data[key] as System.Collections.Generic.Dictionary<string, object>;
				StdChara.TypeData tmp_data = new StdChara.TypeData(tmp);
				int id = tmp_data._type_revision_id;
				_grow_type_data_ary[id] = tmp_data;
			}
		}
		public StdChara.TypeData GetGrowTypeData(int a_id) {
			if(_grow_type_data_ary.ContainsKey(a_id)) {
				return _grow_type_data_ary[a_id];
			}
			return null;
		}

		// 育成上限突破
		public void SetGrowRarityData(object a_src) {
			if(a_src == null) {
				return;
			}
			System.Collections.Generic.Dictionary<string, object> data = a_src as System.Collections.Generic.Dictionary<string, object>;
			foreach(string key in data.Keys) {
				System.Collections.Generic.Dictionary<string, object> tmp = data[key] as System.Collections.Generic.Dictionary<string, object>;
				RarityData tmp_data = new RarityData(tmp);
				int rare = tmp_data._rarity;
				int rank = tmp_data._rank;
				if(!_grow_rarity_data_ary.ContainsKey(rare)) {
					_grow_rarity_data_ary[rare] = new Dictionary<int, RarityData>();
				}
				_grow_rarity_data_ary[rare][rank] = tmp_data;
			}
		}
		public RarityData GetGrowRarityData(int a_rarity, int a_rank = 1) {
			if(_grow_rarity_data_ary.ContainsKey(a_rarity) && _grow_rarity_data_ary[a_rarity].ContainsKey(a_rank)) {
				return _grow_rarity_data_ary[a_rarity][a_rank];
			}
			return null;
		}

		/// <summary>
		/// Keeps the last row seen, in dictionary order, whose _exp is at or below a_exp. With rows
		/// added in rising order that is the highest reached: rows at 0, 100 and 300 with 250 exp
		/// give the 100 row. null when no row qualifies.
		/// </summary>
		public RarityData GetGrowRarityData_fromExp(int a_exp) {
			RarityData ret_val = null;
			foreach( int rarity in _grow_rarity_data_ary.Keys) {
				foreach(int rank in _grow_rarity_data_ary[rarity].Keys) {
					if( _grow_rarity_data_ary[rarity][rank]._exp <= a_exp){
						ret_val =_grow_rarity_data_ary[rarity][rank];
					}
				}
			}
			return ret_val;
		}

		// バリエーション
		public void SetAppearanceData(object a_src) {
			if(a_src == null) {
				return;
			}
			System.Collections.Generic.Dictionary<string, object> data = a_src as System.Collections.Generic.Dictionary<string, object>;
			foreach(string key1 in data.Keys) {
				int id = int.Parse(key1);
				if(!_appearance_data_ary.ContainsKey(id)) {
					_appearance_data_ary[id] = new Dictionary<string, StdChara.AppearanceData>();
				}
				foreach(string key2 in ( data[key1] as System.Collections.Generic.Dictionary<string, object> ).Keys) {
					string pose = key2;
					_appearance_data_ary[id][pose] = new StdChara.AppearanceData(( data[key1] as System.Collections.Generic.Dictionary<string, object> )[key2] as Dictionary<string, object>);
				}
			}
		}

		/// <summary>
		/// The key comes from the same StdChara.CharaFormat(pose, costume) call that
		/// GetAppearanceData uses, so both must keep the same format.
		/// </summary>
		public void SetAppearanceData(int a_chara_id, int a_pose, int a_costume, Dictionary<string, object> a_data) {
			if(!_appearance_data_ary.ContainsKey(a_chara_id)) {
				_appearance_data_ary[a_chara_id] = new Dictionary<string, StdChara.AppearanceData>();
			}
			string key = StdChara.CharaFormat(a_pose, a_costume);
			_appearance_data_ary[a_chara_id][key] = new StdChara.AppearanceData(a_data);
		}

		public System.Collections.Generic.Dictionary<string, StdChara.AppearanceData> GetAppearanceDataArray(int a_chara_id) {
			if(!_appearance_data_ary.ContainsKey(a_chara_id)) {
				return null;
			}
			return _appearance_data_ary[a_chara_id];
		}
		public StdChara.AppearanceData GetAppearanceData(int a_chara_id, int a_pose, int a_costume) {
			string key = StdChara.CharaFormat(a_pose, a_costume);
			return GetAppearanceData(a_chara_id, key);
		}
		public StdChara.AppearanceData GetAppearanceData(int a_chara_id, string a_appearance) {
			if(!_appearance_data_ary.ContainsKey(a_chara_id)) {
				return null;
			}
			return _appearance_data_ary[a_chara_id].ContainsKey(a_appearance) ? _appearance_data_ary[a_chara_id][a_appearance] : null;
		}

		/*	スキルマスタ データセット
		 *	Param:	object	a_src	スキル一覧データ
		 *	Return:	なし
		 */
		public void SetSkillData(object a_src) {
			if(a_src == null) {
				return;
			}
            Dictionary<string, object> data = a_src as Dictionary<string, object>;
			foreach(string key in data.Keys) {
				System.Collections.Generic.Dictionary<string, object> tmp = data[key] as System.Collections.Generic.Dictionary<string, object>;
				SkillData tmp_data = SkillData.CreateSkillData(tmp);
				_skill_data_ary[tmp_data._skill_id] = tmp_data;
			}
		}

		/*	スキルデータクラスを返す
		 *	Param:	int		a_id	指定スキルID
		 *	Return:	SkillData		指定スキルデータ
		 */
		public SkillData GetSkillData(int a_id) {
			if(_skill_data_ary.ContainsKey(a_id)) {
				return _skill_data_ary[a_id];
			}
			return null;
		}

		public System.Collections.Generic.Dictionary<int, SkillData> GetSkillDataArray() {
			return _skill_data_ary;
		}

		// サブパッシブスキルノードデータ
		public void SetSubPassiveNodeData(object a_src) {
			if(a_src == null) {
				return;
			}
			Dictionary<string, object> data = a_src as Dictionary<string, object>;
			foreach(string key in data.Keys) {
				Dictionary<string, object> tmp = data[key] as Dictionary<string, object>;
				var tmp_data = new SkillDataSubPassive.Node();
				tmp_data.SetData_fromMetaObj(tmp);
				var skill_id = tmp_data.GetSkillId();
				if( ! _skill_sub_passive_node_data_ary.ContainsKey(skill_id) ) {
					_skill_sub_passive_node_data_ary[skill_id] = new List<SkillDataSubPassive.Node>();
				}
				if ( ! _skill_sub_passive_node_data_ary[skill_id].Contains(tmp_data) ) {
					_skill_sub_passive_node_data_ary[skill_id].Add(tmp_data);
				}
			}
		}
		public List<SkillDataSubPassive.Node> GetSubPassiveNodeData(int skill_id) {
			if(_skill_sub_passive_node_data_ary.ContainsKey(skill_id)) {
				return _skill_sub_passive_node_data_ary[skill_id];
			}
			return null;
		}
		
		// シナリオデータ
		public void SetScenarioInfo(Adv.StdAdv.ScenarioInfo a_scenario_info) {
			// Scenario info is kept in the AdvInfoData singleton; these methods forward to it.
			Singleton<AdvInfoData>.GetInstance().SetScenarioInfo(a_scenario_info);
		}

		public Adv.StdAdv.ScenarioInfo GetScenarioInfo(string a_adv_id) {
			return Singleton<AdvInfoData>.GetInstance().GetScenarioInfo(a_adv_id);
		}

		public System.Collections.Generic.Dictionary<string, Adv.StdAdv.ScenarioInfo> GetScenarioInfoArray() {
			return Singleton<AdvInfoData>.GetInstance().GetScenarioInfoArray();
		}
		public List<Adv.StdAdv.ScenarioInfo> GetScenarioInfoArray_fromBoardScenario(int a_chara_id) {
			return Singleton<AdvInfoData>.GetInstance().GetScenarioInfoArray_fromBoardScenario( a_chara_id);
		}


		public bool IsReadingScenarioInfo(string a_adv_id) {
			return Singleton<AdvInfoData>.GetInstance().IsReadingScenarioInfo(a_adv_id);
		}
		public bool IsReadingScenarioInfo(string[] a_adv_list) {
			return Singleton<AdvInfoData>.GetInstance().IsReadingScenarioInfo(a_adv_list);
		}
		public bool IsReadingScenarioInfo() {
			return Singleton<AdvInfoData>.GetInstance().IsReadingScenarioInfo();
		}

		public bool ReadScenarioInfoRequest(string a_adv_id, Action a_callback = null) {
			return Singleton<AdvInfoData>.GetInstance().ReadScenarioInfoRequest(a_adv_id,a_callback);
		}
		public bool ReadScenarioInfoRequest(string[] a_adv_id_list, Action a_callback = null) {
			return Singleton<AdvInfoData>.GetInstance().ReadScenarioInfoRequest(a_adv_id_list, a_callback);
		}

		public void ReleaseScenarioInfo(string a_adv_id) {
			Singleton<AdvInfoData>.GetInstance().ReleaseScenarioInfo(a_adv_id);
		}
		public void ReleaseScenarioInfo(string[] a_adv_id_list) {
			Singleton<AdvInfoData>.GetInstance().ReleaseScenarioInfo(a_adv_id_list);
		}
		public void ReleaseScenarioInfoAll() {
			Singleton<AdvInfoData>.GetInstance().ReleaseScenarioInfo();
		}

		// シナリオカテゴリー
		public void SetScenarioCategory(int a_main_category, int a_sub_category, string a_category_name) {
			if(!_scenario_category_data.ContainsKey(a_main_category)) {
				_scenario_category_data.Add(a_main_category, new Dictionary<int, string>());
			}
			_scenario_category_data[a_main_category][a_sub_category] = a_category_name;
		}

		public string GetScenarioCategory(int a_main_category, int a_sub_category) {
			if(_scenario_category_data.ContainsKey(a_main_category) && _scenario_category_data[a_main_category].ContainsKey(a_sub_category)) {
				return _scenario_category_data[a_main_category][a_sub_category];
			}
			return null;
		}

		public System.Collections.Generic.Dictionary<int, Dictionary<int, string>> GetScenarioCategoryArray() {
			return _scenario_category_data;
		}

		public bool IsReadingScenarioCategory() {
			return _reading_scenario_category;
		}
		// ※同時にシナリオカテゴリーをリクエストしないこと
		public void ReadScenarioCategoryRequest() {
			if(_scenario_category_data.Count > 0) {
				return;
			}
			_reading_scenario_category = true;
			GetSystemMonobehaviour().StartCoroutine( ReadScenarioCategoryCoroutine() );
		}

		/// <summary>
		/// Stores one row per frame. The reading flag is cleared even when decryption fails.
		/// </summary>
		IEnumerator ReadScenarioCategoryCoroutine() {
			string file = "db/adv_category_data_m.dat";
            int error_id;
            string data_text = TextUtil.LoadTextFile_Cryptography( Common.GetLocalInstallFilePath(file), "YOUR_16CHAR_KEY_", out error_id );
            if(error_id == 0){
				var data = Common.JsonData2DictionaryEx(LitJson.JsonMapper.ToObject(data_text));
				foreach(System.Collections.DictionaryEntry kvp in (System.Collections.IDictionary)data) {
					int main_category = (int)(((System.Collections.Generic.Dictionary<string, object>)kvp.Value)["category_main"]);
					int sub_category = (int)(((System.Collections.Generic.Dictionary<string, object>)kvp.Value)["category_sub"]);
					string category_name = ((System.Collections.Generic.Dictionary<string, object>)kvp.Value)["category_name"].ToString();
					SetScenarioCategory(main_category, sub_category, category_name);
					yield return 0;
				}
			}
			_reading_scenario_category = false;
		}

		//シナリオ閲覧ユーザーテーブル
		public void SetScenarioUserInfoData(object a_src) {
			if(a_src == null) {return;}
			System.Collections.Generic.Dictionary<string, object> data = a_src as System.Collections.Generic.Dictionary<string, object>;
			foreach(string key in data.Keys) {
				System.Collections.Generic.Dictionary<string, object> tmp = data[key] as System.Collections.Generic.Dictionary<string, object>;
				Adv.StdAdv.ScenarioUserInfo tmp_data = new Adv.StdAdv.ScenarioUserInfo(tmp);
				string id = tmp_data._adv_id;
				_sceanrio_user_info_data_ary[id] = tmp_data;
			}
		}

		public Adv.StdAdv.ScenarioUserInfo GetScenarioUserInfoData(string a_id) {
			if(_sceanrio_user_info_data_ary.ContainsKey(a_id)) {
				return _sceanrio_user_info_data_ary[a_id];
			}
			return null;
		}

		public System.Collections.Generic.Dictionary<string, Adv.StdAdv.ScenarioUserInfo> GetScenarioUserInfoDataArray() {
			return _sceanrio_user_info_data_ary;
		}
		//	イベント情報設定
		public void SetEventBannerId(int id){
			_eventBannerData._event_id = id;
		}
		public void SetEventBannerFlg(bool flg){
			_eventBannerData._event_flg = flg;
		}
		public int GetEventBannerId(){
			return _eventBannerData._event_id;
		}
		public bool GetEventBannerFlg(){
			return _eventBannerData._event_flg;
		}

		/*	キャラクターランキングの情報をセットする
		 *	Param:	object	a_src	キャラクターランキングデータ
		 *	Return:	なし
		 */
		public void SetCharaRankingData(object a_src) {
			if(a_src == null) {return;}
			System.Collections.Generic.Dictionary<string, object> data = a_src as System.Collections.Generic.Dictionary<string, object>;
			foreach(string key in data.Keys) {
				System.Collections.Generic.Dictionary<string, object> tmp = data[key] as System.Collections.Generic.Dictionary<string, object>;
				CharaRankingData tmp_data = new CharaRankingData(tmp);
				int id = tmp_data._chara_id;
				_chara_ranking_data_ary[id] = tmp_data;
			}
		}

		/*	指定のキャラクターランキングを返す
		 *	Param:	int		a_chara_id		キャラID
		 *	Return:	CharaRankingData		キャラクターランキングデータクラス
		 */
		public CharaRankingData GetCharaRankingData(int a_chara_id) {
			if(_chara_ranking_data_ary.ContainsKey(a_chara_id)) {
				return _chara_ranking_data_ary[a_chara_id];
			}
			return null;
		}

		/*	指定のキャラクターランキングを削除する
		 *	Param:	int		a_chara_id		キャラID
		 *	Return:	なし
		 */
		public void RemoveCharaRankingData(int a_chara_id) {
			if(_chara_ranking_data_ary.ContainsKey(a_chara_id)) {
				_chara_ranking_data_ary.Remove(a_chara_id);
			}
		}
		/// <summary>
		/// リーグの状態 (1～4 は試合中)
		/// </summary>
		public static class LEAGUE_STATE {
			public const int START_1R = 1;
		}
		public void SetLeagueState(int a_state = -1){
			_league_state = a_state;
		}
		public int GetLeagueState(){
			return _league_state;
		}
		/// <summary>
		/// States 1 to 4 mean a match is in progress; -1 and every other value do not.
		/// </summary>
		public bool IsLeagueState_PlayGame(){
			switch(_league_state){
				case 1 :        return true;
				case 2 :        return true;
				case 3 :        return true;
				case 4 :        return true;
				default:        return false;
			}
		}

		public void SetExhibitionState(int a_state = -1){
			_exhibition_state = a_state;
		}
		public int GetExhibitionState(){
			return _exhibition_state;
		}

		public Lobi.LobiRecordData GetLobiRecordData() {
			return _lobiRecData;
		}

		/* チュートリアルシーン数データ セット
		 * Param:	object	a_src	チュートリアルシーン数データ
		 * Return:	なし
		 */
		public void SetTutorialSceneData(System.Collections.IDictionary a_src) {			
			if(a_src == null) { return; }

			var data = a_src as Dictionary<string, object>;
			foreach(string key in data.Keys) {
				string tutorial_scene_data = data[key].ToString();
				string[] tutorial_scene_data_list = tutorial_scene_data.Split (':');
				int scene_id  = int.Parse(tutorial_scene_data_list[0]);
				int scene_num = int.Parse(tutorial_scene_data_list[1]);
				_tutorialSceneList[scene_id] = scene_num;
			}
		}

		/* チュートリアルシーン数データ データセット
		 *	Param:	int		a_scene_id, a_num	チュートリアルシーン数データ
		 *	Return:	なし
		 */
		public void SetTutorialSceneData(int a_scene_id, int a_num) {
			if(!_tutorialSceneList.ContainsKey(a_scene_id)) {
				_tutorialSceneList[a_scene_id] = a_num;
			}
		}

		/* 全チュートリアルシーン数データ取得
		 *	Param:	なし
		 *	Return:	Dictionary<int, int>	全チュートリアルシーン数データ
		 */
		public Dictionary<int, int> GetTutorialSceneData() {
			return _tutorialSceneList;
		}

		/* 指定のチュートリアルシーン数データ取得
		 *	Param:	string	scene_name	チュートリアルシーンのシーン名
		 *	Return:	int	チュートリアルシーン数データ
		 */
		public int GetTutorialSceneNum(string scene_name) {
			int scene_id = SceneID.SceneNameToSceneID(scene_name);
			if(_tutorialSceneList.ContainsKey(scene_id)){
				return _tutorialSceneList[scene_id];
			}
			return -1;
		}

		/* 指定のチュートリアルシーン数データ保存
		 *	Param:	string	scene_name, int num	チュートリアルシーンのシーン名, 指定番号
		 *	Return:	なし
		 *  ※データ取得時に-1を返すため、即時保存に使う
		 */
		public void SetTutorialSceneNum(string scene_name, int num) {
			int scene_id = SceneID.SceneNameToSceneID(scene_name);
			_tutorialSceneList[scene_id] = num;
		}

		//特別ユーザーデータ
		public void	SetSpecialUserData(object a_src) {
			if(a_src == null) { return; }
			var data = a_src as Dictionary<string, object>;
			foreach(string key in data.Keys) {
				Dictionary<string, object> tmp = (a_src as Dictionary<string, object>)[key] as Dictionary<string, object>;
				SpecialUserData tmp_data = new SpecialUserData(tmp);
				int _chara_id = tmp_data._chara_id;
				_special_user_data[_chara_id] = tmp_data;
			}
		}

	    //! 付与キャラ取得
	    //! Param:  int  a_id
	    public SpecialUserData GetSpecialUserData(int a_id) {
			return _special_user_data.ContainsKey(a_id) ? _special_user_data[a_id] : null;
		}

		public System.Collections.Generic.Dictionary<int, SpecialUserData> GetSpecialUserDataAry() {
			return _special_user_data;
		}

		//  管理開放データ設定
		public void	SetManageBuildReleaseData(object a_src) {
			if(a_src == null) { return; }
			System.Collections.Generic.Dictionary<string, object> data = a_src as System.Collections.Generic.Dictionary<string, object>;
			foreach(string key in data.Keys) {
				Dictionary<string, object> tmp = (a_src as Dictionary<string, object>)[key] as Dictionary<string, object>;
				ManageBuildReleaseData tmp_data = new ManageBuildReleaseData(tmp);
				int _man_id = tmp_data._man_id;
				_manage_build_release_data[_man_id] = tmp_data;
			}
		}

	    //管理開放データ取得
	    //! Param:  int  a_man_id
	    public ManageBuildReleaseData GetManageBuildReleaseData(int a_man_id) {
			return _manage_build_release_data.ContainsKey(a_man_id) ? _manage_build_release_data[a_man_id] : null;
		}

		public System.Collections.Generic.Dictionary<int, ManageBuildReleaseData> GetManageBuildReleaseDataAry() {
			return _manage_build_release_data;
		}

		//施設のレベル、状態を管理データをキーに返す
		public Dictionary<int/*open_type*/, int/*open_release_lv*/> GetManageBuildReleaseData(int a_company_lv, int a_stadium_lv, int a_clubhouse_lv) {
			Dictionary<int/*open_type*/, int/*open_release_lv*/> tmp_release_data = new Dictionary<int, int>();
			foreach(ManageBuildReleaseData tmp_data in _manage_build_release_data.Values) {
				if( tmp_data._company_lv <= a_company_lv
				 && tmp_data._stadium_lv <= a_stadium_lv
				 && tmp_data._clubhouse_lv <= a_clubhouse_lv) {
					if(!tmp_release_data.ContainsKey(tmp_data._open_type)) {
						tmp_release_data[tmp_data._open_type] = tmp_data._open_release_lv;
					}else if(tmp_release_data[tmp_data._open_type] < tmp_data._open_release_lv){
						tmp_release_data[tmp_data._open_type] = tmp_data._open_release_lv;
					}
					
				}
				
			}

			return tmp_release_data;
		}

		//	キャンペーンコード保存
		public void	SetCodeData(int a_event_id, string a_event_name, int a_result, string a_error_msg = "", string a_reward = "", bool a_read_flg = false) {
			if(!_code_data_ary.ContainsKey(a_event_id)) {
				_code_data_ary[a_event_id] = new CodeData();
			}
			_code_data_ary[a_event_id]._event_id = a_event_id;
			_code_data_ary[a_event_id]._event_name = a_event_name;
			_code_data_ary[a_event_id]._result = a_result;
			_code_data_ary[a_event_id]._error_msg = a_error_msg;
			_code_data_ary[a_event_id]._reward = ObjectManager.DecodeObject(a_reward);
			_code_data_ary[a_event_id]._read_flg = a_read_flg;
		}

		//	キャンペーンコード保存 未読データ保存flag変更
		public void	SetCodeDataReadFlg(int a_event_id, bool a_read_flg) {
			if(_code_data_ary.ContainsKey(a_event_id)) {
				_code_data_ary[a_event_id]._read_flg = a_read_flg;
			}
		}

		//	キャンペーンコードを返す
		public CodeData GetCodeData(int a_id) {
			if(_code_data_ary.ContainsKey(a_id)) {
				return _code_data_ary[a_id];
			}
			return null;
		}

		//	キャンペーンコード配列を返す
		public Dictionary<int, CodeData> GetCodeDataArray() {
			return _code_data_ary;
		}

		//	未読キャンペーンコード数を返す
		public int GetCodeDataNum(bool a_read_flg = false) {
			int ret_num = 0;
			foreach(CodeData tmp_data in _code_data_ary.Values) {
				if(tmp_data._read_flg == a_read_flg) {
					++ret_num;
				}
			}
			return ret_num;
		}

		// クラブハウス拡張データ設定
		public void SetAddHouseData(object a_src) {
			if(a_src == null) { return; }
			System.Collections.Generic.Dictionary<string, object> data = a_src as System.Collections.Generic.Dictionary<string, object>;
			foreach(string key in data.Keys) {
				System.Collections.Generic.Dictionary<string, object> tmp = data[key] as System.Collections.Generic.Dictionary<string, object>;
				int lv = int.Parse(tmp["lv"].ToString());
				int add = int.Parse(tmp["add"].ToString());
				_add_house_data_ary[lv] = add;
			}
		}

		// クラブハウス拡張データ取得
		public Dictionary<int, int> GetAddHouseDataArray() {
			return _add_house_data_ary;
		}

		// 拡張部屋作成用データ取得（施設Ⅰを消してⅡを作った時に、このデータ通りにⅡの拡張部屋を作る）
		// 返り値：クラブハウスLv毎に何部屋拡張しているか
		public Queue<int> GetAddHouseData(int a_clubhouse_lv) {
			Queue<int> house_data = new Queue<int>();
			foreach(int key in _add_house_data_ary.Keys){
				if( key <= a_clubhouse_lv ) { continue; }
				for(int i = 0; i < _add_house_data_ary[key]; ++i) {
					house_data.Enqueue(key);
				}
			}
			return house_data;
		}

//--- と、ここから［キャラモデル読み込みメモリ確保処理］--------------------------
		/// キャラモデルをセットアップ
		/// Param:
		///  キャラクターIDリスト(nullなら選手全員)
		public void StartLoad_Chara(string a_ctrl_key, int[] a_man_id_list = null, bool a_appearance_all = false) {
			List<string> chara_list = new List<string>();
            var chara_data_ary = GetCharaDataArray();
			foreach(StdChara.CharaDataEx chara_data in chara_data_ary.Values) {
				// 指定チェック
				bool flg = false;
				if(a_man_id_list == null) {
					flg = true;
				} else if(System.Array.IndexOf(a_man_id_list, chara_data._man_id) != -1) {
					flg = true;
				}
				if(flg) {
					foreach(string appearance in chara_data._appearance_data.Keys) {
						// すべての着せ替えID or 現在着せ替えIDか
						if(a_appearance_all || appearance == chara_data._now_appearance_data.Appearance) {
							string name = StdChara.CharaFormat(chara_data._chara_id, chara_data._appearance_data[appearance]._pose, chara_data._appearance_data[appearance]._costume);
							if(!chara_list.Contains(name)) {
								GameAssetMgr.GetInstance().StartLoadAsset_Chara(_sys_mono_behaviour, chara_data._chara_id, chara_data._appearance_data[appearance]._pose, chara_data._appearance_data[appearance]._costume, a_ctrl_key);
								chara_list.Add(name);
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Starts a single model load under the given control key.
		/// </summary>
		public void StartLoad_Chara (string a_ctrl_key, int a_chara_id, int a_pose=0, int a_costume=0) {
			GameAssetMgr.GetInstance().StartLoadAsset_Chara(_sys_mono_behaviour, a_chara_id, a_pose, a_costume, a_ctrl_key);
		}

        //! キャラ指定でキャラモデルのアセットを読み込み
        //!   指定キャラクターの読み込み
        public void StartLoad_Chara_fromCharaId(string a_ctrl_key, int[] a_chara_id, bool a_appearance_state = false) {
            var chara_data_ary = GetInstance().GetCharaDataArray_fromCharaId(a_chara_id);

            List<string> load_list = new List<string>();
            foreach (int chara_id in a_chara_id)
            {
                var tmp_data = StdChara.CharaFormat(chara_id);

			    if( ( a_appearance_state == false )
			     || ( !chara_data_ary.ContainsKey(tmp_data["chara_id"]) ) ) {
				    if(!load_list.Contains(chara_id.ToString())) {
                        GameAssetMgr.GetInstance().StartLoadAsset_Chara(_sys_mono_behaviour, tmp_data["chara_id"], tmp_data["pose"], tmp_data["costume"], a_ctrl_key);
					    load_list.Add(chara_id.ToString());
				    } 
			    } 
                else
                {
                    foreach (string appearance in chara_data_ary[tmp_data["chara_id"]]._appearance_data.Keys)
                    {
                        int chara_id2 = int.Parse(string.Format("{0:D4}{1}", tmp_data["chara_id"], appearance));
                        if (!load_list.Contains(chara_id2.ToString()))
                        {
                            tmp_data = StdChara.CharaFormat(chara_id2);
                            GameAssetMgr.GetInstance().StartLoadAsset_Chara(_sys_mono_behaviour, tmp_data["chara_id"], tmp_data["pose"], tmp_data["costume"], a_ctrl_key);
					        load_list.Add(chara_id2.ToString());
				        }
                    }
                }
			}
		}



		//  キャラ読み込み
		public void StartLoad_Chara_ToDisk_ToMemory(int a_chara_id, int a_pose, int a_costume, string a_ctrl_key) {
			// Packs the three values into one integer id before forwarding.
			string chara_id = StdChara.CharaFormat(a_chara_id, a_pose, a_costume);

			StartLoad_Chara_ToDisk_ToMemory(new List<int>{int.Parse(chara_id)}, "CharaMemory");
		}
		/// <summary>
		/// While a load runs, ids are only queued for sub_func_load_chara to replay. Otherwise,
		/// disk loads start for ids not yet loading or in memory, the queue is cleared, and the
		/// coroutine starts only if something new was requested.
		/// </summary>
		public void StartLoad_Chara_ToDisk_ToMemory(List<int> a_chara_list, string a_ctrl_key) {
			if(IsLoading_Chara()) {
				_reloading_chara = true;
				_reloading_chara_list.AddRange(a_chara_list);
				return;
			}

			foreach(var chara_id in a_chara_list) {
				if(_memory_chara_list.Contains(chara_id)==false
					&& _load_chara_list.Contains(chara_id)==false ) {
					var chara = StdChara.CharaFormat(chara_id);
					GameAssetMgr.GetInstance().StartLoadAsset_Chara_ToDisk(chara["chara_id"], chara["pose"], chara["costume"], "CharaMemory");
					_load_chara_list.Add(chara_id);
					_loading_chara = true;
				}
			}
			_reloading_chara = false;
			_reloading_chara_list.Clear();

			if(_loading_chara == true) {
				_sys_mono_behaviour.StartCoroutine( sub_func_load_chara() );
			}
		}

		/// <summary>
		/// Waits for the disk stage, then moves each new id to memory and waits again. The replayed
		/// queue is read before the rerun clears it, because the clear follows the loop.
		/// </summary>
		protected IEnumerator sub_func_load_chara() {

			while(GameAssetMgr.GetInstance().IsEndLoadAsset("CharaMemory") == false) {
				yield return 0;
			}
			foreach(var chara_id in _load_chara_list){
				if(_memory_chara_list.Contains(chara_id) == false){
					var chara = StdChara.CharaFormat(chara_id);
                    GameAssetMgr.GetInstance().StartLoadAsset_Chara_ToMemory(_sys_mono_behaviour, chara["chara_id"], chara["pose"], chara["costume"], "CharaMemory");
					_memory_chara_list.Add(chara_id);
				}
			}
			while(GameAssetMgr.GetInstance().IsEndLoadAsset("CharaMemory") == false) {
				yield return 0;
			}
			
			_loading_chara = false;
			if(_reloading_chara == true) {
				StartLoad_Chara_ToDisk_ToMemory(_reloading_chara_list,"CharaMemory");
				yield break;
			}
		}

		// キャラモデル
		public bool IsLoading_Chara() {
			return _loading_chara;
		}

		// キャラモデル解放
		public void ReleaseChara(int a_chara) {
			_load_chara_list.Remove(a_chara);
			_memory_chara_list.Remove(a_chara);
		}

		/// <summary>
		/// Releases the whole model group and resets both lists, so every later request starts from
		/// disk.
		/// </summary>
		public void ReleaseChara() {
            GameAssetMgr.GetInstance().ReleaseAsset("CharaMemory"); 
			_load_chara_list.Clear();
			_memory_chara_list.Clear();
		}
//--- ここまで［キャラモデル読み込みメモリ確保処理］-------------------------------

		/// キャラアイコンアセットを読み込み
		public void StartLoad_CharaIcon() {
			// Icons follow each owned character's current pose and costume, and ids already
			// requested are skipped until ReleaseCharaIcon. A call during a load only sets the
			// reload flag, and the finished coroutine then reruns the whole pass.
			if(IsLoading_CharaIcon()) {
				Common.Log2("[CharaIcon] ReLoad...",1);
				_reloading_chara_icon = true;
				return;
			}
			_reloading_chara_icon = false;

            var chara_data = GetCharaDataArray();
            foreach (StdChara.CharaDataEx chara_data_tmp in chara_data.Values)
            {
				string chara_id = StdChara.CharaFormat(chara_data_tmp._chara_id, chara_data_tmp._pose, chara_data_tmp._costume);
				if(!load_chara_icon_list.Contains(chara_id)) {
                    GameAssetMgr.GetInstance().StartLoadAsset_CharaIcon2(_sys_mono_behaviour, chara_data_tmp._chara_id, chara_data_tmp._pose, chara_data_tmp._costume, "CharaIcon");
					load_chara_icon_list.Add(chara_id);
					Common.Log2("[CharaIcon] Add[" + chara_id + "]...",1);
					_loading_chara_icon = true;
				}
			}
			if(_loading_chara_icon) {
				_sys_mono_behaviour.StartCoroutine( sub_func_load_chara_icon() );
			}
		}

		protected IEnumerator sub_func_load_chara_icon() {
			Common.Log2("[CharaIcon] Start...",1);

			while(GameAssetMgr.GetInstance().IsEndLoadAsset("CharaIcon") == false) {
				yield return 0;
			}
			_loading_chara_icon = false;
			if(_reloading_chara_icon) {
				StartLoad_CharaIcon();
				yield break;
			}
			Common.Log2("[CharaIcon] End...",1);
		}

		// キャラアイコン
		public bool IsLoading_CharaIcon() {
			return _loading_chara_icon;
		}

		// キャラアイコン解放
		public void ReleaseCharaIcon() {
            GameAssetMgr.GetInstance().ReleaseAsset("CharaIcon");
			load_chara_icon_list.Clear();
		}

		// リーグ
		public void StartLoad_CharaLeague(int a_chara_id) {
			StartLoad_CharaLeague(new List<int>{ a_chara_id });
		}
		/// <summary>
		/// The queue is cleared before looping, so rerun requests must pass a copy of it.
		/// </summary>
		public void StartLoad_CharaLeague(List<int> a_chara_list) {
			if(IsLoading_CharaLeague()) {
				Common.Log2("[CharaLeague] ReLoad...",1);
				_reloading_chara_league = true;
				_reloading_chara_league_list.AddRange(a_chara_list);
				return;
			}

			_reloading_chara_league = false;
			_reloading_chara_league_list.Clear();
			foreach(int chara_id in a_chara_list) {
				if(!load_chara_league_list.Contains(chara_id)) {
					GameAssetMgr.GetInstance().StartLoadAsset_CharaLeague_ToDisk(chara_id, "CharaLeague");
					load_chara_league_list.Add(chara_id);
					Common.Log2("[CharaLeague] Add[" + chara_id + "]...",1);
					_loading_chara_league = true;
				}
			}
			if(_loading_chara_league) {
				_sys_mono_behaviour.StartCoroutine( sub_func_load_chara_league() );
			}
		}

		/// <summary>
		/// Two stages: disk loads under "CharaLeague", then memory loads under "CharaLeagueMemory".
		/// Ids queued meanwhile are replayed from a copy, because the rerun clears the original.
		/// </summary>
		protected IEnumerator sub_func_load_chara_league() {
			while(GameAssetMgr.GetInstance().IsEndLoadAsset("CharaLeague") == false) {
				yield return 0;
			}
			foreach(int chara_id in load_chara_league_list){
				if(!memory_chara_league_list.Contains(chara_id)){
                    GameAssetMgr.GetInstance().StartLoadAsset_CharaLeague_ToMemory(_sys_mono_behaviour, chara_id, "CharaLeagueMemory");
					memory_chara_league_list.Add(chara_id);
				}
			}
			while(GameAssetMgr.GetInstance().IsEndLoadAsset("CharaLeagueMemory") == false) {
				yield return 0;
			}
			_loading_chara_league = false;
			if(_reloading_chara_league == true) {
				StartLoad_CharaLeague(new List<int>(_reloading_chara_league_list));
				yield break;
			}
			Common.Log2("[CharaLeague] End...",1);
		}

		// リーグ枠
		public bool IsLoading_CharaLeague() {
			return _loading_chara_league;
		}

		// リーグ枠解放
		public void ReleaseCharaLeague() {
            GameAssetMgr.GetInstance().ReleaseAsset("CharaLeague");
			load_chara_league_list.Clear();
			memory_chara_league_list.Clear();
		}

		// システムのリセット
		public void ResetSystem() {
			_is_startup_ok = false;
			_is_install_end_func_ok = false;
			_is_user_check_cmp = false;
			
			_panel_mgr.ReleaseObj_fromKeyForce(PANEL_KEY_INDCATOR);
			_panel_mgr.ReleaseObj_fromKeyForce(PANEL_KEY_LOADING);

			HttpRequest2.SystemSyncFlagReset();
			//server_versionデバッグ使用のため全体リセット
			HttpRequest2.ServerVersion = string.Empty;
		}

		// デバッグスタート
		public bool IsDebugFirstStart() {
			return false;
		}
		public void SetEndDebugFirst() {
			_is_first_start = true;
		}
		public void SetEnableDebugBtn(bool enable) {
		}
	}
}
