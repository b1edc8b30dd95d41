/*
 * Drives one player's decisions. The league calls Update each frame through Chara;
 * position-specific subclasses override the virtual hooks to set the flags and _base_pos. When a
 * CharaAINode is running, it decides movement in place of Update_BasePos. The team AI links in
 * through AddDefenceChara and Update_Attack, which lets one defender chase the ball holder. For
 * semi-auto and enemy players, GetSelectCmdNode picks one of the command nodes built by the
 * panels, using the same pass and dribble logic.
 */
using UnityEngine;
using System.Collections.Generic;

namespace LeagueGame2 {
	/// <summary>
	/// 選手のAI
	/// 移動の毎フレーム、ボールの状態で Update_MyBall / Update_MyTeamBall / Update_EnemyTeamBall、Update_BasePos を呼び、
	/// ボールを持っていなければ基本位置へ向かう。守備に行きたい（_is_attack_req）ときはチームAIに頼み、選ばれるとボール保持者へ向かう
	/// </summary>
	public class CharaAI {
		private const float DRIBBLE_LENGTH = 200.0f;		// ドリブルで目指す先の距離
		private const float SIDE_ATTACK_Y = 100.0f;			// サイド攻撃で進むタッチラインからの距離
		private const float SIDE_ATTACK_END = 0.75f;		// サイド攻撃でゴールへ切り込む位置（0:自陣ゴール～1:相手ゴール）
		private const float AVOID_LENGTH = 150.0f;			// この距離の前の相手をよける
		private const float AVOID_Y = 100.0f;				// よける縦の幅
		private const float DRIBBLE_MOVE_Y = 40.0f;			// 目指す先がこれだけ上下なら上下へドリブル
		private const float BALL_FOLLOW_RATE = 0.3f;		// 基本位置がボールの縦位置へ寄る割合
		private const float ATTACK_LINE_LENGTH = 100.0f;	// 自分よりこれだけ前の味方がアタックライン
		private const float PASS_SAFE_LENGTH = 100.0f;		// この距離に相手がいなければ持っていられる
		/// <summary>
		/// Compared with the league's team strategy; any other value falls through to normal
		/// dribbling in GetCalcDribbleTargetPos.
		/// </summary>
		private const int STRATEGY_SIDE_ATTACK = 2;			// チームの攻撃戦略：サイド攻撃
		private const int STRATEGY_FRONT_ATTACK = 1;		// チームの攻撃戦略：正面突破

		protected LeagueGame2 _league;
		protected Chara _chara;
		public Vector2 _base_pos;					// 基本位置（ボールを持っていないときに向かう）
		/// <summary>
		/// Drawn from 80 to 120 and scaled by 0.01, so a roll of 95 gives 0.95.
		/// </summary>
		protected float _individual_val;			// 個人差（前に出る判断の倍率）
		protected bool _is_goal_attack_ok;			// シュートを狙う
		protected bool _is_attack_req;				// ボール保持者へ守備に行きたい
		/// <summary>
		/// Set by Update_Attack and used only in the next Update, which copies it and clears it;
		/// the team AI must pick the player again every frame to keep it chasing.
		/// </summary>
		private bool _is_attack;					// チームAIに守備を任された
		private CharaAINode _ai_node;				// 動いている行動

		public void Startup(LeagueGame2 a_league, Chara a_chara) {
			_league = a_league;
			_chara = a_chara;
			_base_pos = a_chara.GetFormationPos();
			_individual_val = _league.GetRandVal(80, 120) * 0.01f;
		}

