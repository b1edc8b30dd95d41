// Stand-in for SpriteStudio's FunctionCallBackPlayEnd: the callback an animation calls when it ends.
namespace Library_SpriteStudio
{
	/// <summary>Called when an animation ends, with the animation's object.</summary>
	public delegate bool FunctionCallBackPlayEnd(UnityEngine.GameObject objectControl);
}
