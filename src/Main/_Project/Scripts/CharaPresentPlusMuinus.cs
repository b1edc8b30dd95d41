/*
 * Wraps a PlusMinusBehaviour2 counter and sends its value changes into a single Action. Init sets
 * the range, registers this object for the counter's callbacks and fires the Action once. After
 * that, OnSetValue and OnChgValue each fire it again.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Runtime.CompilerServices;
using GameLib;

public class CharaPresentPlusMuinus : MonoBehaviour, PlusMinusBehaviour2.IEventCallback {

	#region SerializeField
	[SerializeField]
	private PlusMinusBehaviour2 _plus_minus = null;
	
	#endregion
	
	#region メンバ変数
	private int _min = 0;
	private int _max = 0;
	private Action _callback;
	#endregion

	#region Method
	/// <summary>
	/// IsConvert is true only for a positive value; zero or a negative value counts as nothing
	/// chosen.
	/// </summary>
	public bool IsConvert{ get { return _plus_minus.Val > 0; } }
	public int GetConvert{ get { return this._plus_minus.Val; } }
	public void SetConvert(int a_val) { this._plus_minus.Val = a_val; }

	public void Init(int a_num, int a_min, int a_max, Action a_callback)
	{
		this._min = a_min;
		this._max = a_max;
		this._callback = a_callback;

		this._plus_minus.MinVal = this._min;
		this._plus_minus.MaxVal = this._max;
		this._plus_minus.AddCallbackInterface(this);
		this._plus_minus.SetVal(a_num);

		if(_max > 0)	this._plus_minus.SetMaxFrame(200);

		// 最大値より最小値の方が大きいことはありえないため…
		if(_min >= _max)	this._plus_minus.Val = a_num;
		
		UpdateText();
	}
	
	// 更新
	public void UpdateText()
	{
		if(this._callback != null)	this._callback.Invoke();
	}

	/// 値をセットしたとき
	public void OnSetValue(int before, int after)
	{
		UpdateText();
	}
	
	/// ボタン長押しで値を変更したとき
	public void OnChgValue(int after, int before, bool isEnd)
	{
		UpdateText();
	}
	#endregion
}
