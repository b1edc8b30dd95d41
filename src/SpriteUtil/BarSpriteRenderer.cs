/*
 * Scales its own transform along one axis in proportion to where a value sits between a minimum
 * and a maximum. Awake stores the starting scale as the full-length size, so redraws should come
 * after Awake. The property setters only store values; nothing changes on screen until
 * UpdateSprite runs.
 */
using UnityEngine;

namespace SpriteUtil
{
	/// <summary>
	/// 値に合わせて伸び縮みするバー（ゲージ）
	/// </summary>
	public class BarSpriteRenderer : MonoBehaviour
	{
		/// <summary>伸びる向き</summary>
		public enum DIR
		{
			HORIZONTAL,
			VERTICAL,
		}

		private float _val = 0f;
		private float _max_val = 1f;
		private float _min_val = 0f;
		private DIR _dir = DIR.HORIZONTAL;
		private Vector3 _base_scale;

		public float Val { get { return _val; } set { _val = value; } }
		public float MaxVal { set { _max_val = value; } }
		public float MinVal { set { _min_val = value; } }
		public DIR Dir { set { _dir = value; } }

		void Awake()
		{
			_base_scale = transform.localScale;
		}

		/// <summary>
		/// 値・最大値・向きを設定して更新
		/// </summary>
		public void SetParam(float a_val, float a_max, DIR a_dir)
		{
			SetParam(a_val, a_max, 0f, a_dir);
		}

		/// <summary>
		/// 値・最大値・最小値・向きを設定して更新
		/// </summary>
		public void SetParam(float a_val, float a_max, float a_min, DIR a_dir)
		{
			_val = a_val;
			_max_val = a_max;
			_min_val = a_min;
			_dir = a_dir;
			UpdateSprite();
		}

		/// <summary>
		/// 最小値～最大値の中の割合
		/// </summary>
		public float GetRate()
		{
			// An empty or inverted range gives an empty bar instead of dividing by zero.
			if (_max_val <= _min_val)
			{
				return 0f;
			}
			// Example: val 30, min 10, max 50 gives 20/40 = 0.5; values outside the range clamp to
			// 0 or 1.
			return Mathf.Clamp01((_val - _min_val) / (_max_val - _min_val));
		}

		/// <summary>
		/// 割合に合わせてバーの長さを変える
		/// </summary>
		public void UpdateSprite()
		{
			// Starts from the Awake scale each time so that repeated updates don't compound.
			Vector3 scale = _base_scale;
			if (_dir == DIR.HORIZONTAL)
			{
				scale.x *= GetRate();
			}
			else
			{
				scale.y *= GetRate();
			}
			transform.localScale = scale;
		}
	}
}
