// Stand-in for unity-webview's WebViewObject: opens nothing, logs the URL it is asked to load.
using System;

/// <summary>An in-game web view; shows nothing.</summary>
public class WebViewObject : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// The callback is never called.
	/// </summary>
	public void Init(Action<string> callback)
	{
	}

	/// <summary>Logs the URL instead of opening it.</summary>
	public void LoadURL(string url)
	{
		UnityEngine.Debug.Log("WebViewObject.LoadURL (not opened): " + url);
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
	}

	public void SetVisibility(bool visibility)
	{
	}
}
