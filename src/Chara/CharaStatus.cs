/*
 * Runs the status screen for one character and its rotated zoom view. ChangeScreen switches
 * between them by toggling the two root objects and rotating and scaling the shared back object.
 * Init picks a menu type from the loaded scene name, wires the buttons, and calls UpdateData.
 * UpdateData rebuilds the voice-line list, both portraits, the status info and the rental
 * controls, then reapplies the current screen. A portrait chosen through SetChara is kept in
 * _set_chara and replaces the character's own appearance on later refreshes. Favorite changes are
 * posted when the scene ends, while rental posts through its own loader in a coroutine that
 * refreshes the screen when it finishes.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLib;

namespace Chara
{
    // キャラステータス
    public class CharaStatus : MonoBehaviour
    {
        public enum SCREEN { STATUS = 0, ZOOM = 1, } // 状態
        /// <summary>
        /// SCREEN is the fallback when the scene is neither ownerroom nor chara. It hides the set
        /// buttons and passes false as the last argument to the status info Init.
        /// </summary>
        public enum TYPE { CHARA, OWNERROOM, SCOUT } // OWNER 覚醒、閉じる変更
        [SerializeField]
        private CharaMenu _chara_menu = null;
        [SerializeField]
        private GameObject _obj_back = null;

        // UIキャラステータス
        [SerializeField]
        private GameObject _obj_status = null;
        [SerializeField]
        private NaviChara _navi_chara_status = null;
        [SerializeField]
        private CharaStatusInfo _status_info;
        [SerializeField]
        private ButtonAction _button_status_rotate = null;
        [SerializeField]
        private GameObject _obj_set_button = null;
        [SerializeField]
        private CharaFavoriteButton _button_status_favorite = null;
        [SerializeField]
        private ButtonAction _button_status_talk = null;
        [SerializeField]
        private ButtonAction _button_status_lineup = null;

        // BottonAction作るよ
        [SerializeField]
        private ButtonAction _button_rental = null;
        [SerializeField]
        private GameObject _obj_rental = null;

        // UIキャラズーム
        [SerializeField]
        private GameObject _obj_zoom = null;
        [SerializeField]
        private NaviChara _navi_chara_zoom = null;
        [SerializeField]
        private ButtonAction _button_zoom_rotate = null;
        [SerializeField]
        private ButtonAction _button_zoom_appearance = null;

        // パラメーター
        TYPE _menu_type = TYPE.OWNERROOM;
        /// <summary>
        /// Stays -1 until Init runs; StartEndScene and IsEndSceneOK treat -1 as nothing to save.
        /// </summary>
        int _man_id = -1;
        /// <summary>
        /// The last screen shown. UpdateData passes it back to ChangeScreen, so a refresh while
        /// zoomed stays zoomed.
        /// </summary>
        SCREEN _screen = SCREEN.STATUS;

        System.Action _callback_status = null;
        System.Action _callback_zoom = null;

        /// <summary>
        /// Null means the character's current appearance is drawn. Otherwise it holds the string
        /// that SetChara built, which UpdateData and InitZoom parse back with int.Parse.
        /// </summary>
        string _set_chara = null;

        List<SerifData> _serif_list = new List<SerifData>(); // セリフ一覧
        /// <summary>
        /// The talk button advances this before playing a line. With 3 lines, the first press plays
        /// index 1, then 2, then it wraps to 0; with 1 line it stays at 0.
        /// </summary>
        int _serif_index = 0;

        /// <summary>
        /// This evaluates to 1.778125, and InitZoom uses it as the x and y scale of _obj_back.
        /// </summary>
        const float ZOOM_IN_RATE = 1778.125f / 1000f;
        /// <summary>
        /// Used only by the rental coroutine; saving the favorite uses the loader passed to
        /// StartEndScene instead.
        /// </summary>
        HttpLoader _http_loader = new HttpLoader();
        // 初期化
        public void Init(int a_man_id, int a_index = 0)
        {
            _man_id = a_man_id;
            StdChara.CharaDataEx user_chara_data = GameMgr.GetInstance().GetCharaData(_man_id);
            // Master data is needed only for _rotate_flg below.
            CharaMasterData master_data = GameMgr.GetInstance().GetCharaMasterData(user_chara_data._chara_id);

            _menu_type = TYPE.SCOUT; // デフォルト

            if (Application.loadedLevelName == "ownerroom")
            {
                _menu_type = TYPE.OWNERROOM;
            }
            else if (Application.loadedLevelName == "chara")
            {
                _menu_type = TYPE.CHARA;
            }

            _chara_menu.Init(_menu_type, user_chara_data._chara_id);

            // タッチで半口タッチ禁止のチェック
            if (master_data._rotate_flg == 1)
            {
                // The rotate button works only when master _rotate_flg is 1. Any other value marks
                // it invalid and gives it no action.
                _button_status_rotate._invalid_flg = false;
                _button_status_rotate.SetDecisionState(ButtonAction.State.NONE);
                _button_status_rotate.SetActionFunction(() => 
                {
                    // ステータス→ズーム
                    ChangeScreen(SCREEN.ZOOM);
                });
            }
            else
            {
                _button_status_rotate._invalid_flg = true;
            }

            // お気に入り
            _button_status_favorite.Init(user_chara_data._favorite);

            // ボイス
            _button_status_talk.SetDecisionState(ButtonAction.State.NONE);

            _button_status_talk.SetActionFunction(() =>
            {
                // If the list is empty, this leaves the index at 0 and the Count check below skips
                // playback.
                _serif_index = _serif_index >= _serif_list.Count - 1 ? 0 : _serif_index + 1;

                if (_serif_list.Count > 0)
                {
                    SerifData serif_data = _serif_list[_serif_index];
                    _navi_chara_status.SetCommentReaction(serif_data);
                }
            });

            _button_status_talk.SetPlaySe("-1");  // 効果音を出さない

            // レンタル
            _button_rental.SetDecisionState(ButtonAction.State.NONE);

            _button_rental.SetActionFunction(() =>
            {
                ExeRental(_man_id);
            });

            if (_button_status_lineup != null)
            {
                _button_status_lineup.SetDecisionState(ButtonAction.State.NONE);

                _button_status_lineup.SetActionFunction(() =>
                {
                    // チーム編成へ
                    SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel("team_edit", 0.2f, -0.2f);
                });
            }

            // ズーム
            _button_zoom_rotate.SetDecisionState(ButtonAction.State.NONE);

            _button_zoom_rotate.SetActionFunction(() =>
            {
                // ズーム→ステータス
                ChangeScreen(SCREEN.STATUS);
            });

            // 衣装
            if (_button_zoom_appearance != null)
            {
                _button_zoom_appearance.SetDecisionState(ButtonAction.State.NONE);

                _button_zoom_appearance.SetActionFunction(() =>
                {
                    ChangeAppearance();
                });

                // The button shows only when the character owns at least two appearances, because
                // ChangeAppearance cycles through them.
                _button_zoom_appearance.gameObject.SetActive(user_chara_data._appearance_data.Count >= 2);
            }

            // ステータス初期化
            CharaManager._update_navi_serif = false;

            // ステータス情報の初期化
            string target_chara = StdChara.CharaFormat(user_chara_data._now_appearance_data._pose,
                user_chara_data._now_appearance_data._costume);

            if (_menu_type == TYPE.SCOUT)
            {
                _status_info.Init(user_chara_data._chara_id, target_chara, false);
            }
            else 
            {
                // Only the scout menu passes false here; the chara and ownerroom menus pass true.
                _status_info.Init(user_chara_data._chara_id, target_chara, true);
            }

            UpdateData(a_index);
        }

        // 更新
        public void UpdateData(int a_index = 0)
        {
            StdChara.CharaDataEx user_chara_data = GameMgr.GetInstance().GetCharaData(_man_id);

            _chara_menu.SetNewScearioNum(user_chara_data._new_scenario_num);


            // チャラお話
            if (!CharaManager._update_navi_serif && _menu_type == TYPE.CHARA)
            {
                _serif_list = new List<SerifData>();
                _serif_index = 0;
                // The list is rebuilt only in the chara menu and only while
                // CharaManager._update_navi_serif is false. Init clears that flag and this block
                // sets it, so later UpdateData calls keep the same list and index.
                SerifData[] serif_array = GameMgr.GetInstance().GetSerifData(user_chara_data._chara_id, -1, true);

                foreach (SerifData serif_data in serif_array)
                {
                    // A line is skipped if it has no voice, if its _place is 100 or higher, or if
                    // NaviChara.IsSerifCondition rejects it for this character.
                    if (string.IsNullOrEmpty(serif_data._voice)) continue;
                    if (serif_data._place >= 100) continue;
                    bool is_no_lock = false;
                    if (!NaviChara.IsSerifCondition(serif_data, user_chara_data, ref is_no_lock)) continue;

                    _serif_list.Add(serif_data);
                }

                // The talk button is disabled when no line qualifies.
                _button_status_talk._invalid_flg = _serif_list.Count <= 0;
                CharaManager._update_navi_serif = true;
            }

            // 立ち絵
            if (_set_chara == null)
            {
                _navi_chara_status.SetChara(user_chara_data, StdChara.FACE.BASIC, false);
            }
            else
            {
                // _set_chara is parsed as an int, and this CharaFormat overload returns a
                // dictionary with chara_id, pose and costume keys.
                Dictionary<string, int> data_array = StdChara.CharaFormat(int.Parse(_set_chara));
                _navi_chara_status.SetChara(data_array["chara_id"],
                    data_array["pose"],
                    data_array["costume"],
                    StdChara.FACE.BASIC, false, false);
            }

            _status_info.SetParam(user_chara_data, a_index);

            if (_menu_type != TYPE.SCOUT)
            {
                _obj_set_button.SetActive(true);
                // The rental button shows only when _rental is 0, and _obj_rental shows in every
                // other case, so exactly one of them is visible.
                _button_rental.gameObject.SetActive(user_chara_data._rental == 0);
                _obj_rental.SetActive(user_chara_data._rental == 0 ? false : true);
                
           }
            else
            {
                _obj_set_button.SetActive(false);
            }

          
            
            // The zoom portrait is set here as well, but ChangeScreen below runs InitZoom again
            // when the screen is ZOOM.
            if (_set_chara == null)
            {
                _navi_chara_zoom.SetChara(user_chara_data, StdChara.FACE.BASIC, false);
            }
            else
            {
                Dictionary<string, int> data_array = StdChara.CharaFormat(int.Parse(_set_chara));
                _navi_chara_zoom.SetChara(data_array["chara_id"],
                    data_array["pose"],
                    data_array["costume"],
                    StdChara.FACE.BASIC, false, false);
            }
            
            // メインメニュー表示
            ChangeScreen(_screen);
        }


        public void SetChara(int a_chara_id, int a_pose, int a_costume)
        {
            // The three-value format is stored so that later refreshes redraw this portrait
            // instead of the owned appearance.
            string target_chara = StdChara.CharaFormat(a_chara_id, a_pose, a_costume);
            _set_chara = target_chara;
            _navi_chara_status.SetChara(a_chara_id, a_pose, a_costume, StdChara.FACE.BASIC, false, false);
            _navi_chara_zoom.SetChara(a_chara_id, a_pose, a_costume, StdChara.FACE.BASIC, false, false);
        }

        // 着せ替え
        public void ChangeAppearance()
        {
            StdChara.CharaDataEx user_chara_data = GameMgr.GetInstance().GetCharaData(_man_id);

            // 持ってる衣装達
            List<string> appearance_list = new List<string>(user_chara_data._appearance_data.Keys);

            // 現在の衣装着衣装番号を探す
            string target_chara = StdChara.CharaFormat(_navi_chara_zoom.GetPose(), _navi_chara_zoom.GetCostume());
            // The key uses the two-value pose/costume format, matching the _appearance_data keys
            // read by CharaAppearance below.
            int now_index = appearance_list.IndexOf(target_chara);

            // 次の衣装番号にする
            string next_chara = appearance_list[now_index + 1 < appearance_list.Count ? now_index + 1 : 0];

            // 着替え
            Dictionary<string, int> data_array = StdChara.CharaAppearance(next_chara);
            _navi_chara_zoom.SetChara(user_chara_data._chara_id, 
                data_array["pose"], 
                data_array["costume"], 
                StdChara.FACE.BASIC, false, false);

            // The portrait is refitted because the new costume may need a different scale and
            // pivot offset.
            SetCharaScale(SCREEN.ZOOM);
        }

        // ステータス初期化
        public void InitStatus()
        {
            // Leaving zoom undoes the 90-degree rotation and the zoom scale on the shared back
            // object.
            _obj_back.transform.localEulerAngles = Vector3.zero;
            _obj_back.transform.localScale = Vector3.one;

            if (_callback_status != null)
                _callback_status.Invoke();
        }

        // ズーム初期化
        public void InitZoom()
        {
            StdChara.CharaDataEx user_chara_data = GameMgr.GetInstance().GetCharaData(_man_id);

            // 立ち絵
            if (_set_chara == null)
            {
                _navi_chara_zoom.SetChara(user_chara_data, StdChara.FACE.BASIC, false);
            }
            else
            {
                Dictionary<string, int> data_array = StdChara.CharaFormat(int.Parse(_set_chara));
                _navi_chara_zoom.SetChara(data_array["chara_id"],
                    data_array["pose"],
                    data_array["costume"],
                    StdChara.FACE.BASIC, false, false);
            }

            // The portrait is fitted before the back object is rotated and scaled, and the zoom
            // callback runs last.
            SetCharaScale(SCREEN.ZOOM);
            
            // 画面を上向きにする
            _obj_back.transform.localEulerAngles = new Vector3(0f, 0f, 90f);

            //拡大率調整
            float scale = ZOOM_IN_RATE;
            _obj_back.transform.localScale = new Vector3(scale, scale, 1f);

            if (_callback_zoom != null)
                _callback_zoom.Invoke();
        }

        // キャラスケール調整
        private void SetCharaScale(SCREEN a_screen)
        {
            // ズーム画面なら大きさ調整
            if (a_screen == SCREEN.ZOOM)
            {
                // The zoom portrait and its inner _chara._trans are reset to identity before the
                // scale rate and pivot offset are read.
                _navi_chara_zoom.gameObject.transform.localPosition = Vector3.zero;
                _navi_chara_zoom.gameObject.transform.localScale = Vector3.one;
                _navi_chara_zoom.gameObject.transform.localEulerAngles = Vector3.zero;

                _navi_chara_zoom._chara._trans.gameObject.transform.localPosition = Vector3.zero;
                _navi_chara_zoom._chara._trans.gameObject.transform.localScale = Vector3.one;

                // The portrait is turned 90 degrees to match the rotated back object.
                _navi_chara_zoom.gameObject.transform.localEulerAngles = new Vector3(0f, 0f, 90f);

                // 画面サイズに合わせて調整
                /* 倍率取得 *///世界を中向きにしているから、
                float scale = _navi_chara_zoom._chara.GetScaleRate(1138f, 640f);
                // The rate is capped at 1, so the portrait can shrink to fit 1138x640 but never
                // grows. For example, a rate of 1.3 becomes 1, while 0.8 is kept.
                if (scale > 1f) scale = 1f;
                _navi_chara_zoom.gameObject.transform.localScale = new Vector3(scale, scale, 1f);

                // 位置調整
                Vector2 pivot_offset = _navi_chara_zoom._chara.GetPivotOffset();
                _navi_chara_zoom.gameObject.transform.localPosition = new Vector3(
                    pivot_offset.x, pivot_offset.y, 0f);
            }
        }

        // 画面切替
        public void ChangeScreen(SCREEN a_screen)
        {
            // Any voice line that is playing stops on every switch, including the reapply done by
            // UpdateData.
            StopNaviVoice();

            _screen = a_screen;

            // A value outside the enum changes neither root object; it only stops the voice and is
            // stored in _screen.
            switch (a_screen)
            {
                case SCREEN.STATUS:
                    _obj_status.SetActive(true);
                    _obj_zoom.SetActive(false);
                    InitStatus();
                    break;

                case SCREEN.ZOOM:
                    _obj_status.SetActive(false);
                    _obj_zoom.SetActive(true);
                    InitZoom();
                    break;
            }
        }

        // フェードアウト時にリクエストをかける
        public void StartEndScene(HttpLoader a_http_loader)
        {
            if (_man_id == -1)
            {
                return;
            }

            StdChara.CharaDataEx user_chara_data = GameMgr.GetInstance().GetCharaData(_man_id);

            //お気に入り
            if (user_chara_data._favorite != _button_status_favorite.GetFavorite())
            {
                // A request goes out only when the favorite toggle differs from the stored value.
                a_http_loader.Startup();
                Dictionary<string, object> favorite_post_dic = new Dictionary<string, object>(){
				{"man_id", user_chara_data._man_id},
				{"favorite", _button_status_favorite.GetFavorite()}
				};
                a_http_loader.AddRequest("exe_chara_favorite", Common.GetWebServerURL("web/chara/exe_chara_favorite.php"), favorite_post_dic, HttpRequest2.SIMPLE_MODE.NONE, true);
                a_http_loader.StartRequest();
            }
       }

        public bool IsEndSceneOK(HttpLoader a_http_loader)
        {
            if (_man_id == -1)
            {
                return true;
            }

            // Meant to be polled after StartEndScene; it is true when there is no character or
            // when every request on the loader has completed.
            if (a_http_loader.IsCmpAll())
            {
                return true;
            }

            return false;
        }

        // ステータス情報をリソース読み込み(履歴書ポップアップなど他で読みこまなかったとき用)
        public void LoadCharaStatusInfo(int a_chara_id, MonoBehaviour a_mono_behabiour, string a_strl_key)
        {
            // Looked up by chara id, not by _man_id, so this works without Init.
            StdChara.CharaDataEx user_chara_data = GameMgr.GetInstance().GetCharaData_fromCharaId(a_chara_id);
            int uniform_id = user_chara_data._now_appearance_data.GetUniformId();
            // The uniform id read from the current appearance is replaced by 1, so LoadResource
            // receives 1 for every character.
            uniform_id = 1;

            _status_info.LoadResource(a_chara_id, uniform_id, a_mono_behabiour, a_strl_key);
        }

        public void ReleaseCharaStatusInfo()
        {
            _status_info.ReleaseSSP();
        }

        // レンタル
        public void ExeRental(int a_man_id)
        {
            // The indicator stays up until the coroutine ends it. The coroutine runs on GameMgr's
            // system MonoBehaviour, so it does not depend on this object's own coroutines.
            GameMgr.GetInstance().StartIndicatorPanel(0.5f);

            //更新
            GameMgr.GetInstance().GetSystemMonobehaviour().StartCoroutine(ExeRentalCoroutine(a_man_id));
        }

        private System.Collections.IEnumerator ExeRentalCoroutine(int a_man_id)
        {
            // レンタル実装
            _http_loader.Startup();
            Dictionary<string, object> post_array = new Dictionary<string, object>(){
				{ "man_id", a_man_id },};
            _http_loader.AddRequest("exe_chara_rental", Common.GetWebServerURL("web/chara/exe_chara_rental.php"), post_array, HttpRequest2.SIMPLE_MODE.NONE, true);

            _http_loader.StartRequest();

            // Waits one frame per check until every request on the rental loader has completed.
            while (!_http_loader.IsCmpAll())
                yield return 0;
           
            // Refreshing the screen re-reads _rental, which swaps the rental button for
            // _obj_rental.
            UpdateData();

            GameMgr.GetInstance().EndIndicatorPanel();
        }

        public void StopNaviVoice()
        {
            _navi_chara_status.StopNaviVoice();
        }

        // コールバック登録
        public void SetCallbackStatus(System.Action a_action)
        {
            // Invoked at the end of InitStatus, so it runs on every ChangeScreen to STATUS,
            // including each UpdateData while on the status screen.
            _callback_status = a_action;
        }

        // コールバック登録
        public void SetCallbackZoom(System.Action a_action)
        {
            // Invoked at the end of InitZoom, so it runs on every ChangeScreen to ZOOM, including
            // each UpdateData while zoomed.
            _callback_zoom = a_action;
        }

        public void SetReturnButtonAction(ButtonAction.DelegateFunc a_func)
        {
            // Both overloads pass the handler on to the CharaMenu return button.
            _chara_menu.SetReturnButtonAction(a_func);
        }

       public void SetReturnButtonAction2(ButtonAction.DelegateFunc2 a_func)
        {
            _chara_menu.SetReturnButtonAction2(a_func);
        }

    }
}
