/*
 * Base class for scene controllers. Update runs a state machine that waits for game startup and
 * then calls the virtual hooks in a fixed order; each wait is gated by a check that subclasses can
 * override, and in UPDATE the per-frame hooks run. An end request made in any earlier state jumps
 * to the end sequence, which again waits on overridable checks before DestoryScene. Load tasks
 * registered with SetLoadTask hold back the second start step until every task reports done.
 */
using UnityEngine;
using GameLib;

/// <summary>
/// 各シーンの管理クラスの基底
/// Awake → Start(Init) → ゲームの起動(インストール・ログイン)待ち → InitScene → StartScene
/// → InitScene_Step2 → StartScene_Step2 → Preparation → 更新(UpdateAfter)
/// FadeManager から終了を求められたら StartPreEndScene → StartEndScene → DestoryScene
/// </summary>
public class CommonManager : MonoBehaviour
{
	public enum CHALLENGE_TYPE
	{
		CHALLENGE = 1,
		VENUS_CHALLENGE = 2,
	}

	private enum STATE
	{
		WAIT_STARTUP,
		WAIT_START,
		WAIT_START_STEP2,
		UPDATE,
		WAIT_PRE_END,
		WAIT_END,
		END,
	}

	/// <summary>
	/// Set in Awake, so the most recently awakened manager is the one returned; nothing here clears
	/// it.
	/// </summary>
	private static CommonManager _instance;

	// 背景
	[SerializeField] protected BGFromAssetBundle[] _bgAry;
	// シーン開始時に流すBGM
	[SerializeField] protected string _play_bgm;
	// 起動時にインストール・ログインを行うか (シーンの設定)
	[SerializeField] protected bool _is_install = true;
	[SerializeField] protected bool _is_check_login = true;

	private STATE _state = STATE.WAIT_STARTUP;
	private bool _is_end_request;
	private bool _is_scene_tutorial;
	// シーン名の%以降 (例 "%0%1")
	private string _param_all_str = "";
	private string[] _param_ary = new string[0];
	// 読み込みの作業（名前 → 終わったか）。全部終わるまで開始しない
	private System.Collections.Generic.Dictionary<string, bool> _load_task = new System.Collections.Generic.Dictionary<string, bool>();

	public static CommonManager Instance { get { return _instance; } }

	public void Awake()
	{
		AwakeBefore();
		_instance = this;

		// Parameters are read only when the text before '%' equals the loaded scene name, e.g.
		// "Shop%2%5" in scene Shop gives "%2%5" and {"2","5"}. A name without '%' or with a
		// different scene leaves both empty.
		string scene_name = FadeManager.Instance.getSceneNext();
		int idx = scene_name.IndexOf('%');
		if (idx >= 0 && scene_name.Substring(0, idx) == Application.loadedLevelName) {
			_param_all_str = scene_name.Substring(idx);
			_param_ary = _param_all_str.Substring(1).Split('%');
		}

		// With no backgrounds assigned, one empty child named BG is created, so LoadBGAsset and
		// SetupBG always have a target.
		if (_bgAry == null || _bgAry.Length == 0) {
			GameObject bg_obj = new GameObject("BG");
			bg_obj.transform.SetParent(transform, false);
			_bgAry = new BGFromAssetBundle[] { bg_obj.AddComponent<BGFromAssetBundle>() };
		}
		AwakeAfter();
	}

	public void Start()
	{
		StartBefore();
		Init();
		GameMgr.GetInstance().SetActiveCommonMgr(this);
		GameMgr.GetInstance().StartupScene(this);
		StartAfter();
	}

	public void Update()
	{
		// This check runs before the switch, so an end request skips any remaining start steps.
		// States compare by declaration order, so the request is applied only once.
		if (_is_end_request && _state < STATE.WAIT_PRE_END) {
			_state = STATE.WAIT_PRE_END;
			StartPreEndScene();
		}
		switch (_state) {
		case STATE.WAIT_STARTUP:
			if (GameMgr.GetInstance().IsStartupGame()) {
				Singleton<SceneTutorialManager>.GetInstance().ShowSceneTutorial();
				InitScene();
				_state = STATE.WAIT_START;
			}
			break;
		case STATE.WAIT_START:
			if (IsStartSceneOK()) {
				StartScene();
				InitScene_Step2();
				_state = STATE.WAIT_START_STEP2;
			}
			break;
		case STATE.WAIT_START_STEP2:
			// A task registered as false blocks this step until it is set to true. When no task is
			// registered, nothing blocks.
			if (IsStartSceneOK_Step2() && !_load_task.ContainsValue(false)) {
				StartScene_Step2();
				Preparation();
				PreparationLast();
				Ready();
				// BGM starts only after Ready, and only when a name is set.
				if (!string.IsNullOrEmpty(_play_bgm)) {
					AudioManager.PlayBgm(_play_bgm);
				}
				_state = STATE.UPDATE;
			}
			break;
		case STATE.UPDATE:
			UpdateSceneTutorial();
			UpdateBefore();
			UpdateAfter();
			UpdateTapJoy();
			break;
		case STATE.WAIT_PRE_END:
			if (IsPreEndSceneOK()) {
				StartEndScene();
				_state = STATE.WAIT_END;
			}
			break;
		case STATE.WAIT_END:
			if (IsEndSceneOK()) {
				DestoryScene();
				_state = STATE.END;
			}
			break;
		}
	}

