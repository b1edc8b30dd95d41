/*
 * Shows the detail panel for one character in a catalog whose list is owned by a
 * PlayersbookManager, and lets the user browse backgrounds, appearances, voice lines and an
 * animated SD figure. Init must run first: it stores the parent, puts background 1 in the list,
 * wires every button and hides the panel. Open and the character or background buttons all start
 * LoadCoroutine on the system MonoBehaviour. LoadCoroutine requests profile, voice line, league
 * and asset loads under one asset key, waits for all of them, then calls SetChara to fill the UI,
 * shows the panel and hides the parent list. _chara_id, _nowAppearanceId, _bg_index and _bg_list
 * persist between loads, so reopening the same character keeps its appearance and background.
 */
using UnityEngine;
using GameLib;
using League;

using System.Collections.Generic;
using System.Collections;

/// <summary>
/// State below outlives a single load; SetChara compares against _chara_id to decide whether the
/// character-dependent UI must be rebuilt.
/// </summary>
public class PlayersbookDetail : ConfirmBase 
{
    //アセットキー
    private const string ASSET_KEY = "PlayersbookManager";
    /// <summary>
    /// Appearance id used whenever a different character is loaded; appearance ids are the keys of
    /// the character's _appearance_data.
    /// </summary>
    private const string													DEFAULT_APPEARANCEID 			= "0000";	// デホルトの服装ID.
    // Enum.
    public enum SCREEN {
        STATUS = 0,
        ZOOM
    }
    // BGアセットバンドル
    [SerializeField]
    private BGFromAssetBundle _bg;
    [SerializeField]
    private ButtonAction _button_change_appearance;
    //ステータス
    [SerializeField, Header("■ステータス")] 
    private GameObject _obj_status;
    [SerializeField]
    private GameObject _obj_interface;
    [SerializeField]
    private ButtonAction _button_status_clear;
    [SerializeField]
    private ButtonAction _button_status_rotate;
    [SerializeField]
    private ButtonAction _button_status_voice;
    [SerializeField]
    private ButtonAction _button_status_bg_next;
    [SerializeField]
    private ButtonAction _button_status_bg_back;
    [SerializeField]
    private ButtonAction _button_status_scenario;
    [SerializeField]
    private ButtonAction _button_status_training;
    [SerializeField]
    private ButtonAction _button_status_change;
    [SerializeField]
    private ButtonAction _button_status_chara_next;
    [SerializeField]
    private ButtonAction _button_status_chara_back;
    [SerializeField]
    private ButtonAction _button_return;
    [SerializeField]
    private Menu.ButtonMenu _button_menu;
    [SerializeField]
    private NaviChara _navi_status;
    /// 0
    [SerializeField, Header("■ステータス情報")] 
    private GameObject _obj_status_info_0;
    [SerializeField]
    private PresetName _name;
    [SerializeField]
    private TextUnit _text_cv;
    [SerializeField]
    private TextUnit _text_nickname;
    [SerializeField]
    private TextUnit _text_height;
    [SerializeField]
    private TextUnit _text_weight;
    [SerializeField]
    private TextUnit _text_size;
    [SerializeField]
    private TextUnit _text_birthday;
    [SerializeField]
    private TextUnit _text_blood;
    [SerializeField]
    private TextUnit _text_birthplace;
    [SerializeField]
    private TextUnit _text_hobby;
    /// 1
    [SerializeField]
    private GameObject _obj_status_info_1;
    [SerializeField]
    private TextUnit _text_chara_text;
    [SerializeField]
    private LeagueCharaSd _league_chara;
    //拡大回転
    [SerializeField, Header("■拡大回転")] 
    private GameObject _obj_zoom;
    [SerializeField]
    private ButtonAction _button_zoom_rotate;
    [SerializeField]
    private NaviChara _navi_zoom;
    //親
    private PlayersbookManager _parent;
    //キャラID
    private int _chara_id;
    //背景
    private List<int> _bg_list = new List<int>();
    /// <summary>
    /// Index into _bg_list, wrapped in both directions by the background buttons and kept across
    /// character switches; it must stay within _bg_list, because LoadCoroutine indexes the list
    /// with it.
    /// </summary>
    private int _bg_index;
    //ステータス位置
    private int _status_index;
    //表示フラグ
    private bool _interface_flg = true;
    private bool _zoom_flg;
    //リーグSSP
    private bool _load_league_ssp;
    /// <summary>
    /// Three SSP units, one per row of the motion table in SetSdChara; the array is allocated once
    /// and its entries are replaced on each rebuild.
    /// </summary>
    private SSPUnit[] _ssp_league_chara;
    //ナビセリフ
    private List<SerifData> _serif_list;
    /// <summary>
    /// Position in _serif_list of the last line played; PlayNaviVoice advances it before playing.
    /// </summary>
    private int _serif_index;
    //服装
    private string	_nowAppearanceId = DEFAULT_APPEARANCEID;		// 服装ID.

