/*
 * A singleton that owns three dialogs (setting, go-to-title, changed) and the working values of
 * the two light flags. Open instantiates the dialog prefab only on its first call and keeps it in
 * a static field; later calls just reopen the setting dialog. OpenConfirm shows one dialog and
 * hides the other two, first calling Init on the one shown. SaveLocalSettingData is the only place
 * where the working flags reach local data.
 */
using UnityEngine;

public class LightSettingManager : SingletonMonoBehaviour<LightSettingManager>
{

	[SerializeField]
	private DialogLightSettingWindow _confirmSetting;

	[SerializeField]
	private DialogGoTitleWindow _confirmGoTitle;

	[SerializeField]
	private DialogSettingChangeWindow _confirmChanged;

	private bool _LightDrawMode;

	private bool _LightSoundMode;

	private static GameObject _objManager = null;

	public static void Open (bool a_load = false)
	{
		// The static reference outlives scene code that calls Open, so a second Open never creates
		// a second prefab copy.
		if (_objManager == null) {
			_objManager = Instantiate (Resources.Load ("Prefabs/Other/DialogLightSetting")) as GameObject;
			Instance.Init (a_load);
		} else {
			Instance.OpenConfirm (LightSettingManager.CONFIRM_TYPE.SETTING);
		}
	}

	public void Init (bool a_load)
	{
		_confirmSetting.Off ();
		_confirmGoTitle.Off ();
		_confirmChanged.Off ();
		
		// With a_load true only GetData runs, and its body is empty, so no dialog is shown and the
		// object's active state is left as it is.
		if (a_load) {
			GetData ();
		} else {
			this.gameObject.SetActive (true);
			OpenConfirm (LightSettingManager.CONFIRM_TYPE.SETTING);
		}
	}

	public void GetData ()
	{
	}

	public bool GetDrawMode() {
		return _LightDrawMode;
	}

	public void SetDrawMode(bool draw_dome) {
		_LightDrawMode = draw_dome;
	}

	public bool GetSoundMode() {
		return _LightSoundMode;
	}
	
	public void SetSoundMode(bool sound_mode) {
		_LightSoundMode = sound_mode;
	}

	public void SaveLocalSettingData() {
		// The flags are written before Save so that the saved file holds the new values. The file
		// list is flagged for a forced update only afterwards.
		GameLib.GameMgr.GetInstance().Loacl_data._league_light_draw_mode = _LightDrawMode;
		GameLib.GameMgr.GetInstance().Loacl_data._league_light_sound_mode = _LightSoundMode;
		GameLib.GameMgr.GetInstance().Loacl_data.Save( );
		GameLib.FileListNoFile a = GameLib.FileListNoFile.GetInstance( );
		a.SetForceFileUpdate( );
	}

	public enum CONFIRM_TYPE
	{
		SETTING,
		GOTITLE,
		CHANGED
	}

	/// <summary>
	/// Every case calls Init before On, so the shown dialog's buttons are rewired each time. For
	/// SETTING this also rereads the stored flags, which drops any toggles that were not saved.
	/// </summary>
	public void OpenConfirm (CONFIRM_TYPE type)
	{
		switch (type) {
		case CONFIRM_TYPE.SETTING:
			_confirmSetting.Init (this);
			_confirmSetting.On ();
			_confirmGoTitle.Off ();
			_confirmChanged.Off ();
			break;
			
		case CONFIRM_TYPE.GOTITLE:
			_confirmGoTitle.Init (this);
			_confirmSetting.Off ();
			_confirmGoTitle.On ();
			_confirmChanged.Off ();
			break;
		case CONFIRM_TYPE.CHANGED:
			_confirmChanged.Init (this);
			_confirmSetting.Off ();
			_confirmGoTitle.Off ();
			_confirmChanged.On ();
			break;
		default:
			break;
		}
	}
}
