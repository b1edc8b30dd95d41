/*
 * A confirm panel for skipping a match with a ticket. Show reads the ticket count, enables the OK
 * button only when the count is positive, and wires OK to the division confirm's ExeSkip and the
 * close button to Hide. SetGameSkipConfirmData must run before Show.
 */
using UnityEngine;
using League2Select;

namespace GameLib {
	/// <summary>
	/// 試合スキップチケットで試合をとばすかの確認
	/// </summary>
	public class League2GameSkipConfirm : MonoBehaviour {
		private const int ITEM_ID_GAME_SKIP_TICKET = 6;	// 試合スキップチケット

		private SubWnd_DivisionConfirm _division_confirm;
		private League2DivisionDataM _division_data_m;

		public void SetGameSkipConfirmData(SubWnd_DivisionConfirm a_division_confirm, League2DivisionDataM a_division_data_m) {
			_division_confirm = a_division_confirm;
			_division_data_m = a_division_data_m;
		}

		/// <summary>
		/// チケットの数を出して開く（なければとばせない）
		/// </summary>
		public void Show() {
			int ticket_num = Singleton<UserItemHolder>.GetInstance().GetItemNum(ITEM_ID_GAME_SKIP_TICKET.ToString());
			Common.SetFindTextVal2(gameObject, "_dytext_ticket_num", ticket_num.ToString());
			GameObject ok_obj = Common.GetFindGameObj_formPath(gameObject, "btn_ok");
			ok_obj.SetActive(ticket_num > 0);
			Common.GetFindGameObj_formPath(gameObject, "_case_lack_ticket").SetActive(ticket_num <= 0);
			// The lambda reads the fields when clicked, so whatever data was set last before the
			// click is what gets skipped.
			ok_obj.GetComponent<ButtonAction>().SetActionFunction(() => { _division_confirm.ExeSkip(_division_data_m); });
			Common.GetFindGameObj_formPath(gameObject, "ButtonClose").GetComponent<ButtonAction>().SetActionFunction(() => { Hide(); });
			gameObject.SetActive(true);
		}

		public void Hide() {
			gameObject.SetActive(false);
		}
	}
}
