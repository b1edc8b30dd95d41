/*
 * Sets up and runs a corner kick. It places both teams around the corner, offers the kicker a menu
 * of pass targets, then turns the chosen pass into pass-cut and pass-end events.
 * SetupCornerKickPosition picks the kicker as the outfield player with the highest pass stat. It
 * then walks two paired arrays of selector functions, one for the own side and one for the
 * opponents; each selector picks a player from a working list, and that player is placed from
 * Def.CORNER_KICK_POS_DATA_ARY. Every slot position goes through tmp_GetCalcPos, which mirrors one
 * layout into the other three corners. OnExeEvent and OnPlayResultDemo read _corner_kick_chara,
 * which is assigned only inside StartupUserInput's call to SetupCornerKickPosition.
 */
using UnityEngine;
using System.Collections.Generic;

namespace LeagueGame2 {
	/// <summary>
	/// コーナーキック.
	/// </summary>
	public class EventNode_CornerKick : EventNode {
		/// <summary>
		/// 下側のコーナーキック.
		/// </summary>
		private bool _is_bottom;

		/// <summary>
		/// ボールを受け取るキャラ.
		/// </summary>
		private Chara	_pass_chara;

		/// <summary>
		/// ボールを持つキャラ.
		/// </summary>
		private Chara	_corner_kick_chara;

		/// <summary>
		/// Initializes a new instance of the <see cref="LeagueGame2.EventNode_CornerKick"/> class.
		/// </summary>
		/// <param name="is_bottom">If set to <c>true</c> is bottom.</param>
		public EventNode_CornerKick( bool is_bottom ) {
			// _is_bottom chooses the vertical mirror in tmp_GetCalcPos and the top or bottom demo
			// names, and it stays fixed for the node's lifetime.
			this._is_bottom = is_bottom;
		}

		/// <summary>
		/// 演出開始時処理.
		/// </summary>
		public override void OnPlayEncountDemo() {
			Chara chara = this.GetEventOwnerChara();
			// The opening demo is created without reversal, whichever side takes the kick.
			LeagueDemoPlayer demo_player = this.CreateAddDemo( "corner_kick_begin", false );

			// 自キャラ移動後にアクションコンボチェックを行う.
			_league.UpdateActionComboResetCheck( chara );
		}

		/// <summary>
		/// ユーザ選択開始.
		/// </summary>
		public override void StartupUserInput() {
			// コーナーキックのポジションを設定.
			this.SetupCornerKickPosition();
			// Positions are laid out first because SetupCornerKickPosition is what assigns
			// _corner_kick_chara; only then can the ball be given to that kicker.
			_league.SetBallChara( _corner_kick_chara );

			CmdUIMgr cmd_ui_mgr = _league.GetCmdUIMgr();
			List<Chara> chara_list = _corner_kick_chara.GetCornerKickPassList( false );
			// If the kicker's pass list is empty, the nearest character found with the kicker's
			// IsEnemy flag (excluding the kicker) is added, so the pass panel always gets at least
			// one target.
			if ( chara_list.Count <= 0 ) {
				Chara nearest_chara = _league.GetFind_NearChara_Pos( _corner_kick_chara._pos, _corner_kick_chara.IsEnemy(), _corner_kick_chara );  //←コーナーキック先頭取りによって 削除されていると近いキャラが0人になってゲーム停止するのでadd_lsitしない場合こちらを取る
				chara_list.Add( nearest_chara );
			}

			// The panel is fetched in its pre-start state, the pass nodes and start parameters are
			// filled in, and only then is Start called; the back button is turned off so the kick
			// cannot be backed out of.
			CmdUIPanel_Pass panel = cmd_ui_mgr.GetFindPanel_AndPreStart<CmdUIPanel_Pass>();
			CmdUIPanel_Pass.AddSelectNodePassChara( cmd_ui_mgr, _corner_kick_chara, chara_list, false );
			panel.SetStartParam_PassCharaList( chara_list );
			panel.SetStartParam_SetBackBtn( false );
			panel.Start( _corner_kick_chara );

			// 自動選択.
			if ( _league.IsInputAutoSelect( _corner_kick_chara ) ) {
				cmd_ui_mgr.ExeAutoSelect( _corner_kick_chara, true );
			} else {
				// コーナーキック待機デモを再生して、入力に備えます.
				if ( _is_bottom ) {
					// Top and bottom corners use different waiting demos, and IsDemoRev on the
					// kicker decides their facing.
					_league.PlayInputDemo( "input_cornerkick_btm", _league.IsDemoRev( _corner_kick_chara ), new Chara[] { _corner_kick_chara }, null );
				} else {
					_league.PlayInputDemo( "input_cornerkick_top", _league.IsDemoRev( _corner_kick_chara ), new Chara[] { _corner_kick_chara }, null );
				}
			}
		}

