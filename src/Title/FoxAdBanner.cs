/*
 * Keeps a placement ID and a banner rect in static fields shared by every caller. Showing or
 * hiding the banner only writes them to the log, so nothing is drawn.
 */
using UnityEngine;

namespace Title
{
	/// <summary>
	/// Foxの広告バナー（この版では何も表示しない）
	/// </summary>
	public static class FoxAdBanner
	{
		private static string	_placement_id	= string.Empty;
		private static Rect		_rect;

		/// <summary>
		/// 管理画面で取得したPlacementIDを設定
		/// </summary>
		public static void SetPlacementId(string a_placement_id)
		{
			_placement_id = a_placement_id;
		}

		/// <summary>
		/// 表示位置を画面に対する割合で設定
		/// </summary>
		public static void SetRect(float a_left, float a_top, float a_width, float a_height)
		{
			// Rect stores the fractions as given, unscaled; for example (0, 0.9, 1, 0.1) is a
			// full-width strip one tenth of the screen high.
			_rect = new Rect(a_left, a_top, a_width, a_height);
		}

		/// <summary>
		/// バナー表示
		/// </summary>
		public static void ShowBanner()
		{
			Common.Log("FoxAdBanner show " + _placement_id + " " + _rect);
		}

		/// <summary>
		/// バナー非表示
		/// </summary>
		public static void HideBanner()
		{
			Common.Log("FoxAdBanner hide " + _placement_id);
		}
	}
}
