/*
 * Shows the average FPS and memory use in a child TextUnit. Every frame adds timeScale/deltaTime
 * to a sum; once per _updateInterval second the sum is divided by the frame count into the FPS
 * text and reset. The line is rebuilt every frame from that text and the current heap size.
 */
using UnityEngine;

/// <summary>
/// FPSとメモリ使用量の表示
/// </summary>
public class MemoryCheck : MonoBehaviour 
{
	private TextUnit _memory_check_string;
	private float _updateInterval = 1f;
	private float _accumulated 							= 0f;
	private float _timeUntilNextInterval;
	private int _numFrames;
	private string _format = string.Empty;


	void Start()
	{
		_timeUntilNextInterval = _updateInterval;

		_memory_check_string = GetComponentInChildren<TextUnit>();
	}

	void Update()
	{
		_timeUntilNextInterval -= Time.deltaTime;
		// For example, deltaTime 0.02 at timeScale 1 adds 50 for that frame.
		_accumulated += Time.timeScale / Time.deltaTime;
		++_numFrames;

		float fps = 0;
		if (_timeUntilNextInterval <= 0.0)
		{
			fps = _accumulated / _numFrames;
			_format = System.String.Format("{0:F2}:FPS ", fps);

			_timeUntilNextInterval = _updateInterval;
			_accumulated = 0.0f;
			_numFrames = 0;
		}

		// The heap size in bytes is divided by 1048576 using integer division to give whole
		// megabytes; systemMemorySize is already in megabytes.
		_memory_check_string._text = _format + " " + UnityEngine.Profiler.usedHeapSize/1048576 +  " / " + SystemInfo.systemMemorySize + " MB";
	}
}
