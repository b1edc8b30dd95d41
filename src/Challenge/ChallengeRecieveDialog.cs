/*
 * A dialog that lists received rewards one per line and opens.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Challenge
{
	/// <summary>
	/// すべて受け取った報酬の一覧ダイアログ
	/// </summary>
	public class ChallengeRecieveDialog : ConfirmBase
	{
		[SerializeField] private TextUnit _reward_text;	// 受け取った報酬

		/// <summary>
		/// 初期化（開くまで隠す）
		/// </summary>
		public void Init()
		{
			gameObject.SetActive(false);
		}

		/// <summary>
		/// 受け取った報酬（番号→{object_name, num}）を並べて開く
		/// </summary>
		public void ShowWindow(Dictionary<string, object> reward_data)
		{
			List<string> lines = new List<string>();
			// Lines follow the dictionary's enumeration order; each becomes, for example,
			// "Gold×100".
			foreach (object one in reward_data.Values) {
				Dictionary<string, object> reward = (Dictionary<string, object>)one;
				lines.Add(reward["object_name"].ToString() + "×" + reward["num"].ToString());
			}
			_reward_text.SetText(string.Join("\n", lines.ToArray()));
			On();
		}
	}
}
