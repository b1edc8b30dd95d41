/*
 * Calls a stored action one frame after the object becomes active. OnEnable starts a coroutine
 * that waits a frame and then calls AnimationFinish, which an animation event may also call
 * directly.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// アニメーション終了時にコールバックを呼ぶ（表示されるとアニメーションが再生される）
/// </summary>
public class AnimationCallback : MonoBehaviour
{
	private Action _finish_callback;

	/// <summary>
	/// アニメーション終了時のコールバックを設定
	/// </summary>
	public void SetCallbackAnimationFinish(Action a_callback)
	{
		_finish_callback = a_callback;
	}

	/// <summary>
	/// アニメーション終了（アニメーションイベントから呼ばれる）
	/// </summary>
	public void AnimationFinish()
	{
		// With no callback set, finishing does nothing.
		if (_finish_callback != null)
		{
			_finish_callback();
		}
	}

	void OnEnable()
	{
		StartCoroutine(PlayCoroutine());
	}

	/// <summary>
	/// 再生（絵が無いので次のフレームで終わる）
	/// </summary>
	private IEnumerator PlayCoroutine()
	{
		yield return null;
		AnimationFinish();
	}
}