    /**
	 * 初期化
	 */
    public void Init(PlayersbookManager a_parent)
    {
        _parent = a_parent;
        _bg_index = 0;
        _status_index = 0;
        _interface_flg = true;
        _zoom_flg = false;
        // Guarantees _bg_list has an entry, since LoadCoroutine reads _bg_list[a_bg_index]; with
        // this single entry both background buttons resolve to index 0.
        AddBg (1);

        //ステータス　クリアボタン
		_button_status_clear.SetDecisionState(ButtonAction.State.NONE);
        // Toggles the whole interface layer so only the character and background stay visible; any
        // voice still playing is stopped first.
        _button_status_clear.SetActionFunction(() => { 
           StopNaviVoice();
           _interface_flg = !_interface_flg;
           _obj_interface.SetActive(_interface_flg);
        });
        //ステータス　拡大回転へ遷移ボタン
		_button_status_rotate.SetDecisionState(ButtonAction.State.NONE);
		_button_status_rotate.SetActionFunction(() => {ChangeScreen(SCREEN.ZOOM);}); 
        //ステータス　ナビ会話ボタン
		_button_status_voice.SetDecisionState(ButtonAction.State.NONE);
        _button_status_voice.SetActionFunction(() => {PlayNaviVoice();});
        //ステータス　背景切り替えボタン　次へ
		_button_status_bg_next.SetDecisionState(ButtonAction.State.NONE);
        _button_status_bg_next.SetActionFunction(() => 
        {
			// Wraps forward, e.g. with three backgrounds index 2 becomes 0.
			_bg_index = (_bg_index+1) < _bg_list.Count ? (_bg_index+1) : 0 ;
            // The full load reruns with the same character and appearance; because the id is
            // unchanged, SetChara skips its rebuild and only _bg.Setup runs.
            GameMgr.GetInstance().GetSystemMonobehaviour().StartCoroutine( LoadCoroutine(_chara_id, _nowAppearanceId, _bg_index) );
        }); 
        //ステータス　背景切り替えボタン　前へ
		_button_status_bg_back.SetDecisionState(ButtonAction.State.NONE);
        _button_status_bg_back.SetActionFunction(() => 
        {
			// Wraps backward, e.g. with three backgrounds index 0 becomes 2.
			_bg_index = (_bg_index-1) < 0 ? (_bg_list.Count-1) : (_bg_index-1);
            GameMgr.GetInstance().GetSystemMonobehaviour().StartCoroutine( LoadCoroutine(_chara_id, _nowAppearanceId, _bg_index) );
        }); 
        //ステータス　シナリオボタン
		_button_status_scenario.SetDecisionState(ButtonAction.State.NONE);
        _button_status_scenario.SetActionFunction(() => {
            // Leaves this screen for the character's scenario menu using its _man_id; nothing
            // happens if the character data is missing.
            StdChara.CharaDataEx chara_data = GameLib.GameMgr.GetInstance().GetCharaData_fromCharaId(_chara_id);
            if (chara_data != null) {
                StopNaviVoice();
                StdChara.LoadLevel(
                    chara_data._man_id, 
                    Chara.CharaMenu.MENU.SCENARIO,
                    0.5f,
                    -1f
                );
            }
        }); 
        //ステータス　トレーニングボタン
		_button_status_training.SetDecisionState(ButtonAction.State.NONE);
        _button_status_training.SetActionFunction(() => {
            StdChara.CharaDataEx chara_data = GameLib.GameMgr.GetInstance().GetCharaData_fromCharaId(_chara_id);
            if (chara_data != null) {
                StopNaviVoice();
                StdChara.LoadLevel(
                    chara_data._man_id, 
                    Chara.CharaMenu.MENU.STATUS,
                    0.5f,
                    -1f
                );
            }
        }); 
        //ステータス　情報ページ切り替えボタン
		_button_status_change.SetDecisionState(ButtonAction.State.NONE);
        _button_status_change.SetActionFunction(() => {
            // Two info pages, so the index alternates 0, 1, 0.
            _status_index = (_status_index+1) < 2 ? (_status_index+1) : 0 ;
            SetStatusInfo(_status_index);
        }); 
        //ステータス　キャラ切り替えボタン　次へ
		_button_status_chara_next.SetDecisionState(ButtonAction.State.NONE);
        _button_status_chara_next.SetActionFunction(() => {
            StopNaviVoice();
            // The parent picks the neighbouring character; the appearance is reset before loading
            // so the new character starts in the default outfit.
            int a = _parent.GetNextChara(_chara_id);
            _nowAppearanceId = DEFAULT_APPEARANCEID;
            GameMgr.GetInstance().GetSystemMonobehaviour().StartCoroutine(LoadCoroutine(a, _nowAppearanceId, _bg_index));
        }); 
        //ステータス　キャラ切り替えボタン　前へ
		_button_status_chara_back.SetDecisionState(ButtonAction.State.NONE);
        _button_status_chara_back.SetActionFunction(() => {
            StopNaviVoice();
            int a = _parent.GetBackChara(_chara_id);
            _nowAppearanceId = DEFAULT_APPEARANCEID;
            GameMgr.GetInstance().GetSystemMonobehaviour().StartCoroutine(LoadCoroutine(a, _nowAppearanceId, _bg_index));
        }); 
        // 戻るボタン
        _button_return.SetDecisionState(ButtonAction.State.NONE);
        // Hands control back to the list: it is shown again and this panel is hidden.
        _button_return.SetActionFunction(() => {
            StopNaviVoice();
            _parent.SetListActive(true);
            Off();
        });
        //ボタンメニュー
        _button_menu.SetDecisionState(ButtonAction.State.NONE);
        //回転　ステータスへ遷移ボタン
        _button_zoom_rotate.SetDecisionState(ButtonAction.State.NONE);
        _button_zoom_rotate.SetActionFunction(() => {ChangeScreen(SCREEN.STATUS);}); 
        // 服装変更ボタン.
        _button_change_appearance.SetDecisionState(ButtonAction.State.NONE);
		_button_change_appearance.SetActionFunction(() => {ChangeAppearance();});
        
        // Hides the panel once wiring is done; it is shown only after a load finishes.
        Off();
    }

