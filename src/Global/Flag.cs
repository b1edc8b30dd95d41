using System.Collections.Generic;

/// <summary>
/// フラグ（キー → 値の文字列 "1":ON "0":OFF）の読み書き
/// </summary>
public static class Flag
{
	private const string FLAG_ON = "1";
	private const string FLAG_OFF = "0";

	/// <summary>
	/// フラグがONか
	/// </summary>
	public static bool GetFlag(Dictionary<int, string> a_flag_dic, int a_key) {
		string val;
		return a_flag_dic.TryGetValue(a_key, out val) && val == FLAG_ON;
	}

	/// <summary>
	/// フラグを設定する
	/// </summary>
	public static void SetFlag(Dictionary<int, string> a_flag_dic, int a_key, bool a_is_on) {
		a_flag_dic[a_key] = a_is_on ? FLAG_ON : FLAG_OFF;
	}
}