		/// <summary>
		/// コーナーキックのポジションを設定.
		/// </summary>
		private void SetupCornerKickPosition() {
			// Stop counts of every character are cleared before anyone is moved.
			_league.ResetStopCntCharaAll();

			// Index i of both selector arrays belongs to the same entry of
			// Def.CORNER_KICK_POS_DATA_ARY: the own-side selector picks who stands there, and the
			// opponent selector picks that player's marker. Slot 0 returns the kicker, so the
			// kicker is placed at the first position data.
			System.Func<List<Chara>, Chara>[] my_elect_chara_func_ary = new System.Func<List<Chara>, Chara>[] {
				this.tmp_GetElect_CornerKicker,		// CORNER_KICKER	.
				this.tmp_GetElect_MyTeam_PosA,		// 0				.
				this.tmp_GetElect_MyTeam_PosB,		// 1				.
				this.tmp_GetElect_MyTeam_PosC,		// 2				.
				this.tmp_GetElect_MyTeam_PosD,		// 3				.
				this.tmp_GetElect_MyTeam_PosE,		// 4				.
				this.tmp_GetElect_MyTeam_PosF,		// 5				.
				this.tmp_GetElect_MyTeam_PosG,		// 6				.
			};
			// The opponent array is as long as the own array; the null entries at 6 and 7 leave
			// those slots without a marker, so the remaining opponents are scattered by the
			// leftover loop instead.
			System.Func<List<Chara>, Chara>[] target_elect_chara_func_ary = new System.Func<List<Chara>, Chara>[] {
				this.tmp_GetElect_TgtTeam_PosGoalDef,	// 0: ゴール前の守りの人.
				this.tmp_GetElect_TgtTeam_PosA,			// 1					.
				this.tmp_GetElect_TgtTeam_PosB,			// 2					.
				this.tmp_GetElect_TgtTeam_PosC,			// 3					.
				this.tmp_GetElect_TgtTeam_PosD,			// 4					.
				this.tmp_GetElect_TgtTeam_PosE,			// 5					.
				null,									// 6					.
				null,									// 7					.
			};

			// 所属チームのコーナーエリア.
			Chara[] my_chara_ary = _league.GetMyTeamAry( _owner_chara );
			Chara[] target_chara_ary = _league.GetTargetTeamAry( _owner_chara );
			// The working lists are copies, so removing players during selection leaves the
			// league's team arrays unchanged.
			List<Chara> my_chara_list = new List<Chara>( my_chara_ary );
			List<Chara> target_chara_list = new List<Chara>( target_chara_ary );

			// GK除外.
			my_chara_list.Remove( _league.GetMyTeamKeeper( _owner_chara ) );
			// Keepers are taken out of both working lists before selection; the selectors also
			// skip IsKeeper characters on their own.
			target_chara_list.Remove( _league.GetTargetTeamKeeper( _owner_chara ) );

			// キッカー決定（パスキックが高い）.
			_corner_kick_chara = this.tmp_GetPassMost( my_chara_list );

			// 配置指定分の人数を選出します.
			for ( int i = 0; i < Def.CORNER_KICK_POS_DATA_ARY.Length; i++  ) {
				// 自キャラがいない場合.
				if ( my_chara_list.Count <= 0 ) {
					// Selection stops once the own list is empty, and any opponents still unplaced
					// go to the leftover loop.
					break;
				}

				// Position data beyond the eight own-side selectors is ignored.
				if ( i >= my_elect_chara_func_ary.Length ) {
					break;
				}

				// 自キャラ選出.
				Chara elect_chara = my_elect_chara_func_ary[i]( my_chara_list );
				if ( elect_chara == null ) {
					// A selector that finds no match returns null, and the last remaining player
					// fills the slot instead.
					elect_chara = my_chara_list[ my_chara_list.Count - 1 ];	// デフォルトは最後.
				}
				// This covers selectors that leave their pick in the list;
				// tmp_GetElect_MyTeam_PosA already removed its pick, so for it this Remove finds
				// nothing and returns false.
				my_chara_list.Remove( elect_chara );

				// 自キャラ座標設定.
				elect_chara.SetPos( this.tmp_GetCalcPos( Def.CORNER_KICK_POS_DATA_ARY[i] ) );

				// 敵キャラ選出.
				System.Func<List<Chara>, Chara> target_elect_chara_func = target_elect_chara_func_ary[i];
				if ( target_elect_chara_func == null ) {
					// A slot with no opponent selector still uses up an own-side player but gets
					// no marker.
					continue;
				}

				// 敵キャラ選出.
				Chara enemy_elect_chara = target_elect_chara_func_ary[i]( target_chara_list );
				if ( enemy_elect_chara == null ) {
					// As on the own side, a null pick falls back to the last remaining opponent.
					enemy_elect_chara = target_chara_list[ target_chara_list.Count - 1 ];	// デフォルトは最後.
				}
				target_chara_list.Remove( enemy_elect_chara );

				// 敵キャラ座標設定.
				switch ( i ) {
				// The slot 0 marker goes to x 980–1000 at y 340, and 340 is the mirror axis, so y
				// is the same for top and bottom corners. Slot 5 uses the fixed point (670, 340)
				// with radius CORNER_KICK_POS_RAND_RADIUS_ARY[2]. Any other marker goes near
				// elect_chara._pos, which has already been mirrored, so it is not passed through
				// tmp_GetCalcPos again.
				case 0: enemy_elect_chara.SetPos( this.tmp_GetCalcPos( _league.GetRandVal( 980, 1000 ), 340, 0f ) ); break;
				case 5: enemy_elect_chara.SetPos( this.tmp_GetCalcPos( 670, 340, Def.CORNER_KICK_POS_RAND_RADIUS_ARY[2] ) ); break;
				default: enemy_elect_chara.SetPos( _league.GetRandamPoint( elect_chara._pos, 25, 20 ) ); break;/*←ランダム化範囲を少しせまく+キッカーからの距離を近く*/
				}
			}

			// 余った自キャラがいた場合.
			for ( int i = 0; i < my_chara_list.Count; i++ ) {
				// Own players left over after the slots are scattered over x 940–980 and y 100–580
				// before mirroring.
				int x_rand = _league.GetRandVal( 940, 980 );
				int y_rand = _league.GetRandVal( 100, 580 );
				my_chara_list[i].SetPos( this.tmp_GetCalcPos( x_rand, y_rand, 0 ) );
			}

			// 余った敵キャラがいた場合.
			for ( int i = 0; i < target_chara_list.Count; i++ ) {
				// Leftover opponents use a slightly wider x range, 940–1000, with the same y
				// range.
				int x_rand = _league.GetRandVal( 940, 1000 );
				int y_rand = _league.GetRandVal( 100, 580 );
				target_chara_list[i].SetPos( this.tmp_GetCalcPos( x_rand, y_rand, 0 ) );
			}
		}