	/// <summary>
	/// シーンのチュートリアル（読み込み終えたら始め、終わったら EndSceneTutorial を呼ぶ。1シーンに1回）
	/// </summary>
	private void UpdateSceneTutorial()
	{
		SceneTutorialManager tutorial = Singleton<SceneTutorialManager>.GetInstance();
		// The tutorial starts at most once per instance, and only after the manager reports a
		// tutorial for this scene, a set update flag and a loaded file.
		if (!_is_scene_tutorial) {
			if (!tutorial.IsSceneHaveTutorial || !tutorial.GetUpdateFlg() || !tutorial.IsTutorialFileLoadEnd()) {
				return;
			}
			_is_scene_tutorial = true;
			tutorial.StartSceneTutorial();
		} else if (!tutorial.isTutorialObject || !tutorial.UpdateSceneTutorial()) {
			return;
		}
		// The scene waits while the tutorial object exists. Once it is gone, the update flag is
		// cleared and EndSceneTutorial receives the scene name and number.
		if (tutorial.isTutorialObject) {
			return;
		}
		tutorial.SetUpdateFlg(false);
		EndSceneTutorial(tutorial.GetUpdateSceneName(), tutorial.GetUpdateSceneNum());
	}

	/// <summary>
	/// シーンの終了を求める (FadeManager から)
	/// </summary>
	internal void RequestEndScene() { _is_end_request = true; }
	internal bool IsEndScene() { return _state == STATE.END; }
	internal bool IsUpdateScene() { return _state == STATE.UPDATE; }

	/// <summary>
	/// 読み込みの作業が終わったかを設定する
	/// </summary>
	public void SetLoadTask(string a_name, bool a_is_end) { _load_task[a_name] = a_is_end; }

	public bool IsInstall() { return _is_install; }
	public bool IsCheckLogin() { return _is_check_login; }

	public int GetUserId() { return UserData.GetUserId(); }

	//--------------------------------------------------------------
	// シーン名のパラメータ (シーン名の%以降)
	public int GetParamNum() { return _param_ary.Length; }

	public int GetParamInt(int a_index, int a_default = 0)
	{
		int val;
		// An out-of-range or non-numeric parameter returns the default, e.g. index 2 of {"2","5"}
		// gives a_default.
		if (a_index < _param_ary.Length && int.TryParse(_param_ary[a_index], out val)) {
			return val;
		}
		return a_default;
	}

	public string GetParamAllStr() { return _param_all_str; }

	//--------------------------------------------------------------
	// 背景
	public void LoadBGAsset(string a_key)
	{
		foreach (BGFromAssetBundle bg in _bgAry) {
			bg.LoadAsset(a_key, this);
		}
	}

	public void SetupBG()
	{
		foreach (BGFromAssetBundle bg in _bgAry) {
			bg.Setup();
		}
	}

	//--------------------------------------------------------------
	// 派生クラスで実装する各段階の処理
	public virtual void AwakeBefore() { }
	public virtual void AwakeAfter() { }
	public virtual void StartBefore() { }
	public virtual void Init() { }
	public virtual void StartAfter() { }
	public virtual void InitScene() { }
	public virtual bool IsStartSceneOK() { return true; }
	public virtual void StartScene() { }
	public virtual void InitScene_Step2() { }
	public virtual bool IsStartSceneOK_Step2() { return true; }
	public virtual void StartScene_Step2() { }
	public virtual void Preparation() { }
	public virtual void PreparationLast() { }
	public virtual void Ready() { }
	public virtual void UpdateBefore() { }
	public virtual void UpdateAfter() { }
	public virtual void UpdateTapJoy() { }
	protected virtual void StartPreEndScene() { }
	public virtual bool IsPreEndSceneOK() { return true; }
	public virtual void StartEndScene() { }
	public virtual bool IsEndSceneOK() { return true; }
	public virtual void DestoryScene() { }
	public virtual void EndSceneTutorial(string a_scene_name, int a_scene_num) { }
}
