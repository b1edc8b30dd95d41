/*
 * Builds texture resource paths under Texture/ from a type and a kind, whose enum names become the
 * folder names.
 */
using GameLib;

/// <summary>
/// 画像リソースのパス
/// </summary>
public static class Resource
{
	/// <summary>画像の種類</summary>
	public enum Type
	{
		Chara,
		CharaExtra,
		CharaRarity,
		Item,
	}

	/// <summary>画像の大きさ・部位</summary>
	public enum Kind
	{
		Head,
		Icon,
		Middle,
		Small,
	}

	private const string ROOT = "Texture/";

	/// <summary>
	/// IDの画像のパス
	/// </summary>
	public static string GetPath(Type a_type, Kind a_kind, int a_id)
	{
		// Example: Item, Icon and 12 give Texture/Item/Icon/0012; D4 pads to four digits, but
		// longer ids keep all their digits.
		return string.Format("{0}{1}/{2}/{3:D4}", ROOT, a_type, a_kind, a_id);
	}

	/// <summary>
	/// キャラ（ポーズ・衣装）の画像のパス
	/// </summary>
	public static string GetPath(Type a_type, Kind a_kind, int a_id, int a_pose, int a_costume)
	{
		return string.Format("{0}{1}/{2}/{3}", ROOT, a_type, a_kind, StdChara.CharaFormat(a_id, a_pose, a_costume));
	}

	/// <summary>
	/// レアリティ画像のパスとスプライト名 [0]:パス [1]:スプライト名
	/// </summary>
	public static string[] GetPath(Type a_type, Kind a_kind, StdChara.RARITY a_rarity, int a_rank)
	{
		// Example: CharaRarity, Middle, rarity 3 and rank 2 give the path
		// Texture/CharaRarity/Middle and the sprite name rarity_3_2.
		return new string[] {
			string.Format("{0}{1}/{2}", ROOT, a_type, a_kind),
			string.Format("rarity_{0}_{1}", (int)a_rarity, a_rank),
		};
	}

	/// <summary>
	/// 画像データ（a_data_name）の中のレアリティ画像のパス
	/// </summary>
	public static string GetRarity(StdChara.RARITY a_rarity, int a_rank, string a_data_name)
	{
		// Example: rarity 3, rank 2 and data name X give Texture/Common/X/rarity_3_2.
		return string.Format("{0}Common/{1}/rarity_{2}_{3}", ROOT, a_data_name, (int)a_rarity, a_rank);
	}

	/// <summary>
	/// シナリオのアイテム画像のパス
	/// </summary>
	public static string GetScenarioItem(int a_item_id)
	{
		// Example: item 7 gives Texture/Scenario/Item/0007.
		return string.Format("{0}Scenario/Item/{1:D4}", ROOT, a_item_id);
	}
}