		/// <summary>
		/// 移動の1フレーム
		/// </summary>
		public void Update() {
			// The flags are cleared each frame, so the hooks below must set them again for them to
			// take effect.
			bool is_attack = _is_attack;
			_is_attack = false;
			_is_goal_attack_ok = false;
			_is_attack_req = false;

			Chara ball_chara = _league.GetBallChara();
			// When no one holds the ball, none of the three hooks runs this frame.
			if (ball_chara == _chara) {
				Update_MyBall();
			} else if (ball_chara != null && ball_chara.IsEnemy() == _chara.IsEnemy()) {
				Update_MyTeamBall();
			} else if (ball_chara != null) {
				Update_EnemyTeamBall();
			}

			// サイド攻撃のときCFはゴール前で待つ
			if (_ai_node == null && _chara.GetPositionType() == POSITION_TYPE.FW_CF && _chara.IsTeamBall() && _chara.IsBall() == false && _league.GetTeamStrategy(_chara.GetTeamId()) == STRATEGY_SIDE_ATTACK) {
				_ai_node = new CharaAINode_SideAttake_Shooter();
				_ai_node.Startup(_league, this, _chara);
			}
			// A node is dropped once it ends or as soon as the team loses the ball.
			if (_ai_node != null && (_ai_node.IsEnd() || _chara.IsTeamBall() == false)) {
				_ai_node = null;
			}
			if (_ai_node != null) {
				_ai_node.UpdateNode();
			} else {
				Update_BasePos();
			}

			// The ball holder returns here without the lines below resetting its target, so its
			// movement comes from Update_MyBall or the running node.
			if (_chara.IsBall()) {
				return;
			}
			// The player registers with the team AI every frame it wants to defend, but chases the
			// ball holder only if the team AI picked it on the previous frame.
			if (_is_attack_req) {
				_league.GetTeamAI(_chara).AddDefenceChara(_chara);
				if (is_attack) {
					_chara.SetTergetPos(ball_chara._pos);
					return;
				}
			}
			_chara.SetTergetPos(_base_pos);
		}

		/// <summary>
		/// チームAIに任されてボール保持者へ向かう
		/// </summary>
		public void Update_Attack() {
			_is_attack = true;
			// Reads the ball holder's position directly, so this is only valid while someone holds
			// the ball.
			_chara.SetTergetPos(_league.GetBallChara()._pos);
		}

		protected virtual void Update_MyBall() {
		}

		protected virtual void Update_MyTeamBall() {
		}

		protected virtual void Update_EnemyTeamBall() {
		}

		/// <summary>
		/// 基本位置（フォーメーションの位置でボールの縦位置へ寄る）
		/// </summary>
		protected virtual void Update_BasePos() {
			_base_pos = GetCaleBasePos_Ball();
		}

		/// <summary>
		/// パスを出す味方（前線に通せれば前へ、相手が近ければ後ろへ、なければ null）
		/// </summary>
		public virtual Chara GetCalcPassChara() {
			List<Chara> chara_list = CreatePassListAttack();
			// A back pass is considered only when there is no forward option and an opponent is
			// within 100.
			if (chara_list == null && IsSafe(PASS_SAFE_LENGTH) == false) {
				chara_list = CreatePassListBack();
			}
			// Picks at random among the options, or returns null when both lists are empty.
			return (chara_list != null) ? _league.GetRandamListNode<Chara>(chara_list) : null;
		}

		public virtual void Update_Event() {
		}

		#region 基本位置

		/// <summary>
		/// フォーメーションの位置を攻める方向へ a_offset_x 出した位置
		/// </summary>
		protected Vector2 GetCaleBasePos_OffsetX(float a_offset_x) {
			return _chara.GetFormationPos_Offset(a_offset_x, 1.0f);
		}

		/// <summary>
		/// フォーメーションの位置を攻める方向へ a_offset_x 出し、縦はボールへ寄せた位置
		/// </summary>
		protected Vector2 GetCaleBasePos_Ball(float a_offset_x = 0.0f) {
			Vector2 pos = GetCaleBasePos_OffsetX(a_offset_x);
			// Moves 30% of the way toward the ball's y: a formation y of 200 with the ball at y
			// 400 gives 260.
			pos.y = Mathf.Lerp(pos.y, _league.GetBallPos().y, BALL_FOLLOW_RATE);
			return pos;
		}

		/// <summary>
		/// ボール保持者へ守備に行くか（a_is_over ならボールが a_adv より相手ゴール側、でなければ自陣ゴール側で、ボールが a_length 以内）
		/// </summary>
		protected bool tmpIsAttack_AdvCheck(float a_adv, float a_length, bool a_is_over) {
			return tmp_IsAttack_AdvCheck(_chara._pos, a_adv, a_length, a_is_over);
		}

		/// <summary>
		/// tmpIsAttack_AdvCheck の距離を基本位置から測る
		/// </summary>
		protected bool tmpIsAttack_AdvCheck_BasePos(float a_adv, float a_length, bool a_is_over) {
			return tmp_IsAttack_AdvCheck(_base_pos, a_adv, a_length, a_is_over);
		}

