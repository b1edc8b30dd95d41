/*
 * Shows a rank: the crown for 1 to 3, the number for any positive rank, and a dash for zero or
 * less.
 */
using UnityEngine;

namespace Ranking
{
	/// <summary>
	/// 順位の表示（1～3位は王冠、4位以下は数字、0は「-」）
	/// </summary>
	public class RankingCharaRank : MonoBehaviour
	{
		[SerializeField] private TextUnit _rank_text;	// 順位
		[SerializeField] private GameObject _crown;		// 1～3位の王冠

		public void SetRank(int a_rank)
		{
			_crown.SetActive(a_rank >= 1 && a_rank <= 3);
			_rank_text.SetText(a_rank > 0 ? a_rank.ToString() : "-");
		}
	}
}
