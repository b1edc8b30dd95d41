/*
 * Shows the push notification setting next to a label and flips it with a "go" button. Turning it
 * on also calls StartPushNotification on the same manager. Turning it off only changes the
 * setting, and nothing else is called here.
 */
using UnityEngine;

public class DebugNotification : DebugInputBase
{
    [SerializeField]
    private string _labelText = string.Empty;
    [SerializeField]
    private int _labelLabelWidth = 350;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnGUI()
    {
        //ラベル表示
        GUIStyle style = new GUIStyle();
        style.fontSize = (int)(40 * SingletonMonoBehaviour<GUIScaler>.Instance.GetScaleRate());
        style.normal.textColor = Color.white;
        int x = _x;
        int y = _y;
        Rect position = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(x, y + 2, _labelLabelWidth, 30);
        // The current setting is appended to the label text, so the label shows True or False as
        // the value changes.
        GUI.Label(position, _labelText + Singleton<PushNotificationManager>.GetInstance().UserNotificationSetting.ToString(), style);

        x += _labelLabelWidth;

        int button_width = 120;
        // The button sits 30 units past the end of the label. With the default width of 350 that
        // is x = _x + 380.
        Rect position1 = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(x + 30, _y, button_width, 120);
        if (GUI.Button(position1, "go"))
        {
            Singleton<PushNotificationManager>.GetInstance().UserNotificationSetting = !Singleton<PushNotificationManager>.GetInstance().UserNotificationSetting;
            // The value is read again after the toggle, so only a change from off to on starts
            // notifications.
            if (Singleton<PushNotificationManager>.GetInstance().UserNotificationSetting)
            {
                Singleton<PushNotificationManager>.GetInstance().StartPushNotification();
            }
        }
    }

}