    /// <summary>
    /// Entry point from the list; a_loading_panel says the caller already shows the loading panel,
    /// which this screen then closes instead of opening its own indicator.
    /// </summary>
    public void Open(int a_chara_id, bool a_loading_panel=false)
    {
        // Unknown ids abort the open, still closing the caller's loading panel so it is not left
        // on screen.
        if (GameMgr.GetInstance().GetCharaData_fromCharaId(a_chara_id) == null) {
            if (a_loading_panel==true) {
                GameMgr.GetInstance().EndLoadingPanel();
            }
            return;
        }

        // Reopening the same character keeps the current appearance; any other character starts in
        // the default one.
        string a_appearanceId = _nowAppearanceId;
        if (a_chara_id != _chara_id) {
            a_appearanceId = DEFAULT_APPEARANCEID;
        }
        GameMgr.GetInstance().GetSystemMonobehaviour().StartCoroutine( LoadCoroutine(a_chara_id, a_appearanceId, _bg_index, a_loading_panel) );
    }

    /// <summary>
    /// Applies loaded data to the UI; the rebuild runs only when a_chara_id differs from the
    /// current id, so repeated loads of one character only refresh the background.
    /// </summary>
    public void SetChara(int a_chara_id, string a_appearanceId)
    {
        if (_chara_id != a_chara_id) {
            _chara_id = a_chara_id;
            _nowAppearanceId = a_appearanceId;
            StdChara.CharaDataEx chara_data = GameLib.GameMgr.GetInstance().GetCharaData_fromCharaId(_chara_id);
            GameLib.CharaProfData prof_data = GameLib.GameMgr.GetInstance().GetCharaProfData(_chara_id);
            GameLib.CharaMasterData master_data = GameLib.GameMgr.GetInstance().GetCharaMasterData(_chara_id);
            // ナビ情報を適用する.
            Dictionary<string, int> cData = StdChara.CharaAppearance( a_appearanceId );
            _navi_status.SetChara (chara_data._chara_id, cData["pose"], cData["costume"], StdChara.FACE.BASIC, false, false);
            _navi_zoom.SetChara (chara_data._chara_id, cData["pose"], cData["costume"], StdChara.FACE.BASIC, false, false);

            //SDキャラ初期化
            SetSdChara(a_chara_id, a_appearanceId);

            //セリフ
            _serif_list = new List<SerifData>();
            _serif_index = 0;
            // Keeps only lines that have a voice, have _place below 100, and pass
            // NaviChara.IsSerifCondition for this character.
            SerifData[] serif_data = GameMgr.GetInstance().GetSerifData(_chara_id, -1, true);
            foreach (SerifData data in serif_data) {
                //セリフ
                if (string.IsNullOrEmpty(data._voice)) {
                    continue;
                }
                //救出、リーグ
                if (data._place >= 100) {
                    continue;
                }
                //全体、ファンレベルのみ
                bool check_money_flg = false;
                if (!NaviChara.IsSerifCondition(data, chara_data, ref check_money_flg)) {
                    continue;
                }
                _serif_list.Add(data);
            }
            // With no playable lines the voice button is disabled, so PlayNaviVoice is not reached
            // from the button with an empty list.
            _button_status_voice._invalid_flg = (_serif_list.Count <= 0);

            /* 基本情報 */
            _name.SetName(chara_data._name);
            _name.SetFurigana(chara_data._furigana);
            _text_cv.SetText(prof_data._voice_actor, 0, false);
            _text_nickname.SetText(prof_data._nickname, 0, false);
            _text_height.SetText(prof_data._hight, 0, false);
            _text_weight.SetText(prof_data._weight, 0, false);
            _text_size.SetText(prof_data._size, 0, false);
            _text_birthday.SetText(prof_data._birthday, 0, false);
            _text_blood.SetText(prof_data._blood, 0, false);
            _text_birthplace.SetText(prof_data._birthplace, 0, false);
            _text_hobby.SetText(prof_data._hobby, 0, false);
            _text_chara_text.SetText(prof_data._comment, 16, false);
            // A newly loaded character starts on page 0, which also schedules the SD figure to
            // appear.
            _status_index = 0;
            SetStatusInfo(_status_index);

            //服装変更
            List<string> key_list = new List<string>(chara_data._appearance_data.Keys);
            // Changing outfits needs at least two appearances; with one the button is disabled.
            _button_change_appearance._invalid_flg = (key_list.Count <= 1);

            //回転
            if (master_data._rotate_flg == 1) {
                _button_status_rotate._invalid_flg = false;
            } else {
                _button_status_rotate._invalid_flg = true;
            }
        }

        // Runs on every load, including background-only changes for the same character.
        _bg.Setup();
    }

