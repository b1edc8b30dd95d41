/*
 * A dialog shown after the light settings were saved. Once Init has wired its OK button, that
 * button either fades to the "downloading" scene or, when the serialized _downLoadFlg is false,
 * deactivates the whole manager object.
 */
using UnityEngine;

public class DialogSettingChangeWindow : ConfirmBase {

	[SerializeField]
	private ButtonAction _btnOk;
	[SerializeField]
	private bool _downLoadFlg;
	private LightSettingManager _parentMgr;
	
	public void Init (LightSettingManager mgr) {
		_parentMgr = mgr;

		_btnOk.SetActionFunction(() => {
			if(_downLoadFlg) {
				SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel("downloading", 0.2f, -0.2f);
			} else {
				_parentMgr.gameObject.SetActive(false);
			}
		});
	}
	
	
	// Use this for initialization
	void Awake () {
		base.Awake();
	}
	void Start () {
		base.Start ();
	}
	
	// Update is called once per frame
	void Update () {
		base.Update ();
	}
}
