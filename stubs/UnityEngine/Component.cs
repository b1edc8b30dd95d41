// Stand-in for Unity's Component, Behaviour and MonoBehaviour: the component side of GameObject,
// the enabled flag and the script's life cycle, coroutines and Invoke (run by Engine).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject _game_object;

		public GameObject gameObject { get { return _game_object; } }
		public Transform transform { get { return _game_object == null ? null : _game_object.transform; } }

		public override string name
		{
			get { return _game_object == null ? base.name : _game_object.name; }
			set { if (_game_object != null) _game_object.name = value; }
		}

		public string tag
		{
			get { return _game_object.tag; }
			set { _game_object.tag = value; }
		}

		public bool CompareTag(string a_tag) { return _game_object.CompareTag(a_tag); }
		public T GetComponent<T>() { return _game_object.GetComponent<T>(); }
		public Component GetComponent(Type a_type) { return _game_object.GetComponent(a_type); }
		public Component GetComponent(string a_type_name) { return _game_object.GetComponent(a_type_name); }
		public T[] GetComponents<T>() { return _game_object.GetComponents<T>(); }
		public Component[] GetComponents(Type a_type) { return _game_object.GetComponents(a_type); }
		public T GetComponentInChildren<T>(bool a_include_inactive = false) { return _game_object.GetComponentInChildren<T>(a_include_inactive); }
		public T[] GetComponentsInChildren<T>(bool a_include_inactive = false) { return _game_object.GetComponentsInChildren<T>(a_include_inactive); }
		public T GetComponentInParent<T>() { return _game_object.GetComponentInParent<T>(); }

		public void SendMessage(string a_method, object a_value = null, SendMessageOptions a_options = SendMessageOptions.RequireReceiver)
		{
			_game_object.SendMessage(a_method, a_value, a_options);
		}

		public void BroadcastMessage(string a_method, object a_value = null, SendMessageOptions a_options = SendMessageOptions.RequireReceiver)
		{
			_game_object.BroadcastMessage(a_method, a_value, a_options);
		}
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (this is MonoBehaviour mb) Engine.OnEnabledChanged(mb);
			}
		}

		public bool isActiveAndEnabled { get { return _enabled && _game_object != null && _game_object.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool _awoken;
		[NonSerialized] internal bool _started;
		[NonSerialized] internal bool _on_enabled;
		[NonSerialized] internal readonly List<Coroutine> _coroutines = new List<Coroutine>();
		[NonSerialized] internal readonly List<Engine.Invocation> _invocations = new List<Engine.Invocation>();

		public bool useGUILayout { get; set; } = true;

		public Coroutine StartCoroutine(IEnumerator a_routine)
		{
			if (a_routine == null) throw new ArgumentNullException(nameof(a_routine));
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine(this, a_routine, null);
			_coroutines.Add(co);
			co.Step();
			return co;
		}

		public Coroutine StartCoroutine(string a_method, object a_value = null)
		{
			object result = Engine.CallMessage(this, a_method, a_value);
			if (!(result is IEnumerator routine)) return null;
			Coroutine co = StartCoroutine(routine);
			co._method_name = a_method;
			return co;
		}

		public void StopCoroutine(Coroutine a_coroutine) { if (a_coroutine != null) a_coroutine.Stop(); }

		public void StopCoroutine(IEnumerator a_routine)
		{
			foreach (Coroutine co in _coroutines.ToArray()) if (co._routine == a_routine) co.Stop();
		}

		public void StopCoroutine(string a_method)
		{
			foreach (Coroutine co in _coroutines.ToArray()) if (co._method_name == a_method) co.Stop();
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in _coroutines.ToArray()) co.Stop();
		}

		public void Invoke(string a_method, float a_time) { InvokeRepeating(a_method, a_time, -1f); }

		public void InvokeRepeating(string a_method, float a_time, float a_repeat_rate)
		{
			_invocations.Add(new Engine.Invocation { _method = a_method, _due = Time.time + a_time, _repeat = a_repeat_rate });
		}

		public void CancelInvoke() { _invocations.Clear(); }

		public void CancelInvoke(string a_method) { _invocations.RemoveAll(i => i._method == a_method); }

		public bool IsInvoking(string a_method) { return _invocations.Exists(i => i._method == a_method); }

		public static void print(object a_message) { Debug.Log(a_message); }
	}
}
