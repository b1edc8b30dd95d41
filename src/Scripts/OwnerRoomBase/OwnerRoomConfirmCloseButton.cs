/*
 * A close button that only runs the inherited ButtonAction behaviour.
 */
using UnityEngine;

namespace OwnerRoom
{
	public class OwnerRoomConfirmCloseButton : ButtonAction
	{
		public override void Action (){
			base.Action ();
		}
	}
}
