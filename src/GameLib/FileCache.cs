/*
 * Keeps a folder of cached files plus a list file that maps each cached name to the time it was
 * written, for a singleton subclass that supplies the folder. The constructor reads the list
 * straight away, so IsEndReadCache is already true once the instance exists. Writers wrap each
 * download in BeginWriteFile and EndWriteFile, which keep the in-progress counter and, on success,
 * write the file, stamp it and rewrite the whole list.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace GameLib
{
	/// <summary>
	/// キャッシュファイル管理の共通部分
	/// ファイルはGetFolder()に置き、保存日時を一覧ファイルに持つ
	/// </summary>
	public abstract class FileCache<T> : Singleton<T> where T : class, new()
	{
		private const string LIST_FILE_NAME = "cache_list";

		protected Dictionary<string, DateTime>	_date_list = new Dictionary<string, DateTime>();
		private bool	_is_end_read;
		private int		_loading_file_num;

		protected FileCache()
		{
			// GetFolder runs here, inside the base constructor and before any subclass constructor
			// body, so it must not depend on state set there.
			ReadCache();
		}

		/// <summary>
		/// キャッシュファイルを置くフォルダ
		/// </summary>
		protected abstract string GetFolder();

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
			_date_list.Clear();
			// 一度も書いていなければフォルダも無い
			if (File.Exists(GetPath(LIST_FILE_NAME))) File.Delete(GetPath(LIST_FILE_NAME));
		}

		/// <summary>
		/// キャッシュファイルのパス (無ければnull)
		/// </summary>
		public string GetFilePath(string a_name)
		{
			// The answer comes from the list alone; the file on disk is not checked.
			return _date_list.ContainsKey(a_name) ? GetPath(a_name) : null;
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
			// Decremented before the null check, so every BeginWriteFile is matched even when the
			// download failed.
			_loading_file_num--;
			if(a_bytes == null) {
				return;
			}
			string path = GetPath(a_name);
			// Names can contain folders, e.g. "chara/0012/chara_0012_0103", so the subfolder is
			// created first.
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, a_bytes);
			_date_list[a_name] = DateTime.Now;
			SaveList();
		}

		protected string GetPath(string a_name)
		{
			return Path.Combine(GetFolder(), a_name);
		}

		private void ReadCache()
		{
			string path = GetPath(LIST_FILE_NAME);
			if(File.Exists(path)) {
				foreach(string line in File.ReadAllLines(path)) {
					string[] val = line.Split(',');
					// Lines that don't split into exactly two fields, such as a name containing a
					// comma, are skipped.
					if(val.Length == 2) {
						_date_list[val[0]] = TimeManager.String2DateTime(val[1]);
					}
				}
			}
			_is_end_read = true;
		}

		protected void SaveList()
		{
			List<string> lines = new List<string>();
			foreach(KeyValuePair<string, DateTime> kvp in _date_list) {
				lines.Add(kvp.Key + "," + TimeManager.DateTime2String(kvp.Value));
			}
			string path = GetPath(LIST_FILE_NAME);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllLines(path, lines);
		}
	}
}
