using UnityEngine;

namespace Challenge
{
	/// <summary>
	/// チャレンジの進み具合のゲージ
	/// </summary>
	public class ChallengeProgress : MonoBehaviour
	{
		[SerializeField] private Transform _gauge;	// ゲージ（横の大きさで進み具合を出す）

		/// <summary>
		/// 進み具合（％、100で満タン）
		/// </summary>
		public void SetPer(int a_per)
		{
			// Only the top is capped: 150 gives a width of 1.0, and 40 gives 0.4.
			_gauge.localScale = new Vector3(Mathf.Min(a_per, 100) / 100f, 1f, 1f);
		}
	}
}
