using UnityEngine;
using Friend;

public class FriendTabButton : ButtonAction {

	/// <summary>タブリスト</summary>
	[SerializeField]
	private GameObject	_friend_tab_list;

	/// <summary>移動List番号</summary>
	[SerializeField]
	private int _move_list_index;
	/// <summary>移動スピード</summary>
	[SerializeField]
	private float	_move_speed;

	/// <summary>Friendのタブの種類</summary>
	[SerializeField]
	private int		_tab_btn_type;

	/// <summary>
	/// Raises the tab-change flag on every press, even on the tab already shown. ChangeTab and
	/// OnMouseExit run only when the index differs. _friend_tab_list must carry a TabControl, or
	/// this throws.
	/// </summary>
	public override void Action ()
	{
		base.Action ();

		StdFriend.setFriendTabChangeFlg( true );
		TabControl tab = _friend_tab_list.gameObject.GetComponent<TabControl>();
		
		int tabIndex = tab.getTabIndex();
		
		if( tabIndex != _tab_btn_type )
		{
			tab.ChangeTab( _tab_btn_type );
			OnMouseExit();
		}
	}

	/// <summary>
	/// Sets the index of the move list.
	/// </summary>
	/// <param name="a_index">A_index.</param>
	public void SetMoveListIndex( int a_index )
	{
		_move_list_index = a_index;
	}

	/// <summary>
	/// Gets the index of the move list.
	/// </summary>
	/// <returns>The move list index.</returns>
	public int GetMoveListIndex()
	{
		return _move_list_index;
	}

	/// <summary>
	/// Sets the move speed.
	/// </summary>
	/// <param name="a_speed">A_speed.</param>
	public void SetMoveSpeed( float a_speed )
	{
		_move_speed = a_speed;
	}

	/// <summary>
	/// Gets the move speed.
	/// </summary>
	/// <returns>The move speed.</returns>
	public float GetMoveSpeed()
	{
		return _move_speed;
	}
}
