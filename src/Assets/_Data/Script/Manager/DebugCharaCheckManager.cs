/*
 * For page 0 only, and only the first time, builds four sprite objects under _obj_chara from one
 * test texture folder, each with its own uniform scale, and labels four text units with the file
 * names. It also binds four buttons so each one shows only its own sprite. Index ii links the
 * entries in the parsed list, _text_list, _button_list and _obj_list, and UpdateChara depends on
 * those indices lining up.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugCharaCheckManager : CommonManager
{
	// ---------------------[ 変数 ]-----------------------------------------------------------------
	[SerializeField]
	private ScrollControl _scroll;
	[SerializeField]
	private int	_page;
	/// <summary>
	/// Records pages that are already built, so a second Initialize on the same page does nothing.
	/// </summary>
	private Dictionary <int, bool>	_page_init = new Dictionary <int, bool>();

	[SerializeField]
	private GameObject	_obj_chara;
	[SerializeField]
	private List <ButtonAction>	_button_list = new List<ButtonAction>();
	[SerializeField]
	private List <TextUnit>		_text_list = new List<TextUnit>();

    private List <GameObject>	_obj_list = new List<GameObject>();

	// ---------------------[ CommonManager Override Start ]-----------------------------------------
    public override void Init()
    {
        Initialize( _page );
	}

	public override void Preparation()
	{
  	}
	// ---------------------[ CommonManager Override End ]-------------------------------------------

	// ---------------------[ Function ]-------------------------------------------------------------
	public void Initialize( int a_page = 0 )
	{
		Common.Log2( _page_init.ContainsKey( a_page ), 1 );

		//  初期化
		if (( a_page == 0 )&&( _page_init.ContainsKey( a_page ) == false ))
		{
			_page_init.Add(a_page,true);

			List <List<string>> list = new List<List<string>>()
			{
				new List<string>() { "00010000x1", "1.000" },
				new List<string>() { "00010000x1.25", "0.800" },
				new List<string>() { "00010000x1.6", "0.625" },
				new List<string>() { "00010000x2", "0.500" }
			};

			// The list has four rows, so _text_list and _button_list each need at least four
			// entries.
			for( int ii = 0; ii < list.Count; ii ++ )
			{
				string	file = list[ ii ][ 0 ];
				// The second string becomes the X and Y scale; for example "0.625" gives
				// localScale (0.625, 0.625, 1).
				float	size = float.Parse(list[ ii ][ 1 ]);

				GameObject obj = new GameObject( file );

				// The layer is taken from the scroll control's current selection.
				Common.SetLayer( obj, _scroll.GetSelectList() );

				obj.transform.parent = _obj_chara.transform;

				// Each sprite is turned 90 degrees about Z.
				obj.transform.eulerAngles = new Vector3(0.0f,0.0f,90.0f);
				obj.transform.localScale = new Vector3(size,size,1.0f);

				obj.AddComponent<SpriteRenderer>();
				(obj.GetComponent<Renderer>() as SpriteRenderer).sprite = SpriteManager.SetSprite( "Texture/_Test/"+file );

				SpriteManager.SetSortingLayer( obj, "Scroll" );
				SpriteManager.SetSortingOrder( obj, 0 );

				_text_list[ii].SetText(file);

				_button_list[ ii ].SetDecisionState(ButtonAction.State.NONE);

				// The object is stored at the same index as its button and label.
				_obj_list.Add( obj );
			}

			_button_list[ 0 ].SetActionFunction(() =>
			{
				UpdateChara( 0 );
			});

			_button_list[ 1 ].SetActionFunction(() =>
			{
				UpdateChara( 1 );
			});

			_button_list[ 2 ].SetActionFunction(() =>
			{
				UpdateChara( 2 );
			});

			_button_list[ 3 ].SetActionFunction(() =>
			{
				UpdateChara( 3 );
			});

			// The first sprite is shown at start, and the other three are hidden.
			UpdateChara( 0 );
		}
	}

	public void UpdateChara( int a_index )
	{
		// This loops over _button_list.Count, so _obj_list needs at least that many entries. The
		// chosen index gets active=true and _invalid_flg=true, and every other index gets the
		// reverse.
		for( int ii = 0; ii < _button_list.Count; ii ++ )
		{
			if( ii == a_index )
			{
				_obj_list[ ii ].SetActive( true );
				_button_list[ ii ]._invalid_flg = true;
			}
			else
			{
				_obj_list[ ii ].SetActive( false );
				_button_list[ ii ]._invalid_flg = false;
			}
		}
	}
}
