/*
 * Fills child panels named by aptitude keys with a sprite chosen by each value, and can mark the
 * character's own position through a Select child.
 */
using System.Collections.Generic;
using UnityEngine;
using GameLib;

/// <summary>
/// ポジションごとの適性パネル（子の"position1"～に適性の画像を出す）
/// </summary>
public class PositionPanel : MonoBehaviour
{
	/// <summary>
	/// 適性（"position1"～ → 値）を表示
	/// </summary>
	public void SetProper(Dictionary<string, int> a_proper)
	{
		foreach (KeyValuePair<string, int> proper in a_proper)
		{
			Transform panel = transform.Find(proper.Key);
			if (panel == null)
			{
				continue;
			}
			SpriteRenderer sprite = panel.GetComponent<SpriteRenderer>();
			if (sprite != null)
			{
				// Example: {"position2": 3} gives child position2 the proper_3 sprite; keys with
				// no matching child or no SpriteRenderer are skipped.
				sprite.sprite = SpriteManager.SetSprite(string.Format("Texture/Position/proper_{0}", proper.Value));
			}
		}
	}

	/// <summary>
	/// キャラの適性を表示（a_affiliation:所属ポジションに印をつける）
	/// </summary>
	public void SetProper(StdChara.CharaDataEx a_data, bool a_affiliation)
	{
		SetProper(a_data._proper);
		foreach (string key in a_data._proper.Keys)
		{
			Transform panel = transform.Find(key);
			if (panel == null)
			{
				continue;
			}
			Transform select = panel.Find("Select");
			if (select != null)
			{
				// Only the key equal to "position" plus the affiliation number is marked, so
				// affiliation 2 marks position2; a_affiliation false hides every mark.
				select.gameObject.SetActive(a_affiliation && key == "position" + a_data._affiliation_position);
			}
		}
	}
}
