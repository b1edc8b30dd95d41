/*
 * Lazily created single instance that keeps an indicator type, title and message, and only logs
 * when started or stopped. _is_start makes a repeated StartIndicator or StopIndicator do nothing
 * until the other one is called.
 */
using UnityEngine;

/// <summary>
/// 処理中インジケーター（端末のくるくる表示）
/// </summary>
public class Indicator
{
	/// <summary>
	/// インジケーターの種類
	/// </summary>
	public enum INDICATOR_TYPE
	{
		TYPE1,
		TYPE2,
	}

	private static Indicator	_indicator	= null;

	private INDICATOR_TYPE	_type		= INDICATOR_TYPE.TYPE1;
	private string			_title		= string.Empty;
	private string			_message	= string.Empty;
	private bool			_is_start	= false;

	/// <summary>
	/// インジケーターを取得
	/// </summary>
	public static Indicator GetIndicator()
	{
		if (_indicator == null)
		{
			_indicator = new Indicator();
		}
		return _indicator;
	}

	/// <summary>
	/// 設定を消す
	/// </summary>
	public void ExeClear()
	{
		// Clearing leaves _is_start alone, so a started indicator stays started.
		_type = INDICATOR_TYPE.TYPE1;
		_title = string.Empty;
		_message = string.Empty;
	}

	/// <summary>
	/// 種類と表示する文字を設定
	/// </summary>
	public void SetIndicator(INDICATOR_TYPE a_type, string a_title, string a_message)
	{
		_type = a_type;
		_title = a_title;
		_message = a_message;
	}

	public void StartIndicator()
	{
		if (_is_start)
		{
			return;
		}
		_is_start = true;
		Debug.Log("Indicator start " + _type + " " + _title + " " + _message);
	}

	public void StopIndicator()
	{
		if (!_is_start)
		{
			return;
		}
		_is_start = false;
		Debug.Log("Indicator stop");
	}
}
