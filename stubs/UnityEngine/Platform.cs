// Stand-in for Unity's application, time, input, screen, logging, PlayerPrefs and device APIs.
// PlayerPrefs and the data paths live in Engine.DataFolder; device APIs give harmless answers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public enum LogType { Error, Assert, Warning, Log, Exception }

	public enum ThreadPriority { Low, BelowNormal, Normal, High }

	public enum RuntimePlatform { OSXEditor, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

	public static class Application
	{
		public delegate void LogCallback(string a_condition, string a_stack_trace, LogType a_type);

		public static event LogCallback logMessageReceived;

		public static string loadedLevelName { get { return Engine.s_scene_name; } }
		public static int targetFrameRate { get; set; } = 30;
		/// <summary>
		/// Always Android here, whatever the host, so code that branches on the platform takes its
		/// Android path; Unity reports the platform it actually runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static string version { get { return "1.0.0"; } }

		public static string persistentDataPath { get { return Folder("persistent"); } }
		public static string temporaryCachePath { get { return Folder("cache"); } }
		/// <summary>The files shipped with the app: StreamingAssets beside the build.</summary>
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

		static string Folder(string a_name)
		{
			string path = Path.Combine(Engine.DataFolder, a_name);
			Directory.CreateDirectory(path);
			return path;
		}

		public static void LoadLevel(string a_name) { SceneManager.LoadScene(a_name); }

		/// <summary>Opens nothing: the URL goes to the log.</summary>
		public static void OpenURL(string a_url) { Debug.Log("OpenURL: " + a_url); }

		/// <summary>
		/// Only logs the call and the program keeps running, unlike Unity's player, where Quit ends
		/// the application.
		/// </summary>
		public static void Quit() { Debug.Log("Application.Quit"); }

		internal static void Report(string a_condition, string a_stack_trace, LogType a_type)
		{
			logMessageReceived?.Invoke(a_condition, a_stack_trace, a_type);
		}
	}

	public static class Time
	{
		static double s_time;
		static int s_frame_count;

		public static float time { get { return (float)s_time; } }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get { return Engine.FRAME_TIME; } }
		/// <summary>
		/// Counted from frames at 30 per second rather than read from a clock as in Unity: after 90
		/// Advance calls it is 3, however long those calls took.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)(s_frame_count / 30.0); } }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get { return s_frame_count; } }

		internal static void Advance(double a_step)
		{
			s_frame_count++;
			deltaTime = (float)a_step * timeScale;
			s_time += (double)a_step * timeScale;
		}

		internal static void Reset()
		{
			s_time = 0.0;
			s_frame_count = 0;
			deltaTime = 0f;
			timeScale = 1f;
		}
	}

	public enum KeyCode { None = 0, Escape = 27 }

	public static class Input
	{
		internal static KeyCode s_key;
		internal static int s_key_frame = -1;
		internal static Vector3 s_mouse_position;
		internal static bool s_button;
		internal static int s_button_down_frame = -1;
		internal static int s_button_up_frame = -1;

		public static Vector3 mousePosition { get { return s_mouse_position; } }
		/// <summary>
		/// Only the left button (0) is known here; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButton(int a_button) { return a_button == 0 && s_button; }
		public static bool GetMouseButtonDown(int a_button) { return a_button == 0 && s_button_down_frame == Time.frameCount; }
		public static bool GetMouseButtonUp(int a_button) { return a_button == 0 && s_button_up_frame == Time.frameCount; }
		/// <summary>
		/// Only one key per frame is held in s_key, so at most one key can read as down in a frame,
		/// unlike Unity.
		/// </summary>
		public static bool GetKeyDown(KeyCode a_key) { return a_key == s_key && s_key_frame == Time.frameCount; }

		internal static void Reset()
		{
			s_mouse_position = Vector3.zero;
			s_button = false;
			s_button_down_frame = s_button_up_frame = s_key_frame = -1;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1136 by 640, unlike Unity, which reports the real screen or window; the camera
		/// mapping in Rendering.cs uses these values.
		/// </summary>
		public static int width { get { return 1136; } }
		public static int height { get { return 640; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Debug
	{
		static void Write(string a_kind, object a_message, LogType a_type)
		{
			string text = a_message == null ? "Null" : a_message.ToString();
			Console.Error.WriteLine(a_kind + text);
			Application.Report(text, "", a_type);
		}

		public static void Log(object a_message) { Write("", a_message, LogType.Log); }
		/// <summary>
		/// The context is ignored here; in Unity it marks the object in the editor.
		/// </summary>
		public static void Log(object a_message, Object a_context) { Log(a_message); }
		public static void LogWarning(object a_message) { Write("warning: ", a_message, LogType.Warning); }
		public static void LogError(object a_message) { Write("error: ", a_message, LogType.Error); }
		public static void LogException(Exception a_error)
		{
			Console.Error.WriteLine("exception: " + a_error);
			Application.Report(a_error.GetType().Name + ": " + a_error.Message, a_error.StackTrace ?? "", LogType.Exception);
		}
	}

	/// <summary>Keys and values kept in PlayerPrefs.json in the data folder, written at each change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> s_values;

		static string FilePath { get { return Path.Combine(Engine.DataFolder, "PlayerPrefs.json"); } }

		static Dictionary<string, JsonElement> Values
		{
			get
			{
				if (s_values != null) return s_values;
				s_values = File.Exists(FilePath)
					? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
					: new Dictionary<string, JsonElement>();
				return s_values;
			}
		}

		internal static void Reload() { s_values = null; }

		static void Set(string a_key, JsonElement a_value)
		{
			Values[a_key] = a_value;
			// Written to disk at every change, whereas Unity writes on Save or on quitting, so an
			// edit is already on disk if the program stops at once.
			Save();
		}

		public static void SetInt(string a_key, int a_value) { Set(a_key, JsonSerializer.SerializeToElement(a_value)); }
		public static void SetFloat(string a_key, float a_value) { Set(a_key, JsonSerializer.SerializeToElement(a_value)); }
		public static void SetString(string a_key, string a_value) { Set(a_key, JsonSerializer.SerializeToElement(a_value ?? "")); }

		public static int GetInt(string a_key, int a_default = 0)
		{
			return Values.TryGetValue(a_key, out JsonElement v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int i) ? i : a_default;
		}

		public static float GetFloat(string a_key, float a_default = 0f)
		{
			return Values.TryGetValue(a_key, out JsonElement v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : a_default;
		}

		public static string GetString(string a_key, string a_default = "")
		{
			return Values.TryGetValue(a_key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : a_default;
		}

		public static bool HasKey(string a_key) { return Values.ContainsKey(a_key); }

		public static void DeleteKey(string a_key)
		{
			if (Values.Remove(a_key)) Save();
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}

		public static void Save()
		{
			Directory.CreateDirectory(Engine.DataFolder);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}
	}

	public static class SystemInfo
	{
		public static int systemMemorySize { get { return 2048; } }
		/// <summary>
		/// Fixed values instead of the device's: every run reports the same identifier and model.
		/// </summary>
		public static string deviceUniqueIdentifier { get { return "player"; } }
		public static string deviceModel { get { return "stand-in"; } }
		public static string operatingSystem { get { return "Android OS"; } }
	}

	public static class Profiler
	{
		public static int usedHeapSize { get { return (int)Math.Min(int.MaxValue, GC.GetTotalMemory(false)); } }
	}

	public static class TouchScreenKeyboard
	{
		public static bool hideInput { get; set; }
	}

	/// <summary>The download cache of asset bundles: always ready; nothing is kept between requests.</summary>
	public static class Caching
	{
		public static bool ready { get { return true; } }
		public static bool enabled { get { return true; } }
		public static bool CleanCache() { return true; }
		public static bool MarkAsUsed(string a_url, int a_version) { return true; }
	}

	public static class Social
	{
		public static ILocalUser localUser { get; } = new LocalUser();

		/// <summary>A player that is not signed in to any game service.</summary>
		sealed class LocalUser : ILocalUser
		{
			public bool authenticated { get { return false; } }
			public string id { get { return ""; } }
			public string userName { get { return ""; } }
			public void Authenticate(Action<bool> a_callback) { a_callback?.Invoke(false); }
		}
	}

	/// <summary>No Java is behind these: calls answer empty values that let the code run.</summary>
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string a_class_name, params object[] a_args) { }

		static T Empty<T>()
		{
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject("");
			if (typeof(T) == typeof(string)) return (T)(object)"";
			return default(T);
		}

		public void Call(string a_method, params object[] a_args) { }
		public T Call<T>(string a_method, params object[] a_args) { return Empty<T>(); }
		public void CallStatic(string a_method, params object[] a_args) { }
		public T CallStatic<T>(string a_method, params object[] a_args) { return Empty<T>(); }
		public T Get<T>(string a_field) { return Empty<T>(); }
		public T GetStatic<T>(string a_field) { return Empty<T>(); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string a_class_name) : base(a_class_name) { }
	}

	public static class AndroidJNI
	{
		public static int AttachCurrentThread() { return 0; }
		public static int PushLocalFrame(int a_capacity) { return 0; }
		public static IntPtr PopLocalFrame(IntPtr a_result) { return IntPtr.Zero; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public abstract class PropertyAttribute : Attribute { }

	public sealed class HeaderAttribute : PropertyAttribute
	{
		public readonly string header;
		public HeaderAttribute(string a_header) { header = a_header; }
	}

	public sealed class TooltipAttribute : PropertyAttribute
	{
		public readonly string tooltip;
		public TooltipAttribute(string a_tooltip) { tooltip = a_tooltip; }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)Activator.CreateInstance(typeof(T), true); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		string id { get; }
		string userName { get; }
		void Authenticate(Action<bool> a_callback);
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		/// <summary>Loads the scene at the end of the frame, as the player's scene table builds it.</summary>
		public static void LoadScene(string a_name) { Engine.LoadScene(a_name); }
		public static Scene GetActiveScene() { return new Scene { name = Engine.s_scene_name }; }
	}
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : EventSystems.UIBehaviour
	{
		public Color color { get; set; } = Color.white;

		/// <summary>Sets the alpha at once: nothing is drawn to fade.</summary>
		public void CrossFadeAlpha(float a_alpha, float a_duration, bool a_ignore_time_scale)
		{
			color = new Color(color.r, color.g, color.b, a_alpha);
			CanvasRenderer cr = GetComponent<CanvasRenderer>();
			if (cr != null) cr.SetAlpha(a_alpha);
		}
	}

	public class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		public Sprite sprite { get; set; }
	}
}

namespace UnityEngine.Networking
{
	/// <summary>The namespace src imports (CrashReport); nothing of it is called.</summary>
	public class UnityWebRequest { }
}

namespace UnityEngine.Assertions
{
	/// <summary>The namespace src imports (team edit); nothing of it is called.</summary>
	public static class Assert { }
}
