/*
 * A dialog whose button leads to the login bonus scene, plus static helpers that create and show
 * it when the next bonus date has passed.
 */
using System;
using GameLib;
using UnityEngine;

public class ConfirmLoiginBonus :  ConfirmBase
{
    [SerializeField]
    ButtonAction _button_goto;

	void Awake () {
        base.Awake();

        // 必ず一回のみ移動するのでクリックする短いタイミングの間に２回目のボタン押下を防ぐためのフラグ
        bool _isClicked = false;
        _button_goto.SetActionFunction(()=>{
            // _isClicked is a local captured by the closure, so it lives as long as the handler
            // and lets only the first tap act.
            if ( _isClicked ) return ;

            _isClicked = true;

            Off();
            // OFF後、アニメーションが終わった後に画面遷移
            SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel (
                "login_bonus", 0.2f, -0.2f );
        });
	}

    /// <summary>
    /// ログインボーナスを受け取りに行っていない場合はtrueを返す
    /// </summary>
    /// <returns></returns>
    public static bool IsShowLoginBonusNotification()
    {
        DateTime now = TimeManager.GetNowDateTime();

        // Strictly earlier: at exactly the next bonus date no notice is shown.
        if (UserData.GetNextLoginBonusDate() < now)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// まだログインボーナス受け取り画面に行ってない場合は通知させる
    /// </summary>
    public static void ShowLoginBonusNotification()
    {
        if (IsShowLoginBonusNotification())
        {
            // Awake runs during Instantiate for an active prefab, so the button is wired before On
            // is called.
            var obj = (GameObject) Instantiate(Resources.Load("Prefabs/Common/DialogDayOver"));
            var confirm = obj.GetComponent<ConfirmLoiginBonus>();
            confirm.On();
        }
    }
}
