// Stand-in for iTween: only its EaseType and LoopType enums, with the values src uses.
/// <summary>iTween's easing and looping names.</summary>
public static class iTween
{
	public enum EaseType
	{
		linear,
		easeOutSine,
		easeInOutBack,
		easeOutExpo,
	}

	public enum LoopType
	{
		none,
		pingPong,
	}
}
