/*
 * Widens the orthographic camera on screens narrower than 1136:640, so the design area still fits
 * horizontally.
 */
using UnityEngine;

namespace GameLib {
	/// <summary>
	/// カメラの表示範囲を画面サイズに合わせる
	/// </summary>
	public class CameraUtility : MonoBehaviour {

		private const float BASE_WIDTH = 1136.0f;		// 設計サイズ（横）
		private const float BASE_HEIGHT = 640.0f;		// 設計サイズ（縦）

		private float _base_size = 0.0f;

		/// <summary>
		/// 設計サイズが画面に収まるよう orthographicSize を計算
		/// </summary>
		public void Calc() {
			Camera cam = GetComponent<Camera>();
			if(cam == null) {
				return;
			}
			// The first size seen is kept as the base, so repeated calls do not compound.
			if(_base_size <= 0.0f) {
				_base_size = cam.orthographicSize;
			}
			float base_aspect = BASE_WIDTH / BASE_HEIGHT;
			float aspect = (float)Screen.width / (float)Screen.height;
			if(aspect < base_aspect) {
				// For example, a 4:3 screen has aspect 1.333 against 1.775, so a base size of 3.2
				// becomes about 4.26; wider screens keep 3.2.
				cam.orthographicSize = _base_size * base_aspect / aspect;
			} else {
				cam.orthographicSize = _base_size;
			}
		}
	}
}
