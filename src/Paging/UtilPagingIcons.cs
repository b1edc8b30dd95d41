namespace Paging
{
	/// <summary>
	/// ページ数だけ並べたオンオフのアイコン（表示中のページだけオン）
	/// </summary>
	public class UtilPagingIcons : OwnerRoomBannerPagingIcons
	{
	}
}
