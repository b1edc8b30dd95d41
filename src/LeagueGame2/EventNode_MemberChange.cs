/*
 * Carries out the queued substitutions when executed, then adds the unflipped "member_change" demo
 * with the substitution title.
 */
namespace LeagueGame2 {
	/// <summary>
	///  EventNode:メンバー交代（予約された交代をボールが止まった時に行う）
	/// </summary>
	public class EventNode_MemberChange : EventNode {
		/// <summary>
		/// 処理実行
		/// </summary>
		public override void OnExeEvent() {
			_league.ExeMemberChange();
		}

		/// <summary>
		/// 演出結果時処理
		/// </summary>
		public override void OnPlayResultDemo() {
			this._title = "メンバーチェンジ";
			LeagueDemoPlayer demo_player = this.CreateAddDemo("member_change", false);
			demo_player.SetDemoTitle(this._title);
		}
	}
}
