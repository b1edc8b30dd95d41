/*
 * Scout result scene that loads the "scout_2" animation through ScoutPart.
 */
namespace Scout
{
	/// <summary>
	/// スカウト演出：リザルト
	/// </summary>
	public class Scout_2 : ScoutPart
	{
		public void Init(int a_layer, Library_SpriteStudio.FunctionCallBackPlayEnd a_end_func)
		{
			Init(a_layer, a_end_func, "scout_2");
		}
	}
}
