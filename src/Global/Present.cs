using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// プレゼント
/// </summary>
public class Present
{
	/// <summary>
	/// 受け取ったものの一覧を見せるダイアログ
	/// </summary>
	public class ConfirmPresentResult : MonoBehaviour
	{
		public void Init()
		{
			Common.SetFindTextVal2(gameObject, "Dialog/_dytext_list", string.Empty);
		}

		/// <summary>
		/// 受け取ったもの（名前×数）を並べる（a_is_over：受け取れなかったもの、a_is_box：プレゼントBOXへ送ったか）
		/// </summary>
		public void Open(List<GameLib.ObjectData> a_list, List<bool> a_is_over, bool a_is_box)
		{
			List<string>	lines	= new List<string>();
			for(int i = 0; i < a_list.Count; i++)
			{
				string	name	= a_list[i]._chara_data != null ? a_list[i]._chara_data._name : a_list[i]._object_name;
				lines.Add(name + "×" + a_list[i]._num + (a_is_over[i] ? "（無法領取）" : string.Empty));
			}
			Common.SetFindTextVal2(gameObject, "Dialog/_dytext_list", string.Join("\n", lines.ToArray()));
			gameObject.SetActive(true);
		}
	}
}
