/*
 * Shows a character's level as text and moves all its renderers to a given sorting layer and
 * order, so the label draws above or below whatever it sits on.
 */
using UnityEngine;

namespace OwnerRoom {
	/// <summary>
	/// キャラのレベル表示
	/// </summary>
	public class CharaLv : MonoBehaviour {
		[SerializeField] private TextUnit _lv_text;		// レベルの数字

		/// <summary>
		/// レベルの設定
		/// </summary>
		public void SetLv(int a_lv) {
			_lv_text.SetText(a_lv.ToString());
		}

		/// <summary>
		/// 描画するソーティングレイヤーの設定
		/// </summary>
		public void SetLayerName(string a_layer) {
			// Passing true includes inactive children, so renderers switched on later already
			// carry the setting.
			foreach(Renderer renderer in GetComponentsInChildren<Renderer>(true)) {
				renderer.sortingLayerName = a_layer;
			}
		}

		/// <summary>
		/// 描画順の設定
		/// </summary>
		public void SetOrder(int a_order) {
			foreach(Renderer renderer in GetComponentsInChildren<Renderer>(true)) {
				renderer.sortingOrder = a_order;
			}
		}
	}
}
