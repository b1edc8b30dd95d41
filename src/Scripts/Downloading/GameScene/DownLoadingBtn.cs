/*
 * Button that ends the download minigame. Awake adds a ButtonAction at runtime, and its action
 * hides the minigame and its objects and then calls PushButton. PushButton stores the reward flag,
 * heart count and score in UserData, then fades to "caution".
 */
using UnityEngine;

public class DownLoadingBtn : MonoBehaviour {
	private ButtonAction _button;

	// オブジェクトをタッチしたときのボタンアクション

	void Awake(){
		_button = gameObject.AddComponent<ButtonAction>();
		_button.SetDecisionState( ButtonAction.State.NONE );//アクション開始時の画像変更無し
		_button._scale_flg = false;
		_button.SetActionFunction( delegate(){
			Downloading.DownloadingManager.Instance.minigameHide();
			downloding_obj.SetActive(false);
			progress_obj.SetActive(false);
			hide_oj_1.SetActive(false);
			hide_oj_2.SetActive(false);
			PushButton();
		});
	}

	void Update () 
	{
	}

	[SerializeField] private GameObject downloding_obj;
	[SerializeField] private GameObject progress_obj;
	[SerializeField] private GameObject hide_oj_1;
	[SerializeField] private GameObject hide_oj_2;

	private void PushButton()
	{
		//ゲットフラグ返しておく
		if (Downloading.DownloadingManager.Instance.checkPointReward())
		{
			// This code sets the flag only to true; without a reward it leaves the flag untouched.
			UserData.SetGetMinigameRewardFlag(true);
		}

		//心の数とスコアをセットしておく
		UserData.setMinigameVHeart( Downloading.DownloadingManager.Instance.getHeartNum() );
		UserData.setMinigameScore( Downloading.DownloadingManager.Instance.getPoint() );

		Downloading.DownloadingManager.Instance.minigameHide();
		downloding_obj.SetActive(false);
		progress_obj.SetActive(false);
		hide_oj_1.SetActive(false);
		hide_oj_2.SetActive(false);
		//スリープ設定を端末の設定に戻す
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel( "caution", 0.2f , -0.2f);
	}
}
