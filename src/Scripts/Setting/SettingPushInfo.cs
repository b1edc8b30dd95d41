/*
 * A singleton dialog that asks whether push notifications are allowed. Init optionally positions
 * it, shows it and wires both buttons. OK stores true and starts push notifications; refuse stores
 * false. Either button hides the dialog and then calls OnMouseExit on itself. Init must run before
 * the buttons respond.
 */
using UnityEngine;


public class SettingPushInfo : SingletonMonoBehaviour<SettingPushInfo>
{

	/// <summary>
	/// OKボタン。
	/// </summary>
	[SerializeField]
	private ButtonAction _btn_ok;

	/// <summary>
	/// 拒否ボタン。
	/// </summary>
	[SerializeField]
	private ButtonAction _btn_refuse;

	private static HttpLoader _http_loader;

	public void Init (GameObject parent_obj = null)
	{
		// The local position is set first. The object is then parented without keeping its world
		// position, so it sits at the parent offset by (0, 0, -3), and is then detached. With
		// default arguments SetParent(null) keeps that world position.
		if (parent_obj != null) {
			gameObject.transform.localPosition = new Vector3 (0.0f, 0.0f, -3.0f);
			gameObject.transform.SetParent (parent_obj.transform, false);
			gameObject.transform.SetParent (null);
		}
		gameObject.SetActive (true);

		Common.Log2 ("SettingPushInfo init", 1);

		_btn_ok.SetActionFunction (() => {
			// OKボタン押下
			Singleton<PushNotificationManager>.GetInstance ().UserNotificationSetting = true;
			Singleton<PushNotificationManager>.GetInstance ().StartPushNotification ();

			gameObject.SetActive (false);

			_btn_ok.OnMouseExit ();
		});

		_btn_refuse.SetActionFunction (() => {
			// 拒否ボタン
			Singleton<PushNotificationManager>.GetInstance ().UserNotificationSetting = false;

			gameObject.SetActive (false);
			
			_btn_refuse.OnMouseExit ();
		});
	}
}
