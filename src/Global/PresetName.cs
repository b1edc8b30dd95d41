/*
 * Writes a character's name, reading, level and position to its text fields and sprite; SetParam
 * feeds each setter from one character record.
 */
using UnityEngine;
using GameLib;

/// <summary>
/// キャラの名前・ふりがな・Lv・ポジションの表示
/// </summary>
public class PresetName : MonoBehaviour
{
	[SerializeField] private TextUnit _text_name;			// 名前
	[SerializeField] private TextUnit _text_furigana;		// ふりがな
	[SerializeField] private TextUnit _text_lv;				// Lv
	[SerializeField] private TextUnit _text_exp;			// 次のLvまでの経験値
	[SerializeField] private SpriteRenderer _position;		// ポジション

	/// <summary>
	/// キャラの名前とLvを表示
	/// </summary>
	public void SetParam(StdChara.CharaDataEx a_data)
	{
		SetName(a_data._name);
		SetFurigana(a_data._furigana);
		SetLvExp(a_data._exp, a_data._lv, a_data._max_lv);
		SetPosition(a_data._affiliation_position);
	}

	/// <summary>
	/// Lvと次のLvまでの経験値を表示
	/// </summary>
	public void SetLvExp(int a_exp, int a_lv, int a_max_lv)
	{
		_text_lv.SetText(string.Format("Lv{0}/{1}", a_lv, a_max_lv));
		// Remaining experience is the next-level base minus the current exp, floored at 0 and
		// printed with digit grouping: a base of 15000 with exp 2655 gives 12,345.
		int next = Mathf.Max(0, StdChara.GetNextExpBase(a_lv, a_max_lv) - a_exp);
		_text_exp.SetText(next.ToString("#,0"));
	}

	public void SetName(string a_name)
	{
		_text_name.SetText(a_name);
	}

	public void SetFurigana(string a_furigana)
	{
		_text_furigana.SetText(a_furigana);
	}

	/// <summary>
	/// ポジション（-1で非表示）
	/// </summary>
	public void SetPosition(int a_position)
	{
		// Position -1 hides the sprite; other values load Texture/Position/position_{n}, such as
		// position_3.
		_position.gameObject.SetActive(a_position != -1);
		_position.sprite = SpriteManager.SetSprite(string.Format("Texture/Position/position_{0}", a_position));
	}
}
