/*
 * Fills the owner info panel from UserData with name, level, gold and action points shown as
 * current/max (e.g. "30/50"), and wires the close button to hide the panel. Values are read once
 * per Setup call, so Setup must be called again to refresh them.
 */
using UnityEngine;

namespace GameLib {
	/// <summary>
	/// オーナー情報の表示（名前・レベル・所持金・アクションP）
	/// </summary>
	public class OwnerInfoDisp : MonoBehaviour {
		[SerializeField] private TextUnit _name_text;		// オーナー名
		[SerializeField] private TextUnit _lv_text;			// レベル
		[SerializeField] private TextUnit _gold_text;		// 所持金
		[SerializeField] private TextUnit _act_text;		// アクションP
		[SerializeField] private ButtonAction _btn_close;	// 閉じる

		/// <summary>
		/// 表示内容の設定
		/// </summary>
		public void Setup() {
			_name_text.SetText(UserData.GetOwnerName());
			_lv_text.SetText(UserData.GetOwnerLv().ToString());
			_gold_text.SetText(UserData.GetGold().ToString());
			_act_text.SetText(UserData.GetMotivationNow().ToString() + "/" + UserData.GetMotivationMax().ToString());

			_btn_close.SetActionFunction(() => {
				gameObject.SetActive(false);
			});
		}
	}
}
