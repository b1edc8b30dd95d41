/*
 * Turns a press into a charge value reported every frame. OnMouseDown zeroes the frame counter and
 * enables the component; each Update adds one frame, caps it at _maxFrame unless over-charge is
 * allowed, and passes the eased ratio to the callback with isEnd false. Releasing or leaving the
 * object sends one last call with isEnd true and disables the component again. Setting Valid to
 * false mid-press is deferred: the next Update sends the closing call and then invalidates.
 */
using UnityEngine;

public class LongTouchCbVal : MonoBehaviour {
	public delegate void CallbackValueFunc( float val, bool isEnd );
	int _cnt = 0;
	bool _isStart = false;
	bool _isValid = true;
	bool _reserveInvalid = false;
	
	[SerializeField] int 				_maxFrame = 100;
	[SerializeField] EaseFuncCls.Type	_easeType = EaseFuncCls.Type.QuarticIn;
	[SerializeField] bool				_isOverCharge = false;	// MAXチャージを超えてチャージし続けても良い場合はtrueにする

	EaseFuncCls							_easeFunc;
	CallbackValueFunc					_func = null;

	public int maxFrame{
		get{ return _maxFrame; }
		set{ _maxFrame = value; }
	}

	public bool Valid{
		set{ 
			// Only an active press is deferred; otherwise the flag is simply cleared.
			if( !value ){
				if( _isStart ){
					// 気付かないうちに呼出し元で次のシークエンスに進んでいる事がある為
					// ここで長押しをキャンセルする挙動をさせない
					_reserveInvalid = true;
				}
			}
			_isValid = value;
		}
	}

	public EaseFuncCls EaseFunc{
		set{ _easeFunc = value; }
	}

	public CallbackValueFunc CallbackFunc{
		set{ _func = value; }
	}

	public virtual void SetFirst()
	{
		_cnt = 0;
		_isStart = false;
		_isValid = true;
		_reserveInvalid = false;
	}

	public virtual void OnMouseUp()
	{
		if( !IsValid() ){ return;}
		mainFunc( true );
		enabled = false;
		_isStart = false;
	}
	
	public virtual void OnMouseDown()
	{
		_cnt = 0;
		_isStart = true;
		enabled = true;
	}

	public virtual void OnMouseExit()
	{
		mainFunc( true );
		enabled = false;
		_isStart = false;
	}

	// Use this for initialization
	void Start () {
		// Update stays off until OnMouseDown, so no frames count between presses.
		enabled = false;
		_cnt = 0;
		_isStart = false;

		if( _easeFunc == null )
		{
			_easeFunc = EaseFuncCls.GetEaseFuncCls( _easeType );
		}
	}
	
	// Update is called once per frame
	void Update () {
		if( !IsValid() ){ return; }
		_cnt ++;
		if( !_isOverCharge && _cnt >= _maxFrame ){
			_cnt = _maxFrame;
		}
		// A pending invalidation sends the closing isEnd call once, then clears every flag and
		// stops updates.
		if( _reserveInvalid )
		{
			mainFunc( true );
			_reserveInvalid = false;
			_isValid = false;
			_isStart = false;
			enabled = false;
		}else{
			mainFunc( false );
		}
	}

	// isEnd : 終了時にコールされた際はtrue
	private void mainFunc( bool isEnd )
	{
		// コールバック
		if( !IsValid() ){ return; }
		if( !_isStart ){ return; }

		// For example, _maxFrame 100 and _cnt 50 give 0.5 before easing; with over-charge, _cnt
		// 150 gives 1.5 and is not clamped.
		float val = (float)_cnt / (float)_maxFrame;
		val = _easeFunc.func( val, 0f, 1f );
		if( !_isOverCharge && val > 1f ){ val = 1f; }
		if( _func != null ){
			_func( val, isEnd );
		}
	}
	
	/// <summary>
 	/// 現在タッチを受けて良い状態か、オブジェクトが有効かどうかを返す
 	/// </summary>
	private bool IsValid()
	{
		// A pending invalidation counts as valid so that the closing callback can still be sent.
		if( _isValid || _reserveInvalid ){
			return true;
		}
		return false;
	}
}
