// Stand-in for Unity's GameObject: name, active flags, layer, tag, components and Find.
// A blank object (a prefab given by Resources.Load or an AssetBundle, and its clones) adds the
// component that GetComponent<T>() asks for when it has none, as the editor's prefab data would hold it
// (a Renderer asked for is a SpriteRenderer: the game is 2D).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal bool _active_self = true;
		/// <summary>An asset (prefab): not in the scene, no life cycle.</summary>
		internal bool _is_asset;
		/// <summary>Prefab-like: missing components and children are made when asked for.</summary>
		internal bool _blank;
		internal bool _keep_on_load;
		readonly Transform _transform;

		/// <summary>
		/// Accepts any number, while Unity keeps a layer within 0 to 31 and logs an error
		/// otherwise.
		/// </summary>
		public int layer { get; set; }
		public string tag { get; set; } = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string a_name) : this(a_name, false) { }

		public GameObject(string a_name, params Type[] a_components) : this(a_name, false)
		{
			foreach (Type t in a_components) AddComponent(t);
		}

		internal GameObject(string a_name, bool a_is_asset)
		{
			name = a_name;
			_is_asset = a_is_asset;
			_transform = new Transform();
			_transform._game_object = this;
			_components.Add(_transform);
			if (!a_is_asset) Engine.OnRootCreated(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return _transform; } }
		public bool activeSelf { get { return _active_self; } }

		public bool activeInHierarchy
		{
			get
			{
				if (_destroyed) return false;
				Transform p = _transform.parent;
				return _active_self && (p == null || p.gameObject.activeInHierarchy);
			}
		}

		internal bool IsLive { get { return !_is_asset && !_destroyed; } }

		public void SetActive(bool a_value)
		{
			if (_active_self == a_value || _destroyed) return;
			bool was_active = activeInHierarchy;
			_active_self = a_value;
			Engine.OnActiveChanged(this, was_active);
		}

		/// <summary>
		/// Does a plain string comparison, so an undefined tag gives false here, where Unity
		/// reports an error.
		/// </summary>
		public bool CompareTag(string a_tag) { return tag == a_tag; }

		public T GetComponent<T>()
		{
			foreach (Component c in _components) if (c is T t) return t;
			if (_blank && IsMakeable(Makeable(typeof(T)))) return (T)(object)AddComponent(Makeable(typeof(T)));
			return default(T);
		}

		public Component GetComponent(Type a_type)
		{
			foreach (Component c in _components) if (a_type.IsInstanceOfType(c)) return c;
			if (_blank && IsMakeable(Makeable(a_type))) return AddComponent(Makeable(a_type));
			return null;
		}

		/// <summary>The component a blank object makes for a_type.</summary>
		static Type Makeable(Type a_type)
		{
			return a_type == typeof(Renderer) ? typeof(SpriteRenderer) : a_type;
		}

		public Component GetComponent(string a_type_name)
		{
			return _components.FirstOrDefault(c => c.GetType().Name == a_type_name || c.GetType().FullName == a_type_name);
		}

		public Component[] GetComponents(Type a_type) { return _components.Where(a_type.IsInstanceOfType).ToArray(); }

		public T[] GetComponents<T>() { return _components.OfType<T>().ToArray(); }

		public T GetComponentInChildren<T>(bool a_include_inactive = false)
		{
			return GetComponentsInChildren<T>(a_include_inactive).FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>(bool a_include_inactive = false)
		{
			var found = new List<T>();
			CollectInChildren(found, a_include_inactive);
			return found.ToArray();
		}

		void CollectInChildren<T>(List<T> a_found, bool a_include_inactive)
		{
			if (!a_include_inactive && !activeInHierarchy && !_is_asset) return;
			a_found.AddRange(_components.OfType<T>());
			foreach (Transform child in _transform._children.ToArray()) child.gameObject.CollectInChildren(a_found, a_include_inactive);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = _transform; t != null; t = t.parent)
			{
				T found = t.gameObject._components.OfType<T>().FirstOrDefault();
				if (found != null) return found;
			}
			return default(T);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type a_type)
		{
			if (a_type == typeof(Transform)) return _transform;
			var c = (Component)Activator.CreateInstance(a_type, true);
			c._game_object = this;
			_components.Add(c);
			Engine.OnComponentAdded(c);
			return c;
		}

		static bool IsMakeable(Type a_type)
		{
			return typeof(Component).IsAssignableFrom(a_type) && !a_type.IsAbstract && !a_type.IsInterface && !a_type.ContainsGenericParameters;
		}

		/// <summary>
		/// a_options is ignored, so a message with no receiver is dropped silently, while Unity
		/// logs an error for RequireReceiver.
		/// </summary>
		public void SendMessage(string a_method, object a_value = null, SendMessageOptions a_options = SendMessageOptions.RequireReceiver)
		{
			foreach (Component c in _components.ToArray())
			{
				if (c is MonoBehaviour mb) Engine.CallMessage(mb, a_method, a_value);
			}
		}

		public void SendMessage(string a_method, SendMessageOptions a_options) { SendMessage(a_method, null, a_options); }

		public void BroadcastMessage(string a_method, object a_value = null, SendMessageOptions a_options = SendMessageOptions.RequireReceiver)
		{
			if (!activeInHierarchy) return;
			SendMessage(a_method, a_value, a_options);
			foreach (Transform child in _transform._children.ToArray()) child.gameObject.BroadcastMessage(a_method, a_value, a_options);
		}

		/// <summary>Finds an active scene object by name, or by a path such as "a/b".</summary>
		public static GameObject Find(string a_name)
		{
			string[] path = a_name.TrimStart('/').Split('/');
			foreach (GameObject go in Engine.AllSceneObjects())
			{
				if (!go.activeInHierarchy || go.name != path[path.Length - 1]) continue;
				Transform t = go.transform;
				bool match = true;
				for (int i = path.Length - 2; i >= 0 && match; i--)
				{
					t = t.parent;
					match = t != null && t.name == path[i];
				}
				if (match && (path.Length == 1 || !a_name.StartsWith("/") || t.parent == null)) return go;
			}
			return null;
		}

		public static GameObject FindWithTag(string a_tag)
		{
			// An undefined tag finds nothing and returns null here, where Unity throws an
			// exception.
			return Engine.AllSceneObjects().FirstOrDefault(go => go.activeInHierarchy && go.tag == a_tag);
		}

		public static GameObject FindGameObjectWithTag(string a_tag) { return FindWithTag(a_tag); }

		public static GameObject[] FindGameObjectsWithTag(string a_tag)
		{
			return Engine.AllSceneObjects().Where(go => go.activeInHierarchy && go.tag == a_tag).ToArray();
		}
	}
}
