using System.Collections.Generic;
using System.IO;

namespace GameLib
{
	/// <summary>
	/// イベント用の事前キャッシュファイル管理
	/// ファイルはCommon.GetDataEventCacheDirPath()に置き、一覧ファイルを持つ
	/// </summary>
	public class EventCacheMgr : Singleton<EventCacheMgr>
	{
		private const string LIST_FILE_NAME = "cache_list";

		private List<string>	_file_list = new List<string>();
		private bool	_is_end_read;
		private int		_loading_file_num;

		public EventCacheMgr()
		{
			string path = GetPath(LIST_FILE_NAME);
			if(File.Exists(path)) {
				_file_list.AddRange(File.ReadAllLines(path));
			}
			_is_end_read = true;
		}

		/// <summary>
		/// キャッシュ一覧の読み込みが終わったか
		/// </summary>
		public bool IsEndReadCache()
		{
			return _is_end_read;
		}

		/// <summary>
		/// 書き込み中のファイル数
		/// </summary>
		public int GetLoadingFileNum()
		{
			return _loading_file_num;
		}

		/// <summary>
		/// キャッシュ一覧をリセット
		/// </summary>
		public void reset()
		{
			_file_list.Clear();
			File.Delete(GetPath(LIST_FILE_NAME));
		}

		/// <summary>
		/// キャッシュファイルのパス (無ければnull)
		/// </summary>
		public string GetFilePath(string a_name)
		{
			return _file_list.Contains(a_name) ? GetPath(a_name) : null;
		}

		/// <summary>
		/// ファイル書き込み開始 (書き込み中の数を数える)
		/// </summary>
		public void BeginWriteFile()
		{
			_loading_file_num++;
		}

		/// <summary>
		/// ファイル書き込み終了 (a_bytes が null なら読み込み失敗で書かない)
		/// </summary>
		public void EndWriteFile(string a_name, byte[] a_bytes)
		{
			_loading_file_num--;
			if(a_bytes == null) {
				return;
			}
			string path = GetPath(a_name);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, a_bytes);
			if(!_file_list.Contains(a_name)) {
				_file_list.Add(a_name);
			}
			File.WriteAllLines(GetPath(LIST_FILE_NAME), _file_list);
		}

		private string GetPath(string a_name)
		{
			return Path.Combine(Common.GetDataEventCacheDirPath(), a_name);
		}
	}
}