		/// <summary>
		/// 計算座標取得.
		/// </summary>
		/// <returns>The calc position.</returns>
		/// <param name="corner_kick_pos_data">Corner kick position data.</param>
		private Vector2 tmp_GetCalcPos( Def.CORNER_KICK_POS_DATA corner_kick_pos_data ) {
			return this.tmp_GetCalcPos( corner_kick_pos_data._pos, corner_kick_pos_data._rand_radius );
		}

		/// <summary>
		/// 計算座標取得.
		/// </summary>
		/// <returns>The calc position.</returns>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		/// <param name="rand_radius">Rand radius.</param>
		private Vector2 tmp_GetCalcPos( int x, int y, float rand_radius = 0 ) {
			return this.tmp_GetCalcPos( new Vector2( x, y ), rand_radius );
		}

		/// <summary>
		/// 計算座標取得.
		/// </summary>
		/// <returns>The calc position.</returns>
		/// <param name="pos">Position.</param>
		/// <param name="rand_radius">Rand radius.</param>
		private Vector2 tmp_GetCalcPos( Vector2 pos, float rand_radius = 0 ) {
			// Positions are given for one corner frame and then mirrored. GetRandamPoint is
			// applied to the unmirrored point first; x is then reflected about 525 when
			// GetGoalDir_X(1) is not positive, and y is reflected about 340 for a top corner.
			// Example: (990, 580) for a top corner with the other goal direction becomes
			// (1050−990, 680−580) = (60, 100).
			Chara chara = this.GetEventOwnerChara();

			// X座標.
			Vector2 post_pos = _league.GetRandamPoint( pos, rand_radius, 0 );
			if ( chara.GetGoalDir_X( 1 ) > 0 ) {
				// 左向きはそのまま.
			} else {
				// 右向きな場合、 x=525 を軸に反転.
				post_pos.x -= 525;
				post_pos.x = -post_pos.x;
				post_pos.x += 525;
			}

			// Y座標.
			if ( this._is_bottom ) {
				// 最下部はそのまま.
			} else {
				// 最上部.
				post_pos.y -= 340;
				post_pos.y = -post_pos.y;
				post_pos.y += 340;
			}

			// 座標確定.
			return post_pos;
		}

