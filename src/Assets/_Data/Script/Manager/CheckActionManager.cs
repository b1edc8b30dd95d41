/*
 * Drives a test scene for character motions through the CommonManager steps. InitScene shows the
 * loading panel and starts a coroutine that polls an HttpLoader until it finishes and then sets
 * _loaded, which opens the first gate. Step 2 loads the background and the character assets under
 * one shared key and waits for them. Then StartScene_Step2 sets up the background, places the
 * character and wires the jump and bow buttons. DestoryScene releases the character and the asset
 * group under that same key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameLib;

public class CheckActionManager : CommonManager
{
    [SerializeField]
    private NaviChara _navi_chara;
    [SerializeField]
    private ButtonAction _button_jump;
    [SerializeField]
    private ButtonAction _button_bow;
    [SerializeField]
    private ButtonAction _button_shake;

    [Header("■キャラクタID")]
    [SerializeField]
    private int _chara_id = 1;
    [Header("■衣装番号")]
    [SerializeField]
    private int _costume = 0;

    [SerializeField]
    [Header("■ジャンプ強さ")]
    private float _jump_pow = 1.0f;
    [Header("■ジャンプ時間")]
    [SerializeField]
    private float _jump_time = 0.15f;
    [Header("■ジャンプ回数")]
    [SerializeField]
    private int _jump_num = 1;

    [Header("■お辞儀強さ")]
    [SerializeField]
    private float _bow_pow = 0.75f;
    [Header("■お辞儀時間")]
    [SerializeField]
    private float _bow_time = 0.2f;
    [Header("■お辞儀回数")]
    [SerializeField]
    private int _bow_num = 1;

    /// <summary>
    /// Used only by GetDataCoroutine; its completion is the only thing that sets _loaded.
    /// </summary>
    private HttpLoader _http_loader = new HttpLoader();

    /// <summary>
    /// This flag is set once and never cleared in this class, so IsStartSceneOK stays true after
    /// the first load.
    /// </summary>
    private bool _loaded;

    public void ParamInit()
    {
        // Uses the inspector id and costume. This must run after the Step 2 loads that fetch the
        // same id and costume, which is why only StartScene_Step2 calls ParamInit.
        _navi_chara.SetChara(_chara_id, 0, _costume, StdChara.FACE.BASIC, false, false);

        // ジャンプ
        _button_jump.SetDecisionState(ButtonAction.State.NONE);
        _button_jump.SetActionFunction(() =>
        {
            // A press is ignored while a motion is still playing, so repeated taps do not stack
            // jumps.
            if (_navi_chara._chara._trans.IsMotion() == false) { _navi_chara._chara.Jump( _jump_pow, _jump_time, _jump_num ); }
        });

        // お辞儀
        _button_bow.SetDecisionState(ButtonAction.State.NONE);
        _button_bow.SetActionFunction(() =>
        {
            // Bow reuses Jump with the power negated. The default 0.75 becomes -0.75, with its own
            // time and count.
            if (_navi_chara._chara._trans.IsMotion() == false) { _navi_chara._chara.Jump( -_bow_pow, _bow_time, _bow_num ); }
        });
    }

    // ---------------------[ CommonManager Override Start ]-----------------------------------------
    private IEnumerator GetDataCoroutine()
	{
		// データ取得
        _http_loader.Startup();
        _http_loader.StartRequest();

		// 読み込み待ち
        while (_http_loader.IsCmpAll() == false) { yield return 0; }

        // This is reached only after IsCmpAll returns true; the loop above yields one frame per
        // check.
        _loaded = true;
	}

    public override void InitScene()
    {
		// ロード中パネル表示
        GameMgr.GetInstance().StartLoadingPanel();

        // コルーチンから切り離して直列処理を行う
        StartCoroutine(GetDataCoroutine());
    }

    public override bool IsStartSceneOK()
    {
        if (_loaded == true) { return true; }
        return false;
    }

    public override void StartScene()
    {
    }

    public override void InitScene_Step2()
    {
        LoadBGAsset("CheckActionManager");

        // The "CheckActionManager" key ties this load to the IsEndLoadAsset check and to
        // ReleaseAsset, so all three strings must match.
        GameAssetMgr.GetInstance().StartLoadAsset_Chara(this, _chara_id, 0, _costume, "CheckActionManager");
    }

    public override bool IsStartSceneOK_Step2()
    {
        // Both the character load and the asset group must be done before Step 2 may start.
        if (GameMgr.GetInstance().IsLoading_Chara() == true) { return false; }
        if (GameAssetMgr.GetInstance().IsEndLoadAsset("CheckActionManager") == false) { return false; }

        return true;
    }

    public override void StartScene_Step2()
    {
        SetupBG();

        // パラメータ初期化
        ParamInit();

        // The panel opened in InitScene is closed only here, after the buttons are wired.
        GameMgr.GetInstance().EndLoadingPanel();
    }

    public override void DestoryScene()
    {
        GameMgr.GetInstance().ReleaseChara();
        GameAssetMgr.GetInstance().ReleaseAsset("CheckActionManager", false);
    }
    // ---------------------[ CommonManager Override End ]-------------------------------------------
}
