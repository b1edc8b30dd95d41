/*
 * Debug panel for inspecting and changing a user's league progress on the server. Start loads the
 * league and division master lists from GameMgr, then fetches the user's league, division and play
 * state. OnGUI shows a scrollable list of leagues. Picking one fills the selected-league fields
 * and works out the highest division reached. Buttons send unlock, play-result and division-change
 * requests, and every response is parsed by onGetPHPResponse into the same lists, which the
 * division lookup reads on the next frame.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using GameLib;

public class DebugLeague : DebugInputBase
{
    [SerializeField]
    protected DebugInputBase.DebugConstParam[] _constParam;

    HttpLoader _http_loader;

    int _get_league_flg = 0;

    [SerializeField]
    private string _labelText = string.Empty;
    [SerializeField]
    private int _labelLabelWidth = 250;

    [SerializeField]
    private string _url = string.Empty;
    Vector2 scrollViewVector = Vector2.zero;
    Vector2 scrollViewVector2 = Vector2.zero;
    Vector2 scrollViewVector3 = Vector2.zero;
    Vector2 scrollViewVector4 = Vector2.zero;

	/// <summary>
	/// These fields describe the league picked in the scroll list and are only filled in by
	/// CreateLeagueScrollView. Until then _leagueId stays -1 and the detail area is not drawn.
	/// </summary>
	string _leagueName;
	int _divisionId;
	/// <summary>
	/// _divisionCnt is copied from the highest division row and is -1 when the user has no row for
	/// the league.
	/// </summary>
	int _divisionCnt;
	int _winPoint;
	string _startTime;
	string _endTime;
	/// <summary>
	/// _resetDivisionId is the last division confirmed from the server or from a selection. The +/-
	/// buttons change only _divisionId, so "reset" can return to this value, and the label shows it
	/// as the division reached.
	/// </summary>
	int _resetDivisionId;
	/// <summary>
	/// True while the user has moved _divisionId away from _resetDivisionId with +/-. While it is
	/// true, the reset and change buttons replace the result buttons.
	/// </summary>
	bool _isNowDivisionCtrl = false;

    List<League2DataM> _league_data_m_list = new List<League2DataM>();
    List<League2DivisionDataM> _league_division_data_m_list = new List<League2DivisionDataM>();
    List<Exhibition2DataM> _exhibition_data_m_list = new List<Exhibition2DataM>();

    float scrol_spped = 10;
    float scrol_spped_sub = 10;
    Vector2 scrollViewVector_main = Vector2.zero;
    Vector2 scrollViewVector_sub = Vector2.zero;

    /// <summary>
    /// These lists hold the user's state as parsed from server responses. Callers clear the
    /// division and play lists before each parse, because onGetPHPResponse only appends to them.
    /// </summary>
    List<League2DataI> _league_data_list = new List<League2DataI>();
    List<League2DivisionDataI> _division_data_i_list = new List<League2DivisionDataI>();
    List<League2DivisionPlayDataI> _league_divison_play_data_i_list = new List<League2DivisionPlayDataI>();

    int _leagueId = -1;
    /// <summary>
    /// Value sent as "result" to the play endpoint. The result buttons overwrite it before each
    /// request.
    /// </summary>
    int _result = 1;
	/// <summary>
	/// Sent as "division_last_play". It starts at -1, and once a convenience button sets it, later
	/// play requests keep sending that value.
	/// </summary>
	int _divisionLastPlay = -1;
    /// <summary>
    /// Position of the uniform-memory toggle panel drawn by tmp_OnGUI_LeagueUniformMemCheck.
    /// </summary>
    int _x2 = 600;
    int _y2 = 100;

    // Use this for initialization
    void Start()
    {
        // The master lists must be in place before the first OnGUI, because the scroll list and
        // the division lookup read them.
        _league_data_m_list = GameMgr.GetInstance().GetLeagueDataMList();
        _league_division_data_m_list = GameMgr.GetInstance().GetLeagueDivisionDataMList();

        StartCoroutine(load_league());
    }

    /// <summary>
    /// Sends an empty query to the debug league endpoint and polls IsCmpAll once per frame until it
    /// completes. It clears the two appended lists and then parses the response.
    /// </summary>
    IEnumerator load_league()
    {
        HttpLoader http_loader = new HttpLoader();
        http_loader.Startup();

        Dictionary<string, object> query = new Dictionary<string, object>();
        http_loader.AddRequest("php1", Common.GetWebServerURL("web/test/debug_league.php"), query);
        http_loader.StartRequest();

        while (!http_loader.IsCmpAll())
        {
            yield return null;
        }

        Dictionary<string, object> ret_data = http_loader.GetResponceData("php1");
        _division_data_i_list.Clear();
        _league_divison_play_data_i_list.Clear();
        onGetPHPResponse(ret_data);
    }

    /// <summary>
    /// Waits for a loader that the caller has already started, then reloads all league state. The
    /// unlock button uses it so the panel shows the effect of the unlock.
    /// </summary>
    private IEnumerator reload_after(HttpLoader loader)
    {
        while (!loader.IsCmpAll())
        {
            yield return null;
        }
        yield return StartCoroutine(load_league());
    }

    /// <summary>
    /// Reports one play for the selected league and division, with _result and _divisionLastPlay.
    /// The response replaces the division and play lists and refreshes the division reached.
    /// </summary>
    IEnumerator play_league()
    {
        HttpLoader http_loader = new HttpLoader();

        Dictionary<string, object> query = new Dictionary<string, object>();
        query["user_id"] = UserData.GetUserId();
        query["league_id"] = _leagueId;
        query["division_id"] = _divisionId;
        query["result"] = _result;
		query["division_last_play"] = _divisionLastPlay;
        http_loader.Startup();
        http_loader.AddRequest("php1", Common.GetWebServerURL("web/test/debug_league2_play.php"), query);
        http_loader.StartRequest();

        while (!http_loader.IsCmpAll())
        {
            yield return null;
        }

        Dictionary<string, object> ret_data = http_loader.GetResponceData("php1");
        _division_data_i_list.Clear();
        _league_divison_play_data_i_list.Clear();
        onGetPHPResponse(ret_data);
    }

	/// <summary>
	/// Asks the server to move the user to the edited _divisionId.
	/// </summary>
	IEnumerator chg_division()
	{
		HttpLoader http_loader = new HttpLoader();
		
		Dictionary<string, object> query = new Dictionary<string, object>();
		query["user_id"] = UserData.GetUserId();
		query["league_id"] = _leagueId;
		query["division_id"] = _divisionId;
		http_loader.Startup();
		http_loader.AddRequest("php1", Common.GetWebServerURL("web/test/debug_league2_division_chg.php"), query);
		http_loader.StartRequest();
		
		while (!http_loader.IsCmpAll())
		{
			yield return null;
		}
		
		Dictionary<string, object> ret_data = http_loader.GetResponceData("php1");
		_division_data_i_list.Clear();
		_league_divison_play_data_i_list.Clear();
		onGetPHPResponse(ret_data);


		// The parse above has already reset _divisionId to the highest division the server
		// returned. Copying it here makes that the new reset point and ends edit mode.
		_resetDivisionId = _divisionId;
		_isNowDivisionCtrl = false;
	}

    /// <summary>
    /// Parses each block that is present in a response. The league list is cleared only when its
    /// block arrives, so a response without it keeps the old entries.
    /// </summary>
    void onGetPHPResponse(Dictionary<string, object> ret_data)
    {
        // リーグデータ
        if (ret_data.ContainsKey("league_data_i"))
        {
            IDictionary<string, object> obj = ret_data["league_data_i"] as IDictionary<string, object>;
            _league_data_list.Clear();
            foreach (KeyValuePair<string, object> data in obj)
            {
                // A hard cast: an entry that is not a Dictionary<string, object> throws instead of
                // being skipped.
                Dictionary<string, object> info = (Dictionary<string, object>)data.Value;
                League2DataI league_data = new League2DataI();
                league_data._league_id = int.Parse(info["league_id"].ToString());
                // Any non-zero unlock_flag counts as unlocked. For example, "1" gives true and "0"
                // gives false.
                league_data._unlock_flg = int.Parse(info["unlock_flag"].ToString()) != 0 ? true:false;
                _league_data_list.Add(league_data);
            }
        }

        // division
        if (ret_data.ContainsKey("division_data_i"))
        {
            IDictionary<string, object> obj = ret_data["division_data_i"] as IDictionary<string, object>;
            foreach (KeyValuePair<string, object> data in obj)
            {
                League2DivisionDataI division = new League2DivisionDataI();
                division.SetData_fromMetaObj(data.Value as IDictionary<string, object>);
                _division_data_i_list.Add(division);
            }
        }

        // リーグ　プレイデータ
        if (ret_data.ContainsKey("league_division_play_data_i"))
        {
            IDictionary<string, object> obj = ret_data["league_division_play_data_i"] as IDictionary<string, object>;
            foreach (KeyValuePair<string, object> data in obj)
            {
                League2DivisionPlayDataI play = new League2DivisionPlayDataI();
                play.SetData_fromMetaObj(data.Value as IDictionary<string, object>);
                _league_divison_play_data_i_list.Add(play);
            }
        }

        // With no league selected there is nothing to choose a division for, so the lists are
        // updated but _divisionId is left alone.
        if (_leagueId == -1)
        {
            return;
        }

        // divisionの最大値を取得する
        SetDivisionIdFromDivisionDataI();
    }

    /// <summary>
    /// Reports the unlock flag of the first row for the league. A league with no row counts as not
    /// joined.
    /// </summary>
    bool isJoinLeague(int leagueId)
    {
        for (int i=0;i<_league_data_list.Count;i++)
        {
            if (_league_data_list[i]._league_id == leagueId)
            {
                return _league_data_list[i]._unlock_flg;
            }
        }
        return false;
    }

    /// <summary>
    /// Picks, among the user's division rows for _leagueId, the one with the largest _division_id.
    /// The strict comparison keeps the first row on a tie. For example, rows with divisions 0, 2
    /// and 1 give 2. If the league has no row, both the division and the count become -1, which
    /// OnGUI shows as not yet attempted.
    /// </summary>
    void SetDivisionIdFromDivisionDataI()
    {
        // divisionの最大値を取得する
        League2DivisionDataI max_division = null;
        for (int i = 0; i < _division_data_i_list.Count; i++)
        {
            League2DivisionDataI data = _division_data_i_list[i];
            if (_leagueId != data._league_id)
            {
                continue;
            }
            if (max_division != null)
            {
                if (max_division._division_id < data._division_id)
                {
                    max_division = data;
                }
            }
            else
            {
                max_division = data;
            }
        }
        if (max_division != null)
        {
            _divisionId = max_division._division_id;
            _divisionCnt = max_division.GetDivisionCnt();
        }
        else
        {
            _divisionId = -1;
            _divisionCnt = -1;
        }

    }

    /// <summary>
    /// Linear search that returns the first user row matching both ids, or null.
    /// </summary>
    public League2DivisionDataI GetDivisionDataI(int league_id, int division_id)
    {
        for (int i = 0; i < _division_data_i_list.Count; i++)
        {
            if (_division_data_i_list[i]._league_id == league_id
                && _division_data_i_list[i]._division_id == division_id)
            {
                return _division_data_i_list[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Linear search over the master list. OnGUI uses a null result both to show the locked message
    /// and to cap the "+" button at the last division that exists.
    /// </summary>
    public League2DivisionDataM GetDivisionDataM(int league_id, int division_id)
    {
        for (int i = 0; i < _league_division_data_m_list.Count; i++)
        {
            League2DivisionDataM division_data_m = _league_division_data_m_list[i];
            if (division_data_m._league_id == league_id
                && division_data_m._division_id == division_id)
            {
                return division_data_m;
            }
        }
        return null;
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Draws two buttons that flip the static player and enemy uniform-memory check flags in
    /// LeagueGame2.Def. The flags are static, so the change applies wherever those flags are read.
    /// </summary>
    void tmp_OnGUI_LeagueUniformMemCheck()
    {
        int x = _x2;
        int y = _y2;

        GUIStyle style = new GUIStyle();
        style.fontSize = (int)(40 * SingletonMonoBehaviour<GUIScaler>.Instance.GetScaleRate());
        style.normal.textColor = Color.white;

        string str = "Uniform メモリ Max";
        GUI.Label(SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(x, y, 100, 40 * str.Length), str, style);

        string onoff = LeagueGame2.Def.ENABLE_UNIFORM_MEM_PLAYER_CHECK ? "ON" : "OFF";
        if (GUI.Button(SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(x, y + 50, 100, 100), "1P " + onoff))
        {
            LeagueGame2.Def.ENABLE_UNIFORM_MEM_PLAYER_CHECK = !LeagueGame2.Def.ENABLE_UNIFORM_MEM_PLAYER_CHECK;
        }
        onoff = LeagueGame2.Def.ENABLE_UNIFORM_MEM_ENEMY_CHECK ? "ON" : "OFF";
        if (GUI.Button(SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(x + 100, y + 50, 100, 100), "2P " + onoff))
        {
            LeagueGame2.Def.ENABLE_UNIFORM_MEM_ENEMY_CHECK = !LeagueGame2.Def.ENABLE_UNIFORM_MEM_ENEMY_CHECK;
        }
    }


    void OnGUI()
    {
        //ラベル表示
        GUIStyle style = new GUIStyle();
        style.fontSize = (int)(40 * SingletonMonoBehaviour<GUIScaler>.Instance.GetScaleRate());
        style.normal.textColor = Color.white;
        int x = _x;
        int y = _y;
        Rect position = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(x, y + 2, _labelLabelWidth, 90);
        GUI.Label(position, _labelText, style);

        // Placeholders that are replaced a few lines below.
        Rect position_main = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(0, 0, 0, 0);
        Rect position_sub = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(0, 0, 0, 0);
        float vymax;

        int scrol_main_wid = 200;
        int scrol_main_hei = 50;
        int scrol_main_height_disp = 9;

        // The content height gives each league a 50-unit row, matching the row height passed to
        // CreateLeagueScrollView. The visible area is nine rows tall (9 × 50 = 450).
        vymax = _league_data_m_list.Count* 50;
        position_main = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(0, 70, scrol_main_wid, scrol_main_hei * scrol_main_height_disp);
        position_sub = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(0, 0, 70, vymax);
        
        CreateLeagueScrollView(position_main, position_sub, 0, 0, scrol_main_wid, scrol_main_hei);
        // One scroll step equals the visible height divided by the nine visible rows, so each
        // arrow press moves about one row.
        scrol_spped = position_main.height / scrol_main_height_disp; //スクロール速度
        if (GUI.Button(SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(x + 250, _y-25 + 375, 70, 60), "▲"))
        {
            scrollViewVector_main.y -= scrol_spped;
            // Only the upward direction is clamped here, at 0.
            if (scrollViewVector_main.y < 0)
            {
                scrollViewVector_main.y = 0;
            }
        }
        if (GUI.Button(SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(x + 250, _y + 70 + 375, 70, 60), "▼"))
        {
            scrollViewVector_main.y += scrol_spped;
        }

        if (_leagueId != -1)
        {
            string str1 = "リーグID:" + _leagueId.ToString();
            Rect position1 = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(x + 230, y + 50, 200, 300);

            string str2 = "result:" + _result.ToString();
			
			// Uses the confirmed division, not _divisionId, so the text does not change while +/-
			// are being pressed.
			string str3 = "到達division:" + _resetDivisionId.ToString();
			string str4 = _divisionCnt.ToString() + "試合";
			string str5 = "勝ち点合計:" + _winPoint.ToString();


            DateTime start_time;
            DateTime end_time;
            // Either time string format is accepted. Strings in yyyyMMddHHmmss format go to
            // String2DateTime2, and all others go to String2DateTime.
            if (TimeManager.IsFormat_yyyyMMddHHmmss(_startTime))
            {
                start_time = TimeManager.String2DateTime2(_startTime);
            }
            else
            {
                start_time = TimeManager.String2DateTime(_startTime);
            }

            if (TimeManager.IsFormat_yyyyMMddHHmmss(_endTime))
            {
                end_time = TimeManager.String2DateTime2(_endTime);
            }
            else
            {
                end_time = TimeManager.String2DateTime(_endTime);
            }

            bool isPeriod = TimeManager.IsPeriod(start_time, end_time);
            string strState = string.Empty;
            // The checks run in order: outside the league period comes first, then no division
            // reached (_divisionId == -1), and only otherwise are the division and match count
            // shown.
            if (!isPeriod)
            {
                strState = "期間外";
				str5 = string.Empty;
            }
            else if (_divisionId == -1)
            {
				strState = "未挑戦";
				str5 = string.Empty;
            }
            else
            {
				strState = str3 + "\n" + str4;
            }

            GUI.Label(position1, str1 + "\n" + _leagueName + "\n" + str2 + "\n\n" + strState + "\n" + str5);

            //-----
            Color tmp_color = GUI.backgroundColor;

            int bx = x + 400;
            int by = y + 50;

            GUI.backgroundColor = Color.magenta;
            Rect unlock_puttonPosition1 = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(x + 400, by, 240, 60);
            if (GUI.Button(unlock_puttonPosition1, "アンロック(参加)"))
            {
                // The request is started here, and reload_after refreshes the lists once it
                // completes.
                HttpLoader http_loader = new HttpLoader();
                
                Dictionary<string, object> query = new Dictionary<string, object>();
                query["user_id"] = UserData.GetUserId();
                query["league_id"] = _leagueId;
                http_loader.Startup();
                http_loader.AddRequest("php1", Common.GetWebServerURL("web/test/debug_league2_unlock.php"), query);
				http_loader.StartRequest();
                StartCoroutine(reload_after(http_loader));
            }
            by += 70;

            // 到達divisionを設定する
            League2DivisionDataM division_data_m = GetDivisionDataM(_leagueId, _divisionId);
            Rect up_position2 = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(bx + 10, by, 500, 30);
            string str6 = string.Empty;
            if (division_data_m != null)
            {
                if (!_isNowDivisionCtrl)
                {
                    str6 = "到達divisionを変更するには＋－で操作する。";
                }
                else
                {
                    str6 = "到達divisionを: " + division_data_m._name + "に設定する。";
                }
            }else
            {
                str6 = "ロック状態（このリーグに参加していない）";
            }
            // A league the user has not unlocked stops drawing here, so the division message and
            // all controls below are hidden. Only the unlock button remains.
            if (isJoinLeague(_leagueId) == false)
            {
                return;
            }
            
            GUI.Label(up_position2, str6);

            GUI.backgroundColor = tmp_color;
            // Remembered so that a change made by either button this frame can be detected below.
            int tmp_div_id = _divisionId;
            if (GUI.Button(SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(bx, by + 40, 180, 60), "-"))
            {
                // Clamped at 0, so the first division is the lowest reachable.
                _divisionId--;
                if (_divisionId < 0)
                {
                    _divisionId = 0;
                }
            }
            if (GUI.Button(SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(bx + 220, by + 40, 180, 60), "+"))
            {
                _divisionId++;
                // The increment is undone when the master data has no next division. For example,
                // with divisions 0 to 3, pressing "+" at 3 tries 4, finds nothing and returns to
                // 3.
                if (GetDivisionDataM(_leagueId, _divisionId) == null)
                {
                    _divisionId--;
                }
            }
            GUI.backgroundColor = Color.magenta;
            // Any change enters edit mode, even one that returns to the reset value. Only the
            // reset button or a completed change request leaves edit mode.
            if (!_isNowDivisionCtrl && tmp_div_id != _divisionId)
            {
                _isNowDivisionCtrl = true;
            }

            GUI.backgroundColor = tmp_color;
            if (_isNowDivisionCtrl)
            {
				by += 100;

                Rect chg_div_szPos= SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(bx + 10, by, 200, 40);
                GUI.Label(chg_div_szPos, "---division操作中 ---");

				by += 45;
                GUI.backgroundColor = Color.magenta;
                Rect btn_chg_resetPos = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(bx, by, 150, 60);
                if (GUI.Button(btn_chg_resetPos, "リセット"))
                {
                    _isNowDivisionCtrl = false;
                    // Discards the edit locally without contacting the server.
                    _divisionId = _resetDivisionId;
                }
                GUI.backgroundColor = Color.magenta;
                Rect btn_chg_changePos = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(bx + 200, by, 150, 60);
                if (GUI.Button(btn_chg_changePos, "division変更"))
                {
                    StartCoroutine(chg_division());
                }
                
            }
            else
            {
				by += 100;

                Rect button_menuSzPos = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(bx + 10, by, 200, 40);
                GUI.Label(button_menuSzPos, "--- 勝ち点操作 ---");

				by += 45;
                GUI.backgroundColor = Color.magenta;
                Rect button1Position = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(bx, by, 150, 60);
                if (GUI.Button(button1Position, "勝ち +３点"))
                {
                    // Each result button sets the value sent as "result" before the request
                    // starts. The request sends the division currently held in _divisionId.
                    _result = 1;
                    StartCoroutine(play_league());
                }
                GUI.backgroundColor = Color.magenta;
                Rect button2Position = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(bx + 200, by, 150, 60);
                if (GUI.Button(button2Position, "勝ち +１点"))
                {
                    _result = 4;
                    StartCoroutine(play_league());
                }
                GUI.backgroundColor = Color.magenta;
                Rect button3Position = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(bx + 400, by, 150, 60);
                if (GUI.Button(button3Position, "負け"))
                {
                    _result = 0;
                    StartCoroutine(play_league());
                }
                
				by += 80;
                Rect button_menu2SzPos = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(bx + 10, by, 200, 40);
                GUI.Label(button_menu2SzPos, "--- 便利ボタン ---");

				by += 45;
				GUI.backgroundColor = Color.magenta;
				Rect button_Easy1Position = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(bx , by, 150, 60);
				if (GUI.Button(button_Easy1Position, "昇格戦に"))
				{
					// These buttons send 0, 1 or 2 as division_last_play along with the current
					// _result.
					_divisionLastPlay = 0;
					StartCoroutine(play_league());
				}
				GUI.backgroundColor = Color.magenta;
				Rect button_Easy2Position = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(bx + 170, by, 150, 60);
				if (GUI.Button(button_Easy2Position, "降格戦に"))
				{
					_divisionLastPlay = 1;
					StartCoroutine(play_league());
				}
				GUI.backgroundColor = Color.magenta;
				Rect button_Easy3Position = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(bx + 340, by, 150, 60);
				if (GUI.Button(button_Easy3Position, "維持寸前に"))
				{
					_divisionLastPlay = 2;
					StartCoroutine(play_league());
				}
            }

            
            GUI.backgroundColor = tmp_color;
        }
    }


    /*
     * @fn リーグデータのスクロールビューの作成
     * */
    public void CreateLeagueScrollView(Rect a_position, Rect a_view_rect, int a_start_x, int a_start_y, int a_width, int a_height)
    {
        // With no master leagues, no scroll view is begun, so no matching EndScrollView is needed.
        if (_league_data_m_list.Count <= 0)
        {
            return;
        }

        GUISkin skin = GUI.skin;
        // The vertical style is built as a new GUIStyle from the skin's style, while the
        // horizontal style is the skin's own instance.
        GUIStyle vStyle = new GUIStyle(skin.verticalScrollbar);
        GUIStyle hStyle = skin.horizontalScrollbar;

        // The scroll position is written back each frame, so the arrow buttons in OnGUI and
        // dragging both work on the same scrollViewVector_main.
        scrollViewVector_main = GUI.BeginScrollView(a_position, scrollViewVector_main, a_view_rect, hStyle, vStyle);

        for (int i = 0; i < _league_data_m_list.Count; i++)
        {
            // Rows are stacked a_height apart from a_start_y, so row i is at a_start_y + i ×
            // a_height.
            Rect button_Szpos = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(a_start_x + 10, a_start_y + i * a_height, a_width, a_height);


            if (GUI.Button(button_Szpos, _league_data_m_list[i]._name))
            {
                _leagueId = _league_data_m_list[i]._league_id;
				_leagueName = _league_data_m_list[i]._name;
				_startTime = _league_data_m_list[i]._start_time;
				_endTime = _league_data_m_list[i]._end_time;
                // divisionの最大値を取得する
                SetDivisionIdFromDivisionDataI();
				_resetDivisionId = _divisionId;
				_isNowDivisionCtrl = false;
            }
        }

        GUI.EndScrollView();
    }


    /// <summary>
    /// One parsed row of the league_data_i block: a league id with its unlock flag, as read by
    /// isJoinLeague.
    /// </summary>
    class League2DataI
    {
        public bool _unlock_flg;
        public int _league_id = -1;
    }

}
