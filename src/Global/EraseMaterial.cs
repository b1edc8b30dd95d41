/*
 * Fades a material's alpha from 1 to 0 over 0.5 seconds. The alpha advances only when IsErased is
 * polled.
 */
using UnityEngine;

/// <summary>
/// マテリアルを徐々に透明にして消す
/// </summary>
public class EraseMaterial
{
	/// <summary>消えるまでの時間(秒)</summary>
	private const float ERASE_TIME = 0.5f;

	private Material _material;
	private float _start_time;

	/// <summary>
	/// 消去開始
	/// </summary>
	public void UpdateOn(Material a_material)
	{
		_material = a_material;
		_start_time = Time.time;
	}

	/// <summary>
	/// 消え終わったか（呼ぶたびに透明度を進める）
	/// </summary>
	public bool IsErased()
	{
		if (_material == null)
		{
			// Before UpdateOn is called, IsErased reports false and touches nothing.
			return false;
		}
		// At 0.25 s after UpdateOn, rate is 0.5 and alpha is 0.5. The clamp holds alpha at 0 after
		// that time has passed.
		float rate = Mathf.Clamp01((Time.time - _start_time) / ERASE_TIME);
		Color color = _material.color;
		color.a = 1f - rate;
		_material.color = color;
		return rate >= 1f;
	}
}
