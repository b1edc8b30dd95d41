using System.Collections.Generic;

namespace GameLib {
	/// <summary>
	/// オーナールームのバナー（イベントバナー部分）：一定時間ごとに切り替え、タップで遷移先へ
	/// </summary>
	public class OwnerRoomBannerEvent : OwnerRoomBanner {
		/// <summary>
		/// イベントバナー1つ分の情報
		/// </summary>
		public new class BannerInfo : OwnerRoomBanner.BannerInfo {
			public int			_id;		// イベントID
			public int			_type;		// イベント種別
		}

		/// <summary>
		/// セットアップ
		/// </summary>
		public void Setup(List<BannerInfo> a_list) {
			base.Setup(a_list.ConvertAll<OwnerRoomBanner.BannerInfo>(a_info => a_info));
		}
	}
}
