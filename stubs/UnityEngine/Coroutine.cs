// Stand-in for Unity's coroutines and yield instructions: null waits a frame, WaitForSeconds waits
// simulated seconds, WaitForEndOfFrame the end of the frame, a nested IEnumerator runs in place,
// a Coroutine, WWW or AsyncOperation is waited for until done.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float _seconds;
		public WaitForSeconds(float a_seconds) { _seconds = a_seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal Func<bool> _is_done = () => true;
		public bool isDone { get { return _is_done(); } }
		/// <summary>
		/// progress here is only 0 or 1. In Unity it rises in between, and a scene load held by
		/// allowSceneActivation false stops at 0.9.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public bool allowSceneActivation { get; set; } = true;
	}

	public sealed class ResourceRequest : AsyncOperation
	{
		internal Object _asset;
		public Object asset { get { return _asset; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		readonly MonoBehaviour _owner;
		internal readonly IEnumerator _routine;
		internal string _method_name;
		readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		object _wait;
		int _wait_frame;
		float _wait_until;
		internal bool _done;

		internal Coroutine(MonoBehaviour a_owner, IEnumerator a_routine, string a_method_name)
		{
			_owner = a_owner;
			_routine = a_routine;
			_method_name = a_method_name;
			_stack.Push(a_routine);
		}

		/// <summary>Whether what the coroutine waits for has come.</summary>
		internal bool IsReady(bool a_end_of_frame)
		{
			if (_done) return false;
			if (_wait is WaitForEndOfFrame) return a_end_of_frame;
			if (a_end_of_frame) return false;
			switch (_wait)
			{
				case WaitForSeconds _: return Time.time >= _wait_until;
				case Coroutine co: return co._done;
				case CustomYieldInstruction custom: return !custom.keepWaiting;
				case AsyncOperation op: return op.isDone;
				default: return Time.frameCount > _wait_frame;
			}
		}

		/// <summary>Runs the coroutine to its next yield.</summary>
		internal void Step()
		{
			while (!_done)
			{
				if (_stack.Count == 0)
				{
					Stop();
					return;
				}
				IEnumerator top = _stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Engine.LogException(e);
					Stop();
					return;
				}
				if (!more)
				{
					_stack.Pop();
					continue;
				}
				object yielded = top.Current;
				if (yielded is IEnumerator nested && !(yielded is CustomYieldInstruction))
				{
					_stack.Push(nested);
					continue;
				}
				_wait = yielded;
				_wait_frame = Time.frameCount;
				if (yielded is WaitForSeconds seconds) _wait_until = Time.time + seconds._seconds;
				return;
			}
		}

		internal void Stop()
		{
			_done = true;
			_owner._coroutines.Remove(this);
		}
	}
}
