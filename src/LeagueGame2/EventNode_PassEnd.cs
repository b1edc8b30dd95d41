/*
 * Hands the ball to the receiver once the cut attempts on the pass have run; EventNode_PassStart
 * pushes those cut events before this one. If a cut already took the ball, this event only clears
 * the passer's command and asks for the next turn. For pass and go, the receiver is first moved
 * toward the goal by the through length.
 */
using UnityEngine;

namespace LeagueGame2 {
	/// <summary>
	///  EventNode:パスの終了（カットされていなければ受け手がボールを取る）
	/// </summary>
	public class EventNode_PassEnd : EventNode {
		private int _through_length;		// スルーパス：受け手が前へ走って取る距離（0で足元）
		private Chara _receive_chara;		// パスを受けるキャラ
		private Chara _pass_chara;			// パスを出したキャラ
		private bool _is_void;				// パスカットされていた

		public EventNode_PassEnd(int a_through_length) {
			_through_length = a_through_length;
		}

		/// <summary>
		/// 開始時処理
		/// </summary>
		public override void onStartup() {
			_receive_chara = this.GetEventOwnerChara();
			_pass_chara = this.GetEventParamCharaList()[0];
		}

		/// <summary>
		/// イベント開始時処理
		/// </summary>
		public override void onStartupEvent() {
			this.AddEventChara(_receive_chara);
		}

		/// <summary>
		/// 処理実行
		/// </summary>
		public override void OnExeEvent() {
			this.SetReqCmdNodeClear(_pass_chara);
			// Done before the cut check, so the passer's command is cleared and the turn advances
			// whether or not the pass got through.
			this.SetNextTern(true);

			// パスカットされている
			if (_league.GetBallChara() != _pass_chara) {
				_is_void = true;
				return;
			}

			// スルーパスは前で受ける（フィールドの外へは出ない）
			if (_through_length > 0) {
				Vector2 pos = _receive_chara._pos;
				// Example: if GetGoalDir_X returns +100 for x 1000, the result 1100 is clamped to
				// 1050.
				pos.x = Mathf.Clamp(pos.x + _receive_chara.GetGoalDir_X(_through_length), 0.0f, 1050.0f);
				_receive_chara.SetPos(pos);
			}
			_league.SetBallChara(_receive_chara);
			// The passer earns 2 fans and the receiver 1 for a completed pass.
			_pass_chara.AddFan(2);
			_receive_chara.AddFan(1);
		}

		/// <summary>
		/// 演出結果時処理
		/// </summary>
		public override void OnPlayResultDemo() {
			if (_is_void) {
				return;
			}
			this._title = string.Format("{0}がボールを受けた", _receive_chara.GetName());
			LeagueDemoPlayer demo_player = this.CreateAddDemo("pass_end", _league.IsDemoRev(_receive_chara));
			demo_player.SetDemoTitle(this._title);
			demo_player.SetDemo_1P(_receive_chara);
		}

		/// <summary>
		/// 処理終了時処理
		/// </summary>
		public override void OnPlayEnd() {
			if (_is_void) {
				return;
			}
			// 受け手の移動後にアクションコンボチェック
			_league.UpdateActionComboResetCheck(_receive_chara);
		}
	}
}
