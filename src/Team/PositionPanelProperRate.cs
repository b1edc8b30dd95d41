/*
 * Shows a position-aptitude value as a horizontal bar from 0 to 25 and sets the sorting layer and
 * order for its object; rate 10 fills 40% of the bar, and anything over 25 fills it completely.
 */
using UnityEngine;

namespace Team
{
	/// <summary>
	/// ポジション適性の割合ゲージ
	/// </summary>
	public class PositionPanelProperRate : MonoBehaviour
	{
		/// <summary>適性の最大値（5段階×5）</summary>
		private const int MAX_RATE = 25;

		[SerializeField] private SpriteUtil.BarSpriteRenderer _bar;

		/// <summary>
		/// 適性の値をゲージに出す
		/// </summary>
		public void SetProperRate(int a_rate)
		{
			_bar.SetParam(a_rate, MAX_RATE, SpriteUtil.BarSpriteRenderer.DIR.HORIZONTAL);
		}

		/// <summary>
		/// ソーティングレイヤーと順番を設定（子も含む）
		/// </summary>
		public void SetSortingOrder(string a_sorting_layer, int a_order)
		{
			SpriteManager.SetSortingLayer(gameObject, a_sorting_layer);
			SpriteManager.SetSortingOrder(gameObject, a_order);
		}
	}
}
