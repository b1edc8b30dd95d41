/*
 * Two views of received items: a dialog listing one line per item, and a single row with an icon
 * and text. Both show the character's name when chara data is present and the object name
 * otherwise, followed by × and the count.
 */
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
			// Empties the list text so a reused dialog shows nothing stale before Open fills it.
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
				// a_is_over is read at the same index as a_list, so it needs at least as many
				// entries.
				lines.Add(name + "×" + a_list[i]._num + (a_is_over[i] ? "（無法領取）" : string.Empty));
			}
			Common.SetFindTextVal2(gameObject, "Dialog/_dytext_list", string.Join("\n", lines.ToArray()));
			gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// 受け取ったもの1つの行（アイコンと名前×数）
	/// </summary>
	public class PresentReceived : MonoBehaviour
	{
		[SerializeField] private ObjectIcon _icon;
		[SerializeField] private TextUnit _text_name;

		/// <summary>
		/// 受け取ったものを出す（a_is_over：受け取れなかった、a_is_box：プレゼントBOXへ送った）
		/// </summary>
		public void Init(GameLib.ObjectData a_data, bool a_is_over, bool a_is_box)
		{
			string name = a_data._chara_data != null ? a_data._chara_data._name : a_data._object_name;
			_icon.SetIcon(ObjectIcon.TYPE.ITEM_ICON, ObjectIcon.SIZE.SIZE_76, a_data._id, 0, 0, ObjectIcon.FRAME.NOT_TOUCH);
			// Example: name A, count 3, not over, sent to the box gives A×3 followed by the box
			// suffix.
			_text_name.SetText(name + "×" + a_data._num + (a_is_over ? "（無法領取）" : string.Empty) + (a_is_box ? "（已送至禮物箱）" : string.Empty));
		}
	}
}
