/*
 * Starts a pass. It charges the passer's stamina for its command and counts skill use. Then it
 * queues one EventNode_PassCut per defender on the route, followed by the EventNode_PassEnd that
 * completes the pass. Each queued event gets the passer as its first parameter, which it reads
 * back in onStartup. The demo methods read _pass_node, so OnExeEvent must have run first.
 */
namespace LeagueGame2 {
	/// <summary>
	///  EventNode:パスの開始（スタミナを払い、パスコース上の相手のパスカットとパスの終了を積む）
	/// </summary>
	public class EventNode_PassStart : EventNode {
		private bool _is_hi_pass;			// 浮き球のパス
		private Chara _from_chara;			// パスを出すキャラ
		private Chara _to_chara;			// パスを受けるキャラ
		private bool _is_pass_and_go;		// パスアンドゴー（前へのパスを受け手が走って取る）
		private CmdNode _pass_node;			// パスのコマンド

		/// <summary>
		/// パスアンドゴーで受け手が前へ走る距離
		/// </summary>
		private const int PASS_AND_GO_LENGTH = 100;

		public EventNode_PassStart(bool a_is_hi_pass, Chara a_from, Chara a_to, bool a_is_pass_and_go) {
			_is_hi_pass = a_is_hi_pass;
			_from_chara = a_from;
			_to_chara = a_to;
			_is_pass_and_go = a_is_pass_and_go;
		}

		/// <summary>
		/// イベント開始時処理
		/// </summary>
		public override void onStartupEvent() {
			this.AddEventChara(_from_chara);
			this.AddEventChara(_to_chara);
		}

		/// <summary>
		/// 処理実行
		/// </summary>
		public override void OnExeEvent() {
			// 選んだパスのコマンド（キーパーのキックなどコマンドがない時は作る）
			_pass_node = _from_chara.GetCmdNode();
			if (_pass_node == null || !_pass_node.IsCmdType(CMD_TYPE.PASS)) {
				// The fallback cost uses base 30 for a lofted pass and 20 for a low one.
				_pass_node = new CmdNode_Pass("pass", "パス", _from_chara.GetCalcUseStamina(_is_hi_pass ? 30 : 20), _to_chara, _is_hi_pass, _is_pass_and_go);
			}
			_from_chara.SetCmdNode_UseStamina(_pass_node);

			if (_pass_node.IsCmdType(CMD_TYPE.SKILL)) {
				_pass_node.GetSkillData().AddUseCount(1);
			}

			// パスコース上の相手はパスカットを狙う
			Chara[] cut_chara_ary = _league.GetCreatePassCutCharaAry(_from_chara, _to_chara, _is_hi_pass, this.GetEventParamCharaList().ToArray());
			for (int i = 0; i < cut_chara_ary.Length; i++) {
				Chara cut_chara = cut_chara_ary[i];
				CmdNode cut_node = cut_chara.GetCmdNode();
				// A defender counts as waiting only if its command is PASS_CUT_STANDBY. In
				// EventNode_PassCut, a waiting defender keeps its skill bonus, and one that is not
				// waiting has its chance halved.
				bool is_standby = cut_node != null && cut_node.IsCmdType(CMD_TYPE.PASS_CUT_STANDBY);
				_league.PushEvent(new EventNode_PassCut(_is_hi_pass, is_standby, _to_chara), 0, cut_chara, _from_chara);
			}

			// パスが通った処理
			_league.PushEvent(new EventNode_PassEnd(_is_pass_and_go ? PASS_AND_GO_LENGTH : 0), 0, _to_chara, _from_chara);
		}

		/// <summary>
		/// 結果演出時処理
		/// </summary>
		public override void onStartupResultDemo() {
			if (_pass_node.IsCmdType(CMD_TYPE.SKILL)) {
				this.AddEventSkill(_pass_node.GetSkillData());
			}
		}

		/// <summary>
		/// 演出結果時処理
		/// </summary>
		public override void OnPlayResultDemo() {
			if (_pass_node.IsCmdType(CMD_TYPE.SKILL)) {
				SkillDataActive skill_data = _pass_node.GetSkillData();
				this._title = skill_data._skill_name;
				this.CreateAddSkillDemo(_from_chara, skill_data);
			} else {
				this._title = string.Format("{0}から{1}へパス", _from_chara.GetName(), _to_chara.GetName());
				LeagueDemoPlayer demo_player = this.CreateAddDemo(_is_hi_pass ? "pass_hi" : "pass_low", _league.IsDemoRev(_from_chara));
				demo_player.SetDemoTitle(this._title);
				demo_player.SetDemo_1P(_from_chara);
			}
		}
	}
}
