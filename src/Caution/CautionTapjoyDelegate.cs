/*
 * Passes dismissal of ad placement content to CautionManager.EndTapjoyContents; Init must provide
 * the manager before any dismissal arrives.
 */
using UnityEngine;
using Caution;

namespace Caution
{
	public class CautionTapjoyDelegate : AdvertiseTapjoy.AdvertiseTapjoySceneDelegate
	{
		//! 自管理クラス
		private CautionManager _manager;

		//! 初期化
		public void Init( CautionManager manager)
		{
			_manager = manager;
		}

		//! Tapjoy終了
		public override void HandlePlacementContentDismiss(TapjoyUnity.TJPlacement placement)
		{
			_manager.EndTapjoyContents();
		}
	}
}