		/// <summary>
		/// [候補取得メソッド]コーナーキッカー.
		/// </summary>
		/// <returns>The elect.</returns>
		/// <param name="chara_list">Chara list.</param>
		private Chara tmp_GetElect_CornerKicker( List<Chara> chara_list ) {
			// キッカーが参加する場合は仕様を修正してください.
			return _corner_kick_chara;
		}

		/// <summary>
		/// [候補取得メソッド]所属チーム_0箇所目.
		/// </summary>
		/// <returns>The elect.</returns>
		/// <param name="chara_list">Chara list.</param>
		private Chara tmp_GetElect_MyTeam_PosA( List<Chara> chara_list ) {
			// [高シュート].
			Chara chara = null;

			// 高シュートのキャラ.
			chara = this.tmp_GetShootMost( chara_list );

			// 一人もいない場合は最後から.
			if ( chara == null ) {
				// Only when no non-keeper exists is the last list entry taken.
				chara = chara_list[ chara_list.Count - 1 ];
			}

			// Unlike the other selectors, this one removes its pick from the list itself.
			chara_list.Remove( chara );
			return chara;
		}

		/// <summary>
		/// [候補取得メソッド]所属チーム_1箇所目.
		/// </summary>
		/// <returns>The elect.</returns>
		/// <param name="chara_list">Chara list.</param>
		private Chara tmp_GetElect_MyTeam_PosB( List<Chara> chara_list ) {
			// [高シュートDFの場合は優先].
			Chara chara = null;

			// DFで高シュート.
			for ( int i = 0; i < chara_list.Count; i++ ) {
				// Keeps the highest-shoot DF_CB; a tie keeps the earlier entry because only a
				// strictly higher value replaces it. With no DF_CB it returns null, and the caller
				// then uses the last list entry.
				Chara each = chara_list[i];
				if ( each.IsKeeper() )			continue;
				if ( each.GetPositionType() != POSITION_TYPE.DF_CB ) continue;

				// 高シュートのキャラ.
				if ( chara == null ) {
					chara = each;
				} else if ( chara.GetShoot() < each.GetShoot() ) {
					chara = each;
				}
			}

			return chara;
		}

