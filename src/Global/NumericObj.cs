/*
 * Shows an integer or digit string using per-digit slot objects: each slot has children named "0"
 * to "9", and the child matching the character is switched on. Slots are filled from index 0 for
 * the last character, or with left packing from the end of the array. Commas and the optional sign
 * object are placed only in right-packed mode. SetNum stores the string and redraws, and Startup
 * runs from Awake but can also be called directly.
 */
using UnityEngine;
using System.Collections.Generic;

public class NumericObj : MonoBehaviour {

	//*****************************************
	// 左詰モードかどうか
	[SerializeField]
	bool				_left_packing = false;	// 左寄せかどうか

	GameObject			_obj_sign = null;
	/// <summary>
	/// Set once the sign's starting position has been captured, so later redraws can return the
	/// sign there.
	/// </summary>
	bool				_sign_position = false;	// 符号（＋－）の位置を取得済みかどうか

	//*****************************************
	// UNITYエディタ上で数字を設定するパーツ
	// 末端の桁数から[0].[1]..と並んでいること
	[SerializeField]
	GameObject[]		_num_obj_ary = new GameObject[0];

	[SerializeField]
	GameObject[]		_comma_obj_ary = new GameObject[0];


	//*****************************************
	[SerializeField]
	private  string		_val = string.Empty;

	Vector3 _default_sign_position = new Vector3();


	//*****************************************

	void ClearNumObj( GameObject target_obj )
	{
		// Hides every child of the slot, which blanks the digit.
		for( int i = 0; i < target_obj.transform.childCount; i ++ )
		{
			GameObject obj_cild = target_obj.transform.GetChild(i).gameObject;
			obj_cild.SetActive( false );
		}
	}

	void SetNumObj( GameObject target_obj, int val )
	{
		// 初期化
		ClearNumObj( target_obj );

		// The child named after the digit must exist; for example, val 7 turns on the child "7".
		GameObject obj_val = Common.GetFindGameObj_formPath( target_obj, val.ToString() );

		obj_val.SetActive( true );
	}


	//*****************************************

	/// <summary>
	/// 他の小道具やﾏﾈｰｼﾞｬの絡みで実行順介が不安定になるので明示的に呼ぶ
	/// </summary>
	public void Startup()
	{
		// 設定が無ければ親直下から検索
		if( _num_obj_ary.Length <= 0 )
		{
			// With no slots assigned, collects direct children named 1, 10, 100 and so on, in
			// hierarchy order. The child named 1 must therefore come first so that index 0 is the
			// ones place.
			List<GameObject> obj_list = new List<GameObject>();

			for( int i = 0; i < this.gameObject.transform.childCount; i ++ )
			{
				GameObject cild = this.gameObject.transform.GetChild(i).gameObject;
				
				int keta = 1;
				for( int j = 0; j < this.gameObject.transform.childCount; j ++ )
				{
					if( cild.name == keta.ToString() )
					{
						obj_list.Add( cild );
						break;
					}
					
					keta *= 10;
				}
			}

			_num_obj_ary = obj_list.ToArray();
		}

		UpdateNum();
	}
	
	public void Awake () {

		Startup();

	}

