/*
 * Shows the first unread code-entry result as a dialog and marks it read, so each later Open call
 * moves on to the next unread one.
 */
using UnityEngine;

namespace GameLib {
	/// <summary>
	/// オーナールームのコード入力結果のお知らせ（未読のものを1件ずつ出す）
	/// </summary>
	public class NoticeCodeResult : ConfirmBase {
		[SerializeField] private TextUnit _name_text;		// イベント名
		[SerializeField] private TextUnit _message_text;	// 結果

		/// <summary>
		/// 未読の結果を1件開く
		/// </summary>
		public void Open() {
			GameMgr game_mgr = GameMgr.GetInstance();
			foreach(CodeData data in game_mgr.GetCodeDataArray().Values) {
				if(data._read_flg) {
					continue;
				}
				_name_text.SetText(data._event_name);
				// A null or empty error message means the code succeeded, so a fixed reward
				// message is shown instead.
				if(string.IsNullOrEmpty(data._error_msg)) {
					_message_text.SetText("已獲得獎勵。");
				}
				else {
					_message_text.SetText(data._error_msg);
				}
				game_mgr.SetCodeDataReadFlg(data._event_id, true);
				On();
				break;
			}
		}
	}
}