		/// <summary>
		/// [候補取得メソッド]所属チーム_2箇所目.
		/// </summary>
		/// <returns>The elect.</returns>
		/// <param name="chara_list">Chara list.</param>
		private Chara tmp_GetElect_MyTeam_PosC( List<Chara> chara_list ) {
			// [高パスキック].

			Chara chara = null;

			// 高パスキックのキャラ.
			chara = this.tmp_GetPassMost( chara_list );

			return chara;
		}

		/// <summary>
		/// [候補取得メソッド]所属チーム_3箇所目.
		/// </summary>
		/// <returns>The elect.</returns>
		/// <param name="chara_list">Chara list.</param>
		private Chara tmp_GetElect_MyTeam_PosD( List<Chara> chara_list ) {
			// [高シュート.
			Chara chara = null;

			// 高シュートのキャラ.
			chara = this.tmp_GetShootMost( chara_list );

			return chara;
		}

		/// <summary>
		/// [候補取得メソッド]所属チーム_4箇所目.
		/// </summary>
		/// <returns>The elect.</returns>
		/// <param name="chara_list">Chara list.</param>
		private Chara tmp_GetElect_MyTeam_PosE( List<Chara> chara_list ) {
			// [DF.
			Chara chara = null;

			// DFキャラ.
			chara = this.tmp_GetPositionChara( chara_list, POSITION_TYPE.MF_DMF, POSITION_TYPE.DF_SB, POSITION_TYPE.DF_CB );

			return chara;
		}

		/// <summary>
		/// [候補取得メソッド]所属チーム_5箇所目.
		/// </summary>
		/// <returns>The elect.</returns>
		/// <param name="chara_list">Chara list.</param>
		private Chara tmp_GetElect_MyTeam_PosF( List<Chara> chara_list ) {
			// [DF・MF].
			Chara chara = null;

			// DFキャラ.
			chara = this.tmp_GetPositionChara( chara_list, POSITION_TYPE.DF_SB, POSITION_TYPE.DF_CB, POSITION_TYPE.MF_SMF, POSITION_TYPE.MF_DMF, POSITION_TYPE.MF_OMF );

			return chara;
		}

		/// <summary>
		/// [候補取得メソッド]所属チーム_6箇所目.
		/// </summary>
		/// <returns>The elect.</returns>
		/// <param name="chara_list">Chara list.</param>
		private Chara tmp_GetElect_MyTeam_PosG( List<Chara> chara_list ) {
			// [DF.
			Chara chara = null;

			// DFキャラ.
			chara = this.tmp_GetPositionChara( chara_list, POSITION_TYPE.DF_SB, POSITION_TYPE.MF_SMF, POSITION_TYPE.MF_DMF, POSITION_TYPE.MF_OMF );

			return chara;
		}

		/// <summary>
		/// [候補取得メソッド]対象チーム_ゴール前の守りの人.
		/// </summary>
		/// <returns>The elect.</returns>
		/// <param name="chara_list">Chara list.</param>
		private Chara tmp_GetElect_TgtTeam_PosGoalDef( List<Chara> chara_list ) {
			Chara chara = null;

			// DFキャラ.
			chara = this.tmp_GetPositionChara( chara_list, POSITION_TYPE.DF_SB, POSITION_TYPE.DF_CB );

			return chara;
		}

		/// <summary>
		/// [候補取得メソッド]対象チーム_0箇所目.
		/// </summary>
		/// <returns>The elect.</returns>
		/// <param name="chara_list">Chara list.</param>
		private Chara tmp_GetElect_TgtTeam_PosA( List<Chara> chara_list ) {
			// [DF.
			Chara chara = null;

			// DFキャラ.
			chara = this.tmp_GetPositionChara( chara_list, POSITION_TYPE.DF_CB );

			return chara;
		}

		/// <summary>
		/// [候補取得メソッド]対象チーム_1箇所目.
		/// </summary>
		/// <returns>The elect.</returns>
		/// <param name="chara_list">Chara list.</param>
		private Chara tmp_GetElect_TgtTeam_PosB( List<Chara> chara_list ) {
			// [DF.
			Chara chara = null;

			// DFキャラ.
			chara = this.tmp_GetPositionChara( chara_list, POSITION_TYPE.DF_CB );

			return chara;
		}

