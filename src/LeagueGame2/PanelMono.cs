/*
 * Gives access to one panel object's button, size, position and text.
 */
using UnityEngine;

namespace LeagueGame2 {
	/// <summary>
	///  UnityEngine.MonoBehaviour:パネルの表示（選択肢1つ分の文字とボタン）
	/// </summary>
	public class PanelMono : MonoBehaviour {
		public ButtonAction GetButtonAction() {
			return Common.Add_OR_GetComponent<ButtonAction>(gameObject);
		}

		public GameObject GetGameObj() {
			return gameObject;
		}

		/// <summary>
		/// パネルの画像の幅
		/// </summary>
		public float GetRectWidth() {
			// Size comes from the Renderer's world-space bounds, so it needs a Renderer on this
			// object and reflects its scale and rotation.
			return GetComponent<Renderer>().bounds.size.x;
		}

		/// <summary>
		/// パネルの画像の高さ
		/// </summary>
		public float GetRectHeight() {
			return GetComponent<Renderer>().bounds.size.y;
		}

		public void SetPos(Vector3 a_pos) {
			transform.localPosition = a_pos;
		}

		public void SetText(string a_text) {
			Common.SetFindTextVal(gameObject, "text", a_text);
		}
	}
}
