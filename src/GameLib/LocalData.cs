/*
 * Holds user settings as public fields with defaults, read from and written to one JSON file. Save
 * builds a dictionary keyed by each field name without its leading underscore, and Load parses the
 * file and passes the dictionary to Common.SetMemberValue_fromMetaObj to set this object's
 * members. A new setting must also be added to Save's dictionary, or it will not be written.
 */
using System.Collections.Generic;
using System.IO;

namespace GameLib {

	/// <summary>
	/// 端末に保存する設定データ（JSONファイル）
	/// </summary>
	public class LocalData {
		private string _file_path;

		public int		_data_ver = 0;						// インストールしたデータのバージョン.
		public float	_volume_bgm = 1.0f;					// 音量.
		public float	_volume_se = 1.0f;
		public float	_volume_voice = 1.0f;
		public bool		_mute_bgm = false;					// ミュート.
		public bool		_mute_se = false;
		public bool		_mute_voice = false;
		public bool		_league_light_draw_mode = false;	// 試合の軽量描画.
		public bool		_league_light_sound_mode = false;	// 試合の軽量サウンド.
		public bool		_league_hi_speed_mode = false;		// 試合の倍速.
		public bool		_league_enable_sp_action = true;	// 試合の必殺技.
		public int		_league_team_strategy = 0;			// 試合の作戦.
		public int		_select_league_id = 0;				// 選択中のリーグ.
		public int		_select_exhibition_id = 0;			// 選択中のエキシビション.

		public LocalData(string a_file_path) {
			_file_path = a_file_path;
		}

		/// <summary>
		/// ファイルから読み込む（無ければ初期値のまま）
		/// </summary>
		public void Load() {
			// With no file every default stays, e.g. all volumes at 1.0 and special actions on.
			if(!File.Exists(_file_path)) {
				return;
			}
			string text = TextUtil.LoadTextFile(_file_path);
			Common.SetMemberValue_fromMetaObj(this, Common.JsonData2DictionaryEx(LitJson.JsonMapper.ToObject(text)));
		}

		/// <summary>
		/// ファイルに保存する
		/// </summary>
		public void Save() {
			// Each key is the field name without its underscore; _file_path is not saved.
			Dictionary<string, object> data = new Dictionary<string, object>() {
				{"data_ver", _data_ver},
				{"volume_bgm", _volume_bgm},
				{"volume_se", _volume_se},
				{"volume_voice", _volume_voice},
				{"mute_bgm", _mute_bgm},
				{"mute_se", _mute_se},
				{"mute_voice", _mute_voice},
				{"league_light_draw_mode", _league_light_draw_mode},
				{"league_light_sound_mode", _league_light_sound_mode},
				{"league_hi_speed_mode", _league_hi_speed_mode},
				{"league_enable_sp_action", _league_enable_sp_action},
				{"league_team_strategy", _league_team_strategy},
				{"select_league_id", _select_league_id},
				{"select_exhibition_id", _select_exhibition_id},
			};
			// FileMode.Create replaces the whole file on every save.
			TextUtil.SaveTextFile(_file_path, Common.ConvertObjectToJsonStr(data), FileMode.Create);
		}
	}
}