    /// <summary>
    /// Rebuilds the animated SD figure only when the component is assigned and LoadCoroutine has
    /// requested the SSP assets; previous units are deleted first.
    /// </summary>
    private void SetSdChara(int a_chara_id, string a_appearanceId)
    {
        if (_league_chara != null && _load_league_ssp) {
            ReleaseSSP();
            if (_ssp_league_chara == null) {
                _ssp_league_chara = new SSPUnit[3];
            }
            
            StdChara.CharaDataEx chara_data = GameMgr.GetInstance().GetCharaData_fromCharaId(a_chara_id);
            // a_appearanceId must be a key of the character's appearance data, otherwise the
            // dictionary lookup throws.
            StdChara.AppearanceData app_data = chara_data._appearance_data[a_appearanceId];
            //uniformId変更対応
            int uniformId = app_data.GetUniformId();
            // The appearance's value is replaced by 1, so the textures below come from uniform 1
            // for every appearance.
            uniformId = 1;

            Texture2D uniformMainTex = GameAssetMgr.GetInstance().Load2_chara_uniform2<Texture2D>(uniformId, "uniform_00");
            Texture2D uniformSubTex = GameAssetMgr.GetInstance().Load2_chara_uniform2<Texture2D>(uniformId, "uniform_01");
            Texture2D effTex = SpriteManager.SetSprite(Resource.GetPath(Resource.Type.CharaExtra, Resource.Kind.Head, a_chara_id), 0).texture;

            // Each row holds an animation type, a column not read here, the asset bundle name and
            // the asset name passed to Load2_ssp; row order matches the unit array index.
            object[,] motion_data = new object[,] {
                { LeagueCharaSd.ANIMATION_TYPE.RUN,   null, "ssp_player_run1",  "player_run1"  },
                { LeagueCharaSd.ANIMATION_TYPE.JUMP1, null, "ssp_player_jump1", "player_jump1" },
                { LeagueCharaSd.ANIMATION_TYPE.JUMP2, null, "ssp_player_jump2", "player_jump2" }
            };

            if (_load_league_ssp) {
                for (int i = 0; i < _ssp_league_chara.Length; ++i) {
                    // Each unit gets its own view object under the parent that LeagueCharaSd
                    // provides for that animation type, and receives the shared uniform and head
                    // textures.
                    GameObject ssp_obj = SSPUnit.CreateSSPViewObj(_league_chara.GetCharaParent((LeagueCharaSd.ANIMATION_TYPE)motion_data[i, 0]));
                    _ssp_league_chara[i] = new SSPUnit();
                    _ssp_league_chara[i].LoadFile_fromResourceObj(GameAssetMgr.GetInstance().Load2_ssp<GameObject>(motion_data[i, 2].ToString(), motion_data[i, 3].ToString()), false, ssp_obj);
                    _league_chara.SetSdChara(_ssp_league_chara[i], 
                        effTex, 
                        uniformMainTex, 
                        uniformSubTex, 
                        Vector3.zero, 
                        Vector3.one, 
                        ssp_obj, 
                        (LeagueCharaSd.ANIMATION_TYPE)motion_data[i, 0]
                    );
                }
                // The figure always starts on the run animation.
                LeagueCharaSd.ANIMATION_TYPE type = LeagueCharaSd.ANIMATION_TYPE.RUN;
                _league_chara.ChangeAnimationType(type);
                _league_chara.PlaySdChara(type, 0, 0, -1, 0f);
                _league_chara.SetDecisionState(ButtonAction.State.NONE);
                _league_chara.SetActionFunction(() => {
                    // Each tap advances one animation and wraps after JUMP2, giving RUN, JUMP1,
                    // JUMP2, RUN; this relies on the enum order. A paused animation is resumed;
                    // one not yet playing is started.
                    LeagueCharaSd.ANIMATION_TYPE next_type = ((int)_league_chara.GetAnimationType() >= (int)LeagueCharaSd.ANIMATION_TYPE.JUMP2) ? LeagueCharaSd.ANIMATION_TYPE.RUN : (_league_chara.GetAnimationType() + 1);
                    _league_chara.ChangeAnimationType(next_type);
                    if (_league_chara.CheckPauseSdChara(next_type)) {
                        _league_chara.PauseSdChara(false, next_type);
                    } else if (!_league_chara.CheckPlaySdChara(next_type)) {
                        _league_chara.PlaySdChara(next_type, 0, 0, -1, 0f);
                    }
                });
                // Kept hidden here; LeagueCharaSdCoroutine shows it a frame later when page 0 is
                // displayed.
                _league_chara.gameObject.SetActive(false);
            }
        }
    }

