// Stands in for the game's asset server: file_list.txt, the master tables db/*.dat (kept as plain JSON under
// data/db/ and written in the client's cipher format), the plain files under data/files/, blank files for
// the asset bundles that data/bundles.txt names (all these are in the list, installed at the start), and
// blank files for the assets that data/assets.txt names (loaded when shown: characters, icons, banners, ...).
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace GameServer
{
	sealed class AssetServer
	{
		readonly SortedDictionary<string, byte[]> _files = new SortedDictionary<string, byte[]>(StringComparer.Ordinal);
		readonly HashSet<string> _blank_assets = new HashSet<string>();
		readonly byte[] _file_list;

		/// <summary>The file list's number: changes when any listed file changes.</summary>
		public int ListNo { get; }

		public AssetServer(string a_data_dir)
		{
			foreach (string path in Directory.GetFiles(Path.Combine(a_data_dir, "db"), "*.json"))
			{
				string text = File.ReadAllText(path, Encoding.UTF8);
				_files["db/" + Path.GetFileNameWithoutExtension(path) + ".dat"] = Encoding.UTF8.GetBytes(Cipher.Encrypt(text, Cipher.MASTER_KEY));
			}
			string files_dir = Path.Combine(a_data_dir, "files");
			foreach (string path in Directory.GetFiles(files_dir, "*", SearchOption.AllDirectories))
			{
				_files[Path.GetRelativePath(files_dir, path).Replace('\\', '/')] = File.ReadAllBytes(path);
			}
			foreach (string line in File.ReadAllLines(Path.Combine(a_data_dir, "bundles.txt")))
			{
				if (line.Trim().Length > 0) _files[line.Trim()] = new byte[0];
			}
			foreach (string line in File.ReadAllLines(Path.Combine(a_data_dir, "assets.txt")))
			{
				if (line.Trim().Length > 0) _blank_assets.Add(line.Trim());
			}
			var list = new StringBuilder();
			foreach (var file in _files) list.Append(file.Key).Append(',').Append(Md5(file.Value)).Append('\n');
			_file_list = Encoding.UTF8.GetBytes(list.ToString());
			ListNo = Convert.ToInt32(Md5(_file_list).Substring(0, 7), 16);
		}

		/// <summary>The file at a_path under the asset folder, or null.</summary>
		public byte[] Get(string a_path)
		{
			if (a_path == "file_list.txt") return _file_list;
			// キャラキャッシュの更新日時の一覧（更新なし）
			if (a_path == "chara_cache.txt") return new byte[0];
			if (_blank_assets.Contains(a_path)) return new byte[0];
			return _files.TryGetValue(a_path, out byte[] bytes) ? bytes : null;
		}

		static string Md5(byte[] a_bytes)
		{
			return Convert.ToHexStringLower(MD5.HashData(a_bytes));
		}
	}
}
