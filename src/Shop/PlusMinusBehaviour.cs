/*
 * Lets a shop quantity control disable both its plus and minus buttons at once.
 */
namespace Shop
{
	/// <summary>
	/// ショップの購入数の増減（増やせる数が無い時はボタンを止める）
	/// </summary>
	public class PlusMinusBehaviour : PlusMinusBehaviour2
	{
		public void fncButtonOff()
		{
			_button_plus._invalid_flg = true;
			_button_minus._invalid_flg = true;
		}
	}
}
