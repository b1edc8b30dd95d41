/*
 * Pairs two buttons as a choice. Action shows this button's on object, hides its off object, and
 * has _other_btn show its off state through StartActive. SetNum writes a number to its text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengeClearBtn : ButtonAction
{
	[SerializeField]
	TextUnit		_num;

	[SerializeField]
	GameObject		_select_on;

	[SerializeField]
	GameObject		_select_off;

	[SerializeField]
	ChallengeClearBtn	_other_btn;

	public override void Action()
	{
		base.Action();
		_select_on.SetActive( true );
		_select_off.SetActive( false );
		_other_btn.StartActive();
	}
	public void	StartActive()
	{
		_select_off.SetActive( true );
		_select_on.SetActive( false );
	}
	
	public void	SetNum( int num )
	{
		_num.SetText( num.ToString(), 0, false );
	}
}