    private IEnumerator LeagueCharaSdCoroutine()
    {
        // Waits one frame before activating the figure.
        yield return 0;
        if(_load_league_ssp) {
            _league_chara.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Requests every load the detail screen needs, polls each frame until all are done, then
    /// applies the data and shows the panel. a_bg_index must be valid for _bg_list.
    /// </summary>
    private IEnumerator LoadCoroutine(int a_chara_id, string a_appearanceId, int a_bg_index, bool a_loading_panel=false)
    {
        StdChara.CharaDataEx chara_data = GameMgr.GetInstance().GetCharaData_fromCharaId(a_chara_id);

        // Opens the short indicator only when the caller has no loading panel; the matching close
        // is chosen at the end by the same flag.
        if (a_loading_panel == false) {
            GameMgr.GetInstance().StartIndicatorPanel(0.5f);
        }
        NaviChara.LoadSerifData(GameMgr.GetInstance().GetSystemMonobehaviour(), new List<int>() { a_chara_id }, -1, true);
        GameMgr.GetInstance().ReadCharaProfDataRequest(a_chara_id);

        GameLib.GameMgr.GetInstance().StartLoad_CharaLeague(a_chara_id);
        // The three SSP assets are requested only on the first load; the flag stays set afterwards
        // and also enables SetSdChara.
        if(!_load_league_ssp) {
            GameAssetMgr.GetInstance().StartLoadAsset_Ssp(GameMgr.GetInstance().GetSystemMonobehaviour(), "ssp_player_run1", ASSET_KEY);
            GameAssetMgr.GetInstance().StartLoadAsset_Ssp(GameMgr.GetInstance().GetSystemMonobehaviour(), "ssp_player_jump1", ASSET_KEY);
            GameAssetMgr.GetInstance().StartLoadAsset_Ssp(GameMgr.GetInstance().GetSystemMonobehaviour(), "ssp_player_jump2", ASSET_KEY);
            _load_league_ssp = true;
        }

        _bg._fileId = _bg_list[a_bg_index];
        _bg.LoadAsset(ASSET_KEY, GameMgr.GetInstance().GetSystemMonobehaviour());

        GameMgr gameMgr = GameMgr.GetInstance();
        foreach (string appearanceKey in chara_data._appearance_data.Keys) {
            // Builds a numeric id from the four-digit character id followed by the appearance key,
            // e.g. character 12 with key "0000" gives "00120000", parsed as 120000.
            int load_id = int.Parse(string.Format("{0:D4}{1}", a_chara_id, appearanceKey));
            Dictionary<string, int> data = StdChara.CharaFormat(load_id);
            GameAssetMgr.GetInstance().StartLoadAsset_Chara(GameMgr.GetInstance().GetSystemMonobehaviour(), data["chara_id"], data["pose"], data["costume"], ASSET_KEY);

            //服装のアセット.
            StdChara.AppearanceData appearanceData = chara_data._appearance_data[appearanceKey];
            //uniformId変更対応
            int uniformId = appearanceData.GetUniformId();
            // As in SetSdChara, uniform 1 is requested for every appearance.
            uniformId = 1;

            GameAssetMgr.GetInstance().StartLoadAsset_CharaUniform2(GameMgr.GetInstance().GetSystemMonobehaviour(), uniformId, ASSET_KEY);
        }
        
        //読み込み待ち
        while(gameMgr.GetCharaProfData(a_chara_id) == null ) {
            yield return 0;
        }
        while(GameAssetMgr.GetInstance().IsEndLoadAsset(ASSET_KEY) == false ){
           yield return 0;
        }
        while(gameMgr.IsLoading_CharaLeague()){
           yield return 0;
        }
        while(gameMgr.IsLoading_Chara()){
           yield return 0;
        }
        while(NaviChara.IsLoadingSerifData()){
           yield return 0;
        }

        // SetChara runs only after profile, voice line and asset data exist, since it reads all of
        // them.
        SetChara(a_chara_id, a_appearanceId);
        On();
        _parent.SetListActive(false);
        if (a_loading_panel==true) {
            GameMgr.GetInstance().EndLoadingPanel();
        } else {
            GameMgr.GetInstance().EndIndicatorPanel();
        }
    }

    /**
	 * 服装変更：次へ
	 */
    private void ChangeAppearance()
    {
        // Cycles to the next appearance key, wrapping to the first; if the current id is not a
        // key, IndexOf returns -1 and the first key is chosen. Only the two navi models change;
        // the SD figure and background are not reloaded.
        StdChara.CharaDataEx chara_data = GameMgr.GetInstance().GetCharaData_fromCharaId(_chara_id);

        List<string> key_list = new List<string>(chara_data._appearance_data.Keys);
        int now_index = key_list.IndexOf( _nowAppearanceId );
        string change_appearanceId = key_list[(now_index+1) < key_list.Count ? (now_index+1) : 0];

        // ナビ情報を適用する.
        Dictionary<string, int> cData = StdChara.CharaAppearance(change_appearanceId);
        _navi_status.SetChara (chara_data._chara_id, cData["pose"], cData["costume"], StdChara.FACE.BASIC, false, false);
        _navi_zoom.SetChara (chara_data._chara_id, cData["pose"], cData["costume"], StdChara.FACE.BASIC, false, false);

        _nowAppearanceId = change_appearanceId;
        StopNaviVoice();
        // When the zoom screen is showing, the new model is fitted again to the rotated layout.
        if (_obj_zoom.activeSelf) {
            SetCharaScale(SCREEN.ZOOM);
        }
    }

    private void InitStatus()
    {
        // Undoes the rotation and scaling that InitZoom applies to the background.
        _bg.gameObject.transform.localEulerAngles = Vector3.zero;
        _bg.gameObject.transform.localScale = Vector3.one;

        _button_change_appearance.gameObject.transform.localEulerAngles = Vector3.zero;
    }

    private void InitZoom()
    {
        SetCharaScale(SCREEN.ZOOM);
        // Background and appearance button are turned 90 degrees for the rotated zoom layout, and
        // the background is enlarged by a fixed factor.
        _bg.gameObject.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 90.0f);
        float bgScale = 1.778125f;
        _bg.gameObject.transform.localScale = new Vector3(bgScale, bgScale, 1.0f);
        
        _button_change_appearance.gameObject.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 90.0f);
    }