		private bool tmp_IsAttack_AdvCheck(Vector2 a_pos, float a_adv, float a_length, bool a_is_over) {
			float adv = _league.GetTeamAdvantageVal(_chara);
			// With a_is_over, the team advantage must be at least a_adv; otherwise it must be at
			// most a_adv. For example, with a_adv 0.5 and a_is_over, an advantage of 0.4 fails
			// before any distance is checked.
			if (a_is_over ? (adv < a_adv) : (adv > a_adv)) {
				return false;
			}
			return Common.GetCalcPointLengthSqr(a_pos, _league.GetBallPos()) <= a_length * a_length;
		}

		#endregion
		#region ドリブル

		/// <summary>
		/// ドリブルで目指す位置（チームの攻撃戦略：正面突破はゴールへ、サイド攻撃は近いサイドを進んでから、通常は前へ進みながら中央へ）
		/// </summary>
		protected Vector2 GetCalcDribbleTargetPos() {
			Vector2 pos = _chara._pos;
			Vector2 goal_pos = _league.GetGoalPos(_chara);
			switch (_league.GetTeamStrategy(_chara.GetTeamId())) {
			case STRATEGY_FRONT_ATTACK:
				return goal_pos;
			case STRATEGY_SIDE_ATTACK:
				// Before 75% of the way up the field, the player heads 200 forward along the
				// nearer touchline at y 100 or FIELD_H - 100; past that point, it heads straight
				// at the goal.
				if (_chara.GetCalcFieldNormalizeX(pos.x) < SIDE_ATTACK_END) {
					return new Vector2(pos.x + _chara.GetGoalDir_X(DRIBBLE_LENGTH), (pos.y < LeagueGame2.FIELD_H * 0.5f) ? SIDE_ATTACK_Y : LeagueGame2.FIELD_H - SIDE_ATTACK_Y);
				}
				return goal_pos;
			}
			// Normal play moves 200 forward while closing 30% of the y gap to the goal.
			return new Vector2(pos.x + _chara.GetGoalDir_X(DRIBBLE_LENGTH), Mathf.Lerp(pos.y, goal_pos.y, 0.3f));
		}

		/// <summary>
		/// 目指す位置を前の相手をよけて（a_is_avoid）フィールドの中に
		/// </summary>
		protected Vector2 GetCalcTryTargetPos(Vector2 a_target_pos, bool a_is_avoid) {
			if (a_is_avoid) {
				// Only the nearest opponent is checked. The target shifts 100 away from it
				// vertically if that opponent is ahead and within 150; an opponent above, with
				// smaller y, pushes the target y up by 100.
				Chara near_chara = _league.GetFind_NearChara(_chara, !_chara.IsEnemy());
				if (near_chara != null && _chara.IsDir(near_chara._pos, new Vector2(_chara.GetGoalDir_X(1.0f), 0.0f)) && Common.GetCalcPointLengthSqr(_chara._pos, near_chara._pos) <= AVOID_LENGTH * AVOID_LENGTH) {
					a_target_pos.y += (near_chara._pos.y < _chara._pos.y) ? AVOID_Y : -AVOID_Y;
				}
			}
			return Chara.GetClampFieldPos(a_target_pos);
		}

		/// <summary>
		/// a_length 以内に動ける相手がいない
		/// </summary>
		public bool IsSafe(float a_length) {
			// Uses the same opposite-side circle count as GetPassListEx.
			return _league.GetCntChara_FromCircle(_chara._pos, a_length, !_chara.IsEnemy()) == 0;
		}

		#endregion
		#region パス

		/// <summary>
		/// アタックライン（自分より前の味方）
		/// </summary>
		protected List<Chara> CreatePassListAttack() {
			// Only teammates at least 100 ahead in the attacking direction.
			return tmp_CreatePassList((Chara a_chara) => tmp_GetFrontLength(a_chara) >= ATTACK_LINE_LENGTH);
		}

		/// <summary>
		/// 後ろの味方
		/// </summary>
		protected List<Chara> CreatePassListBack() {
			// Strictly behind; a teammate level in x is in neither this list nor the attack list.
			return tmp_CreatePassList((Chara a_chara) => tmp_GetFrontLength(a_chara) < 0.0f);
		}

		/// <summary>
		/// 攻め直し（後ろのMF）
		/// </summary>
		protected List<Chara> CreatePassListReset() {
			return tmp_CreatePassList((Chara a_chara) => tmp_GetFrontLength(a_chara) < 0.0f && a_chara.GetPositionCategory() == POSITION_CATEGORY.MF);
		}

