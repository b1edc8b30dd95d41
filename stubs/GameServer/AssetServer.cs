// Stands in for the game's asset server: file_list.txt, the master tables db/*.dat (kept as plain JSON under
// data/db/ and written in the client's cipher format), the match's demo lists and command data league_dat/*.dat
// (data/league_dat/*.json, in the cipher format; the commentators' command data is one file for every pair of
// commentators), the scenarios' info db/adv_info_data.dat (data/adv/info.json, packed as AdvInfoData reads it) and scripts adv/*.txt (data/adv/*.txt, in the cipher format), the plain files
// under data/files/, blank files for
// the asset bundles that data/bundles.txt names (all these are in the list, installed at the start), and
// blank files for the assets that data/assets.txt names (loaded when shown: characters, icons, banners, ...).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
			foreach (string path in Directory.GetFiles(Path.Combine(a_data_dir, "league_dat"), "*.json"))
			{
				string text = File.ReadAllText(path, Encoding.UTF8);
				_files["league_dat/" + Path.GetFileNameWithoutExtension(path) + ".dat"] = Encoding.UTF8.GetBytes(Cipher.Encrypt(text, Cipher.LEAGUE_KEY));
			}
			string adv_dir = Path.Combine(a_data_dir, "adv");
			_files["db/adv_info_data.dat"] = PackAdvInfo(File.ReadAllText(Path.Combine(adv_dir, "info.json"), Encoding.UTF8));
			foreach (string path in Directory.GetFiles(adv_dir, "*.txt"))
			{
				_files["adv/" + Path.GetFileName(path)] = Encoding.UTF8.GetBytes(Cipher.Encrypt(File.ReadAllText(path, Encoding.UTF8), Cipher.ADV_KEY));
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
			// 実況キャラの組（league_cmd_data_1_左_右_種類）のコマンドデータ：キャラの声は無いので、どの組も同じデータ
			if (System.Text.RegularExpressions.Regex.IsMatch(a_path, @"^league_dat/league_cmd_data_1_\d+_\d+_\d+\.dat$")) a_path = "league_dat/league_cmd_data_1.dat";
			return _files.TryGetValue(a_path, out byte[] bytes) ? bytes : null;
		}

		/// <summary>
		/// The scenarios' info as AdvInfoData reads it: the number of parts, each part's size (little endian Int32), the
		/// names of the groups (an adv_id's first 4 characters) split by " \r\n", then each group's rows as cipher JSON.
		/// </summary>
		static byte[] PackAdvInfo(string a_json)
		{
			var groups = System.Text.Json.Nodes.JsonNode.Parse(a_json).AsObject().GroupBy(row => ((string)row.Value["adv_id"]).Substring(0, 4)).ToList();
			var parts = new List<byte[]> { Encoding.UTF8.GetBytes(string.Join(" \r\n", groups.Select(g => g.Key)) + " \r\n") };
			foreach (var group in groups)
			{
				var rows = new System.Text.Json.Nodes.JsonObject();
				foreach (var row in group) rows[row.Key] = row.Value.DeepClone();
				parts.Add(Encoding.UTF8.GetBytes(Cipher.Encrypt(rows.ToJsonString(), Cipher.ADV_KEY)));
			}
			var packed = new List<byte>(BitConverter.GetBytes(parts.Count));
			foreach (byte[] part in parts) packed.AddRange(BitConverter.GetBytes(part.Length));
			foreach (byte[] part in parts) packed.AddRange(part);
			return packed.ToArray();
		}

		static string Md5(byte[] a_bytes)
		{
			return Convert.ToHexStringLower(MD5.HashData(a_bytes));
		}
	}
}
