// Stand-in for Unity's Instantiate: copies an object with its children and components. Each component
// is made anew and gets its serialized fields (public or [SerializeField]) from the original; the
// references that point inside the original point inside the clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Cloner
	{
		static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

		internal static Transform TransformOf(Object a_obj)
		{
			if (a_obj is GameObject go) return go.transform;
			return (a_obj as Component)?.transform;
		}

		internal static Object Clone(Object a_original, Transform a_parent)
		{
			if (a_original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = (a_original as GameObject) ?? (a_original as Component)?.gameObject;
			if (source == null) return a_original.CloneAsset();
			var map = new Dictionary<Object, Object>();
			var pairs = new List<KeyValuePair<Component, Component>>();
			Engine.BeginBuild();
			try
			{
				GameObject copy = CopyTree(source, a_parent, map, pairs);
				copy.name = source.name + "(Clone)";
				foreach (var pair in pairs) CopyFields(pair.Key, pair.Value, map);
				return map[a_original];
			}
			finally
			{
				Engine.EndBuild();
			}
		}

		static GameObject CopyTree(GameObject a_source, Transform a_parent, Dictionary<Object, Object> a_map, List<KeyValuePair<Component, Component>> a_pairs)
		{
			var copy = new GameObject(a_source.name, false)
			{
				_active_self = a_source._active_self,
				_blank = a_source._blank,
				layer = a_source.layer,
				tag = a_source.tag,
			};
			if (a_parent != null) copy.transform.SetParent(a_parent, false);
			a_map[a_source] = copy;
			foreach (Component c in a_source._components)
			{
				Component made = c is Transform ? copy.transform : (Component)Activator.CreateInstance(c.GetType(), true);
				if (!(c is Transform))
				{
					made._game_object = copy;
					copy._components.Add(made);
				}
				a_map[c] = made;
				a_pairs.Add(new KeyValuePair<Component, Component>(c, made));
			}
			foreach (Transform child in a_source.transform._children) CopyTree(child.gameObject, copy.transform, a_map, a_pairs);
			return copy;
		}

		static FieldInfo[] Fields(Type a_type)
		{
			if (s_fields.TryGetValue(a_type, out FieldInfo[] found)) return found;
			var list = new List<FieldInfo>();
			for (Type t = a_type; t != null && t != typeof(Object); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Cloner).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (f.IsNotSerialized || f.IsInitOnly) continue;
					if (engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false)) list.Add(f);
				}
			}
			return s_fields[a_type] = list.ToArray();
		}

		static void CopyFields(Component a_source, Component a_target, Dictionary<Object, Object> a_map)
		{
			foreach (FieldInfo f in Fields(a_source.GetType())) f.SetValue(a_target, Remap(f.GetValue(a_source), a_map));
		}

		/// <summary>
		/// Any other reference, such as an instance of a [Serializable] class or a Dictionary, is
		/// shared with the original here. Unity gives the clone its own copy of a serializable
		/// class and leaves a Dictionary field at its initial value.
		/// </summary>
		static object Remap(object a_value, Dictionary<Object, Object> a_map)
		{
			switch (a_value)
			{
				case Object o:
					return a_map.TryGetValue(o, out Object mapped) ? mapped : o;
				case Array array:
					var new_array = (Array)array.Clone();
					for (int i = 0; i < array.Length; i++) new_array.SetValue(Remap(array.GetValue(i), a_map), i);
					return new_array;
				case IList list when a_value.GetType().IsGenericType && a_value.GetType().GetGenericTypeDefinition() == typeof(List<>):
					var new_list = (IList)Activator.CreateInstance(a_value.GetType());
					foreach (object item in list) new_list.Add(Remap(item, a_map));
					return new_list;
				default:
					return a_value;
			}
		}
	}
}
