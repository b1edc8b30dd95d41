/*
 * Cycles the children of a parent transform, keeping one active at a time and advancing after each
 * interval in a coroutine that is started and stopped by name.
 */
using System.Collections;
using UnityEngine;

namespace Information
{
	/// <summary>
	/// お知らせのバナーを一定時間ごとに一枚ずつ切り替えて表示する（表示中のバナーだけアクティブ）
	/// </summary>
	public class BannerManager : MonoBehaviour
	{
		[SerializeField] private Transform _banner_parent;		// バナーを並べた親
		[SerializeField] private float _interval = 3f;			// 切り替えの間隔（秒）

		private int _index = 0;

		/// <summary>
		/// 切り替えを始める
		/// </summary>
		public void StartBanner()
		{
			// Started by string name so that StopCoroutine with the same name in StopBanner can
			// stop it.
			StartCoroutine("ChangeBanner");
		}

		/// <summary>
		/// 切り替えを止める
		/// </summary>
		public void StopBanner()
		{
			StopCoroutine("ChangeBanner");
		}

		private IEnumerator ChangeBanner()
		{
			while (true)
			{
				int num = _banner_parent.childCount;
				for (int i = 0; i < num; i++)
				{
					// _index % num keeps the shown child in range if children were removed since
					// the last step.
					_banner_parent.GetChild(i).gameObject.SetActive(i == _index % num);
				}
				yield return new WaitForSeconds(_interval);
				// With no children num is 0, so the index resets to 0 instead of taking a
				// remainder by zero.
				_index = num > 0 ? (_index + 1) % num : 0;
			}
		}
	}
}
