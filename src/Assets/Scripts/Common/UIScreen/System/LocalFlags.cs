/*
 * Keeps numbered local flags as strings, together with a snapshot taken when SetFlags loads them.
 * GetFlag and SetFlag read and write the current map through Flag, IsDusty reports whether it
 * differs from the snapshot, and GetFlagStr serialises it.
 */
using System.Collections.Generic;

public static class LocalFlags
{
	public enum FlagType
	{
		OWNERROOM_INFO_SCENARIO_RELEASE = 0,
    }
	
	static Dictionary<int, string> _prevDic = new Dictionary<int, string>();
	static Dictionary<int, string> _flagDic = new Dictionary<int, string>();

	public static void SetFlags( Dictionary<string, object> flagDic )
	{
		_flagDic.Clear();
		_prevDic.Clear();
		foreach( string key in flagDic.Keys )
		{
			// Keys must be numeric strings, because int.Parse throws on anything else.
			int ikey = int.Parse( key );
			_flagDic[ ikey ] = flagDic[ key ].ToString();
			_prevDic[ ikey ] = _flagDic[ ikey ];
		}
	}

	public static bool GetFlag( LocalFlags.FlagType flagType )
	{
		return Flag.GetFlag( _flagDic, (int)flagType );
	}
	
	public static void SetFlag( LocalFlags.FlagType flagType, bool isOn )
	{
		Flag.SetFlag( _flagDic, (int)flagType, isOn );
	}

	public static bool IsDusty()
	{
		//  要素数を比較する
		int flagCnt = _flagDic.Count;
		int prevCnt = _prevDic.Count;
		// A differing count already proves a change; equal counts still need the per-key check.
		if( flagCnt != prevCnt )
		{
			return true;
		}
		//  内容を比較する
		foreach( int flagType in _flagDic.Keys )
		{
			if( !_prevDic.ContainsKey( flagType ) )
			{
				return true;
			}
			if( _prevDic[ flagType ] != _flagDic[ flagType ] )
			{
				return true;
			}
		}
		return false;
	}
	
	public static string GetFlagStr()
	{
		string ret = string.Empty;
		foreach( int key in _flagDic.Keys )
		{
			// For example, flag 0 holding "1" gives "|0,1|"; an empty map gives an empty string.
			ret += "|" + key + "," + _flagDic[ key ] + "|";
		}
		return ret;
	}
}
