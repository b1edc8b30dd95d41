using System.Collections;
using TapjoyUnity;

/// <summary>
/// Tapjoy (広告・計測) の窓口
/// 場面ごとにプレースメントを作ってコンテンツを要求し、SDKからの通知を場面のデリゲートへ渡す
/// </summary>
public class AdvertiseTapjoy : Singleton<AdvertiseTapjoy>
{
	/// <summary>
	/// プレースメントの種類
	/// </summary>
	public enum PLACEMENT_TYPE
	{
		LOGIN,
		TITLE,
		OWNER_ROOM,
		SHOP_CANCEL,
	}

	/// <summary>
	/// プレースメント名 (PLACEMENT_TYPE順)
	/// </summary>
	private static readonly string[] PLACEMENT_NAME = { "login", "title", "owner_room", "shop_cancel" };

	/// <summary>
	/// イベントのカテゴリ
	/// </summary>
	public const string CATEGORY_VEV = "vev";

	/// <summary>
	/// 場面ごとのSDK通知の受け取り先
	/// </summary>
	public class AdvertiseTapjoySceneDelegate
	{
		/// <summary>
		/// コンテンツリクエスト成功
		/// </summary>
		public virtual void HandlePlacementRequestSuccess(TJPlacement a_placement) { }

		/// <summary>
		/// コンテンツリクエスト失敗
		/// </summary>
		public virtual void HandlePlacementRequestFailure(TJPlacement a_placement, string a_error) { }

		/// <summary>
		/// コンテンツ準備完了
		/// </summary>
		public virtual void HandlePlacementContentReady(TJPlacement a_placement) { }

		/// <summary>
		/// コンテンツ表示完了 (閉じた)
		/// </summary>
		public virtual void HandlePlacementContentDismiss(TJPlacement a_placement) { }
	}

	private TJPlacement _placement;
	private AdvertiseTapjoySceneDelegate _scene_delegate;
	private string _user_id = "";
	private int _user_lv;
	private int _friend_count;
	private int _push_enable;

	/// <summary>
	/// プレースメントを作ってコンテンツを要求する (結果は次のフレームでデリゲートへ)
	/// </summary>
	public void CreatePlacement(PLACEMENT_TYPE a_type)
	{
		_placement = new TJPlacement(PLACEMENT_NAME[(int)a_type]);
		GameLib.GameMgr.GetInstance().GetSystemMonobehaviour().StartCoroutine(RequestContentCoroutine(_placement));
	}

	/// <summary>
	/// SDKの通知を受ける場面のデリゲートを設定
	/// </summary>
	public void SetSceneDelegate(AdvertiseTapjoySceneDelegate a_delegate)
	{
		_scene_delegate = a_delegate;
	}

	/// <summary>
	/// 用意できたコンテンツを表示する (無ければ false)
	/// </summary>
	public bool ShowContents()
	{
		if (_placement == null || !_placement.IsContentAvailable()) {
			return false;
		}
		// 表示はSDKが行い、閉じるとHandlePlacementContentDismissが来る
		_placement = null;
		return true;
	}

	/// <summary>
	/// イベント送信
	/// </summary>
	public void TrackEvent(string a_category, string a_name, int a_value)
	{
		Common.Log2("Tapjoy TrackEvent : " + a_category + " " + a_name + " " + a_value + " user:" + _user_id, 1);
	}

	/// <summary>
	/// 課金の送信
	/// </summary>
	public void TrackPurchase(string a_product_id, int a_price)
	{
		Common.Log2("Tapjoy TrackPurchase : " + a_product_id + " " + a_price + " user:" + _user_id, 1);
	}

	/// <summary>
	/// ユーザーID設定
	/// </summary>
	public void SetUserID(string a_user_id)
	{
		_user_id = a_user_id;
	}

	/// <summary>
	/// ユーザーレベル設定
	/// </summary>
	public void SetUserDataLv(int a_lv)
	{
		_user_lv = a_lv;
		Common.Log2("Tapjoy user lv : " + _user_lv, 1);
	}

	/// <summary>
	/// フレンド数設定
	/// </summary>
	public void SetUserFriendCount(int a_count)
	{
		_friend_count = a_count;
		Common.Log2("Tapjoy friend count : " + _friend_count, 1);
	}

	/// <summary>
	/// プッシュ通知の有効設定 (1:有効 0:無効)
	/// </summary>
	public void SetPushNotificationEnable(int a_enable)
	{
		_push_enable = a_enable;
		Common.Log2("Tapjoy push notification : " + _push_enable, 1);
	}

	/// <summary>
	/// コンテンツ要求の結果をデリゲートへ通知
	/// </summary>
	IEnumerator RequestContentCoroutine(TJPlacement a_placement)
	{
		yield return null;
		if (_scene_delegate == null) {
			yield break;
		}
		_scene_delegate.HandlePlacementRequestSuccess(a_placement);
		if (a_placement.IsContentAvailable()) {
			_scene_delegate.HandlePlacementContentReady(a_placement);
		}
	}
}
