/*
 * Gives the FileCache base the event cache folder from Common as its storage location.
 */
namespace GameLib
{
	/// <summary>
	/// イベント用の事前キャッシュファイル管理
	/// ファイルはCommon.GetDataEventCacheDirPath()に置く
	/// </summary>
	public class EventCacheMgr : FileCache<EventCacheMgr>
	{
		protected override string GetFolder()
		{
			return Common.GetDataEventCacheDirPath();
		}
	}
}
