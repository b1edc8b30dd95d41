/*
 * Scout scene that loads the "scout_atari_1" animation through ScoutPart's Init.
 */
namespace Scout
{
	/// <summary>
	/// スカウト演出：あたり
	/// </summary>
	public class Scout_Atari_1 : ScoutPart
	{
		public void Init(int a_layer, Library_SpriteStudio.FunctionCallBackPlayEnd a_end_func)
		{
			Init(a_layer, a_end_func, "scout_atari_1");
		}
	}
}
