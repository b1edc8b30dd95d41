// Stand-in for Unity's Resources and AssetBundle. The editor's assets are not written: a GameObject is a
// blank prefab (one per path, its parts made when asked for), other art is a blank placeholder.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

		internal static void Reset() { s_loaded.Clear(); }

		/// <summary>The asset at a_path of a_type: a blank prefab for a GameObject, else a blank placeholder.</summary>
		internal static Object Blank(string a_path, Type a_type)
		{
			string key = a_type.FullName + ":" + a_path;
			if (s_loaded.TryGetValue(key, out Object found) && found) return found;
			string name = a_path.Substring(a_path.LastIndexOf('/') + 1);
			Object made;
			if (a_type == typeof(GameObject) || a_type == typeof(Object)) made = new GameObject(name, true) { _blank = true };
			else if (a_type == typeof(Texture2D) || a_type == typeof(Texture)) made = new Texture2D(4, 4) { name = name };
			else if (a_type == typeof(Sprite)) made = Sprite.Create(new Texture2D(4, 4) { name = name }, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
			else if (typeof(Component).IsAssignableFrom(a_type)) made = ((GameObject)Blank(a_path, typeof(GameObject))).GetComponent(a_type);
			else if (typeof(Object).IsAssignableFrom(a_type) && !a_type.IsAbstract && a_type.GetConstructor(Type.EmptyTypes) != null) made = (Object)Activator.CreateInstance(a_type);
			else return null;
			made.name = name;
			return s_loaded[key] = made;
		}

		public static Object Load(string a_path) { return Blank(a_path, typeof(GameObject)); }
		public static Object Load(string a_path, Type a_type) { return Blank(a_path, a_type); }
		public static T Load<T>(string a_path) where T : Object { return Blank(a_path, typeof(T)) as T; }

		public static ResourceRequest LoadAsync(string a_path) { return new ResourceRequest { _asset = Load(a_path) }; }
		public static ResourceRequest LoadAsync<T>(string a_path) where T : Object { return new ResourceRequest { _asset = Load<T>(a_path) }; }

		/// <summary>The assets of a folder: the editor's folders are not written, so none.</summary>
		public static T[] LoadAll<T>(string a_path) where T : Object { return new T[0]; }
		public static Object[] LoadAll(string a_path) { return new Object[0]; }

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public class AssetBundleManifest : Object
	{
		public Hash128 GetAssetBundleHash(string a_bundle_name) { return Hash128.Parse(a_bundle_name); }
		public string[] GetAllAssetBundles() { return new string[0]; }
	}

	/// <summary>A bundle downloaded from the asset server: its assets are blank like Resources'.</summary>
	public class AssetBundle : Object
	{
		public Object mainAsset { get { return LoadAsset(name); } }

		public static AssetBundle CreateFromFile(string a_path) { return new AssetBundle { name = System.IO.Path.GetFileName(a_path) }; }
		public static AssetBundle CreateFromMemoryImmediate(byte[] a_bytes) { return new AssetBundle(); }
		public static AssetBundle LoadFromFile(string a_path) { return CreateFromFile(a_path); }
		public static AssetBundle LoadFromMemory(byte[] a_bytes) { return CreateFromMemoryImmediate(a_bytes); }

		public bool Contains(string a_name) { return true; }
		public Object LoadAsset(string a_name) { return Resources.Blank(name + "/" + a_name, typeof(GameObject)); }
		public Object LoadAsset(string a_name, Type a_type) { return Resources.Blank(name + "/" + a_name, a_type); }
		public T LoadAsset<T>(string a_name) where T : Object { return Resources.Blank(name + "/" + a_name, typeof(T)) as T; }
		public Object[] LoadAllAssets() { return new Object[0]; }
		public Object[] LoadAllAssets(Type a_type) { return new Object[0]; }
		public T[] LoadAllAssets<T>() where T : Object { return new T[0]; }
		public string[] GetAllAssetNames() { return new string[0]; }
		public void Unload(bool a_unload_all_loaded_objects) { }
	}
}
