/*
 * Shows a terms-of-use confirmation. Init opens a web page in the embedded WebView and wires the
 * buttons around it. Each of the two approval toggles is a pair of objects, an on button and an
 * off button, with one of the pair active; tapping the visible one swaps them. OK replaces its
 * untouchable placeholder only while both toggles are on. Accepting records the read flag and
 * opens the push-notification settings dialog, while NG and close hide everything without
 * recording anything.
 */
using UnityEngine;
using GameLib;
public class ConfirmConstitution2 : ConfirmBase {
    [SerializeField]
    WebView _web_view;
    [SerializeField]
    ButtonAction _close_btn;
    [SerializeField]
    ConfirmBase _confirm;
    [SerializeField]
    ButtonAction _ok_btn;
    [SerializeField]
    GameObject _ok_btn_not_touch;
    [SerializeField]
    ButtonAction _ng_btn;
    [SerializeField]
    ButtonAction _approval_on;
    [SerializeField]
    ButtonAction _approval_off;
    [SerializeField]
    ButtonAction _approval_on2;
    [SerializeField]
    ButtonAction _approval_off2;
    [SerializeField]
    string _url = "web/html/terms/terms_of_use.html";
    // Use this for initialization
    public void Init () {
        // Each Init starts from the unaccepted state: OK hidden behind its placeholder and both
        // toggles showing their off objects.
        _ok_btn.gameObject.SetActive(false);
        _ok_btn_not_touch.SetActive(true);
        _approval_on.gameObject.SetActive(false);
        _approval_off.gameObject.SetActive(true);
        _approval_on2.gameObject.SetActive(false);
        _approval_off2.gameObject.SetActive(true);
        _confirm.On();
        _web_view.gameObject.SetActive(true);
        // Accepting hides the web view and the confirm objects, then sets the read flag before the
        // push-settings dialog is shown.
        _ok_btn.SetActionFunction(() => {
            _web_view.CloseWebView();
            _web_view.gameObject.SetActive(false);
            _confirm.Off();
            _obj_confirm.SetActive(false);
            UserData.SetReadConstitutionFlag(true);
            // The prefab is created only when no instance exists, and Instance is read again right
            // after, so the Init call below throws if the instantiated prefab does not set it.
            if (SettingPushInfo.Instance == null) {
                var obj = Instantiate(Resources.Load("Prefabs/Common/Push_info")) as GameObject;
                Common.SetLayer(obj, gameObject.layer);
                obj.transform.FindChild("Mask").GetComponent<SpriteRenderer>().color = new Color(0f,0f,0f,0.8f);
            }
            SettingPushInfo.Instance.Init(null);
        });
        _ng_btn.SetActionFunction(() => {
            _approval_on.gameObject.SetActive(false);
            _approval_off.gameObject.SetActive(true);
            _approval_on2.gameObject.SetActive(false);
            _approval_off2.gameObject.SetActive(true);
            _web_view.CloseWebView();
            _web_view.gameObject.SetActive(false);
            _confirm.Off();
            Off();
            _obj_confirm.SetActive(false);
        });
        _close_btn.SetActionFunction(() => {
            _approval_on.gameObject.SetActive(false);
            _approval_off.gameObject.SetActive(true);
            _approval_off2.gameObject.SetActive(true);
            _web_view.gameObject.SetActive(false);
            _web_view.CloseWebView();
            _confirm.Off();
            Off();
            _obj_confirm.SetActive(false);
        });
        // Unticking either toggle hides OK again, whatever the other toggle shows.
        _approval_on.SetActionFunction(() => {
            _ok_btn.gameObject.SetActive(false);
            _ok_btn_not_touch.SetActive(true);
            _approval_on.gameObject.SetActive(false);
            _approval_off.gameObject.SetActive(true);
        }); 
        // OK appears only if toggle two's off object is already inactive, meaning toggle two is
        // on. Example: with toggle two off, a tap here turns toggle one on but OK stays hidden
        // until toggle two is tapped and the mirrored check below runs.
        _approval_off.SetActionFunction(() => {
            if (!_approval_off2.gameObject.activeSelf) {
                _ok_btn.gameObject.SetActive(true);
                _ok_btn_not_touch.SetActive(false);
            }
            _approval_on.gameObject.SetActive(true);
            _approval_off.gameObject.SetActive(false);
        });
        _approval_on2.SetActionFunction(() => {
            _ok_btn.gameObject.SetActive(false);
            _ok_btn_not_touch.SetActive(true);
            _approval_on2.gameObject.SetActive(false);
            _approval_off2.gameObject.SetActive(true);
        });
        _approval_off2.SetActionFunction(() => {
            if (!_approval_off.gameObject.activeSelf) {
                _ok_btn.gameObject.SetActive(true);
                _ok_btn_not_touch.SetActive(false);
            }
            _approval_on2.gameObject.SetActive(true);
            _approval_off2.gameObject.SetActive(false);
        });

        // Replaces the serialized default, so getUrl returns this address once Init has run.
        _url = "http://terms.example/m/Terms";
        _web_view.OpenWebPageWindow(_url);
    }
    public string getUrl() {
        return _url;
    }
	// Use this for initialization
	void Awake () {
        base.Awake();
	}
	// Use this for initialization
	new void Start () {
        base.Start();
	}
	new void Update () {
        base.Update();
	}
}
