// Stands in for the game's server: the master tables (data/db/*.json) and the server's own settings
// (data/*.json) that the answers are computed from.
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;

namespace GameServer
{
	sealed class Master
	{
		readonly Dictionary<string, JsonObject> _tables = new Dictionary<string, JsonObject>();
		readonly string _data_dir;

		public Master(string a_data_dir)
		{
			_data_dir = a_data_dir;
			foreach (string path in Directory.GetFiles(Path.Combine(a_data_dir, "db"), "*.json"))
			{
				_tables[Path.GetFileNameWithoutExtension(path)] = Read(path);
			}
		}

		/// <summary>A master table: row key → row.</summary>
		public JsonObject Table(string a_name)
		{
			return _tables.TryGetValue(a_name, out JsonObject table) ? table : new JsonObject();
		}

		/// <summary>A settings file data/a_name.json.</summary>
		public JsonObject Settings(string a_name)
		{
			return Read(Path.Combine(_data_dir, a_name + ".json"));
		}

		/// <summary>The row of a_table whose a_key equals a_value, or null.</summary>
		public JsonObject Find(string a_table, string a_key, int a_value)
		{
			foreach (var row in Table(a_table))
			{
				if ((int)row.Value[a_key] == a_value) return row.Value.AsObject();
			}
			return null;
		}

		static JsonObject Read(string a_path)
		{
			return JsonNode.Parse(File.ReadAllText(a_path)).AsObject();
		}
	}
}
