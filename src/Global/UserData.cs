/*
 * Keeps the player's account identity and local settings in static fields, saved to one encrypted
 * JSON file, alongside server-fed owner stats and UI flags held only in memory. Identity getters
 * call SetUserData on first use, which decrypts and parses the file while _user_id is still -1.
 * Setters of saved values call UpdateUserData, which rewrites the whole file from the current
 * fields. SetUserData_fromMetaData fills identity from server metadata and saves it, while
 * UpdSetUserData merges partial server dictionaries into the in-memory stats. UpdateMotivation
 * recomputes the regenerating action points from the cached value, maximum and next-recovery time.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLib;
using static GameLib.StdChara;
using LitJson;

public class UserData {
    /// <summary>
    /// Passed as the password to both the encrypted load and the encrypted save of the user file,
    /// so a saved file can only be read back with the same value.
    /// </summary>
    static string DES_PASS = "PLACEHOLDER_KEY0";


    /// <summary>
    /// -1 is the not-loaded sentinel checked by IsReadUserData; a successful parse of the file or
    /// of server metadata replaces it.
    /// </summary>
    static private int _user_id=-1;
	static private string _uuid   =string.Empty;
    static private string _sv = string.Empty;
    static private string _iv = string.Empty;
    static private string _takeover_key = string.Empty;
    /// <summary>
    /// Not written to or read from the save file; only SetOpeningStep and SetUserData_fromMetaData
    /// change it.
    /// </summary>
    static private int _opening_step = 0;
    static private bool _isNotificationOn = false;
    /// <summary>
    /// Raised by SetOpeningStep and cleared only through the public setter, so callers can detect a
    /// pending tutorial step change.
    /// </summary>
    static private bool _isOpeningStepUpdate = false;
    static public bool IsOpeningStepUpdate
    {
        get{
            return _isOpeningStepUpdate;
        }
        set{
            _isOpeningStepUpdate = value;
        }
    }
	static private string _terms_agree_date = string.Empty;
	/// <summary>
	/// Reading loads the file first if nothing is loaded; writing calls UpdateUserData, but the
	/// saved dictionary has no key for this value, so it lives only in memory.
	/// </summary>
	static public string Terms_agree_date
	{
		get{
			if(!IsReadUserData()){
				SetUserData();
			}
			
			return _terms_agree_date;
		}
		set{
			_terms_agree_date = value;
			UpdateUserData();
		}
	}
	static private string _push_agree_date = string.Empty;
	/// <summary>
	/// Same load-on-read and save-on-set behaviour as Terms_agree_date, and likewise absent from
	/// the saved keys.
	/// </summary>
	static public string Push_agree_date
	{
		get{
			if(!IsReadUserData()){
				SetUserData();
			}
			
			return _push_agree_date;
		}
		set{
			_push_agree_date = value;
			UpdateUserData();
		}
	}
	/// <summary>
	/// True once any non-empty push agreement date is held; it reads through the property, so it
	/// may trigger a file load.
	/// </summary>
	static public bool GetPushAgreeFlag(){
		return !string.IsNullOrEmpty( Push_agree_date );
	}

    /// <summary>
    /// Clears only the identity fields and removes the file; notification, minigame and other flags
    /// stay in memory until the next load. File.Delete does nothing when the file is already
    /// absent.
    /// </summary>
    static public void DeleteUserData()
    {
        _user_id = -1;
        _uuid = string.Empty;
        _sv = string.Empty;
        _iv = string.Empty;
        _takeover_key = string.Empty;

        string fileName = GetFileName();
        System.IO.File.Delete(fileName);
    }
    /// <summary>
    /// Loaded means an id other than -1 is held, whether it came from the file or from server
    /// metadata.
    /// </summary>
    static public bool IsReadUserData()
    {
        return (_user_id != -1);
    }
    /// <summary>
    /// ユーザーデータがセーブされているか
    /// </summary>
    /// <returns><c>true</c>, if exist user data was ised, <c>false</c> otherwise.</returns>
    static public bool IsExistUserData()
    {
        // A missing file or a failed decryption leaves _user_id at -1, so the second check returns
        // false.
        if (!IsReadUserData())
        {
            SetUserData();
            if(!IsReadUserData()){
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Each identity getter loads on first use; when no file exists the load does not set the id,
    /// so every later call retries and returns the empty defaults.
    /// </summary>
    static public int GetUserId()
    {
        if (!IsReadUserData())
        {
            SetUserData();
        }
        return _user_id;
    }
    static public string GetUUId()
    {
        if (!IsReadUserData())
        {
            SetUserData();
        }
        return _uuid;
    }
    
    static public string GetIv()
    {
        if (!IsReadUserData())
        {
            SetUserData();
        }
        return _iv;
    }
    
    static public string GetSv()
    {
        if (!IsReadUserData())
        {
            SetUserData();
        }
        return _sv;
    }
    static public string GetTakeOverKey()
    {
        if (!IsReadUserData())
        {
            SetUserData();
        }
        return _takeover_key;
    }

    #region プッシュ通知ON OFF設定
    /// <summary>
    /// プッシュ通知設定取得
    /// </summary>
    /// <returns><c>true</c>, if notification setting was ised, <c>false</c> otherwise.</returns>
    static public bool GetNotificationSetting()
    {
        // The value is either the file's notification_setting or the default true that SetUserData
        // assigns before reading.
        if (!IsReadUserData())
        {
            SetUserData();
        }
        return _isNotificationOn;
    }
    #endregion
    #region チュートリアル領域
    /// <summary>
    /// Does not trigger a load; the step is only filled from server metadata or SetOpeningStep.
    /// </summary>
    static public int GetOpeningStep()
    {
        return (_opening_step);
    }
    static public void SetOpeningStep(int step)
    {
        _opening_step = step;
        IsOpeningStepUpdate= true;
    }

    /// <summary>
    /// プッシュ通知設定更新
    /// </summary>
    /// <param name="isOn">If set to <c>true</c> is on.</param>
    static public void SetNotificationSetting(bool isOn)
    {
        // Only stores and saves the flag; unlike SetUserData it does not pass the value to
        // PushNotificationManager.
        _isNotificationOn = isOn;
        UpdateUserData();
    }
    #endregion

    static public void SetUserData_fromMetaData(object meta_obj){
		// Every key read below must be present and the numeric ones parsable, otherwise the lookup
		// or int.Parse throws partway through and leaves the fields partly updated.
		Dictionary<string, object> dataDict = (Dictionary<string, object>)meta_obj;
		_user_id = int.Parse(dataDict["user_id"].ToString());
		_uuid = dataDict["uuid"].ToString();
        _sv = dataDict["sv"].ToString();
        _iv = dataDict["iv"].ToString();
        _opening_step = int.Parse(dataDict["opening_step"].ToString());
        _takeover_key = dataDict["takeover_key"].ToString();
        _owner_name = dataDict["owner_name"].ToString();
        _owner_lv = int.Parse(dataDict["lv"].ToString());
        _team_name = dataDict["team_name"].ToString();
        // The invite count is reset to 0 rather than read from the metadata.
        _invites_num = 0;
        _go_review = int.Parse(dataDict["go_review"].ToString());
        // Setting _user_id above marks the data as loaded; the save writes identity only, since
        // owner name, level and team are not among the saved keys.
        UpdateUserData();
	}
	static public bool LoadUserData_fromLoacalDB(){
		// Returns false only when the encrypted file exists but cannot be read.
		return SetUserData();
    }



    static public bool SetUserData(){

        // 初期化（通知設定しない場合通知登録させない為、defaultはtrue）
        _isNotificationOn = true;
        // With no file, the default-on setting is handed to the push manager, push is started, and
        // true is returned although nothing was loaded, so IsReadUserData stays false.
        if (!System.IO.File.Exists(GetFileName()))
        {
            //ここには来ないと思うが未設定なので念のため
            PushNotificationManager.GetInstance().UserNotificationSetting = _isNotificationOn;
            if (_isNotificationOn)
            {
                PushNotificationManager.GetInstance().StartPushNotification();
            }
            return true;
        }
        int iret;
        string fileContents = TextUtil.LoadTextFile_Cryptography(GetFileName(), DES_PASS, out iret);
        // A nonzero iret means the encrypted read failed; the fields keep their old values apart
        // from the notification flag reset above.
        if(iret != 0)
        {
            // 暗号化したファイルの読み込みに失敗
            return false;
        }

        // The five identity keys below are required, and a missing one throws
        // KeyNotFoundException. Each optional key after them is reset to a default first, so
        // values from an earlier load do not survive.
        Dictionary<string, object> dataDict = Common.JsonData2DictionaryEx(LitJson.JsonMapper.ToObject(fileContents));

	    //バージョン
	    int ver = 1;
	    // Files without a ver key count as version 1.
	    if (dataDict.ContainsKey("ver")) {
		    ver = int.Parse(dataDict["ver"].ToString());
	    }

        _user_id = int.Parse(dataDict["user_id"].ToString());
        _uuid = dataDict["uuid"].ToString();
        _sv = dataDict["sv"].ToString();
        _iv = dataDict["iv"].ToString();
        _takeover_key = dataDict["takeover_key"].ToString();

	    //チュートリアル終了
	    _read_constitution = false;
	    if (dataDict.ContainsKey("read_constitution")) {
		    string v = dataDict["read_constitution"].ToString();
		    _read_constitution = bool.Parse(v);
	    }
	    //ミニゲーム報酬
	    _get_minigame_reward = false;
	    // The key is spelled gat_ here and in UpdateUserData; both spellings must stay identical
	    // for the flag to round-trip.
	    if (dataDict.ContainsKey("gat_minigame_reward")) {
		    string v = dataDict["gat_minigame_reward"].ToString();
		    _get_minigame_reward = bool.Parse(v);
	    }
	    //ミニゲームフラグ
	    _get_minigame_flg = false;
	    if (dataDict.ContainsKey("gat_minigame_flg")) {
		    string v = dataDict["gat_minigame_flg"].ToString();
		    _get_minigame_flg = bool.Parse(v);
	    }
	    //VVVポイント数
	    _get_minigame_vheart = 0;
	    if (dataDict.ContainsKey("get_minigame_vheart")) {
		    string v = dataDict["get_minigame_vheart"].ToString();
		    _get_minigame_vheart = int.Parse(v);
	    }
	    //スコア
	    _get_minigame_score = 0;
	    if (dataDict.ContainsKey("get_minigame_score")) {
		    string v = dataDict["get_minigame_score"].ToString();
		    _get_minigame_score = int.Parse(v);
	    }
	    
	    //通知設定
	    if (dataDict.ContainsKey("notification_setting") && ver == UserData.USER_DATA_VER_310) {
		    _isNotificationOn = bool.Parse(dataDict["notification_setting"].ToString());
	    }
	    
	    //起動時間
	    _boot_time = "";
	    if (dataDict.ContainsKey("boot_time")) {
		    string v = dataDict["boot_time"].ToString();
		    _boot_time = v;
	    }
	    
	    //情報画面日付
	    _view_info_datetime = new System.DateTime(2015,1,1,0,0,0);
	    // DateTime.Parse uses the current culture, so the stored text must be in a form that
	    // culture accepts.
	    if (dataDict.ContainsKey("view_info_datetime")) {
		    string v = dataDict["view_info_datetime"].ToString();
		    _view_info_datetime = System.DateTime.Parse(v);
	    }

        //Data－＞Manager
            PushNotificationManager.GetInstance().UserNotificationSetting = _isNotificationOn;
        // Pushes the loaded setting into the manager and starts push only when it is on; this
        // method never stops push when the setting is off.
        if (true == _isNotificationOn)
        {
            PushNotificationManager.GetInstance().StartPushNotification();
        }

		return true;
	}
	
    /// <summary>
    /// Writes every saved field at once, so each setter that calls this rewrites the whole file;
    /// fields not yet loaded are written with their current defaults, e.g. user_id -1.
    /// </summary>
    static public void UpdateUserData()
    {
        //保存データ
	    Dictionary<string, object> dataDict = new Dictionary<string, object> {
            { "user_id", _user_id },
            { "uuid", _uuid },
            { "sv", _sv },
            { "iv", _iv },
            { "takeover_key", _takeover_key },
		    { "ver", USER_DATA_VER_310 },
		    { "notification_setting", _isNotificationOn },
		    { "read_constitution", _read_constitution },
			{ "gat_minigame_reward", _get_minigame_reward },
			{ "gat_minigame_flg", _get_minigame_flg },
			{ "get_minigame_vheart", _get_minigame_vheart },
			{ "get_minigame_score", _get_minigame_score },
		    { "boot_time", _boot_time },
            { "view_info_datetime", _view_info_datetime }
        };

	    //データ保存
        string jsonString = JsonMapper.ToJson(dataDict);

        // 暗号化した
        TextUtil.SaveTextFile_Cryptography(GetFileName(), jsonString, DES_PASS);
    }

	//*** BEGIN 行動値制御 ***//
	static public Dictionary<string, object> UpdateMotivation( bool a_update = false ) {
		// Gathers the cached now, max and next-recovery time, then delegates to the four-argument
		// overload with the interval taken from Def's REC_ACT_TIME_INTERVAL constant; the returned
		// dictionary holds only the keys that overload changed.
		Dictionary<string, object> ret = new Dictionary<string, object>();

		// Its return value is discarded, and the flags have no effect on the cached values read
		// afterwards.
		GetMotivation( a_update, a_update );
		ret["act"] = GetMotivationNow( false );
		ret["act_max"] = GetMotivationMax( false );
		ret["act_time"] = GetMotivationTime( false );

		// The interval constant must parse as an integer, and it is used as seconds by
		// TimeManager.AddTimeSec.
		Dictionary<string, object> dt = UpdateMotivation(
				(int)ret["act"],
				(int)ret["act_max"],
				(string)ret["act_time"],
				int.Parse( Def.GetConstData(Def.REC_ACT_TIME_INTERVAL) ) );

		return dt;
	}
	/// <summary>
	/// Advances regenerating points by elapsed time and writes each result both into the returned
	/// dictionary and into the static fields. When now equals max with no pending time, or when the
	/// elapsed span is negative, the dictionary comes back empty.
	/// </summary>
	static public Dictionary<string, object> UpdateMotivation( int a_now, int a_max, string a_time, int a_interval ) {
		Dictionary<string, object> ret = new Dictionary<string, object>();

		if ( a_now < a_max ) {
			// Below max with no pending time, a new timer is started one interval ahead without
			// adding points.
			if ( a_time == null ) {
				ret["act_time"] = TimeManager.AddTimeSec( a_interval );
				_motivation_time = TimeManager.AddTimeSec( a_interval );
			} else {
				// t is the span DiffTime returns between a_time and the current time, floored to
				// whole seconds; a negative t skips the update.
				System.TimeSpan ts = TimeManager.DiffTime( a_time, TimeManager.GetNowTime( "yyyy-MM-dd HH:mm:ss" ) );
				int t = Mathf.FloorToInt((float)ts.TotalSeconds);
				if ( t >= 0 ) {
					// The first pass always adds one point, then one more per further full
					// interval. Example: now 3, max 10, interval 300, t 700: pass one gives 4 and
					// t 400, pass two gives 5 and t 100, the loop ends, and the next time is set
					// 200 seconds from now.
					do {
						a_now++;
						// Reaching max clears the timer, since nothing is left to regenerate.
						if ( a_now >= a_max ) {
							ret["act"] = a_max;
							_motivation_now = a_max;
							ret["act_time"] = null;
							_motivation_time = null;
							break;
						} else if ( t >= a_interval ) {
							t -= a_interval;
						}
					} while ( t >= a_interval );
					if ( a_now < a_max ) {
						ret["act"] = a_now;
						_motivation_now = a_now;
						ret["act_time"] = TimeManager.AddTimeSec( ( a_interval - t ) );
						_motivation_time = TimeManager.AddTimeSec( ( a_interval - t ) );
					}
				}
			}
		} else if ( a_now > a_max ) {
			ret["act"] = a_max;
			_motivation_now = a_max;
			ret["act_time"] = null;
			_motivation_time = null;
		} else if ( a_time != null ) {
			ret["act_time"] = null;
			_motivation_time = null;
		}

		return ret;
	}
	//*** END 行動値制御 ***//

    private const int USER_DATA_VER_310 = 2;
	/// <summary>
	/// One fixed local path shared by load, save and delete.
	/// </summary>
	static private string GetFileName(){
        return Common.GetLocalFilePath("data0001.dat");
    }
	
	
	
    // -------------------------
    // オーナー関連ユーザー情報
    // -------------------------
    /// <summary>
    /// オーナー名取得
    /// </summary>
    /// <returns>The owner name.</returns>
    static public string GetOwnerName()
    {
        return _owner_name;        
    }
    /// <summary>
    /// オーナーレベル
    /// </summary>
    /// <returns>The owner lv.</returns>
    static public int GetOwnerLv()
    {
        // -1 means not yet set; it is replaced by 1 and stored, so later calls skip the check.
        if (_owner_lv == -1)
        {
            _owner_lv = 1;
        }
        return _owner_lv;
    }
    /// <summary>
    /// オーナーチーム名
    /// </summary>
    /// <returns>The team name.</returns>
    static public string GetTeamName()
    {
        return _team_name;
    }

    /// <summary>
    /// オーナー現経験値
    /// </summary>
    /// <returns>The owner exp.</returns>
    static public int GetUserExp()
    {
        return _exp;
    }
    static private string _owner_name = string.Empty;
    static private int _owner_lv = -1;
    static private string _team_name = string.Empty;

    /// <summary>
    /// These start at 99 until UpdSetUserData or UpdateMotivation replaces them; a null time means
    /// no recovery is pending.
    /// </summary>
    static private int _motivation_now = 99;
    static private int _motivation_max = 99;
    static private string _motivation_time = null;
    // 招待数
    static private int _invites_num = -1;
    // 評価の有無
    static private int _go_review = -1;
    /// <summary>
    /// -1 stands for not yet received; UpdSetUserData fills these from server data.
    /// </summary>
    static private int _chk_review = -1;

    // ログインボーナスがあることを示すフラグ
    static private bool _isHaveLoginBonus = false;
    // 次のログインボーナスを受け取ることが出来る時間(これ以上の時間が経っていたらログインボーナスを支払う必要がある)
    static private System.DateTime	_dateLastLoginBonus = TimeManager.GetNowDateTime(false);
    // オーナールームに一回でも入室したかを判定するフラグ
    static private bool _isReachedOwnerroom = true;

    //
    // オーナー情報
    //
    public static Dictionary<string, int> GetMotivation( bool a_update_now = false, bool a_update_max = false ) {
        // The arguments are ignored; the result is a fresh snapshot of the cached values.
        return new Dictionary<string, int>{
            { "now", _motivation_now },
            { "max", _motivation_max }
        };
    }
    public static int GetMotivationNow( bool a_update = false ) {
        return ( _motivation_now );
    }
    public static int GetMotivationMax( bool a_update = false ) {
        return ( _motivation_max );
    }
    public static string GetMotivationTime( bool a_update = false ) {
        return ( _motivation_time );
    }
    //T069
    static private long _gold = -1;
    /// <summary>
    /// -1 marks gold, premium currency and experience as not yet received from the server.
    /// </summary>
    static private long _supporter = -1;
    static private int _exp = -1;

    /// <summary>
    /// オーナー所持金
    /// </summary>
    /// <returns>オーナー所持金</returns>
    public static long GetGold( bool a_update = false ) {
        return ( _gold );
    }

    /// <summary>
    /// 招待数
    /// </summary>
    /// <returns></returns>
    public static int GetInvitesNum( bool a_update = false )
    {
        return ( _invites_num );
    }

    public static int GetGoreview( bool a_update = false ) {
        return ( _go_review );
    }
    /// <summary>
    /// レビュー済みかどうか
    /// </summary>
    public static int GetChkReview()
    {
    	return (_chk_review);
    }
    /// <summary>
    /// レビューを完了にする
    /// </summary>
    public static int UpdateGoreview()
    {
    	// Marks the review as done in memory only; the next server update carrying go_review
    	// overwrites it.
    	_go_review = 1;
        return ( _go_review );
    }
    
    //静的変数
    //VvV用のptかの把握
    static private int _vvvpt = 0;
    /// <summary>
    /// VvVポイント
    /// </summary>
    /// <returns></returns>
    public static int GetVvvPt()
    {
        return ( _vvvpt );
    }

    // 対戦相手に表示する応援数
    static private int _fan_point = -1;
    public static int GetFanPoint()
    {
        return (_fan_point);
    }
    public static string GetFanPointStr()
    {
        // A negative count, including the initial -1, is shown as a question mark.
        if ( _fan_point < 0 )
        return "?";

        return _fan_point.ToString();
        
    }

    /// <summary>
    /// オーナー所持課金通貨数
    /// </summary>
    /// <returns>オーナー所持課金通貨数</returns>
    public static long GetSupporter( bool a_update = false ) {
        return ( _supporter );
    }
    //

    public static void UpdSetUserData( Dictionary<string, object> a_data ) {
        // Merges a partial server response: each key is applied only when present, so absent keys
        // keep their current value. A null lv becomes 1, null names become empty, and a null
        // act_time clears the pending recovery.
        if ( a_data.ContainsKey( "act" ) ) _motivation_now = int.Parse( a_data["act"].ToString() );
        if ( a_data.ContainsKey( "act_max" ) ) _motivation_max = int.Parse( a_data["act_max"].ToString() );
        if ( a_data.ContainsKey( "act_time" ) ) _motivation_time = ( a_data["act_time"] == null ) ? null : a_data["act_time"].ToString();
        if ( a_data.ContainsKey("lv"))       _owner_lv = (a_data["lv"] == null ) ? 1 : int.Parse( a_data["lv"].ToString() );
        if ( a_data.ContainsKey("gp"))       _gold = long.Parse( a_data["gp"].ToString() );
        if ( a_data.ContainsKey("owner_name"))       _owner_name = (a_data["owner_name"] == null ) ? string.Empty : a_data["owner_name"].ToString();
        if ( a_data.ContainsKey("team_name"))       _team_name = (a_data["team_name"] == null ) ? string.Empty : a_data["team_name"].ToString();		        

        // League and exhibition states are forwarded to GameMgr rather than stored here, with -1
        // for null.
        if ( a_data.ContainsKey("league_state") )           GameMgr.GetInstance().SetLeagueState( (a_data["league_state"] != null) ? int.Parse(a_data["league_state"].ToString()) : -1 );
        if ( a_data.ContainsKey("exhibition_state") )           GameMgr.GetInstance().SetExhibitionState( (a_data["exhibition_state"] != null) ? int.Parse(a_data["exhibition_state"].ToString()) : -1 );
        
        if ( a_data.ContainsKey("go_review") )     _go_review = int.Parse(a_data[ "go_review" ].ToString () );
        
        //再度リクルートコール用のチェック
        if ( a_data.ContainsKey("chk_review") )     _chk_review = int.Parse(a_data[ "chk_review" ].ToString () );
        
        //オーナー情報が変動した場合には経験値も更新
        if ( a_data.ContainsKey( "exp" ) )           _exp = int.Parse( a_data["exp"].ToString() );

        // vvvpt
        if ( a_data.ContainsKey( "vvvpt" ) )           _vvvpt = int.Parse( a_data["vvvpt"].ToString() );

        if ( a_data.ContainsKey( "fan_point" ) )           _fan_point = int.Parse( a_data["fan_point"].ToString() );
    }
    //End T069    
    
    
    //お祝いのビックリ点滅
    static private int _exclamation_friend = 0;
    static private int _exclamation_injury_myself = 0;
    static private int _exclamation_injury_friend = 0;
    static private int _exclamation_present = 0;
    static private bool _exclamation_scout = false;
    
    /// <summary>
    /// The badge setters only store values in memory; none of them writes the save file.
    /// </summary>
    static public void SetExclamationFriend(int a_friend){
    	_exclamation_friend = a_friend;
    }
    static public void SetExclamationInjuryMyself(int a_injury_myself){
    	_exclamation_injury_myself = a_injury_myself;
    }
    static public void SetExclamationInjuryFriend(int a_injury_friend){
    	_exclamation_injury_friend = a_injury_friend;
    }
    static public void SetExclamationPresent(int a_present){
    	_exclamation_present = a_present;
    }
    static public void SetExclamationFreeScout(bool a_free_scout){
    	_exclamation_scout = a_free_scout;
    }
    
    static public int GetExclamationFriend(){
    	return _exclamation_friend;
    }
    static public int GetExclamationInjuryMyself(){
    	return _exclamation_injury_myself;
    }
    static public int GetExclamationInjuryFriend(){
    	return _exclamation_injury_friend;
    }
    static public int GetExclamationPresent(){
    	return _exclamation_present;
    }
    static public bool GetExclamationFreeScout(){
    	return _exclamation_scout;
    }
    
    static public void UpdateExclamationFriend(){
    }
    static public void UpdateExclamationInjury(){
    }
    
    

    // ----------------------------
    // ログインボーナス
    // ----------------------------
    /// <summary>
    /// ログインボーナスフラグの設定
    /// </summary>
    /// <param name="b"></param>
    public static void SetLoginBonusFlag(bool b)
    {
        _isHaveLoginBonus = b;
    }

    /// <summary>
    /// ログインボーナスフラグの取得
    /// </summary>
    /// <returns></returns>
    public static bool GetLoginBonusFlag()
    {
        return _isHaveLoginBonus;
    }

    /// <summary>
    /// ログインボーナス受け取り可能時間の設定
    /// </summary>
    /// <param name="date"></param>
    public static void SetNextLoginBonusDate(System.DateTime date)
    {
        // Stored as given; no check against the current time is made here.
        _dateLastLoginBonus = date;
    }

    /// <summary>
    /// ログインボーナス受け取り可能時間の取得
    /// </summary>
    /// <returns></returns>
    public static System.DateTime GetNextLoginBonusDate()
    {
        return _dateLastLoginBonus;
    }

    // ----------------------------
    // オーナールーム初回入室関連
    // ----------------------------
    /// <summary>
    /// オーナールーム初回入室フラグの設定
    /// </summary>
    /// <param name="b"></param>
    public static void SetReachedOwnerroomFlag(bool b)
    {
        _isReachedOwnerroom = b;
    }

    /// <summary>
    /// オーナールーム初回入室フラグの取得
    /// </summary>
    /// <returns></returns>
    public static bool GetReachedOwnerroomFlag()
    {
        // Loads the file first like the identity getters, although this flag is not among the
        // saved keys.
        if(!IsReadUserData())
		{
			SetUserData();
		}
        return _isReachedOwnerroom;
    }

	//T004:本部画面背後のメニュー処理fix
	static private bool _read_constitution = false;
	/// <summary>
	/// 会社名の承認状態を設定
	/// </summary>
	static public void SetReadConstitutionFlag(bool b)
	{
		// Saved, and restored by SetUserData under read_constitution.
		_read_constitution = b;
		UpdateUserData();
	}
	
	/// <summary>
	/// 会社名の承認状態を取得
	/// </summary>
	static public bool GetReadConstitutionFlag()
	{
		return _read_constitution;
	}
	
	/// <summary>
	/// 起動時間
	/// </summary>
	static private string _boot_time = "";
	/// <summary>
	/// This and the minigame setters below save immediately, rewriting the whole file on each call.
	/// </summary>
	static public void setBootTime( string _b_t ){
		_boot_time = _b_t;
		UpdateUserData();
	}
	
	/// <summary>
	/// 起動時間を取得
	/// </summary>
	static public string getBootTime(){
		return _boot_time;
	}
	
	/// <summary>
	/// 相棒情報の日付
	/// </summary>
	static private System.DateTime _view_info_datetime = System.DateTime.Parse("2015-01-01 00:00:00");
	/// <summary>
	/// Saved under view_info_datetime; SetUserData falls back to the same fixed default when the
	/// key is missing.
	/// </summary>
	static public void setViewInfoDatetime( System.DateTime _dt ){
		_view_info_datetime = _dt;
		UpdateUserData();
	}
	
	/// <summary>
	/// 相棒情報の日付を取得
	/// </summary>
	static public System.DateTime getViewInfoDatetime(){
		return _view_info_datetime;
	}
	
	
	//minigameとVVVポイント獲得関連
	static private bool _get_minigame_reward = false;
	static public void SetGetMinigameRewardFlag(bool b)
	{
		_get_minigame_reward = b;
		UpdateUserData();
	}	
	static public bool GetMinigameRewardFlag()
	{
		return _get_minigame_reward;
	}
	
	//ミニゲーム終了フラグ
	static private bool _get_minigame_flg = false;
	static public void SetGetMinigameFlag(bool b)
	{
		_get_minigame_flg = b;
		UpdateUserData();
	}	
	static public bool GetMinigameFlag()
	{
		return _get_minigame_flg;
	}
	
	//VVVポイント数
	static private int _get_minigame_vheart = 0;
	static public void setMinigameVHeart( int _v = 0 ){
		_get_minigame_vheart = _v;
		UpdateUserData();
	}
	static public int getMinigameVHeart(){
		return _get_minigame_vheart;
	}
	
	//minigameスコア
	static private int _get_minigame_score = 0;
	static public void setMinigameScore( int _sc = 0 ){
		_get_minigame_score = _sc;
		UpdateUserData();
	}
	static public int getMinigameScore(){
		return _get_minigame_score;
	}
	
	//tipsリスト
	static private Dictionary<string,object> _tips_list = new Dictionary<string, object>();
	static public void setTipsList( int _id = 0, string _text = "" ){
		// Dictionary.Add throws ArgumentException if the id is already listed, so call
		// initTipsList before refilling. Tips are not saved.
		_tips_list.Add( _id.ToString(), _text );
	}
	
	static public Dictionary<string,object> getTipsList(){
		// Returns the live dictionary; initTipsList replaces it rather than clearing it, so
		// references taken earlier keep the old entries.
		return _tips_list;
	}
	
	static public void initTipsList(){
		_tips_list = new Dictionary<string, object>();
	}
	
	//debug
	static public void DebugSaveAssignedId(string id)
    {
    }
	
	static public void DebugDeleteAssignedId()
    {
    }
	
	static public string DebugGetAssingedId()
    {
        string id = null;
        return id;
    }
}
