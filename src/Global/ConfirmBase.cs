/*
 * Opens and closes a dialog by activating its GameObject, with an optional grow-in effect on open.
 * On and Off do nothing when the dialog is already in the requested state, and they call their
 * hook before changing activity. Awake wires the close button to run the close hook and then Off.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// ダイアログの基底（開く・閉じる・閉じるボタン）
/// </summary>
public class ConfirmBase : MonoBehaviour
{
	/// <summary>
	/// 開閉時に呼ぶ関数
	/// </summary>
	public delegate void DelegateFunc();

	[SerializeField] protected ButtonAction			_button_close	= null;		// 閉じるボタン
	[SerializeField] protected GameObject			_obj_confirm	= null;		// ダイアログ本体
	[SerializeField] protected ScrollControlList	_scroll_list	= null;		// リスト
	[SerializeField] protected bool					_scale_flg		= true;		// 開く時に拡大演出する

	protected DelegateFunc	_on		= null;		// 開く時
	protected DelegateFunc	_off	= null;		// 閉じる時
	protected DelegateFunc	_close	= null;		// 閉じるボタンを押した時

	private Vector3		_base_scale	= Vector3.one;
	private Coroutine	_scale_co	= null;

	protected void Awake()
	{
		// The base scale is captured once here, and every scale effect returns to it.
		_base_scale = transform.localScale;
		if (_button_close != null)
		{
			// NONE as the decision state lets the close button be tapped again each time the
			// dialog reopens.
			_button_close.SetDecisionState(ButtonAction.State.NONE);
			_button_close.SetActionFunction(PushCloseButton);
		}
	}

	protected void Start()
	{
	}

	protected void Update()
	{
	}

	/// <summary>
	/// 開く
	/// </summary>
	public virtual void On()
	{
		if (IsActive())
		{
			return;
		}
		if (_on != null)
		{
			_on();
		}
		gameObject.SetActive(true);
		if (_scale_flg)
		{
			// Grows from 30% to full size over 0.25 seconds.
			Scale(0.3f, 0.25f);
		}
	}

	/// <summary>
	/// 閉じる
	/// </summary>
	public virtual void Off()
	{
		if (!IsActive())
		{
			return;
		}
		if (_off != null)
		{
			_off();
		}
		gameObject.SetActive(false);
	}

	/// <summary>
	/// 開いているか
	/// </summary>
	public bool IsActive()
	{
		return gameObject.activeSelf;
	}

	/// <summary>
	/// 開く時に呼ぶ関数を設定
	/// </summary>
	public void SetFunctionEnable(DelegateFunc a_func)
	{
		_on = a_func;
	}

	/// <summary>
	/// 閉じる時に呼ぶ関数を設定
	/// </summary>
	public void SetFunctionDisable(DelegateFunc a_func)
	{
		_off = a_func;
	}

	/// <summary>
	/// 閉じるボタンを押した時に呼ぶ関数を設定
	/// </summary>
	public void SetFunctionCloseButton(DelegateFunc a_func)
	{
		_close = a_func;
	}

	/// <summary>
	/// a_rateの大きさからa_time秒で元の大きさに戻す
	/// </summary>
	public void Scale(float a_rate, float a_time)
	{
		if (_scale_co != null)
		{
			// The running effect is stopped first, so two coroutines never write the scale at
			// once.
			StopCoroutine(_scale_co);
		}
		_scale_co = StartCoroutine(ScaleCoroutine(a_rate, a_time));
	}

	private IEnumerator ScaleCoroutine(float a_rate, float a_time)
	{
		float time = 0f;
		while (time < a_time)
		{
			// The first frame uses the starting rate. The loop ends once the elapsed time reaches
			// a_time, and the final line snaps to the base scale; with a_time of 0 the loop is
			// skipped entirely.
			transform.localScale = _base_scale * Mathf.Lerp(a_rate, 1f, time / a_time);
			yield return null;
			time += Time.deltaTime;
		}
		transform.localScale = _base_scale;
	}

	// 閉じるボタン
	private void PushCloseButton()
	{
		if (_close != null)
		{
			_close();
		}
		Off();
	}
}
