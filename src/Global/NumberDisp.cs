/*
 * Shows the player's gold or the virtual currency total, chosen by _type, as text from
 * Common.GetValueCommaStr in a TextUnit on the same object.
 */
using UnityEngine;

/// <summary>
/// 所持数の表示（ゴールド・仮想通貨、同じオブジェクトのTextUnitに出す）
/// </summary>
public class NumberDisp : MonoBehaviour
{
	/// <summary>
	/// 表示する所持数
	/// </summary>
	public enum TYPE
	{
		TOKEN,		// 仮想通貨（戀愛之心）
		GOLD,		// ゴールド
	}

	[SerializeField] private TYPE		_type	= TYPE.TOKEN;

	void Start()
	{
		// The value is read once at Start; callers must call updateDisp after the amount changes.
		updateDisp();
	}

	/// <summary>
	/// 表示を更新
	/// </summary>
	public void updateDisp()
	{
		long num = (_type == TYPE.GOLD) ? UserData.GetGold() : GameLib.GameMgr.GetInstance().GetVirtualCurrancySum();
		TextUnit text = Common.Add_OR_GetComponent<TextUnit>(gameObject);
		text.SetText(Common.GetValueCommaStr(num));
	}
}
