/*
 * Decides whether one defender on the pass route steals the ball. EventNode_PassStart pushes one
 * of these per defender, with the defender as owner and the passer as first parameter. Once one of
 * them succeeds, the rest find the ball off the passer and void themselves. The chance sets the
 * defender's technique against the passer's pass, both raised by skill values.
 */
namespace LeagueGame2 {
	/// <summary>
	///  EventNode:パスカット（カットするキャラのテクニックとパスを出したキャラのパスで決まる）
	/// </summary>
	public class EventNode_PassCut : EventNode {
		private bool _is_hi_pass;			// 浮き球のパス（カットしにくい）
		private bool _is_standby;			// パスカットを待ち構えていた（しないと半分の確率）
		private Chara _pass_target;			// パスを受けるキャラ
		private Chara _cut_chara;			// カットを狙うキャラ
		private Chara _pass_chara;			// パスを出したキャラ
		private CmdNode _cut_node;			// カットするキャラのコマンド（待ち構えていた時だけ）
		private bool _is_void;				// 先にボールが奪われていた
		private bool _is_cut;				// カット成功

		public EventNode_PassCut(bool a_is_hi_pass, bool a_is_standby, Chara a_pass_target) {
			_is_hi_pass = a_is_hi_pass;
			_is_standby = a_is_standby;
			_pass_target = a_pass_target;
		}

		/// <summary>
		/// 開始時処理
		/// </summary>
		public override void onStartup() {
			_cut_chara = this.GetEventOwnerChara();
			_pass_chara = this.GetEventParamCharaList()[0];
			if (_is_standby) {
				// Only a waiting defender's command is kept, so skill bonuses, skill use counts
				// and skill demos apply only when it prepared for the pass.
				_cut_node = _cut_chara.GetCmdNode();
			}
		}

		/// <summary>
		/// イベント開始時処理
		/// </summary>
		public override void onStartupEvent() {
			this.AddEventChara(_cut_chara);
			this.AddEventChara(_pass_chara);
		}

		/// <summary>
		/// 処理実行
		/// </summary>
		public override void OnExeEvent() {
			// 前のパスカットで奪われている
			if (_league.GetBallChara() != _pass_chara) {
				// An earlier cut in the same pass already took the ball, so this one changes
				// nothing and shows no demo.
				_is_void = true;
				return;
			}

			CmdNode pass_node = _pass_chara.GetCmdNode();
			int pass_val = _pass_chara.GetPass();
			if (pass_node != null && pass_node.IsCmdType(CMD_TYPE.SKILL)) {
				pass_val += pass_node.GetSkillData()._val;
			}
			int cut_val = _cut_chara.GetTec();
			if (_cut_node != null && _cut_node.IsCmdType(CMD_TYPE.SKILL)) {
				cut_val += _cut_node.GetSkillData()._val;
				// The use count grows only when the cut is actually attempted.
				_cut_node.GetSkillData().AddUseCount(1);
			}

			// 互角で50%、待ち構えていない・浮き球はそれぞれ半分、受け手のマーク（80以内）は+10%
			int per = cut_val * 100 / System.Math.Max(1, cut_val + pass_val);
			if (!_is_standby) {
				per /= 2;
			}
			if (_is_hi_pass) {
				per /= 2;
			}
			if ((_cut_chara._pos - _pass_target._pos).magnitude <= 80.0f) {
				per += 10;
			}

			_is_cut = _league.IsPercentTrue(per);
			_cut_chara.SetCmdSuccess(_is_cut);
			_pass_chara.SetCmdSuccess(!_is_cut);

			if (_is_cut) {
				// カットしたキャラがボールを取る
				_league.SetBallChara(_cut_chara);
				// The cutter earns 4 fans without a skill and 2 with one; the passer still gets 1.
				_cut_chara.AddFan(_cut_node != null && _cut_node.IsCmdType(CMD_TYPE.SKILL) ? 2 : 4);
				_pass_chara.AddFan(1);
				this.SetNextTern(true);
			} else {
				// 飛び込んだキャラの硬直
				_cut_chara.SetStopCnt(36);
				_cut_chara.AddFan(1);
			}
		}

		/// <summary>
		/// 結果演出時処理
		/// </summary>
		public override void onStartupResultDemo() {
			if (!_is_void && _cut_node != null && _cut_node.IsCmdType(CMD_TYPE.SKILL)) {
				// Skipped for voided events, so an unused skill is not listed.
				this.AddEventSkill(_cut_node.GetSkillData());
			}
		}

		/// <summary>
		/// 演出結果時処理
		/// </summary>
		public override void OnPlayResultDemo() {
			if (_is_void) {
				return;
			}

			// 守備スキル演出
			if (_cut_node != null && _cut_node.IsCmdType(CMD_TYPE.SKILL)) {
				this.CreateAddSkillDemo(_cut_chara, _cut_node.GetSkillData()).SetFateChara(_cut_chara, _pass_chara);
			}

			LeagueDemoPlayer demo_player = this.CreateAddDemo(_is_cut ? "pass_cut_success" : "pass_cut_fail", _league.IsDemoRev(_pass_chara));
			if (_is_cut) {
				this._title = string.Format("{0}がパスカット！", _cut_chara.GetName());
			} else {
				this._title = string.Format("{0}のパスカット失敗", _cut_chara.GetName());
			}
			demo_player.SetDemoTitle(this._title);
			demo_player.SetDemo_1P(_pass_chara);
			demo_player.SetDemo_2P(_cut_chara);
			demo_player.SetFateChara(_cut_chara, _pass_chara);
			// Shows the rate for the non-enemy side: the cutter's when the passer is an enemy,
			// otherwise the passer's.
			demo_player.SetSuccessPer(_pass_chara.IsEnemy() ? _cut_chara.GetCmdSuccessPer() : _pass_chara.GetCmdSuccessPer());
		}

		/// <summary>
		/// 処理終了時処理
		/// </summary>
		public override void OnPlayEnd() {
			if (!_is_cut) {
				return;
			}
			// ボールが相手チームへ
			if (_cut_chara.IsEnemy()) {
				// The combo count is reset only when the enemy steals the ball; the combo team
				// switches either way.
				_league.ResetActionComboCnt(false);
			}
			_league.SetActionComboTeamId_force(_cut_chara.GetTeamId());
		}
	}
}
