// Stand-in for Unity's immediate-mode GUI: each OnGUI pass records its controls (labels, boxes, buttons,
// text fields) so the player can show them; a press or typed text given to a control is answered by that
// control's call in the next pass. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum GUIControlKind { Label, Box, Button, RepeatButton, TextField }

	/// <summary>One control drawn in the last OnGUI pass: who drew it, which one of theirs, what it shows.</summary>
	public sealed class GUIControl
	{
		public MonoBehaviour Owner;
		public int Index;
		public GUIControlKind Kind;
		public Rect Position;
		public string Text;
	}

	public class GUIStyleState
	{
		public Color textColor { get; set; } = Color.black;
		public Texture2D background { get; set; }
	}

	public class GUIStyle
	{
		public GUIStyle() { }

		public GUIStyle(GUIStyle a_other)
		{
			fontSize = a_other.fontSize;
			alignment = a_other.alignment;
			font = a_other.font;
			fixedWidth = a_other.fixedWidth;
			fixedHeight = a_other.fixedHeight;
			wordWrap = a_other.wordWrap;
			normal = new GUIStyleState { textColor = a_other.normal.textColor, background = a_other.normal.background };
		}

		public int fontSize { get; set; }
		public GUIStyleState normal { get; set; } = new GUIStyleState();
		public TextAnchor alignment { get; set; }
		public Font font { get; set; }
		public float fixedWidth { get; set; }
		public float fixedHeight { get; set; }
		public bool wordWrap { get; set; }
	}

	public class GUISkin : ScriptableObject
	{
		public GUIStyle label { get; set; } = new GUIStyle();
		public GUIStyle button { get; set; } = new GUIStyle();
		public GUIStyle box { get; set; } = new GUIStyle();
		public GUIStyle textField { get; set; } = new GUIStyle();
		public GUIStyle horizontalScrollbar { get; set; } = new GUIStyle();
		public GUIStyle verticalScrollbar { get; set; } = new GUIStyle();
	}

	public static class GUI
	{
		internal static MonoBehaviour s_owner;
		static List<GUIControl> s_drawing = new List<GUIControl>();
		static readonly Dictionary<(MonoBehaviour, int), string> s_input = new Dictionary<(MonoBehaviour, int), string>();

		/// <summary>The controls of the last OnGUI pass.</summary>
		public static IReadOnlyList<GUIControl> Controls { get; private set; } = new List<GUIControl>();

		public static GUISkin skin { get; set; } = new GUISkin();
		public static Color backgroundColor { get; set; } = Color.white;
		public static Color color { get; set; } = Color.white;
		public static bool enabled { get; set; } = true;

		/// <summary>A press of a button: its call answers true in the next pass.</summary>
		public static void Press(GUIControl a_control) { s_input[(a_control.Owner, a_control.Index)] = null; }

		/// <summary>Text typed into a text field: its call answers it in the next pass.</summary>
		public static void Type(GUIControl a_control, string a_text) { s_input[(a_control.Owner, a_control.Index)] = a_text; }

		internal static void BeginFrame() { s_drawing = new List<GUIControl>(); }

		internal static void EndFrame()
		{
			Controls = s_drawing;
			s_owner = null;
		}

		static GUIControl Record(GUIControlKind a_kind, Rect a_position, string a_text)
		{
			int index = 0;
			foreach (GUIControl c in s_drawing) if (c.Owner == s_owner) index++;
			var control = new GUIControl { Owner = s_owner, Index = index, Kind = a_kind, Position = a_position, Text = a_text ?? "" };
			s_drawing.Add(control);
			return control;
		}

		static bool Take(GUIControl a_control, out string a_text)
		{
			var key = (a_control.Owner, a_control.Index);
			if (!s_input.TryGetValue(key, out a_text)) return false;
			s_input.Remove(key);
			return true;
		}

		public static void Label(Rect a_position, string a_text) { Record(GUIControlKind.Label, a_position, a_text); }
		public static void Label(Rect a_position, string a_text, GUIStyle a_style) { Label(a_position, a_text); }
		public static void Box(Rect a_position, string a_text) { Record(GUIControlKind.Box, a_position, a_text); }
		public static void Box(Rect a_position, string a_text, GUIStyle a_style) { Box(a_position, a_text); }

		public static bool Button(Rect a_position, string a_text)
		{
			// Answers true only when Press queued this owner and index and GUI.enabled is on. The
			// press is spent either way, so a press on a disabled button is lost. Unity answers a
			// mouse release over the rectangle instead.
			return Take(Record(GUIControlKind.Button, a_position, a_text), out _) && enabled;
		}

		public static bool Button(Rect a_position, string a_text, GUIStyle a_style) { return Button(a_position, a_text); }

		public static bool RepeatButton(Rect a_position, string a_text)
		{
			// Answers true only once for each Press, in the next pass, while Unity's RepeatButton
			// answers true on every pass for as long as the button is held.
			return Take(Record(GUIControlKind.RepeatButton, a_position, a_text), out _) && enabled;
		}

		public static string TextField(Rect a_position, string a_text, int a_max_length, GUIStyle a_style)
		{
			GUIControl control = Record(GUIControlKind.TextField, a_position, a_text);
			if (!Take(control, out string typed) || typed == null || !enabled) return a_text;
			control.Text = typed.Length > a_max_length ? typed.Substring(0, a_max_length) : typed;
			return control.Text;
		}

		public static string TextField(Rect a_position, string a_text) { return TextField(a_position, a_text, int.MaxValue, null); }
		public static string TextField(Rect a_position, string a_text, int a_max_length) { return TextField(a_position, a_text, a_max_length, null); }

		/// <summary>
		/// Returns the scroll position unchanged and clips nothing, while in Unity dragging or
		/// using the wheel inside the view moves it.
		/// </summary>
		public static Vector2 BeginScrollView(Rect a_position, Vector2 a_scroll, Rect a_view) { return a_scroll; }

		public static Vector2 BeginScrollView(Rect a_position, Vector2 a_scroll, Rect a_view, GUIStyle a_horizontal, GUIStyle a_vertical) { return a_scroll; }

		public static void EndScrollView() { }
	}
}
