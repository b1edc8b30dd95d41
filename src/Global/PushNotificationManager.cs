/// <summary>
/// プッシュ (ローカル) 通知の管理
/// この端末では通知は表示されない
/// </summary>
public class PushNotificationManager : Singleton<PushNotificationManager>
{
	/// <summary>
	/// ユーザーの通知設定 (ON/OFF)
	/// </summary>
	public bool UserNotificationSetting { get; set; }

	/// <summary>
	/// 通知の登録開始
	/// </summary>
	public void StartPushNotification()
	{
		Common.Log2("PushNotification start : " + UserNotificationSetting, 1);
	}

	/// <summary>
	/// サーバーからの通知送信が終わった
	/// </summary>
	public void SetEndNotificationSend()
	{
		Common.Log2("PushNotification end send", 1);
	}
}
