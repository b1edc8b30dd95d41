/*
 * Settles a shot against the opposing keeper. onStartup fixes the shooter, its command and the
 * keeper. StartupUserInput opens the keeper panel and either picks automatically or plays the
 * input demo. OnExeEvent reads the chosen keeper command, charges both players' stamina and rolls
 * the goal chance. A miss ends with the keeper holding the ball or, after punching, with a queued
 * corner kick; OnPlayEnd then adds the goal or hands the action combo to the keeper's team.
 */
namespace LeagueGame2 {
	/// <summary>
	///  EventNode:シュート（シューターのシュートとキーパーのキャッチ・パンチングでゴール／キャッチ／コーナーキックが決まる）
	/// </summary>
	public class EventNode_Shoot : EventNode {
		/// <summary>
		/// シュートの結果
		/// </summary>
		private enum SHOOT_RESULT {
			GOAL = 0,		// ゴール
			CATCH,			// キャッチされた
			PUNCHING,		// はじかれた（コーナーキック）
		}
		private SHOOT_RESULT _result;

		private Chara _shoot_chara;			// シュートするキャラ
		private CmdNode _shoot_node;		// シュートのコマンド
		private Chara _keeper_chara;		// 相手キーパー
		private CmdNode _keeper_node;		// キーパーのコマンド

		/// <summary>
		/// 開始時処理
		/// </summary>
		public override void onStartup() {
			_shoot_chara = this.GetEventOwnerChara();
			_shoot_node = _shoot_chara.GetCmdNode();
			_keeper_chara = _league.GetTargetTeamKeeper(_shoot_chara);
		}

		/// <summary>
		/// イベント開始時処理
		/// </summary>
		public override void onStartupEvent() {
			this.AddEventChara(_shoot_chara);
			this.AddEventChara(_keeper_chara);
		}

		/// <summary>
		/// 演出開始時処理
		/// </summary>
		public override void OnPlayEncountDemo() {
			LeagueDemoPlayer demo_player;
			if (_shoot_node.IsCmdType(CMD_TYPE.SKILL)) {
				SkillDataActive skill_data = _shoot_node.GetSkillData();
				this._title = skill_data._skill_name;
				demo_player = this.CreateAddSkillDemo(_shoot_chara, skill_data);
			} else {
				this._title = string.Format("{0}の{1}", _shoot_chara.GetName(), _shoot_node.GetText());
				demo_player = this.CreateAddDemo("shoot", _league.IsDemoRev(_shoot_chara));
				demo_player.SetDemoTitle(this._title);
				demo_player.SetDemo_1P(_shoot_chara);
			}
			// The keeper is shown as the second player for both plain and skill shots.
			demo_player.SetDemo_2P(_keeper_chara);
		}

		/// <summary>
		/// ユーザ選択開始（キーパーの選択）
		/// </summary>
		public override void StartupUserInput() {
			CmdUIMgr cmd_ui_mgr = _league.GetCmdUIMgr();
			CmdUIPanel_Keeper panel = cmd_ui_mgr.GetFindPanel_AndPreStart<CmdUIPanel_Keeper>();
			panel.Start(_keeper_chara);

			// When IsInputAutoSelect holds, the command is picked at once; otherwise the keeper
			// input demo plays and the choice comes from the panel.
			if (_league.IsInputAutoSelect(_keeper_chara)) {
				cmd_ui_mgr.ExeAutoSelect(_keeper_chara, true);
			} else {
				_league.PlayInputDemo("input_keeper", _league.IsDemoRev(_keeper_chara), new Chara[] { _keeper_chara }, new Chara[] { _shoot_chara });
			}
		}

