/*
 * Draws an integer as a row of digit sprites, one instantiated prefab per digit, parented to this
 * object. Initialize sets the position, alignment and digit count, and must run before SetNumbers.
 * SetNumbers rebuilds each digit slot and then lays out the visible digits by alignment. Every
 * frame, Update checks the erase effect started by EraseStart and, once it reports done, destroys
 * the digits and this object.
 */
using UnityEngine;

public class ProgressNumber : MonoBehaviour 
{
	/// <summary>
	/// Horizontal spacing between digit centres, in local units.
	/// </summary>
	private const float WIDTH = 0.21f; 
	private Vector2 _pos;
	private int _keta;
	/// <summary>
	/// How many low digits are visible. Leading zeros are hidden, so 305 gives 3.
	/// </summary>
	private int _enable_keta;
	private GameObject[] _numbers;
	public enum ePutType
	{
      CENTER,
      RIGHT,
      LEFT,
	}
	private ePutType _put_type;

	protected EraseMaterial _erase_material;

	// Use this for initialization
	private void Start () 
	{
		
	}
	
	// Update is called once per frame
	private void Update () 
	{
		EraseDelete();
	}

	public void Initialize( ePutType in_put_type , Vector2 in_pos , int in_keta , int in_num = 0 )
	{
      _put_type = in_put_type;
      _pos = in_pos;
      transform.localPosition = new Vector3( _pos.x , _pos.y , transform.localPosition.z );
			_keta = in_keta;
			_numbers = new GameObject[ _keta ] ;
			for( int i = 0 ; i < _keta ; i++ )
			{
	      SetNumbers( in_num );
			}

	}


  /// <summary>
  /// Slot 0 holds the ones digit and is always shown, so 0 displays as a single 0. Higher slots
  /// show while digits remain and are hidden once the number runs out: 305 in five slots shows 5, 0
  /// and 3 and hides slots 3 and 4. Digits beyond the slot count are dropped, so 345 in two slots
  /// shows 45.
  /// </summary>
  public void SetNumbers( int in_num )
  {
	
      _enable_keta = 1;
	    int one = in_num % 10;
	    SetNum( 0 , one );

			_numbers[ 0 ].SetActive( true );
			_numbers[ 0 ].transform.parent = this.gameObject.transform;
	    in_num /= 10;
	    for( int i = 1 ; i < _keta ; i++ )
	    {	
				if( in_num > 0 )
				{
	        one = in_num % 10;
	        SetNum( i , one );
	        in_num /= 10;
	        _numbers[ i ].SetActive( true );
	        _enable_keta++;
				}
				else
				{
	        SetNum( i , 0 );
	        _numbers[ i ].SetActive( false );
				}
	
	      _numbers[ i ].transform.parent = this.gameObject.transform;
	    }

		switch( _put_type )
		{
		case ePutType.CENTER:
			PutForCenter();
			break;
		case ePutType.RIGHT:
			PutForRight();
			break;
		case ePutType.LEFT:
			PutForLeft();
			break;
		default:
			break;
		}

	}

	/// <summary>
	/// Destroys the slot's previous sprite before loading the prefab for the digit, so repeated
	/// calls replace objects rather than stacking them.
	/// </summary>
	private void SetNum( int in_keta , int in_num )
	{
		
        Destroy( _numbers[ in_keta ] );
        if( in_num == 0 )
      _numbers[ in_keta ] = Instantiate( Resources.Load( "Prefabs/Downloading/Num_0" )) as GameObject;
        else if( in_num == 1 )
      _numbers[ in_keta ] = Instantiate( Resources.Load( "Prefabs/Downloading/Num_1" )) as GameObject;
        else if( in_num == 2 )
      _numbers[ in_keta ] = Instantiate( Resources.Load( "Prefabs/Downloading/Num_2" )) as GameObject;
        else if( in_num == 3 )
      _numbers[ in_keta ] = Instantiate( Resources.Load( "Prefabs/Downloading/Num_3" )) as GameObject;
        else if( in_num == 4 )
      _numbers[ in_keta ] = Instantiate( Resources.Load( "Prefabs/Downloading/Num_4" )) as GameObject;
        else if( in_num == 5 )
      _numbers[ in_keta ] = Instantiate( Resources.Load( "Prefabs/Downloading/Num_5" )) as GameObject;
        else if( in_num == 6 )
      _numbers[ in_keta ] = Instantiate( Resources.Load( "Prefabs/Downloading/Num_6" )) as GameObject;
        else if( in_num == 7 )
      _numbers[ in_keta ] = Instantiate( Resources.Load( "Prefabs/Downloading/Num_7" )) as GameObject;
        else if( in_num == 8 )
      _numbers[ in_keta ] = Instantiate( Resources.Load( "Prefabs/Downloading/Num_8" )) as GameObject;
        else if( in_num == 9 )
          _numbers[ in_keta ] = Instantiate( Resources.Load( "Prefabs/Downloading/Num_9" )) as GameObject;

      _numbers[ in_keta ].GetComponent<Renderer>().sortingOrder = 1;
	}

	/// <summary>
	/// The ones digit sits at x 0 and each higher digit one WIDTH further left, so the number ends
	/// at the anchor.
	/// </summary>
	private void PutForRight()
	{
	    for( int i = 0 ; i < _enable_keta ; i++ )
	    {
	      float x = i * -WIDTH;
	      _numbers[i].transform.localPosition = new Vector3( x ,  0f , 0f );
	    }
	}

	/// <summary>
	/// With 3 digits the ones digit sits at 0.63 and the hundreds at 0.21, so the number starts one
	/// WIDTH right of the anchor.
	/// </summary>
	private void PutForLeft()
	{
	    for( int i = 0 ; i < _enable_keta ; i++ )
	    {
	      float x = ( _enable_keta - i ) * WIDTH;
	      _numbers[i].transform.localPosition = new Vector3( x , 0f , 0f );
	    }
	}
	
	/// <summary>
	/// Offsets by half the visible count: with 3 digits, x is 0.315, 0.105 and -0.105 for the ones,
	/// tens and hundreds.
	/// </summary>
	private void PutForCenter()
	{
	    for( int i = 0 ; i < _enable_keta ; i++ )
	    {
	      float x = ( _enable_keta * 0.5f - i ) * WIDTH ;
	      _numbers[ i ].transform.localPosition = new Vector3( x , 0f , 0f );
	    }
	}
	
	public void EraseStart()
	{
		_erase_material.UpdateOn( gameObject.GetComponent<Renderer>().material );
	}
	
	/// <summary>
	/// Called from Update every frame, so _erase_material must be non-null before the first frame
	/// runs.
	/// </summary>
	protected void EraseDelete()
	{
		if( _erase_material.IsErased() )
		{
			for( int i = 1; i < _keta ; i++ )
			{
				Destroy( _numbers[i].gameObject );
			}
			Destroy( this.gameObject );
		}
	}
}
