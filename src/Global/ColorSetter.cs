/*
 * Recolours a cached list of SpriteRenderers. Init gathers them from this object or from its
 * children, and SetColor runs Init with children and inactive objects included if no list has been
 * gathered yet.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// オブジェクトの画像の色をまとめて変える
/// </summary>
public class ColorSetter : MonoBehaviour
{
	private List<SpriteRenderer> _renderer = null;

	/// <summary>
	/// 初期化(対象の画像を集める)
	/// </summary>
	/// <param name="a_children">子の画像も対象にするか</param>
	/// <param name="a_include_inactive">非表示の子も対象にするか</param>
	public void Init(bool a_children, bool a_include_inactive)
	{
		// The list is a snapshot, so renderers added later are not recoloured until Init runs
		// again.
		_renderer = a_children
			? new List<SpriteRenderer>(GetComponentsInChildren<SpriteRenderer>(a_include_inactive))
			: new List<SpriteRenderer>(GetComponents<SpriteRenderer>());
	}

	public void SetColor(Color a_color)
	{
		if(_renderer == null) Init(true, true);
		foreach(SpriteRenderer renderer in _renderer)
		{
			renderer.color = a_color;
		}
	}
}
