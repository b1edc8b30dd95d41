/*
 * Keeps, in one shared instance, the asset-bundle file list number, the character data list
 * number, the install control number, a cache check time and a boot counter. GetInstance creates
 * the instance and loads it from an encrypted JSON file. The setters compare new server values
 * with the stored ones and raise update or reinstall flags on a change. Save writes the numbers,
 * time and counter back, but not the flags, so the flags are rebuilt on each run.
 */
using System;
using System.IO;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace GameLib {

	/// <summary>
	/// ファイルリストのNoを記録するファイルを管理するクラス
	/// </summary>
	public class FileListNoFile {
		// ================================================================================.
		private const string fileName = "fileListNo";
		/// <summary>
		/// Saved and restored, so the count carries across launches.
		/// </summary>
		private int _bootNum = 0;									// 起動回数.
		private int _installCtrlNo = 0;

		//!< AssetBundle関連.
		private int		_fileListNo			= -1;					// AssetBundleのファイルリストのバージョンを記録する.
		/// <summary>
		/// -1 differs from any list number the server sends, so the first SetCharaCacheListNo call
		/// always raises the update flag.
		/// </summary>
		private int		_charaDateListNo	= -1;					// キャラクターデータリスト.
		/// <summary>
		/// None of the flags is written by Save, and no shown code clears them.
		/// </summary>
		private bool	_isforceReinstall	= false;
		private bool	_isCheckInstallFileExist = false;
		private bool	_isUpdateFileList = false;						// アセットバンドルリスト更新フラグ.
		private bool	_isUpdateCharaDateList = false;					// キャラクターデータリスト更新フラグ.
		private DateTime _cacheCheckTime = DateTime.MinValue;

		// ================================================================================.
		// static関連.
		private static FileListNoFile _inst = null;

		/// <summary>
		/// インスタンス取得.
		/// </summary>
		public static FileListNoFile GetInstance() {
			// Created on first use and loaded right away. The result of Load is ignored, so a
			// missing or unreadable file leaves the defaults.
			if(_inst == null) {
				_inst = new FileListNoFile();
				_inst.Load();
			}
			return _inst;
		}
		public static void Release() {
			// The next GetInstance call builds a new instance and reloads it from disk.
			_inst = null;
		}

		/// <summary>
		/// ファイルパス取得.
		/// </summary>
		public static string GetFilePath() {
			string file_path = Common.GetLocalFilePath(fileName);
			return file_path;
		}
		
		// ================================================================================.
		// パブリック関数.
		// ================================================================================.

		public int CharaDateListNo {
			get { return _charaDateListNo; }
		}
		public bool IsForceReinstall {
			get { return _isforceReinstall; }
		}
		public bool IsCheckInstallFileExist {
			get { return _isCheckInstallFileExist; }
		}
		public bool IsUpdateFileList {
			get { return _isUpdateFileList; }
		}
		public bool IsUpdateCharaDateList {
			get { return _isUpdateCharaDateList; }
		}

		/// <summary>
		/// アセットバンドル更新フラグ.
		/// </summary>
		public void SetForceFileUpdate() {
			// Resetting both numbers to -1 makes the next SetFileListNo or SetCharaCacheListNo
			// store whatever value arrives.
			_fileListNo				= -1;
			_charaDateListNo		= -1;
			_isUpdateFileList		= true;
			_isUpdateCharaDateList	= true;
		}

		/// <summary>
		/// インストールNo設定.
		/// </summary>
		public void SetInstallCtrlNo(int installCtrlNo) {
			// The stored value defaults to 0, so a device with no saved file gets a forced
			// reinstall for any nonzero number.
			if (_installCtrlNo != installCtrlNo)  {
				_installCtrlNo = installCtrlNo;
				_isforceReinstall = true;
			}
		}

		/// <summary>
		/// キャッシュ時間チェック.
		/// </summary>
		public void SetCheckDateInstallFile( DateTime checkDate ) {
			_cacheCheckTime = checkDate;
		}
		
		/// <summary>
		/// 起動回数をカウントアップ＆ディスクチェックを要求する.
		/// </summary>
		public void CountBootNum() {
			//!< 起動回数をカウントアップ＆ディスクチェックを要求する.
			_bootNum++;
			// The check is requested on every third boot: a saved count of 5 becomes 6 here and
			// raises the flag.
			if (_bootNum % 3 == 0)
			{
				_isCheckInstallFileExist = true;
			}
		}
		
		/// <summary> ファイルリスト設定. </summary>
		public void SetFileListNo(int fileListNo) {
			// An identical number leaves the flag unchanged, so repeated calls with the same value
			// are harmless.
			if (_fileListNo != fileListNo) {
				_isUpdateFileList = true;
				_fileListNo = fileListNo;
			}
		}

		/// <summary> キャラキャッシュリスト設定. </summary>
		public void SetCharaCacheListNo(int charaCacheListNo) {
			if (_charaDateListNo != charaCacheListNo) {
				_isUpdateCharaDateList = true;
				_charaDateListNo = charaCacheListNo;
			}
		}

		/// <summary> 保存. </summary>
		public void Save() {
			Dictionary<string, object> dic = new Dictionary<string, object>();
			// The file name constant doubles as the JSON key for the file list number, matching
			// what Load reads.
			dic[fileName] = _fileListNo;
			dic["charaDateListNo"] = _charaDateListNo;
			dic["cacheCheckTime"] = TimeManager.DateTime2String(_cacheCheckTime);
			dic["installCtrlNo"] = _installCtrlNo;
			dic["bootNum"] = _bootNum;

			string json_text = global::LitJson.JsonMapper.ToJson(dic);
			string file_path = GetFilePath();
			TextUtil.SaveTextFile_Cryptography(file_path, json_text, "FILE_CRYPT_KEY_PLACEHOLDER");
		}

		/// <summary> 読込. </summary>
		public bool Load() {
			string file_path = GetFilePath();
			if(File.Exists(file_path) == false) {
				return false;
			}
			int err_code;
			string json_text = TextUtil.LoadTextFile_Cryptography(file_path, "FILE_CRYPT_KEY_PLACEHOLDER", out err_code);
			if(err_code != 0) {
				// On a missing file or a decryption error nothing is assigned, so current values
				// remain.
				return false;
			}
			Dictionary<string, object> dic = Common.JsonData2DictionaryEx(LitJson.JsonMapper.ToObject(json_text));
			// These four keys must be present or indexing throws. Only bootNum below is optional.
			_fileListNo			= int.Parse(dic[fileName].ToString());
			_charaDateListNo	= int.Parse(dic["charaDateListNo"].ToString());
			_installCtrlNo = int.Parse(dic["installCtrlNo"].ToString());
			_cacheCheckTime	= TimeManager.String2DateTime(dic["cacheCheckTime"].ToString());
			if (dic.ContainsKey("bootNum")) {
				_bootNum = int.Parse(dic["bootNum"].ToString());
			}

			return true;
		}
	}
}