    /// <summary>
    /// Fits the zoom model to the rotated screen; a_screen values other than ZOOM change nothing.
    /// </summary>
    private void SetCharaScale(SCREEN a_screen)
    {
        if(a_screen == SCREEN.ZOOM) {
            _navi_zoom.gameObject.transform.localPosition = Vector3.zero;
            _navi_zoom.gameObject.transform.localScale = Vector3.one;
            _navi_zoom.gameObject.transform.localEulerAngles = Vector3.zero;

            // Transforms are reset first so the scale rate and pivot offset below are measured
            // from a neutral state.
            _navi_zoom._chara._trans.gameObject.transform.localPosition = Vector3.zero;
            _navi_zoom._chara._trans.gameObject.transform.localScale = Vector3.one;

            _navi_zoom.gameObject.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 90.0f);
            // The rate is capped at 1, so the model is shrunk to fit but never enlarged, e.g. 1.3
            // becomes 1.0 while 0.8 stays.
            float scale_rate = _navi_zoom._chara.GetScaleRate(1138f, 640f);
            if(scale_rate > 1.0f) {
                scale_rate = 1.0f;
            }
            _navi_zoom.gameObject.transform.localScale = new Vector3(scale_rate,scale_rate,1.0f);
            Vector2 pivotOffset = _navi_zoom._chara.GetPivotOffset();
            // The model is placed at the character's pivot offset after scaling and rotating.
            _navi_zoom.gameObject.transform.localPosition = new Vector3(pivotOffset.x, pivotOffset.y, 0.0f);
        }
    }

    /// <summary>
    /// Switches the visible root object and resets the transforms for that layout; voice playback
    /// is stopped first.
    /// </summary>
    private void ChangeScreen(SCREEN a_screen)
    {
        StopNaviVoice();
        if(a_screen == SCREEN.STATUS) {
            _obj_status.SetActive(true);
            _obj_zoom.SetActive(false);
            InitStatus();
        } else if(a_screen == SCREEN.ZOOM) {
            _obj_status.SetActive(false);
            _obj_zoom.SetActive(true);
            InitZoom();
        }
    }

    /// <summary>
    /// Stops any current line, then advances before playing, e.g. with three lines index 0 plays 1,
    /// then 2, then 0; with one line it stays at 0.
    /// </summary>
    public void PlayNaviVoice()
    {
        StopNaviVoice();
        if (_serif_list.Count > 0) {
            _serif_index = (_serif_index >= (_serif_list.Count-1)) ? 0 : (_serif_index + 1);
            SerifData data = _serif_list[_serif_index];
            _navi_status.SetCommentReaction(data);
        }
    }

    public void StopNaviVoice()
    {
        _navi_status.StopNaviVoice();
    }

    /// <summary>
    /// Deletes every unit; the array itself is kept for reuse by SetSdChara.
    /// </summary>
    public void ReleaseSSP()
    {
        if (_ssp_league_chara != null) {
            for (int i = 0; i < _ssp_league_chara.Length; ++i) {
                _ssp_league_chara[i].Delete();
            }
        }
    }

    /// <summary>
    /// Page 0 also starts the coroutine that makes the SD figure visible a frame later.
    /// </summary>
    public void SetStatusInfo(int a_index)
    {
        if(a_index == 0) {
            _obj_status_info_0.SetActive(true);
            _obj_status_info_1.SetActive(false);
            GameMgr.GetInstance().GetSystemMonobehaviour().StartCoroutine( LeagueCharaSdCoroutine() );
        } else {
            _obj_status_info_0.SetActive(false);
            _obj_status_info_1.SetActive(true);
        }
    }

    /// <summary>
    /// Duplicates are ignored, and insertion order is the order the background buttons cycle
    /// through.
    /// </summary>
    public void AddBg(int a_bg)
    {
        if (!(_bg_list.Contains(a_bg))) {
            _bg_list.Add( a_bg );
        }
    }

    //-----------
	/**
	 * Initialize this instance.
	 */
	void Awake()
	{
        // Lifecycle calls are forwarded to ConfirmBase.
        base.Awake();
	}
	
	/**
	 * Use this for initialization.
	 */
	void Start ()
	{
		base.Start();
	}
	
	/**
	 * Update is called once per frame.
	 */
	void Update () 
	{
		base.Update();
	}
}
