/*
 * Drives the owner room scene through the CommonManager lifecycle. InitScene flags an overdue
 * login bonus and stops; otherwise it takes the first-load response from the data cache,
 * requesting it again when the cache has none or the nearest event time has passed.
 * onGetPHPResponse then starts the character, banner, background, sound and dialogue loads and
 * sets _isLoadEnd, and IsStartSceneOK holds the scene until that flag and all loaders report done.
 * StartScene handles the login bonus redirect, the scout tutorial and queued advs. DestoryScene
 * releases the key's assets, the character, the dialogue data and the sounds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using GameLib;

namespace OwnerRoom {

public class OwnerRoomManager : CommonManager {
	// アセットロードキー
	private const string ASSET_LOAD_KEY = "OwnerRoom";
	[SerializeField] RingScroll _ring_scroll;
	[SerializeField] ButtonAction[] _debug_button;
	[SerializeField] private OwnerRoomOverConfirm[] _confirm;
	/// <summary>
	/// _isGotoLoginBonus makes StartScene leave for the login bonus scene. _isLoadEnd is set once
	/// the response is handled, or straight away on that redirect, and gates IsStartSceneOK.
	/// </summary>
	private bool _isGotoLoginBonus = false;
	private bool _isLoadEnd = false;

	// サウンド
	private readonly string[] _load_se = { "se_0112" };

	[SerializeField] private OwnerRoomBehaviour _onwerRoomBh;
	[SerializeField] private ClubHouseBehaviour _club_house;

	[SerializeField] private GameObject _notice_info_obj;

    /// <summary>
    /// Each banner entry is the response dictionary itself, with end_time replaced by a DateTime
    /// and img added by onEndLoadImg once its texture loads.
    /// </summary>
    [SerializeField]
    private List<System.Collections.IDictionary>    _bannerDataList = new List<System.Collections.IDictionary>();
    [SerializeField]
    private List<System.Collections.IDictionary>    _bannerEventDataList = new List<System.Collections.IDictionary>();

	private HttpLoader _http_loader = new HttpLoader();
    private Dictionary<string, object> _ev_banner_data_list = new Dictionary<string, object>();

	/// <summary>
	/// Keeps the present box warning in UpdateAfter to one showing per scene instance.
	/// </summary>
	private bool _is_chk_warning_present = false;

	//=========================================================================
	// ローカル関数
	//=========================================================================
	// 初期化
	private IEnumerator Initialize() {
		setupBtn();

		SingletonMonoBehaviour2<FadeManager>.Instance.ResetBack();
		yield break;
	}

	private void setupBtn() {
		
	}
	
	private void setModeOnwerRoom() {
	}

	private void setModeClubHouse() {
	}

	//=========================================================================
	// publicメソッド
	//=========================================================================
	
	//-------------------------------------------------------------------------
	// シーン開始前初期化
	public override void InitScene(){
        Singleton<DataCache>.GetInstance().clearExpiredCache();

		// Tapjoy開始準備//
		AdvertiseTapjoy manager = AdvertiseTapjoy.GetInstance();
		AdvertiseTapjoy.GetInstance().CreatePlacement(AdvertiseTapjoy.PLACEMENT_TYPE.OWNER_ROOM);
		OwnerRoomTapjoyDelegate tjDelegate = new OwnerRoomTapjoyDelegate();
		tjDelegate.Init(this);
		manager.SetSceneDelegate(tjDelegate);

		// This exact string is the cache key, and sceneInitCoroutine stores the response under the
		// same string, so the two must change together.
		string url = Common.RequestDomain + "web/ownerroom/get_onwer_room_first.php";
        Dictionary<string, object> res = (Dictionary<string, object>)Singleton<DataCache>.GetInstance().getData(url);

		bool isRequest = false;

        System.DateTime now = TimeManager.GetNowDateTime();
        // An overdue login bonus skips the request entirely; _isLoadEnd is set so IsStartSceneOK
        // is not held by a response that is never fetched.
        if (UserData.GetNextLoginBonusDate() < now)
        {
            _isGotoLoginBonus = true;
			_isLoadEnd = true;
            return;
        }
        
        // 開催期間が外れていたら再リクエスト
        System.DateTime edataNextTime = Singleton<EventDataMgr>.GetInstance().GetEventNearTime();
		if(edataNextTime < now) {
			isRequest = true;
		}


		// キャッシュのデータがないときはリクエストを送る
		if(res == null) {
			isRequest = true;
		}

		// リクエスト
		if (isRequest) {
			// Started by name, so the string has to match the method name.
			StartCoroutine("sceneInitCoroutine");
		}
		else {
			onGetPHPResponse(res);
		}

	}

	// コルーチンでの初期化
	private IEnumerator sceneInitCoroutine() {
		//=============================================================
		//http通信
		Dictionary<string, object> query1 = new Dictionary<string, object>();
		
		_http_loader.Startup ();
		_http_loader.AddRequest ("php1", Common.GetWebServerURL("web/ownerroom/get_onwer_room_first.php"), query1, HttpRequest2.SIMPLE_MODE.NONE);
		_http_loader.StartRequest ();
		// Polls once per frame until the loader reports all requests complete, then waits one more
		// frame before reading the response.
		while(!_http_loader.IsCmpAll()) {
			yield return 0;
		}
		yield return 0;
		Dictionary<string, object> ret_data = _http_loader.GetResponceData("php1");

		onGetPHPResponse(ret_data);

		string phpUrl = Common.RequestDomain + "web/ownerroom/get_onwer_room_first.php";
        Singleton<DataCache>.GetInstance().addData(phpUrl, ret_data);
	}

	/// <summary>
	/// Expects the banner_data, event_banner_data and exhibition_data keys, since they are read
	/// with the Dictionary indexer, which throws on a missing key. The event_data, bg and
	/// npc_rate_data keys are optional. Every load started here is covered by the checks in
	/// IsStartSceneOK.
	/// </summary>
	private void onGetPHPResponse( Dictionary<string, object> ret_data) {
		GameMgr game_mgr = GameMgr.GetInstance();
		GameAssetMgr asset_mgr = Singleton< GameAssetMgr >.GetInstance();

		//Charaの読み込み
		StdChara.CharaDataEx data = GameMgr.GetInstance().GetCharaData_fromFavoriteDesc();
		asset_mgr.StartLoadAsset_Chara( this, data._chara_id, data._pose, data._costume, ASSET_LOAD_KEY );
		//CharaIconの読み込み
		StdChara.CharaDataEx data_rental = game_mgr.GetCharaData_fromRental();
		asset_mgr.StartLoadAsset_CharaIcon( this, data_rental._chara_id, data_rental._pose, data_rental._costume, ASSET_LOAD_KEY );
        
        //================================================
        //バナー
        System.Collections.IDictionary dic = (System.Collections.IDictionary)ret_data["banner_data"];
        _bannerDataList.Clear();
        if( dic != null )
        {
			foreach( System.Collections.DictionaryEntry pair in dic )
            {
                System.Collections.IDictionary val = (System.Collections.IDictionary) pair.Value;

                // end_time is replaced in the shared dictionary by a parsed DateTime.
                val["end_time"] = System.DateTime.Parse(val["end_time"].ToString());

                _bannerDataList.Add((System.Collections.IDictionary)val);

		        // With an integer img_id of 7, the path is banner/452x106/0007.png.
		        string urlpath = string.Format("banner/452x106/{0:d4}.png", val["img_id"]);
                string url = Common.GetDataServerURL(urlpath);
                
                // val is passed as the callback parameter, so onEndLoadImg writes the texture back
                // into this list entry.
                Singleton<DataLoaderMgr>.GetInstance().requestLoad(1, url, val, onEndLoadImg);
            }
        }
        
        //================================================
        //バナー（イベント）
        System.Collections.IDictionary enumEventBannerData = (System.Collections.IDictionary)ret_data["event_banner_data"];
        _bannerEventDataList.Clear();
        if (enumEventBannerData != null)
        {
            foreach (System.Collections.DictionaryEntry pair in enumEventBannerData)
            {
                System.Collections.IDictionary val = (System.Collections.IDictionary)pair.Value;

                string urlpath = string.Empty;

                // Uses the first non-empty of banner_teaser, banner_open and banner_result as the
                // image path; an entry with none of them is skipped and never added to the list.
                if (val["banner_teaser"] != null && !string.IsNullOrEmpty(val["banner_teaser"].ToString()))
                {
                    urlpath = val["banner_teaser"].ToString();
                }
                else
                    if (val["banner_open"] != null && !string.IsNullOrEmpty(val["banner_open"].ToString()))
                    {
                        urlpath = val["banner_open"].ToString();
                    }
                    else
                        if (val["banner_result"] != null && !string.IsNullOrEmpty(val["banner_result"].ToString()))
                        {
                            urlpath = val["banner_result"].ToString();
                        }
                        else
                            continue;


                val["end_time"] = System.DateTime.Parse(val["end_time"].ToString());

                _bannerEventDataList.Add((System.Collections.IDictionary)val);

                string url = Common.GetDataServerURL(urlpath);

                Singleton<DataLoaderMgr>.GetInstance().requestLoad(1, url, val, onEndLoadImg);
            }
        }
        // When no event banner is kept, a placeholder is added with event_id -1, null transitions
        // and end_time, and the default image, so the event list is never empty.
        if (_bannerEventDataList.Count <= 0)
        {
            Dictionary<string, object> _bannerEventDataDic = new Dictionary<string, object>();
            _bannerEventDataDic.Add("event_id", -1);
            _bannerEventDataDic.Add("event_type", -1);
            _bannerEventDataDic.Add("transition_teaser", null);
            _bannerEventDataDic.Add("transition_open", null);
            _bannerEventDataDic.Add("transition_result", null);
            _bannerEventDataDic.Add("banner_teaser", string.Empty);
            _bannerEventDataDic.Add("banner_open", string.Empty);
            _bannerEventDataDic.Add("banner_result", string.Empty);
            _bannerEventDataDic.Add("banner_default", "banner/320x160/9999.png");
            _bannerEventDataDic.Add("end_time", null);

            _bannerEventDataList.Add(_bannerEventDataDic);

            string urlpath = _bannerEventDataDic["banner_default"].ToString();

            string url = Common.GetDataServerURL(urlpath);

            Singleton<DataLoaderMgr>.GetInstance().requestLoad(1, url, _bannerEventDataDic, onEndLoadImg);
        }
		
		//================================================
		//出店中のやつ
		List<int> resultGuerrillaIds = new List<int>();
		Dictionary<string, object> exhibition_data = (Dictionary<string, object>)ret_data["exhibition_data"];
		// exhibition_data must use the keys "0" up to Count - 1; each value is parsed as an int
		// id, so a gap in the keys throws.
		for(int i=0;i<exhibition_data.Count;i++) {
			string key = i.ToString();
			int resultId = int.Parse(exhibition_data[key].ToString());
			resultGuerrillaIds.Add(resultId);
			Common.Log2 ( "@@@@@chk exhi val:" + resultId, 1 );
		}
		_onwerRoomBh.setGuerrillaDataList(resultGuerrillaIds);


        //================================================
        //event_info
		if (ret_data.ContainsKey("event_data")) 
        {
            Dictionary<string, object> eventInfo = (Dictionary<string, object>)ret_data["event_data"];

            // Only the nested event dictionary is handed to EventDataMgr.
            Singleton<EventDataMgr>.GetInstance().SetData((Dictionary<string, object>)eventInfo["event"]);
		}

        //================================================
        //レンタル画像
        int imageId = _onwerRoomBh.getRentalRewardImg();
		// An id of 0 or less means no rental reward image is loaded.
		if (0 < imageId) {
			asset_mgr.StartLoadAsset_Item(this, imageId, ASSET_LOAD_KEY);
		}
		
		//================================================
		//BG 
        {
            // bg overrides the file id of the first background entry before loading; without it,
            // the existing id is loaded.
            if (ret_data.ContainsKey("bg") && ret_data["bg"] != null)
            {
                int num = int.Parse(ret_data["bg"].ToString());
                _bgAry[0]._fileId = num;
            }
            LoadBGAsset(ASSET_LOAD_KEY);
        }
        
        //================================================
        //食描写設定
		if (ret_data.ContainsKey("npc_rate_data")) {
			Dictionary<string, object> npc_rate_dic = (Dictionary<string, object>)ret_data["npc_rate_data"];
			foreach( Dictionary<string, object> val in npc_rate_dic.Values ) {	
				_onwerRoomBh.AddNpcRateData( new NpcRateData( val ) );
			}
		}

		
		//================================================
        //SE読み込み
		foreach (string load_se in _load_se)
		{
			AudioManager.LoadSe(load_se);
		}

        //================================================
        _onwerRoomBh.navi_chara_data = data;

        //ナビのセリフ
        List<int> serif_chara_ids = new List<int> { -1, data._chara_id };
		// Dialogue is loaded for -1 and for the favourite character's id.
		NaviChara.LoadSerifData( this,
                serif_chara_ids,
                101
                );

		// Set last, after every load has been started.
		_isLoadEnd = true;
	}
	
    /// <summary>
    /// Texture callback for every banner request. On success the texture goes into cbParam under
    /// img, which is the same dictionary held in the banner lists; on failure the entry gets no
    /// img.
    /// </summary>
    private void onEndLoadImg( bool isSuccess, int type, string url, object loadingData, object cbParam )
    {
        if (isSuccess)
        {
            System.Collections.IDictionary data = cbParam as System.Collections.IDictionary;
            Texture img = loadingData as Texture;

            data["img"] = img;
        }
    }

	// 必要なリソースは全てロードされているか
	private bool IsAllResourceLoaded()
	{
		// SE のロードチェック
		if( !SingletonMonoBehaviour2<AudioManager>.GetInstance().IsLoadingEnd() ) return false;
		
		//Charaのロードチェック
		if( GameMgr.GetInstance().IsLoading_Chara() ) return false;
		
		GameAssetMgr asset_mgr = Singleton< GameAssetMgr >.GetInstance();
		
		// アセットのロードチェック
		return asset_mgr.IsEndLoadAsset( ASSET_LOAD_KEY );
	}

	//-------------------------------------------------------------------------
	// シーン開始
	public override void StartScene(){
        UserData.SetReachedOwnerroomFlag(true);

		// ボーナス画面に以降
		if (_isGotoLoginBonus) {
			SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel ("login_bonus", 0.2f, -0.2f);
			return;
		}

		//========================================
        SetupBG();
		//========================================
		setupBtn();
		_club_house.SetCharaData(GameMgr.GetInstance().GetCharaData_fromFavoriteDesc()._man_id);

		
        // エクスハンドのがあったらここ
        bool isScout = false;

        var tutorialList = Singleton<SceneTutorialManager>.GetInstance().GetSceneList();
        
        // While the scout tutorial is listed but its progress is below 1, the update flag is
        // cleared and the rest of StartScene, including queued advs, is skipped.
        if (tutorialList.ContainsKey("scout"))
        {
			GameMgr game_mgr = GameMgr.GetInstance();
			int weapon_tutorial_progress = game_mgr.GetTutorialSceneNum("scout");
            if (weapon_tutorial_progress < 1)
            {
                // アップデートフラグを消す(再リクエストしない)
                Singleton<SceneTutorialManager>.GetInstance().SetUpdateFlg(false);

                //これ以上進まない
                return;
            }
			
			// チュートリアル再生
			isScout = true;
		}

		// ゲームスタートアドボタン再生
		UserInfo user_info = Singleton<UserInfo>.GetInstance();
        // Plays only the first queued adv id per call and removes it; any others stay queued.
        if (user_info.ReleaseAdv != null && user_info.ReleaseAdv.Count > 0)
        {
            string adv_id = user_info.ReleaseAdv[0];
            user_info.ReleaseAdv.RemoveAt(0);
            Adv.StdAdv.LoadLevel(adv_id, "ownerroom", 0.2f, -0.2f);
            return;
        }
		
		//======================
		//ガチャチュートリアルチェック
		if( isScout ) {
			_onwerRoomBh.ShowAttendenceInfo ();
		}
	}

    public override bool IsStartSceneOK()
    {
        if (NaviChara.IsLoadingSerifData())
            return false;

        DataLoaderMgr m = Singleton<DataLoaderMgr>.GetInstance();
        GameAssetMgr asset_mgr = Singleton<GameAssetMgr>.GetInstance();
        bool isGAManagerLoaded = asset_mgr.IsEndLoadAsset(ASSET_LOAD_KEY);
        // DataLoaderMgr covers the banner images, _isLoadEnd the response handling, and
        // IsAllResourceLoaded the sounds, the character and the asset key.
        if (m.isLoadingEnd() && _isLoadEnd && IsAllResourceLoaded() && isGAManagerLoaded)
        {
            return true;
        }
        return false;
    }

	//-------------------------------------------------------------------------
	// シーン終了
	public override  void DestoryScene(){
		base.DestoryScene();
		GameAssetMgr asset_mgr = Singleton< GameAssetMgr >.GetInstance();
		asset_mgr.ReleaseAsset( ASSET_LOAD_KEY );
		GameMgr.GetInstance().ReleaseChara();
        NaviChara.ReleaseAssetSerifData();
		
		//SEの解放
		foreach (string load_se in _load_se)
		{
			AudioManager.UnloadSe(load_se);
		}
	}

	// Awake が呼ばれる前
	public override void AwakeBefore(){
		// Starts the Initialize coroutine by name, so this string must stay in step with the
		// method name.
		StartCoroutine("Initialize");
	}

	public override void Preparation () {
		base.Preparation ();
		_onwerRoomBh.StartScene(_bannerDataList, _bannerEventDataList);
	}

	public override void UpdateAfter () {
		// 通知アニメを開始する前に再読込した場合のコール処理
		_onwerRoomBh.fncNoticeAnimeStartFlg();

		// The present box warning waits until no animation runs and the info list is not shown,
		// then fires once.
		if(!_onwerRoomBh.GetAnimeFlg() && !OwnerRoomInfoListData.getViewFlg () && !_is_chk_warning_present) {
			_is_chk_warning_present = true;
			// プレゼントボックス警告
			PresentBoxOverConfirm.Create(Singleton<UserInfo>.GetInstance().PresentGeneralNum);
		}

		_onwerRoomBh.fncNoticeAnimeView ();
		return;
	}

	public override void UpdateTapJoy () {
		AdvertiseTapjoy manager = AdvertiseTapjoy.GetInstance();
		manager.ShowContents();
	}

	public override void StartEndScene () {}

	// Updateの後
	public override bool IsEndSceneOK() { return true; }

	// CloseTapJoyContent
	public void EndTapjoyContents() {
		StartCoroutine(updateItemWhenEndTapjoy());
	}
	
	/// <summary>
	/// Sends a request with IsItemUpdateFlag and ChkTokenFlg set, then yields each frame until the
	/// second callback passed to SetCallBack sets isEnd; the first callback does nothing.
	/// </summary>
	private IEnumerator updateItemWhenEndTapjoy()
	{
		bool isEnd = false;
		
		HttpRequest2 http = new HttpRequest2();
		http.Startup();
		http.Url = Common.RequestDomain + "web/common/do_nothing.php";
		http.ChkTokenFlg = true;
		http.IsItemUpdateFlag = true;
		http.SetCallBack ( 
		  (HttpRequest2 HttpRequest2) => { },
		  (HttpRequest2 HttpRequest2) => { isEnd = true; }
		);
		http.ConnectionWithRequest ();
		
		yield return 0;
		
		while(!isEnd) {
			yield return 0;
		}
	}
}
}
