/*
 * Runs a timed burst of launched objects drawn from a fixed pool, and fires a callback when a
 * frame counter reaches its limit. Init builds the pool and stores the callback but leaves
 * updating off. Reset restarts the counter and turns updating on. Each Update adds one frame and,
 * whenever the frame count passes the scheduled time, relaunches the next pooled object with a
 * random force. Delete tears the pool down.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ScoutCharaPullOut : SingletonMonoBehaviour<ScoutCharaPullOut>
{
	//-------------------------------------------------------------------------------------------
	/* constant */
	private const int FINISH_TIME = 150;
	/// <summary>
	/// Pool size; launches cycle through the pool by _touch_cnt modulo this, so the 16th launch
	/// reuses the first object.
	/// </summary>
	private const int PULL_OUT_OBJ_NUM = 15;
	/// <summary>
	/// Base frame gap between launches; Random.Range(0, 10) with int arguments excludes 10, so each
	/// gap is 30 to 39 frames.
	/// </summary>
	private const int PULL_OUT_TIME_BASE = 30;

	//-------------------------------------------------------------------------------------------
	/* privateフィールド */
	int _touch_cnt;
	/// <summary>
	/// Counts Update calls since Init or Reset, so every time in this class is measured in frames
	/// rather than seconds.
	/// </summary>
	int _timer;
	/// <summary>
	/// Frame count that _timer must exceed before the next launch.
	/// </summary>
	int _auto_pull_out_time;
	/// <summary>
	/// Update does nothing until Reset sets this; it is cleared once the finish time is reached.
	/// </summary>
	bool _update_flg;
	Library_SpriteStudio.FunctionCallBackPlayEnd _calll_back;

	[SerializeField]
	float _force_x_min = 100f;
	[SerializeField]
	float _force_x_max = 200f;
	[SerializeField]
	float _force_y_min = 100f;
	[SerializeField]
	float _force_y_max = 200f;

	List<GameObject> _pull_obj = new List<GameObject>();

	void Update()
	{
		if ( !_update_flg )
		{
			return;
		}

		_timer++;
		// Example: Reset schedules 35, so the launch happens on frame 36 and the next one is set
		// to 36 + 30 + 0..9.
		if ( _timer > _auto_pull_out_time )
		{
			_auto_pull_out_time = _timer	// 現在の時間
								+ PULL_OUT_TIME_BASE	// 基準時間
								+ UnityEngine.Random.Range( 0, 10 )	// 追加でブレブレ
								;
			PullOut();
		}

		// 終了時間を過ぎた
		if ( isFinish() )
		{
			// Cleared before invoking so the callback runs only once per Reset; from then on
			// Update returns at the top.
			_update_flg = false;
			_calll_back( null );
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="layer">Layer.</param>
	public void Init( int layer, Library_SpriteStudio.FunctionCallBackPlayEnd call_back )
	{
		// Init schedules the first launch but keeps updating off; Reset must be called to start.
		_auto_pull_out_time = PULL_OUT_TIME_BASE + UnityEngine.Random.Range( 0, 10 ); 
		_timer = 0;
		_update_flg = false;
		_calll_back = call_back;

		// オブジェクトのインスタンスを用意
		// あらかじめ大きめの数を作っておいて再利用する
		for ( int i = 0; i < PULL_OUT_OBJ_NUM; i++ )
		{
			GameObject obj = Instantiate( Resources.Load( "Prefabs/Scout/scout_pull_out_obj" ) ) as GameObject;
			obj.GetComponent<ScoutPullOutObj>().Init( layer );
			_pull_obj.Add( obj );
		}

	}

	public void SetEndFunc( Library_SpriteStudio.FunctionCallBackPlayEnd func )
	{
		_calll_back = func;
	}


	/// <summary>
	/// 終了判定
	/// </summary>
	/// <returns><c>true</c>, if finish was ised, <c>false</c> otherwise.</returns>
	public bool isFinish()
	{
		return _timer >= FINISH_TIME;
	}

	/// <summary>
	/// 画面から飛び出すキャラのオブジェクトを作る
	/// </summary>
	public void PullOut()
	{
		CreatePullOutObj();
	}

	void CreatePullOutObj()
	{
		// After Delete empties the list, launches do nothing.
		if ( _pull_obj.Count == 0 )
		{
			return;
		}

		int work = _touch_cnt % PULL_OUT_OBJ_NUM;
		GameObject obj = _pull_obj[ work ];
		Rigidbody2D rb = obj.GetComponent<Rigidbody2D>();

		obj.GetComponent<ScoutPullOutObj>().SetActive( true );
		obj.transform.position = Vector3.zero;	// 初期位置に戻す

		// Velocity is zeroed so a reused object's leftover motion does not add to the new force.
		rb.velocity	= Vector2.zero;
		float forceX = UnityEngine.Random.Range( _force_x_min, _force_x_max );
		float forceY = UnityEngine.Random.Range( _force_y_min, _force_y_max );
		Vector2 force = new Vector2( forceX, forceY );
		// Both components come from the serialized min/max ranges, which default to positive
		// values, giving an upward, rightward push from the origin.
		rb.AddForce( force );	// 元気よく飛び出すよ）

		_touch_cnt++;
	}

	/// <summary>
	/// 飛び出したオブジェクトが画面外かどうか
	/// </summary>
	/// <returns><c>true</c>, if out disp was ised, <c>false</c> otherwise.</returns>
	/// <param name="obj">Object.</param>
	public bool isOutDisp( GameObject obj )
	{
		bool ret = false;

		// Anything below world y -10 counts as off screen.
		ret = obj.transform.position.y < -10f;

		return ret;
	}

	/// <summary>
	/// 引っ張り出すを再開する
	/// </summary>
	public void Reset()
	{
		_timer = 0;
		_update_flg = true;

		_auto_pull_out_time = PULL_OUT_TIME_BASE + UnityEngine.Random.Range( 0, 10 ); 
	}

	/// <summary>
	/// 引っ張り出す演出を削除する
	/// </summary>
	public void Delete()
	{
		int num = _pull_obj.Count;
		for ( int i = 0; i < num; i++ )
		{
			_pull_obj[ i ].GetComponent<ScoutPullOutObj>().Delete();	// 個別のインスタンスを削除
		}

		// Once cleared, CreatePullOutObj returns early, so further launches are harmless.
		_pull_obj.Clear();	// リストに入ってた参照を削除
	}

	/// <summary>
	/// アクティブ状態セット
	/// </summary>
	public void SetActive( bool active = true )
	{
		for ( int i = 0; i < _pull_obj.Count; i++)
		{
		}
	}

}
