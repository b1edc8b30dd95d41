/*
 * Sets one sprite to a rarity and rank badge, taken either from a character record or from the
 * rarity reached by a cumulative rank experience total.
 */
using UnityEngine;
using GameLib;

/// <summary>
/// キャラのレアリティ・ランクの紋章
/// </summary>
public class RarityEmblem : MonoBehaviour
{
	[SerializeField] private SpriteRenderer _sprite;

	private int _rarity;
	private int _rank;

	/// <summary>
	/// キャラのレアリティを表示
	/// </summary>
	public void SetRarity(StdChara.CharaDataEx a_data)
	{
		SetRarity(a_data._rarity, a_data._rank);
	}

	/// <summary>
	/// 累計ランク経験値から届いているレアリティを表示
	/// </summary>
	public void SetRarity_fromExp(int a_rank_exp)
	{
		RarityData data = GameMgr.GetInstance().GetGrowRarityData_fromExp(a_rank_exp);
		SetRarity(data._rarity, data._rank);
	}

	private void SetRarity(int a_rarity, int a_rank)
	{
		_rarity = a_rarity;
		_rank = a_rank;
		// The returned array holds the atlas path at [0] and the sprite name at [1].
		string[] path = Resource.GetPath(Resource.Type.CharaRarity, Resource.Kind.Middle, (StdChara.RARITY)a_rarity, a_rank);
		_sprite.sprite = SpriteManager.SetSprite(path[0], path[1]);
	}
}
