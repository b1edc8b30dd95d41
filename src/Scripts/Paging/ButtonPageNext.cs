/*
 * A button whose Start sets its action function to call Next on the assigned PagingMain, so
 * _paging must be set before the button is pressed.
 */
using UnityEngine;

namespace Paging{
	public class ButtonPageNext : ButtonAction {
		//---------------------------------------------------------------------
		// 変数
		//---------------------------------------------------------------------
		[SerializeField] protected PagingMain _paging;
		
		//---------------------------------------------------------------------
		// 開始
		//---------------------------------------------------------------------
		private void Start(){
			base.Start();
			SetActionFunction(() => {
				_paging.Next();
			});
		}
	}
}
