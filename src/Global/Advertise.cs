/// <summary>
/// 広告計測 (PartyTrack) と Noah の窓口
/// </summary>
public static class Advertise
{
	/// <summary>
	/// PartyTrackのイベント (値がイベントID)
	/// </summary>
	public enum PARTYTRACK_EVENTTYPE
	{
		TUTORIAL = 1,
	}

	private static string _partytrack_user_id = "";

	/// <summary>
	/// PartyTrackのイベントID取得
	/// </summary>
	public static int GetPartytrackEventID(PARTYTRACK_EVENTTYPE a_type)
	{
		return (int)a_type;
	}

	/// <summary>
	/// PartyTrackの設定 (ユーザーID)
	/// </summary>
	public static void PartyTrackSetConfigure(string a_user_id)
	{
		_partytrack_user_id = a_user_id;
	}

	/// <summary>
	/// PartyTrackへイベント送信
	/// </summary>
	public static void PartyTrackEventObserve(int a_event_id)
	{
		Common.Log2("PartyTrack event : " + a_event_id + " user:" + _partytrack_user_id, 1);
	}

	/// <summary>
	/// PartyTrackへ課金送信
	/// </summary>
	public static void PartyTrackPaymentObserve(string a_item_name, int a_item_num, int a_item_price, int a_currency)
	{
		Common.Log2("PartyTrack payment : " + a_item_name + " x" + a_item_num + " " + a_item_price + " (" + a_currency + ") user:" + _partytrack_user_id, 1);
	}

	/// <summary>
	/// Noah接続
	/// </summary>
	public static void NoahInit()
	{
		GameLib.NoahHandler.retryCnt = 0;
		NoahUnity.Noah.Instance.Connect(GameLib.NoahHandler.consumer_key, GameLib.NoahHandler.secret_key, GameLib.NoahHandler.action_id);
	}
}
