// Stands in for the Unity player on the phone: starts the game server stand-in (unless a setting points the
// client at one already running), loads the first scene, runs frames, and takes the user's typed touches.
// Commands: screen, tap PATH, type PATH TEXT, key escape, wait [N], quit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;

namespace Player
{
	public sealed class Player : IDisposable
	{
		/// <summary>Frames without a scene change, fade, install, loading panel or web request pending after which the screen is taken as settled (one second).</summary>
		const int QUIET_FRAMES = 30;
		const int MAX_FRAMES = 30000;

		readonly GameServer.Server _server;

		/// <summary>Starts the server stand-in (ports from the settings, or free ones) and the game's first scene.</summary>
		public Player(string a_data_folder, bool a_free_ports = false)
		{
			string domain = Environment.GetEnvironmentVariable("GAME_DOMAIN_SERVER");
			if (a_free_ports || string.IsNullOrEmpty(domain))
			{
				_server = a_free_ports
					? GameServer.Server.Start(a_data_folder, 0, 0)
					: GameServer.Server.Start(a_data_folder, Port("GAME_SERVER_PORT", 8080), Port("GAME_SERVER_HTTPS_PORT", 8443));
				Environment.SetEnvironmentVariable("GAME_DOMAIN_SERVER", "http://127.0.0.1:" + _server.HttpPort + "/domain.php");
			}
			// a new start of the app: its manager, the domains it asked for and the user it read are gone
			GameLib.GameMgr.FreeInstance();
			Common.web_domain = null;
			Common.asset_domain = null;
			typeof(UserData).GetField("_user_id", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, -1);
			Engine.Reset(a_data_folder);
			Engine.SceneBuilder = SceneTable.Build;
			Engine.ArrayLength = SceneTable.ArrayLength;
			Engine.ParentField = SceneTable.ParentField;
			Engine.LoadScene("_common");
			Settle(MAX_FRAMES);
		}

		public GameServer.Server Server { get { return _server; } }

		static int Port(string a_setting, int a_default)
		{
			return int.TryParse(Environment.GetEnvironmentVariable(a_setting), out int port) ? port : a_default;
		}

		public void Dispose()
		{
			_server?.Stop();
		}

		/// <summary>Runs one command and the frames after it; returns what it prints.</summary>
		public string Run(string a_line)
		{
			string[] words = a_line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) return "";
			int errors = Engine.Errors.Count;
			string output;
			switch (words[0])
			{
				case "screen":
					output = Screen();
					break;
				case "tap" when words.Length > 1:
					output = Tap(string.Join(" ", words.Skip(1)));
					break;
				case "drag" when words.Length > 2 && float.TryParse(words[2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float dx):
					output = Drag(words[1], dx);
					break;
				case "drag" when words.Length > 2:
					output = Drag(words[1], 0f, words[2]);
					break;
				case "type" when words.Length > 1:
					output = Type(words[1], words.Length > 2 ? words[2] : string.Empty);
					break;
				case "key" when words.Length > 1 && words[1] == "escape":
					Engine.PressKey(KeyCode.Escape);
					output = "";
					break;
				case "wait":
					if (words.Length > 1 && int.TryParse(words[1], out int frames)) for (int i = 0; i < frames; i++) Engine.RunFrame();
					output = "";
					break;
				default:
					return "unknown command: " + a_line + "\n";
			}
			Settle(MAX_FRAMES);
			var errors_text = new StringBuilder();
			foreach (Exception e in Engine.Errors.Skip(errors)) errors_text.Append("error in the game: ").Append(e.GetType().Name).Append(": ").Append(e.Message).Append('\n');
			return output + errors_text;
		}

		/// <summary>Runs frames until nothing is pending for a second of game time.</summary>
		public static void Settle(int a_max_frames)
		{
			int quiet = 0;
			for (int i = 0; i < a_max_frames && quiet < QUIET_FRAMES; i++)
			{
				Engine.RunFrame();
				if (IsPending())
				{
					quiet = 0;
					Thread.Yield();
				}
				else quiet++;
			}
		}

		static bool IsPending()
		{
			FadeManager fade = UnityEngine.Object.FindObjectOfType<FadeManager>();
			GameLib.InstallMgr install = UnityEngine.Object.FindObjectOfType<GameLib.InstallMgr>();
			CommonManager manager = CommonManager.Instance;
			return Engine.IsBusy || (fade != null && FadeManager.isFade()) || (manager != null && !manager.IsUpdateScene())
				|| (install != null && install.IsInstallStart() && !install.IsInstallError() && !(install.IsEndInstall() && GameLib.GameMgr.GetInstance().isEndAfterInstall()))
				|| (GameLib.GameMgr.IsCreated() && (GameLib.GameMgr.GetInstance().IsLoadingPanel() || GameLib.GameMgr.GetInstance().IsIndicatorPanel()));
		}

