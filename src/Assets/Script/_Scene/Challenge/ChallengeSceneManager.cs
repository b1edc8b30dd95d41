/*
 * Runs the challenge screen. InitScene requests the challenge list from the server, and the
 * Success callback sorts the reply into daily, total and event tables, starts loading reward icons
 * and the navigator's lines, then sets _success_flg. IsStartSceneOK stays false until all three of
 * those have finished. Preparation fills the three list singletons, wires the tabs, the
 * receive-all button and the Google Play Games achievement button. Per-challenge "new" flags are
 * kept in two copies, one for the server and one for drawing, and the server copy is posted back
 * when the scene is destroyed. Rewards claimed through receive-all are also reported as Play Games
 * achievements.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

namespace Challenge {
    public class ChallengeSceneManager : CommonManager {
        /// <summary>
        /// Google Play Games achievement map
        /// </summary>
        public Dictionary<string, string> gameCenterAchivement;
        /// <summary>
        /// 완료된 Ahievement List
        /// </summary>
        public List<string> successAchieveList;

        /// <summary>
        /// Holds the "get_challenge" reply for the scene's whole lifetime; every list rebuild reads
        /// from it again, so other requests use their own local loaders instead of this one.
        /// </summary>
        HttpLoader _http_loader = new HttpLoader();
        [SerializeField] ScrollControl _scroll_camera = null;
        [SerializeField] ScrollControlListBar[] _bar = null;
        [SerializeField] ScrollControlButton[] _tab = null;
        [SerializeField] NaviChara _navi_chara = null;
        [SerializeField] TextUnit _clear_noclear_num = null;
        [SerializeField] Footer _footer_bar = null;
        [SerializeField] ButtonAction _recieve_all = null;
        [SerializeField] GameObject _recieve_all_disable = null;
        [SerializeField] ChallengeRecieveDialog _dialog_all_recieve = null;
        [SerializeField] GameObject _googleAchivement = null;
        [SerializeField] Sprite _iosAchiveIcon;

        /// <summary>
        /// Per-challenge badge state: _new_flg is the value posted back to the server on scene
        /// exit, and _draw_new_flg decides whether the badge is drawn now, so the two can differ
        /// until UpdateDrawNewFlg copies one onto the other.
        /// </summary>
        class NewFlgData {
            public int _challenge_id;
            public bool _new_flg;
            public bool _draw_new_flg;
        }
        /// <summary>
        /// Keyed by numeric challenge id and filled once from user_challenge_data; SetNewFlg,
        /// GetNewFlg and SetDrawNewFlg throw KeyNotFoundException for ids that were not in that
        /// data.
        /// </summary>
        Dictionary<int, NewFlgData> _new_flg_data_ary = new Dictionary<int, NewFlgData>();
        /// <summary>
        /// Whether anything can be received, by category: index 0 daily, 1 total, 2 event, the same
        /// numbers as ChallengeType.
        /// </summary>
        bool[] _recieve_all_chk = new bool[3];
        /// <summary>
        /// Per-challenge user records keyed by challenge id string; each record's "now_stage" is
        /// read and advanced in place.
        /// </summary>
        Dictionary<string, object> _user_data_ary = new Dictionary<string, object>();
        bool _success_flg = false;
        int _now_tab_id = 0;
        /// <summary>
        /// Set only when a list rebuild finds something receivable, and cleared by RecieveAll, so a
        /// second tap is ignored until the lists are rebuilt.
        /// </summary>
        bool _recieve_all_flg = false;
        /// <summary>
        /// Hour of day at which daily challenges reset, parsed from "daily_update_time" in
        /// pigeonholeData.
        /// </summary>
        int _dailyEndHour = 0;
        
        /// <summary>
        /// Daily ChallengeInfoMation
        /// </summary>
        Dictionary<string, object> _dairyData = new Dictionary<string,object>();
        /// <summary>
        /// Total ChallengeInfoMation
        /// </summary>
        Dictionary<string, object> _totalData = new Dictionary<string,object>();
        /// <summary>
        /// Event ChallengeInfoMation
        /// </summary>
        Dictionary<string, object> _eventData = new Dictionary<string,object>();

        /// <summary>
        /// singleton化したChallengeSceneManager参照用
        /// </summary>
        private static ChallengeSceneManager _this = null;
        /// <summary>
        /// Set in InitScene and cleared in DestoryScene, so it is null outside the scene's
        /// lifetime.
        /// </summary>
        public static ChallengeSceneManager ClassInstance { get { return _this; } }

        /// <summary>
        /// Starts the background asset load and the challenge-list request with empty send data;
        /// Success runs when the reply arrives.
        /// </summary>
        public override void InitScene() {
            _this = this;
            LoadBGAsset("ChallengeSceneManager");
            string url = Common.GetWebServerURL("web/challenge/get_challenge.php");
            Dictionary<string, object> send_data = new Dictionary<string,object>();
            _http_loader.Startup();
            _http_loader.AddRequest("get_challenge", url, send_data, HttpRequest2.SIMPLE_MODE.NONE, true);
            _http_loader.SetCmpCallback(Success);
            _http_loader.StartRequest();
            _scroll_camera.Init(0, true);
            _scroll_camera.ScrollIn(0);
            AudioManager.LoadSe("se_0107");

            // Achievement id map
            gameCenterAchivement = new Dictionary<string, string>
            {
                {"1","1"},
                {"2","2"},
                {"3","3"},
                {"4","4"},
                {"5","5"},
                {"9","9"},
                {"12","12"},
                {"13","13"},
                {"14","14"},
                {"15","15"},
                {"61","61"},
                {"62","62"},
                {"63","63"},
                {"64","64"},
                {"65","65"},
                {"66","66"},

            };
        }
        /// <summary>
        /// Ready only after the list reply was handled, the navigator's lines have loaded, and
        /// every asset tagged "ChallengeSceneManager" (background and reward icons) has loaded.
        /// </summary>
        public override bool IsStartSceneOK() {
            if (_success_flg) {
                if (NaviChara.IsLoadingSerifData()) {
                    return false;
                }
                GameLib.GameAssetMgr asset_mgr = GameLib.GameAssetMgr.GetInstance();
                return asset_mgr.IsEndLoadAsset("ChallengeSceneManager");
            }
            return false;
        }
        /// <summary>
        /// -1 is passed as the id for both the line list and the comment update.
        /// </summary>
        public override void StartScene() {
            SetupBG();
            //NaviCharaのセリフ
            _navi_chara.SetSerifForList(NaviChara.PLACE_ID.CHALLENGE, -1, null);
            _navi_chara.UpdateComment(-1);
        }
        /// <summary>
        /// Posts the collected new flags before releasing assets and clearing the instance
        /// reference.
        /// </summary>
        public override void DestoryScene() {
            SendNewFlg();
            AudioManager.UnloadSe("se_0107");
            GameLib.GameAssetMgr asset_mgr = GameLib.GameAssetMgr.GetInstance();
            asset_mgr.ReleaseAsset("ChallengeSceneManager", false);
            // セリフデータを開放
            NaviChara.ReleaseAssetSerifData();
            _this = null;
        }
        /// <summary>
        /// Builds a pipe-delimited string with one "id,flag" pair per challenge, using
        /// bool.ToString; for example ids 12 (True) and 15 (False) give "|12,True|15,False|", in
        /// dictionary order. Nothing is sent when no flags were loaded.
        /// </summary>
        void SendNewFlg() {
            if (_new_flg_data_ary.Count > 0) {
                string str_new_flg_datas = string.Empty;
                foreach (int challenge_id in _new_flg_data_ary.Keys) {
                    str_new_flg_datas = str_new_flg_datas + "|" + challenge_id.ToString() + "," + _new_flg_data_ary[challenge_id]._new_flg.ToString();
                }
                str_new_flg_datas += "|";

                // A local loader shadows the field so the kept "get_challenge" reply is not
                // replaced.
                HttpLoader _http_loader = new HttpLoader();
                string url = Common.GetWebServerURL("web/challenge/exe_after_challenge.php");
                Dictionary<string, object> send_data = new Dictionary<string, object>();
                send_data.Add("str_new_flg_datas", str_new_flg_datas);
                _http_loader.Startup();
                _http_loader.AddRequest("AfterChallenge", url, send_data, HttpRequest2.SIMPLE_MODE.NONE, true);
                _http_loader.StartRequest();
            }
        }

        /// <summary>
        /// Needs the "get_challenge" reply and the tables from pigeonholeData, so it depends on
        /// Success having run.
        /// </summary>
        public override void Preparation() {
            UpdateAllList();
            Dictionary<string, object> responce_data = _http_loader.GetResponceData("get_challenge");
            // The footer tells the player at which hour the daily challenges reset, using the hour
            // from the reply.
            _footer_bar.SetMessageText("每日挑戰在" + responce_data["daily_update_time"].ToString() + "點時將會重置");
            //すべて受け取るボタン
            _recieve_all.SetActionFunction(RecieveAll);
            
            // The screen opens on the daily tab.
            _now_tab_id = (int)ChallengeType.DAILY;
            //クリア＆未クリア更新
            UpdateTabNumber(_now_tab_id);
            //デイリータブに変更する
            _tab[0].SetActionFunction(() => { //デイリー
                _now_tab_id = (int)ChallengeType.DAILY;
                UpdateList(_now_tab_id);
                UpdateTabNumber(_now_tab_id);
                UpdateDrawNewFlg();
            });
            _tab[1].SetActionFunction(() => { //イベント　
                _now_tab_id = (int)ChallengeType.EVENT;
                UpdateList(_now_tab_id);
                UpdateTabNumber(_now_tab_id);
                UpdateDrawNewFlg();
            });
            _tab[2].SetActionFunction(() => { //トータル
                _now_tab_id = (int)ChallengeType.TOTAL;
                UpdateList(_now_tab_id);
                UpdateTabNumber(_now_tab_id);
                UpdateDrawNewFlg();
            });
            _dialog_all_recieve.Init();

            // Shows the Play Games achievements screen, signing in first when the local user is
            // not authenticated.
            _googleAchivement.GetComponent<ButtonAction>().SetActionFunction(() => {
                Common.Log2("업적 버튼 누름.", Common.LogLevel.ERROR);
                if (!PlayGamesPlatform.Instance.localUser.authenticated)
                {
                    // Display the achievements UI.
                    // If not authenticated, it will sign in first. 
                    GameLib.GameMgr.GetInstance().EndIndicatorPanel();
                    // On sign-in, showAchivementCallback opens the achievements screen only if
                    // authentication succeeded.
                    PlayGamesPlatform.Instance.Authenticate(showAchivementCallback);
                }
                else {

                    showAchivement();
                }
            });

            //성공한 업적 list 불러옴
            try {
                // Only a NullReferenceException thrown by this call itself is caught; the results
                // arrive later in the callback.
                PlayGamesPlatform.Instance.LoadAchievements((data) => {
                    if (data.Length != 0)
                    {
                        for (int i = 0; i < data.Length; i++)
                        {
                            successAchieveList.Add(data[i].id);
                        }
                    }
                    else {
                            // "-1" records that the load succeeded but returned no achievements.
                            successAchieveList.Add("-1");
                    }
                });
            }
            catch (System.NullReferenceException) {
            
                Common.Log2("GPGS have Login Problem.. so reLogin flow", Common.LogLevel.ERROR);
                successAchieveList.AddRange(new string[16] {"ACHIEVEMENT_ID_01",
                                                            "ACHIEVEMENT_ID_02",
                                                            "ACHIEVEMENT_ID_03", 
                                                            "ACHIEVEMENT_ID_04", 
                                                            "ACHIEVEMENT_ID_05", 
                                                            "ACHIEVEMENT_ID_06", 
                                                            "ACHIEVEMENT_ID_07", 
                                                            "ACHIEVEMENT_ID_08", 
                                                            "ACHIEVEMENT_ID_09", 
                                                            "ACHIEVEMENT_ID_10", 
                                                            "ACHIEVEMENT_ID_11", 
                                                            "ACHIEVEMENT_ID_12", 
                                                            "ACHIEVEMENT_ID_13", 
                                                            "ACHIEVEMENT_ID_14", 
                                                            "ACHIEVEMENT_ID_15", 
                                                            "ACHIEVEMENT_ID_16" });
            }
        }

        private void showAchivement() {
            PlayGamesPlatform.Instance.ShowAchievementsUI();
        }

        /// <summary>
        /// GameCenter UI Show CallBack
        /// </summary>
        /// <param name="result"></param>
        private void showAchivementCallback(bool result) {
            // Hides the loading indicator whether or not sign-in succeeded.
            GameLib.GameMgr.GetInstance().EndIndicatorPanel();
            if (!result)
            {
                Common.Log2("SHOW ACHIEVEMENT FAIL", Common.LogLevel.ERROR);
            }
            else
            {
                PlayGamesPlatform.Instance.ShowAchievementsUI();
                Common.Log2("SHOW ACHIEVEMENT", Common.LogLevel.ERROR);
            }
        }

        //リストを取得成功時に呼ばれる
        void Success(HttpLoader http_loader) {
            pigeonholeData();
            LoadSprite();
            //NaviCharaのセリフデータを読み込む
            NaviChara.LoadSerifData(this, new List<int> { -1 }, NaviChara.PLACE_ID.CHALLENGE, false);
            _success_flg = true;
        }
        /// <summary>
        /// すべてのリストを更新
        /// </summary>
        public void UpdateAllList() {
            // Rebuilds all three lists from the kept reply, recomputing the daily cutoff from the
            // current time, then sets the receive-all button and the scroll bar scales.
            Dictionary<string, object> responce_data = _http_loader.GetResponceData("get_challenge");
            Dictionary<string, object> message_data_ary = (Dictionary<string, object>)responce_data["message_data_ary"];
            DateTime dailyEndTime = GetDailyEndTime(TimeManager.GetNowDateTime(false));
            // Each InitItemList returns whether that category has something receivable; only the
            // daily list is given the reset cutoff.
            _recieve_all_chk[0] = SingletonMonoBehaviour<ChallengeDaily>.Instance.InitItemList(_dairyData, message_data_ary, _user_data_ary, dailyEndTime);
            _recieve_all_chk[1] = SingletonMonoBehaviour<ChallengeTotal>.Instance.InitItemList(_totalData, message_data_ary, _user_data_ary);
            _recieve_all_chk[2] = SingletonMonoBehaviour<ChallengeVenus>.Instance.InitItemList(_eventData, message_data_ary, _user_data_ary);

            //全て受け取る判定　どれかひとつ受け取れるならすべて受け取るボタンをアクティブにする
            if (_recieve_all_chk[0] || _recieve_all_chk[1] || _recieve_all_chk[2]) {
                _recieve_all_flg = true;
                // The active button and its disabled counterpart are always switched as a pair, so
                // exactly one of them shows.
                _recieve_all.gameObject.SetActive(true);
                _recieve_all_disable.SetActive(false);
            }
            else {
                _recieve_all.gameObject.SetActive(false);
                _recieve_all_disable.SetActive(true);
            }
            for (int i = 0; i < _bar.Length; i++) {
                _bar[i].SetScale();
            }
        }
        /// <summary>
        /// リストを更新
        /// </summary>
        /// <param name="cType">更新したいチャレンジの種類</param>
        public void UpdateList(int cType) {
            // Rebuilds one category only; the receive-all decision still ORs in the cached results
            // of the other two. Values outside ChallengeType rebuild nothing.
            Dictionary<string, object> responce_data = _http_loader.GetResponceData("get_challenge");
            Dictionary<string, object> message_data_ary = (Dictionary<string, object>)responce_data["message_data_ary"];
            DateTime dailyEndTime = GetDailyEndTime(TimeManager.GetNowDateTime(false));
            switch (cType) {
                case (int)ChallengeType.DAILY:
                    _recieve_all_chk[0] = SingletonMonoBehaviour<ChallengeDaily>.Instance.InitItemList(_dairyData, message_data_ary, _user_data_ary, dailyEndTime);
                    break;
                case (int)ChallengeType.TOTAL:
                    _recieve_all_chk[1] = SingletonMonoBehaviour<ChallengeTotal>.Instance.InitItemList(_totalData, message_data_ary, _user_data_ary);
                    break;
                case (int)ChallengeType.EVENT:
                    _recieve_all_chk[2] = SingletonMonoBehaviour<ChallengeVenus>.Instance.InitItemList(_eventData, message_data_ary, _user_data_ary);
                    break;
                default:
                    break;
            }
            //全て受け取る判定　どれかひとつ受け取れるならすべて受け取るボタンをアクティブにする
            if (_recieve_all_chk[0] || _recieve_all_chk[1] || _recieve_all_chk[2]) {
                _recieve_all_flg = true;
                _recieve_all.gameObject.SetActive(true);
                _recieve_all_disable.SetActive(false);
            }
            else {
                _recieve_all.gameObject.SetActive(false);
                _recieve_all_disable.SetActive(true);
            }
        }
        /// <summary>
        /// ユーザデータでのステージ管理を、次のステージに更新
        /// </summary>
        public void UpdateUserStage(string challenge_id) {
            // Advances the stage in the cached record only, with no server call. For example a
            // "now_stage" of "2" becomes the int 3, which later parses the same way through
            // ToString.
            Dictionary<string, object> user_data = (Dictionary<string, object>)_user_data_ary[challenge_id];
            int next_stage = int.Parse(user_data["now_stage"].ToString());
            user_data["now_stage"] = next_stage + 1;
        }

        /// <summary>
        /// UIのタブを変更する
        /// </summary>
        /// <param name="no_clear_flg">クリア＆未クリアタブかどうか</param>
        void ChangeClearTab(bool no_clear_flg) {
            // All three lists switch together. The scroll bars are then rescaled for the new
            // content length and moved back to the top.
            SingletonMonoBehaviour<ChallengeDaily>.Instance.ChangeScrollList(no_clear_flg, true);
            SingletonMonoBehaviour<ChallengeTotal>.Instance.ChangeScrollList(no_clear_flg, true);
            SingletonMonoBehaviour<ChallengeVenus>.Instance.ChangeScrollList(no_clear_flg, true);
            //タブの変更によるバー(スライダーみたいな)のスケール変更と、0位置に移動のため
            for (int i = 0; i < _bar.Length; i++) {
                _bar[i].SetScale();
                _bar[i].SetPos_fromRate(0f); 
            }
        }

        /// <summary>
        /// Must run before any list is built. It caches the user records and reset hour, creates
        /// one NewFlgData per user record (new_flg 0 gives false, any other number gives true), and
        /// files each challenge into the daily, total or event table.
        /// </summary>
        void pigeonholeData() {
            Dictionary<string, object> response_data = _http_loader.GetResponceData("get_challenge");
            Dictionary<string, object> challenge_data = (Dictionary<string, object>)response_data["challenge_data"];
            _user_data_ary = (Dictionary<string, object>)response_data["user_challenge_data"];
            _dailyEndHour = int.Parse(response_data["daily_update_time"].ToString());

            //NewFlgデータいれる
            foreach (string challenge_id in _user_data_ary.Keys) {
                Dictionary<string, object> user_data = (Dictionary<string, object>)_user_data_ary[challenge_id];
                NewFlgData new_data = new NewFlgData();
                new_data._challenge_id = int.Parse(challenge_id);
                new_data._new_flg = (int.Parse(user_data["new_flg"].ToString()) == 0) ? false : true;
                new_data._draw_new_flg = new_data._new_flg;
                // A challenge id that appears twice makes Dictionary.Add throw.
                _new_flg_data_ary.Add(new_data._challenge_id, new_data);
            }
            //デイリー・トータル・イベントの配列に入れる
            foreach (string challence_id in challenge_data.Keys) {
                bool isFirstStage = true;
                Dictionary<string, object> challenge_info = (Dictionary<string, object>)challenge_data[challence_id];
                // Dictionary->ステージ
                foreach (string stage_id in challenge_info.Keys) {
                    Dictionary<string, object> stage_info = (Dictionary<string, object>)challenge_info[stage_id];

                    //time挿入
                    if (stage_info["start_date"] != null) {
                        stage_info["start_date"] = TimeManager.String2DateTime(stage_info["start_date"].ToString());
                    }
                    if (stage_info["end_date"] != null) {
                        stage_info["end_date"] = TimeManager.String2DateTime(stage_info["end_date"].ToString());
                    }

                    // The category comes from the first stage enumerated; the whole challenge,
                    // with all its stages, goes into one table. A challenge_wide_type outside 0 to
                    // 2 is left out of every table.
                    if (isFirstStage) {
                        int challenge_wide_type = int.Parse(stage_info["challenge_wide_type"].ToString());
                        switch (challenge_wide_type) {
                            case (int)ChallengeType.DAILY:
                                _dairyData.Add(challence_id, challenge_info);
                                break;
                            case (int)ChallengeType.TOTAL:
                                _totalData.Add(challence_id, challenge_info);
                                break;
                            case (int)ChallengeType.EVENT:
                                _eventData.Add(challence_id, challenge_info);
                                break;
                        }
                        isFirstStage = false;
                    }
                }
            }
        }
        
        /// <summary>
        /// Returns the next reset time after the given moment. With a reset hour of 5, 14:30 on a
        /// given day gives 05:00 the next day, 03:10 gives 05:00 the same day, and exactly 05:00
        /// already counts as past the reset, so it gives 05:00 the next day.
        /// </summary>
        DateTime GetDailyEndTime(DateTime date) {

            if (date.Hour >= _dailyEndHour) {
                DateTime Tomorrow = new DateTime(date.Year, date.Month, date.Day, _dailyEndHour, 0, 0);
                Tomorrow = Tomorrow.AddDays(1);
                return Tomorrow;
            }
            else {
                return new DateTime(date.Year, date.Month, date.Day, _dailyEndHour, 0, 0);
            }
        }

        /// <summary>
        /// Starts icon loads for the first reward ("0") of every stage, all tagged
        /// "ChallengeSceneManager" so that IsStartSceneOK waits for them and DestoryScene releases
        /// them.
        /// </summary>
        void LoadSprite() {
            GameLib.GameAssetMgr asset_mgr = GameLib.GameAssetMgr.GetInstance();

            Dictionary<string, object> response_data = _http_loader.GetResponceData("get_challenge");
            Dictionary<string, object> challenge_data = (Dictionary<string, object>)response_data["challenge_data"];

            foreach (string challence_id in challenge_data.Keys) {
                Dictionary<string, object> challenge_info = (Dictionary<string, object>)challenge_data[challence_id];
                foreach (string stage_id in challenge_info.Keys) {
                    Dictionary<string, object> stage_info = (Dictionary<string, object>)challenge_info[stage_id];
                    Dictionary<string, object> reward_expand = (Dictionary<string, object>)stage_info["reward_expand"];
                    Dictionary<string, object> reward = (Dictionary<string, object>)reward_expand["0"];
                    string reward_case_id = reward["id"].ToString();
                    string type_str = reward["type"].ToString();

                    // Reward type 1 loads a character icon for each appearance entry (character,
                    // costume, pose); type 3 always loads item 4; any other type loads the item
                    // whose id is the reward id.
                    if (int.Parse(type_str) == 1) {
                        //キャラアイコン
                        Dictionary<string, object> extra = (Dictionary<string, object>)reward["extra"];
                        Dictionary<string, object> data = (Dictionary<string, object>)extra["data"];
                        Dictionary<string, object> appearance_data = (Dictionary<string, object>)data["appearance_data"];
                        foreach (KeyValuePair<string, object> image_panel in appearance_data) {
                            Dictionary<string, object> img_data = (Dictionary<string, object>)image_panel.Value;
                            int chara_id = int.Parse(img_data["chara_id"].ToString());
                            int costume_id = int.Parse(img_data["costume"].ToString());
                            int posture_id = int.Parse(img_data["pose"].ToString());

                            asset_mgr.StartLoadAsset_CharaIcon(this, chara_id, posture_id, costume_id, "ChallengeSceneManager");
                        }
                    }
                    else if (int.Parse(type_str) == 3) {
                        asset_mgr.StartLoadAsset_Item(this, 4, "ChallengeSceneManager");
                    }
                    else {
                        //カードアイテム基本
                        asset_mgr.StartLoadAsset_Item(this, int.Parse(reward_case_id), "ChallengeSceneManager");
                    }
                }
            }
        }
        //受取成功時に呼ばれる
        public void AfterRecieve(int challenge_type, string challenge_id) {
            // Called after a single reward is received: advances the cached stage, rebuilds that
            // category's list, and refreshes the counter of whichever tab is shown, which may be a
            // different category.
            UpdateUserStage(challenge_id);
            UpdateList(challenge_type);
            UpdateTabNumber(_now_tab_id);
        }
        
        //全て受け取る
        void RecieveAll() {
            // Ignores taps while a receive-all is pending or when nothing was receivable at the
            // last rebuild.
            if (!_recieve_all_flg) {
                return;
            }
            _recieve_all_flg = false;
            // Local loader, so the kept list reply in the field survives.
            HttpLoader _http_loader = new HttpLoader();
            string url = Common.GetWebServerURL("web/challenge/exe_present_challenge_all.php");
            Dictionary<string, object> send_data = new Dictionary<string, object>();
            _http_loader.Startup();
            _http_loader.AddRequest("ChallengeRecieveAll", url, send_data, HttpRequest2.SIMPLE_MODE.NONE, true);
            _http_loader.SetCmpCallback(SuccessRecieveAll);
            _http_loader.StartRequest();
        }

        /// <summary>
        /// For each challenge the server advanced, this moves the cached stage forward, marks both
        /// new flags, and reports the matching achievement. It then rebuilds every list, refreshes
        /// the counter, and shows the received rewards.
        /// </summary>
        void SuccessRecieveAll(HttpLoader http_loader) {
            Dictionary<string, object> responce_data = http_loader.GetResponceData("ChallengeRecieveAll");
            Dictionary<string, object> update_ids = (Dictionary<string, object>)responce_data["update_ids"];
            Dictionary<string, object> reward_data = (Dictionary<string, object>)responce_data["reward_data"];
            
            // The achievement ids are taken from the public fields of GPGS through reflection.
            System.Type type                       = typeof(GPGS);
            System.Reflection.FieldInfo[] infos    = type.GetFields();

            foreach (string key in update_ids.Keys) {
                UpdateUserStage(update_ids[key].ToString());
                // Each updated id must be a numeric challenge id present in the user data, or the
                // flag setters throw.
                SetNewFlg(int.Parse(update_ids[key].ToString()), true);
                SetDrawNewFlg(int.Parse(update_ids[key].ToString()), true);
                Common.Log2("여기까지는 옴. id : " + update_ids[key].ToString(), Common.LogLevel.ERROR);

                foreach (System.Reflection.FieldInfo fieldInfo in infos)
                {
                    // The text after the first seventeen characters of each field name is compared
                    // with the challenge id, so every GPGS field name needs at least seventeen
                    // characters. The value of the first matching field is used as the achievement
                    // id.
                    if (fieldInfo.Name.Substring(17) == update_ids[key].ToString())
                    {
                        string achivementID = fieldInfo.GetValue(fieldInfo).ToString();
                        Common.Log2(achivementID + " challenge is Success", Common.LogLevel.ERROR);
                        
                        try {
                            // Reports the achievement as fully complete (100). If the call throws,
                            // the user is signed out and authenticated again, and the report is
                            // retried once, only if sign-in succeeds.
                            PlayGamesPlatform.Instance.ReportProgress(achivementID, 100.0f, (bool value) =>
                            {
                                Common.Log2("GPGS ACHIVE " + value, Common.LogLevel.ERROR);
                            });
                        }
                        catch (System.Exception) { //예외처리코드 : GPGS Login flag 인식 실패시에 다시 로그인로직
                            Common.Log2("GPGS Problem appear. reLogin try.", Common.LogLevel.ERROR);
                            PlayGamesPlatform.Instance.SignOut();
                            PlayGamesPlatform.Instance.Authenticate((bool result) =>
                            {
                                if (result) {
                                    Common.Log2("GPGS reLogin OK.", Common.LogLevel.ERROR);
                                    PlayGamesPlatform.Instance.ReportProgress(achivementID, 100.0f, (bool value) =>
                                    {
                                        Common.Log2("GPGS ACHIVE " + value, Common.LogLevel.ERROR);
                                    });
                                }
                            });
                        }
                        // Stops at the first matching field, so each challenge reports at most one
                        // achievement.
                        break;
                    }
                }
            }
            // Rebuilding every list here also recomputes the receive-all button from the updated
            // stages.
            UpdateAllList();
            UpdateTabNumber(_now_tab_id);
            _dialog_all_recieve.ShowWindow(reward_data);
        }
        //クリア＆未クリア更新
        void UpdateTabNumber(int tab_id) {
            if (tab_id == (int)ChallengeType.DAILY) {
                string text = SingletonMonoBehaviour<ChallengeDaily>.Instance.GetClearNum().ToString() + "/" + SingletonMonoBehaviour<ChallengeDaily>.Instance.GetNoClearNum().ToString();
                _clear_noclear_num.SetText(text, 0, false);
            }
            else if (tab_id == (int)ChallengeType.TOTAL) {
                string text = SingletonMonoBehaviour<ChallengeTotal>.Instance.GetClearNum().ToString() + "/" + SingletonMonoBehaviour<ChallengeTotal>.Instance.GetNoClearNum().ToString();
                _clear_noclear_num.SetText(text, 0, false);
            }
            else if (tab_id == (int)ChallengeType.EVENT) {
                string text = SingletonMonoBehaviour<ChallengeVenus>.Instance.GetClearNum().ToString() + "/" + SingletonMonoBehaviour<ChallengeVenus>.Instance.GetNoClearNum().ToString();
                _clear_noclear_num.SetText(text, 0, false);
            }
            ShowChallenge((ChallengeType)tab_id);
        }
        /// <summary>
        /// Changes only the server-side flag; the drawn badge is set separately through
        /// SetDrawNewFlg.
        /// </summary>
        public void SetNewFlg(int challenge_id, bool _new_flg) {
            _new_flg_data_ary[challenge_id]._challenge_id = challenge_id;
            _new_flg_data_ary[challenge_id]._new_flg = _new_flg;
        }
        /// <summary>
        /// Returns the drawn badge state, not the value that will be posted to the server.
        /// </summary>
        public bool GetNewFlg(int challenge_id) {
            return _new_flg_data_ary[challenge_id]._draw_new_flg;
        }
        /// <summary>
        /// 画面描画用New
        /// </summary>
        public void SetDrawNewFlg(int challenge_id, bool _new_flg) {
            _new_flg_data_ary[challenge_id]._draw_new_flg = _new_flg;
        }
        /// <summary>
        /// Copies every server-side flag onto its drawn badge; the tab buttons call this after
        /// ShowChallenge, so badges of viewed current stages disappear on tab switches.
        /// </summary>
        void UpdateDrawNewFlg() {
            foreach (int key in _new_flg_data_ary.Keys) {
                _new_flg_data_ary[key]._draw_new_flg = _new_flg_data_ary[key]._new_flg;
            }
        }

        /// <summary>
        /// Values match the server's challenge_wide_type and the indices of _recieve_all_chk.
        /// </summary>
        public enum ChallengeType { 
            DAILY = 0,
            TOTAL,
            EVENT
        }

        /// <summary>
        /// For each challenge in the category, if the user's "now_stage" equals one of its stage
        /// ids, the server-side new flag is cleared. For example now_stage 2 with stage keys "1",
        /// "2" and "3" clears it, while now_stage 4 leaves it unchanged.
        /// </summary>
        void ShowChallenge(ChallengeType type) {
            Dictionary<string, object> challengeData = null;
            switch (type) {
                case ChallengeType.DAILY:
                    challengeData = _dairyData;
                    break;
                case ChallengeType.TOTAL:
                    challengeData = _totalData;
                    break;
                case ChallengeType.EVENT:
                    challengeData = _eventData;
                    break;
            }

            foreach (string key in challengeData.Keys) {
                Dictionary<string, object> challenge_info = (Dictionary<string, object>)challengeData[key];
                Dictionary<string, object> user_data = (Dictionary<string, object>)_user_data_ary[key];
                int now_stage = int.Parse(user_data["now_stage"].ToString());
                foreach (string stage_id in challenge_info.Keys) {
                    int id = int.Parse(stage_id);
                    if (now_stage == id) {
                        // The drawn badge is left alone here, so the badge stays visible until
                        // UpdateDrawNewFlg runs.
                        _new_flg_data_ary[int.Parse(key)]._new_flg = false;
                        break;
                    }
                }
            }
        }
        static System.Action<bool> agt;
    }
}
