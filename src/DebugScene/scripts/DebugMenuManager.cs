/*
 * Keeps a debug menu panel hidden and lets the menu's own button toggle it, except in the "debug"
 * scene. A second button closes the panel and moves to the "debug" scene through FadeManager.
 * Awake calls the base lifecycle method before setting up the handlers.
 */
using UnityEngine;


public class DebugMenuManager : ButtonAction
{
    [SerializeField]
    private GameObject _obj_back;           
    [SerializeField]
    private ButtonAction _button_debug;     // デバッグボタン

    private void Awake()
    {
        base.Awake ();

        // The panel starts hidden whatever state the scene saved it in.
        _obj_back.SetActive(false);

        SetDecisionState(State.NONE);
        SetActionFunction(() =>
        {
            // The toggle is ignored while the debug scene is already loaded.
            if (Application.loadedLevelName != "debug")
            {
                ChangeActive(!_obj_back.activeSelf);
            }
        });

        _button_debug.SetDecisionState(State.NONE);
        _button_debug.SetActionFunction(() =>
        {
            // The panel is hidden before the fade starts, so it is not left open across the scene
            // change.
            ChangeActive(false);
            SingletonMonoBehaviour2<FadeManager>.GetInstance().LoadLevel("debug", 0.2f, -0.2f);
        });
    }

    /*
     * @fn メニューのアクティブ状態の切り替え
     * @param a_active アクティブ状態
     * */
    private void ChangeActive(bool a_active)
    {
        _obj_back.SetActive(a_active);
    }

    // Use this for initialization
    private void Start()
    {
        base.Start ();
    }

    // Update is called once per frame
    private void Update()
    {
        base.Update();
    }

}
