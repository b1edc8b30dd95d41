using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// タイトル表示データ.
/// </summary>
public class TitleDisplayDataM
{
	/// <summary>
	/// The times are kept as strings and parsed on every check. IsPeriod counts both ends as
	/// inclusive, so a time equal to the start or the end is inside the period.
	/// </summary>
	private int		_id;
	private string	_name;
	private string	_start_time;
	private string	_end_time;

	//===========================================================
	// public メソッド.
	//===========================================================
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public TitleDisplayDataM()
	{
	}
	/// <summary>
	/// 名前を取得する.
	/// </summary>
	/// <returns>名前.</returns>
	public string				GetName()
	{
		return _name;
	}
	/// <summary>
	/// 期間内に含まれているか判定する.
	/// </summary>
	/// <param name="time">現在日時.</param>
	/// <returns>含まれているなら true.</returns>
	public bool					IsPeriod( DateTime time )
	{
		// 開始日時を DateTime 型に変換する.
		DateTime	start_time	= TimeManager.String2DateTime2( _start_time );
		// 終了日時を DateTime 型に変換する.
		DateTime	end_time	= TimeManager.String2DateTime2( _end_time );
		// 期間内に含まれているか?
		return ( start_time.CompareTo( time ) <= 0 && end_time.CompareTo( time ) >= 0 );
	}
	/// <summary>
	/// 期間開始されているか判定する.
	/// </summary>
	/// <param name="time">現在日時.</param>
	/// <returns>期間開始されているなら true.</returns>
	public bool					IsStarted( DateTime time )
	{
		// 開始日時を DateTime 型に変換する.
		DateTime	start_time	= TimeManager.String2DateTime2( _start_time );
		// 開始日時を過ぎているか?
		return ( start_time.CompareTo( time ) <= 0 );
	}
	/// <summary>
	/// 終了日時を取得する.
	/// </summary>
	/// <returns>DateTime に変換した終了日時.</returns>
	public DateTime				GetEndTime()
	{
		// This parses the string again on each call instead of caching the result.
		return TimeManager.String2DateTime2( _end_time );
	}
	/// <summary>
	/// メタから直接.
	/// </summary>
	/// <param name="meta_obj">Meta  object.</param>
	public void					SetData_fromMetaObj( IDictionary<string, object> meta_obj )
	{
		// Nothing else in this class assigns the fields, so until this runs the name and both
		// times are null.
		Common.SetMemberValue_fromMetaObj( this, meta_obj );
	}
}
