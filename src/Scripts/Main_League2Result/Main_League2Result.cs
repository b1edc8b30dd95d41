/*
 * Drives the league result scene: it downloads the match result from the server, loads every asset
 * the result screens need, then shows either the normal result windows or the game-skip result
 * windows. InitScene either marks startup complete at once, when an end ADV is pending, or starts
 * tmp_pre_startup. That coroutine fills the data fields from the response and registers all loads
 * under ASSET_CTRL_KEY before setting _is_startup_cmp. StartScene attaches the SubWnd components,
 * which receive this manager through Startup and read its data through the public getters and
 * window coroutines. Pre-end plays owner effects and a promotion popup, and end-scene posts the
 * end-of-game request. The IsStartSceneOK, IsPreEndSceneOK and IsEndSceneOK overrides report these
 * steps as finished.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using GameLib;
using static GameLib.StdChara;
using League;

namespace League2Result
{
    /// <summary>
    /// Implements ICharaGetter through GetCharaDataEx. Every sub-window created in StartScene is
    /// handed this instance, so the fields below act as the shared state for the whole result flow.
    /// </summary>
    public class Main_League2Result : CommonManager, ICharaGetter
    {
        /// <summary>
        /// Single key that every asset load in tmp_pre_startup is registered under. The same key is
        /// polled with IsEndLoadAsset and released in one call in DestoryScene, so anything loaded
        /// under it lives exactly as long as this scene.
        /// </summary>
        private const string ASSET_CTRL_KEY = "Main_League2Result";

        /// <summary>
        /// Pairs one reward with the category it was granted under, so SetRewardWindow can label
        /// the detail dialog through GetTypeName without knowing where the reward came from.
        /// </summary>
        public class WorkRewardData
        {
            public enum TYPE
            {
                /// <summary>
                /// NONE is the default and is the one value GetTypeName has no label for.
                /// </summary>
                NONE,
                CHAMPIONSHIP,
                WIN,
                MANUAL,
                JOIN
            }

            private TYPE _type = TYPE.NONE;
            private RewardNode _reward = null;

            public WorkRewardData(TYPE type, RewardNode reward)
            {
                _type = type;
                _reward = reward;
            }

            /// <summary>
            /// Maps the category to a fixed display label. NONE, or any value not listed in the
            /// switch, falls through and returns String.Empty, so the dialog's type text is blank
            /// rather than an error.
            /// </summary>
            public string GetTypeName()
            {
                string type_name = String.Empty;
                switch (_type)
                {
                    case TYPE.CHAMPIONSHIP: type_name = "優勝報酬"; break;
                    case TYPE.WIN: type_name = "勝利報酬"; break;
                    case TYPE.MANUAL: type_name = "手動操作報酬"; break;
                    case TYPE.JOIN: type_name = "參加報酬"; break;
                }
                return type_name;
            }

            /// <summary>
            /// Only a null reward counts as empty; the category is not consulted, so a NONE entry
            /// with a reward is not empty.
            /// </summary>
            public bool IsEmpty()
            {
                if (_reward == null) return true;
                return false;
            }

            public TYPE GetRewardType() { return _type; }
            public RewardNode GetReward() { return _reward; }
        }

        // ==============================================================
        private bool _is_startup_cmp = false;

        /// <summary>
        /// Sound effects loaded near the end of tmp_pre_startup and unloaded in DestoryScene. Both
        /// loops walk this same array, so a name added here is loaded and released together without
        /// touching either method.
        /// </summary>
        private readonly string[] _load_se = new string[]
        {
            "se_0005",
            "se_0044",
            "se_0065",
            "se_0066",
            "se_0067",
            "se_0069",
            "se_0080",
            "se_0101",
            "se_0102",
            "se_0104",
            "se_0106",
            "se_0107",
            "se_0115",
            "se_0008",
            "se_0107",
        };

        /// <summary>
        /// Created up front, so it is never null even when the response lacks "league_result_data".
        /// Most of the other data fields below stay null until their own key appears in the
        /// response.
        /// </summary>
        private League2ResultDataI _league_result_data = new League2ResultDataI();

        private League2UserInfoData _my_user_data = new League2UserInfoData();
        private League2UserInfoData _target_user_data = new League2UserInfoData();

        /// <summary>
        /// Stays null unless the response carries "rental_owner_data"; tmp_pre_startup only loads
        /// the owner's captain icon when it has been set.
        /// </summary>
        private League2UserInfoData _rental_owner_data = null;

        /// <summary>
        /// The league and division master records are looked up only when the downloaded division
        /// is not an exhibition, so both stay null for exhibition results.
        /// </summary>
        private League2DataM _league_data_m = null;
        private League2DivisionDataM _division_data_m = null;
        private League2DivisionDataI _division_data_i = null;
        private Exhibition2DataM _exhibition_data_m = null;

        /// <summary>
        /// Keyed by each entry's own reward id and filled with Dictionary.Add, so two entries with
        /// the same reward id in the response make Add throw and stop tmp_pre_startup.
        /// </summary>
        private Dictionary<int, RentalRewardDataM> _rental_reward_data_dic = new Dictionary<int, RentalRewardDataM>();

        private RentalPointData _rental_point_data = null;

        /// <summary>
        /// Starts as an empty instance; tmp_pre_startup replaces it when "friend_data" is present,
        /// so GetResultFrindData never returns null.
        /// </summary>
        private ResultFrindData _result_friend_data = new ResultFrindData();

        /// <summary>
        /// Holds every sub-window created in StartScene, in creation order. GetSubWnd searches this
        /// list, so a window not added here can never be activated by type.
        /// </summary>
        private List<SubWnd> _sub_wnd_list = new List<SubWnd>();

        /// <summary>
        /// At most one sub-window is shown at a time; SetActiveSubWnd hides the window referenced
        /// here before switching to the next one.
        /// </summary>
        private SubWnd _active_sub_wnd = null;

        private SubWnd1 _sub_wnd1 = null;
        private SubWnd2 _sub_wnd2 = null;
        private SubWnd3 _sub_wnd3 = null;
        private SubWnd4 _sub_wnd4 = null;
        private SubWnd_GameSkip _sub_wnd_game_skip = null;
        private SubWnd_GameSkipSSP _sub_wnd_game_skip_ssp = null;
        private GameObject _game_end_set1 = null;

        private List<EventPointCnvDataM> _event_point_cnv_m_list = new List<EventPointCnvDataM>();

        private ScoreAttackUserDataICls _score_attack_user_data_i_cls = null;

        private DragonLeague2Data _dragon_league_data = null;
        private DragonLeague2ResultData _dragon_league_result_data = null;

        /// <summary>
        /// Characters belonging to other users from the response; GetCharaDataEx searches it
        /// whenever the owner is not the local user.
        /// </summary>
        private List<StdChara.CharaDataEx> _rental_chara_data_list = new List<CharaDataEx>();

        private LeaguePopUpWindow _pop_up_window = null;

        /// <summary>
        /// Assigned in StartScene only on the path without a skip ticket and no end ADV;
        /// StartMiraLeagueWnd_Coroutine relies on it having been set there.
        /// </summary>
        public Item_Mira2EvPt _item_mira2_ev_pt_wnd;

        /// <summary>
        /// Filled from "event_point_reward_data_ary". Each entry's reward list is also merged into
        /// the result data's full reward list, so those rewards get their icons loaded with the
        /// others.
        /// </summary>
        private List<EventPointRewardData> _event_point_reward_data_list = new List<EventPointRewardData>();

        /// <summary>
        /// Maps a rental user id to a "league:division" id string; GetRentalUserDeepestDivisionM
        /// splits that string to find the division master record.
        /// </summary>
        private Dictionary<int, string> _rental_user_id_deepest_division_id_map = new Dictionary<int, string>();

        /// <summary>
        /// Taken once in StartScene from the Rarity object. SetRewardWindow offsets the badge from
        /// this fixed base on every call, so reopening the dialog for several rewards never adds
        /// offsets together.
        /// </summary>
        private Vector3 _chara_rarity_obj_base_pos = new Vector3();

        public Sprite[] rewardSprite = new Sprite[4];

        /// <summary>
        /// Static, so its value carries over into the next instance of this scene. In the
        /// skip-ticket branch of StartScene it is read first, to choose between the SSP and plain
        /// skip windows, and only then overwritten with whether this instance had an end ADV. If
        /// one instance ends with it set to true, the next one opens the plain SubWnd_GameSkip
        /// window instead of the SSP one.
        /// </summary>
        private static bool _is_jump_adv = false;

        // adv.
        private string _end_adv_id = null;

        // tutorial.
        private bool _is_tutorial = false;

        // end.
        private bool _is_pre_end_scene = false;
        /// <summary>
        /// Reported by IsEndSceneOK. It is set either by tmp_end_scene after its request completes,
        /// or directly by StartEndScene when an end ADV is pending.
        /// </summary>
        private bool _is_end_scene = false;

        /// <summary>
        /// Value captured in InitScene from the opening tutorial state; tmp_end_scene sends it to
        /// the server as 1 or 0.
        /// </summary>
        public bool IsTutorial()
        {
            return _is_tutorial;
        }

        // tutorial.
        private GameObject _tutorialMainObj = null;
        private TutorialMain _tutorialMain = null;
        /// <summary>
        /// Destroys any previous tutorial object first, so repeated calls leave only one
        /// TutorialMain alive. The prefab is loaded from Resources and instantiated again on every
        /// call.
        /// </summary>
        public void StartSceneTutorial(string a_tutorial_string)
        {
            DestroySceneTutorial();

            _tutorialMainObj = Instantiate(Resources.Load("Prefabs/Tutorial/TutorialMain")) as GameObject;
            _tutorialMain = _tutorialMainObj.GetComponent<TutorialMain>();
            _tutorialMain.SetData(a_tutorial_string);
            _tutorialMain.UpdateTutorial();
        }

        public void DestroySceneTutorial()
        {
            // Nothing to tear down when no tutorial was started or it was already destroyed.
            if (_tutorialMainObj == null) return;

            Destroy(_tutorialMainObj);
            // Clearing both references lets the guard above, and the next StartSceneTutorial, see
            // that no tutorial object is alive.
            _tutorialMainObj = null;
            _tutorialMain = null;
        }

        /// <summary>
        /// The getters below return fields as tmp_pre_startup left them. A field fed by an optional
        /// response key is null when that key was absent, so callers check for null where the key
        /// may be missing.
        /// </summary>
        public ScoreAttackUserDataICls GetScoreAttackUserDataICls()
        {
            return _score_attack_user_data_i_cls;
        }

        public List<EventPointRewardData> GetEventPointRewardData()
        {
            return _event_point_reward_data_list;
        }

        public DragonLeague2ResultData GetDragonLeagueResultData()
        {
            return _dragon_league_result_data;
        }

        public League2ResultDataI GetLeagueResultData()
        {
            return _league_result_data;
        }

        public League2UserInfoData GetMyUserData()
        { 
            return _my_user_data;
        }
        
        public League2UserInfoData GetTargetUserData()
        { 
            return _target_user_data;
        }

        public League2DivisionDataM GetDivisionDataM()
        {
            return _division_data_m;
        }

        public League2DivisionDataI GetDivisionDataI()
        {
            return _division_data_i;
        }

        public Exhibition2DataM GetExhibitionDataM()
        {
            return _exhibition_data_m;
        }

        public League2UserInfoData GetRentalOwnerData()
        {
            return _rental_owner_data;
        }

        public RentalPointData GetRentalPointData()
        {
            return _rental_point_data;
        }

        /// <summary>
        /// Looks the id up with ContainsKey first, so an unknown reward id returns null instead of
        /// throwing.
        /// </summary>
        public RentalRewardDataM GetRentalRewardData(int reward_id)
        {
            if (_rental_reward_data_dic.ContainsKey(reward_id))
            {
                return _rental_reward_data_dic[reward_id];
            }
			return null;
        }

        /// <summary>
        /// Returns null when the user has no entry or when GameMgr has no matching master record.
        /// The stored string is split on ':' into a league id and a division id, so "3:2" looks up
        /// league 3, division 2.
        /// </summary>
        public League2DivisionDataM GetRentalUserDeepestDivisionM(int user_id)
        {
            if (!_rental_user_id_deepest_division_id_map.ContainsKey(user_id))
            {
                return null;
            }
            string tmp_division_id = _rental_user_id_deepest_division_id_map[user_id];

            string[] tmp_division_id_ary = tmp_division_id.Split(':');
            // Both parts are parsed with int.Parse. The string needs at least two ':'-separated
            // numeric parts, or this line or the next one throws.
            int tmp_league_id = int.Parse(tmp_division_id_ary[0]);
            int tmp_diviion_id = int.Parse(tmp_division_id_ary[1]);

            GameMgr gGameMgr = GameMgr.GetInstance();
            League2DivisionDataM work_division_data_m = gGameMgr.GetLeagueDivisionDataM(tmp_league_id, tmp_diviion_id);
            if (work_division_data_m != null)
            {
                // The clone is what ClearILink is applied to and what the caller receives, rather
                // than the object GameMgr returned.
                work_division_data_m = work_division_data_m.Clone();
                work_division_data_m.ClearILink();

                return work_division_data_m;
            }
            return null;
        }

        public List<EventPointCnvDataM> GetEventPointCnvMList()
        {
            return _event_point_cnv_m_list;
        }

        public ResultFrindData GetResultFrindData()
        {
            return _result_friend_data;
        }

        /// <summary>
        /// These four read through _league_result_data, which is assigned when the manager is
        /// constructed, so they need no null check on it.
        /// </summary>
        public List<League2ResultCharaInfoData.Node> GetLeagueResultCharaInfoNodeList()
        {
            return _league_result_data.GetResultCharaInfoData().GetCharaInfoNodeList();
        }

        public League2ResultCharaInfoData.Node GetLeagueResultCharaInfoNode(string globa_man_id)
        {
            League2ResultCharaInfoData.Node node = _league_result_data.GetResultCharaInfoData().GetCharaInfoNode(globa_man_id);
            return node;
        }

        public League2ResultCharaInfoData GetLeagueResultCahraInfoData()
        {
            return _league_result_data.GetResultCharaInfoData();
        }

        public League2ResultEtcData GetLeagueResultEtcData()
        {
            return _league_result_data.GetResultEtcData();
        }

        /// <summary>
        /// scene_type is the first scene parameter, with 0 as the default, and only type 0 looks
        /// for an end ADV. When an ADV id exists and IsUseGameSkipTicket is false, startup is
        /// marked complete at once with no download, because StartScene will hand straight over to
        /// the ADV. Every other case downloads through tmp_pre_startup.
        /// </summary>
        public override void InitScene()
        {
            _is_tutorial = Singleton<OpeningTutorial>.GetInstance().IsNowOpening();

            int scene_type = GetParamInt (0, 0);

            if (scene_type == 0)
            {
                // adv
                string end_adv_id = StdLeagueResult.GetLeagueEndAdvId ();
                // An empty id and the literal "-1" both mean that there is no end ADV.
                if (!String.IsNullOrEmpty (end_adv_id) && end_adv_id != "-1")
                {

                    _end_adv_id = end_adv_id;
                    // With a skip ticket, the ADV id is still kept but the download below runs as
                    // well.
                    if (_league_result_data.IsUseGameSkipTicket() == false)
                    {
                        _is_startup_cmp = true;
                        return;
                    }
                }
            }
            StartCoroutine (tmp_pre_startup ());
        }

        /// <summary>
        /// False until either InitScene's ADV shortcut or the last step of tmp_pre_startup sets the
        /// flag.
        /// </summary>
        public override bool IsStartSceneOK()
        {
            return _is_startup_cmp;
        }

        public void SetActiveFooterMenu(bool active)
        {
            GameObject footer_obj = Common.GetFindGameObj_formPath(this.gameObject, "Footer");
            footer_obj.SetActive(active);
        }

        /// <summary>
        /// Without a skip ticket, it either hands over to the ADV or builds the four normal
        /// sub-windows, hides the footer and opens SubWnd1. With a ticket, it builds the
        /// skip-result windows instead. Unless it handed over to the ADV, it then records the
        /// rarity base position, shows the paper object on a win and sets league state 7.
        /// </summary>
        public override void StartScene()
        {
            if (_league_result_data.IsUseGameSkipTicket() == false)
            {
                // Returning here skips everything below, including the rarity position and the
                // league state update.
                bool is_jump_adv = StartADV();
                if (is_jump_adv)
                {
                    // advがある場合はここで終了.
                    return;
                }

                GameObject event_ev_pt_obj = Common.GetFindGameObj_formPath(base.gameObject, "Event_Mira2EvPt");
                _item_mira2_ev_pt_wnd = Common.Add_OR_GetComponent<Item_Mira2EvPt>(event_ev_pt_obj);

                // リザルト画面開通
                GameObject game_end_set1 = Common.GetFindGameObj_formPath(base.gameObject, "GameEndSet 1");
                // Each sub-window is attached as a component at runtime, registered in
                // _sub_wnd_list so GetSubWnd can find it, and then handed this manager through
                // Startup. The other three windows below follow the same three steps.
                SubWnd sub_wnd1 = game_end_set1.AddComponent<SubWnd1>();
                _sub_wnd_list.Add(sub_wnd1);
                sub_wnd1.Startup(this);

                // キャラ選択
                GameObject chara_confirm_set = Common.GetFindGameObj_formPath(base.gameObject, "CharaConfirmSet");
                SubWnd sub_wnd2 = chara_confirm_set.AddComponent<SubWnd2>();
                _sub_wnd_list.Add(sub_wnd2);
                sub_wnd2.Startup(this);

                // リワード一覧
                GameObject result_confirm_set = Common.GetFindGameObj_formPath(base.gameObject, "RewardConfirmSet");
                SubWnd sub_wnd3 = result_confirm_set.AddComponent<SubWnd3>();
                _sub_wnd_list.Add(sub_wnd3);
                sub_wnd3.Startup(this);

                // フレンド申請
                GameObject friend_request_set = Common.GetFindGameObj_formPath(base.gameObject, "FriendRequestSet 2");
                SubWnd sub_wnd4 = friend_request_set.AddComponent<SubWnd4>();
                _sub_wnd_list.Add(sub_wnd4);
                sub_wnd4.Startup(this);

                // フッター非表示.
                this.SetActiveFooterMenu(false);

                // ポップアップ
                GameObject pop_up_window_obj = Common.GetFindGameObj_formPath(base.gameObject, "dialog_league");
                // The popup stays hidden until UpdatePopUpWindow shows it. On the skip-ticket path
                // this assignment never runs, which is why UpdatePopUpWindow looks the popup up
                // itself.
                _pop_up_window = pop_up_window_obj.GetComponent<LeaguePopUpWindow>();
                _pop_up_window.gameObject.SetActive(false);

                // Opens the first window; later moves between windows go through SetActiveSubWnd.
                SetActiveSubWnd(GetSubWnd<SubWnd1>());
            }
            else
            {
                // The plain skip window is only created when there is no end ADV.
                if (_end_adv_id == null)
                {
                    // ゲームスキップスタンダード画面開通
                    GameObject skip_game_set = Common.GetFindGameObj_formPath(base.gameObject, "SkipGameResult");
                    SubWnd sub_wnd_game_skip = skip_game_set.AddComponent<SubWnd_GameSkip>();
                    _sub_wnd_list.Add(sub_wnd_game_skip);
                    sub_wnd_game_skip.Startup(this);
                }

                // Reads the static flag as the previous instance left it, before the overwrite
                // further down.
                if (_is_jump_adv == false)
                {
                    // ゲームスキップ３点者演出込み画面開通
                    GameObject skip_game_ssp_set = Common.GetFindGameObj_formPath(base.gameObject, "SkipGameResultSsp");
                    SubWnd sub_wnd_game_skip_ssp = skip_game_ssp_set.AddComponent<SubWnd_GameSkipSSP>();
                    _sub_wnd_list.Add(sub_wnd_game_skip_ssp);
                    sub_wnd_game_skip_ssp.Startup(this);

                    SetActiveSubWnd(GetSubWnd<SubWnd_GameSkipSSP>());
                }
                else
                {
                    SetActiveSubWnd(GetSubWnd<SubWnd_GameSkip>());
                }

                // Must come after the choice above, since it replaces the value that choice read;
                // it records for the next instance whether this one had an end ADV.
                _is_jump_adv = (_end_adv_id != null);
            }

            // レアリティ場所.
            GameObject work_chara_rarity_obj = Common.GetFindGameObj_formPath(this.gameObject,
                "DialogRewardDetail/item_name/texts/Rarity");
            // If the Rarity object is missing, the base position stays at its zero default.
            if (work_chara_rarity_obj != null)
            {
                _chara_rarity_obj_base_pos = work_chara_rarity_obj.transform.localPosition;
            }

            // The paper object is only switched on for a win and is never switched off here.
            if (_league_result_data.IsWinResult() == true)
            {
                // paper.
                GameObject paper_obj = Common.GetFindGameObj_formPath(this.gameObject, "paper");
                paper_obj.SetActive(true);

            }

            // ゲーム状態更新.
            GameLib.GameMgr gGameMgr = GameLib.GameMgr.GetInstance();
            gGameMgr.SetLeagueState(7);
        }

        /// <summary>
        /// Loads the ADV level with a return target and the same fade timings MoveNextScene uses.
        /// Returns true when a load was started, so StartScene stops building the result UI.
        /// </summary>
        public bool StartADV()
        {
            if (_end_adv_id != null)
            {
                Adv.StdAdv.LoadLevel(_end_adv_id, "league2_result%1", 0.2f, -0.2f);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Plays up to three effects in order: owner level-up, friend-count increase and formation
        /// unlock. Each one waits for its animator to finish before it is hidden and the next one
        /// starts. The loading panel is hidden while they play and restored at the end. The whole
        /// method is skipped when an end ADV exists, because the ADV shows these itself, or when
        /// there is no etc data.
        /// </summary>
        IEnumerator UpdateOwnerLvPopUpWindow()
        {
            if (_end_adv_id != null)
            {
                // ADV側で演出見せるので必要無いので終了.
                yield break;
            }

            League2ResultEtcData league_etc_data = GetLeagueResultEtcData();
            if (league_etc_data == null)
            {
                yield break;
            }
            
            // Both early exits above come before this line, so on those paths the loading panel
            // state is left untouched.
            GameMgr.GetInstance().EndLoadingPanel();

            GameObject owner_lv_up_obj = Common.GetFindGameObj_formPath(this.gameObject, "owner_lvup");

            int before_lv = league_etc_data.GetBeforeOwnerLevel();
            int after_lv = league_etc_data.GetAfterOwnerLevel();

            // レベルアップ演出.
            if (before_lv != after_lv)
            {
                AudioManager.PlaySe("se_0104");

                // The owner level-up object is only switched on when the level changed; the same
                // object is switched off again once its animation ends.
                owner_lv_up_obj.SetActive(true);
                // animation_base/OwnerLv
                GameObject owner_lv_obj = Common.GetFindGameObj_formPath(owner_lv_up_obj, "animation_base");
                // animation_base/OwnerLv/_dytext_owner_lv
                Common.SetFindTextVal2(owner_lv_obj, "OwnerLv/_dytext_owner_lv", after_lv.ToString());

                // The action-point text shows the maximum twice, so a maximum of 50 is shown as
                // "50/50".
                int act_max = UserData.GetMotivationMax();
                Common.SetFindTextVal2(owner_lv_obj, "_dytext_actionP", act_max + "/" + act_max);
                // animation_base
                Animator owner_lv_up_anim = Common.GetFindGameObj_formPath(owner_lv_up_obj, "animation_base").GetComponent<Animator>();
                // Polls layer 0 every frame and stops once the current state's normalizedTime
                // passes 1.0, that is, after one full play of the clip. The two loops below work
                // the same way.
                while (true)
                {
                    AnimatorStateInfo animInfo = owner_lv_up_anim.GetCurrentAnimatorStateInfo(0);
                    if (animInfo.normalizedTime > 1.0f) break;
                    yield return null;
                }
                owner_lv_up_obj.SetActive(false);
            }

            // 友達数アップ演出.
            GameObject owner_add_friend_obj = Common.GetFindGameObj_formPath(this.gameObject, "owner_lvup_addFriend");

            int before_friend_num = league_etc_data.GetBeforeOwnerFriendNum();
            int after_friend_num = league_etc_data.GetAfterOwnerFriendNum();

            // Plays independently of the level check above, so a friend-count change alone still
            // shows its effect.
            if (before_friend_num != after_friend_num)
            {
                AudioManager.PlaySe("se_0102");

                owner_add_friend_obj.SetActive(true);
                // animation_base/OwnerLv
                GameObject friend_num_obj = Common.GetFindGameObj_formPath(owner_add_friend_obj, "animation_base");
                // animation_base/OwnerLv/_dytext_owner_lv
                Common.SetFindTextVal2(friend_num_obj, "_dytext_frined_count_before", before_friend_num.ToString());
                Common.SetFindTextVal2(friend_num_obj, "_dytext_friend_cound_after", after_friend_num.ToString());
                // animation_base
                Animator owner_add_friend_anim = Common.GetFindGameObj_formPath(owner_add_friend_obj, "animation_base").GetComponent<Animator>();
                while (true)
                {
                    AnimatorStateInfo animInfo = owner_add_friend_anim.GetCurrentAnimatorStateInfo(0);
                    if (animInfo.normalizedTime > 1.0f) break;
                    yield return null;
                }
                owner_add_friend_obj.SetActive(false);
            }

            // 陣形開放演出
            GameObject formation_release_obj = Common.GetFindGameObj_formPath(this.gameObject, "owner_lvup_formationRelease");
            // Looked up with the new level. The effect plays only when the level actually changed
            // and GameMgr has a release entry for that level.
            Deck2.FormationReleaseData release_data = GameMgr.GetInstance().GetFormationReleaseDataFromOwnerLv(after_lv);
            if (before_lv != after_lv && release_data != null)
            {
                AudioManager.PlaySe("se_0106");

                formation_release_obj.SetActive(true);
                int formation_id = release_data._formation_id;
                FormationMasterData.NODE formation_data = GameMgr.GetInstance().GetFormationMasterData().GetFormationDataNode(formation_id);
                // The formation master node's _type text is what is shown as the unlocked
                // formation.
                string formation_str = formation_data._type;
                // animation_base
                GameObject formation_num_obj = Common.GetFindGameObj_formPath(formation_release_obj, "animation_base");
                Common.SetFindTextVal2(formation_num_obj, "text_action", formation_str);
                Animator formation_release_anim = Common.GetFindGameObj_formPath(formation_release_obj, "animation_base").GetComponent<Animator>();
                while (true)
                {
                    AnimatorStateInfo animInfo = formation_release_anim.GetCurrentAnimatorStateInfo(0);
                    if (animInfo.normalizedTime > 1.0f) break;
                    yield return null;
                }
                formation_release_obj.SetActive(false);
            }

            // Restores the loading panel that was ended at the start of the effects.
            GameMgr.GetInstance().StartLoadingPanel();
        }

        /// <summary>
        /// Shows the promotion popup with the division master's title and detail, then waits until
        /// the popup's callback sets is_end. The window is found here if StartScene never assigned
        /// it, which happens on the skip-ticket path.
        /// </summary>
        IEnumerator UpdatePopUpWindow()
        {
            string title = _division_data_m._popup_promote_title;
            string detail = _division_data_m._popup_promote_detail;
            bool is_end = false;
            GameMgr.GetInstance().EndLoadingPanel();
            if (_pop_up_window == null)
            {
                GameObject pop_up_window_obj = Common.GetFindGameObj_formPath(base.gameObject, "dialog_league");
                _pop_up_window = pop_up_window_obj.GetComponent<LeaguePopUpWindow>();
            }
            _pop_up_window.gameObject.SetActive(true);
            // The delegate closes over the local is_end, which the wait loop below polls once per
            // frame.
            _pop_up_window.SetPopUpData2(title, detail, delegate 
            {
                is_end = true;
            });
            _pop_up_window.GetPopUpConfirm().ShowWindow(title, detail);
            while (is_end == false)
            {
                yield return null;
            }
            GameMgr.GetInstance().StartLoadingPanel();
            _is_pre_end_scene = true;
        }

        /// <summary>
        /// Puts SDChara at -0.28, the start value of UpdateSDCharaPos's slide, and keeps its x and
        /// z.
        /// </summary>
        public void StartUpSDCharaPos()
        {
            GameObject sd_chara = Common.GetFindGameObj_formPath(this.gameObject, "SDChara");
            sd_chara.transform.localPosition = new Vector3
            (
                sd_chara.transform.localPosition.x,
                -0.28f,
                sd_chara.transform.localPosition.z
            );
        }

        /// <summary>
        /// Waits for the footer menu to drop to -1.0 or below, records that y as the start, and
        /// waits for the footer to rise above it. It then lifts SDChara from -0.28 toward 0 in
        /// proportion to how far the footer has travelled from the start toward 0, and ends once
        /// SDChara reaches 0.
        /// </summary>
        public IEnumerator UpdateSDCharaPos()
        {
            GameObject footer_obj = Common.GetFindGameObj(this.gameObject, "Footer");
            GameObject footer_menu_obj = Common.GetFindGameObj_formPath(footer_obj, "FooterMenu/motion_base");
            GameObject sd_chara_obj = Common.GetFindGameObj(this.gameObject, "SDChara");

            // 待機.
            while (footer_menu_obj.transform.localPosition.y > -1.0f)
            {
                yield return null;
            }

            // The first loop guarantees this is -1.0 or lower, so the division below never divides
            // by zero.
            float footer_start_pos_y = footer_menu_obj.transform.localPosition.y;
            // Waits until the footer begins moving up past the recorded point before the character
            // follows it.
            while (footer_menu_obj.transform.localPosition.y <= footer_start_pos_y)
            {
                yield return null;
            }

            while (sd_chara_obj.transform.localPosition.y < 0.0f)
            {
                float footer_pos_y = footer_menu_obj.transform.localPosition.y;

                Vector3 tmp_sd_position = sd_chara_obj.transform.localPosition;
                // With a start of -2.0 and the footer at -1.0, the ratio is 0.5, so y = -0.28 +
                // 0.28 × 0.5 = -0.14. With the footer at 0, y = 0.
                float adjust_pos_y = -0.28f + 0.28f * (1.0f - footer_pos_y / footer_start_pos_y);
                // Once the footer passes 0 the ratio turns negative and the value would go above
                // 0. Clamping holds it at exactly 0, which also ends the loop.
                if (adjust_pos_y > 0.0f) adjust_pos_y = 0.0f;
                sd_chara_obj.transform.localPosition = new Vector3
                (
                    tmp_sd_position.x,
                    adjust_pos_y,
                    tmp_sd_position.z
                );
                yield return null;
            }
            yield return null;
        }

        /// <summary>
        /// Posts the end-of-game request with the league man id and the tutorial flag as 1 or 0,
        /// waits until every request in the loader reports complete, and then marks the end scene
        /// done. The response is not read here.
        /// </summary>
        IEnumerator tmp_end_scene()
        {
            HttpLoader http_loader = new HttpLoader();
            http_loader.Startup();

            Dictionary<string, object> query = new Dictionary<string, object>();
            query.Add("league_man_id", _league_result_data.GetLeagueManId());
            query.Add("is_tutorial", IsTutorial() == true ? 1 : 0);

            http_loader.AddRequest("exe_result_end_league_game", 
                                    Common.GetWebServerURL("web/league2/exe_result_end_league_game.php"),
                                    query, 
                                    HttpRequest2.SIMPLE_MODE.NONE);
            http_loader.StartRequest();
            while (!http_loader.IsCmpAll())
            {
                yield return null;
            }


            _is_end_scene = true; 
        }

        /// <summary>
        /// Uses the same fade-out and fade-in timings as the ADV load in StartADV.
        /// </summary>
        public void MoveNextScene(string scene_name)
        {
            // Change Level
            FadeManager.instance.LoadLevel(scene_name, 0.2f, -0.2f);
        }

        public void ActiveFooter()
        {
            GameObject footer_obj = Common.GetFindGameObj(this.gameObject, "Footer");
            footer_obj.SetActive(true);
        }

        /// <summary>
        /// Pre-end work runs as a coroutine; IsPreEndSceneOK reports false until
        /// tmp_pre_end_coroutine sets its flag.
        /// </summary>
        protected override void StartPreEndScene()
        {
            StartCoroutine(tmp_pre_end_coroutine());
        }

        public override bool IsPreEndSceneOK()
        {
            return _is_pre_end_scene;
        }

        /// <summary>
        /// Runs the owner effects first. On the first championship of a division whose promotion
        /// title and detail are both set, it may update the saved league selection and then shows
        /// the promotion popup. The pre-end flag is set on every path.
        /// </summary>
        IEnumerator tmp_pre_end_coroutine()
        {
            yield return StartCoroutine(UpdateOwnerLvPopUpWindow());


            // Each null check sits before the member read that needs it in the && chain, so
            // short-circuiting stops at the first null. _championship_num == 1 limits the popup to
            // the first championship.
            if (_league_result_data != null &&
                _league_result_data.IsWinChampionShip() == true &&
                _division_data_i != null 
                && _division_data_i._championship_num == 1 &&
                _division_data_m != null &&
                String.IsNullOrEmpty(_division_data_m._popup_promote_title) == false &&
                String.IsNullOrEmpty(_division_data_m._popup_promote_detail) == false)
            {
                GameMgr game_mgr = GameMgr.GetInstance();
                // When _unlock_league_id is 0 or greater, the locally saved selection becomes
                // _league_id + 1 (league 2 becomes 3), not _unlock_league_id itself, and it is
                // saved at once.
                if (_division_data_m._unlock_league_id >= 0)
                {
                    game_mgr.Loacl_data._select_league_id = _division_data_m._league_id + 1;
                    game_mgr.Loacl_data.Save();
                }

                yield return StartCoroutine(UpdatePopUpWindow());
            }

            _is_pre_end_scene = true;

            yield return null;
        }

        /// <summary>
        /// With an end ADV, the server end call is skipped and the end scene is reported done at
        /// once. Otherwise the flag is cleared and tmp_end_scene sets it after its request.
        /// </summary>
        public override void StartEndScene()
        {
            if (_end_adv_id != null)
            {
                _is_end_scene = true; 
                return;
            }

            _is_end_scene = false;
            StartCoroutine((tmp_end_scene()));
        }

        public override bool IsEndSceneOK()
        {
            return _is_end_scene;
        }

        /// <summary>
        /// Compares exact runtime types, so a subclass of T does not match. Returns the first match
        /// in creation order, or null when no window of that type was created.
        /// </summary>
        public SubWnd GetSubWnd<T>() where T : SubWnd
        {
            for (int i = 0; i < _sub_wnd_list.Count; i++)
            {
                if (_sub_wnd_list[i].GetType() == typeof(T))
                {
                    return _sub_wnd_list[i];
                }
            }
            return null;
        }

        /// <summary>
        /// next_wnd must not be null. Passing the window that is already active hides it and then
        /// shows it again, so StartWnd runs a second time.
        /// </summary>
        public void SetActiveSubWnd(SubWnd next_wnd)
        {
            if (_active_sub_wnd != null)
            {
                _active_sub_wnd.SetActive(false);
            }

            next_wnd.SetActive(true);
            next_wnd.StartWnd();
            _active_sub_wnd = next_wnd;
        }

        /// <summary>
        /// Releases every asset registered under ASSET_CTRL_KEY and unloads each name in _load_se,
        /// mirroring the loads in tmp_pre_startup.
        /// </summary>
        public override void DestoryScene()
        {
            GameAssetMgr gAssetMgr = Singleton<GameAssetMgr>.GetInstance();
            gAssetMgr.ReleaseAsset(ASSET_CTRL_KEY, false);
            int iLoop = 0;
            for (iLoop = 0; iLoop < _load_se.Length; ++iLoop)
            {
                AudioManager.UnloadSe(_load_se[iLoop]);
            }
        }

        /// <summary>
        /// Sends a single request with an empty query and fills a field for each optional response
        /// key. It then starts asset loads for icons, characters, rewards, the SSP animation and
        /// sound effects, waits for the asset manager and then for audio, sets up the background
        /// and marks startup complete. The data has to be parsed before the loads, because every
        /// load reads its ids from it.
        /// </summary>
        IEnumerator tmp_pre_startup()
        {
            GameAssetMgr gAssetMgr = Singleton<GameAssetMgr>.GetInstance();
            GameMgr gGameMgr = GameMgr.GetInstance();

            HttpLoader http_loader = new HttpLoader();
            http_loader.Startup();

            Dictionary<string, object> query = new Dictionary<string, object>();
            http_loader.AddRequest("get_league_data", Common.GetWebServerURL("web/league2/get_league_result_data.php"), query, HttpRequest2.SIMPLE_MODE.NONE);
            http_loader.StartRequest();
            while( !http_loader.IsCmpAll() )
            {
                yield return null;
            }

            // Read under the same name that was passed to AddRequest.
            Dictionary<string, object> res_data = http_loader.GetResponceData("get_league_data");

            // result data
            if (res_data.ContainsKey("league_result_data"))
            {
                _league_result_data.SetData_fromMetaObj((Dictionary<string, object>)res_data["league_result_data"]);
            }

            // my user info
            if (res_data.ContainsKey("my_user_info_data"))
            {
                _my_user_data.SetData_fromMetaObj((Dictionary<string, object>)res_data["my_user_info_data"]);
            }

            // target user info
            if (res_data.ContainsKey("target_user_info_data"))
            {
                _target_user_data.SetData_fromMetaObj((Dictionary<string, object>)res_data["target_user_info_data"]);
            }

            // division data
            if (res_data.ContainsKey("division_data_i"))
            {
                _division_data_i = new League2DivisionDataI();
                _division_data_i.SetData_fromMetaObj((Dictionary<string, object>)res_data["division_data_i"]);
                // Exhibition divisions skip both master lookups, leaving _division_data_m and
                // _league_data_m null.
                if (!_division_data_i.IsExhibition())
                {
                    _division_data_m = gGameMgr.GetLeagueDivisionDataM(_division_data_i._league_id, _division_data_i._division_id);
                    _league_data_m = gGameMgr.GetLeagueDataM(_division_data_i._league_id);

                    // Links the division master record to its league master and to the downloaded
                    // division data.
                    _division_data_m.SetLeagueDataM(_league_data_m);
                    _division_data_m.SetDivisionDataI(_division_data_i);
                }
            }

            // exhibition data
            if (res_data.ContainsKey("exhibition_data"))
            {
                _exhibition_data_m = new Exhibition2DataM();
                _exhibition_data_m.SetData_fromMetaObj((Dictionary<string, object>)res_data["exhibition_data"]);
            }

            // rental owner user info
            if (res_data.ContainsKey("rental_owner_data"))
            {
                _rental_owner_data = new League2UserInfoData();
                _rental_owner_data.SetData_fromMetaObj((Dictionary<string, object>)res_data["rental_owner_data"]);
            }

            // rental_point_data
            if (res_data.ContainsKey("rental_point_data"))
            {
                _rental_point_data = new RentalPointData();
                _rental_point_data.SetData_fromMetaObj((Dictionary<string, object>)res_data["rental_point_data"]);
            }

            // rental_reward_data.
            if (res_data.ContainsKey("rental_reward_data_ary"))
            {
                // Only the values are used; each entry is stored under the reward id it carries
                // itself, not under the response key.
                foreach (object element in (res_data["rental_reward_data_ary"] as Dictionary<string, object>).Values)
                {
                    RentalRewardDataM rental_reward_data = new RentalRewardDataM();
                    rental_reward_data.SetData_fromMetaObj((Dictionary<string, object>)element);
                    _rental_reward_data_dic.Add(rental_reward_data.GetRewardId(), rental_reward_data);
                }
            }

            // rental_chara_data.
            if (res_data.ContainsKey("rental_chara_data_ary"))
            {
                IDictionary<string, object> work_ary = res_data["rental_chara_data_ary"] as IDictionary<string, object>;
                foreach (KeyValuePair<string, object> node in work_ary)
                {
                    CharaDataEx data = new CharaDataEx(node.Value as Dictionary<string, object>, true);
                    _rental_chara_data_list.Add(data);
                }
            }

            // rental_user_id_deepest_division_id_map.
            if (res_data.ContainsKey("rental_user_id_deepest_division_id_map"))
            {
                IDictionary<string, object> work_ary = res_data["rental_user_id_deepest_division_id_map"] as IDictionary<string, object>;
                foreach (KeyValuePair<string, object> node in work_ary)
                {
                    // Response keys arrive as strings and are parsed into integer user ids. Each
                    // value is stored as text for GetRentalUserDeepestDivisionM to split later.
                    int tmp_user_id = int.Parse(node.Key);
                    _rental_user_id_deepest_division_id_map.Add(tmp_user_id, node.Value.ToString());
                }
            }

            if (res_data.ContainsKey("event_point_reward_data_ary"))
            {
                IDictionary<string, object> work_ary = res_data["event_point_reward_data_ary"] as IDictionary<string, object>;
                foreach (KeyValuePair<string, object> node in work_ary)
                {
                    EventPointRewardData data = new EventPointRewardData();
                    data.SetData_fromMetaObj(node.Value as IDictionary<string, object>);
                    _event_point_reward_data_list.Add(data);
                }

                // Each non-empty reward list is merged into the result data's full reward list.
                // This has to happen before the reward loop further down, which reads that list to
                // decide which icons to load.
                if (_event_point_reward_data_list.Count > 0)
                {
                    for (int i = 0; i < _event_point_reward_data_list.Count; i++)
                    {
                        List<RewardNode> tmp_reward_node_list = _event_point_reward_data_list[i]._item_data_list;
                        if (tmp_reward_node_list.Count <= 0)
                        {
                            continue;
                        }

                        _league_result_data.AddEventRewardToRewardAllList(tmp_reward_node_list);
                    }
                }
            }

            // 友達申請数.
            if (res_data.ContainsKey("friend_data"))
            {
                // Replaces the empty instance created at field initialization.
                _result_friend_data = new ResultFrindData();
                _result_friend_data.SetData_fromMetaObj((Dictionary<string, object>)res_data["friend_data"]);
            }

            // 共闘.
            if (res_data.ContainsKey("score_attack_user_data_i_cls"))
            {
                _score_attack_user_data_i_cls = new ScoreAttackUserDataICls();
                _score_attack_user_data_i_cls.SetData_fromMetaObj((Dictionary<string, object>)res_data["score_attack_user_data_i_cls"]);
            }

            // ドラゴンリーグ.
            if (res_data.ContainsKey("dragon_league_data"))
            {
                _dragon_league_data = new DragonLeague2Data();
                _dragon_league_data.SetDragonLeagueData((Dictionary<string, object>)res_data["dragon_league_data"]);
            }

            // ドラゴンリーグ.
            if (res_data.ContainsKey("dragon_league_result_data"))
            {
                _dragon_league_result_data = new DragonLeague2ResultData();
                _dragon_league_result_data.SetData_fromMetaObj((Dictionary<string, object>)res_data["dragon_league_result_data"]);
            }

            // event_point_cnv_data_ary.
            if (res_data.ContainsKey("event_point_cnv_data_m_ary"))
            {
                IDictionary<string, object> work_ary = res_data["event_point_cnv_data_m_ary"] as IDictionary<string, object>;
                foreach (KeyValuePair<string, object> node in work_ary)
                {
                    EventPointCnvDataM data = new EventPointCnvDataM();
                    data.SetData_fromMetaObj(node.Value as IDictionary<string, object>);
                    _event_point_cnv_m_list.Add(data);
                }
            }

            // Background loading is started here and applied by SetupBG only after all loads below
            // have finished.
            LoadBGAsset(ASSET_CTRL_KEY);

            // UI
            gAssetMgr.StartLoadAsset_CharaIcon(this, _my_user_data.GetCaptainCharaId(),
                                                    _my_user_data.GetCaptainCharaPose(),
                                                    _my_user_data.GetCaptainCharaCostume(),
                                                    ASSET_CTRL_KEY);
            gAssetMgr.StartLoadAsset_CharaIcon(this, _target_user_data.GetCaptainCharaId(),
                                                    _target_user_data.GetCaptainCharaPose(),
                                                    _target_user_data.GetCaptainCharaCostume(),
                                                    ASSET_CTRL_KEY);

            if (_rental_owner_data != null)
            {
                gAssetMgr.StartLoadAsset_CharaIcon(this, _rental_owner_data.GetCaptainCharaId(),
                                                        _rental_owner_data.GetCaptainCharaPose(),
                                                        _rental_owner_data.GetCaptainCharaCostume(),
                                                        ASSET_CTRL_KEY);
            }


            // キャラ.
            League2ResultCharaInfoData chara_info_data = _league_result_data.GetResultCharaInfoData();
            string mvp_g_man_id = _league_result_data.GetResultCharaInfoData().GetMvpCharaGlobalManId();
            List<League2ResultCharaInfoData.Node> node_list = chara_info_data.GetCharaInfoNodeList();
            // Blank slots are skipped. Every other character gets an icon; the MVP also gets its
            // full character model and its line data.
            for (int i = 0; i < node_list.Count; ++i)
            {
                League2ResultCharaInfoData.Node node = node_list[i];

                // ブランクかどうか.
                if (node.IsEmpty() == true)
                {
                    continue;
                }    

                gAssetMgr.StartLoadAsset_CharaIcon(this, node.GetCharaId(),
                                                        node.GetPose(),
                                                        node.GetCostume(),
                                                        ASSET_CTRL_KEY);

                if (node.IsMvp() == true)
                {
                    gAssetMgr.StartLoadAsset_Chara(this, node.GetCharaId(),
                                                         node.GetPose(),
                                                         node.GetCostume(),
                                                         ASSET_CTRL_KEY);


                    List<int> tmp_chara_id_list = new List<int>();
                    tmp_chara_id_list.Add(node.GetCharaId());
                    NaviChara.LoadSerifData(this, tmp_chara_id_list);

                    // The wait sits inside the loop, so each MVP's line data finishes loading
                    // before the loop moves to the next node.
                    while (NaviChara.IsLoadingSerifData())
                    {
                        yield return null;
                    }
                }
            }

            // レワード.
            List<RewardNode> reward_item_list = _league_result_data.GetRewardItemAllList();

            // アイテム
            gAssetMgr.StartLoadAsset_Item(this, 6, ASSET_CTRL_KEY);

            for (int i = 0; i < reward_item_list.Count; i++)
            {
                RewardNode data = reward_item_list[i];

                // For characters, elements 0 to 2 are passed as id, pose and costume; for item,
                // gold and currency rewards, only element 0 is used as the item id.
                int[] id_ary = data.CreateIconIdAry();

                // Reward types other than CHARA, ITEM, G and VC start no load.
                switch(data._type)
                {
                    //キャラクター
                    case ObjectManager.OBJ_TYPE.CHARA:
                    {
                        Dictionary<string, int> chara = StdChara.CharaFormat(data._id);
                        gAssetMgr.StartLoadAsset_CharaIcon(this, id_ary[0], id_ary[1], id_ary[2], ASSET_CTRL_KEY);
                        gAssetMgr.StartLoadAsset_Chara(this, id_ary[0], id_ary[1], id_ary[2], ASSET_CTRL_KEY);
                        break;
                    }
                    //アイテム
                    case ObjectManager.OBJ_TYPE.ITEM:
                    //お金
                    case ObjectManager.OBJ_TYPE.G:
                    //クリスタル
                    case ObjectManager.OBJ_TYPE.VC:
                    {
                        //type分けの処理はAssetMgrでやってくれる
                        gAssetMgr.StartLoadAsset_Item(this, id_ary[0], ASSET_CTRL_KEY);
                        break;
                    }
                }
            }

            // レンタルボーナス報酬キャラ.
            foreach (int key in _rental_reward_data_dic.Keys)
            {
                // Only the first converted object of each rental reward decides what is loaded;
                // entries that convert to an empty list are skipped.
                List<GameLib.ObjectData> rental_reward_data = GameMgr.GetInstance().ConvertObjectDataList(_rental_reward_data_dic[key].GetRewardList(), true);
                if (rental_reward_data.Count <= 0)
                {
                    continue;
                }

                switch((ObjectManager.OBJ_TYPE)rental_reward_data[0]._type)
                {
                    //キャラクター
                    case ObjectManager.OBJ_TYPE.CHARA:
                    {
                        // The packed character id is split by StdChara.CharaFormat into the
                        // chara_id, pose and costume entries used below.
                        Dictionary<string, int> chara = StdChara.CharaFormat(rental_reward_data[0]._id);
                        gAssetMgr.StartLoadAsset_CharaIcon(this, chara["chara_id"], chara["pose"], chara["costume"], ASSET_CTRL_KEY);
                        gAssetMgr.StartLoadAsset_Chara(this, chara["chara_id"], chara["pose"], chara["costume"], ASSET_CTRL_KEY);
                        break;
                    }
                    //アイテム
                    case ObjectManager.OBJ_TYPE.ITEM:
                    //お金
                    case ObjectManager.OBJ_TYPE.G:
                    //クリスタル
                    case ObjectManager.OBJ_TYPE.VC:
                    {
                        //type分けの処理はAssetMgrでやってくれる
                        gAssetMgr.StartLoadAsset_Item(this, rental_reward_data[0]._id, ASSET_CTRL_KEY);
                        break;
                    }
                }
            }


            // イベント.
            League2EventLeagueInfoData elid = _league_result_data.GetEventLeagueInfoData();
            // Every event league node contributes its character icon, separate from the event's
            // reward objects that are handled below.
            List<League2EventLeagueInfoData.Node> elid_node_list = elid.GetNodeList();
            for (int i = 0; i < elid_node_list.Count; i++)
            {
                League2EventLeagueInfoData.Node elid_node = elid_node_list[i];
                gAssetMgr.StartLoadAsset_CharaIcon(this, elid_node.GetCharaId(),
                                                         elid_node.GetCharaPose(),
                                                         elid_node.GetCharaCostume(),
                                                         ASSET_CTRL_KEY);
            }

            List<ObjectData> obj_list = elid.CreateAllObjectDataList();
            for (int i = 0; i < obj_list.Count; i++)
            {
                ObjectData tmp_obj = obj_list[i];

                // Currency and gold rewards load fixed item icons (1 and 4) rather than their
                // object id; 4 is also the item StartEventPointRewardWnd reads for gold.
                switch((ObjectManager.OBJ_TYPE)tmp_obj._type)
                {
                    case ObjectManager.OBJ_TYPE.CHARA:
                        {
                            gAssetMgr.StartLoadAsset_CharaIcon(this, tmp_obj._id, tmp_obj._chara_pose, tmp_obj._chara_costume, ASSET_CTRL_KEY);
                        }
                        break;
                    case ObjectManager.OBJ_TYPE.VC:
                        {
                            gAssetMgr.StartLoadAsset_Item(this, 1, ASSET_CTRL_KEY);
                        }
                        break;
                    case ObjectManager.OBJ_TYPE.G:
                        {
                            gAssetMgr.StartLoadAsset_Item(this, 4, ASSET_CTRL_KEY);
                        }
                        break;
                    case ObjectManager.OBJ_TYPE.ITEM:
                        {
                            gAssetMgr.StartLoadAsset_Item(this, tmp_obj._id, ASSET_CTRL_KEY);
                        }
                        break;
                }
            }

            gAssetMgr.StartLoadAsset_Ssp(this, "ssp_amz1406_tokkun_anim01", ASSET_CTRL_KEY);

            int iLoop = 0;
            // Each name is loaded with a null callback; completion is checked below through
            // IsLoadingEnd.
            for (iLoop = 0; iLoop < _load_se.Length; ++iLoop)
            {
                AudioManager.LoadSe(_load_se[iLoop], null);
            }


            // Two waits in sequence: first every asset under the key, then every pending sound
            // load.
            while (!gAssetMgr.IsEndLoadAsset(ASSET_CTRL_KEY))
            {
                yield return null;
            }

			AudioManager gAM = AudioManager.GetInstance();
			while(gAM.IsLoadingEnd()==false){
				yield return null;
			}

            SetupBG();

            // Set last, so IsStartSceneOK turns true only after the background has been set up.
            _is_startup_cmp = true;

            yield return null;
        }

        /// <summary>
        /// The local user's characters come from GameMgr. Anyone else's come from the rental list,
        /// matched on both the owner id and the man id, and null is returned when neither source
        /// has the character.
        /// </summary>
        public StdChara.CharaDataEx GetCharaDataEx( int owner_user_id, int chara_man_id )
        {
            int my_user_id = UserData.GetUserId();
            if (owner_user_id == my_user_id)
            {
                GameMgr gGameMgr = GameMgr.GetInstance();
                return gGameMgr.GetCharaData(chara_man_id);
            }

            for (int i = 0; i < _rental_chara_data_list.Count; i++)
            {
                CharaDataEx data = _rental_chara_data_list[i];
                if (data._user_id == owner_user_id && data._man_id == chara_man_id)
                {
                    return data;
                }
            }

            return null;
        }

        // 報酬データをセットアップするウィンドウ
        public void SetRewardWindow(WorkRewardData reward_data)
        {
            // Fills the shared DialogRewardDetail dialog for one reward and shows it. A character
            // shows NaviChara with a rarity badge; anything else shows the large icon with item
            // text. The reward must not be empty, since its icon ids are read right away.
            GameMgr gGameMgr = GameMgr.GetInstance();

            RewardNode reward = reward_data.GetReward();

            GameObject reward_window = Common.GetFindGameObj_formPath(this.gameObject, "DialogRewardDetail");

            //キャラアイコンが出ているオブジェクト
            GameObject chara_obj = Common.GetFindGameObj_formPath(reward_window, "NaviChara");
            //キャラじゃない場合のアイコン
            GameObject large_icon_obj = Common.GetFindGameObj_formPath(reward_window, "large_icon");
            //見出し
            GameObject title_obj = Common.GetFindGameObj_formPath(reward_window, "item_name/texts");

            // For a character, elements 0 to 2 are id, pose and costume; otherwise element 0 is
            // the item id.
            int[] icon_id_ary = reward.CreateIconIdAry();

            //報酬がキャラだった場合
            if (reward.IsType_Chara() == true)
            {
                CharaMasterData chara = gGameMgr.GetCharaMasterData(icon_id_ary[0]);

                //ナビキャラの取得
                NaviChara chara_scrp = chara_obj.GetComponent<NaviChara>();

                //キャラのビジュアルセット
                chara_scrp.SetChara(icon_id_ary[0], icon_id_ary[1], icon_id_ary[2], FACE.BASIC, false, false);
                chara_scrp.gameObject.SetActive(true);

                //容姿マスターデータ取得
                AppearanceData appearance = gGameMgr.GetAppearanceData(icon_id_ary[0], icon_id_ary[1], icon_id_ary[2]);

                // The rarity sprite is chosen from the character master's rarity and rank.
                Sprite spr_rarity = SpriteManager.SetSprite(Resource.GetRarity((RARITY)chara._rarity, chara._rank, "icondata"));
                Common.SetFindTextVal(title_obj, "_dytext_name", chara._name);
                Common.SetFindTextVal(title_obj, "_dytext_type", reward_data.GetTypeName());
                Common.SetFindTextVal(title_obj, "_dytext_explain", appearance._name);
                GameObject rarity_obj = Common.GetFindGameObj_formPath(title_obj, "Rarity");
                (rarity_obj.GetComponent<Renderer>() as SpriteRenderer).sprite = spr_rarity;

                // レアリティ調整.
                rarity_obj.transform.localPosition = new Vector3(_chara_rarity_obj_base_pos.x + chara._name.Length * 0.493f,
                                                                 rarity_obj.transform.localPosition.y,
                                                                 rarity_obj.transform.localPosition.z);

                rarity_obj.SetActive(true);
                chara_obj.SetActive(true);
                large_icon_obj.SetActive(false);
            }
            //キャラじゃない場合
            else
            {
                // Non-character rewards take their name and description from item data looked up
                // by icon id element 0.
                ItemManager.ItemData item = ItemManager.GetItemData(icon_id_ary[0]);

                ObjectIcon large_icon = Common.GetFindGameObj_formPath(large_icon_obj, "animation_base/Icon").GetComponent<ObjectIcon>();
                large_icon.SetIcon(reward.GetObjIconType(), ObjectIcon.SIZE.SIZE_120, icon_id_ary[0], icon_id_ary[1], icon_id_ary[2]);

                GameObject title_obj2 = Common.GetFindGameObj_formPath(reward_window, "item_name/texts");

                Common.SetFindTextVal(title_obj, "_dytext_name", item._item_name);
                Common.SetFindTextVal(title_obj, "_dytext_type", reward_data.GetTypeName());
                Common.SetFindTextVal(title_obj, "_dytext_explain", item._item_text);
                GameObject rarity_obj = Common.GetFindGameObj_formPath(title_obj, "Rarity");
                rarity_obj.SetActive(false);
                chara_obj.SetActive(false);
                large_icon_obj.SetActive(true);
            }

            //閉じるボタン
            GameObject close_button_obj = Common.GetFindGameObj(reward_window, "Close");
            ButtonAction close_button_action = close_button_obj.GetComponent<ButtonAction>();
            // Closing only hides the dialog; the same objects are filled again on the next call.
            close_button_action.SetActionFunction(delegate() {
                reward_window.SetActive(false);
            });

            reward_window.SetActive(true);
        }

        /// <summary>
        /// Looks up the division's event, collects its TYPE_POINT special nodes and shows one
        /// result window per node, waiting for each OK before showing the next.
        /// </summary>
        public IEnumerator StartEventPointResultWnd()
        {
            GameLib.EventDataMgr.OneEventData event_data = GetDivisionDataM().getEventData();
            List<EventSpecialNode> special_node_list = _league_result_data.GetEventSpecialNodeList_fromEventId(EVENT_SPECIAL_TYPE.TYPE_POINT, event_data._eventId, 0);
            for (int i = 0; i < special_node_list.Count; i++)
            {
                EventSpecialNode special_node = special_node_list[i];
                yield return StartCoroutine(StartEventPointResultWnd_tmp(special_node));
            }
        }

        /// <summary>
        /// Fills Event_result from one node: the total, the plain base, their difference and the
        /// rate. An event point of 1500 with a plain point of 1200 shows a bonus of 300, and a rate
        /// of 25 is shown as "+25%".
        /// </summary>
        private IEnumerator StartEventPointResultWnd_tmp(EventSpecialNode special_node)
        {
            bool is_end = false;
            GameObject obj = Common.GetFindGameObj_formPath(this.gameObject, "Event_result");

            int all_point = special_node._event_point;
            string all_point_str = all_point.ToString();
            TextUnit all_point_text = Common.GetFindGameObj_formPath(obj, "animation_base/_dytext_event_point").GetComponent<TextUnit>();
            all_point_text.SetText2(all_point_str, 0, false);

            int event_par_val = special_node._plain_event_point;
            string event_par_val_str = event_par_val.ToString();
            TextUnit event_par_val_text = Common.GetFindGameObj_formPath(obj, "animation_base/part/_dytext_base").GetComponent<TextUnit>();
            event_par_val_text.SetText2(event_par_val_str, 0, false);

            int rank_up_val = special_node._event_point - special_node._plain_event_point;
            string rank_up_val_str = rank_up_val.ToString();
            TextUnit rank_up_val_text = Common.GetFindGameObj_formPath(obj, "animation_base/part/_dytext_pointup").GetComponent<TextUnit>();
            rank_up_val_text.SetText2(rank_up_val_str, 0, false);

            int special_par_val = special_node._rate_per_val;
            string special_par_val_str = special_par_val.ToString();
            TextUnit special_par_val_text = Common.GetFindGameObj_formPath(obj, "animation_base/position_rate/_dytext_all").GetComponent<TextUnit>();
            special_par_val_text.SetText2("+" + special_par_val_str + "%", 0, false);

            GameObject btn_ok_obj = Common.GetFindGameObj_formPath(obj, "animation_base/btn_ok");
            // is_end is set only by this button's handler, so the wait loop at the end waits on
            // that press.
            if (btn_ok_obj != null)
            {
                btn_ok_obj.SetActive(true);
                btn_ok_obj.GetComponent<ButtonAction>().SetActionFunction(delegate ()
                {
                    obj.SetActive(false);
                    is_end = true;
                });
            }

            AudioManager.PlaySe("se_0107", "reward_get_se");

            obj.SetActive(true);

            while (is_end == false)
            {
                yield return null;
            }
        }

        /// <summary>
        /// The team battle master is looked up by the exhibition id taken from the league man id.
        /// Total, base and deck bonus points come from the result's team battle info, and the
        /// window waits for OK.
        /// </summary>
        public IEnumerator StartTeamBtlResultWnd()
        {
            bool is_end = false;
            GameObject obj = Common.GetFindGameObj_formPath(this.gameObject, "TeamBtl_result");

            int exhibition_id = League2Util.GetLeagueId_fromLeagueManId(_league_result_data.GetLeagueManId());
            League2ResultEtcData result_etc_data = _league_result_data.GetResultEtcData();
            TeamBtlInfoData team_btl_info_data = result_etc_data.GetTeamBtlInfoData();
            TeamBtlDataM team_btl_data_m = GameLib.GameMgr.GetInstance().GetTeamBtlDataM(exhibition_id);

            TEAM_BTL_TEAM_ID team_id = team_btl_info_data.GetTeamId();
            string total_point_str = Common.GetValueCommaStr(team_btl_info_data.GetTotalPoint());
            string base_point_str = Common.GetValueCommaStr(team_btl_info_data.GetBasePoint());
            string bonus_point_str = Common.GetValueCommaStr(team_btl_info_data.GetDeckBonus());
            Common.SetFindTextVal2(obj, "animation_base/base_pos/_dytext_team_name", team_btl_data_m.GetTeamName(team_id));
            Common.SetFindTextVal2(obj, "animation_base/base_pos/_dytext_event_point", total_point_str);
            Common.SetFindTextVal2(obj, "animation_base/part/_dytext_base", base_point_str);
            Common.SetFindTextVal2(obj, "animation_base/part/_dytext_pointup", bonus_point_str);

            AudioManager.PlaySe("se_0107", "reward_get_se");

            obj.SetActive(true);

            GameObject btn_ok_obj = Common.GetFindGameObj_formPath(obj, "animation_base/btn_ok");
            if (btn_ok_obj != null)
            {
                btn_ok_obj.SetActive(true);
                btn_ok_obj.GetComponent<ButtonAction>().SetActionFunction(delegate ()
                {
                    obj.SetActive(false);
                    is_end = true;
                });
            }

            while (is_end == false)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Shows one reached-point reward and waits for OK. The point is formatted with "#,0" plus
        /// a fixed suffix, so 12000 is shown as "12,000" followed by that suffix.
        /// </summary>
        public IEnumerator StartEventPointRewardWnd(EventPointRewardData event_point_reward_data,
                                                                RewardNode reward_node,
                                                                int index)
        {
            bool is_end = false;
            GameObject obj = Common.GetFindGameObj_formPath(this.gameObject, "Event_point_reward");
            GameObject icon_obj = Common.GetFindGameObj_formPath(obj, "animation_base/Icon");

            // イベントID.
            int event_id = event_point_reward_data._event_id;

            // 報酬ID.
            int reward_id = event_point_reward_data._reward_id;

            // 到達ポイント.
            int point = event_point_reward_data._point;

            string point_str = point.ToString("#,0") + "pt達成報酬";
            TextUnit point_text = Common.GetFindGameObj_formPath(obj, "animation_base/_dytext_event_point").GetComponent<TextUnit>();
            point_text.SetText2(point_str, 0, false);

            ObjectIcon object_icon = icon_obj.GetComponent<ObjectIcon>();

            int[] icon_id_ary = reward_node.CreateIconIdAry();

            TextUnit item_text = Common.GetFindGameObj_formPath(obj, "animation_base/_dytext_name").GetComponent<TextUnit>();

            ItemManager.ItemData item = null;

            String nameStr = String.Empty;
            String explainStr = String.Empty;

            // Only CHARA, ITEM and G set the icon and the name text; any other type leaves the
            // window's previous contents in place.
            switch (reward_node._type)
            {
                //キャラクター
                case ObjectManager.OBJ_TYPE.CHARA:
                    {
                        int[] charaInfAry = reward_node.CreateIconIdAry();

                        CharaMasterData charaData = GameMgr.GetInstance().GetCharaMasterData(charaInfAry[0]);


                        nameStr = charaData._name;
                        explainStr = "";

                        object_icon.SetIcon(ObjectIcon.TYPE.CHARA,
                                            ObjectIcon.SIZE.SIZE_76,
                                            charaInfAry[0],
                                            charaInfAry[1],
                                            charaInfAry[2]);

                        // キャラの場合はレアリティがマスターデータ取れるレアリティと異なっているため
                        // 別途レアリティを更新する.
                        int reward_chara_rarity = -1;

                        // -1 means no override, and the icon keeps the rarity it was given by
                        // SetIcon.
                        if (reward_node._extra != -1)
                        {
                            // extraにレアリティが入っているのでそれを取得.
                            reward_chara_rarity = reward_node._extra;
                        }

                        if (reward_chara_rarity != -1)
                        {
                            // レアリティセット.
                            object_icon.SetRarity(reward_chara_rarity);
                        }

                        item_text.SetText2(nameStr, 0, false);
                    }
                    break;
                //アイテム
                case ObjectManager.OBJ_TYPE.ITEM:
                    {

                        item = ItemManager.GetItemData(reward_node._id);

                        // The count is appended after "×" with thousands separators, so 1500 is
                        // shown as "×1,500".
                        nameStr = item._item_name + "×" + reward_node._num.ToString("#,0");
                        explainStr = item._item_text;

                        object_icon.SetIcon(ObjectIcon.TYPE.ITEM,
                                            ObjectIcon.SIZE.SIZE_76,
                                            reward_node._id);

                        item_text.SetText2(nameStr, 0, false);
                    }
                    break;
                //Gold
                case ObjectManager.OBJ_TYPE.G:
                    {
                        // Gold uses the fixed item 4 for its name and description.
                        item = ItemManager.GetItemData(4);

                        nameStr = item._item_name + "×" + reward_node._num.ToString("#,0");
                        explainStr = item._item_text;

                        object_icon.SetIcon(ObjectIcon.TYPE.G,
                                            ObjectIcon.SIZE.SIZE_76);

                        item_text.SetText2(nameStr, 0, false);
                    }
                    break;

            }

            GameObject btn_ok_obj = Common.GetFindGameObj_formPath(obj, "animation_base/btn_ok");
            if (btn_ok_obj != null)
            {
                btn_ok_obj.SetActive(true);
                btn_ok_obj.GetComponent<ButtonAction>().SetActionFunction(delegate ()
                {
                    obj.SetActive(false);
                    is_end = true;
                });
            }

            AudioManager.PlaySe("se_0107", "reward_get_se");

            obj.SetActive(true);

            while (is_end == false)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Exits without showing anything when the event has no reward objects. Otherwise it opens
        /// the present result with every object and one false flag each, using the first event
        /// node's character as the icon. It yields once and returns without waiting for OK.
        /// </summary>
        public IEnumerator StartEventRotonWnd()
        {
            GameObject wnd_obj = Common.GetFindGameObj_formPath(this.gameObject, "Items/DialogPresentResult_roton_ver");
            GameObject icon_obj = Common.GetFindGameObj_formPath(wnd_obj, "Dialog/roton_Icon/Icon");
            ObjectIcon icon_cls = icon_obj.GetComponent<ObjectIcon>();
            Present.ConfirmPresentResult wnd_cls = wnd_obj.GetComponent<Present.ConfirmPresentResult>();

            League2EventLeagueInfoData event_league_info_data = _league_result_data.GetEventLeagueInfoData();
            List<GameLib.ObjectData> data_list = event_league_info_data.CreateAllObjectDataList();
            // Filled below with one false per entry, so it always matches data_list in length.
            List<bool> bool_list = new List<bool>();

            // チェック
            if (data_list.Count <= 0) yield break;
            for (int i = 0; i < data_list.Count; i++)
            {
                bool_list.Add(false);
            }

            GameObject btn_ok = Common.GetFindGameObj_formPath(wnd_obj, "Dialog/ButtonOK");
            ButtonAction btn_ok_cls = btn_ok.GetComponent<ButtonAction>();
            btn_ok_cls.SetPlaySe("se_0001");
            // OK only hides the window; nothing in this coroutine waits for it.
            btn_ok_cls.SetActionFunction(delegate ()
            {
                wnd_obj.SetActive(false);
            });

            AudioManager.PlaySe("se_0107");

            wnd_obj.SetActive(true);

            // DataListに入っているIDはほとんどキャラのアイコンであるから
            // 決め打ちでキャラアイコンをセットする.
            League2EventLeagueInfoData.Node node = event_league_info_data.GetNodeList()[0];
            icon_cls.SetIcon(ObjectIcon.TYPE.CHARA_ICON,
                             ObjectIcon.SIZE.SIZE_120,
                             node.GetCharaId(),
                             node.GetCharaPose(),
                             node.GetCharaCostume());

            wnd_cls.Init();
            wnd_cls.Open(data_list, bool_list, false);

            yield return null;
        }

        /// <summary>
        /// Fills Event_MiraLeague from the score attack data for the current division and from the
        /// TYPE_AC_POINT node of the active score-attack event. When that node is missing, the
        /// window is returned without being shown. Requires _score_attack_user_data_i_cls and
        /// _division_data_m to be set.
        /// </summary>
        public GameObject StartMiraLeagueWnd(ButtonAction.DelegateFunc ok_call_back)
        {
            League2DivisionDataM division_data_m = _division_data_m;
            ScoreAttackUserDataI score_attack_user_data_i = _score_attack_user_data_i_cls.GetScoreAttackUserDataI(_division_data_m._division_id);

            EventDataMgr event_mgr = Singleton<EventDataMgr>.GetInstance();
            GameLib.EventDataMgr.OneEventData event_data = event_mgr.GetActiveEventDataOne_formEventTypeScoreAttack();

            EventSpecialNode special_node = null;
            GameObject obj = Common.GetFindGameObj_formPath(base.gameObject, "Event_MiraLeague");

            if (event_data._eventType == 4)
            {
                special_node = _league_result_data.GetEventSpecialNode_fromEventId(EVENT_SPECIAL_TYPE.TYPE_AC_POINT, event_data._eventId, 0);
            }
            else
            {
                special_node = _league_result_data.GetEventSpecialNode_fromEventId(EVENT_SPECIAL_TYPE.TYPE_AC_POINT, event_data._eventId, 0);
            }

            if (special_node == null)
            {
                return obj;
            }

            // ベスト記録更新したかどうか.
            string point_str = Common.GetValueCommaStr(score_attack_user_data_i.GetTotalPoint());
            string max_point_str = Common.GetValueCommaStr(score_attack_user_data_i.GetMaxPoint());

            // Exactly one of the best-record panels is switched on here; neither is switched off
            // first.
            if(score_attack_user_data_i.IsBestRecord())
            {
                Common.GetFindGameObj_formPath(obj, "animation_base/_case_over").SetActive(true);
            }else{
                Common.GetFindGameObj_formPath(obj, "animation_base/_case_not_over").SetActive(true);
            }
            Common.SetFindTextVal2(obj, "animation_base/total_result/nowpoint/_dytext_point", max_point_str);
            Common.SetFindTextVal2(obj, "animation_base/total_result/amount/_dytext_point", point_str);

            GameObject rank_obj = Common.GetFindGameObj_formPath(obj, "animation_base/total_result/nowpoint/rank");
            // Divisions 0, 1 and 2 switch on a matching rank badge; any other division id shows
            // none.
            switch (division_data_m._division_id)
            {
                case 0:
                    Common.GetFindGameObj_formPath(rank_obj, "primary").SetActive(true);
                    break;
                case 1:
                    Common.GetFindGameObj_formPath(rank_obj, "middle").SetActive(true);
                    break;
                case 2:
                    Common.GetFindGameObj_formPath(rank_obj, "hight").SetActive(true);
                    break;
            }

            Common.SetFindTextVal2(obj, "animation_base/_dytext_event_point", max_point_str);

            // The event point text of the special node is written into this panel, and the panel
            // is shown.
            GameObject obj2 = Common.GetFindGameObj_formPath(obj, "animation_base/_case_not_lose");

            string special_point_str = Common.GetValueCommaStr(special_node._event_point);
            Common.SetFindTextVal2(obj2, "_dytext_event_point", special_point_str);
            obj2.SetActive(true);

            obj.SetActive(true);

            return obj;
        }

        /// <summary>
        /// Shows the MiraLeague window and waits for its OK. For event type 3 it ends there.
        /// Otherwise it plays the event point animation with the node's plain point and then shows
        /// the per-node point result windows. Nothing is shown when the active score-attack event
        /// has no TYPE_AC_POINT node.
        /// </summary>
        public IEnumerator StartMiraLeagueWnd_Coroutine()
        {
            EventDataMgr event_mgr = Singleton<EventDataMgr>.GetInstance();
            GameLib.EventDataMgr.OneEventData event_data = event_mgr.GetActiveEventDataOne_formEventTypeScoreAttack();

            EventSpecialNode start_special_node = _league_result_data.GetEventSpecialNode_fromEventId(EVENT_SPECIAL_TYPE.TYPE_AC_POINT, event_data._eventId, 0);
            if (start_special_node == null)
            {
                yield break;
            }

            bool is_end = false;
            StartMiraLeagueWnd(delegate()
            {
                is_end = true;
            });

            GameObject obj = Common.GetFindGameObj_formPath(base.gameObject, "Event_MiraLeague");
            // This handler ends the wait below; it replaces the one set on the same button
            // elsewhere.
            Common.GetFindGameObj_formPath(obj, "animation_base/btn_ok").GetComponent<ButtonAction>().SetActionFunction(delegate ()
            {
                is_end = true;
            });
            while (is_end == false)
            {
                yield return null;
            }

            if(event_data._eventType == 3)
            {
                obj.SetActive(false);

                yield break;
            }

            EventSpecialNode special_node = _league_result_data.GetEventSpecialNode_fromEventId(EVENT_SPECIAL_TYPE.TYPE_AC_POINT, event_data._eventId, 0);
            if(special_node == null)
            {
                obj.SetActive(false);
                yield break;
            }

            _item_mira2_ev_pt_wnd.Startup(this);
            _item_mira2_ev_pt_wnd.gameObject.SetActive(true);
            // Waits for the animation coroutine to finish before hiding it and moving on to the
            // result windows.
            yield return StartCoroutine(_item_mira2_ev_pt_wnd.StartAnimCoroutine(special_node._plain_event_point));
            _item_mira2_ev_pt_wnd.gameObject.SetActive(false);

            obj.SetActive(false);

            yield return StartCoroutine(StartEventPointResultWnd());

            yield return null;
        }

        /// <summary>
        /// A win shows the point breakdown, and a loss shows the lose panel. Five history slots are
        /// filled from GetNow, and slots without a value show "-". The OK button only appears after
        /// the animation finishes; pressing it hides the window and then calls ok_call_back when
        /// one was given.
        /// </summary>
        public GameObject StartDragonLeagueWnd(ButtonAction.DelegateFunc ok_call_back)
        {
            DragonLeague2ResultData result_data = _dragon_league_result_data;

            GameObject obj = Common.GetFindGameObj_formPath(base.gameObject, "Event_DragonLeague");

            int max = 5;
            int me_max = result_data.GetLatestPoint();
            int me_base = result_data.GetLatestPointBase();
            int me_br = result_data.GetLatestPointUp();
            List<int> total_b = result_data.GetNow();
            int total_a = result_data.GetNowTotalPoint();
            int total_c = result_data.GetMaxTotalPoint();

            // 敗北/勝利
            Common.GetFindGameObj_formPath(obj, "animation_base/_case_lose").SetActive(false);
            Common.GetFindGameObj_formPath(obj, "animation_base/_case_not_lose").SetActive(false);
            if (_league_result_data.IsWinResult())
            {
                Common.GetFindGameObj_formPath(obj, "animation_base/_case_not_lose").SetActive(true);
                Common.SetFindTextVal(obj, "_dytext_event_point", Common.GetValueCommaStr(me_max));
                Common.SetFindTextVal(obj, "_dytext_base", Common.GetValueCommaStr(me_base));
                Common.SetFindTextVal(obj, "_dytext_pointup", Common.GetValueCommaStr(me_br));
            }
            else
            {
                Common.GetFindGameObj_formPath(obj, "animation_base/_case_lose").SetActive(true);
            }

            // 歴代記録
            for (int i = max - 1; i >= 0; i--)
            {
                // Slot i + 1 shows entry i when the list has one, so a list of three values fills
                // slots 1 to 3 and leaves 4 and 5 as "-". A null list leaves every slot as "-".
                GameObject rank_obj = Common.GetFindGameObj_formPath(obj, string.Format("animation_base/total_result/{0:D}", i + 1));
                Common.SetFindTextVal(rank_obj, "_dytext_point", "-");

                int total = 0;
                if (total_b != null && total_b.Count > i)
                {
                    total = total_b[i];
                    Common.SetFindTextVal(rank_obj, "_dytext_point", Common.GetValueCommaStr(total));
                }
            }

            // 本回記録
            GameObject total_obj = Common.GetFindGameObj_formPath(obj, "animation_base/total_result/5total");
            Common.SetFindTextVal(total_obj, "_dytext_point", Common.GetValueCommaStr(total_a));

            // 自己ベスト
            GameObject now_obj = Common.GetFindGameObj_formPath(obj, "animation_base/total_result/nowpoint");
            Common.SetFindTextVal(now_obj, "_dytext_point", Common.GetValueCommaStr(total_c));

            // ベスト記録更新
            GameObject best_win = Common.GetFindGameObj_formPath(obj, "animation_base/_case_over");
            GameObject best_lose = Common.GetFindGameObj_formPath(obj, "animation_base/_case_not_over");

            // Cleared first for the same reason, so exactly one best-record panel ends up visible.
            best_win.SetActive(false);
            best_lose.SetActive(false);

            if (result_data.IsBestRecord())
            {
                best_win.SetActive(true);
            }
            else
            {
                best_lose.SetActive(true);
            }

            AnimationCallback callback_script = Common.GetFindGameObj(obj, "animation_base").GetComponent<AnimationCallback>();
            // The OK button is switched on and given its handler only when the animation reports
            // it has finished, so it cannot be pressed mid-animation.
            callback_script.SetCallbackAnimationFinish(delegate ()
            {
                ButtonAction ok_btn_script = Common.GetFindGameObj(obj, "btn_ok").GetComponent<ButtonAction>();
                ok_btn_script.gameObject.SetActive(true);
                ok_btn_script.SetActionFunction(delegate ()
                {
                    obj.SetActive(false);
                    if (ok_call_back != null) ok_call_back();
                });
            });
            obj.SetActive(true);

            AudioManager.PlaySe("se_0107", "reward_get_se");

            return obj;
        }

    }
}
