/*
 * Runs one half of a league match as a series of turns between two teams placed in 11 formation
 * slots on a 1050 by 680 field. Update_GameProc kicks off, then repeats tmp_TurnProc until
 * HALF_TURN_NUM turns have passed. In each turn, characters move frame by frame until a defender
 * comes within ENCOUNT_LENGTH of the ball holder, and commands are chosen by hand or
 * automatically. The resulting EventNodes then play out with their demos through tmp_ExeEventList.
 * Randomness comes from a LeagueRand seeded at startup, and CreateDictionary and Load_SaveData
 * carry score, stamina, fans and substitutions between halves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using GameLib;

namespace LeagueGame2 {
	/// <summary>
	/// 試合画面（残りの部分）
	/// 前半と後半は別々にシーンを読み込む。前半の終わりに exe_end_first_half.php で途中経過を送り、ハーフタイムの編成の後、後半は exe_start_league_continue.php から始まる
	/// 1ターン = 移動（選手が動く）→ コマンド選択（ボール保持者と、接触した守備側）→ イベント（パス、ドリブル勝負、シュート…）
	/// </summary>
	public partial class LeagueGame2 : CommonManager {
		public const string ASSET_KEY = "league_game";		// アセットの読み込みキー
		public const int HALF_TURN_NUM = 30;				// 半分のターン数
		public const int MOVE_FRAME_MAX = 24;				// 1ターンの移動フレーム数
		public const float ENCOUNT_LENGTH = 40.0f;			// 守備側が接触する距離
		public const float FIELD_W = 1050.0f;				// フィールドの幅
		public const float FIELD_H = 680.0f;				// フィールドの高さ

		[SerializeField] private GameObject _main_ui;
		[SerializeField] private GameObject _action_select_ui;
		[SerializeField] private GameObject _battle_ui;
		[SerializeField] private GameObject _skill_ui;
		[SerializeField] private GameObject _command_obj;
		[SerializeField] private ActionPoint _action_point_obj;
		[SerializeField] private GameSpeed _game_speed_obj;

		private static int _debug_play_cnt = 0;

		private HttpLoader _http_loader = new HttpLoader();
		private Dictionary<string, object> _exe_start_league_res;
		private League2GameData _league_game_data = new League2GameData();
		private LeagueUnionData_Base _league_data;
		private TeamBtlDataI _team_btl_data_i;
		private TeamBtlDataW _team_btl_data_w;
		/// <summary>
		/// Every random draw in the match goes through this. The seed comes from league_rand_seed,
		/// so a given seed replays the same draws as long as the calls come in the same order.
		/// </summary>
		private LeagueRand _rand = new LeagueRand();
		private int _start_rand_seed;

		/// <summary>
		/// Raw deck data from the start response. Startup copies it into the two load lists below,
		/// which then get league man ids and uniform ids.
		/// </summary>
		private List<StdChara.CharaDataEx> _load_my_deck_chara_data_list = new List<StdChara.CharaDataEx>();
		private List<StdChara.CharaDataEx> _load_tgt_deck_chara_data = new List<StdChara.CharaDataEx>();
		private List<StdChara.CharaDataEx> _load_player_data_list = new List<StdChara.CharaDataEx>();
		private List<StdChara.CharaDataEx> _load_enemy_data_list = new List<StdChara.CharaDataEx>();

		/// <summary>
		/// These arrays hold all members including the bench, where bench member k sits at 11 + k
		/// in _all_player_ary. _player_ary and _enemy_ary hold only those on the field, and
		/// substitutions update them in place.
		/// </summary>
		private Player[] _all_player_ary;
		private Enemy[] _all_enemy_ary;
		private Chara[] _player_ary;
		private Chara[] _enemy_ary;
		/// <summary>
		/// Holds every on-field character and is updated together with the team arrays. Move
		/// updates, kick off placement and the area grid all iterate it.
		/// </summary>
		private List<Chara> _chara_list;
		private List<Chara> _first_half_only_player_list = new List<Chara>();
		private Ball _ball;
		private TeamAI[] _team_ai_ary;
		/// <summary>
		/// Head counts per cell of an 11 by 7 grid, refilled by UpdateCharaBoundingPos.
		/// </summary>
		private int[,] _player_area_ary;
		private int[,] _enemy_area_ary;

		private CmdPanelMgr _cmd_panel_mgr;
		private CmdUIMgr _cmd_ui_mgr;
		private LeagueCommand _league_cmd;
		private GameObject _command_node_org;
		private List<EventNode> _event_list;
		private Panel _status_select;
		private Panel _status1;
		private Panel _status2;
		private Panel _status3;
		private Panel _status4;
		private TestButton _enable_sp_act_btn;
		private TestButton _enable_side_attack;
		private SkillGauge _sp_gauge;
		private MemberChange _member_change;
		private List<MemberChange.ChangeData> _member_change_reserve = new List<MemberChange.ChangeData>();
		private PkManager _pk_manager;

		private GameObject _field_map;
		private GameObject _field_map_base;
		private GameObject _field_map_dot_1p;
		private GameObject _field_map_dot_2p;
		private GameObject _field_map_dot_ball;
		private GameObject _field_map_strategy_base_R;
		private GameObject _field_map_strategy_front_R;
		private GameObject _field_map_strategy_side_R_upper;
		private GameObject _field_map_strategy_side_R_lower;
		private GameObject _field_map_strategy_base_L;
		private GameObject _field_map_strategy_front_L;
		private GameObject _field_map_strategy_side_L_upper;
		private GameObject _field_map_strategy_side_L_lower;
		private GameObject _skill_list_panel;
		private GameObject _scorborad_time_obj;
		private GameObject _scorborad_L_obj;
		private GameObject _scorborad_R_obj;
		private GameObject _team_strategy_btn;
		private GameObject _sp_action_btn;
		private Texture2D _spTalkEffectBlue;
		private Texture2D _spTalkEffectPink;
		private Texture2D[] _league_bg_tex_ary;
		private List<Texture2D>[] _uniform_core_tex_list = new List<Texture2D>[4];
		private bool[] _is_req_uniform_core_tex_ary;

		private DEMO_PLAYER_MODE _demo_player_mode = DEMO_PLAYER_MODE.NONE;
		private LEAGUE_PLAY_MODE _league_play_mode = LEAGUE_PLAY_MODE.SEMIAUTO;
		private string _league_man_id = string.Empty;
		private string _bgm_name = string.Empty;
		private int _league_bg_id;
		private int _league_ai_lv;
		private int _ai_skill_use_per;
		private float _stamina_rate_1p = 1.0f;
		private float _stamina_rate_2p = 1.0f;
		private float _game_speed_rate = 1.0f;
		private int _team_strategy;
		private bool _is_enable_sp_action = true;
		private bool _is_tutorial_mode;
		private bool _is_second_half;
		private bool _is_atk_right = true;
		private bool _is_pre_setup;
		private bool _is_setup;
		private bool _is_save_data;
		private bool _scnene_cancel;
		private bool _is_enable_member_change = true;
		private bool _is_halftime_skip;
		private int _cheat_result;
		private string _cheat_result_msg = string.Empty;

		private int _score_1p;
		private int _score_2p;
		private int _turn_cnt;
		private int _turn_phase_no;
		private float _move_cnt;
		private bool _is_first_move;
		private Chara _kick_off_req_chara;		// ゴール後にキックオフするチームのキャラ

		/// <summary>
		/// 試合のシーン名
		/// </summary>
		public static string GetSceneName() {
			return "league_game";
		}

		/// <summary>
		/// チュートリアルの試合か
		/// </summary>
		public bool IsTutorial() {
			return _is_tutorial_mode;
		}

		#region 乱数（league_rand_seed で同じ試合になる）

		/// <summary>
		/// All random helpers below draw from _rand. Adding or reordering a call therefore changes
		/// every later result for the same seed.
		/// </summary>
		public int GetRandVal(int a_min, int a_max) {
			return _rand.GetRandVal(a_min, a_max);
		}

		public bool IsPercentTrue(int a_per) {
			// True when the 0..99 draw is below a_per. A value of 30 is true for draws 0 to 29, 0
			// is never true, and 100 or more is always true.
			return GetRandVal(0, 99) < a_per;
		}

		public T GetRandamListNode<T>(List<T> a_list) {
			// Null or empty lists return default(T) without drawing, so they do not advance the
			// random sequence.
			if (a_list == null || a_list.Count <= 0) {
				return default(T);
			}
			return a_list[GetRandVal(0, a_list.Count - 1)];
		}

		/// <summary>
		/// 円の中のランダムな位置
		/// </summary>
		public Vector2 GetRandamPoint(Vector2 a_pos, float a_r) {
			// Uses a whole-degree angle and a length given as a percent of a_r. For example, a_r
			// 40 with a draw of 50 gives a length of 20.
			float rad = GetRandVal(0, 359) * Mathf.Deg2Rad;
			float len = a_r * GetRandVal(0, 100) * 0.01f;
			return new Vector2(a_pos.x + Mathf.Cos(rad) * len, a_pos.y + Mathf.Sin(rad) * len);
		}

		/// <summary>
		/// 矩形の中のランダムな位置
		/// </summary>
		public Vector2 GetRandamPoint(Vector2 a_pos, float a_rx, float a_ry) {
			// Each axis is offset by -100% to +100% of its half-extent. For example, a_rx 100 with
			// a draw of -30 moves x by -30.
			return new Vector2(a_pos.x + a_rx * GetRandVal(-100, 100) * 0.01f, a_pos.y + a_ry * GetRandVal(-100, 100) * 0.01f);
		}

		/// <summary>
		/// 矩形の中のランダムな位置（フィールド内）
		/// </summary>
		public Vector2 GetRandamPointEx(Vector2 a_pos, float a_rx, float a_ry) {
			Vector2 pos = GetRandamPoint(a_pos, a_rx, a_ry);
			// Clamping to the field keeps the result inside it.
			return new Vector2(Mathf.Clamp(pos.x, 0.0f, FIELD_W), Mathf.Clamp(pos.y, 0.0f, FIELD_H));
		}

		#endregion
		#region チームと選手

		public Chara[] GetMyTeamAry(Chara a_chara) {
			return a_chara.IsEnemy() ? _enemy_ary : _player_ary;
		}

		public Chara[] GetTargetTeamAry(Chara a_chara) {
			return a_chara.IsEnemy() ? _player_ary : _enemy_ary;
		}

		public Chara GetMyTeamKeeper(Chara a_chara) {
			// Slot 0 of a team array is its keeper.
			return GetMyTeamAry(a_chara)[0];
		}

		public Chara GetTargetTeamKeeper(Chara a_chara) {
			return GetTargetTeamAry(a_chara)[0];
		}

		public Chara[] GetAllPlayerAry() {
			return _all_player_ary;
		}

		public Chara[] GetEnemyAry() {
			// These are shallow copies, so callers may reorder the returned arrays without
			// changing the team, though the characters themselves are shared.
			return (Chara[])_enemy_ary.Clone();
		}

		/// <summary>
		/// フィールドにいる味方（交代を反映）
		/// </summary>
		public Chara[] CreatePlayingPlayerAry() {
			return (Chara[])_player_ary.Clone();
		}

		public TeamAI GetTeamAI(Chara a_chara) {
			return _team_ai_ary[a_chara.GetTeamId()];
		}

		public Chara GetFindChara_formLgManId(int a_league_man_id) {
			// A linear search over on-field characters only. Bench members and unknown ids give
			// null.
			foreach (Chara chara in _chara_list) {
				if (chara.GetCharaData().GetLeagueManId() == a_league_man_id) {
					return chara;
				}
			}
			return null;
		}

		/// <summary>
		/// 近い味方か敵を探す（自分は除く）
		/// </summary>
		public Chara GetFind_NearChara(Chara a_chara, bool a_is_enemy) {
			return GetFind_NearChara_Pos(a_chara._pos, a_is_enemy, a_chara);
		}

		/// <summary>
		/// Unlike GetFind_NearActionChara_Pos, this one does not filter on IsAction. The strict
		/// &lt; keeps the first one found on ties, and the result is null when every candidate is
		/// excluded.
		/// </summary>
		public Chara GetFind_NearChara_Pos(Vector2 a_pos, bool a_is_enemy, params Chara[] a_exclusion_ary) {
			Chara near_chara = null;
			float near_length = 0.0f;
			foreach (Chara chara in (a_is_enemy ? _enemy_ary : _player_ary)) {
				if (System.Array.IndexOf(a_exclusion_ary, chara) >= 0) {
					continue;
				}
				float length = Common.GetCalcPointLengthSqr(a_pos, chara._pos);
				if (near_chara == null || length < near_length) {
					near_chara = chara;
					near_length = length;
				}
			}
			return near_chara;
		}

		/// <summary>
		/// パスの線上にいてパスカットできる相手（近い順に2人まで）
		/// </summary>
		public Chara[] GetCreatePassCutCharaAry(Chara a_from, Chara a_to, bool a_is_hi_pass, Chara[] a_exclusion_ary) {
			// ハイパスは受け手の近くでしか競れない
			if (a_is_hi_pass) {
				// A high pass can only be contested near the receiver, within ENCOUNT_LENGTH (40)
				// of a_to. A ground pass can be cut by anyone within 1.5 times that (60) of the
				// line from passer to receiver.
				return tmp_GetNearTargetList(a_from, (Chara a_chara) => tmp_GetLength(a_chara._pos, a_to._pos), ENCOUNT_LENGTH, a_exclusion_ary).ToArray();
			}
			return tmp_GetNearTargetList(a_from, (Chara a_chara) => tmp_GetLineLength(a_from._pos, a_to._pos, a_chara._pos), ENCOUNT_LENGTH * 1.5f, a_exclusion_ary).ToArray();
		}

		/// <summary>
		/// a_chara の相手で動けるキーパー以外のうち、a_length が a_max_length 以内の選手（近い順に2人まで）
		/// </summary>
		private List<Chara> tmp_GetNearTargetList(Chara a_chara, System.Func<Chara, float> a_length, float a_max_length, params Chara[] a_exclusion_ary) {
			List<Chara> list = new List<Chara>();
			foreach (Chara chara in GetTargetTeamAry(a_chara)) {
				// a_length runs twice for each kept character, here and again in the sort, so it
				// must give the same value both times.
				if (chara.IsAction() && chara.IsKeeper() == false && System.Array.IndexOf(a_exclusion_ary, chara) < 0 && a_length(chara) <= a_max_length) {
					list.Add(chara);
				}
			}
			// OrderBy is stable, so equal distances keep team array order. The count is capped at
			// TeamAI.TEAM_DEFENCE_NUM.
			return list.OrderBy(a_length).Take(TeamAI.TEAM_DEFENCE_NUM).ToList();
		}

		private float tmp_GetLineLength(Vector2 a_from, Vector2 a_to, Vector2 a_pos) {
			Vector2 line = a_to - a_from;
			float sqr = line.x * line.x + line.y * line.y;
			// Projects a_pos onto the segment and clamps t to 0..1, so points beyond either end
			// measure to that end; a zero-length segment gives t = 0. From (0,0) to (100,0), pos
			// (50,30) gives t = 0.5 and a distance of 30. Pos (150,30) clamps to (100,0) and gives
			// about 58.3.
			float t = sqr > 0.0f ? Mathf.Clamp01(((a_pos.x - a_from.x) * line.x + (a_pos.y - a_from.y) * line.y) / sqr) : 0.0f;
			return tmp_GetLength(a_from + line * t, a_pos);
		}

		private float tmp_GetLength(Vector2 a_pos1, Vector2 a_pos2) {
			return Mathf.Sqrt(Common.GetCalcPointLengthSqr(a_pos1, a_pos2));
		}

		/// <summary>
		/// 選手のいるエリアの人数を数えなおす
		/// </summary>
		public void UpdateCharaBoundingPos() {
			// The counts are cleared first, so each call gives a fresh snapshot.
			System.Array.Clear(_player_area_ary, 0, _player_area_ary.Length);
			System.Array.Clear(_enemy_area_ary, 0, _enemy_area_ary.Length);
			foreach (Chara chara in _chara_list) {
				// Maps the field onto 11 columns and 7 rows. x 525 gives column 5, and x 1050
				// gives 11, clamped to 10; y 680 gives 7, clamped to 6.
				int x = Mathf.Clamp((int)(chara._pos.x * 11 / FIELD_W), 0, 10);
				int y = Mathf.Clamp((int)(chara._pos.y * 7 / FIELD_H), 0, 6);
				if (chara.IsEnemy()) {
					_enemy_area_ary[x, y]++;
				} else {
					_player_area_ary[x, y]++;
				}
			}
		}

		public void ResetStopCntCharaAll() {
			foreach (Chara chara in _chara_list) {
				chara.SetStopCnt(0);
			}
		}

		public void ResetCmdNode(Chara a_chara) {
			a_chara.SetCmdNode(null);
		}

		#endregion
		#region ボールとゴール

		public Chara GetBallChara() {
			return _ball._parent;
		}

		public void SetBallChara(Chara a_chara) {
			_ball.SetParent(a_chara);
		}

		public Vector2 GetBallPos() {
			// The ball's z coordinate is dropped.
			Vector3 pos = _ball.GetPos();
			return new Vector2(pos.x, pos.y);
		}

		/// <summary>
		/// タッチラインの近く（ボールが出やすい）
		/// </summary>
		public bool IsBallOutArea(Vector2 a_pos) {
			// True within 60 units of either touchline, that is, y near 0 or near 680.
			return a_pos.y < 60.0f || a_pos.y > FIELD_H - 60.0f;
		}

		public float GetGoalDir_X(Chara a_chara) {
			return a_chara.GetGoalDir_X(1.0f);
		}

		/// <summary>
		/// 攻めるゴールの位置
		/// </summary>
		public Vector2 GetGoalPos(Chara a_chara) {
			// x is the goal line the character attacks, and y is the field center, 340.
			return new Vector2(GetGoalDir_X(a_chara) > 0.0f ? FIELD_W : 0.0f, FIELD_H * 0.5f);
		}

		/// <summary>
		/// 攻めている度合い（1 で相手ゴール）
		/// </summary>
		public float GetTeamAdvantageVal(Chara a_chara) {
			// For example, a ball at x 787.5 gives 0.75 for a side attacking right and 0.25 for
			// one attacking left.
			float x = GetBallPos().x / FIELD_W;
			return GetGoalDir_X(a_chara) > 0.0f ? x : 1.0f - x;
		}

		public static float GetMapX(float a_x) {
			return a_x / FIELD_W;
		}

		public static float GetMapY(float a_y) {
			return a_y / FIELD_H;
		}

		public bool IsAtkRight() {
			return _is_atk_right;
		}

		public bool IsDemoRev(Chara a_chara) {
			return GetGoalDir_X(a_chara) < 0.0f;
		}

		/// <summary>
		/// ゴール（得点してキックオフを予約）
		/// </summary>
		public void AddGoal(Chara a_chara) {
			// The scorer's own side gets the point and 10 fans. The kick off is reserved for the
			// opposing team's slot 10, which makes tmp_ExeEventList drop pending events and
			// tmp_TurnProc start the kick off.
			if (a_chara.IsEnemy()) {
				SetScore2P(_score_2p + 1);
			} else {
				SetScore1P(_score_1p + 1);
			}
			a_chara.AddFan(10);
			_kick_off_req_chara = GetTargetTeamAry(a_chara)[10];
			Update_ScoreBoard();
			PlayCommentary("goal");
		}

		public void SetScore1P(int a_score) {
			_score_1p = a_score;
		}

		public void SetScore2P(int a_score) {
			_score_2p = a_score;
		}

		public void SetTurnCnt(int a_cnt) {
			_turn_cnt = a_cnt;
		}

		/// <summary>
		/// スコアボード（左は右へ攻めるチーム）と時間
		/// </summary>
		public void Update_ScoreBoard() {
			// Returns early, before the scoreboard objects are looked up.
			if (_scorborad_L_obj == null) {
				return;
			}
			// The left board shows 1P when _is_atk_right, and 2P otherwise.
			Common.GetFindGameObj_formPath(_scorborad_L_obj, "score").GetComponent<TextUnit>().SetText((_is_atk_right ? _score_1p : _score_2p).ToString());
			Common.GetFindGameObj_formPath(_scorborad_R_obj, "score").GetComponent<TextUnit>().SetText((_is_atk_right ? _score_2p : _score_1p).ToString());
			// Turns map to match minutes with integer division. Turn 20 gives 30 and turn 1 gives
			// 1; the second half adds 45, so turn 20 then shows 75'.
			int min = _turn_cnt * 45 / HALF_TURN_NUM + (_is_second_half ? 45 : 0);
			Common.GetFindGameObj_formPath(_scorborad_time_obj, "time").GetComponent<TextUnit>().SetText(string.Format("{0}'", min));
		}

		/// <summary>
		/// フィールドマップのボールの位置
		/// </summary>
		private void tmp_UpdateFieldMap() {
			if (_field_map_dot_ball != null) {
				Vector2 pos = GetBallPos();
				_field_map_dot_ball.transform.localPosition = new Vector3(GetMapX(pos.x), GetMapY(pos.y), 0.0f);
			}
		}

		#endregion
		#region 設定

		public GameObject GetActionSelectUI() {
			return _action_select_ui;
		}

		public CmdUIMgr GetCmdUIMgr() {
			return _cmd_ui_mgr;
		}

		public CmdPanelMgr GetCmdPanelMgr() {
			return _cmd_panel_mgr;
		}

		public void SetLeaguePlayMode(LEAGUE_PLAY_MODE a_mode) {
			_league_play_mode = a_mode;
		}

		public bool IsPlayMode_SemiAuto() {
			return _league_play_mode == LEAGUE_PLAY_MODE.SEMIAUTO;
		}

		/// <summary>
		/// 自動でコマンドを選ぶ（相手チームとセミオート）
		/// </summary>
		public bool IsInputAutoSelect(Chara a_chara) {
			// Enemies always choose automatically. The player side does so in semi-auto mode or
			// when Def.TEST_AUTO_PLAY is set.
			return a_chara.IsEnemy() || IsPlayMode_SemiAuto() || Def.TEST_AUTO_PLAY;
		}

		public int GetAiLv() {
			return _league_ai_lv;
		}

		/// <summary>
		/// AIがスキルを使う確率（1Pのセミオートは必殺技ボタンが有効なとき）
		/// </summary>
		public int GetAiSkillUsePer() {
			return _ai_skill_use_per;
		}

		public float GetStaminaRate(bool a_is_enemy) {
			return a_is_enemy ? _stamina_rate_2p : _stamina_rate_1p;
		}

		public void SetGameSpeedRate(float a_rate) {
			_game_speed_rate = a_rate;
		}

		public bool IsHiSpeedMode() {
			return _game_speed_rate > Def.GAME_SPEED;
		}

		public bool IsEnableSPAction(bool a_is_enemy) {
			// Enemies may always use special actions, while the player side follows the button
			// setting.
			return a_is_enemy || _is_enable_sp_action;
		}

		/// <summary>
		/// 必殺技ボタン
		/// </summary>
		public void SetEnableSPAction(bool a_enable) {
			_is_enable_sp_action = a_enable;
			Common.GetFindGameObj_formPath(_sp_action_btn, "text").GetComponent<TextUnit>().SetText(a_enable ? "ON" : "OFF");
		}

		/// <summary>
		/// チームの作戦（相手チームに作戦ボタンはなく、通常）
		/// </summary>
		public int GetTeamStrategy(int a_team_id) {
			// Only team 0 has a strategy; every other team reads 0.
			return a_team_id == 0 ? _team_strategy : 0;
		}

		/// <summary>
		/// 作戦の切り替え順（通常→中央突破→サイド攻撃）
		/// </summary>
		public int GetTeamStrategyNext(int a_strategy) {
			// Cycles through 0, 1, 2 and back to 0.
			return (a_strategy + 1) % 3;
		}

		/// <summary>
		/// 作戦を設定してフィールドマップの矢印を出す
		/// </summary>
		public void SetTeamStrategy(int a_strategy, int a_team_id, bool a_is_init) {
			// Calls for any team other than 0 are ignored.
			if (a_team_id != 0) {
				return;
			}
			_team_strategy = a_strategy;
			// The arrow set is chosen by attack direction: the L objects when attacking right, the
			// R objects otherwise. Strategy 1 shows the front arrow, 2 shows both side arrows, and
			// 0 hides all of them.
			GameObject front = _is_atk_right ? _field_map_strategy_front_L : _field_map_strategy_front_R;
			GameObject[] side = _is_atk_right ? new GameObject[] { _field_map_strategy_side_L_upper, _field_map_strategy_side_L_lower } : new GameObject[] { _field_map_strategy_side_R_upper, _field_map_strategy_side_R_lower };
			if (front != null) {
				front.SetActive(a_strategy == 1);
			}
			foreach (GameObject obj in side) {
				if (obj != null) {
					obj.SetActive(a_strategy == 2);
				}
			}
			// a_strategy indexes the three labels, so it must be 0 to 2.
			Common.GetFindGameObj_formPath(_team_strategy_btn, "text").GetComponent<TextUnit>().SetText(new string[] { "通常", "中央突破", "サイド攻撃" }[a_strategy]);
		}

		/// <summary>
		/// 必殺技ゲージ（チームの獲得ファン）
		/// </summary>
		public int GetSPPoint(bool a_is_enemy) {
			int point = 0;
			// Sums the fans of on-field characters only, so players substituted off no longer
			// count.
			foreach (Chara chara in (a_is_enemy ? _enemy_ary : _player_ary)) {
				point += chara.GetFan();
			}
			return point;
		}

		public void SetActionComboTeamId_force(int a_team_id) {
			_action_point_obj.SetActionComboTeamId_force(a_team_id);
		}

		public void ResetActionComboCnt(bool a_is_force) {
			_action_point_obj.ResetActionComboCnt(a_is_force);
		}

		public void UpdateActionComboResetCheck(Chara a_chara) {
			_action_point_obj.UpdateActionComboResetCheck(a_chara);
		}

		/// <summary>
		/// デバッグ用ボタン（製品では出さない）
		/// </summary>
		private void tmp_setup_debug_btn() {
			// GameObject.Find returns only active objects, so buttons that are already hidden are
			// simply not found.
			foreach (string name in new string[] { "enable_sp_action", "enable_side_attack" }) {
				GameObject obj = GameObject.Find(name);
				if (obj != null) {
					obj.SetActive(false);
				}
			}
		}

		#endregion
		#region メンバー交代

		/// <summary>
		/// リーグID（リーグ戦マンIDから）
		/// </summary>
		public int GetLeagueId() {
			return League2Util.GetLeagueId_fromLeagueManId(_league_man_id);
		}

		public TeamBtlDataI GetTeamBtlDataI() {
			return _team_btl_data_i;
		}

		public TeamBtlDataW GetTeamBtlDataW() {
			return _team_btl_data_w;
		}

		public int GetLeagueEventId() {
			// Returns 0 when there is no start response or it has no event_id.
			return (_exe_start_league_res != null && _exe_start_league_res.ContainsKey("event_id")) ? int.Parse(_exe_start_league_res["event_id"].ToString()) : 0;
		}

		public bool IsMemberChangeData() {
			return _member_change_reserve.Exists((MemberChange.ChangeData a_data) => a_data._state == MemberChange.STATE.RESERVE);
		}

		/// <summary>
		/// 予約した交代を行う（ベンチの選手がフィールドの選手の位置に入る）
		/// </summary>
		public void ExeMemberChange() {
			// Applies each RESERVE entry: bench member 11 + _index takes the on-field slot whose
			// member_index equals _field_index. The incoming player takes that slot's formation,
			// position and, if held, the ball. An entry whose field slot is not found stays
			// reserved.
			foreach (MemberChange.ChangeData data in _member_change_reserve) {
				if (data._state != MemberChange.STATE.RESERVE) {
					continue;
				}
				Chara bench_chara = _all_player_ary[11 + data._index];
				int field_idx = System.Array.FindIndex(_player_ary, (Chara a_chara) => a_chara.member_index == data._field_index);
				if (field_idx < 0) {
					continue;
				}
				Chara field_chara = _player_ary[field_idx];
				bench_chara.Startup(this, field_chara.GetFormationData());
				bench_chara.SetPos(field_chara._pos);
				bench_chara.SetPlayGame(_is_second_half ? Chara.PLAY_GAME_FLAG._2P_PLAY : Chara.PLAY_GAME_FLAG._1P_PLAY);
				_player_ary[field_idx] = bench_chara;
				// _chara_list must be updated along with _player_ary, because moves and kick offs
				// iterate it.
				_chara_list[_chara_list.IndexOf(field_chara)] = bench_chara;
				if (GetBallChara() == field_chara) {
					SetBallChara(bench_chara);
				}
				if (_is_second_half == false) {
					_first_half_only_player_list.Add(field_chara);
				}
				data._state = MemberChange.STATE.EXCHANGE;
				// 交代の記録（メンバー交代の画面と後半への引き継ぎ）
				field_chara.exchange_order = _member_change_reserve.FindAll((MemberChange.ChangeData a_data) => a_data._state == MemberChange.STATE.EXCHANGE).Count - 1;
				field_chara.exchange_bench = data._index;
				field_chara.exchange_field = data._field_index;
				field_chara.exchange_stamina = field_chara.GetStamina();
				// Uses the same minute formula as the scoreboard.
				field_chara.exchange_time = string.Format("{0}'", _turn_cnt * 45 / HALF_TURN_NUM + (_is_second_half ? 45 : 0));
				field_chara.exchange_chara_man_id = bench_chara.GetCharaData().GetGlobalManId();
				// Announces the change on the left panel with animation 1 and the default display
				// time.
				SetCommentary(0, string.Format("{0}→{1}", field_chara.GetName(), bench_chara.GetName()), 1, -1);
			}
		}

		/// <summary>
		/// フィールドの2人のポジションを入れ替える
		/// </summary>
		public void PositionChangeProc(bool a_is_bench, int a_target_index, int a_field_index) {
			// Both indices are member_index values of players on the field. If either one is
			// missing, nothing changes.
			int idx_a = System.Array.FindIndex(_player_ary, (Chara a_chara) => a_chara.member_index == a_target_index);
			int idx_b = System.Array.FindIndex(_player_ary, (Chara a_chara) => a_chara.member_index == a_field_index);
			if (idx_a < 0 || idx_b < 0) {
				return;
			}
			// formation_a is saved before the first Startup overwrites it, so the two formations
			// swap instead of both ending up with b's.
			FormationData formation_a = _player_ary[idx_a].GetFormationData();
			_player_ary[idx_a].Startup(this, _player_ary[idx_b].GetFormationData());
			_player_ary[idx_b].Startup(this, formation_a);
		}

		#endregion
		#region 途中経過の保存

		/// <summary>
		/// 途中経過（スコア、ターン、選手ごとのスタミナとファンとシュート）
		/// </summary>
		public IDictionary CreateDictionary(int a_turn_add, int a_phase, bool a_is_score, bool a_is_pos, bool a_is_chara) {
			Dictionary<string, object> dict = new Dictionary<string, object>();
			// turn is _turn_cnt plus a_turn_add.
			dict["turn"] = _turn_cnt + a_turn_add;
			dict["phase"] = a_phase;
			if (a_is_score) {
				dict["score_1p"] = _score_1p;
				dict["score_2p"] = _score_2p;
			}
			if (a_is_chara) {
				Dictionary<string, object> chara_dict = new Dictionary<string, object>();
				// Bench members are included too. 'field' is the index in the on-field team array,
				// or -1 for someone on the bench, since Array.IndexOf returns -1 when the item is
				// absent.
				foreach (Chara chara in tmp_GetAllCharaList()) {
					Dictionary<string, object> one = new Dictionary<string, object>();
					one["stamina"] = chara.GetStamina();
					one["fan"] = chara.GetFan();
					one["shoot"] = chara.GetShootCnt();
					one["shoot_success"] = chara.GetShootSuccessCnt();
					one["play_game"] = chara.GetPlayGame();
					one["field"] = System.Array.IndexOf(GetMyTeamAry(chara), chara);
					one["exchange_order"] = chara.exchange_order;
					one["exchange_bench"] = chara.exchange_bench;
					one["exchange_field"] = chara.exchange_field;
					one["exchange_stamina"] = chara.exchange_stamina;
					one["exchange_time"] = chara.exchange_time;
					one["exchange_chara_man_id"] = chara.exchange_chara_man_id;
					if (a_is_pos) {
						one["x"] = (int)chara._pos.x;
						one["y"] = (int)chara._pos.y;
					}
					// Keyed by the league man id as a string, which Load_SaveData reads back.
					chara_dict[chara.GetCharaData().GetLeagueManId().ToString()] = one;
				}
				dict["chara"] = chara_dict;
			}
			return dict;
		}

		/// <summary>
		/// 前半の途中経過を読み込む
		/// </summary>
		public void Load_SaveData(IDictionary<string, object> a_dict) {
			// score_2p is read only when score_1p exists, so the two must be saved together.
			if (a_dict.ContainsKey("score_1p")) {
				SetScore1P(int.Parse(a_dict["score_1p"].ToString()));
				SetScore2P(int.Parse(a_dict["score_2p"].ToString()));
			}
			if (a_dict.ContainsKey("chara") == false) {
				return;
			}
			IDictionary<string, object> chara_dict = (IDictionary<string, object>)a_dict["chara"];
			foreach (Chara chara in tmp_GetAllCharaList()) {
				string key = chara.GetCharaData().GetLeagueManId().ToString();
				if (chara_dict.ContainsKey(key) == false) {
					continue;
				}
				IDictionary<string, object> one = (IDictionary<string, object>)chara_dict[key];
				chara.SetStamina(int.Parse(one["stamina"].ToString()));
				// Stamina is overwritten, but fans and shot counts are added to the current
				// values.
				chara.AddFan(int.Parse(one["fan"].ToString()));
				chara.AddShootCnt(int.Parse(one["shoot"].ToString()), int.Parse(one["shoot_success"].ToString()));
				chara.SetPlayGame((Chara.PLAY_GAME_FLAG)int.Parse(one["play_game"].ToString()));
				chara.exchange_order = int.Parse(one["exchange_order"].ToString());
				chara.exchange_bench = int.Parse(one["exchange_bench"].ToString());
				chara.exchange_field = int.Parse(one["exchange_field"].ToString());
				chara.exchange_stamina = int.Parse(one["exchange_stamina"].ToString());
				chara.exchange_time = one["exchange_time"].ToString();
				chara.exchange_chara_man_id = one["exchange_chara_man_id"].ToString();
				int field = int.Parse(one["field"].ToString());
				Chara[] team_ary = chara.IsEnemy() ? _enemy_ary : _player_ary;
				// When the saved field index is held by a different character, this one came on
				// during the first half. It takes the current holder's formation and replaces it
				// in the team array and in _chara_list. On the player side the replaced character
				// is added to _first_half_only_player_list, and -1 entries skip this step.
				if (field >= 0 && team_ary[field] != chara) {
					// 前半に交代で入った選手
					Chara out_chara = team_ary[field];
					chara.Startup(this, out_chara.GetFormationData());
					team_ary[field] = chara;
					_chara_list[_chara_list.IndexOf(out_chara)] = chara;
					if (chara.IsEnemy() == false) {
						_first_half_only_player_list.Add(out_chara);
					}
				}
			}
			// 前半の交代
			SortedDictionary<int, MemberChange.ChangeData> change_log = new SortedDictionary<int, MemberChange.ChangeData>(MemberChange.GetChangeLog(chara_dict));
			// The change log is ordered by its integer keys and replaces any earlier reservations.
			// Half-time changes from member_change are appended after it, and ExeMemberChange
			// applies them at the second-half kick off.
			_member_change_reserve = new List<MemberChange.ChangeData>(change_log.Values);
			// ハーフタイムの交代（後半のキックオフで行う）
			if (a_dict.ContainsKey("member_change")) {
				foreach (object meta_obj in ((IDictionary<string, object>)a_dict["member_change"]).Values) {
					MemberChange.ChangeData data = new MemberChange.ChangeData();
					data.SetData_fromMetaObj((Dictionary<string, object>)meta_obj);
					_member_change_reserve.Add(data);
				}
			}
			_is_save_data = true;
		}

		private List<Chara> tmp_GetAllCharaList() {
			// Lists players and then enemies, bench included.
			List<Chara> list = new List<Chara>(_all_player_ary);
			list.AddRange(_all_enemy_ary);
			return list;
		}

		#endregion
		#region 試合の進行

		public override void UpdateAfter() {
			base.UpdateAfter();
			// Demos and commentary advance only after setup has finished.
			if (_is_setup) {
				UpdateDemo();
			}
		}

		/// <summary>
		/// イベントを追加
		/// </summary>
		public void PushEvent(EventNode a_node, int a_val = 0, Chara a_owner = null, params Chara[] a_param_chara_ary) {
			// Startup runs before the event is queued, and tmp_ExeEventList runs events in
			// first-in order.
			a_node.Startup(this, a_val, a_owner, a_param_chara_ary);
			_event_list.Add(a_node);
		}

		/// <summary>
		/// 試合（前半か後半）
		/// </summary>
		private IEnumerator Update_GameProc() {
			// 開始のフレームのコメンタリ消去を待つ
			yield return null;
			// The first half kicks off with player slot 10, the second half with enemy slot 10.
			yield return StartCoroutine(tmp_KickOff(_is_second_half ? _enemy_ary[10] : _player_ary[10]));
			while (_turn_cnt < HALF_TURN_NUM) {
				yield return StartCoroutine(tmp_TurnProc());
			}
			yield return StartCoroutine(tmp_EndHalf());
		}

		/// <summary>
		/// チュートリアルの試合（手動で1回だけの半分）
		/// </summary>
		private IEnumerator Update_GameProc_tutorial() {
			yield return StartCoroutine(Update_GameProc());
		}

		/// <summary>
		/// チュートリアルの案内（ボールを持つたびにコメンタリで操作を説明）
		/// </summary>
		private IEnumerator Update_GameProc_tutorial2() {
			Chara prev_ball_chara = null;
			while (_turn_cnt < HALF_TURN_NUM) {
				// Commentary fires once each time a new player-side character gets the ball, not
				// on every frame it holds it.
				if (GetBallChara() != null && GetBallChara() != prev_ball_chara && GetBallChara().IsEnemy() == false) {
					PlayCommentary("tutorial");
				}
				prev_ball_chara = GetBallChara();
				yield return null;
			}
		}

		/// <summary>
		/// デモプレイヤー（デモを順に再生する確認用）
		/// </summary>
		private IEnumerator Update_GameProc_DemoPlayer() {
			// Plays every demo in the list, one after another, each to its end.
			foreach (string demo_name in _demo_data_mgr.GetDemoNameList()) {
				yield return StartCoroutine(tmp_PlayDemoWait(demo_name, false));
			}
		}

		/// <summary>
		/// 運命デモプレイヤー（ドリブル勝負を繰り返して確認する）
		/// </summary>
		private IEnumerator Update_GameProc_DemoFatePlayer() {
			yield return StartCoroutine(tmp_KickOff(_player_ary[10]));
			// Repeats dribble battles against the opponent's slot 1 and never leaves this loop.
			while (true) {
				PushEvent(new EventNode_DlibbleBtl(), 0, GetBallChara(), GetTargetTeamAry(GetBallChara())[1]);
				yield return StartCoroutine(tmp_ExeEventList());
			}
		}

		/// <summary>
		/// デモを再生して終わるまで待つ
		/// </summary>
		private IEnumerator tmp_PlayDemoWait(string a_demo_name, bool a_is_rev) {
			LeagueDemoPlayer demo = _demo_data_mgr.CreateDemoPlayer(a_demo_name, a_is_rev);
			PlayDemo(demo);
			while (demo.IsEnd() == false) {
				yield return null;
			}
		}

		/// <summary>
		/// キックオフ（全員フォーメーションの位置へ）
		/// </summary>
		private IEnumerator tmp_KickOff(Chara a_kicker) {
			PlayCommentary("kick_off");
			// 予約した交代はキックオフの前に行う（その実況を出す）
			if (IsMemberChangeData()) {
				// A substitution can replace the kicker, so slot 10 of the kicker's team is looked
				// up again afterwards.
				ExeMemberChange();
				a_kicker = GetMyTeamAry(a_kicker)[10];
			}
			// Everyone returns to their formation position with stop count and command cleared.
			// Only then is the kicker moved to the center at (525, 340).
			foreach (Chara chara in _chara_list) {
				chara.SetPos(chara.GetFormationPos());
				chara.SetStopCnt(0);
				chara.SetCmdNode(null);
			}
			a_kicker.SetPos(new Vector2(FIELD_W * 0.5f, FIELD_H * 0.5f));
			SetBallChara(a_kicker);
			_is_first_move = true;
			// Clearing the reservation here stops tmp_TurnProc from starting a second kick off.
			_kick_off_req_chara = null;
			tmp_UpdateFieldMap();
			// The demo is mirrored when the kicker attacks toward x = 0.
			yield return StartCoroutine(tmp_PlayDemoWait("kick_off", IsDemoRev(a_kicker)));
		}

		/// <summary>
		/// 1ターン
		/// </summary>
		private IEnumerator tmp_TurnProc() {
			// 移動
			_turn_phase_no = 1;
			_move_cnt = 0.0f;
			List<Chara> defence_list = new List<Chara>();
			while (_move_cnt < MOVE_FRAME_MAX) {
				// メンバー交代の画面の間は止まる
				while (_member_change.IsOpen()) {
					yield return null;
				}
				// Each yield runs max(1, (int)_game_speed_rate) move frames, capped at
				// MOVE_FRAME_MAX. Rate 2.0 runs 2 frames per yield and finishes 24 frames in 12
				// yields, while rate 0.5 still runs 1.
				for (int i = 0; i < Mathf.Max(1, (int)_game_speed_rate) && _move_cnt < MOVE_FRAME_MAX; i++) {
					tmp_UpdateMove();
					_move_cnt += 1.0f;
				}
				// Contact is checked after each batch, and the first contact ends the move phase
				// early. Otherwise the phase ends after 24 frames with an empty list.
				defence_list = tmp_GetEncountCharaList(GetBallChara());
				if (defence_list.Count > 0) {
					break;
				}
				yield return null;
			}
			_is_first_move = false;

			// コマンド（前のターンのコマンドは消す）
			_turn_phase_no = 2;
			// Commands from the previous turn are wiped before new ones are chosen.
			foreach (Chara chara in _chara_list) {
				ResetCmdNode(chara);
			}
			Chara ball_chara = GetBallChara();
			// A keeper holding the ball is handled by its AI alone: no panel is shown and
			// tmp_PushCmdEvent is not called.
			if (ball_chara.IsKeeper()) {
				// キーパーはAIが蹴る
				ball_chara.GetCharaAI().Update_Event();
			} else {
				_cmd_ui_mgr.Clear();
				_cmd_ui_mgr.Reset();
				// The holder gets the offence panel when defenders made contact, and the normal
				// panel otherwise. Each defender then chooses in turn, nearest first.
				if (defence_list.Count > 0) {
					_cmd_ui_mgr.StartCmdPanel<CmdUIPanel_Offence>(ball_chara);
				} else {
					_cmd_ui_mgr.StartCmdPanel<CmdUIPanel_Normal>(ball_chara);
				}
				yield return StartCoroutine(tmp_WaitCmdSelect(ball_chara));
				foreach (Chara defence_chara in defence_list) {
					_cmd_ui_mgr.Clear();
					_cmd_ui_mgr.Reset();
					CmdUIPanel_Defence panel = _cmd_ui_mgr.GetFindPanel_AndPreStart<CmdUIPanel_Defence>();
					panel.SetStartParam_OffenceChara(ball_chara);
					panel.SetStartParam_DefenceCharaList(defence_list);
					panel.Start(defence_chara);
					yield return StartCoroutine(tmp_WaitCmdSelect(defence_chara));
				}
				tmp_PushCmdEvent(ball_chara, defence_list);
			}

			// イベント
			_turn_phase_no = 3;
			yield return StartCoroutine(tmp_ExeEventList());
			// A holder who cannot act after the events has its stop count reset.
			if (GetBallChara().IsAction() == false) {
				GetBallChara().SetStopCnt(0);
			}
			SetTurnCnt(_turn_cnt + 1);
			Update_ScoreBoard();
			// A goal during the events triggers a kick off, unless that was the last turn.
			if (_kick_off_req_chara != null && _turn_cnt < HALF_TURN_NUM) {
				yield return StartCoroutine(tmp_KickOff(_kick_off_req_chara));
			}
		}

		/// <summary>
		/// 移動の1フレーム（選手のAIと移動、チームの守備、ボール）
		/// </summary>
		private void tmp_UpdateMove() {
			foreach (Chara chara in _chara_list) {
				chara.Update();
			}
			foreach (TeamAI team_ai in _team_ai_ary) {
				team_ai.Update();
			}
			_ball.Update();
			tmp_UpdateFieldMap();
		}

		/// <summary>
		/// ボール保持者に接触した守備側（近い順に2人まで）
		/// </summary>
		private List<Chara> tmp_GetEncountCharaList(Chara a_ball_chara) {
			return tmp_GetNearTargetList(a_ball_chara, (Chara a_chara) => tmp_GetLength(a_chara._pos, a_ball_chara._pos), ENCOUNT_LENGTH);
		}

		/// <summary>
		/// コマンドの選択を待つ（自動選択か、手動ならパネルがタップされるまで）
		/// </summary>
		private IEnumerator tmp_WaitCmdSelect(Chara a_chara) {
			// Auto selection completes at once, while manual play waits one frame at a time for
			// the panel to finish.
			if (IsInputAutoSelect(a_chara)) {
				_cmd_ui_mgr.ExeAutoSelect(a_chara, IsEnableSPAction(a_chara.IsEnemy()));
			} else {
				while (_cmd_ui_mgr.IsEnd() == false) {
					yield return null;
				}
			}
			// パスとシュートはイベントで消費する
			CmdNode node = _cmd_ui_mgr.GetResultNode();
			// Pass and shoot nodes are stored here without taking stamina, while any other
			// non-null node pays stamina now. A null result clears the command.
			if (node != null && node.IsCmdTypeOR(CMD_TYPE.PASS, CMD_TYPE.SHOOT) == false) {
				a_chara.SetCmdNode_UseStamina(node);
			} else {
				a_chara.SetCmdNode(node);
			}
			_cmd_ui_mgr.Clear();
		}

		/// <summary>
		/// 選んだコマンドからイベントを作る
		/// </summary>
		private void tmp_PushCmdEvent(Chara a_ball_chara, List<Chara> a_defence_list) {
			CmdNode node = a_ball_chara.GetCmdNode();
			if (node == null) {
				return;
			}
			// The order of priority is shoot, then pass with a target, then a dribble battle if
			// anyone made contact, then a dribble move. A pass with no target and no contact
			// produces no event.
			if (node.IsCmdType(CMD_TYPE.SHOOT)) {
				PushEvent(new EventNode_Shoot(), 0, a_ball_chara);
			} else if (node.IsCmdType(CMD_TYPE.PASS) && node.GetTargetPassChara() != null) {
				PushEvent(new EventNode_PassStart(node.IsCmdType(CMD_TYPE.HI_PASS), a_ball_chara, node.GetTargetPassChara(), node.IsCmdType(CMD_TYPE.PASS_AND_GO)), 0, a_ball_chara);
			} else if (a_defence_list.Count > 0) {
				PushEvent(new EventNode_DlibbleBtl(), 0, a_ball_chara, a_defence_list.ToArray());
			} else if (node.IsCmdType(CMD_TYPE.DRIBBLE_MOVE)) {
				// ドリブルで上下に動く
				CmdNode_DribbleMove.MOVE_TYPE move_type = ((CmdNode_DribbleMove)node).GetMoveType();
				// UP moves y by -120 and DOWN by +120, while x moves 120 toward the attacked goal.
				// y is clamped to 20..660.
				float y = move_type == CmdNode_DribbleMove.MOVE_TYPE.UP ? -120.0f : (move_type == CmdNode_DribbleMove.MOVE_TYPE.DOWN ? 120.0f : 0.0f);
				a_ball_chara.SetTergetPos(new Vector2(a_ball_chara._pos.x + a_ball_chara.GetGoalDir_X(120.0f), Mathf.Clamp(a_ball_chara._pos.y + y, 20.0f, FIELD_H - 20.0f)));
			}
		}

		/// <summary>
		/// イベントを順に実行する
		/// </summary>
		private IEnumerator tmp_ExeEventList() {
			while (_event_list.Count > 0) {
				// Events are taken from the front of the list, one at a time.
				EventNode node = _event_list[0];
				_event_list.RemoveAt(0);

				node.onStartupEvent();
				node.OnPlayEncountDemo();
				yield return StartCoroutine(tmp_PlayEventDemo(node));

				_cmd_ui_mgr.Clear();
				_cmd_ui_mgr.Reset();
				// The input wait ends once the panel list is empty or input has finished, so
				// events without input go on at once.
				node.StartupUserInput();
				while (_cmd_ui_mgr.IsPanelEmpty() == false && _cmd_ui_mgr.IsEnd() == false) {
					yield return null;
				}

				int insert_idx = _event_list.Count;
				// Pending events are set aside while OnExeEvent runs and are appended again
				// afterwards, so any events it pushes run first. For example, with [A, B], if A
				// pushes C the list becomes [C, B].
				List<EventNode> rest_list = new List<EventNode>(_event_list);
				_event_list.Clear();
				node.OnExeEvent();
				// イベント中に追加されたイベントを先に行う
				_event_list.AddRange(rest_list);

				node.onStartupResultDemo();
				node.OnPlayResultDemo();
				yield return StartCoroutine(tmp_PlayEventDemo(node));
				// The node may ask for one character's command to be cleared after its result
				// demo.
				if (node.GetReqCmdNodeClear() != null) {
					ResetCmdNode(node.GetReqCmdNodeClear());
				}
				node.OnPlayEnd();
				// ボールを持つチームの行動が続けばコンボ
				_action_point_obj.AddActionCombo(GetBallChara());
				// After a goal the remaining events are dropped, so the kick off can follow.
				if (_kick_off_req_chara != null) {
					_event_list.Clear();
				}
			}
		}

		/// <summary>
		/// イベントのデモを順に再生する
		/// </summary>
		private IEnumerator tmp_PlayEventDemo(EventNode a_node) {
			// The node's demo list is consumed: each demo is removed before it plays, so a node's
			// demos play only once.
			List<LeagueDemoPlayer> demo_list = a_node.GetDemoList();
			while (demo_list.Count > 0) {
				LeagueDemoPlayer demo = demo_list[0];
				demo_list.RemoveAt(0);
				PlayDemo(demo);
				while (demo.IsEnd() == false) {
					yield return null;
				}
			}
		}

		/// <summary>
		/// 半分の終わり（前半は途中経過を送ってハーフタイムの編成から後半へ、後半は同点ならPK戦、結果を送ってリザルトへ）
		/// </summary>
		private IEnumerator tmp_EndHalf() {
			PlayCommentary("half_end");
			yield return StartCoroutine(tmp_PlayDemoWait("half_end", false));
			// Only a non-tutorial first half goes to half time. A tutorial ends after one half,
			// the same way a second half does.
			if (IsTutorial() == false && _is_second_half == false) {
				// 予約した交代は後半から
				if (IsMemberChangeData()) {
					ExeMemberChange();
				}
				// ハーフタイムの編成へ今のメンバー（フィールドはデッキの並びに）を渡す
				Team.HarfTimeEditManager.SetMatchMember(_load_player_data_list, _player_ary.Select((Chara a_chara) => a_chara.GetCharaData()).Reverse().ToList(), _player_ary[0].GetFormationData().GetFormationId());
				// With _is_halftime_skip the match scene reloads directly instead of going to the
				// half-time scene.
				FadeManager.GetInstance().LoadLevel(_is_halftime_skip ? GetSceneName() : "league_game_halftime", 0.0f, 0.0f);
				yield break;
			}
			// A draw goes to penalties, and PkManager.Play runs to its end before the result scene
			// loads.
			if (_score_1p == _score_2p) {
				_pk_manager = new PkManager();
				yield return StartCoroutine(_pk_manager.Play(this));
				if (IsTutorial() == false) {
					// PK戦の結果はシーンの終了を待たずに送る
					tmp_EndSecondHalfGame();
					// Outside the tutorial, after tmp_EndSecondHalfGame this waits for
					// _http_loader and stores the LeagueGame2 response as the result data.
					while (_http_loader.IsCmpAll() == false) {
						yield return null;
					}
					League.StdLeagueResult.SetLeagueResultDBData(_http_loader.GetResponceData("LeagueGame2"));
				}
			}
			FadeManager.GetInstance().LoadLevel("league2_result", 0.0f, 0.0f);
		}

		#endregion
		#region デモ

		[SerializeField] private GameObject _ui_item;					// デモのUI（デモのオブジェクトとゲージの親）
		[SerializeField] private GameObject[] _commentary_obj;			// コメンタリ（左・右）
		[SerializeField] private GameObject _commentary_mask_panel;

		private LeagueDemoDataMgr _demo_data_mgr = new LeagueDemoDataMgr();
		private LeagueDemoPlayer _now_demo;
		private List<DEMO_DEL_DATA> _demo_del_data_list = new List<DEMO_DEL_DATA>();
		private Texture2D[] _demo_core_tex_ary;
		private CharaGauge2[] _chara_gauge_demo = new CharaGauge2[2];

		private List<SE_DATA> _se_data_list = new List<SE_DATA>();
		private List<string> _core_se_name_list = new List<string>();		// 通常デモと試合のSE
		private Dictionary<string, List<string>> _skill_se_name_map = new Dictionary<string, List<string>>();	// 必殺デモ → そのSE
		private bool _enable_se;
		private bool _enable_voice;

		private int[] _commentary_cnt_ary = new int[2];
		private int[] _commentary_chara_id_ary = new int[2];
		private int _commentary_type;
		private Dictionary<string, object> _chara_comment_data;		// 実況キャラID → イベント → 台詞の並び
		/// <summary>
		/// Counts lines played across all event keys, which lets PlayCommentary rotate through the
		/// available lines.
		/// </summary>
		private int _commentary_play_cnt;

		public LeagueDemoDataMgr GetDemoDataMgr() {
			return _demo_data_mgr;
		}

		public GameObject GetUIItem() {
			return _ui_item;
		}

		/// <summary>
		/// デモのゲージ（0:1P側 1:2P側）
		/// </summary>
		public CharaGauge2 GetCharaGaugeDemo(int a_no) {
			return _chara_gauge_demo[a_no];
		}

		/// <summary>
		/// デモの更新（毎フレーム：再生中のデモを試合の速さで進め、削除待ちのデモを消し、コメンタリを消す）
		/// </summary>
		public void UpdateDemo() {
			if (_now_demo != null) {
				_now_demo.Update(_game_speed_rate);
			}
			DeleteDemo_funeral();
			UpdateCommentary();
		}

		/// <summary>
		/// 入力待ちのデモを再生（コマンドを選ぶ間、その場面を出しておく）
		/// </summary>
		public void PlayInputDemo(string a_name, bool a_rev, Chara[] a_charas_1p, Chara[] a_charas_2p) {
			LeagueDemoPlayer demo = _demo_data_mgr.CreateDemoPlayer(a_name, a_rev);
			// Each character is added to its side in array order; a null array adds nothing.
			if (a_charas_1p != null) {
				foreach (Chara chara in a_charas_1p) {
					demo.SetDemo_1P(chara);
				}
			}
			if (a_charas_2p != null) {
				foreach (Chara chara in a_charas_2p) {
					demo.SetDemo_2P(chara);
				}
			}
			PlayDemo(demo);
		}

		#endregion
		#region SE

		public void AddCoreSeName(string a_se_id) {
			// Duplicates are ignored.
			if (IsCoreSeName(a_se_id) == false) {
				_core_se_name_list.Add(a_se_id);
			}
		}

		public bool IsCoreSeName(string a_se_id) {
			return _core_se_name_list.Contains(a_se_id);
		}

		/// <summary>
		/// 必殺デモ（デモIDの末尾"_00"を除いたもの）のSEを登録
		/// </summary>
		public void AddSkillSeNameMap(string a_skill_demo_id, string a_se_id) {
			if (_skill_se_name_map.ContainsKey(a_skill_demo_id) == false) {
				_skill_se_name_map[a_skill_demo_id] = new List<string>();
			}
			// The list for each demo id holds each SE only once.
			if (_skill_se_name_map[a_skill_demo_id].Contains(a_se_id) == false) {
				_skill_se_name_map[a_skill_demo_id].Add(a_se_id);
			}
		}

		/// <summary>
		/// 試合のSEマスタを読んで、そのSEを読み込む（読めなければ false）
		/// </summary>
		public bool LoadLeagueSeDataM() {
			int error_id;
			string text = TextUtil.LoadTextFile_Cryptography(Common.GetLocalInstallFilePath("db/league_se_data_m.dat"), "YOUR_16CHAR_KEY_", out error_id);
			// Any nonzero error while reading the file makes the whole load fail with nothing
			// registered.
			if (error_id != 0) {
				return false;
			}
			// Every row's se_id becomes a core SE and is loaded with LoadSe(se_id, 1).
			foreach (KeyValuePair<string, object> row in Common.JsonData2DictionaryEx(LitJson.JsonMapper.ToObject(text))) {
				string se_id = ((Dictionary<string, object>)row.Value)["se_id"].ToString();
				AddCoreSeName(se_id);
				LoadSe(se_id, 1);
			}
			return true;
		}

		/// <summary>
		/// 試合に出るキャラの必殺技のデモのSEを読み込む
		/// </summary>
		public void InitLeagueSe() {
			foreach (Chara chara in tmp_GetAllCharaList()) {
				foreach (SkillDataActive skill_data in chara.GetActiveTypeSkillList()) {
					// Demo names are read by index until one comes back empty.
					for (int i = 0; skill_data.GetDemoName(i) != string.Empty; i++) {
						string demo_id = _demo_data_mgr.GetCmdDataId(skill_data.GetDemoName(i));
						// Only command ids that start with sp_ map to a skill key, with the last
						// three characters dropped, so sp_x_00 becomes sp_x. The SE lists
						// registered for that key are then loaded.
						string skill_demo_id = (demo_id.IndexOf("sp_") == 0) ? demo_id.Substring(0, demo_id.Length - 3) : string.Empty;
						if (_skill_se_name_map.ContainsKey(skill_demo_id) == false) {
							continue;
						}
						foreach (string se_id in _skill_se_name_map[skill_demo_id]) {
							LoadSe(se_id);
						}
					}
				}
			}
		}

		#endregion
		#region コメンタリ

		/// <summary>
		/// 実況キャラの台詞（実況キャラID → イベント名 → 台詞の並び）
		/// </summary>
		public void SetCharaCommentData(Dictionary<string, object> a_comment_data) {
			_chara_comment_data = a_comment_data;
		}

		/// <summary>
		/// イベントの台詞を左右の実況キャラの台詞から順に1つ選んで出す
		/// </summary>
		public void PlayCommentary(string a_event_key) {
			List<int> no_list = new List<int>();
			List<string> msg_list = new List<string>();
			for (int i = 0; i < _commentary_chara_id_ary.Length; i++) {
				string chara_key = _commentary_chara_id_ary[i].ToString();
				// Commentators without an entry, or without lines for this event, are skipped.
				if (_chara_comment_data.ContainsKey(chara_key) == false) {
					continue;
				}
				Dictionary<string, object> event_dict = (Dictionary<string, object>)_chara_comment_data[chara_key];
				if (event_dict.ContainsKey(a_event_key) == false) {
					continue;
				}
				// Lines are pooled left first, then right, each with its panel number.
				foreach (object msg in (List<object>)event_dict[a_event_key]) {
					no_list.Add(i);
					msg_list.Add(msg.ToString());
				}
			}
			if (msg_list.Count <= 0) {
				return;
			}
			// The shared counter picks the line. With 2 left and 3 right lines (5 in all) and a
			// counter of 7, 7 % 5 = 2 picks the right side's first line.
			int idx = _commentary_play_cnt % msg_list.Count;
			_commentary_play_cnt++;
			SetCommentary(no_list[idx], msg_list[idx], 1, -1);
		}

		#endregion
		#region フォーメーション

		/// <summary>
		/// チームのフォーメーションの11か所（0:GK～10:最前線のFW）
		/// フォーメーションは試合情報（league_game_data）の formation_id_1p / formation_id_2p
		/// </summary>
		public FormationData[] GetFormationPosAry_Test(bool a_is_atk_right, bool a_is_enemy) {
			IDictionary<string, object> game_data = (IDictionary<string, object>)_exe_start_league_res["league_game_data"];
			// The formation id comes from formation_id_1p or formation_id_2p in league_game_data,
			// which must be present in the start response.
			int formation_id = int.Parse(game_data[a_is_enemy ? "formation_id_2p" : "formation_id_1p"].ToString());
			FormationMasterData.NODE node = GameMgr.GetInstance().GetFormationMasterData().GetFormationDataNode(formation_id);

			FormationData[] formation_ary = new FormationData[11];
			for (int i = 0; i < formation_ary.Length; i++) {
				// Slots are passed to FormationData numbered 1 to 11, and each one is built for
				// the given attack direction.
				formation_ary[i] = new FormationData(node, i + 1, a_is_atk_right);
			}
			return formation_ary;
		}

		#endregion
	}
}
