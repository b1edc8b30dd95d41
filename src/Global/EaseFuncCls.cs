/*
 * Interpolates from a start value to an end value by a progress rate, either linearly or along a
 * fourth-power curve.
 */
using UnityEngine;

/// <summary>
/// イージング関数（0～1の経過率から開始値～終了値の値を求める）
/// </summary>
public class EaseFuncCls
{
	/// <summary>イージングの種類</summary>
	public enum Type
	{
		Linear,
		QuarticIn,
	}

	private Type _type;

	private EaseFuncCls(Type a_type)
	{
		_type = a_type;
	}

	/// <summary>
	/// 種類に合ったイージング関数を返す
	/// </summary>
	public static EaseFuncCls GetEaseFuncCls(Type a_type)
	{
		return new EaseFuncCls(a_type);
	}

	/// <summary>
	/// 経過率a_tの時の値（a_start～a_end）
	/// </summary>
	public float func(float a_t, float a_start, float a_end)
	{
		float rate = a_t;
		switch (_type)
		{
		case Type.QuarticIn:
			// For a_t 0.5, rate is 0.0625, so a range of 0 to 100 gives 6.25. Linear falls through
			// with rate equal to a_t.
			rate = a_t * a_t * a_t * a_t;
			break;
		}
		return a_start + (a_end - a_start) * rate;
	}
}
