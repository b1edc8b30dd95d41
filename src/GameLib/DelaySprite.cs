/*
 * Starts background texture downloads, at most one per path. RequestLoadImg stores a null entry
 * for the path before it sends the request, so a repeat call for a pending or failed path does
 * nothing. A successful load fills the entry under the path passed as the request parameter.
 */
using System.Collections.Generic;

namespace GameLib {
	/// <summary>
	/// 後から読み込む画像（画面が出てから、データサーバーから順に読み込む）
	/// </summary>
	public static class DelaySprite {
		private static Dictionary<string, UnityEngine.Texture> _texture = new Dictionary<string, UnityEngine.Texture>();

		/// <summary>
		/// 画像の読み込みを頼む（読み込み済みなら何もしない）
		/// </summary>
		public static void RequestLoadImg(string a_path) {
			if (_texture.ContainsKey(a_path)) {
				return;
			}
			_texture[a_path] = null;
			Singleton<DataLoaderMgr>.GetInstance().requestLoad(1, Common.GetDataServerURL(a_path, "cmn/"), a_path, (bool a_is_success, int a_type, string a_url, object a_load_data, object a_param) => {
				if (a_is_success) {
					_texture[(string)a_param] = (UnityEngine.Texture)a_load_data;
				}
			});
		}
	}
}
