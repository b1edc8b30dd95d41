using UnityEngine;

namespace OwnerRoom
{
	/// <summary>
	/// シリアルコードの入力ダイアログ
	/// </summary>
	public class CodeInputDialog : MonoBehaviour
	{
		/// <summary>
		/// ダイアログを隠す
		/// </summary>
		public void HideCodeInputDialog()
		{
			gameObject.SetActive(false);
		}
	}
}
