/*
 * Shows a skill emblem made of two sprites: a type icon and an optional rarity icon. Both load
 * from resource paths built from the icon size name and a number. Each SetType calls InitType
 * first, because SetTypeSprite reads the stored size when it builds its path.
 */
using UnityEngine;
using GameLib;

/// <summary>
/// スキルのレアリティと種類の紋章
/// </summary>
public class SkillRarityEmblem : MonoBehaviour
{
	/// <summary>紋章の大きさ</summary>
	public enum ICON_TYPE
	{
		SMALL,
		MIDDLE,
	}

	[SerializeField] private SpriteRenderer _rarity;	// レアリティ
	[SerializeField] private SpriteRenderer _type;		// スキルの種類

	private ICON_TYPE _icon_type = ICON_TYPE.SMALL;

	/// <summary>
	/// 習得スキルの紋章（a_rarity:レアリティも表示する）
	/// </summary>
	public void SetType(SkillData a_data, bool a_rarity, ICON_TYPE a_icon_type)
	{
		InitType(a_icon_type);
		SetTypeSprite(a_data._skill_category);
		if (a_rarity)
		{
			// The enum name goes into the path, so MIDDLE with rarity 3 gives
			// Texture/Skill/MIDDLE/rarity_3.
			_rarity.sprite = SpriteManager.SetSprite(string.Format("Texture/Skill/{0}/rarity_{1}", a_icon_type, a_data._skill_rarity));
			_rarity.gameObject.SetActive(true);
		}
		else
		{
			InitRarity();
		}
	}

	/// <summary>
	/// 試合のアクティブスキルの紋章（レアリティは無い）
	/// </summary>
	public void SetType(LeagueGame2.SkillDataActive a_data, bool a_rarity, ICON_TYPE a_icon_type)
	{
		InitType(a_icon_type);
		// Match skills always show the active type icon with the rarity hidden, whatever a_rarity
		// says.
		SetTypeSprite((int)SkillData.CATEGORY.ACTIVE);
		InitRarity();
	}

	/// <summary>
	/// レアリティを非表示
	/// </summary>
	public void InitRarity()
	{
		_rarity.gameObject.SetActive(false);
	}

	/// <summary>
	/// 紋章の大きさを設定し種類を空にする
	/// </summary>
	public void InitType(ICON_TYPE a_icon_type)
	{
		_icon_type = a_icon_type;
		_type.sprite = null;
	}

	public void SetLayer(string a_layer, string a_sorting_layer, int a_order)
	{
		Common.SetLayer(gameObject, a_layer);
		SpriteManager.SetSortingLayer(gameObject, a_sorting_layer);
		SpriteManager.SetSortingOrder(gameObject, a_order);
	}

	private void SetTypeSprite(int a_category)
	{
		_type.sprite = SpriteManager.SetSprite(string.Format("Texture/Skill/{0}/type_{1}", _icon_type, a_category));
	}
}
