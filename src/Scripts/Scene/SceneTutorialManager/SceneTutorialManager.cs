/*
 * Decides whether the current scene has a tutorial step the player has not yet seen, loads that
 * step's script, runs it and saves the progress. Initialize reads a local list of step numbers
 * grouped by scene. ShowSceneTutorial or ShowSceneTutorialMidstream compares those numbers with
 * the saved progress, stores the chosen number and scene name, and starts an asynchronous load.
 * Callers poll IsTutorialFileLoadEnd, then call StartSceneTutorial, then call UpdateSceneTutorial
 * until it returns true.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class SceneTutorialManager : Singleton<SceneTutorialManager> {

	/// <summary>
	/// For each scene, the keys num_0, num_1 and so on hold step numbers in file order, and an
	/// optional owner_lv key holds a condition.
	/// </summary>
	private Dictionary<string, Dictionary<string, object>> _sceneList;		// key:要素名  value:数字
	private Dictionary<string, object> _dataList;                           // key:要素名  value:数字
	private int _scene_num = -1;
	private string _sceneName = string.Empty;
	private string _tutorialString;
	private bool _isLoadEnd;
	private bool _isHaveTutorial;
	private bool _updateFlg;
	private bool _midStreamFlg;

	private GameObject _tutorialMainObj;
	private TutorialMain _tutorialMain;
	/// <summary>
	/// Setting this has no effect while no tutorial is running.
	/// </summary>
	public bool IsTutorialStop {
		set {
			if (_tutorialMain != null)  {
				_tutorialMain.IsTutorialStop = value;
			}
		}
	}

	public bool isTutorialObject {
		get {
			if (_tutorialMainObj != null)  {
				return true;
			}
			return false;
		}
	}

    public enum TERM_TYPE {
        OWNER_LEVEL,
        MAX_NUM
    }

    public void Initialize () {
		string filepath = Common.GetLocalInstallFilePath("tutorial/setting_list");
		string listStr = TextUtil.LoadTextFile(filepath);
		JsonData jd = JsonMapper.ToObject(listStr);
		_dataList = Common.JsonData2DictionaryEx(jd);

		_sceneList = new Dictionary<string, Dictionary<string, object>>();
		Dictionary<string, object> dic = new Dictionary<string, object>();
		int m = 0;
		string sceneTmp = string.Empty;
		// Entries are read by the keys "0", "1" and so on up to the count, and consecutive entries
		// for the same scene share one dictionary. For example, A:1, A:3, B:2 gives A {num_0:1,
		// num_1:3} and B {num_0:2}. If A appears again after B, a new dictionary replaces A's
		// earlier one.
		for (int n=0; n<_dataList.Count; ++n) {
			Dictionary<string, object> data = (Dictionary<string, object>)_dataList[n.ToString()];
			string sceneName = (string)data["scene"];
			int val = (int)data["num"];
			if (sceneTmp == string.Empty || sceneTmp == sceneName) {
				dic["num_"+m] = val;
				++m;
			}
			else {
				m = 0;
				dic = new Dictionary<string, object>();
				dic["num_"+m] = val;
				++m;
			}
			sceneTmp = sceneName;
			_sceneList[sceneName] = dic;
			// 条件が並列時用（オーナー？）
			if (data.ContainsKey("owner_lv")) {
				_sceneList[sceneName].Add("owner_lv", data["owner_lv"]);
			}
		}
		_isLoadEnd = true;
		_tutorialString = string.Empty;
	}

	private bool isInitialized() {
		return (this._sceneList == null) ? false : true;
	}

	/**
	 * シーンからチュートリアルチェック
	 * ※あるシーンからあるシーンの番号はファイルで
	 * @return bool true:ファイルあり false:なし
	 */
	private bool CheckSceneHaveTutorial(string sceneName) {
		// あるか
		if (_sceneList.ContainsKey( sceneName )) {
			GameLib.GameMgr gameMgr = GameLib.GameMgr.GetInstance();
			int num = gameMgr.GetTutorialSceneNum(sceneName);
			Dictionary<string, object> data = _sceneList[ sceneName ];
            int n = 0;
            // Keys are walked by count, not by name, so the owner_lv key only adds an extra pass
            // whose lookup misses. The first step number above the saved progress wins: with saved
            // progress 1 and steps 1, 3, 5, the result is 3.
            foreach (string dataInfoKey in data.Keys) {
                if (data.ContainsKey("num_" + n)) {
                    int dataNum = (int)data[ "num_" + n ];
                    if (num < dataNum) {
                        SetUpdateSceneNum(dataNum);
                        SetUpdateSceneName(sceneName);
                        _isHaveTutorial = true;
				        return true;
				    }
				}
                ++n;
			}
		}
		_isHaveTutorial = false ;
		return false;
	}
    
    private bool CheckTutorialTerm(string sceneName) {
        bool ret = false;
        Dictionary<string, object> data = _sceneList[sceneName];
        if (data.ContainsKey("owner_lv")) {
            int check_level = (int)data["owner_lv"];
            int now_level = UserData.GetOwnerLv();
            // The owner level must be at least owner_lv, and scenes without that key always pass.
            if (check_level <= now_level) {
                ret = true;
            }
        } else {
            ret = true;
        }

        return ret;
    }


	/**
	 * ファイルから全てのシーンのチュートリアルの情報を読み込む
	 * @param string シーン名
	 */
	public void LoadTutorialFile(string sceneName) {
		
		// The file name joins the scene name and the step chosen by CheckSceneHaveTutorial, for
		// example <scene>_3, so that check must run first.
		string url = Common.GetTargetDataServerURL(string.Format("tutorial/{0}_{1}", sceneName, _scene_num));
		_isLoadEnd = false;
		DataLoaderMgr.GetInstance().requestLoad(
			DataLoaderMgr.DL_TYPE.TUTORIAL_SETTING
			,url
			,sceneName
			,onEndLoad
			);
	}
	// Ｃシャープの真似～
	public bool IsSceneHaveTutorial {
		get {
			return _isHaveTutorial;
		}
	}

	public bool IsTutorialFileLoadEnd() {
		return _isLoadEnd;
	}
	// callback
	private void onEndLoad(bool isSuccess, int type, string url, object loadingData, object cbParam)
	{
		// On failure the pending step is dropped, so UpdateSceneTutorial will not save progress,
		// and the load is still marked as ended.
		if (isSuccess) {
			_tutorialString = (string)loadingData;
		}
		else {
			_tutorialString = string.Empty;
			_isHaveTutorial = false;
			_updateFlg = false;
		}
		_isLoadEnd = true;
	}


	/**
	 * シーンごとにチュートリアル起動メソッド
	 * @return true:起動成功 false:ファイルなしなど
	 */
	public bool ShowSceneTutorial() {
		string sceneName = Application.loadedLevelName;
		SceneTutorialManager tutorialManager = Singleton<SceneTutorialManager>.GetInstance();
		if ( !tutorialManager.isInitialized() ) {
			return false;
		}

		_updateFlg = false;
		// シーンにチュートリアルあり
		if(tutorialManager.CheckSceneHaveTutorial( sceneName )) {
			_updateFlg = true;
			// ファイルコールバック
			LoadTutorialFile(sceneName);
			return true;
		}
		return false;
	}

	/**
	 * シーンごとにチュートリアル起動メソッド
	 * @return true:起動成功 false:ファイルなしなど
	 */
	public bool ShowSceneTutorialMidstream() {
		// This variant looks up a separate entry named after the scene with a _midstream suffix,
		// and it also raises the midstream flag.
		string sceneName = Application.loadedLevelName+"_midstream";
		SceneTutorialManager tutorialManager = Singleton<SceneTutorialManager>.GetInstance();
		if ( !tutorialManager.isInitialized() ) {
			return false;
		}

        _updateFlg = false;
        _midStreamFlg = false;
		// シーンにチュートリアルあり
		if(tutorialManager.CheckSceneHaveTutorial( sceneName )) {
			_updateFlg = true;
            _midStreamFlg = true;
			// ファイルコールバック
			LoadTutorialFile(sceneName);
			return true;
		}
		return false;
	}

	// 保持しているチュートリアルリスト情報
	public Dictionary<string, Dictionary<string, object>> GetSceneList() {
		return _sceneList;
	}

    public bool GetMidStreamFlg() {
        return _midStreamFlg;
    }
    
    public void SetMidStreamFlg(bool flg) {
        _midStreamFlg = flg;
    }

	public bool GetUpdateFlg() {
		return _updateFlg;
	}

    public void SetUpdateFlg(bool flg) {
        _updateFlg = flg;
    }

	// 保持シーン番号
	public int GetUpdateSceneNum() {
		return _scene_num;
	}
    
    public void SetUpdateSceneNum(int num) {
        _scene_num = num;
    }

	// 保持シーン名
	public string GetUpdateSceneName() {
		return _sceneName;
	}

    public void SetUpdateSceneName(string name) {
        _sceneName = name;
    }

    public void StartSceneTutorial() {
		_tutorialMainObj = Instantiate(Resources.Load("Prefabs/Tutorial/TutorialMain")) as GameObject;
		_tutorialMain = _tutorialMainObj.GetComponent<TutorialMain>();
		// _tutorialString is empty until a load succeeds, so this call should come after
		// IsTutorialFileLoadEnd returns true.
		_tutorialMain.SetData(_tutorialString);
		UpdateSceneTutorial();
	}

	public bool UpdateSceneTutorial() {
		if (_tutorialMain != null && _tutorialMain.UpdateTutorial()) {
			GameLib.GameMgr gameMgr = GameLib.GameMgr.GetInstance();
			string sceneName = _sceneName;
			// When no scene name is stored, progress is saved under the loaded level instead.
			if (sceneName == string.Empty) {
				sceneName = Application.loadedLevelName;
			}
            // Progress advances only for a step chosen by a Show method whose load succeeded, and
            // only when the owner level condition is met.
            if (_updateFlg && CheckTutorialTerm(sceneName)) {
				gameMgr.SetTutorialSceneNum( sceneName, _scene_num );
			}
            // Clearing the references makes isTutorialObject false, and later calls then return
            // false without doing anything.
            Destroy(_tutorialMainObj);
            _tutorialMainObj = null;
			_tutorialMain = null;
			return true;
		}

		return false;
	}
}
