/*
 * Models one player during a match: its character data, abilities scaled by condition, stamina,
 * movement, command results and choice of pass targets. SetData fills the data and full stamina.
 * Startup stores the formation slot and builds the position AI that matches it. Update then runs
 * that AI each frame and steps _pos toward _target_pos, which the AI keeps setting. Derived
 * classes supply IsEnemy, which sets the team id, the attacking direction and which side counts as
 * opponents. Fan, shot and command counts add up over the match and are never reset here.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLib;

namespace LeagueGame2 {
	/// <summary>
	/// 選手
	/// </summary>
	public abstract class Chara {
		/// <summary>
		/// 試合に出た半分（フラグ）
		/// </summary>
		public enum PLAY_GAME_FLAG {
			_1P_PLAY = 1 << 0,		// 前半
			_2P_PLAY = 1 << 1,		// 後半
		};

		/// <summary>
		/// パス相手の条件（フラグ）
		/// </summary>
		public enum PASS_FLG {
			/// <summary>
			/// With NONE, GetPassListEx applies only its base filters: self, keeper, distance and
			/// marking.
			/// </summary>
			NONE = 0,
			FRONT = 1 << 0,			// 自分より前
			SHOOT_RANGE = 1 << 1,	// シュートが届く
		};

		/// <summary>
		/// Used on both axes by GetClampFieldPos, so x stays in [20, FIELD_W - 20] and y in [20,
		/// FIELD_H - 20].
		/// </summary>
		private const float FIELD_MARGIN = 20.0f;			// 移動先をフィールドの端から離す
		/// <summary>
		/// IsShootRange compares it squared against the squared distance to the goal being
		/// attacked.
		/// </summary>
		private const float SHOOT_RANGE = 300.0f;			// シュートが届くゴールからの距離
		private const float PASS_LENGTH = 500.0f;			// パスが届く距離
		/// <summary>
		/// A receiver is dropped if the circle count around them, asked with the other side's flag,
		/// is above zero.
		/// </summary>
		private const float PASS_FREE_LENGTH = 60.0f;		// この距離に相手がいなければパスを受けられる
		/// <summary>
		/// Measured as |x - goal x| from the attacked goal, while the y limits below are fixed
		/// field values.
		/// </summary>
		private const float PENALTY_AREA_W = 165.0f;		// ペナルティエリアの奥行き
		private const float PENALTY_AREA_Y_MIN = 140.0f;
		private const float PENALTY_AREA_Y_MAX = 540.0f;
		private const float BTL_WARP_LENGTH = 50.0f;		// ドリブル勝負のあと前へ出る距離
		/// <summary>
		/// For example, a stamina stat of 8 gives a maximum of 80.
		/// </summary>
		private const int STAMINA_SCALE = 10;				// スタミナの能力値からスタミナ最大値へ

		/// <summary>
		/// Written every frame by Update and directly by SetPos; other classes read it as the
		/// player's current position.
		/// </summary>
		public Vector2 _pos;
		public FormationData _formation_data;

		protected LeagueGame2 _league;
		protected StdChara.CharaDataEx _chara_data;
		protected CharaAI _chara_ai;
		/// <summary>
		/// Update moves _pos toward this point; SetPos sets both so the player stands still.
		/// </summary>
		protected Vector2 _target_pos;
		protected List<SkillDataActive> _active_skill_list = new List<SkillDataActive>();
		protected CmdNode _cmd_node;
		/// <summary>
		/// Compared by reference in SetCmdSuccess, so repeated calls for the same node count once.
		/// </summary>
		protected CmdNode _cmd_success_node;		// 成否を記録したコマンド
		protected bool _is_cmd_success;
		protected int _cmd_cnt;						// 成否を記録したコマンドの数
		protected int _cmd_success_cnt;
		protected int _stamina;
		protected int _condition;					// コンディション（0～100）
		/// <summary>
		/// While above zero, Update only counts it down; the AI and movement are skipped.
		/// </summary>
		protected int _stop_cnt;					// 硬直の残りフレーム
		protected int _fan;
		protected int _shoot_cnt;
		protected int _shoot_success_cnt;
		protected int _play_game;					// PLAY_GAME_FLAG
		protected Sprite _head_sprite;
		protected Sprite _icon_sprite;
		protected List<Texture2D> _uniform_tex_list;
		protected Texture2D _cut_in_tex;

		public int member_index { get; set; }
		// メンバー交代の記録（交代していなければ -1）
		public int exchange_order { get; set; } = -1;
		public int exchange_bench { get; set; } = -1;
		public int exchange_field { get; set; } = -1;
		public int exchange_stamina { get; set; }
		public string exchange_time { get; set; } = string.Empty;
		public string exchange_chara_man_id { get; set; } = string.Empty;

		public abstract bool IsEnemy();

		/// <summary>
		/// Sets only the league; Startup sets it again, so a player can be placed without calling
		/// Init.
		/// </summary>
		public void Init(LeagueGame2 a_league) {
			_league = a_league;
		}

		/// <summary>
		/// キャラデータ（スタミナは満タン、使えるアクティブスキルを集める）
		/// </summary>
		public void SetData(StdChara.CharaDataEx a_chara_data) {
			_chara_data = a_chara_data;
			_condition = a_chara_data.GetCondition();
			_stamina = GetStaminaMax();
			// Cleared first so calling SetData again does not add the same skills twice; only
			// skills with an id of 0 or more that are active and usable are kept.
			_active_skill_list.Clear();
			foreach (SkillData skill in a_chara_data._lern_skill) {
				if (skill._skill_id >= 0 && skill.IsActive && skill.IsUse) {
					_active_skill_list.Add(skill);
				}
			}
		}

		/// <summary>
		/// フォーメーションの位置に付く（ポジションのAIを作る）
		/// </summary>
		public void Startup(LeagueGame2 a_league, FormationData a_formation_data) {
			_league = a_league;
			_formation_data = a_formation_data;
			// Each listed position type gets its own AI; FW and any type not listed fall to the
			// default FW AI.
			switch (GetPositionType()) {
			case POSITION_TYPE.GK:		_chara_ai = new CharaAI_GK(); break;
			case POSITION_TYPE.DF_CB:	_chara_ai = new CharaAI_DF_CB(); break;
			case POSITION_TYPE.DF_SB:	_chara_ai = new CharaAI_DF_SB(); break;
			case POSITION_TYPE.DF:		_chara_ai = new CharaAI_DF(); break;
			case POSITION_TYPE.MF_DMF:	_chara_ai = new CharaAI_MF_DMF(); break;
			case POSITION_TYPE.MF_OMF:	_chara_ai = new CharaAI_MF_OMF(); break;
			case POSITION_TYPE.MF_SMF:	_chara_ai = new CharaAI_MF_SMF(); break;
			case POSITION_TYPE.MF:		_chara_ai = new CharaAI_MF(); break;
			case POSITION_TYPE.FW_CF:	_chara_ai = new CharaAI_FW_CF(); break;
			case POSITION_TYPE.FW_WG:	_chara_ai = new CharaAI_FW_WG(); break;
			default:					_chara_ai = new CharaAI_FW(); break;
			}
			// Must run after _formation_data is set, because the AI's Startup reads the formation
			// position for its base position.
			_chara_ai.Startup(a_league, this);
		}

		/// <summary>
		/// 移動の1フレーム（硬直中は何もしない、AIのあと目標へ進む）
		/// </summary>
		public void Update() {
			// While stopped, both the AI and movement are skipped, so a count of 3 freezes the
			// player for exactly 3 frames.
			if (_stop_cnt > 0) {
				_stop_cnt--;
				return;
			}
			_chara_ai.Update();

			// ドリブルが高いほど速く、スタミナがピンチだと遅い
			float speed = 3.0f + GetDribble() * 0.02f;
			if (IsStaminaPinch()) {
				speed *= 0.7f;
			}
			Vector2 vec = _target_pos - _pos;
			float length = vec.magnitude;
			// Snaps to the target when it is within one step, so the player does not overshoot; as
			// long as speed is positive, a zero length takes this branch and never reaches the
			// division.
			_pos = (length <= speed) ? _target_pos : _pos + vec * (speed / length);
		}

		#region データ

		public StdChara.CharaDataEx GetCharaData() {
			return _chara_data;
		}

		public int GetManId() {
			return _chara_data._man_id;
		}

		public int GetCharaId() {
			return _chara_data._chara_id;
		}

		public int GetPose() {
			return _chara_data._pose;
		}

		public int GetCostume() {
			return _chara_data._costume;
		}

		public string GetName() {
			return _chara_data._name;
		}

		public int GetTeamId() {
			// Team 0 is the player's own side and 1 the enemy; this value indexes the league's
			// team strategy.
			return IsEnemy() ? 1 : 0;
		}

		public int GetUniformId() {
			return _chara_data.GetUniformId();
		}

		/// <summary>
		/// ユニフォームがチーム共通（コア）のテクスチャか
		/// </summary>
		public bool IsUniformCoreTexture() {
			// Uniform id 0 selects the shared team texture.
			return GetUniformId() == 0;
		}

		public void SetUniformTextureList(List<Texture2D> a_tex_list) {
			_uniform_tex_list = a_tex_list;
		}

		public void SetHeadSprite(Sprite a_sprite) {
			_head_sprite = a_sprite;
		}

		public void SetIconSprite(Sprite a_sprite) {
			_icon_sprite = a_sprite;
		}

		/// <summary>
		/// カットイン（試合の読み込みでキャッシュに落としたもの、相手の普段着は 99）
		/// </summary>
		public Texture2D GetCutInTex() {
			// Loaded once and then cached; an enemy in costume 0 uses costume 99. For example,
			// chara 12, pose 1, costume 3 gives the asset name chara_0012_cutin_0103.
			if (_cut_in_tex == null) {
				int costume = (IsEnemy() && GetCostume() == 0) ? 99 : GetCostume();
				string name = string.Format("chara_{0:D4}_cutin_{1:D2}{2:D2}", GetCharaId(), GetPose(), costume);
				AssetBundle bundle = AssetBundle.LoadFromFile(CacheMgr.GetInstance().GetFilePath(string.Format("chara/{0:D4}/{1}", GetCharaId(), name)));
				_cut_in_tex = bundle.LoadAsset<Texture2D>(name);
				// Unload(false) frees the bundle but keeps the loaded texture, so the cached
				// reference stays valid.
				bundle.Unload(false);
			}
			return _cut_in_tex;
		}

		public void AddFan(int a_num) {
			_fan += a_num;
		}

		public int GetFan() {
			return _fan;
		}

		/// <summary>
		/// シュート数（途中経過の読み込みでは決まった数も）
		/// </summary>
		public void AddShootCnt(int a_cnt = 1, int a_success_cnt = 0) {
			// By default this adds one shot and no goals; restoring a match in progress passes
			// both counts.
			_shoot_cnt += a_cnt;
			_shoot_success_cnt += a_success_cnt;
		}

		public void AddShootSuccessCnt() {
			_shoot_success_cnt++;
		}

		public int GetShootCnt() {
			return _shoot_cnt;
		}

		public int GetShootSuccessCnt() {
			return _shoot_success_cnt;
		}

		public void SetPlayGame(PLAY_GAME_FLAG a_flag) {
			// Bits are OR-ed in, so playing both halves gives 1 | 2 = 3.
			_play_game |= (int)a_flag;
		}

		public int GetPlayGame() {
			return _play_game;
		}

		#endregion
		#region 能力

		/// <summary>
		/// 能力値（コンディション 100 でそのまま、0 で 8 割）
		/// </summary>
		private int tmp_GetParam(StdChara.PARAM_TYPE a_type) {
			// Uses integer math, with condition between 0 and 100. Param 100 gives 100 at
			// condition 100 and 80 at condition 0; param 57 at condition 50 gives 57 * 450 / 500 =
			// 51 after truncation.
			return _chara_data._param[(int)a_type] * (400 + _condition) / 500;
		}

		public int GetShoot() {
			return tmp_GetParam(StdChara.PARAM_TYPE.PARAM_SHOOT);
		}

		public int GetDribble() {
			return tmp_GetParam(StdChara.PARAM_TYPE.PARAM_DRIBBLE);
		}

		public int GetPass() {
			return tmp_GetParam(StdChara.PARAM_TYPE.PARAM_PASS);
		}

		public int GetTec() {
			return tmp_GetParam(StdChara.PARAM_TYPE.PARAM_TECHNIC);
		}

		public int GetStamina() {
			return _stamina;
		}

		public void SetStamina(int a_stamina) {
			_stamina = a_stamina;
		}

		public int GetStaminaMax() {
			return _chara_data._stamina * STAMINA_SCALE;
		}

		/// <summary>
		/// 消費スタミナ（チームのスタミナ倍率をかける）
		/// </summary>
		public int GetCalcUseStamina(int a_base) {
			// Scales by the league's stamina rate for this team and truncates; for example, a base
			// of 30 at rate 1.5 gives 45.
			return (int)(a_base * _league.GetStaminaRate(IsEnemy()));
		}

		public void UseStamina(int a_val) {
			// Stamina is floored at 0, so a cost larger than what is left only empties it.
			_stamina = Mathf.Max(_stamina - a_val, 0);
		}

		/// <summary>
		/// スタミナが残り1/4以下
		/// </summary>
		public bool IsStaminaPinch() {
			// Compares with integers instead of dividing: with a maximum of 80, the player is in
			// pinch at 20 or below.
			return _stamina * 4 <= GetStaminaMax();
		}

		public List<SkillDataActive> GetActiveTypeSkillList() {
			return _active_skill_list;
		}

		/// <summary>
		/// 指定した種別のスキルをスタミナが足りて使えるか
		/// </summary>
		public bool IsUseSkill_Ok(params SkillDataActive.SKILL_TYPE[] a_type_ary) {
			foreach (SkillDataActive skill in _active_skill_list) {
				// A skill qualifies if its type is in the given array and the current stamina
				// covers its scaled cost; an empty array always returns false.
				if (System.Array.IndexOf(a_type_ary, (SkillDataActive.SKILL_TYPE)skill.GetSkillType()) >= 0 && _stamina >= GetCalcUseStamina(skill.GetSkillStaminaCost())) {
					return true;
				}
			}
			return false;
		}

		#endregion
		#region コマンド

		public CmdNode GetCmdNode() {
			return _cmd_node;
		}

		public void SetCmdNode(CmdNode a_node) {
			_cmd_node = a_node;
		}

		/// <summary>
		/// コマンドを設定してスタミナを払う
		/// </summary>
		public void SetCmdNode_UseStamina(CmdNode a_node) {
			SetCmdNode(a_node);
			// Stamina is paid when the command is set, not when it succeeds.
			UseStamina(a_node.GetUseVal());
		}

		/// <summary>
		/// 今のコマンドの成否（同じコマンドで何度呼ばれても1回と数え、最後の成否にする）
		/// </summary>
		public void SetCmdSuccess(bool a_is_success) {
			// Trace: the first call for node A with true gives count 1 and success 1. A second
			// call for A with false undoes the earlier success, leaving success 0. Only the last
			// result for a node stays counted. The check on _cmd_cnt covers the very first call,
			// when both nodes may still be null.
			if (_cmd_success_node != _cmd_node || _cmd_cnt == 0) {
				_cmd_success_node = _cmd_node;
				_cmd_cnt++;
			} else if (_is_cmd_success) {
				_cmd_success_cnt--;
			}
			_is_cmd_success = a_is_success;
			if (a_is_success) {
				_cmd_success_cnt++;
			}
		}

		/// <summary>
		/// この試合のコマンドの成功率（％）
		/// </summary>
		public int GetCmdSuccessPer() {
			// Integer percent, so 2 successes out of 3 gives 66; with no commands it returns 0
			// instead of dividing by zero.
			return (_cmd_cnt > 0) ? _cmd_success_cnt * 100 / _cmd_cnt : 0;
		}

		public CharaAI GetCharaAI() {
			return _chara_ai;
		}

		#endregion
		#region 状態

		/// <summary>
		/// 硬直させる（フレーム数）
		/// </summary>
		public void SetStopCnt(int a_cnt) {
			_stop_cnt = a_cnt;
		}

		/// <summary>
		/// 動ける（硬直していない）
		/// </summary>
		public bool IsAction() {
			return _stop_cnt <= 0;
		}

		public bool IsBall() {
			// A reference comparison with the league's current ball holder.
			return _league.GetBallChara() == this;
		}

		public bool IsTeamBall() {
			Chara ball_chara = _league.GetBallChara();
			// False when no one holds the ball.
			return ball_chara != null && ball_chara.IsEnemy() == IsEnemy();
		}

		public bool IsKeeper() {
			return GetPositionCategory() == POSITION_CATEGORY.GK;
		}

		public FormationData GetFormationData() {
			return _formation_data;
		}

		public POSITION_TYPE GetPositionType() {
			return _formation_data.GetPositionType();
		}

		public POSITION_CATEGORY GetPositionCategory() {
			switch (_formation_data.ToStdCharaPosition()) {
			case StdChara.POSITION.FW:	return POSITION_CATEGORY.FW;
			case StdChara.POSITION.MF:	return POSITION_CATEGORY.MF;
			case StdChara.POSITION.DF:	return POSITION_CATEGORY.DF;
			case StdChara.POSITION.GK:	return POSITION_CATEGORY.GK;
			}
			// Any position that is not FW, MF, DF or GK maps to NONE.
			return POSITION_CATEGORY.NONE;
		}

		#endregion
		#region 位置

		public void SetPos(Vector2 a_pos) {
			_pos = a_pos;
			_target_pos = a_pos;
		}

		public void SetTergetPos(Vector2 a_pos) {
			_target_pos = a_pos;
		}

		/// <summary>
		/// ドリブル勝負のあと、ボールを持った選手を攻める方へ少し出す
		/// </summary>
		public void SetPos_BtlWarp() {
			// The player moves 50 units toward the goal being attacked, and the result is clamped
			// inside the field margin.
			SetPos(GetClampFieldPos(new Vector2(_pos.x + GetGoalDir_X(BTL_WARP_LENGTH), _pos.y)));
		}

		/// <summary>
		/// 攻める方向へ a_val（右へ攻めるなら +a_val）
		/// </summary>
		public float GetGoalDir_X(float a_val) {
			// Trace: when IsAtkRight is true, a player who is not an enemy gets +a_val and an
			// enemy gets -a_val; when it is false, the signs swap.
			return (_league.IsAtkRight() == IsEnemy()) ? -a_val : a_val;
		}

		/// <summary>
		/// a_pos が自分から a_dir の方向にあるか
		/// </summary>
		public bool IsDir(Vector2 a_pos, Vector2 a_dir) {
			// Uses the dot product of the offset and the direction; a point exactly to the side
			// returns false.
			return (a_pos.x - _pos.x) * a_dir.x + (a_pos.y - _pos.y) * a_dir.y > 0.0f;
		}

		/// <summary>
		/// 攻める方向の位置（0:自陣ゴール～1:相手ゴール）
		/// </summary>
		public float GetCalcFieldNormalizeX(float a_x) {
			float x = LeagueGame2.GetMapX(a_x);
			// The mapped x from GetMapX is mirrored when this player attacks toward smaller x.
			return (GetGoalDir_X(1.0f) > 0.0f) ? x : 1.0f - x;
		}

		public Vector2 GetFormationPos() {
			return _formation_data.GetPos();
		}

		/// <summary>
		/// フォーメーションの位置を攻める方向へ a_offset_x 出し、縦はセンターからの開きを a_rate_y 倍
		/// </summary>
		public Vector2 GetFormationPos_Offset(float a_offset_x, float a_rate_y) {
			Vector2 pos = GetFormationPos();
			pos.x += GetGoalDir_X(a_offset_x);
			// The y spread from the centre line is scaled; a player 100 above the centre with
			// a_rate_y of 0.5 ends up 50 above it.
			pos.y = LeagueGame2.FIELD_H * 0.5f + (pos.y - LeagueGame2.FIELD_H * 0.5f) * a_rate_y;
			return GetClampFieldPos(pos);
		}

		/// <summary>
		/// フィールドの端から離した位置
		/// </summary>
		public static Vector2 GetClampFieldPos(Vector2 a_pos) {
			return new Vector2(Mathf.Clamp(a_pos.x, FIELD_MARGIN, LeagueGame2.FIELD_W - FIELD_MARGIN), Mathf.Clamp(a_pos.y, FIELD_MARGIN, LeagueGame2.FIELD_H - FIELD_MARGIN));
		}

		/// <summary>
		/// シュートが届く位置にいる
		/// </summary>
		public bool IsShootRange() {
			// Compares squared distances, so no square root is needed.
			return Common.GetCalcPointLengthSqr(_pos, _league.GetGoalPos(this)) <= SHOOT_RANGE * SHOOT_RANGE;
		}

		#endregion
		#region パス

		/// <summary>
		/// パスを出せる味方（a_base_list がなければチーム全員から、自分とGK、届かない・相手に付かれている味方を除く）
		/// </summary>
		public List<Chara> GetPassListEx(List<Chara> a_base_list, PASS_FLG a_flg) {
			List<Chara> list = new List<Chara>();
			Vector2 front_dir = new Vector2(GetGoalDir_X(1.0f), 0.0f);
			// Filters are applied in order: self and keepers, then distance over 500, then any
			// opponent within 60 of the receiver, then the optional FRONT and SHOOT_RANGE flags.
			foreach (Chara chara in (a_base_list != null ? a_base_list.ToArray() : _league.GetMyTeamAry(this))) {
				if (chara == this || chara.IsKeeper()) {
					continue;
				}
				if (Common.GetCalcPointLengthSqr(_pos, chara._pos) > PASS_LENGTH * PASS_LENGTH) {
					continue;
				}
				if (_league.GetCntChara_FromCircle(chara._pos, PASS_FREE_LENGTH, !IsEnemy()) > 0) {
					continue;
				}
				// FRONT means only the x direction of attack, so the receiver must be strictly
				// ahead in x.
				if ((a_flg & PASS_FLG.FRONT) != 0 && IsDir(chara._pos, front_dir) == false) {
					continue;
				}
				if ((a_flg & PASS_FLG.SHOOT_RANGE) != 0 && chara.IsShootRange() == false) {
					continue;
				}
				list.Add(chara);
			}
			return list;
		}

		/// <summary>
		/// コーナーキックで蹴れる味方（相手ゴールのペナルティエリアにいる、a_is_free_only ならパスを受けられる味方だけ）
		/// </summary>
		public List<Chara> GetCornerKickPassList(bool a_is_free_only) {
			List<Chara> list = new List<Chara>();
			Vector2 goal_pos = _league.GetGoalPos(this);
			foreach (Chara chara in _league.GetMyTeamAry(this)) {
				if (chara == this || chara.IsKeeper()) {
					continue;
				}
				// The box is measured from the goal being attacked: within 165 in x of it, and y
				// from 140 to 540 inclusive.
				if (Mathf.Abs(chara._pos.x - goal_pos.x) <= PENALTY_AREA_W && chara._pos.y >= PENALTY_AREA_Y_MIN && chara._pos.y <= PENALTY_AREA_Y_MAX) {
					list.Add(chara);
				}
			}
			// The free-only option runs the box list through GetPassListEx, which also drops
			// players who are too far away or marked.
			return a_is_free_only ? GetPassListEx(list, PASS_FLG.NONE) : list;
		}

		/// <summary>
		/// 指定したポジションの選手だけに絞る
		/// </summary>
		public void GetCalcCharaListFilter_PositionType(ref List<Chara> a_list, params POSITION_TYPE[] a_type_ary) {
			// Replaces the caller's list with a new filtered list through ref; the original list
			// is left unchanged.
			a_list = a_list.FindAll((Chara a_chara) => System.Array.IndexOf(a_type_ary, a_chara.GetPositionType()) >= 0);
		}

		#endregion
	}
}
