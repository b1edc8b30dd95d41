/*
 * Wraps a TextMesh on the same object and inserts line breaks before setting text. The TextMesh
 * and a MeshRenderer are added on first use. SetText counts every character as width 1. SetText2
 * counts characters at or above code 0x100 as width 2 and measures the line length in full-width
 * characters. _trans adds a TransUnit2D on first use, for moving the text.
 */
using System.Text;
using UnityEngine;

/// <summary>
/// テキスト表示（同じオブジェクトのTextMeshに表示する）
/// </summary>
public class TextUnit : MonoBehaviour
{
	public bool		_edge_flg	= false;	// 縁取り

	private TextMesh	_text_mesh	= null;
	private TransUnit2D	_trans_unit	= null;

	/// <summary>
	/// 表示中の文字列
	/// </summary>
	public string _text
	{
		get { return GetTextMesh().text; }
		set { SetText(value); }
	}

	/// <summary>
	/// 移動・回転用
	/// </summary>
	public TransUnit2D _trans
	{
		get
		{
			if (_trans_unit == null)
			{
				_trans_unit = Common.Add_OR_GetComponent<TransUnit2D>(gameObject);
			}
			return _trans_unit;
		}
	}

	void Awake()
	{
		GetTextMesh();
	}

	/// <summary>
	/// 文字列を設定（a_line_len文字ごとに改行、0なら改行しない）
	/// </summary>
	public void SetText(string a_text, int a_line_len = 0, bool a_edge = false)
	{
		_edge_flg = a_edge;
		GetTextMesh().text = Wrap(a_text, a_line_len, false);
	}

	/// <summary>
	/// 文字列を設定（半角を全角の半分として、全角a_line_len文字の幅で改行）
	/// </summary>
	public void SetText2(string a_text, int a_line_len = 0, bool a_edge = false)
	{
		_edge_flg = a_edge;
		GetTextMesh().text = Wrap(a_text, a_line_len, true);
	}

	public void SetColor(Color a_color)
	{
		GetTextMesh().color = a_color;
	}

	public Color GetColor()
	{
		return GetTextMesh().color;
	}

	/// <summary>
	/// 文字サイズを設定
	/// </summary>
	public void SetSize(int a_size)
	{
		GetTextMesh().fontSize = a_size;
	}

	/// <summary>
	/// 子供を含めたテキストのソーティングレイヤーを設定
	/// </summary>
	public static void SetSortingLayer(GameObject a_obj, string a_layer)
	{
		// Passing true includes inactive children, so hidden text gets the layer too.
		foreach (TextUnit text in a_obj.GetComponentsInChildren<TextUnit>(true))
		{
			// Called for its side effect: it makes sure the MeshRenderer exists before
			// GetComponent reads it.
			text.GetTextMesh();
			text.GetComponent<MeshRenderer>().sortingLayerName = a_layer;
		}
	}

	// 表示先のTextMesh（無ければ付ける）
	private TextMesh GetTextMesh()
	{
		if (_text_mesh == null)
		{
			_text_mesh = Common.Add_OR_GetComponent<TextMesh>(gameObject);
			// The MeshRenderer is added as well, so the text is drawn and SetSortingLayer can find
			// it.
			Common.Add_OR_GetComponent<MeshRenderer>(gameObject);
		}
		return _text_mesh;
	}

	// 指定の幅で改行を入れる
	private static string Wrap(string a_text, int a_line_len, bool a_half_width)
	{
		if (a_text == null)
		{
			return string.Empty;
		}
		if (a_line_len <= 0)
		{
			return a_text;
		}
		StringBuilder sb = new StringBuilder();
		int width = 0;
		// In half-width mode, a limit of 10 full-width characters becomes a budget of 20 units.
		int max = a_half_width ? a_line_len * 2 : a_line_len;
		foreach (char c in a_text)
		{
			// Existing line breaks are kept and restart the width count.
			if (c == '\n')
			{
				sb.Append(c);
				width = 0;
				continue;
			}
			// Characters below 0x100, such as ASCII, count 1 and all others count 2. In plain mode
			// every character counts 1.
			int w = (a_half_width && c >= 0x100) ? 2 : 1;
			// Breaks before a character that would overflow, so with max 4 the text abcdef becomes
			// abcd, a newline, then ef.
			if (width + w > max)
			{
				sb.Append('\n');
				width = 0;
			}
			sb.Append(c);
			width += w;
		}
		return sb.ToString();
	}
}
