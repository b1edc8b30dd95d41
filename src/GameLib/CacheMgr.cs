/*
 * Updates the cache index kept by FileCache. Given lines of "file name,date", it deletes each
 * cached file whose saved time is older than its date, removes that file from the list, and saves
 * the list once at the end.
 */
using System.IO;

namespace GameLib
{
	/// <summary>
	/// キャラ絵などのキャッシュファイル管理
	/// ファイルはCommon.GetDataCacheDirPath()に置く
	/// </summary>
	public class CacheMgr : FileCache<CacheMgr>
	{
		private bool	_is_end_update;

		protected override string GetFolder()
		{
			return Common.GetDataCacheDirPath();
		}

		/// <summary>
		/// キャッシュ更新開始
		/// a_date_list : "ファイル名,更新日時" の行。更新日時より前に保存したキャッシュを捨てる
		/// </summary>
		public void StartCacheUpdate(string a_date_list)
		{
			_is_end_update = false;
			foreach(string line in a_date_list.Split('\n')) {
				string[] val = line.Trim().Split(',');
				// Lines with fewer than two fields, and files that are not in the cache, are
				// skipped.
				if(val.Length < 2 || !_date_list.ContainsKey(val[0])) {
					continue;
				}
				if(_date_list[val[0]] < TimeManager.String2DateTime(val[1])) {
					File.Delete(GetPath(val[0]));
					_date_list.Remove(val[0]);
				}
			}
			SaveList();
			_is_end_update = true;
		}

		/// <summary>
		/// キャッシュ更新が終わったか
		/// </summary>
		public bool IsEndUpdateCache()
		{
			return _is_end_update;
		}
	}
}
