/*
 * Resolves a dribble duel between the event owner and the defenders in the event's parameter list,
 * then plays the matching demos and gives the ball to whoever ends up with it. OnExeEvent fights
 * the defenders in order, records WIN, BALL_OUT or LOSE in _result_ary, and stops at the first
 * result that is not a win; along the way it updates the last ball holder, stop counts and fans.
 * OnPlayEnd uses the first and last ball holders to set the action-combo team id.
 * onStartupResultDemo registers the skills used, and OnPlayResultDemo builds the demos in result
 * order and stops at the same point. _result_ary and both ball-holder fields are set only in
 * OnExeEvent.
 */
using UnityEngine;

namespace LeagueGame2 {
	/// <summary>
	/// 攻撃側vs守備側ドリブル勝負.
	/// </summary>
	public class EventNode_DlibbleBtl : EventNode {

		/// <summary>
		/// ブロック結果.
		/// </summary>
		private enum BTL_RESULT {
			// 勝ち.
			WIN = 0,
			// ボールアウト.
			BALL_OUT,
			// 負け.
			LOSE,
		}
		/// <summary>
		/// Entries after the first loss keep the enum default, WIN (0); OnPlayResultDemo never
		/// reaches them because it stops at the first non-WIN entry.
		/// </summary>
		private BTL_RESULT[]	_result_ary;	// イベント結果.

		/// <summary>
		/// 攻撃側キャラ.
		/// </summary>
		private Chara			_offence_chara;

		/// <summary>
		/// 攻撃側の制御.
		/// </summary>
		private CmdNode			_offece_node;

		/// <summary>
		/// 守備側キャラ.
		/// </summary>
		private Chara[]			_defence_chara_ary;

		/// <summary>
		/// ボールを最後に持っていたキャラ.
		/// アクションコンボのチーム識別に利用.
		/// </summary>
		private Chara		_last_ball_chara;

		/// <summary>
		/// 開始時のボールを所持していたキャラ.
		/// </summary>
		private Chara		_start_ball_chara;

		/// <summary>
		/// 開始時処理.
		/// </summary>
		public override void onStartup() {
			// Caches the attacker, its command node and the defenders; the order of the defenders
			// here is the order in which they are fought.
			this._offence_chara = this.GetEventOwnerChara();
			this._offece_node = _offence_chara.GetCmdNode();
			this._defence_chara_ary = this.GetEventParamCharaList().ToArray();
		}

		/// <summary>
		/// イベント開始時処理.
		/// </summary>
		public override void onStartupEvent() {
			// Registers the attacker and every defender as event characters.
			this.AddEventChara( this._offence_chara );
			for ( int i = 0; i < this._defence_chara_ary.Length; i++ ) {
				this.AddEventChara( this._defence_chara_ary[i] );
			}
		}

