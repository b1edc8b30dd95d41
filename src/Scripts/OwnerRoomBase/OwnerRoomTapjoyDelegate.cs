/*
 * Forwards Tapjoy content dismissal to the owner room manager; Init must supply the manager first,
 * as InitScene does.
 */
using UnityEngine;
using OwnerRoom;

namespace OwnerRoom {
public class OwnerRoomTapjoyDelegate : AdvertiseTapjoy.AdvertiseTapjoySceneDelegate {

	private OwnerRoomManager _manager;

	public void Init(OwnerRoomManager manager) {
		_manager = manager;
	}
	
	public override void HandlePlacementContentDismiss (TapjoyUnity.TJPlacement placement) {
		_manager.EndTapjoyContents();
	}
}
}