	//--------------------------------------------------
	// 桁あわせ---右寄せ版
	//
	// 
	void update_right()
	{
		char[] val_ary = _val.ToCharArray();

		for( int i = val_ary.Length - 1; i >= 0; i -- )
		{
			int val_int;
			
			bool ret = int.TryParse( val_ary[i].ToString(), out val_int );
			
			// The last character goes to slot 0. For "1234" in three slots, slots 0 to 2 get 4, 3
			// and 2, and the 1 is dropped.
			int num_obj_ary_index = val_ary.Length - i - 1;
			
			if( num_obj_ary_index >= _num_obj_ary.Length )
			{
				continue;
			}

			GameObject obj = _num_obj_ary[ num_obj_ary_index ];
			
			// 数値
			if( ret )
			{
				SetNumObj( obj, val_int );
			}
			else
			{
				// Non-digit characters, such as a minus sign, blank their slot.
				ClearNumObj( obj );
			}
		}
		
		// 取得できた桁数より大きい桁数の初期化
		if( val_ary.Length < _num_obj_ary.Length )
		{
			// Slots beyond the string's length are blanked; for example, "42" in five slots clears
			// slots 2 to 4.
			for( int i = val_ary.Length; i < _num_obj_ary.Length; i ++ )
			{
				GameObject obj = _num_obj_ary[i];
				
				ClearNumObj( obj );
			}
		}
		
		//-------------------------
		if( ( val_ary.Length > 0 ) && ( _comma_obj_ary.Length > 0 ) )
		{
			// 非表示
			foreach( GameObject obj_comma in _comma_obj_ary )
			{
				obj_comma.SetActive( false );
			}

			// 整数3桁毎にカンマ表示
			int comma_num = Mathf.FloorToInt( ( val_ary.Length - 1 ) / 3 );
			
			// One comma per full group of three after the first digit, (length - 1) / 3, so "1234"
			// shows one comma and "1234567" two. Groups beyond the available comma objects are
			// ignored.
			for( int i = 0; i < comma_num; i ++ )
			{
				// 個数が無ければ終了
				if( _comma_obj_ary.Length <= i )
				{
					break;
				}
				
				_comma_obj_ary[i].SetActive(true);
			}
		}

		//------------------------
		// 符号
		if( _obj_sign != null )
		{
			if( !_sign_position )
			{
				_default_sign_position = _obj_sign.transform.position;

				_sign_position = true;
			}

			

			// The sign moves to the slot at index equal to the string length, just left of the
			// digits. If there is no such slot, it returns to its captured start position.
			GameObject obj_right = GetNumObjcet( _val.ToCharArray().Length );

			if( obj_right != null )
			{
				_obj_sign.transform.position = obj_right.transform.position;
			}
			else
			{
				_obj_sign.transform.position = _default_sign_position;
			}
		}
	}

	//--------------------------------------------------
	// 桁あわせ---左寄せ
	//
	//
	void update_left()
	{
		char[] val_ary = _val.ToCharArray();

		// Left packing fills from the last slot backwards: "42" in five slots puts 2 in slot 4 and
		// 4 in slot 3, then clears slots 0 to 2. Characters left over once slot 0 is used are
		// skipped.
		int index = _num_obj_ary.Length - 1;

		for( int i = val_ary.Length - 1; i >= 0; i -- )
		{
			int val_int;
			
			bool ret = int.TryParse( val_ary[i].ToString(), out val_int );

			if( index < 0 )
			{
				continue;
			}
			
			GameObject obj = _num_obj_ary[ index ];
			
			// 数値
			if( ret )
			{
				SetNumObj( obj, val_int );
			}
			else
			{
				ClearNumObj( obj );
			}

			index --;
		}

		if( index >= 0 )
		{
			for( int i = index; i >= 0; i -- )
			{
				GameObject obj = _num_obj_ary[i];
				
				ClearNumObj( obj );
			}
		}
	}

	//--------------------------------------------------
	public void UpdateNum()
	{
		if( _left_packing )
		{
			update_left();
		}
		else
		{
			update_right();
		}
	}

	public void SetActive( bool enable )
	{
		this.gameObject.SetActive( enable );
	}

	//--------------------------------------------------
	public void SetNum( int val, GameObject a_obj_sign = null )
	{
		// 更新
		SetNum( val.ToString(), a_obj_sign );
	}

	//--------------------------------------------------------------
	// 左詰パラメータ設定
	public void SetLeftPacking( bool enable )
	{
		_left_packing = enable;
	}

	public void SetNum( string val, GameObject a_obj_sign = null )
	{
		// 格納データ更新
		_val = val;

		// 符号
		_obj_sign = a_obj_sign;


		// 更新
		UpdateNum();
	}

	// index : 右から
	public GameObject GetNumObjcet( int a_index )
	{
		// The index counts from the right, and an out-of-range index gives null.
		return _num_obj_ary.Length > a_index ? _num_obj_ary[a_index] : null;
	}
}
