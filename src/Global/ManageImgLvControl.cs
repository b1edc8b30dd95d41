/*
 * Returns the digit sprite for one place of a level, ones or tens.
 */
using UnityEngine;

/// <summary>
/// レベルの数字の画像（a_digit:0 一の位、1 十の位）
/// </summary>
public class ManageImgLvControl : MonoBehaviour
{
	public Sprite getNumSprite(int a_lv, int a_digit)
	{
		// For a_lv 47, digit 0 gives 7, otherwise 4.
		int num = a_digit == 0 ? a_lv % 10 : a_lv / 10 % 10;
		return SpriteManager.SetSprite("Texture/Number/lv_num_" + num);
	}
}