		/// <summary>
		/// DFに戻す
		/// </summary>
		protected List<Chara> CreatePassListDefence() {
			return tmp_CreatePassList((Chara a_chara) => a_chara.GetPositionCategory() == POSITION_CATEGORY.DF);
		}

		/// <summary>
		/// 条件に合うパスを出せる味方（いなければ null）
		/// </summary>
		private List<Chara> tmp_CreatePassList(System.Predicate<Chara> a_match) {
			// The teammates are filtered by the condition and then by GetPassListEx, so self,
			// keepers, distant and marked players are dropped too. An empty result becomes null so
			// callers can test for null.
			List<Chara> chara_list = new List<Chara>(_league.GetMyTeamAry(_chara)).FindAll(a_match);
			chara_list = _chara.GetPassListEx(chara_list, Chara.PASS_FLG.NONE);
			return (chara_list.Count > 0) ? chara_list : null;
		}

		/// <summary>
		/// 自分より攻める方向に何だけ前か
		/// </summary>
		private float tmp_GetFrontLength(Chara a_chara) {
			// Positive when a_chara is ahead in the attacking direction, negative when behind.
			return _chara.GetGoalDir_X(a_chara._pos.x - _chara._pos.x);
		}

		#endregion
		#region コマンド選択

		/// <summary>
		/// セミオートとAIのコマンド選択（パネルが作った選択肢から、nodes があれば必ず選ぶ）
		/// 攻撃はシュート（狙えて届けば）、パス（GetCalcPassCharaの味方へ）、ドリブル、守備はスライディングかパスカット待機、キーパーはキャッチかパンチング
		/// is_skill_ok ならリーグのAIスキル使用率で、選んだコマンドのスキル版を使う
		/// </summary>
		public CmdNode GetSelectCmdNode(List<CmdNode> a_nodes, bool a_is_skill_ok) {
			CmdNode select_node = tmp_GetSelectCmdNode(a_nodes);
			// 相手のAIはレベル（league_ai_lv）が低いほど迷う
			if (_chara.IsEnemy() && _league.IsPercentTrue(50 - _league.GetAiLv() * 10)) {
				select_node = null;
			}
			if (select_node != null && a_is_skill_ok && _league.IsPercentTrue(_league.GetAiSkillUsePer())) {
				foreach (CmdNode node in a_nodes) {
					// Replaces the choice with its skill version only when one matches the same
					// action and, for a pass, the same target.
					if (node.IsSkill() && tmp_IsSameCmd(node, select_node)) {
						return node;
					}
				}
			}
			if (select_node == null && a_nodes.Count > 0) {
				// The fallback picks a random index among the nodes, which may land on a skill
				// node.
				select_node = a_nodes[_league.GetRandVal(0, a_nodes.Count - 1)];
			}
			return select_node;
		}

