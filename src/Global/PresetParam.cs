/*
 * Writes a character's four skill values, an optional event bonus total, an optional position
 * aptitude, the favour marker and the stamina bar. The arguments switch the optional parts on or
 * off, so each call sets the visibility of every part again.
 */
using System.Collections.Generic;
using UnityEngine;
using GameLib;

/// <summary>
/// キャラのパラメータ（シュート・ドリブル・パス・テクニック・スタミナ・適性・好感度）の表示
/// </summary>
public class PresetParam : MonoBehaviour
{
	[SerializeField] private TextUnit _text_shoot;
	[SerializeField] private TextUnit _text_dribble;
	[SerializeField] private TextUnit _text_pass;
	[SerializeField] private TextUnit _text_technic;
	[SerializeField] private TextUnit _text_total;							// イベントの特効値
	[SerializeField] private TextUnit _text_proper;							// 適性
	[SerializeField] private GameObject _favor;								// 好感度
	[SerializeField] private SpriteUtil.BarSpriteRenderer _bar_stamina;		// スタミナ

	/// <summary>
	/// パラメータを表示（a_proper:a_deck_numのポジションの適性も出す a_favor:好感度を出す a_event_id:特効値を出すイベント）
	/// </summary>
	public void SetParam(StdChara.CharaDataEx a_data, bool a_proper = false, bool a_favor = false, int a_deck_num = -1, List<int> a_event_id = null)
	{
		_text_shoot.SetText(a_data._param[(int)StdChara.PARAM_TYPE.PARAM_SHOOT].ToString());
		_text_dribble.SetText(a_data._param[(int)StdChara.PARAM_TYPE.PARAM_DRIBBLE].ToString());
		_text_pass.SetText(a_data._param[(int)StdChara.PARAM_TYPE.PARAM_PASS].ToString());
		_text_technic.SetText(a_data._param[(int)StdChara.PARAM_TYPE.PARAM_TECHNIC].ToString());

		_text_total.gameObject.SetActive(a_event_id != null);
		if (a_event_id != null)
		{
			_text_total.SetText(a_data.GetSpecialTotalParam(a_event_id).ToString());
		}

		// Aptitude needs both the flag and a deck slot; with the default slot -1 it stays hidden
		// even when a_proper is true.
		_text_proper.gameObject.SetActive(a_proper && a_deck_num != -1);
		if (a_proper && a_deck_num != -1)
		{
			SetProper(a_data, a_deck_num);
		}

		_favor.SetActive(a_favor);
		// The gauge is scaled against the character's stamina maximum from GetParamMax.
		SetStaminaGauge(a_data._stamina, a_data.GetParamMax((int)StdChara.PARAM_TYPE.PARAM_STAMINA));
	}

	/// <summary>
	/// a_indexのポジションの適性を表示
	/// </summary>
	public void SetProper(StdChara.CharaDataEx a_data, int a_index)
	{
		int proper;
		// Keys are 1-based, so slot 0 reads position1; a missing key leaves proper at 0, and 0 is
		// shown.
		a_data._proper.TryGetValue("position" + (a_index + 1), out proper);
		_text_proper.SetText(proper.ToString());
	}

	/// <summary>
	/// スタミナゲージ
	/// </summary>
	public void SetStaminaGauge(int a_now, int a_max)
	{
		// Fills horizontally in proportion to a_now over a_max.
		_bar_stamina.SetParam(a_now, a_max, SpriteUtil.BarSpriteRenderer.DIR.HORIZONTAL);
	}
}
