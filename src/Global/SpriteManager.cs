/*
 * Loads sprites from Resources and applies sorting settings to the renderers in a whole hierarchy.
 * The overloads taking an index or a name pick one slice from a sliced image. When no slice
 * matches, they fall back to loading the path as a single sprite. Both sorting methods share a
 * recursive walk that skips one chosen subtree.
 */
using UnityEngine;

/// <summary>
/// スプライトの読み込みとソーティングの設定
/// </summary>
public static class SpriteManager
{
	/// <summary>
	/// パスのスプライトを読み込む
	/// </summary>
	public static Sprite SetSprite(string a_path)
	{
		return Resources.Load<Sprite>(a_path);
	}

	/// <summary>
	/// 分割された画像のa_index番目のスプライトを読み込む（分割されていない画像は1枚のスプライト）
	/// </summary>
	public static Sprite SetSprite(string a_path, int a_index)
	{
		Sprite[] sprites = Resources.LoadAll<Sprite>(a_path);
		// An index past the slice count, such as 5 for three slices, falls back to the
		// single-sprite load, which returns null when nothing is at the path.
		if (a_index < sprites.Length)
		{
			return sprites[a_index];
		}
		return SetSprite(a_path);
	}

	/// <summary>
	/// 分割された画像から名前のスプライトを読み込む（分割されていない画像は1枚のスプライト）
	/// </summary>
	public static Sprite SetSprite(string a_path, string a_name)
	{
		Sprite[] sprites = Resources.LoadAll<Sprite>(a_path);
		for (int i = 0; i < sprites.Length; i++)
		{
			// The first slice whose name matches is returned.
			if (sprites[i].name == a_name)
			{
				return sprites[i];
			}
		}
		return SetSprite(a_path);
	}

	/// <summary>
	/// 子も含めたRendererのソーティングレイヤーを設定（a_ignore_obj以下は除く）
	/// </summary>
	public static void SetSortingLayer(GameObject a_obj, string a_sorting_layer, GameObject a_ignore_obj = null)
	{
		ForEachRenderer(a_obj, a_ignore_obj, a_renderer => a_renderer.sortingLayerName = a_sorting_layer);
	}

	/// <summary>
	/// 子も含めたRendererのソーティング順を設定（a_ignore_obj以下は除く）
	/// </summary>
	public static void SetSortingOrder(GameObject a_obj, int a_order, GameObject a_ignore_obj = null)
	{
		ForEachRenderer(a_obj, a_ignore_obj, a_renderer => a_renderer.sortingOrder = a_order);
	}

	// 子も含めたRendererごとに（a_ignore_obj以下は除く）
	private static void ForEachRenderer(GameObject a_obj, GameObject a_ignore_obj, System.Action<Renderer> a_func)
	{
		// Returns before touching the ignored object's renderers or any of its children. With a
		// null a_ignore_obj nothing matches, so every object is visited.
		if (a_obj == a_ignore_obj)
		{
			return;
		}
		foreach (Renderer renderer in a_obj.GetComponents<Renderer>())
		{
			a_func(renderer);
		}
		// Iterating a Transform includes inactive children, so hidden parts of the hierarchy get
		// the same sorting.
		foreach (Transform child in a_obj.transform)
		{
			ForEachRenderer(child.gameObject, a_ignore_obj, a_func);
		}
	}
}
