using UnityEngine;

namespace GameLib {
	/// <summary>
	/// オーナールームの通知アイコン（件数バッジ、0件で非表示）
	/// </summary>
	public class NoticeIcon : MonoBehaviour {
		[SerializeField] private GameObject _badge;		// バッジ
		[SerializeField] private TextUnit _num_text;	// 件数

		/// <summary>
		/// 件数を設定
		/// </summary>
		public void setNum(int a_num) {
			_badge.SetActive(a_num > 0);
			_num_text.SetText(a_num.ToString());
		}
	}
}
