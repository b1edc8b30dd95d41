namespace GameLib
{
	/// <summary>
	/// SSPアニメーションの再生方法（値は再生回数、0はループ）
	/// </summary>
	public enum ANIMATION_TYPE
	{
		LOOP = 0,
		ONCE = 1,
	}
}