		/// <summary>
		/// 処理実行
		/// </summary>
		public override void OnExeEvent() {
			// This is the node the keeper panel or auto-select set in StartupUserInput, so this
			// step must run after that choice is made.
			_keeper_node = _league.GetCmdUIMgr().GetResultNode();
			_shoot_chara.SetCmdNode_UseStamina(_shoot_node);
			_keeper_chara.SetCmdNode_UseStamina(_keeper_node);
			_shoot_chara.AddShootCnt();

			// シュート：シュート＋スキルの威力、ダイレクトは1.5倍、スタミナ切れは半分、ゴールから遠いほど弱い（200で2/3）
			int shoot_val = _shoot_chara.GetShoot();
			if (_shoot_node.IsCmdType(CMD_TYPE.SKILL)) {
				shoot_val += _shoot_node.GetSkillData()._val;
				_shoot_node.GetSkillData().AddUseCount(1);
			}
			if (_shoot_node.IsCmdType(CMD_TYPE.DIRECT_SHOOT)) {
				// Example: a direct shot turns 80 into 120.
				shoot_val = shoot_val * 3 / 2;
			}
			if (_shoot_node.IsCmdType(CMD_TYPE.CANT_MOVE)) {
				shoot_val /= 2;
			}
			float dist = (_league.GetGoalPos(_shoot_chara) - _shoot_chara._pos).magnitude;
			// At distance 200 the value is scaled by 400 / 600, so 120 becomes 80; at distance 0
			// it is unchanged.
			shoot_val = (int)(shoot_val * 400.0f / (400.0f + dist));

			// キーパー：テクニック＋スキルの威力、パンチングは1.5倍止めやすいがコーナーキック、何もしないと1/4
			int keeper_val = _keeper_chara.GetTec();
			if (_keeper_node.IsCmdType(CMD_TYPE.SKILL)) {
				keeper_val += _keeper_node.GetSkillData()._val;
				_keeper_node.GetSkillData().AddUseCount(1);
			}
			if (_keeper_node.IsCmdType(CMD_TYPE.KEEPER_PUNCHING)) {
				// With technique 60, punching gives 90, catching keeps 60, and any other command
				// gives 15.
				keeper_val = keeper_val * 3 / 2;
			} else if (!_keeper_node.IsCmdType(CMD_TYPE.KEEPER_CATCH)) {
				keeper_val /= 4;
			}

			// Example: shoot 80 against a catch of 60 gives 8000 / 140 = 57, against punching 90
			// it gives 47, and against 15 it gives 84. Max(1, …) guards a 0 against 0 contest.
			int per = shoot_val * 100 / System.Math.Max(1, shoot_val + keeper_val);
			bool is_goal = _league.IsPercentTrue(per);
			_shoot_chara.SetCmdSuccess(is_goal);
			_keeper_chara.SetCmdSuccess(!is_goal);

			if (is_goal) {
				_result = SHOOT_RESULT.GOAL;
				_shoot_chara.AddShootSuccessCnt();
			} else {
				_shoot_chara.SetStopCnt(72);
				_shoot_chara.AddFan(1);
				// The keeper earns 2 fans with a skill and 4 without; the shooter gets 1 and is
				// frozen for 72.
				_keeper_chara.AddFan(_keeper_node.IsCmdType(CMD_TYPE.SKILL) ? 2 : 4);
				if (_keeper_node.IsCmdType(CMD_TYPE.KEEPER_PUNCHING)) {
					// はじいたボールはシューターの側のコーナーからコーナーキック
					_result = SHOOT_RESULT.PUNCHING;
					// The flag is whether the shooter's y is at least 340, which picks the corner
					// on the shooter's side. The corner kick event is owned by the shooter.
					_league.PushEvent(new EventNode_CornerKick(_shoot_chara._pos.y >= 340.0f), 0, _shoot_chara);
				} else {
					// キーパーのボール
					_result = SHOOT_RESULT.CATCH;
					// Any miss without punching leaves the ball with the keeper, even when the
					// keeper neither caught nor punched.
					_league.SetBallChara(_keeper_chara);
				}
			}
			this.SetNextTern(true);
		}

		/// <summary>
		/// 結果演出時処理
		/// </summary>
		public override void onStartupResultDemo() {
			if (_shoot_node.IsCmdType(CMD_TYPE.SKILL)) {
				this.AddEventSkill(_shoot_node.GetSkillData());
			}
			if (_keeper_node.IsCmdType(CMD_TYPE.SKILL)) {
				this.AddEventSkill(_keeper_node.GetSkillData());
			}
		}

		/// <summary>
		/// 演出結果時処理
		/// </summary>
		public override void OnPlayResultDemo() {
			// キーパースキル演出
			if (_keeper_node.IsCmdType(CMD_TYPE.SKILL)) {
				this.CreateAddSkillDemo(_keeper_chara, _keeper_node.GetSkillData()).SetFateChara(_keeper_chara, _shoot_chara);
			}

			LeagueDemoPlayer demo_player;
			switch (_result) {
			case SHOOT_RESULT.GOAL:
				this._title = string.Format("ゴール！ {0}", _shoot_chara.GetName());
				demo_player = this.CreateAddDemo("goal", _league.IsDemoRev(_shoot_chara));
				break;
			case SHOOT_RESULT.CATCH:
				if (_keeper_node.IsCmdType(CMD_TYPE.KEEPER_CATCH)) {
					this._title = string.Format("{0}がキャッチ！", _keeper_chara.GetName());
				} else {
					// A keeper that did not choose to catch still holds the ball, but the title
					// reports the shot as missed.
					this._title = string.Format("{0}のシュートは外れた", _shoot_chara.GetName());
				}
				demo_player = this.CreateAddDemo("keeper_catch", _league.IsDemoRev(_shoot_chara));
				break;
			default:
				this._title = string.Format("{0}がパンチング！", _keeper_chara.GetName());
				demo_player = this.CreateAddDemo("keeper_punching", _league.IsDemoRev(_shoot_chara));
				break;
			}
			demo_player.SetDemoTitle(this._title);
			demo_player.SetDemo_1P(_shoot_chara);
			demo_player.SetDemo_2P(_keeper_chara);
			demo_player.SetFateChara(_keeper_chara, _shoot_chara);
			// Shows the rate for the non-enemy side: the keeper's when the shooter is an enemy.
			demo_player.SetSuccessPer(_shoot_chara.IsEnemy() ? _keeper_chara.GetCmdSuccessPer() : _shoot_chara.GetCmdSuccessPer());

			this.SetReqCmdNodeClear(_shoot_chara);
		}

		/// <summary>
		/// 処理終了時処理
		/// </summary>
		public override void OnPlayEnd() {
			// The keeper's command is cleared on every outcome; the shooter's clear was requested
			// in OnPlayResultDemo.
			_league.ResetCmdNode(_keeper_chara);
			if (_result == SHOOT_RESULT.GOAL) {
				// 得点、キックオフ
				_league.AddGoal(_shoot_chara);
			} else if (_result == SHOOT_RESULT.CATCH) {
				// ボールが相手チームへ
				if (_keeper_chara.IsEnemy()) {
					// The combo count is reset only when the keeper is an enemy, before the combo
					// team switches.
					_league.ResetActionComboCnt(false);
				}
				_league.SetActionComboTeamId_force(_keeper_chara.GetTeamId());
			}
		}

		/// <summary>
		/// 次のターンのリクエスト有無
		/// </summary>
		public override bool IsReqNextTurn() {
			// Every shot asks for a new turn.
			return true;
		}
	}
}
