/*
 * Plays a touch effect at the pointer position, except in the scenes listed in scene. Init must
 * run first so that the animation-finish callback hides the object again.
 */
using UnityEngine;

public class TouchManager : MonoBehaviour {
    [SerializeField] private GameObject _obj_touch = null;

    [SerializeField] private AnimationCallback _anim = null;

    readonly string[] scene = new string[] { "_common", "debug" };

    public void Init() {
    	_anim.SetCallbackAnimationFinish (delegate {
    		// アニメーションが終わったら消す
    		_obj_touch.SetActive (false);
        });
        _obj_touch.SetActive(false);
    }

    public void Touch() {
        // 全体で共有するシーンでは表示させない
        if (System.Array.IndexOf(scene, Application.loadedLevelName) != -1)
            return;

        // マウスの位置にタッチアニメーションオブジェクトを移動させる
        _obj_touch.transform.localPosition = Common.GetMousePosition(null);

        // 一度消してアニメーションさせる
        _obj_touch.SetActive( false );
        // Switching the object off and then on restarts the animation even while a previous touch
        // is still showing.
        _obj_touch.SetActive( true );
    }
}
