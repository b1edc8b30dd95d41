/*
 * Rotates a list of banners on a timer and opens the current banner's destination on tap. Setup
 * stores the list, sizes the page icons, binds the button and shows index 0. Update then advances
 * the index every _interval seconds with wraparound, and Show resets the timer and swaps the
 * sprite.
 */
using System.Collections.Generic;
using UnityEngine;
using Paging;

namespace GameLib {
	/// <summary>
	/// オーナールームのバナー（定型バナー部分）：一定時間ごとに切り替え、タップで遷移先へ
	/// </summary>
	public class OwnerRoomBanner : MonoBehaviour {
		/// <summary>
		/// バナー1つ分の情報
		/// </summary>
		public class BannerInfo {
			public Texture2D	_tex;		// 画像
			public string		_url;		// 遷移先（"scene://シーン名" か "http～"）
		}

		[SerializeField] private SpriteRenderer _image;						// バナー画像
		[SerializeField] private ButtonAction _button;						// バナーのボタン
		[SerializeField] private OwnerRoomBannerPagingIcons _paging_icons;	// ページアイコン
		[SerializeField] private float _interval = 5f;						// 切り替え間隔（秒）

		private List<BannerInfo> _list = new List<BannerInfo>();
		private int _index = 0;
		private float _change_time = 0f;

		/// <summary>
		/// セットアップ
		/// </summary>
		public void Setup(List<BannerInfo> a_list) {
			_list = a_list;
			_paging_icons.Setup(_list.Count);
			_button.SetActionFunction(() => {
				if(_index < _list.Count) {
					Transition(_list[_index]._url);
				}
			});
			Show(0);
		}

		private void Update() {
			// With zero or one banner there is nothing to rotate.
			if(_list.Count <= 1) {
				return;
			}
			if(Time.time - _change_time >= _interval) {
				// With 3 banners the index runs 0, 1, 2, 0, and so on.
				Show((_index + 1) % _list.Count);
			}
		}

		// a_index番目のバナーを表示
		private void Show(int a_index) {
			_index = a_index;
			_change_time = Time.time;
			// An empty list still resets the index and timer but leaves the sprite as it was.
			if(_index >= _list.Count) {
				return;
			}
			Texture2D tex = _list[_index]._tex;
			_image.sprite = (tex != null) ? Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)) : null;
			_paging_icons.SetIconOn(_index);
		}

		// 遷移先へ
		private void Transition(string a_url) {
			if(string.IsNullOrEmpty(a_url)) {
				return;
			}
			if(a_url.IndexOf("http") == 0) {
				Application.OpenURL(a_url);
			}
			else {
				SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel(a_url.Replace("scene://", string.Empty), 0.2f, -0.2f);
			}
		}
	}
}