		/// <summary>
		/// 処理実行.
		/// </summary>
		public override void OnExeEvent() {
			Chara attack_chara = this._offence_chara;
			CmdNode attack_node = this._offece_node;

			// 結果配列.
			this._result_ary = new BTL_RESULT[ this._defence_chara_ary.Length ];

			// ボールを取得.
			this._start_ball_chara = _league.GetBallChara();
			// _last_ball_chara starts as the current holder and is overwritten by the winner of
			// each duel.
			this._last_ball_chara = this._start_ball_chara;

			// ボール保持者がEnemyだったら、IDを一致させる.
			if ( this._start_ball_chara.IsEnemy() ) {
				// When an enemy starts with the ball, the combo team is forced to that enemy's
				// team and the count is reset (true) before any duel.
				_league.SetActionComboTeamId_force( this._start_ball_chara.GetTeamId() );
				_league.ResetActionComboCnt( true );
			}

			if ( attack_node.IsCmdType( CMD_TYPE.SKILL ) ) {
				// The attacker's skill use is counted once per event, not once per defender.
				attack_node.GetSkillData().AddUseCount( 1 );	// 攻撃側のスキル使用数を計算.
			}

			// 守備側.
			for ( int i = 0; i < this._defence_chara_ary.Length; i++ ) {
				Chara defence_chara = this._defence_chara_ary[i];
				CmdNode defence_node = defence_chara.GetCmdNode();

				// 勝負実行処理.
				bool is_attack_win = LeagueUtil.ExeDribbleBtlCheck( _league, attack_chara, defence_chara );

				if ( defence_node.IsCmdType( CMD_TYPE.SKILL ) ) {
					defence_node.GetSkillData().AddUseCount( 1 );	// 守備側のスキル使用数を計算.
				}

				// チュートリアル時はドリブル勝利
				if ( _league.IsTutorial() ) {
					// In a tutorial every duel goes to the attacker, overriding the computed
					// result and the success flags.
					is_attack_win = true;
					attack_chara.SetCmdSuccess(true);
					defence_chara.SetCmdSuccess(false);
				}

				// ドリブル決着.
				if ( is_attack_win ) {
					// 攻撃側の勝利.
					this._result_ary[i] = BTL_RESULT.WIN;

					// 攻撃側が最後のキャラになる.
					this._last_ball_chara = attack_chara;

					// 防御側の硬直更新.
					defence_chara.SetStopCnt( 72 );

					// ボーナスファン.
					if ( attack_node.IsCmdType( CMD_TYPE.SKILL ) ) {
						// Fans on a win: the attacker gets 2 with a skill or 4 without, and the
						// defender gets 2 with a skill or 1 without, so the beaten defender still
						// earns fans. The beaten defender also gets stop count 72.
						attack_chara.AddFan( 2 );
					} else {
						attack_chara.AddFan( 4 );
					}

					// ボーナスファン.
					if ( defence_node.IsCmdType( CMD_TYPE.SKILL ) ) {
						defence_chara.AddFan( 2 );
					} else {
						defence_chara.AddFan( 1 );
					}

				} else {
					// 邪魔ボールが発生する可能性.
					bool is_miss_disturb = _league.IsPercentTrue( 50 ) && _league.IsBallOutArea( attack_chara._pos );
					// BALL_OUT needs both a 50% roll and the attacker standing in a ball-out area;
					// otherwise the result is LOSE. In both cases the attacker gets stop count 72,
					// the defender becomes the last holder, and the loop ends, so later defenders
					// are not fought.
					if ( is_miss_disturb ) {
						this._result_ary[i] = BTL_RESULT.BALL_OUT;
					} else {
						this._result_ary[i] = BTL_RESULT.LOSE;	
					}

					// 攻撃側の硬直更新.
					attack_chara.SetStopCnt( 72 );

					// 防御側が最後のキャラになる.
					this._last_ball_chara = defence_chara;

					// ボーナスファン.
					if ( attack_node.IsCmdType( CMD_TYPE.SKILL ) ) {
						// Fans on a loss: the attacker gets 1 with a skill or 2 without, and the
						// defender gets 4 with a skill or 2 without.
						attack_chara.AddFan( 1 );
					} else {
						attack_chara.AddFan( 2 );
					}

					// ボーナスファン.
					if ( defence_node.IsCmdType( CMD_TYPE.SKILL ) ) {
						defence_chara.AddFan( 4 );
					} else {
						defence_chara.AddFan( 2 );
					}

					// 次の処理へ.
					break;
				}
			}

			this.SetNextTern( true );
		}

