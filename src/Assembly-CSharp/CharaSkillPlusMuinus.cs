/*
 * Wraps a PlusMinusBehaviour2 counter limited to a min/max range. Every value change, whether set
 * from Init or made on the control, is passed to one callback from the caller through UpdateText.
 */
using UnityEngine;

public class CharaSkillPlusMuinus : MonoBehaviour, PlusMinusBehaviour2.IEventCallback
{
 
	[SerializeField]
	private PlusMinusBehaviour2 _plus_minus = null;

	// 調整機能の追加
	private int _min;
	private int _max;
	private System.Action _callback;

	// 変換するか？
	public bool IsConvert
	{
		get{ return _plus_minus.Val > 0;}
	}

	public int GetConvert
	{
		get{ return _plus_minus.Val;}
	}
	public void SetConvert(int a_val)
	{
		_plus_minus.Val = a_val;
	}



	public void Init(int a_num, int a_min, int a_max, System.Action a_callback)
	{
		_min = a_min;
		_max = a_max;
		_callback = a_callback;
		
		_plus_minus.MinVal = _min;
		_plus_minus.MaxVal = _max;

		// This registers before the value is set, so any OnSetValue raised by SetVal already
		// reaches the callback.
		_plus_minus.AddCallbackInterface(this);
		_plus_minus.SetVal(a_num);
		if(_max>0)
		_plus_minus.SetMaxFrame(50);



			// When the range is empty or inverted (min >= max), a_num is assigned straight to Val
			// after SetVal as well.
			if (_min >= _max)
			{
					_plus_minus.Val = a_num;
			}
		
			UpdateText();
	}
	
	public void UpdateText()
	{
		if(_callback != null)
			_callback();
	}

	/// <summary>
	/// Both the set and change events do nothing except forward to the callback; the before/after
	/// values are not used.
	/// </summary>
	public void OnSetValue(int before, int after)
	{
		this.UpdateText();
	}
	
	//プラスマイナスに変更が掛かった時、実行
	public void OnChgValue(int after, int before, bool isEnd){
		this.UpdateText();
	}


}
