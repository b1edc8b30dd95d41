// Stand-in for Unity's UnityEngine.Object: names, the "destroyed equals null" rule,
// Instantiate (a deep clone whose inner references point at the clone) and Destroy at the end of the frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int s_next_id = 1;
		int _instance_id = s_next_id++;
		internal bool _destroyed;
		string _name = "";

		public virtual string name
		{
			get { return _name; }
			set { _name = value ?? ""; }
		}

		public int GetInstanceID() { return _instance_id; }

		/// <summary>A copy of an asset that is not a scene object (a sprite, a material, ...).</summary>
		internal Object CloneAsset()
		{
			var copy = (Object)MemberwiseClone();
			copy._instance_id = s_next_id++;
			return copy;
		}

		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		static bool IsNull(Object a_obj) { return ReferenceEquals(a_obj, null) || a_obj._destroyed; }

		public static bool operator ==(Object a_x, Object a_y)
		{
			bool x_null = IsNull(a_x), y_null = IsNull(a_y);
			if (x_null || y_null) return x_null && y_null;
			return ReferenceEquals(a_x, a_y);
		}

		public static bool operator !=(Object a_x, Object a_y) { return !(a_x == a_y); }

		public static implicit operator bool(Object a_obj) { return !IsNull(a_obj); }

		public override bool Equals(object a_other) { return a_other is Object o ? this == o : a_other == null && IsNull(this); }

		public override int GetHashCode() { return _instance_id; }

		public static Object Instantiate(Object a_original) { return Cloner.Clone(a_original, null); }

		public static T Instantiate<T>(T a_original) where T : Object { return (T)Cloner.Clone(a_original, null); }

		public static Object Instantiate(Object a_original, Vector3 a_position, Quaternion a_rotation)
		{
			Object clone = Cloner.Clone(a_original, null);
			Transform t = Cloner.TransformOf(clone);
			if (t != null) { t.position = a_position; t.rotation = a_rotation; }
			return clone;
		}

		public static T Instantiate<T>(T a_original, Vector3 a_position, Quaternion a_rotation) where T : Object
		{
			return (T)Instantiate((Object)a_original, a_position, a_rotation);
		}

		public static T Instantiate<T>(T a_original, Transform a_parent) where T : Object { return (T)Cloner.Clone(a_original, a_parent); }

		/// <summary>
		/// a_world_position_stays is ignored, so the clone is placed just as the two-argument
		/// overload places it, whichever value the flag has.
		/// </summary>
		public static T Instantiate<T>(T a_original, Transform a_parent, bool a_world_position_stays) where T : Object
		{
			return (T)Cloner.Clone(a_original, a_parent);
		}

		/// <summary>Destroys the object at the end of the frame (or after a_delay seconds).</summary>
		public static void Destroy(Object a_obj, float a_delay = 0f)
		{
			if (IsNull(a_obj)) return;
			Engine.ScheduleDestroy(a_obj, a_delay);
		}

		public static void DestroyImmediate(Object a_obj) { if (!IsNull(a_obj)) Engine.DestroyNow(a_obj); }

		public static void DestroyObject(Object a_obj, float a_delay = 0f) { Destroy(a_obj, a_delay); }

		public static void DontDestroyOnLoad(Object a_obj)
		{
			Transform t = Cloner.TransformOf(a_obj);
			// Marks the root of whatever object is given, while Unity honors only root objects and
			// warns when given a child.
			if (t != null) t.root.gameObject._keep_on_load = true;
		}

		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

		public static Object[] FindObjectsOfType(Type a_type)
		{
			var found = new List<Object>();
			foreach (GameObject go in Engine.AllSceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (a_type.IsAssignableFrom(typeof(GameObject))) found.Add(go);
				foreach (Component c in go._components)
				{
					if (a_type.IsInstanceOfType(c)) found.Add(c);
				}
			}
			return found.ToArray();
		}
	}
}
