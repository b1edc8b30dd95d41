/*
 * Shows a list of received rewards. Init sets the optional header and footer and empties the
 * inherited _scroll_list. It reuses or instantiates one SetReceived prefab per ObjectData,
 * positions and registers each in the list, hides pooled objects beyond the data count, rescales
 * the bar and leaves the dialog closed. Open then shows it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConfirmAdvReward : ConfirmBase
{
	[SerializeField] ScrollControlListCamera _scroll_list_camera;
	[SerializeField] TextUnit _text_head;
	[SerializeField] TextUnit _text_bottom;

	/// <summary>
	/// Pooled item objects, which are kept across Init calls and only ever grow.
	/// </summary>
	private List<GameObject> _create_list = new List<GameObject>();

	public void Init(List<GameLib.ObjectData> a_receive_data, string a_text_head=null, string a_text_bottom=null)
	{
		// A null argument or a missing label keeps the current text.
		if( _text_head != null && a_text_head != null ) {
			_text_head.SetText(a_text_head);
		}
		if( _text_bottom != null && a_text_bottom != null ) {
			_text_bottom.SetText(a_text_bottom);
		}

		// The count is reset so positions start again from zero on each refill.
		_scroll_list.SetNum( 0 );
		_scroll_list_camera.SetTarget(_scroll_list);
		for( int i=0; i<a_receive_data.Count; ++i ) {
			GameLib.ObjectData data_ = a_receive_data[i];
			// A new prefab is created only when the pool is too short for this index.
			if( i >= _create_list.Count ) {
				GameObject create_obj_ = Instantiate(Resources.Load("Prefabs/Present/SetReceived")) as GameObject;
				_create_list.Add(create_obj_);
			}
			GameObject generator_ = _create_list[i];
			generator_.SetActive(true);
			// The position comes from the current count before AddNum increases it, so items are
			// placed in order.
			_scroll_list.SetObjectParam( ref generator_, _scroll_list.GetNum() );
			Present.PresentReceived unit_ = generator_.GetComponent<Present.PresentReceived>();
			unit_.Init(data_, false, false);
			_scroll_list.AddNum(unit_.gameObject);
		}
		// For example, with 5 pooled objects and 3 rewards, objects 3 and 4 are hidden.
		for( int i=a_receive_data.Count; i<_create_list.Count; ++i ) {
			_create_list[i].SetActive(false);
		}
		// The list may have no bar, so it is rescaled only when present.
		ScrollControlListBar bar_ = _scroll_list.GetBar();
		if( bar_ != null ) {
			bar_.SetScale();
		}
		// The dialog stays closed until Open is called.
		Off();
	}

	public void Open()
	{
		On();
	}

	public int GetContentNum()
	{
		// Returns the count of items added in the last Init.
		return _scroll_list.GetNum();
	}

	public void SetText( string a_text_head=null, string a_text_bottom=null )
	{
		SetTextHead(a_text_head);
		SetTextBottom(a_text_bottom);
	}

	public void SetTextHead( string a_text_head )
	{
		if( a_text_head != null && _text_head != null ) {
			_text_head.SetText(a_text_head);
		}
	}

	public void SetTextBottom( string a_text_bottom )
	{
		if( a_text_bottom != null && _text_bottom != null ) {
			_text_bottom.SetText(a_text_bottom);
		}
	}

	// アタッチされているオブジェクトがアクティブになった際に呼ばれます.
	void Awake()
	{
		base.Awake();
	}

	// Use this for initialization
	void Start()
	{
		base.Start();
	}

	// Update is called once per frame
	void Update()
	{
		base.Update();
	}
}

public class _ConfirmAdvReward : SingletonMonoBehaviour2<_ConfirmAdvReward>
{
}