		/// <summary>
		/// [候補取得メソッド]対象チーム_2箇所目.
		/// </summary>
		/// <returns>The elect.</returns>
		/// <param name="chara_list">Chara list.</param>
		private Chara tmp_GetElect_TgtTeam_PosC( List<Chara> chara_list ) {
			// [DF.
			Chara chara = null;

			// DFキャラ.
			chara = this.tmp_GetPositionChara( chara_list, POSITION_TYPE.MF_DMF, POSITION_TYPE.DF_SB );

			return chara;
		}

		/// <summary>
		/// [候補取得メソッド]対象チーム_3箇所目.
		/// </summary>
		/// <returns>The elect.</returns>
		/// <param name="chara_list">Chara list.</param>
		private Chara tmp_GetElect_TgtTeam_PosD( List<Chara> chara_list ) {
			// [FW.
			Chara chara = null;

			// FWキャラ.
			chara = this.tmp_GetPositionChara( chara_list, POSITION_TYPE.FW_CF, POSITION_TYPE.FW_WG, POSITION_TYPE.MF_OMF, POSITION_TYPE.MF_DMF );

			return chara;
		}

		/// <summary>
		/// [候補取得メソッド]対象チーム_4箇所目.
		/// </summary>
		/// <returns>The elect.</returns>
		/// <param name="chara_list">Chara list.</param>
		private Chara tmp_GetElect_TgtTeam_PosE( List<Chara> chara_list ) {
			// [FW.
			Chara chara = null;

			// FWキャラ.
			chara = this.tmp_GetPositionChara( chara_list, POSITION_TYPE.FW_CF, POSITION_TYPE.FW_WG );

			return chara;
		}

		/// <summary>
		/// 高シュートのキャラ.
		/// </summary>
		/// <returns>The shoot most.</returns>
		/// <param name="chara_list">Chara list.</param>
		private Chara tmp_GetShootMost( List<Chara> chara_list ) {
			Chara chara = null;

			// 最も高シュートのメンバーを選出.
			for ( int i = 0; i < chara_list.Count; i++ ) {
				// Keepers are skipped, and ties keep the earlier player because the comparison is
				// strict. The result is null for an empty or keeper-only list.
				Chara each = chara_list[i];
				if ( each.IsKeeper() )					continue;

				if ( chara == null ) {
					chara = each;
				} else if ( chara.GetShoot() < each.GetShoot() ) {
					chara = each;
				}
			}

			return chara;
		}

		/// <summary>
		/// 高パスキックのキャラ.
		/// </summary>
		/// <returns>The pass most.</returns>
		/// <param name="chara_list">Chara list.</param>
		private Chara tmp_GetPassMost( List<Chara> chara_list ) {
			Chara chara = null;

			// 最も高パスの人.
			for ( int i = 0; i < chara_list.Count; i++ ) {
				// Uses the same rule with GetPass. It picks the kicker before any selector runs,
				// and tmp_GetElect_MyTeam_PosC reuses it on the list after earlier picks were
				// removed.
				Chara each = chara_list[i];
				if ( each.IsKeeper() )					continue;

				if ( chara == null ) {
					chara = each;
				} else if ( chara.GetPass() < each.GetPass() ) {
					chara = each;
				}
			}

			return chara;
		}

		/// <summary>
		/// ポジションキャラ.
		/// </summary>
		/// <returns>The position chara.</returns>
		/// <param name="chara_list">Chara list.</param>
		/// <param name="position_type_ary">Position type ary.</param>
		private Chara tmp_GetPositionChara( List<Chara> chara_list, params POSITION_TYPE[] position_type_ary ) {
			// The outer loop follows the priority of the position types and the inner loop follows
			// list order, so the earliest type wins over list position. Example: for (DF_SB,
			// DF_CB) and the list [CB, SB], the SB is returned.
			for ( int j = 0; j < position_type_ary.Length; j++ ) {
				POSITION_TYPE position_type = position_type_ary[j];

				for ( int i = 0; i < chara_list.Count; i++ ) {
					Chara chara = chara_list[i];
					if ( chara.IsKeeper() )					continue;

					if ( chara.GetPositionType() == position_type ) {
						return chara;
					}
				}
			}
			// Returns null when no non-keeper matches any listed type.
			return null;
		}

