/*
 * A dialog that lets the user switch two on/off options, draw mode and sound mode, and then
 * confirm. Init reads the saved values from local data and copies them into the
 * LightSettingManager as its working values. It marks the matching button of each pair and wires
 * every button so that a click updates the manager and moves the "selected" marker. The OK button
 * decides what happens next from the current scene name. Init must run before the buttons are
 * usable, because their actions are only set here.
 */
using UnityEngine;

public class DialogLightSettingWindow : ConfirmBase {

	[SerializeField]
	private ButtonAction _btnOk;
	[SerializeField]
	private ButtonAction _drowBtnOn;
	[SerializeField]
	private ButtonAction _drowBtnOff;
	[SerializeField]
	private ButtonAction _soundBtnOn;
	[SerializeField]
	private ButtonAction _soundBtnOff;
	private LightSettingManager _parentMgr;

	public void Init (LightSettingManager mgr) {
		_parentMgr = mgr;
		bool now_drow_mode = GameLib.GameMgr.GetInstance().Loacl_data._league_light_draw_mode;
		bool now_sound_mode = GameLib.GameMgr.GetInstance().Loacl_data._league_light_sound_mode;
		// Seeding the manager with the stored values means that pressing OK without touching any
		// button saves the same values back, not stale working values.
		_parentMgr.SetDrawMode (now_drow_mode);
		_parentMgr.SetSoundMode (now_sound_mode);
		SetBtnState (_drowBtnOn.gameObject, _drowBtnOff.gameObject, now_drow_mode);
		_drowBtnOn.SetActionFunction(() => {
			_parentMgr.SetDrawMode (true);
			SetBtnState (_drowBtnOn.gameObject, _drowBtnOff.gameObject, true);
		});
		_drowBtnOff.SetActionFunction(() => {
			_parentMgr.SetDrawMode (false);
			SetBtnState (_drowBtnOn.gameObject, _drowBtnOff.gameObject, false);
		});

		SetBtnState (_soundBtnOn.gameObject, _soundBtnOff.gameObject, now_sound_mode);
		_soundBtnOn.SetActionFunction(() => {
			_parentMgr.SetSoundMode (true);
			SetBtnState (_soundBtnOn.gameObject, _soundBtnOff.gameObject, true);
		});
		_soundBtnOff.SetActionFunction(() => {
			_parentMgr.SetSoundMode (false);
			SetBtnState (_soundBtnOn.gameObject, _soundBtnOff.gameObject, false);
		});

		// On the "title" scene the values are saved at once and the "changed" dialog follows. On
		// any other scene nothing is saved here; only the go-to-title confirmation is opened.
		_btnOk.SetActionFunction(() => {
			string sceneName = Application.loadedLevelName;
			if(sceneName == "title") {
				// タイトル画面なら確認画面なしで
				_parentMgr.SaveLocalSettingData();
				_parentMgr.OpenConfirm(LightSettingManager.CONFIRM_TYPE.CHANGED);
			} else {
				// その他の画面なのでタイトルに戻る確認画面が必要
				_parentMgr.OpenConfirm(LightSettingManager.CONFIRM_TYPE.GOTITLE);
			}
		});
	}

	/// <summary>
	/// Expects each button object to have a child reachable by the path "selected". With the flag
	/// true, the marker under the on button is shown and the one under the off button is hidden;
	/// with false it is the reverse. Exactly one marker of the pair stays visible.
	/// </summary>
	public void SetBtnState(GameObject btn_on_obj, GameObject btn_off_obj, bool light_draw_flg)
	{
		if (light_draw_flg) {
			GameObject go_selected_on = Common.GetFindGameObj_formPath(btn_on_obj, "selected");
			go_selected_on.SetActive(true);


			GameObject go_selected_off = Common.GetFindGameObj_formPath(btn_off_obj, "selected");
			go_selected_off.SetActive(false);
		} else {
			GameObject go_selected_on = Common.GetFindGameObj_formPath(btn_on_obj, "selected");
			go_selected_on.SetActive(false);
			
			
			GameObject go_selected_off = Common.GetFindGameObj_formPath(btn_off_obj, "selected");
			go_selected_off.SetActive(true);
		}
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
