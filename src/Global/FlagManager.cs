/*
 * Stores flag strings in a two-level dictionary keyed by type, then ID. The inner dictionary is
 * created on first access, so even a read of an unknown type adds an empty one. Reading and
 * writing ON/OFF goes through Flag.
 */
using System.Collections.Generic;

/// <summary>
/// ユーザーフラグ（種別ごとに ID → 値）。サーバの res_flag（"種別,ID,値|..."）で更新される
/// </summary>
public static class FlagManager
{
	private static Dictionary<int, Dictionary<int, string>> _flag_data = new Dictionary<int, Dictionary<int, string>>();

	/// <summary>
	/// フラグがONか
	/// </summary>
	public static bool GetFlag(int a_type, int a_id) {
		return Flag.GetFlag(GetFlagDic(a_type), a_id);
	}

	/// <summary>
	/// フラグを設定する
	/// </summary>
	public static void SetFlag(int a_type, int a_id, bool a_is_on) {
		Flag.SetFlag(GetFlagDic(a_type), a_id, a_is_on);
	}

	/// <summary>
	/// フラグの値を設定する（a_is_overwrite が false なら未設定の時だけ）
	/// </summary>
	public static void SetFlagData(int a_type, int a_id, bool a_is_overwrite, string a_val) {
		Dictionary<int, string> flag_dic = GetFlagDic(a_type);
		// With a_is_overwrite false, an existing value is kept: setting type 1, ID 5 to "1" leaves
		// an earlier "0" in place.
		if(a_is_overwrite || !flag_dic.ContainsKey(a_id)) {
			flag_dic[a_id] = a_val;
		}
	}

	private static Dictionary<int, string> GetFlagDic(int a_type) {
		if(!_flag_data.ContainsKey(a_type)) {
			_flag_data[a_type] = new Dictionary<int, string>();
		}
		return _flag_data[a_type];
	}
}