		/// <summary>The scene's root objects, taken before paths are made.</summary>
		static List<Transform> s_roots = new List<Transform>();

		static void TakeRoots()
		{
			s_roots = Engine.AllSceneObjects().Select(o => o.transform).Where(t => t.parent == null).ToList();
		}

		/// <summary>The hierarchy path; a name that its siblings (or the other roots) share gets @n, its place among them.</summary>
		static string PathOf(Transform a_transform)
		{
			string name = a_transform.name;
			var same = (a_transform.parent == null ? s_roots : a_transform.parent.Cast<Transform>()).Where(t => t.name == name).ToList();
			return (a_transform.parent == null ? "" : PathOf(a_transform.parent) + "/") + name + (same.Count > 1 ? "@" + same.IndexOf(a_transform) : "");
		}

		static bool IsTappable(GameObject a_obj)
		{
			Collider2D collider = a_obj.GetComponent<Collider2D>();
			if (collider == null || !collider.enabled) return false;
			return a_obj.GetComponents<MonoBehaviour>().Any(mb => mb.enabled && new[] { "OnMouseDown", "OnMouseUp", "OnMouseUpAsButton" }
				.Any(m => mb.GetType().GetMethod(m, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic) != null));
		}

		static string TextOf(GameObject a_obj)
		{
			// a number drawn with digit sprites (the game's NumericObj) shows as its value
			Component numeric = a_obj.GetComponent("NumericObj");
			if (numeric != null) return (string)numeric.GetType().GetField("_val", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(numeric);
			TextMesh text = a_obj.GetComponent<TextMesh>();
			Renderer renderer = a_obj.GetComponent<Renderer>();
			if (text == null || string.IsNullOrEmpty(text.text) || (renderer != null && !renderer.enabled)) return null;
			return text.text.Replace("\r", "").Replace("\n", "\\n");
		}

		/// <summary>The scene's name, then each active object that shows text or takes taps, and the GUI's controls.</summary>
		public static string Screen()
		{
			TakeRoots();
			var sb = new StringBuilder("scene: " + Application.loadedLevelName + "\n");
			foreach (GameObject obj in Engine.AllSceneObjects().Where(o => o.activeInHierarchy))
			{
				string text = TextOf(obj);
				bool tap = IsTappable(obj);
				if (text == null && !tap) continue;
				sb.Append(PathOf(obj.transform)).Append(tap ? " [tap]" : "").Append(text != null ? ": " + text : "").Append('\n');
			}
			foreach (GUIControl control in GUI.Controls)
			{
				sb.Append(PathOf(control.Owner.transform)).Append('#').Append(control.Index).Append(" [").Append(control.Kind.ToString().ToLowerInvariant()).Append("]: ").Append(control.Text).Append('\n');
			}
			return sb.ToString();
		}

		static GUIControl FindControl(string a_path)
		{
			int hash = a_path.LastIndexOf('#');
			if (hash < 0 || !int.TryParse(a_path.Substring(hash + 1), out int index)) return null;
			string owner = a_path.Substring(0, hash);
			TakeRoots();
			return GUI.Controls.FirstOrDefault(c => c.Index == index && (PathOf(c.Owner.transform) == owner || PathOf(c.Owner.transform).EndsWith("/" + owner)));
		}

		/// <summary>The active object at a_path: its hierarchy path, the end of it, or its unique name.</summary>
		static GameObject Find(string a_path, out string a_error)
		{
			a_error = null;
			TakeRoots();
			GameObject[] found = Engine.AllSceneObjects().Where(o => o.activeInHierarchy)
				.Where(o => PathOf(o.transform) == a_path || PathOf(o.transform).EndsWith("/" + a_path)).ToArray();
			if (found.Length > 1) found = found.Where(IsTappable).DefaultIfEmpty(found[0]).ToArray();
			if (found.Length == 1) return found[0];
			a_error = found.Length == 0 ? "no active object " + a_path + "\n" : "more than one object " + a_path + ": " + string.Join(", ", found.Select(o => PathOf(o.transform))) + "\n";
			return null;
		}

		static string Tap(string a_path)
		{
			GUIControl control = FindControl(a_path);
			if (control != null)
			{
				GUI.Press(control);
				return "";
			}
			GameObject target = Find(a_path, out string error);
			if (target == null) return error;
			Engine.Tap(target);
			return "";
		}

		static string Drag(string a_path, float a_dx, string a_onto = null)
		{
			GameObject target = Find(a_path, out string error);
			if (target == null) return error;
			GameObject onto = a_onto == null ? null : Find(a_onto, out error);
			if (a_onto != null && onto == null) return error;
			Engine.Drag(target, a_dx, onto);
			return "";
		}

		static string Type(string a_path, string a_text)
		{
			GUIControl control = FindControl(a_path);
			if (control == null || control.Kind != GUIControlKind.TextField) return "no text field " + a_path + "\n";
			GUI.Type(control, a_text);
			return "";
		}
	}
}
