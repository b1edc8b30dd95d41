/*
 * Shows a count badge on a tab and hides the whole badge object for negative counts.
 */
using UnityEngine;

/// <summary>
/// タブに付ける件数の表示 (負の数で非表示)
/// </summary>
public class TabCheck : MonoBehaviour
{
	[SerializeField] private TextUnit _num_text;

	public void SetNum(int a_num)
	{
		// Zero still shows as "0"; only negative values hide the badge.
		if (a_num < 0) {
			gameObject.SetActive(false);
			return;
		}
		gameObject.SetActive(true);
		_num_text.SetText(a_num.ToString());
	}
}