		/// <summary>
		/// 処理終了時処理.
		/// </summary>
		public override void OnPlayEnd() {
			// The team id ends up as the last holder's team in every path.
			// ResetActionComboCnt(false) runs only when the last holder is an enemy and the ball
			// did not pass from an enemy to a non-enemy; for example, an own dribbler beaten by an
			// enemy triggers the reset, while an enemy beaten by an own defender does not.
			_league.SetActionComboTeamId_force( _last_ball_chara.GetTeamId() ); // TEAM_ID_BALL_NONE リセットしてから、ボールを持っていたキャラのTEAMに設定

			if ( this._start_ball_chara.IsEnemy() && !this._last_ball_chara.IsEnemy() ) {
				// IDを保持.
				_league.SetActionComboTeamId_force( _last_ball_chara.GetTeamId() ); // TEAM_ID_BALL_NONE リセットしてから、ボールを持っていたキャラのTEAMに設定
			} else {
				// IDを変更.
				if ( _last_ball_chara.IsEnemy() ) {
					_league.ResetActionComboCnt( false );
				}
				_league.SetActionComboTeamId_force( _last_ball_chara.GetTeamId() ); // TEAM_ID_BALL_NONE リセットしてから、ボールを持っていたキャラのTEAMに設定
			}

			
		}

		/// <summary>
		/// 結果演出時処理- デモのロードも終わっている.
		/// </summary>
		public override void onStartupResultDemo() {
			Chara attack_chara = this._offence_chara;
			CmdNode attack_node = this._offece_node;

			// 攻撃スキル登録.
			if ( attack_node.IsCmdType( CMD_TYPE.SKILL ) ) {
				// The attacker's skill is registered first.
				SkillDataActive skill_data = attack_node.GetSkillData();
				this.AddEventSkill( skill_data );
			}

			// 防御スキルを登録.
			for ( int i = 0; i < this._defence_chara_ary.Length; i++ ) {
				// Skills are registered for every defender in the array, including any who were
				// never fought after a loss.
				Chara defence_chara = this._defence_chara_ary[i];
				CmdNode defence_node = defence_chara.GetCmdNode();

				// 防御スキル登録.
				if ( defence_node.IsCmdType( CMD_TYPE.SKILL ) ) {
					SkillDataActive skill_data = defence_node.GetSkillData();
					this.AddEventSkill( skill_data );
				}
			}
		}

		/// <summary>
		/// 演出結果時処理.
		/// </summary>
		public override void OnPlayResultDemo() {
			Chara attack_chara = this._offence_chara;
			CmdNode attack_node = this._offece_node;

			// 攻撃キャラ演出.
			if ( attack_node.IsCmdType( CMD_TYPE.SKILL ) ) {
				// The attacker's skill demo comes first and is paired with the first defender in
				// the array.
				SkillDataActive skill_data = attack_node.GetSkillData();
				this._title = skill_data._skill_name;
				LeagueDemoPlayer demo_player = this.CreateAddDemo( skill_data.GetDemoName( 0 ), _league.IsDemoRev( attack_chara ) );
				demo_player.SetSkill( attack_chara, skill_data, _league.GetSPPoint( attack_chara.IsEnemy() ) );
				demo_player.SetDemoTitle( this._title );	// 演出のタイトル.
				demo_player.SetDemo_1P( attack_chara );
				demo_player.SetGaugeChara_1P( attack_chara, STATUS_INDEX.DRIBBLE, STATUS_INDEX.NONE );
				demo_player.SetGaugeChara_2P( null, STATUS_INDEX.TEC, STATUS_INDEX.DRIBBLE );
				demo_player.SetFateChara( attack_chara, this._defence_chara_ary[0] );
			}

			// 防御キャラ演出.
			for ( int i = 0; i < this._result_ary.Length; i++ ) {
				// Defender demos follow in fight order and stop after the first non-WIN result,
				// matching where OnExeEvent stopped.
				this.tmp_PlayResultDemo( i );

				// ボール確保、失敗でこれ以上の進行が不可.
				if ( this._result_ary[i] != BTL_RESULT.WIN ) {
					break;
				}
			}

			// ラストのキャラがボールを取得.
			if ( this._last_ball_chara != null) {	// ボールが消えてエラーになる場合の応急処置.
				// The last holder receives the ball, and then SetPos_BtlWarp is called on it.
				_league.SetBallChara( this._last_ball_chara );
				this._last_ball_chara.SetPos_BtlWarp();
			} 
			
		}

