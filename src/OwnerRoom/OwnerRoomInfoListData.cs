/*
 * One process-wide flag, false until set, that other owner room code reads to tell whether info or
 * help is open.
 */
namespace OwnerRoom {
	/// <summary>
	/// オーナールームのお知らせ・ヘルプ表示中フラグ（表示中は通知アニメやプレゼント警告を出さない）
	/// </summary>
	public static class OwnerRoomInfoListData {
		private static bool _view_flg = false;

		public static void setViewFlg(bool a_flg) {
			_view_flg = a_flg;
		}

		public static bool getViewFlg() {
			return _view_flg;
		}
	}
}
