/*
 * Draws a solid colored rectangle as a child sprite of this object, made on first use by any of
 * the setters. The sprite is a 1x1 white texture at one pixel per unit, so the color tints it
 * directly and the scale alone sets its size.
 */
using UnityEngine;

namespace LeagueGame2 {
	/// <summary>
	///  UnityEngine.MonoBehaviour:塗りつぶし（子に単色の四角を置く）
	/// </summary>
	public class ColorFill : MonoBehaviour {
		private SpriteRenderer _fill;	//塗りつぶしの画像

		/// <summary>
		/// 塗りつぶしの画像（なければ作る：1x1の画像を大きさに合わせて拡大する）
		/// </summary>
		private SpriteRenderer GetFill() {
			if (_fill == null) {
				GameObject fill_obj = new GameObject("fill");
				fill_obj.transform.SetParent(transform, false);
				_fill = fill_obj.AddComponent<SpriteRenderer>();
				Texture2D fill_tex = new Texture2D(1, 1);
				fill_tex.SetPixel(0, 0, Color.white);
				fill_tex.Apply();
				_fill.sprite = Sprite.Create(fill_tex, new Rect(0.0f, 0.0f, 1.0f, 1.0f), new Vector2(0.5f, 0.5f), 1.0f);
			}
			return _fill;
		}

		public void SetActive(bool a_active) {
			GetFill().gameObject.SetActive(a_active);
		}

		public void SetFillColor(Color a_color) {
			GetFill().color = a_color;
		}

		/// <summary>
		/// 大きさ（ピクセル：100で1）
		/// </summary>
		public void SetFillSize(Vector2 a_size) {
			// A size of 200x50 becomes a scale of (2, 0.5, 1).
			GetFill().transform.localScale = new Vector3(a_size.x / 100.0f, a_size.y / 100.0f, 1.0f);
		}

		public void SetLayerOrder(string a_layer_name, int a_order) {
			GetFill().sortingLayerName = a_layer_name;
			GetFill().sortingOrder = a_order;
		}
	}
}