		/// <summary>
		/// [内部]演出結果時処理- 個々のキャラへの処理.
		/// </summary>
		/// <param name="index">Index.</param>
		protected void tmp_PlayResultDemo( int index ) {
			int success = this.GetValParam();

			int rot_type_up = 0;
			int rot_type_down = 0;

			Chara attack_chara = this._offence_chara;
			CmdNode attack_node = this._offece_node;
			Chara defence_chara = this._defence_chara_ary[ index ];
			CmdNode defence_node = defence_chara.GetCmdNode();
			SkillDataActive skill_data = defence_node.GetSkillData();

			// 守備キャラ演出.
			if ( defence_node.IsCmdType( CMD_TYPE.SKILL ) ) {
				// Only a non-enemy defender's skill name becomes the event title.
				if ( !defence_chara.IsEnemy() ) {
					this._title = defence_node.GetSkillName();
				}

				// スライディングタックルの場合.
				if ( defence_node.IsCmdType( CMD_TYPE.SLIDING ) ) {
					// A skill demo is added only when the skill command is also of SLIDING type,
					// and it uses the opposite of the defender's IsDemoRev facing.
					LeagueDemoPlayer demo_player = this.CreateAddDemo( skill_data.GetDemoName( 0 ), !_league.IsDemoRev( defence_chara ) );
					demo_player.SetSkill( defence_chara, defence_node.GetSkillData(), _league.GetSPPoint( defence_chara.IsEnemy() ) );
					demo_player.SetDemo_1P( defence_chara );
					demo_player.SetGaugeChara_1P( null, STATUS_INDEX.DRIBBLE, STATUS_INDEX.NONE );
					demo_player.SetGaugeChara_2P( defence_chara, STATUS_INDEX.TEC, STATUS_INDEX.DRIBBLE );
					demo_player.SetFateChara( defence_chara, attack_chara );

					// 敵キャラの場合.
					if ( attack_chara.IsEnemy() ) {
						// Shows the defender's success rate when the attacker is an enemy, and the
						// attacker's rate otherwise.
						demo_player.SetSuccessPer( defence_chara.GetCmdSuccessPer() );
					} else {
						demo_player.SetSuccessPer( attack_chara.GetCmdSuccessPer() );
					}
				}
			}

			// ドリブル演出タイプ.
			int dribble_type = 0;
			// dribble_type is 0 when the attacker's command is neither DRIBBLE nor CANT_MOVE. It
			// is 1 when the defender answers with SLIDING or CANT_MOVE, and 2 otherwise. Type 1
			// adds a sliding demo for the result, and type 2 adds the avoid demo at the end.
			if ( attack_node.IsCmdTypeOR( CMD_TYPE.DRIBBLE, CMD_TYPE.CANT_MOVE ) ) {
				if ( defence_node.IsCmdTypeOR( CMD_TYPE.SLIDING, CMD_TYPE.CANT_MOVE ) ) {
					dribble_type = 1;
				} else {
					dribble_type = 2;
				}
			}
			
			if ( this._result_ary[ index ] == BTL_RESULT.WIN ) {
				if ( dribble_type == 1 ) {
					// A win against a sliding defender shows the failed slide.
					this.tmp_CreateAddDemo( "sliding_fail", !_league.IsDemoRev( defence_chara ), attack_chara, defence_chara );
				}
			} else if ( this._result_ary[ index ] == BTL_RESULT.BALL_OUT ) {
				if ( dribble_type == 1 ) {
					this.tmp_CreateAddDemo( "sliding_success", !_league.IsDemoRev( defence_chara ), attack_chara, defence_chara );
				}

				Vector2 ball_pos = _league.GetBallPos();

				// トップ別判定.
				bool is_bottom = false;
				// The side is the nearer of the top edge (y 0) and the bottom edge (y 680) at the
				// ball's x; a ball at y 500 is nearer 680, so is_bottom is true and the throw-in
				// comes from the bottom.
				Vector2[] nearest_pos_ary = new Vector2[] { new Vector2( ball_pos.x, 0 ), new Vector2( ball_pos.x, 680 ) };	// 画面の上下.
				Vector2 nearest_pos = Common.GetNearestPoint( ball_pos, nearest_pos_ary );
				if (nearest_pos.y == 680 ) {
					is_bottom = true;
				}

				if ( is_bottom ) {
					this.tmp_CreateAddDemo( "ball_out_bottom", _league.IsDemoRev( attack_chara ), attack_chara, defence_chara );
				} else {
					this.tmp_CreateAddDemo( "ball_out_bottom", _league.IsDemoRev( attack_chara ), attack_chara, defence_chara );
				}

				this._title = LeagueUtil.GetBallOutDemoTitle( attack_chara );	// ドリブル結果：ボール失った！


				// メンバーチェンジチェック.
				if (_league.IsMemberChangeData()) {
					// A member change event is pushed when IsMemberChangeData is true; then an
					// EventNode_ThrowIn carrying is_bottom and the defender is pushed.
					_league.PushEvent( new EventNode_MemberChange(), 0, attack_chara );
				}

				// 邪魔発生.
				_league.PushEvent( new EventNode_ThrowIn( is_bottom , defence_chara ), 0, attack_chara );
			} else {
				if ( dribble_type == 1 ) {
					// A plain loss against a sliding defender shows the successful slide.
					this.tmp_CreateAddDemo( "sliding_success", !_league.IsDemoRev( defence_chara ), attack_chara, defence_chara );
				}
			}

			// Type 2 adds the avoid demo whatever the result was.
			if ( dribble_type == 2 ) {
				this.tmp_CreateAddDemo( "dribble_btl_avoid", !_league.IsDemoRev( defence_chara ), attack_chara, defence_chara );
			}
		}

