// The stand-in's own engine loop, used by the player (stubs/Player) and the tests; Unity has no such class.
// It holds the scene's objects, runs the life cycle (Awake, OnEnable, Start, Update, coroutines, Invoke,
// LateUpdate, OnGUI, end of frame, OnDisable, OnDestroy), loads scenes through SceneBuilder, gives each
// scene component's empty serialized references an object of their type (the editor's scene data is
// not written) and sends taps as Unity's mouse messages. Time is simulated: each frame is 1/30 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FRAME_TIME = 1f / 30f;
		const int FILL_DEPTH = 5;

		internal sealed class Invocation
		{
			internal string _method;
			internal float _due;
			internal float _repeat;
		}

		static readonly List<GameObject> s_roots = new List<GameObject>();
		static readonly List<KeyValuePair<Object, float>> s_destroy = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();
		static int s_build_depth;
		static int s_fill_depth;
		static int s_scene_building;
		static string s_pending_scene;
		internal static string s_scene_name = "";

		/// <summary>Builds the root objects of a scene by name (the player's scene table).</summary>
		public static Action<string> SceneBuilder;
		/// <summary>How many elements the editor's data holds in a component type's serialized array field (none when not given).</summary>
		public static Func<Type, string, int> ArrayLength;
		/// <summary>The serialized field of the same component whose object holds a field's object in the editor's data (none: the component's own object).</summary>
		public static Func<Type, string, string> ParentField;
		/// <summary>Exceptions thrown by the game's code, in order; each is also written to standard error.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();
		/// <summary>The folder of PlayerPrefs and the data paths.</summary>
		public static string DataFolder { get; private set; } = Path.GetFullPath(Environment.GetEnvironmentVariable("PLAYER_DATA") ?? ".player");

		/// <summary>True while a scene load or a web request is pending.</summary>
		public static bool IsBusy { get { return s_pending_scene != null || WWW.AnyUnread(); } }

		public static string SceneName { get { return s_scene_name; } }

		/// <summary>Forgets every object and starts the clock again, with a_data_folder as the data folder.</summary>
		public static void Reset(string a_data_folder = null)
		{
			foreach (GameObject go in s_roots.ToArray()) DestroyNow(go);
			s_roots.Clear();
			s_destroy.Clear();
			s_pending_scene = null;
			s_scene_name = "";
			s_build_depth = 0;
			Errors.Clear();
			Time.Reset();
			Input.Reset();
			Resources.Reset();
			if (a_data_folder != null) DataFolder = Path.GetFullPath(a_data_folder);
			PlayerPrefs.Reload();
		}

		public static void LoadScene(string a_name) { s_pending_scene = a_name; }

		/// <summary>Runs one frame.</summary>
		public static void RunFrame()
		{
			Time.Advance(1.0 / 30.0);
			MonoBehaviour[] all = AllBehaviours().ToArray();
			foreach (MonoBehaviour mb in all)
			{
				if (mb._started || !Alive(mb) || !mb.isActiveAndEnabled) continue;
				mb._started = true;
				if (Call(mb, "Start", null, 0) is IEnumerator routine) mb.StartCoroutine(routine);
			}
			foreach (MonoBehaviour mb in all) if (mb._started && Alive(mb) && mb.isActiveAndEnabled) Call(mb, "Update", null, 0);
			StepCoroutines(all, false);
			foreach (MonoBehaviour mb in all) RunInvocations(mb);
			foreach (MonoBehaviour mb in all) if (mb._started && Alive(mb) && mb.isActiveAndEnabled) Call(mb, "LateUpdate", null, 0);
			GUI.BeginFrame();
			foreach (MonoBehaviour mb in AllBehaviours().ToArray())
			{
				if (!mb.isActiveAndEnabled || Method(mb.GetType(), "OnGUI", 0) == null) continue;
				GUI.s_owner = mb;
				Call(mb, "OnGUI", null, 0);
			}
			GUI.EndFrame();
			StepCoroutines(AllBehaviours().ToArray(), true);
			foreach (var entry in s_destroy.ToArray())
			{
				if (entry.Value > Time.time) continue;
				s_destroy.Remove(entry);
				DestroyNow(entry.Key);
			}
			if (s_pending_scene != null) LoadSceneNow();
		}

		/// <summary>A touch on the object: OnMouseDown, a frame, then OnMouseUp and OnMouseUpAsButton.</summary>
		public static void Tap(GameObject a_target)
		{
			if (a_target.GetComponent<Camera>() == null && Camera.main != null) Input.s_mouse_position = Camera.main.WorldToScreenPoint(a_target.transform.position);
			Input.s_button = true;
			Input.s_button_down_frame = Time.frameCount + 1;
			a_target.SendMessage("OnMouseDown");
			RunFrame();
			Input.s_button = false;
			Input.s_button_up_frame = Time.frameCount + 1;
			a_target.SendMessage("OnMouseUp");
			a_target.SendMessage("OnMouseUpAsButton");
		}

		/// <summary>A touch on a_target moved a_dx screen pixels sideways before it is lifted (Unity's mouse drag messages).</summary>
		public static void Drag(GameObject a_target, float a_dx, GameObject a_onto = null)
		{
			Vector3 start = Camera.main != null ? Camera.main.WorldToScreenPoint(a_target.transform.position) : Vector3.zero;
			Input.s_mouse_position = start;
			Input.s_button = true;
			Input.s_button_down_frame = Time.frameCount + 1;
			a_target.SendMessage("OnMouseDown");
			RunFrame();
			Input.s_mouse_position = start + new Vector3(a_dx, 0f, 0f);
			a_target.SendMessage("OnMouseDrag");
			if (a_onto != null) a_onto.SendMessage("OnMouseEnter");
			RunFrame();
			Input.s_button = false;
			Input.s_button_up_frame = Time.frameCount + 1;
			a_target.SendMessage("OnMouseUp");
		}

		/// <summary>A key pressed for the next frame (the phone's back key is Escape).</summary>
		public static void PressKey(KeyCode a_key)
		{
			Input.s_key = a_key;
			Input.s_key_frame = Time.frameCount + 1;
			RunFrame();
		}

		static bool Alive(MonoBehaviour a_mb) { return !a_mb._destroyed && a_mb._game_object != null && a_mb._game_object.IsLive; }

		/// <summary>Every object of the scene, parents before their children.</summary>
		public static IEnumerable<GameObject> AllSceneObjects()
		{
			var stack = new Stack<Transform>();
			foreach (GameObject root in s_roots.ToArray().Reverse()) stack.Push(root.transform);
			while (stack.Count > 0)
			{
				Transform t = stack.Pop();
				if (t._destroyed) continue;
				yield return t.gameObject;
				for (int i = t._children.Count - 1; i >= 0; i--) stack.Push(t._children[i]);
			}
		}

		public static IEnumerable<GameObject> RootObjects() { return s_roots.ToArray(); }

		static IEnumerable<MonoBehaviour> AllBehaviours()
		{
			return AllSceneObjects().SelectMany(go => go._components.OfType<MonoBehaviour>().ToArray());
		}

		static void StepCoroutines(MonoBehaviour[] a_all, bool a_end_of_frame)
		{
			foreach (MonoBehaviour mb in a_all)
			{
				foreach (Coroutine co in mb._coroutines.ToArray())
				{
					if (Alive(mb) && co.IsReady(a_end_of_frame)) co.Step();
				}
			}
		}

		static void RunInvocations(MonoBehaviour a_mb)
		{
			foreach (Invocation inv in a_mb._invocations.ToArray())
			{
				if (inv._due > Time.time || !Alive(a_mb) || !a_mb.isActiveAndEnabled) continue;
				if (inv._repeat > 0f) inv._due += inv._repeat;
				else a_mb._invocations.Remove(inv);
				Call(a_mb, inv._method, null, 0);
			}
		}

		// ---- objects and the life cycle ----

		internal static void OnRootCreated(GameObject a_go) { if (!s_roots.Contains(a_go)) s_roots.Add(a_go); }

		internal static void OnRootRemoved(GameObject a_go) { s_roots.Remove(a_go); }

		internal static void BeginBuild() { s_build_depth++; }

		internal static void EndBuild()
		{
			if (--s_build_depth > 0) return;
			foreach (GameObject root in s_roots.ToArray()) Wake(root);
		}

		internal static void OnComponentAdded(Component a_component)
		{
			GameObject go = a_component._game_object;
			if (go._blank && s_fill_depth == 0 && (s_scene_building == 0 || go._is_asset))
			{
				// the parts made wake nothing until all are made
				BeginBuild();
				try
				{
					Fill(a_component, 0);
				}
				finally
				{
					EndBuild();
				}
			}
			if (a_component is MonoBehaviour && go.IsLive && s_build_depth == 0) Wake(go);
		}

		internal static void OnActiveChanged(GameObject a_go, bool a_was_active)
		{
			if (!a_go.IsLive) return;
			bool now = a_go.activeInHierarchy;
			if (now && !a_was_active && s_build_depth == 0) Wake(a_go);
			else if (!now && a_was_active) Sleep(a_go);
		}

		internal static void OnEnabledChanged(MonoBehaviour a_mb)
		{
			if (!a_mb._awoken || !Alive(a_mb) || !a_mb._game_object.activeInHierarchy) return;
			if (a_mb._enabled && !a_mb._on_enabled)
			{
				a_mb._on_enabled = true;
				Call(a_mb, "OnEnable", null, 0);
			}
			else if (!a_mb._enabled && a_mb._on_enabled)
			{
				a_mb._on_enabled = false;
				Call(a_mb, "OnDisable", null, 0);
			}
		}

		/// <summary>Awake and OnEnable for each component of an active object and its children that has not had them.</summary>
		static void Wake(GameObject a_go)
		{
			if (!a_go.IsLive || !a_go.activeInHierarchy) return;
			foreach (Component c in a_go._components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb._destroyed || !a_go.activeInHierarchy) continue;
				if (!mb._awoken)
				{
					mb._awoken = true;
					Call(mb, "Awake", null, 0);
				}
				if (mb._enabled && !mb._on_enabled && !mb._destroyed && a_go.activeInHierarchy)
				{
					mb._on_enabled = true;
					Call(mb, "OnEnable", null, 0);
				}
			}
			foreach (Transform child in a_go.transform._children.ToArray()) Wake(child.gameObject);
		}

		/// <summary>OnDisable for an object that left the active hierarchy; its coroutines stop.</summary>
		static void Sleep(GameObject a_go)
		{
			foreach (Component c in a_go._components.ToArray())
			{
				if (!(c is MonoBehaviour mb)) continue;
				mb.StopAllCoroutines();
				if (!mb._on_enabled) continue;
				mb._on_enabled = false;
				Call(mb, "OnDisable", null, 0);
			}
			foreach (Transform child in a_go.transform._children.ToArray()) Sleep(child.gameObject);
		}

		internal static void ScheduleDestroy(Object a_obj, float a_delay) { s_destroy.Add(new KeyValuePair<Object, float>(a_obj, Time.time + a_delay)); }

		internal static void DestroyNow(Object a_obj)
		{
			if (a_obj._destroyed) return;
			switch (a_obj)
			{
				case GameObject go:
					if (go.IsLive && go.activeInHierarchy) Sleep(go);
					DestroyTree(go);
					Transform parent = go.transform._parent;
					if (parent != null) parent._children.Remove(go.transform);
					else s_roots.Remove(go);
					break;
				case Transform _:
					Debug.LogError("Destroying a Transform is not permitted.");
					break;
				case Component c:
					if (c is MonoBehaviour mb)
					{
						mb.StopAllCoroutines();
						if (mb._on_enabled) { mb._on_enabled = false; Call(mb, "OnDisable", null, 0); }
						if (mb._awoken) Call(mb, "OnDestroy", null, 0);
					}
					c._game_object._components.Remove(c);
					c._destroyed = true;
					break;
				default:
					a_obj._destroyed = true;
					break;
			}
		}

		static void DestroyTree(GameObject a_go)
		{
			foreach (Component c in a_go._components.ToArray())
			{
				if (c is MonoBehaviour mb)
				{
					mb.StopAllCoroutines();
					mb._invocations.Clear();
					if (mb._awoken && a_go.IsLive) Call(mb, "OnDestroy", null, 0);
				}
				c._destroyed = true;
			}
			foreach (Transform child in a_go.transform._children.ToArray()) DestroyTree(child.gameObject);
			a_go._destroyed = true;
		}

		static void LoadSceneNow()
		{
			string name = s_pending_scene;
			foreach (GameObject root in s_roots.ToArray()) if (!root._keep_on_load) DestroyNow(root);
			foreach (var entry in s_destroy.ToArray()) if (entry.Key._destroyed) s_destroy.Remove(entry);
			s_scene_name = name;
			s_pending_scene = null;
			var before = new HashSet<GameObject>(s_roots);
			BeginBuild();
			s_scene_building++;
			try
			{
				SceneBuilder?.Invoke(name);
				foreach (GameObject root in s_roots.ToArray())
				{
					if (before.Contains(root)) continue;
					foreach (Component c in root.GetComponentsInChildren<Component>(true)) Fill(c, 0);
				}
			}
			finally
			{
				s_scene_building--;
				EndBuild();
			}
		}

		// ---- the editor's data: serialized references that the scene or prefab would hold ----

		/// <summary>An object of the scene's data, under a_parent or at the root: its parts are made when asked for.</summary>
		public static GameObject NewBlank(string a_name, Transform a_parent = null)
		{
			if (a_parent != null) return MakeChild(a_parent, a_name);
			return new GameObject(a_name) { _blank = true };
		}

		/// <summary>A child object named a_name under a_parent, blank like a prefab's part.</summary>
		internal static GameObject MakeChild(Transform a_parent, string a_name)
		{
			var go = new GameObject(a_name, a_parent.gameObject._is_asset) { _blank = true };
			go.transform.SetParent(a_parent, false);
			return go;
		}

		static IEnumerable<FieldInfo> SerializedFields(Type a_type)
		{
			for (Type t = a_type; t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && !f.IsInitOnly) yield return f;
				}
			}
		}

		/// <summary>Gives each empty serialized field of a_target the object the editor's data would hold.</summary>
		static void Fill(object a_target, int a_depth)
		{
			s_fill_depth++;
			try
			{
				Component owner = a_target as Component;
				foreach (FieldInfo f in SerializedFields(a_target.GetType()))
				{
					object value = f.GetValue(a_target);
					if (value != null && !(value is Object o && o == null)) continue;
					object made = Make(f.FieldType, f.Name, owner, a_depth);
					if (made != null) f.SetValue(a_target, made);
				}
			}
			finally
			{
				s_fill_depth--;
			}
		}

		/// <summary>
		/// Where a_owner's field a_field (an array's element: a_field[i]) is made: under the object of its parent field
		/// (made first); under a plain object of that name, one an element, when no field has it; or under a_owner.
		/// </summary>
		static Transform ParentOf(Component a_owner, string a_field, int a_depth)
		{
			string parent = ParentField?.Invoke(a_owner.GetType(), a_field.Split('[')[0]);
			FieldInfo f = parent == null ? null : SerializedFields(a_owner.GetType()).FirstOrDefault(x => x.Name == parent);
			if (parent != null && f == null)
			{
				string name = parent + (a_field.Contains('[') ? a_field.Substring(a_field.IndexOf('[')) : "");
				return a_owner.transform.Cast<Transform>().FirstOrDefault(t => t.name == name) ?? MakeChild(a_owner.transform, name).transform;
			}
			if (f == null) return a_owner.transform;
			object value = f.GetValue(a_owner);
			if (value == null || value is Object o && o == null) f.SetValue(a_owner, value = Make(f.FieldType, f.Name, a_owner, a_depth));
			return value is GameObject go ? go.transform : ((Component)value).transform;
		}

		static object Make(Type a_type, string a_name, Component a_owner, int a_depth)
		{
			if (a_type == typeof(string)) return "";
			if (a_type.IsArray)
			{
				int length = a_owner == null || ArrayLength == null ? 0 : ArrayLength(a_owner.GetType(), a_name);
				Array array = Array.CreateInstance(a_type.GetElementType(), length);
				for (int i = 0; i < length; i++) array.SetValue(Make(a_type.GetElementType(), a_name + "[" + i + "]", a_owner, a_depth), i);
				return array;
			}
			if (a_type.IsGenericType && a_type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(a_type);
			if (a_depth >= FILL_DEPTH) return null;
			if (typeof(Object).IsAssignableFrom(a_type))
			{
				if (a_owner == null) return null;
				Transform parent = ParentOf(a_owner, a_name, a_depth);
				if (a_type == typeof(GameObject)) return MakeChild(parent, a_name);
				if (a_type == typeof(Transform)) return MakeChild(parent, a_name).transform;
				if (!typeof(Component).IsAssignableFrom(a_type) || a_type.IsAbstract || a_type.ContainsGenericParameters) return null;
				BeginBuild();
				try
				{
					Component c = MakeChild(parent, a_name).AddComponent(a_type);
					Fill(c, a_depth + 1);
					return c;
				}
				finally
				{
					EndBuild();
				}
			}
			if (a_type.IsClass && a_type.IsSerializable && !a_type.IsAbstract && !typeof(Delegate).IsAssignableFrom(a_type)
				&& a_type.GetConstructor(Type.EmptyTypes) != null && !typeof(IDictionary).IsAssignableFrom(a_type))
			{
				object plain = Activator.CreateInstance(a_type);
				Fill(plain, a_depth + 1);
				return plain;
			}
			return null;
		}

		// ---- messages ----

		static MethodInfo Method(Type a_type, string a_name, int a_args)
		{
			var key = (a_type, a_name, a_args);
			if (s_methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = a_type; t != null && found == null; t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(m => m.Name == a_name && m.GetParameters().Length == a_args && !m.ContainsGenericParameters);
			}
			s_methods[key] = found;
			return found;
		}

		/// <summary>Calls the method named a_name with one argument, or with none, as SendMessage does.</summary>
		internal static object CallMessage(MonoBehaviour a_mb, string a_name, object a_value)
		{
			if (Method(a_mb.GetType(), a_name, 1) != null) return Call(a_mb, a_name, new[] { a_value }, 1);
			return Call(a_mb, a_name, null, 0);
		}

		static object Call(MonoBehaviour a_mb, string a_name, object[] a_args, int a_count)
		{
			MethodInfo m = Method(a_mb.GetType(), a_name, a_count);
			if (m == null) return null;
			try
			{
				return m.Invoke(a_mb, a_args);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException ?? e);
				return null;
			}
		}

		internal static void LogException(Exception a_error)
		{
			Errors.Add(a_error);
			Debug.LogException(a_error);
		}
	}
}