		private CmdNode tmp_GetSelectCmdNode(List<CmdNode> a_nodes) {
			// キーパー
			CmdNode catch_node = tmp_GetFindCmdNode(a_nodes, CMD_TYPE.KEEPER_CATCH);
			CmdNode punching_node = tmp_GetFindCmdNode(a_nodes, CMD_TYPE.KEEPER_PUNCHING);
			if (catch_node != null && punching_node != null) {
				// When both keeper options are offered, catch is chosen 60% of the time.
				return _league.IsPercentTrue(60) ? catch_node : punching_node;
			}
			if (catch_node != null || punching_node != null) {
				return (catch_node != null) ? catch_node : punching_node;
			}

			// パスカット
			CmdNode node = tmp_GetFindCmdNode(a_nodes, CMD_TYPE.PASS_CUT);
			if (node != null) {
				return node;
			}

			// 守備（ボール保持者のドリブルがパスより上ならスライディングを多めに）
			CmdNode sliding_node = tmp_GetFindCmdNode(a_nodes, CMD_TYPE.SLIDING);
			CmdNode pass_cut_node = tmp_GetFindCmdNode(a_nodes, CMD_TYPE.PASS_CUT_STANDBY);
			if (sliding_node != null && pass_cut_node != null) {
				Chara ball_chara = _league.GetBallChara();
				// For example, dribble 70 and pass 40 give 80 after the clamp; dribble 50 and pass
				// 55 give 45.
				int per = (ball_chara != null) ? Mathf.Clamp(50 + ball_chara.GetDribble() - ball_chara.GetPass(), 20, 80) : 50;
				return _league.IsPercentTrue(per) ? sliding_node : pass_cut_node;
			}
			if (sliding_node != null || pass_cut_node != null) {
				return (sliding_node != null) ? sliding_node : pass_cut_node;
			}

			// 攻撃
			node = tmp_GetFindCmdNode(a_nodes, CMD_TYPE.SHOOT);
			// A shot is chosen only if a hook set _is_goal_attack_ok this frame and the goal is in
			// range.
			if (node != null && _is_goal_attack_ok && _chara.IsShootRange()) {
				return node;
			}
			Chara pass_chara = GetCalcPassChara();
			if (pass_chara != null) {
				foreach (CmdNode pass_node in a_nodes) {
					// Only a non-skill PASS node aimed at the chosen receiver is matched; if none
					// is offered, the choice moves on to dribbling.
					if (pass_node.IsSkill() == false && pass_node.IsCmdType(CMD_TYPE.PASS) && pass_node.GetTargetPassChara() == pass_chara) {
						return pass_node;
					}
				}
			}
			// Fallbacks go in order: dribble, then dribble move, then do nothing; the result can
			// still be null if none of these is offered.
			node = tmp_GetFindCmdNode(a_nodes, CMD_TYPE.DRIBBLE);
			if (node == null) {
				node = tmp_GetFindDribbleMoveNode(a_nodes);
			}
			if (node == null) {
				node = tmp_GetFindCmdNode(a_nodes, CMD_TYPE.CANT_MOVE);
			}
			return node;
		}

		/// <summary>
		/// 種別の最初の選択肢（スキルは除く）
		/// </summary>
		private CmdNode tmp_GetFindCmdNode(List<CmdNode> a_nodes, CMD_TYPE a_type) {
			// Returns the first matching non-skill node.
			return a_nodes.Find((CmdNode a_node) => a_node.IsSkill() == false && a_node.IsCmdType(a_type));
		}

		/// <summary>
		/// ドリブルで目指す方（上・前・下）へ動く選択肢
		/// </summary>
		private CmdNode tmp_GetFindDribbleMoveNode(List<CmdNode> a_nodes) {
			// Negative values mean upward: a target 50 above, so dy is -50, gives UP, while a gap
			// of 40 or less either way gives CENTER.
			float y = GetCalcTryTargetPos(GetCalcDribbleTargetPos(), true).y - _chara._pos.y;
			CmdNode_DribbleMove.MOVE_TYPE move_type = (y < -DRIBBLE_MOVE_Y) ? CmdNode_DribbleMove.MOVE_TYPE.UP : ((y > DRIBBLE_MOVE_Y) ? CmdNode_DribbleMove.MOVE_TYPE.DOWN : CmdNode_DribbleMove.MOVE_TYPE.CENTER);
			CmdNode node = a_nodes.Find((CmdNode a_node) => a_node is CmdNode_DribbleMove && ((CmdNode_DribbleMove)a_node).GetMoveType() == move_type);
			// If the preferred direction is not offered, any DRIBBLE_MOVE node is used.
			return (node != null) ? node : tmp_GetFindCmdNode(a_nodes, CMD_TYPE.DRIBBLE_MOVE);
		}

		/// <summary>
		/// スキルの選択肢が選んだコマンドと同じ行動か（パスは相手も同じ）
		/// </summary>
		private bool tmp_IsSameCmd(CmdNode a_skill_node, CmdNode a_node) {
			CMD_TYPE[] type_ary = {
				CMD_TYPE.SHOOT, CMD_TYPE.PASS, CMD_TYPE.DRIBBLE, CMD_TYPE.SLIDING, CMD_TYPE.PASS_CUT,
				CMD_TYPE.PASS_CUT_STANDBY, CMD_TYPE.KEEPER_CATCH, CMD_TYPE.KEEPER_PUNCHING,
			};
			foreach (CMD_TYPE type in type_ary) {
				if (a_node.IsCmdType(type) && a_skill_node.IsCmdType(type)) {
					// Both nodes must share one of the listed types; for a pass, the receivers
					// must also be the same.
					return type != CMD_TYPE.PASS || a_skill_node.GetTargetPassChara() == a_node.GetTargetPassChara();
				}
			}
			return false;
		}

		#endregion
	}
}