		/// <summary>
		/// [演出メソッド].
		/// </summary>
		/// <param name="demo_name">演出名.</param>
		/// <param name="demo_rev">演出反対向き.</param>
		/// <param name="offence_chara">攻撃側キャラ.</param>
		/// <param name="defence_chara">守備側キャラ.</param>
		private void tmp_CreateAddDemo( string demo_name, bool demo_rev, Chara offence_chara, Chara defence_chara ) {
			CmdNode offence_node = offence_chara.GetCmdNode();
			CmdNode defence_node = defence_chara.GetCmdNode();

			LeagueDemoPlayer demo_player = this.CreateAddDemo( demo_name, demo_rev );
			// The title comes from LeagueUtil.GetCalcDemoTitle using both characters and their
			// command nodes. Offence is player 1 with the DRIBBLE gauge, and defence is player 2
			// with TEC and DRIBBLE.
			string demo_title = LeagueUtil.GetCalcDemoTitle( offence_chara, offence_node, defence_chara, defence_node );
			demo_player.SetDemoTitle( demo_title );	// 演出のタイトル.
			demo_player.SetDemo_1P( offence_chara );
			demo_player.SetDemo_2P( defence_chara );
			demo_player.SetGaugeChara_1P( offence_chara, STATUS_INDEX.DRIBBLE, STATUS_INDEX.NONE );
			demo_player.SetGaugeChara_2P( defence_chara, STATUS_INDEX.TEC, STATUS_INDEX.DRIBBLE );
			demo_player.SetFateChara( defence_chara, offence_chara );

			// 敵キャラの場合.
			if ( offence_chara.IsEnemy() ) {
				// The same success-rate rule applies here: the defender's rate when the offence is
				// an enemy, and the offence's rate otherwise.
				demo_player.SetSuccessPer( defence_chara.GetCmdSuccessPer() );
			} else {
				demo_player.SetSuccessPer( offence_chara.GetCmdSuccessPer() );
			}
		}
	}
}
