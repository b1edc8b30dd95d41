/*
 * Slides a container sideways so that one page of a row is in view, animated by a coroutine over
 * _move_time. Every page's callback, when present, hears when a move starts and ends. A page's
 * offset is the sum of the widths of the pages before it. _is_moving blocks new moves until the
 * current one ends.
 */
using System.Collections;
using UnityEngine;

namespace Paging
{
	/// <summary>
	/// 横に並んだページを1枚ずつ送る（遷移の開始・終了を各ページのコールバックに通知）
	/// </summary>
	public class PagingMain : MonoBehaviour
	{
		[SerializeField] private Transform _container;		// ページを並べた親
		[SerializeField] private PageElement[] _pages;		// ページ（左から順）
		[SerializeField] private int _page = 0;				// 表示中のページ
		[SerializeField] private float _move_time = 0.3f;	// 送りにかける時間（秒）

		private bool _is_moving = false;

		private void Start()
		{
			_container.localPosition = new Vector3(GetPageX(_page), _container.localPosition.y, _container.localPosition.z);
		}

		/// <summary>
		/// 次のページへ
		/// </summary>
		public void Next()
		{
			MovePage(_page + 1);
		}

		/// <summary>
		/// 前のページへ
		/// </summary>
		public void Prev()
		{
			MovePage(_page - 1);
		}

		private void MovePage(int a_page)
		{
			// Requests during a move or outside the page range are dropped, so Next on the last
			// page does nothing.
			if (_is_moving || a_page < 0 || a_page >= _pages.Length)
			{
				return;
			}
			StartCoroutine(MoveCoroutine(_page, a_page));
		}

		private IEnumerator MoveCoroutine(int a_before, int a_after)
		{
			_is_moving = true;
			foreach (PageElement page in _pages)
			{
				PagingElementCallBackInterface callback = page.getElementCallbackInterface();
				if (callback != null) callback.OnAnimationStart(a_before, a_after);
			}

			float from = GetPageX(a_before);
			float to = GetPageX(a_after);
			float time = 0f;
			while (time < _move_time)
			{
				time += Time.deltaTime;
				Vector3 pos = _container.localPosition;
				// Lerp clamps its factor, so the last frame lands exactly on the target even when
				// time overshoots.
				pos.x = Mathf.Lerp(from, to, time / _move_time);
				_container.localPosition = pos;
				yield return null;
			}
			_page = a_after;

			foreach (PageElement page in _pages)
			{
				PagingElementCallBackInterface callback = page.getElementCallbackInterface();
				if (callback != null) callback.OnAnimationEnd(a_before, a_after);
			}
			_is_moving = false;
		}

		// a_pageを表示する時の親の位置（ページの幅はピクセル、100ピクセルで1）
		private float GetPageX(int a_page)
		{
			float x = 0f;
			for (int i = 0; i < a_page && i < _pages.Length; i++)
			{
				// For example, widths 640 and 480 put page 2 at -(6.4 + 4.8) = -11.2.
				x -= _pages[i].getPageWidth() / 100f;
			}
			return x;
		}
	}
}