		/// <summary>
		/// コーナーキックのポジションを設定.
		/// </summary>
		private void SetCornerKickPosition_old() {
			// ゴール方向.
			float goal_dir_x = _league.GetGoalDir_X( _owner_chara );

			// 自キャラ位置設定.
			Vector2 corner_pos = _league.GetGoalPos( _owner_chara );
			// Places the owner at the goal's x, at y 680 for a bottom corner or 0 for a top one,
			// and gives it the ball.
			if ( this._is_bottom ) {
				corner_pos.y = 680.0f;
			} else {
				corner_pos.y = 0.0f;
			}

			_owner_chara.SetPos( corner_pos );
			_league.SetBallChara( _owner_chara );

			// ゴール位置確定.
			Vector2 goal_pos = _league.GetGoalPos( _owner_chara );
			// goal_pos is shifted by GetGoalDir_X(150) and becomes the anchor for every placement
			// below.
			goal_pos.x -= _owner_chara.GetGoalDir_X( 150 );

			_league.ResetStopCntCharaAll();

			// 自陣ゴール前のプレイヤー配置.
			Chara[] my_player_ary = _league.GetMyTeamAry( _owner_chara );
			// Own players that are neither DF nor GK go to a GetRandamPointEx point around the
			// anchor; the next loop returns own DFs to their formation positions.
			for ( int i = 0; i < my_player_ary.Length; i++ ) {
				Chara chara = my_player_ary[i];
				if ( chara.GetPositionCategory() == POSITION_CATEGORY.DF )	continue;
				if ( chara.GetPositionCategory() == POSITION_CATEGORY.GK )	continue;
				if ( chara == _owner_chara )								continue;

				Vector2 rand_pos = _league.GetRandamPointEx( goal_pos, 50, 300 );
				chara.SetPos( rand_pos );
			}

			// 自陣ゴール前のプレイヤー配置.
			for ( int i = 0; i < my_player_ary.Length; i++ ) {
				Chara chara = my_player_ary[i];
				if ( chara.GetPositionCategory() != POSITION_CATEGORY.DF )	continue;
				if ( chara == _owner_chara )								continue;

				Vector2 pos = chara.GetFormationPos();
				chara.SetPos( pos );
			}

			// 相手陣ゴール前のプレイヤー配置.
			Chara[] target_player_ary = _league.GetTargetTeamAry( _owner_chara );
			// Every opponent whose category is not NONE first takes its formation position; the MF
			// and DF loops after this one overwrite those players, so only the other categories
			// keep their formation spots.
			for ( int i = 0; i < target_player_ary.Length; i++ ) {
				Chara chara = target_player_ary[i];
				if ( chara.GetPositionCategory() == POSITION_CATEGORY.NONE )	continue;
				if ( chara == _owner_chara )								continue;

				Vector2 pos = chara.GetFormationPos();
				chara.SetPos( pos );
			}

			// 相手陣ゴール前のプレイヤー配置.
			for ( int i = 0; i < target_player_ary.Length; i++ ) {
				Chara chara = target_player_ary[i];
				if ( chara.GetPositionCategory() != POSITION_CATEGORY.MF )	continue;
				if ( chara == _owner_chara )								continue;

				Vector2 rand_pos = _league.GetRandamPointEx( goal_pos, 50, 300 );
				// The MF's x is pinned to the anchor minus GetGoalDir_X(10), and y keeps the
				// random value.
				rand_pos.x = goal_pos.x - chara.GetGoalDir_X( 10 );
				chara.SetPos( rand_pos );
			}

			// 相手陣ゴール前のプレイヤー配置.
			for ( int i = 0; i < target_player_ary.Length; i++ ) {
				Chara chara = target_player_ary[i];
				if ( chara.GetPositionCategory() != POSITION_CATEGORY.DF )		continue;
				if ( chara == _owner_chara ) continue;

				Vector2 rand_pos = _league.GetRandamPoint( goal_pos, 100, 0 );
				// DFs get a GetRandamPoint point with 100 around the anchor, and x is pinned to
				// anchor minus GetGoalDir_X(50).
				rand_pos.x = goal_pos.x - chara.GetGoalDir_X( 50 );
				chara.SetPos( rand_pos );
			}

			// 所属判定の更新.
			_league.UpdateCharaBoundingPos();
		}

