/*
 * Loads a background from the bundle "bg/bg_<_fileId>" in two steps. LoadAsset starts loading
 * under a key, and Setup, called after loading has ended, fetches the texture and shows it as a
 * sprite.
 */
using UnityEngine;

namespace GameLib
{
	/// <summary>
	/// アセットバンドルから読み込む背景
	/// </summary>
	public class BGFromAssetBundle : MonoBehaviour
	{
		// 背景のファイルID
		public int _fileId;

		private string BundleName { get { return "bg/bg_" + _fileId; } }

		/// <summary>
		/// 背景の読み込み開始
		/// </summary>
		public void LoadAsset(string a_key, MonoBehaviour a_mono)
		{
			Singleton<GameAssetMgr>.GetInstance().StartLoadAsset(a_mono, BundleName, a_key, false, 0);
		}

		/// <summary>
		/// 読み込んだ背景を表示する
		/// </summary>
		public void Setup()
		{
			// For _fileId 12 the asset path is "bg/bg_12/bg_12"; if the asset is missing or is not
			// a texture, nothing changes.
			Texture2D tex = Singleton<GameAssetMgr>.GetInstance().Load<Object>(BundleName + "/bg_" + _fileId) as Texture2D;
			if (tex == null) {
				return;
			}
			// Reuses or adds a SpriteRenderer; the sprite covers the whole texture with a centered
			// pivot.
			Common.Add_OR_GetComponent<SpriteRenderer>(gameObject).sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
		}
	}
}
