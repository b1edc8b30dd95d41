/*
 * Buttons and views for the facility management screens. A ManageButtonAction press changes the
 * screen or dialog state held in StdManage according to its button type, then asks the
 * ManageManager to refresh. The back button steps from staff to detail, or otherwise to the
 * selection screen. The other classes draw a facility symbol, the five staff slots with their
 * unlock levels, and one row of the staff candidate list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Manage
{
	/// <summary>
	/// 経営の画面のボタン（押すと画面の状態を変えて、画面を更新する）
	/// </summary>
	public class ManageButtonAction : ButtonAction
	{
		/// <summary>
		/// Values are stored as ints through setBtnType and cast back in Action, so their order
		/// matters.
		/// </summary>
		public enum Type
		{
			go_in = 0,		// 施設の詳細へ
			staff,			// スタッフへ
			staff_back,		// スタッフから詳細へ
			confirm,		// 強化の確認を開く
			extend,			// 強化する
			extend_close,	// 確認を閉じる
			campaign,		// 工事の短縮の確認を開く
			yes_btn,		// 短縮する
			goto_shop,		// ショップへ
		}

		private int _btn_type;
		private int _scene_type;
		private int _manage_type;

		public void setBtnType(int a_type) { _btn_type = a_type; }
		public void setSceneType(int a_type) { _scene_type = a_type; }
		public void setManageType(int a_type) { _manage_type = a_type; }

		public override void Action()
		{
			base.Action();
			// The button is put back to the NONE state before the state changes below.
			SetState(State.NONE);
			switch ((Type)_btn_type) {
				case Type.go_in:
					StdManage.setAppManageType(_manage_type);
					StdManage.setAppSceneType((int)SceneType.DETAIL);
					break;
				case Type.staff:
					StdManage.setAppSceneType((int)SceneType.STAFF);
					break;
				case Type.staff_back:
					StdManage.setAppSceneType((int)SceneType.DETAIL);
					break;
				case Type.confirm:
					StdManage.setDialogManageType(StdManage.getDialogUpdateType.manage_up);
					StdManage.setAppDialogViewFlg(true);
					break;
				case Type.campaign:
					StdManage.setDialogManageType(StdManage.getDialogUpdateType.campaign);
					StdManage.setAppDialogViewFlg(true);
					break;
				case Type.extend:
				// Extending from the dialog and confirming a shortening both only raise the EXTEND
				// update flag.
				case Type.yes_btn:
					StdManage.setManageUpdateDataFlg(true, StdManage.UpdateType.EXTEND);
					break;
				case Type.extend_close:
					StdManage.setAppDialogViewFlg(false);
					break;
				case Type.goto_shop:
					// Loading the shop scene returns early, so no management refresh runs for this
					// button.
					SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel("shop", 0.2f, -0.2f);
					return;
			}
			((ManageManager)CommonManager.Instance).ManageUpdate(true);
		}
	}

	/// <summary>
	/// 経営の画面の戻る（スタッフから詳細へ、詳細から施設を選ぶ画面へ）
	/// </summary>
	public class ManageBackButton : ButtonAction
	{
		private float _move_speed;		// 浮かぶ時間

		public void SetMoveSpeed(float a_speed) { _move_speed = a_speed; }

		public override void Action()
		{
			base.Action();
			SetState(State.NONE);
			int scene_type = StdManage.getAppSceneType();
			// From STAFF the back button returns to DETAIL; from any other scene it goes to
			// SELECT, and any open dialog is closed.
			StdManage.setAppSceneType(scene_type == (int)SceneType.STAFF ? (int)SceneType.DETAIL : (int)SceneType.SELECT);
			StdManage.setAppDialogViewFlg(false);
			((ManageManager)CommonManager.Instance).ManageUpdate(true);
		}
	}

	/// <summary>
	/// 施設のシンボル（種類とLvの画像）
	/// </summary>
	public class ManageSymbolControl : MonoBehaviour
	{
		private int _manage_type;
		private int _lv;
		private List<GameObject> _symbol_list = new List<GameObject>();

		public void setSymbolManageType(int a_type) { _manage_type = a_type; }
		public void setSymbolLv(int a_lv) { _lv = a_lv; }
		public void setSymbolObgect(List<GameObject> a_list) { _symbol_list = a_list; }

		/// <summary>
		/// シンボルの画像を出す（a_size 1:通常）
		/// </summary>
		public void setSymbolData(int a_size)
		{
			// Example: type 3, Lv 5 and size 1 load "Texture/Manage/manage_3_05_1", with Lv padded
			// to two digits. The same sprite goes to every symbol object in the list.
			Sprite sprite = SpriteManager.SetSprite(string.Format("Texture/Manage/manage_{0}_{1:D2}_{2}", _manage_type, _lv, a_size));
			foreach (GameObject symbol in _symbol_list) {
				symbol.GetComponent<SpriteRenderer>().sprite = sprite;
			}
		}
	}

	/// <summary>
	/// 施設のスタッフの枠（置いたキャラ、選んでいる枠、開いていない枠の開くLv）
	/// </summary>
	public class ManageSetStaffControl : MonoBehaviour
	{
		private const int STAFF_MAX = 5;

		private StdManage.ManageBuildUserData _user_data;
		private List<StdManage.ManageDeckCharaData> _staff_list = new List<StdManage.ManageDeckCharaData>();
		private int _select_staff_no = 1;
		private List<int> _up_lv_list = new List<int>();

		public void setManageUserData(StdManage.ManageBuildUserData a_data) { _user_data = a_data; }
		public void setManageStaffList(List<StdManage.ManageDeckCharaData> a_list) { _staff_list = a_list; }
		public void setSelectStaffNo(int a_no) { _select_staff_no = a_no; }
		public void setStaffUpLvData(List<int> a_list) { _up_lv_list = a_list; }

		public void setObjectData()
		{
			// Unlock levels above the building's current Lv, in list order, are matched to the
			// locked slots one by one.
			List<int> next_up_lv = _up_lv_list.FindAll(lv => lv > _user_data._lv);
			for (int i = 0; i < STAFF_MAX; i++) {
				GameObject slot = Common.GetFindGameObj_formPath(gameObject, "staff" + (i + 1));
				GameObject open_obj = Common.GetFindGameObj_formPath(slot, "_case_open");
				GameObject lock_obj = Common.GetFindGameObj_formPath(slot, "_case_lock");
				bool is_open = i < _user_data._staff_num;
				open_obj.SetActive(is_open);
				lock_obj.SetActive(! is_open);
				if (! is_open) {
					int lock_index = i - _user_data._staff_num;
					// Example: with Lv 4, two open slots and unlock levels [3, 5, 8], the
					// remaining list is [5, 8]. So slot 3 shows Lv5, slot 4 shows Lv8 and slot 5
					// shows "-".
					Common.SetFindTextVal2(lock_obj, "_dytext_open_lv", lock_index < next_up_lv.Count ? "Lv" + next_up_lv[lock_index] : "-");
					continue;
				}
				// Open slots beyond the staff list show an empty name and a hidden icon.
				StdChara.CharaDataEx chara_data = i < _staff_list.Count ? _staff_list[i]._chara_data : null;
				GameObject icon_obj = Common.GetFindGameObj_formPath(open_obj, "Icon");
				icon_obj.SetActive(chara_data != null);
				Common.SetFindTextVal2(open_obj, "_dytext_name", chara_data != null ? chara_data._name : string.Empty);
				if (chara_data != null) {
					icon_obj.GetComponent<ObjectIcon>().SetIcon(chara_data, ObjectIcon.SIZE.SIZE_76, ObjectIcon.FRAME.TOUCH);
				}
				// A copy made inside the loop, so each slot's handler keeps its own 1-based number
				// rather than the shared loop variable.
				int staff_no = i + 1;
				ButtonAction btn = Common.Add_OR_GetComponent<ButtonAction>(open_obj);
				btn.SetDecisionState(ButtonAction.State.NONE);
				btn.SetActionFunction(() => {
					// Pressing a slot records its number as the one to change and refreshes the
					// screen.
					StdManage.setManageDeckChangeManId(staff_no);
					((ManageManager)CommonManager.Instance).ManageUpdate(true);
				});
			}
		}

		/// <summary>
		/// 入れ替える枠にカーソルを出す
		/// </summary>
		public void SetFocus(int a_staff_no)
		{
			for (int i = 0; i < STAFF_MAX; i++) {
				// Slot numbers are 1-based; only the matching slot's cursor is shown, and 0 hides
				// all of them.
				Common.GetFindGameObj_formPath(gameObject, "staff" + (i + 1) + "/cursor").SetActive(i + 1 == a_staff_no);
			}
		}
	}

	/// <summary>
	/// スタッフに置けるキャラの一覧の1行（置いてある施設、選べない理由、施設で増える数）
	/// </summary>
	public class ManageListUnit : MonoBehaviour
	{
		public ButtonAction _detail_btn;
		public GameObject _in_company_obj;
		public GameObject _in_stadium_obj;
		public GameObject _in_clubhouse_obj;
		public GameObject _no_select_list_obj;
		public GameObject _no_select_staff_obj;
		public GameObject _no_select_team_obj;
		public GameObject _no_select_injury_obj;
		public GameObject _no_select_expedition_obj;
		public TextUnit _manage_status_title_text;
		public TextUnit _manage_status_num_text;

		public void SetCharaDetail(StdChara.CharaDataEx a_chara_data)
		{
			// All reasons a character cannot be chosen are hidden first, before the manager's
			// per-character handling runs at the end.
			foreach (GameObject obj in new GameObject[] { _no_select_list_obj, _no_select_staff_obj, _no_select_team_obj, _no_select_injury_obj, _no_select_expedition_obj }) {
				obj.SetActive(false);
			}
			Common.GetFindGameObj_formPath(gameObject, "Icon").GetComponent<ObjectIcon>().SetIcon(a_chara_data, ObjectIcon.SIZE.SIZE_76, ObjectIcon.FRAME.TOUCH);
			Common.SetFindTextVal2(gameObject, "_dytext_name", a_chara_data._name);
			Common.SetFindTextVal2(gameObject, "_dytext_lv", a_chara_data._lv.ToString());
			((ManageManager)CommonManager.Instance).fnc_SelectStaffNode_Param(gameObject, a_chara_data);
		}
	}
}
