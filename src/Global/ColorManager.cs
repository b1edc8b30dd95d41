/*
 * Parses hex colour strings into Unity Colors and falls back to white.
 */
using System.Globalization;
using UnityEngine;

/// <summary>
/// 文字列で指定された色
/// </summary>
public static class ColorManager
{
	/// <summary>
	/// "#RRGGBB"（"#RRGGBBAA"）の色。読めなければ白
	/// </summary>
	public static Color GetColor(string a_code)
	{
		string hex = (a_code ?? string.Empty).TrimStart('#');
		uint rgba;
		// Null input, a wrong length or non-hex text gives white.
		if ((hex.Length != 6 && hex.Length != 8) || !uint.TryParse(hex, NumberStyles.HexNumber, null, out rgba))
		{
			return Color.white;
		}
		if (hex.Length == 6)
		{
			// Six digits get full alpha appended, e.g. "#FF8000" becomes 0xFF8000FF, which reads
			// as r=1, g≈0.5, b=0, a=1.
			rgba = (rgba << 8) | 0xFF;
		}
		return new Color((rgba >> 24) / 255f, ((rgba >> 16) & 0xFF) / 255f, ((rgba >> 8) & 0xFF) / 255f, (rgba & 0xFF) / 255f);
	}

	/// <summary>
	/// マスタの色（"RRGGBB"、#は無くてもよい）。読めなければ白
	/// </summary>
	public static Color GetNormalColor(string a_code)
	{
		return GetColor(a_code);
	}
}