		/// <summary>
		/// 処理実行.
		/// </summary>
		public override void OnExeEvent() {
			CmdUIMgr cmd_ui_mgr = _league.GetCmdUIMgr();
			CmdNode result_node = cmd_ui_mgr.GetResultNode();

			// アシストしたレプのID.
			string unique_id = result_node.GetId().Replace( "pass_", string.Empty );
			// Stripping "pass_" from the selected node's id must leave an integer; for example
			// "pass_12" gives 12, which is looked up with GetFindChara_formLgManId.
			_pass_chara = _league.GetFindChara_formLgManId( int.Parse( unique_id ) );

			// 万が一いなかったら取る
			if ( _pass_chara == null ) {
				// The fallback takes the character nearest the owner, found with the owner's
				// IsEnemy flag.
				_pass_chara	= _league.GetFind_NearChara( _owner_chara, _owner_chara.IsEnemy() );
			}

			// The kicker earns 2 fans for taking the kick.
			_corner_kick_chara.AddFan( 2 );
			_corner_kick_chara.SetCmdNode_UseStamina( new CmdNode_Pass( "dummy", "コーナーキック", -1, _pass_chara, true, false ) );	// コーナーキックパスカット防止.

			// Pass-cut candidates are computed between kicker and receiver, with the event's
			// parameter characters passed in. One EventNode_PassCut is pushed per candidate, and
			// the receiver's EventNode_PassEnd is pushed after all of them.
			Chara[] cut_chara_ary = _league.GetCreatePassCutCharaAry( _corner_kick_chara, _pass_chara, false, this.GetEventParamCharaList().ToArray() );
			for ( int i = 0; i < cut_chara_ary.Length; i++ ) {
				Chara elect_chara = cut_chara_ary[i];

				// パスカットイベントを追加
				EventNode pass_cut_event = new EventNode_PassCut( false, false, _pass_chara );
				_league.PushEvent( pass_cut_event, 0, elect_chara, _corner_kick_chara );
			}

			// パスが通った処理を追加
			EventNode pass_cut_result = new EventNode_PassEnd(0);
			_league.PushEvent( pass_cut_result, 0, _pass_chara, _corner_kick_chara );

			this.SetNextTern( false );
		}

		/// <summary>
		/// 演出結果時処理.
		/// </summary>
		public override void OnPlayResultDemo() {
			LeagueDemoPlayer demo_player;

			// The demo name follows the corner side, and IsDemoRev on the kicker sets its facing.
			if ( this._is_bottom ) {
				demo_player = this.CreateAddDemo( "corner_kick_bottom", _league.IsDemoRev( _corner_kick_chara ) );
			} else {
				demo_player = this.CreateAddDemo( "corner_kick_top", _league.IsDemoRev( _corner_kick_chara ) );
			}
				
			demo_player.SetDemo_1P( _corner_kick_chara );
			// After the kick demo is set up, the kicker's command node is requested to be cleared.
			this.SetReqCmdNodeClear( _corner_kick_chara );
		}

		/// <summary>
		/// 次のターンのリクエスト有無.
		/// </summary>
		/// <returns><c>true</c>, if req next turn was ised, <c>false</c> otherwise.</returns>
		public override bool IsReqNextTurn() {
			// A corner kick always requests a next turn.
			return true;
		}
	}
}
