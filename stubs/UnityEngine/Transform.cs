// Stand-in for Unity's Transform: the hierarchy, positions (scale applies, rotation does not move
// children), Find/FindChild (a blank object makes the child asked for) and enumeration of the children.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform _parent;
		[NonSerialized] internal readonly List<Transform> _children = new List<Transform>();
		Vector3 _local_position = Vector3.zero;
		Vector3 _local_scale = Vector3.one;
		Quaternion _local_rotation = Quaternion.identity;

		public Vector3 localPosition { get { return _local_position; } set { _local_position = value; } }
		public Vector3 localScale { get { return _local_scale; } set { _local_scale = value; } }
		public Quaternion localRotation { get { return _local_rotation; } set { _local_rotation = value; } }
		public Vector3 localEulerAngles { get { return _local_rotation.eulerAngles; } set { _local_rotation = Quaternion.Euler(value); } }

		public Vector3 lossyScale
		{
			get { return _parent == null ? _local_scale : Vector3.Scale(_parent.lossyScale, _local_scale); }
		}

		public Vector3 position
		{
			get { return _parent == null ? _local_position : _parent.TransformPoint(_local_position); }
			set { _local_position = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? _local_rotation : _parent.rotation * _local_rotation; }
			set { _local_rotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		/// <summary>
		/// The point is scaled and moved but never turned by this transform's rotation, unlike
		/// Unity, whose TransformPoint applies position, rotation and scale.
		/// </summary>
		public Vector3 TransformPoint(Vector3 a_local) { return position + Vector3.Scale(lossyScale, a_local); }

		public Vector3 InverseTransformPoint(Vector3 a_world)
		{
			Vector3 s = lossyScale, d = a_world - position;
			return new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
		}

		public void Translate(Vector3 a_delta) { position += a_delta; }

		public Transform parent
		{
			get { return _parent; }
			set { SetParent(value, true); }
		}

		public Transform root { get { return _parent == null ? this : _parent.root; } }

		public int childCount { get { return _children.Count; } }

		public Transform GetChild(int a_index) { return _children[a_index]; }

		public void SetParent(Transform a_parent) { SetParent(a_parent, true); }

		public void SetParent(Transform a_parent, bool a_world_position_stays)
		{
			if (a_parent == _parent) return;
			Vector3 world = position;
			bool was_active = gameObject.activeInHierarchy;
			if (_parent != null) _parent._children.Remove(this);
			else Engine.OnRootRemoved(gameObject);
			_parent = a_parent;
			if (_parent != null) _parent._children.Add(this);
			else Engine.OnRootCreated(gameObject);
			if (a_world_position_stays) position = world;
			Engine.OnActiveChanged(gameObject, was_active);
		}

		public bool IsChildOf(Transform a_parent)
		{
			for (Transform t = this; t != null; t = t._parent) if (t == a_parent) return true;
			return false;
		}

		/// <summary>
		/// A root transform gives 0 here, and SetSiblingIndex leaves it unchanged, unlike Unity,
		/// where a root has its own index among the scene's root objects.
		/// </summary>
		public int GetSiblingIndex() { return _parent == null ? 0 : _parent._children.IndexOf(this); }

		public void SetSiblingIndex(int a_index)
		{
			if (_parent == null) return;
			_parent._children.Remove(this);
			_parent._children.Insert(Mathf.Clamp(a_index, 0, _parent._children.Count), this);
		}

		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
		public void SetAsFirstSibling() { SetSiblingIndex(0); }

		/// <summary>Finds a child by name or by a path such as "a/b"; a blank object makes it when missing.</summary>
		public Transform Find(string a_path)
		{
			Transform t = this;
			// an empty part (a trailing "/") is skipped, as in Unity
			foreach (string part in a_path.Split('/', StringSplitOptions.RemoveEmptyEntries))
			{
				Transform next = t._children.Find(c => c.name == part);
				if (next == null)
				{
					if (!t.gameObject._blank) return null;
					next = Engine.MakeChild(t, part).transform;
				}
				t = next;
			}
			return t;
		}

		public Transform FindChild(string a_path) { return Find(a_path); }

		public IEnumerator GetEnumerator() { return _children.ToArray().GetEnumerator(); }
	}
}
