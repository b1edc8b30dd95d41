/*
 * Runs named repeating callbacks from one GameObject that StartTimer creates on first use.
 * StartTimer stores a timer under the given name, and Update calls each timer once its next time
 * is reached. Starting a name again replaces its timer. OnDestroy clears the static reference, so
 * the next StartTimer creates a fresh object.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 名前付きのタイマー：指定秒ごとに関数を呼ぶ（シーンが変わると止まる）
/// </summary>
public class TimeCounter : MonoBehaviour
{
	public delegate void DelegateFunc();

	private class Timer
	{
		public float _interval;		// 呼ぶ間隔（秒）
		public float _next_time;	// 次に呼ぶ時刻
		public DelegateFunc _func;
	}

	private static TimeCounter _instance = null;
	private Dictionary<string, Timer> _timers = new Dictionary<string, Timer>();

	/// <summary>
	/// タイマー開始（a_is_call_nowなら開始時にも1回呼ぶ）
	/// </summary>
	public static void StartTimer(string a_name, int a_interval, DelegateFunc a_func, bool a_is_call_now = false)
	{
		if (_instance == null)
		{
			_instance = new GameObject("TimeCounter").AddComponent<TimeCounter>();
		}
		Timer timer = new Timer();
		timer._interval = a_interval;
		// The first scheduled call comes one interval after starting; a_is_call_now adds an extra
		// call now without shifting that schedule.
		timer._next_time = Time.time + a_interval;
		timer._func = a_func;
		_instance._timers[a_name] = timer;
		if (a_is_call_now)
		{
			a_func();
		}
	}

	/// <summary>
	/// タイマー停止
	/// </summary>
	public static void StopTimer(string a_name)
	{
		if (_instance != null)
		{
			_instance._timers.Remove(a_name);
		}
	}

	/// <summary>
	/// タイマーが動いているか
	/// </summary>
	public static bool IsTimer(string a_name)
	{
		return _instance != null && _instance._timers.ContainsKey(a_name);
	}

	void Update()
	{
		// Iterates over a copy, so callbacks can start or stop timers without breaking the loop.
		foreach (KeyValuePair<string, Timer> pair in new List<KeyValuePair<string, Timer>>(_timers))
		{
			Timer timer = pair.Value;
			Timer now;
			// Skips timers that an earlier callback in this same pass stopped or replaced.
			if (!_timers.TryGetValue(pair.Key, out now) || now != timer || Time.time < timer._next_time)
			{
				continue;
			}
			// Advances from the scheduled time, not from now. After a long frame the timer fires
			// once per Update, catching up one interval at a time.
			timer._next_time += timer._interval;
			timer._func();
		}
	}

	void OnDestroy()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}
}
