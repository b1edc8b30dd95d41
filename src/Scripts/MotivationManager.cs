/*
 * Shows the player's action points, the countdown to full recovery and a recovery confirm dialog
 * that spends account items. Init resets the counters, fills the display, wires the three buttons
 * and starts a repeating timer that calls UpdateMotivation, which refreshes the display,
 * recalculates the item cost and redraws the dialog while it is open. SetAccountItemData supplies
 * the held item count that UpdateConfirm compares against the cost. Both dialog buttons run
 * ExeCure, whose coroutine waits for the server reply before refreshing the item data and closing
 * the dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameLib;

public class MotivationManager : MonoBehaviour
{

	[SerializeField]
	private TextUnit _text_now;
	[SerializeField]
	private TextUnit _text_max;
	[SerializeField]
	private TextUnit _text_time;

	[SerializeField]
	private GameObject _obj_cure_comp;
	[SerializeField]
	private GameObject _obj_cure_yet;

	[SerializeField]
	private ButtonAction _button;

	[SerializeField]
	private GameObject _obj_confirm;
	[SerializeField]
	private ConfirmBase _confirm;

	[SerializeField]
	private GameObject _obj_full; //足りている
	[SerializeField]
	private GameObject _obj_half; //足りない
	[SerializeField]
	private GameObject _obj_none; //足りていない
	[SerializeField]
	private ButtonAction _button_ok; //OK
	[SerializeField]
	private ButtonAction _button_half; //部分回復

	private HttpLoader _http_loader = new HttpLoader();

	/// <summary>
	/// Optional callback that ExeCureCoroutine runs after a recovery completes; when it is null,
	/// that step is skipped.
	/// </summary>
	private System.Action _costom_cure_action;
	/// <summary>
	/// The held count, the amount this recovery would spend and the full recovery cost. The held
	/// count stays 0 until SetAccountItemData is called.
	/// </summary>
	private int pos_account_item;
	private int use_account_item;
	private int cost_account_item;



	//初期化
	public void Init() {

		pos_account_item = 0;
		use_account_item = 0; //使用アクション数
		cost_account_item = 0; //回復に必要なアカウントアイテム数


		SetMotivation(
			UserData.GetMotivationNow(), 
			UserData.GetMotivationMax(), 
			UserData.GetMotivationTime());

		this._button.SetDecisionState(ButtonAction.State.NONE);
		this._button.SetPlaySe("se_0001");
		this._button.SetActionFunction(() => {
			this.OpenConfirm();
		});

		this._button_ok.SetDecisionState(ButtonAction.State.NONE);
		this._button_ok.SetPlaySe("se_0001");
		this._button_ok.SetActionFunction(() => {
			this.ExeCure();
		});

		this._button_half.SetDecisionState(ButtonAction.State.NONE);
		this._button_half.SetActionFunction(() => {
			this.ExeCure();
		});

		// The timer key "motivation" must match the one OnDestroy stops.
		TimeCounter.StartTimer("motivation", 1, UpdateMotivation);

		// The dialog starts hidden, and CloseConfirm only acts if the confirm reports itself
		// active.
		CloseConfirm();

	}


	//アクションPの表示
	public void SetMotivation(int a_now, int a_max, string a_time) {

		// The shown value is clamped to the maximum; now 12 with max 10 displays "10".
		this._text_now.SetText(Mathf.Min(a_now, a_max).ToString());
		this._text_max.SetText(  "/" + a_max.ToString());


		// A null recovery time is treated as fully recovered, so the cure button is disabled and
		// any open dialog is closed.
		if(a_time == null) {
			this._button._invalid_flg = true;
			this._obj_cure_comp.SetActive(true);
			this._obj_cure_yet.SetActive(false);
			this.CloseConfirm();
		}else{

			//回復表示監視
			this._button._invalid_flg = false;
			this._obj_cure_comp.SetActive(false);
			this._obj_cure_yet.SetActive(true);
			System.TimeSpan ts = TimeManager.DiffTime (a_time);
			// Time to full is the elapsed difference plus one interval for each point after the
			// next. With max 10, now 7 and an interval of 300, t = 2*300+1 = 601 seconds.
			int t = ( a_max - a_now - 1 ) * int.Parse ( Def.GetConstData(Def.REC_ACT_TIME_INTERVAL) ) + 1 ; //ずれを0秒に補正
			ts = ts.Add ( new System.TimeSpan ( 0, 0, t ) );
			// Days are folded into hours, so 1 day 2 hours shows as "26:mm:ss".
			string t_time = string.Format ("{0:D}:{1:D2}:{2:D2}", ts.Days * 24 + ts.Hours, ts.Minutes, ts.Seconds);
			this._text_time.SetText(t_time);
		}

	}

	//アクションPを更新する
	public void UpdateMotivation() {
		// The cost is (max - now) times the per-point cost, so max 10, now 7 and 5 per point give
		// 15.
		UserData.UpdateMotivation();
		SetMotivation(
			UserData.GetMotivationNow(), 
			UserData.GetMotivationMax(), 
			UserData.GetMotivationTime());
		
		//ストーンの数字を変更する
		cost_account_item = Mathf.CeilToInt(  ( UserData.GetMotivationMax() - UserData.GetMotivationNow() ) * int.Parse ( Def.GetConstData(Def.COST_ACT_CURE) ) ); 
		// The dialog is redrawn only while it is visible, so an open dialog follows the timer.
		if (this._obj_confirm.activeSelf) {
			this.UpdateConfirm ();
		}
	}


	public void SetCostomCureAction(System.Action act) {
		this._costom_cure_action = act;
	}

	public void OpenConfirm() {
		UpdateConfirm ();
		this._obj_confirm.SetActive (true);
		// The dialog is moved to the world origin each time it opens.
		this._obj_confirm.transform.transform.position = Vector3.zero;
		this._confirm.On ();
		this._confirm.SetFunctionCloseButton (CloseConfirm);

	}

	public void CloseConfirm() {
		if (_confirm.IsActive ()) {
			this._confirm.Off ();
			this._obj_confirm.SetActive (false);
		}
	}

	public void ExeCure() {
		StartCoroutine (ExeCureCoroutine ());
	}

	IEnumerator ExeCureCoroutine() {
		_http_loader.Startup ();
		// Sends an empty parameter dictionary, so the OK and partial buttons send an identical
		// request.
		_http_loader.AddRequest ("exe_cure", Common.GetWebServerURL ("web/common/exe_cure.php"), new Dictionary<string, object> (), HttpRequest2.SIMPLE_MODE.NONE);
		_http_loader.StartRequest ();
		// Polls once per frame until every queued request reports completion.
		while (!_http_loader.IsCmpAll ()) {
			yield return 0;
		}

		// Reloads the held count from the currency total after the server reply, which also
		// recomputes the cost.
		SetAccountItemData (GameMgr.GetInstance().GetVirtualCurrancySum());

		AudioManager.PlaySe ("se_0100");

		if (_costom_cure_action != null) {
			_costom_cure_action();
		}
		CloseConfirm ();
	}



	/// <summary>
	/// 回復確認ダイアログを更新
	/// </summary>
	public void UpdateConfirm() {
		if (cost_account_item == 0) {
			CloseConfirm ();
		}

		// By default the dialog plans to spend the full cost.
		use_account_item = cost_account_item;
		int after_motivation = UserData.GetMotivationNow ();;
		int after_motivation_max = UserData.GetMotivationMax ();
		int t_motivation_max = UserData.GetMotivationMax ();
		if (cost_account_item > pos_account_item) {
			// When items fall short, the held count is rounded down to a whole number of points.
			// With 23 held and 5 per point, 20 are used and the "after" value becomes now + 4.
			use_account_item = pos_account_item - pos_account_item % int.Parse ( Def.GetConstData(Def.COST_ACT_CURE) );
			after_motivation_max = after_motivation + Mathf.CeilToInt ( use_account_item / int.Parse ( Def.GetConstData(Def.COST_ACT_CURE) ) );
		}
		//回復
		GameObject t_obj = Common.GetFindGameObj (this._obj_confirm, "actionP");
		Common.SetFindTextVal (t_obj, "_dytext_actionP_before",after_motivation.ToString()); //現在のアクションポイント数
		Common.SetFindTextVal (t_obj, "_dytext_actionP_after", after_motivation_max.ToString()); //回復後のアクションポイント数
		Common.SetFindTextVal (t_obj,"_dytext_actionP_Max", "/" + t_motivation_max.ToString()); //回復後のアクションポイントの最大値
		//ハート
		GameObject t_obj2 = Common.GetFindGameObj (this._obj_confirm, "heart_confirm");
		Common.SetFindTextVal (t_obj2,"_dytext_heart_before",pos_account_item.ToString("#,0")); //現在保有中のアカウントアイテム数
		Common.SetFindTextVal (t_obj2,"_dytext_heart_after",(pos_account_item - use_account_item ).ToString("#,0")); //回復後のアカウントアイテムのストーン数

		// Branches are checked in order. Holding no more than one point's cost shows the "none"
		// panel, a shortfall shows the partial panel, and otherwise the full panel is shown.
		if (pos_account_item <= int.Parse ( Def.GetConstData(Def.COST_ACT_CURE) )) {
			//保持数が回復の指定数量(COST_ACT_CURE)以下の場合
			this._obj_none.SetActive(true);
			this._obj_half.SetActive(false);
			this._obj_full.SetActive(false);

		} else if ( cost_account_item > pos_account_item) {
			//回復に必要なアカウントアイテム数 > 保持数の場合　※かつ、保持数 > 回復の指定数量(COST_ACT_CURE)の場合
			this._obj_none.SetActive(false);
			this._obj_half.SetActive(true);
			this._obj_full.SetActive(false);

		} else {
			//回復に必要なアカウントアイテム数 <= 保持数の場合
			this._obj_none.SetActive(false);
			this._obj_half.SetActive(false);
			this._obj_full.SetActive(true);
		}

	}
	/// <summary>
	/// アカウントアイテム（ストーン）の総数をセット
	/// </summary>
	/// <param name="a_pos_num">A position number.</param>
	/// <param name="a_use_num">A use number.</param>
	public void SetAccountItemData(int a_pos_num, int a_use_num=-1) {
		UserData.UpdateMotivation();
		UpdateMotivation();
		// Uses the same cost formula as UpdateMotivation, so the cost and the planned spend start
		// out equal.
		int after_motivation_max = Mathf.CeilToInt (  ( UserData.GetMotivationMax() - UserData.GetMotivationNow() ) * int.Parse ( Def.GetConstData(Def.COST_ACT_CURE) ) );
		pos_account_item = a_pos_num;
		use_account_item = after_motivation_max;
		cost_account_item = after_motivation_max;
	}
	public void OnDestroy(){
		// Unregisters the timer started in Init so it stops calling into this destroyed object.
		TimeCounter.StopTimer ("motivation");
	}
}
