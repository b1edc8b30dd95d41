/*
 * A friend-screen button whose Action runs the base action, then switches on the type given to
 * setBtnType. It writes the selected user, the dialog view type and show or run flags into
 * StdFriend's static state; nothing is sent from this class.
 */
using UnityEngine;
using Friend;

namespace GameLib {
	/// <summary>
	/// フレンド画面のボタン（押すとダイアログを開く・閉じる、ダイアログの決定でサーバーに送る）
	/// 0:フレンド（解除の確認） 1:申請を受けた人（拒否の確認） 2:申請を受けた人（承認の確認） 4:申請した人（取り下げの確認）
	/// 5:解除・取り下げ 6:拒否 7:承認 8:検索した人に申請 10:検索を開く 11:検索 12:閉じる
	/// </summary>
	public class FriendButtonAction : ButtonAction {
		/// <summary>
		/// -1 matches no case, so until setBtnType runs only base.Action has any effect.
		/// </summary>
		private int _btn_type = -1;
		private float _move_speed;
		private StdFriend.FriendData _select_user_data;

		public override void Action() {
			base.Action();
			// Button types and dialog view types are numbered separately: type 0 opens view 4, 1
			// opens view 2, 2 opens view 3 and 4 opens view 6.
			switch(_btn_type) {
			case 0:
				OpenDialog(4);
				break;
			case 1:
				OpenDialog(2);
				break;
			case 2:
				OpenDialog(3);
				break;
			case 4:
				OpenDialog(6);
				break;
			case 5:
			case 6:
			case 7:
				// Only the run flag is set, so the view type stays whatever the open dialog set.
				StdFriend.setAppDialogFncFlg(true);
				break;
			case 8:
				StdFriend.setAppDialogViewType(0);
				StdFriend.setAppDialogFncFlg(true);
				break;
			case 10:
				StdFriend.setFriendUserData(StdFriend.ResetFriendData());
				StdFriend.setAppDialogViewType(5);
				StdFriend.setSeachDialogFlg(true);
				StdFriend.setAppDialogViewFlg(true);
				break;
			case 11:
				StdFriend.setAppDialogViewType(5);
				StdFriend.setAppDialogFncFlg(true);
				break;
			case 12:
				StdFriend.setSeachDialogFlg(false);
				StdFriend.setAppDialogViewFlg(false);
				break;
			}
		}

		/// <summary>
		/// 選んだ人の確認ダイアログ（a_dialog_type:送る処理）を開く
		/// </summary>
		private void OpenDialog(int a_dialog_type) {
			// This is null unless setSelectUserData ran first.
			StdFriend.setFriendUserData(_select_user_data);
			StdFriend.setAppDialogViewType(a_dialog_type);
			StdFriend.setAppDialogViewFlg(true);
		}

		public void setBtnType(int a_type) {
			_btn_type = a_type;
			SetDecisionState(State.NONE);
		}

		public void setSelectUserData(StdFriend.FriendData a_data) {
			_select_user_data = a_data;
		}

		public void SetMoveSpeed(float a_speed) {
			_move_speed = a_speed;
		}
	}
}
