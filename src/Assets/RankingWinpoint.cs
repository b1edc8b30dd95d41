/*
 * Shows a paged, scrollable win-point leaderboard with the player's own row, a period banner,
 * buttons to switch between rankings, and buttons that jump to a given rank. Each page is fetched
 * from the web server by RequestHttp, whose completion callback starts a coroutine that waits for
 * the character icons queued by LoadSprite and then rebuilds the rows. Full loads go through
 * RequestChangeRanking, which also refreshes the own row, the banner and the buttons; scroll loads
 * go through RequestChangeScroll, which only swaps the rows and restores the scroll position.
 * Update polls ScrollLoad, which fetches a shifted window when the list reaches its top or bottom
 * edge. _scrol_top_id and _scrol_bottom_id hold the absolute record window, and _is_success and
 * _is_scroll gate new loads while a request is pending.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameMgr = GameLib.GameMgr;
using GameAssetMgr = GameLib.GameAssetMgr;

namespace Ranking
{
    public class RankingWinpoint : SingletonMonoBehaviour<RankingWinpoint>
    {
        public const long _costume_min_id = 10000000;
        [SerializeField]
        private ScrollControlList _scroll_list;
        [SerializeField]
        private GameObject _parent;
        [SerializeField]
        private ScrollControlListBar _bar;
        [SerializeField]
        private Marquee _navi;

        [SerializeField]
        private GameObject _my_data;
        [SerializeField]
        private GameObject _no_my_data_text;
        [SerializeField]
        private GameObject _no_data_obj;

        [SerializeField]
        private Footer _footer;
        [SerializeField]
        private RankingPrefabChange[] _month_obj;

        [SerializeField]
        private ButtonAction _btn_next_event;
        [SerializeField]
        private ButtonAction _btn_prev_event;
        [SerializeField]
        private ButtonAction _btn_jump_top;
        [SerializeField]
        private ButtonAction _btn_jump_own;
        [SerializeField]
        private GameObject _no_jump_own;
        [SerializeField]
        private ButtonAction[] _btn_jump_rank;

        [SerializeField]
        private help.HelpButtonAction _btn_html;

        /// <summary>
        /// Own-rank row created once in InitStart under _my_data and refilled by CreateMyData on
        /// each full load.
        /// </summary>
        private GameObject _my_record;
        /// <summary>
        /// Records per page; ChangeRankingLoad overwrites it with the server's record_num after
        /// every full load.
        /// </summary>
        public int _load_record_num = 20;
        /// <summary>
        /// Records of overlap kept between consecutive scroll pages; InitStart sets it to twice the
        /// visible row count.
        /// </summary>
        private int _load_record_margin = 6;
        /// <summary>
        /// Response dictionary of the latest request, read by every builder method; nested objects
        /// are dictionaries keyed "0", "1", and so on.
        /// </summary>
        private Dictionary<string, object> _ranking_data;
        /// <summary>
        /// False from the moment a request is sent until its coroutine has rebuilt the rows;
        /// isCompleteLoadSprite and ScrollLoad check it.
        /// </summary>
        private bool _is_success;
        private bool _is_scroll_load;
        /// <summary>
        /// Allows ScrollLoad to act; it is cleared while a scroll request is pending and set again
        /// when RequestChangeScroll finishes.
        /// </summary>
        private bool _is_scroll;
        /// <summary>
        /// Total record count reported by the server; the window is clamped to it and jump buttons
        /// past it are hidden.
        /// </summary>
        private long _total_record_num;
        /// <summary>
        /// Zero-based absolute index of the first loaded record; RequestHttp sets it to the offset
        /// and the rank labels are derived from it.
        /// </summary>
        private long _scrol_top_id;
        /// <summary>
        /// Exclusive end of the loaded window, used to tell whether more records remain below.
        /// </summary>
        private long _scrol_bottom_id;
        /// <summary>
        /// World Y of the first row right after a rebuild; isScrollSide compares against it to
        /// detect that the list was pulled past its top.
        /// </summary>
        private float _first_record_pos_y;
        /// <summary>
        /// Row objects currently in the list, destroyed and recreated on every rebuild.
        /// </summary>
        List<GameObject> _scroll_obj = new List<GameObject>();

        /// <summary>
        /// Scroll position applied once a scroll page arrives, chosen by CalcScrollRate so the view
        /// stays on the overlap.
        /// </summary>
        private float _scroll_rate;
        /// <summary>
        /// Bar rate seen at the last edge check, used to skip the camera limit query while the bar
        /// has not moved.
        /// </summary>
        private float _before_scroll_rate;
        /// <summary>
        /// Ranking ids from the first full response, filled only once; the prev and next buttons
        /// walk through this list.
        /// </summary>
        List<int> _ranking_ids = new List<int>();
        /// <summary>
        /// Index into _ranking_ids of the ranking shown; the first full load sets it to the last
        /// index.
        /// </summary>
        private int _now_ranking_ids_no;
        /// <summary>
        /// Whether the pending request asked for the page holding the player's own record.
        /// </summary>
        private bool _is_own;

        //----------------------------------------------------------------
        #region init
        /// <summary>
        /// 初期化
        /// </summary>
        public void InitStart()
        {
            // Blocks the scene start check until the first response has been processed.
            _is_success = false;

            _footer.Init(Footer.TYPE.DEFAULT);
            // Ranking id -1 asks the server for its default ranking; the response also supplies
            // the id list.
            RequestHttp(-1, _load_record_num, 0, 0, false);

            // For example, 3 visible rows give a margin of 6 records kept between pages.
            _load_record_margin = _scroll_list.GetRows() * 2;
            _is_scroll = true;

            // Loads the same row prefab that CreateRanking uses for the list rows.
            _my_record = Instantiate(Resources.Load("Prefabs/Ranking/RankingWinpoint/WinpointRow")) as GameObject;
            _my_record.transform.parent = _my_data.transform;
            _my_record.transform.localPosition = new Vector3(0, 0, 0);

            // 今回はこのイベント
            _btn_next_event.SetActionFunction(() =>
            {
                // ChangeRanking ignores indexes outside the id list, so this does nothing at the
                // last ranking.
                ChangeRanking(_now_ranking_ids_no + 1);
            });

            // 前回のイベント
            _btn_prev_event.SetActionFunction(() =>
            {
                ChangeRanking(_now_ranking_ids_no - 1);
            });

            // 先頭に
            _btn_jump_top.SetActionFunction(() =>
            {
                // A window starting at 0 is already loaded, so only the view is moved; otherwise
                // the first page is fetched again.
                if (_scrol_top_id == 0)
                {
                    _scroll_list.SetPosY_fromRate(0);
                }
                else
                {
                    RequestHttp(_ranking_ids[_now_ranking_ids_no], _load_record_num, 0, 0, false);
                }
            });

            // 自分のデータ
            _btn_jump_own.SetActionFunction(() =>
            {
                // 自分のデータ取得
                Dictionary<string, object> my_rank_data = (Dictionary<string, object>)_ranking_data["my_data"];
                // The own row exists only if the server returned my_data; the is_own flag of 1
                // asks for the page that contains it.
                if (my_rank_data != null && my_rank_data.Count > 0)
                {
                    // 読み込みリクエスト
                    RequestHttp(_ranking_ids[_now_ranking_ids_no], _load_record_num, 0, 1, false);
                }
            });
        }
        #endregion

        //----------------------------------------------------------------
        #region update
        void Update()
        {
            // ロード終了後でスクロールバーが端の時読み込む
            ScrollLoad();
        }
        #endregion

        //----------------------------------------------------------------
        #region public function
        public void LoadSprite()
        {
            // Queues one character icon load per row that has a rental character, plus one for the
            // own row, all under the group "RankingWinpoint" that the coroutines and
            // isCompleteLoadSprite wait on.
            GameAssetMgr asset_mgr = GameAssetMgr.GetInstance();
            Dictionary<string, object> record_datas = (Dictionary<string, object>)_ranking_data["record_datas"];
            for (int i = 0; i < record_datas.Count; i++)
            {
                // Records are keyed by their page position as a string, so the loop reads keys "0"
                // to Count-1.
                Dictionary<string, object> record_data = (Dictionary<string, object>)record_datas[i.ToString()];
                // ImageIconの作成
                if (record_data["rental_chara_id"] != null
                    && int.Parse(record_data["rental_chara_id"].ToString()) != 0
                    && record_data["rental_chara_costume"] != null
                    && record_data["rental_chara_pose"] != null)
                {
                    string icon_id = record_data["rental_chara_id"].ToString();
                    string icon_costume = record_data["rental_chara_costume"].ToString();
                    string icon_pose = record_data["rental_chara_pose"].ToString();
                    asset_mgr.StartLoadAsset_CharaIcon(this, int.Parse(icon_id), int.Parse(icon_pose), int.Parse(icon_costume), "RankingWinpoint");
                }
            }

            // The own icon is queued only under the same conditions under which CreateMyData shows
            // the own data.
            Dictionary<string, object> my_rank_data = (Dictionary<string, object>)_ranking_data["my_data"];
            Dictionary<string, object> ranking_data = (my_rank_data != null) ? (Dictionary<string, object>)my_rank_data["ranking_data"] : null;
            if (my_rank_data != null && my_rank_data.Count > 0 && ranking_data != null && ranking_data.Count > 0
                && my_rank_data["rental_chara_id"] != null
                && int.Parse(my_rank_data["rental_chara_id"].ToString()) != 0
                && my_rank_data["rental_chara_costume"] != null
                && my_rank_data["rental_chara_pose"] != null)
            {
                string icon_id = my_rank_data["rental_chara_id"].ToString();
                string icon_costume = my_rank_data["rental_chara_costume"].ToString();
                string icon_pose = my_rank_data["rental_chara_pose"].ToString();
                asset_mgr.StartLoadAsset_CharaIcon(this, int.Parse(icon_id), int.Parse(icon_pose), int.Parse(icon_costume), "RankingWinpoint");
            }
        }
        #endregion

        #region private function
        /// <summary>
        /// Rebuilds the rows and restores the saved scroll position without the animated move.
        /// </summary>
        private void ScrollCreate()
        {
            CreateRanking();
            _scroll_list.SetPosY_fromRate(_scroll_rate, false);
            _bar.SetPos_fromRate(_scroll_rate);
            _is_scroll = true;
        }

        /// <summary>
        /// Shows the empty-list placeholder only when the last rebuild produced no rows.
        /// </summary>
        private void DrawNoDataObj()
        {
            // 表示しているデータが0個の時
            bool is_draw = false;
            if (_scroll_obj.Count == 0)
            {
                is_draw = true;
            }
            _no_data_obj.SetActive(is_draw);
        }

        /// <summary>
        /// Clears the list and destroys the old rows before building one row per record of the
        /// current page.
        /// </summary>
        private void CreateRanking()
        {
            _scroll_list.SetNum(0);
            _scroll_list.ClearObjectList();
            _scroll_list.SetPosY_fromRate(0f, false);
            for (int i = 0; i < _scroll_obj.Count; i++)
            {
                Destroy(_scroll_obj[i]);
            }
            _scroll_obj.Clear();

            Dictionary<string, object> record_datas = (Dictionary<string, object>)_ranking_data["record_datas"];
            if (record_datas != null && record_datas.Count > 0)
            {
                for (int i = 0; i < record_datas.Count; i++)
                {
                    Dictionary<string, object> record_data = (Dictionary<string, object>)record_datas[i.ToString()];
                    RankingWinpointRow.WinpointRowData row_data = new RankingWinpointRow.WinpointRowData();
                    // The rank label is absolute: with _scrol_top_id 40, the first record of the
                    // page is shown as 41.
                    row_data._rank = (_scrol_top_id + i + 1).ToString();
                    row_data._win_point = record_data["win_point"].ToString();

                    // An icon is assigned only for a nonzero character id; a missing costume or
                    // pose leaves that field null, and RankingWinpointRow then draws no icon.
                    if (record_data["rental_chara_id"] != null && int.Parse(record_data["rental_chara_id"].ToString()) != 0)
                    {
                        row_data._icon_id = record_data["rental_chara_id"].ToString();
                        if (record_data["rental_chara_costume"] != null)
                        {
                            row_data._icon_costume = record_data["rental_chara_costume"].ToString();
                        }
                        if (record_data["rental_chara_pose"] != null)
                        {
                            row_data._icon_pose = record_data["rental_chara_pose"].ToString();
                        }
                    }
                    if (record_data["owner_name"] != null)
                    {
                        row_data._owner_name = record_data["owner_name"].ToString();
                    }
                    else
                    {
                        row_data._owner_name = "-";
                    }
                    if (record_data["owner_level"] != null)
                    {
                        row_data._owner_level = record_data["owner_level"].ToString();
                    }
                    else
                    {
                        row_data._owner_level = "-";
                    }

                    GameObject record = Instantiate(Resources.Load("Prefabs/Ranking/RankingWinpoint/WinpointRow")) as GameObject;
                    _scroll_list.SetObjectParam(ref record, _scroll_list.GetNum());
                    _scroll_list.AddNum(record);
                    record.transform.parent = _parent.transform;
                    record.GetComponent<RankingWinpointRow>().SetData(row_data);
                    _scroll_obj.Add(record);
                }
                if (_scroll_obj.Count > 0)
                {
                    // Recorded after all rows are placed, so isScrollSide can tell when the list
                    // is dragged down past the top.
                    _first_record_pos_y = _scroll_obj[0].transform.position.y;
                }
            }
        }

        /// <summary>
        /// Fills the fixed own-rank row; every field starts as "-" and stays so when the server
        /// sent no own ranking data.
        /// </summary>
        private void CreateMyData()
        {
            Dictionary<string, object> my_rank_data = (Dictionary<string, object>)_ranking_data["my_data"];
            // The nested ranking_data holds the player's rank number and win points.
            Dictionary<string, object> ranking_data = (my_rank_data != null) ? (Dictionary<string, object>)my_rank_data["ranking_data"] : null;

            RankingWinpointRow.WinpointRowData row_data = new RankingWinpointRow.WinpointRowData();
            row_data._owner_level = "-";
            row_data._owner_name = "-";
            row_data._win_point = "-";
            row_data._rank = "-";

            if (my_rank_data != null && my_rank_data.Count > 0 && ranking_data != null && ranking_data.Count > 0)
            {
                // 順位取得
                if (ranking_data.Count > 0)
                {
                    row_data._rank = ranking_data["ranking_no"].ToString();
                    row_data._win_point = ranking_data["win_point"].ToString();
                }
                if (my_rank_data["rental_chara_id"] != null && int.Parse(my_rank_data["rental_chara_id"].ToString()) != 0)
                {
                    row_data._icon_id = my_rank_data["rental_chara_id"].ToString();
                    if (my_rank_data["rental_chara_costume"] != null)
                    {
                        row_data._icon_costume = my_rank_data["rental_chara_costume"].ToString();
                    }
                    if (my_rank_data["rental_chara_pose"] != null)
                    {
                        row_data._icon_pose = my_rank_data["rental_chara_pose"].ToString();
                    }
                }
                // Name and level are read from the top level of the response, not from my_data.
                if (_ranking_data["owner_name"] != null)
                {
                    row_data._owner_name = _ranking_data["owner_name"].ToString();
                }
                else
                {
                    row_data._owner_name = "-";
                }
                if (_ranking_data["lv"] != null)
                {
                    row_data._owner_level = _ranking_data["lv"].ToString();
                }
                else
                {
                    row_data._owner_level = "-";
                }
                // The jump-to-own button is shown only when own ranking data exists; otherwise a
                // placeholder stands in its place.
                _no_jump_own.SetActive(false);
                _btn_jump_own.gameObject.SetActive(true);
            }
            else
            {
                _no_jump_own.SetActive(true);
                _btn_jump_own.gameObject.SetActive(false);
            }

            // A win point still at "-" means no own data was filled in, so the row is hidden and
            // the notice is shown instead.
            if (row_data._win_point != "-")
            {
                _no_my_data_text.SetActive(false);
                _my_record.SetActive(true);
                _my_record.GetComponent<RankingWinpointRow>().SetData(row_data);
            }
            else
            {
                // 表示できるデータが無いことを警告
                _no_my_data_text.SetActive(true);
                _my_record.SetActive(false);
            }
        }

        private void CreateNavi()
        {
            // 表示するお知らせの作成
            Dictionary<string, object> record_period_data = (Dictionary<string, object>)_ranking_data["date"];
            string show_navi_str = string.Empty;
            if (record_period_data != null && record_period_data.Count > 0)
            {
                DateTime start_date = DateTime.Parse(record_period_data["start_time"].ToString());
                DateTime end_date = DateTime.Parse(record_period_data["end_time"].ToString());
                show_navi_str = start_date.Month.ToString() + "月";
                show_navi_str += start_date.Day.ToString() + "日";
                show_navi_str += @"到";
                show_navi_str += end_date.Month.ToString() + "月";
                show_navi_str += end_date.Day.ToString() + "日";
                show_navi_str += @"為止的累計排行榜";
                show_navi_str += @"排行榜在毎日" + _ranking_data["update_time"].ToString() + "點時更新。";


                for (int i = 0; i < _month_obj.Length; i++)
                {
                    // Month 1 to 12 becomes a zero-based index, so the month graphics show the
                    // month the period starts in.
                    _month_obj[i].Change(int.Parse(start_date.Month.ToString())-1);
                }
            }
            _navi.SetText(show_navi_str, true, false);
        }

        /// <summary>
        /// True only after a response has been fully processed and every icon in the
        /// "RankingWinpoint" group has finished loading.
        /// </summary>
        public bool isCompleteLoadSprite()
        {
            if (!_is_success)
            {
                return false;
            }

            GameAssetMgr asset_mgr = GameAssetMgr.GetInstance();
            return asset_mgr.IsEndLoadAsset("RankingWinpoint");
        }

        // 現在のスクロールバーの位置が上下どちらかの端にいるか
        private bool isScrollSide()
        {
            // With no rows, or a row already destroyed, no edge loading is attempted.
            if (_scroll_obj.Count == 0 ||
                _scroll_obj[0] == null)
            {
                return false;
            }

            // スクロールのチェックに、ノードに問い合わせる処理があるため更新していないと処理が3フレームに1回も通らず読み込みが止まる
            if (_before_scroll_rate == _scroll_list.GetBar().GetRate())
            {
                // While the bar has not moved, the check goes on only if the scroll camera reports
                // that it has reached its Y limit.
                bool now_scroll_pos = _scroll_list.GetCamera().ChkThisCameraLimitY();
                if (!now_scroll_pos)
                {
                    return false;
                }
            }
            _before_scroll_rate = _scroll_list.GetBar().GetRate();

            // A top edge counts only if earlier records exist, and a bottom edge only if the
            // window ends before the total.
            bool is_scroll_top = _scroll_obj[0].transform.position.y < _first_record_pos_y;
            bool is_scroll_bottom = _scroll_list.GetRate().y == 1;
            return ((is_scroll_top && _scrol_top_id > 0) ||            // スクロールが最上部にありかつ中身が0以上ある場合
                    (is_scroll_bottom && _scrol_bottom_id < _total_record_num));         // スクロールが最下部にありかつ中身が全データ以下の場合
        }

        /// <summary>
        /// Runs every frame and loads the neighbouring page only when scrolling is enabled, the
        /// last load and its icons are done, and the list sits at an edge.
        /// </summary>
        private void ScrollLoad()
        {
            if (!_is_scroll)
            {
                return;
            }
            if (!isCompleteLoadSprite())
            {
                return;
            }
            // 読み込むかのチェック
            if (!isScrollSide())
            {
                return;
            }

            // スクロールレートの指定がtopが0でbottomが1なのでrate_y==0なら上部にいる
            bool up_scroll_flg = (_scroll_list.GetRate().y == 0);
            if (up_scroll_flg)
            {
                // Shifts the window by a page less the margin, keeping the margin rows in view:
                // with 20 and 6, going down from 0 gives 14 to 34.
                _scrol_top_id -= _load_record_num - _load_record_margin;
                _scrol_bottom_id = _scrol_top_id + _load_record_num;
            }
            else
            {
                _scrol_top_id += _load_record_num - _load_record_margin;
                _scrol_bottom_id = _scrol_top_id + _load_record_num;
            }

            // 表示IDが0以下にならないように補正
            // 総表示データ数より大きくならないように補正
            ChkScrollRange();
            CalcScrollRate(up_scroll_flg);

            // 読み込み通信とスクロール開始をとめておく
            _is_scroll = false;

            // Sets _is_scroll false first so that Update cannot send a second request before
            // RequestChangeScroll re-enables it.
            RequestHttp(_ranking_ids[_now_ranking_ids_no], _scrol_bottom_id - _scrol_top_id, _scrol_top_id, 0, true);
        }

        /// <summary>
        /// レコードの範囲が有効な物かどうかをチェックするルーチン
        /// レコードは -1 の状態で終了していたりしてレコードが無いという事が有る為、
        /// 有効なレコードチェックを通す
        /// </summary>
        private void ChkScrollRange()
        {
            // データインデックスの上値、下値のチェック
            if (_scrol_top_id < 0)
            {
                // A window pushed above the first record restarts at 0 and ends at the current row
                // count.
                _scrol_top_id = 0;
                _scrol_bottom_id = _scroll_list.GetNum();
            }

            // 全体数よりもインデックス数が大きい場合はオーバーしているので総表示数を超えないように再計算
            if (_scrol_bottom_id > _total_record_num)
            {
                _scrol_bottom_id = _total_record_num;
                // Pulls the window back so it ends at the last record; with fewer records than a
                // page, the top stays at 0.
                _scrol_top_id = _total_record_num - _load_record_num;
                if (_scrol_top_id < 0)
                {
                    _scrol_top_id = 0;
                }
            }
        }

        /// <summary>
        /// Picks where the view lands in the new page so the overlapping rows stay on screen, using
        /// integer division on the margin: with 20 and 6, (6-1)/2 is 2, so going up gives (20-2)/20
        /// = 0.9 and going down gives 2/20 = 0.1.
        /// </summary>
        private void CalcScrollRate(bool up_scroll_flg)
        {
            if (up_scroll_flg)
            {
                _scroll_rate = (_load_record_num - (_load_record_margin - 1) / 2) / (float)_load_record_num;
            }
            else
            {
                _scroll_rate = (_load_record_margin - 1) / 2 / (float)_load_record_num;
            }
        }
        // 引数のところまで読み込んでそこを表示するように
        private void GoToSelectRecord(long select_record)
        {
            bool up_scroll_flg = false;
            // Starts the window a few records before the target so the target is not at the very
            // top of the view.
            select_record -= _load_record_margin - 2;

            // 最後まで読み込んであったら最終ページの先頭に合わせる
            if ((select_record) > _total_record_num - _load_record_num)
            {
                select_record = _total_record_num - _load_record_num;
            }

            _scrol_top_id = select_record;
            _scrol_bottom_id = _scrol_top_id + _load_record_num;
            ChkScrollRange();
            CalcScrollRate(up_scroll_flg);
            // Replaces the rate from CalcScrollRate with one derived from the target record's
            // position and half a row's height.
            _scroll_rate = ((((float)1 / (float)_load_record_num) * ((float)(select_record - 1) + (float)(_load_record_margin - 2))) - (((float)1 / (float)_load_record_num) / 2));

            _is_scroll = false;

            RequestHttp(_ranking_ids[_now_ranking_ids_no], _scrol_bottom_id - _scrol_top_id, _scrol_top_id, 0, true);
        }

        /// <summary>
        /// Switches to another ranking in _ranking_ids and loads its first page; indexes outside
        /// the list are ignored.
        /// </summary>
        private void ChangeRanking(int ranking_id_no)
        {
            int ranking_ids_num = _ranking_ids.Count;
            if (ranking_id_no >= ranking_ids_num || ranking_id_no < 0)
            {
                // リストのサイズ外はなにもせず返す
                return;
            }
            _now_ranking_ids_no = ranking_id_no;
            RequestHttp(_ranking_ids[_now_ranking_ids_no], _load_record_num, 0, 0, false);
        }
        #endregion

        #region http
        /// <summary>
        /// Posts offset, ranking id and own flag to the ranking endpoint and sets the starting
        /// record index to the offset; the flag picks which completion path rebuilds the screen.
        /// </summary>
        private void RequestHttp(int ranking_id, long record_num, long offset, int is_own, bool is_scroll_load)
        {
            _is_success = false;
            // Kept for RequestChangeRanking, which then recomputes the window start from the
            // player's rank.
            _is_own = (is_own > 0) ? true : false;
            // Set before the response arrives so the rank labels of the new page start at the
            // requested offset.
            _scrol_top_id = offset;

            HttpLoader http_loader = new HttpLoader();
            string url = Common.GetWebServerURL("web/ranking_winpoint/get_ranking_winpoint_init.php");
            Dictionary<string, object> post_data = new Dictionary<string, object>();
            post_data.Add("record_offset", offset);
            post_data.Add("ranking_id", ranking_id);
            post_data.Add("is_own", is_own);

            http_loader.Startup();
            http_loader.AddRequest("RankingWinpoint", url, post_data, HttpRequest2.SIMPLE_MODE.NONE, true);
            if (is_scroll_load)
            {
                http_loader.SetCmpCallback(ChangeScrollLoad);
            }
            else
            {
                http_loader.SetCmpCallback(ChangeRankingLoad);
            }
            http_loader.StartRequest();
        }

        /// <summary>
        /// A full load adopts the server's page size before the coroutine rebuilds everything.
        /// </summary>
        private void ChangeRankingLoad(HttpLoader http_loader)
        {
            _ranking_data = http_loader.GetResponceData("RankingWinpoint");
            _load_record_num = int.Parse(_ranking_data["record_num"].ToString());
            // A coroutine is used so the rebuild can wait frame by frame for the icon loads.
            StartCoroutine("RequestChangeRanking");
        }

        private void ChangeScrollLoad(HttpLoader http_loader)
        {
            _ranking_data = http_loader.GetResponceData("RankingWinpoint");
            StartCoroutine("RequestChangeScroll");
        }

        private System.Collections.IEnumerator RequestChangeRanking()
        {
            LoadSprite();
            GameAssetMgr asset_mgr = GameAssetMgr.GetInstance();
            while (!asset_mgr.IsEndLoadAsset("RankingWinpoint"))
            {
                yield return 0;
            }

            // The ranking id list is read only from the first full response and stays fixed
            // afterwards.
            if (_ranking_ids.Count == 0)
            {
                Dictionary<string, object> ranking_ids = (Dictionary<string, object>)_ranking_data["ranking_ids"];
                // Starts at the last index of the list, which ChangeEventButtonState treats as
                // having no next ranking.
                _now_ranking_ids_no = ranking_ids.Count - 1;
                for (int i = 0; i < ranking_ids.Count; i++)
                {
                    int tmp_event_id = int.Parse(ranking_ids[i.ToString()].ToString());
                    _ranking_ids.Add(tmp_event_id);
                }
            }
            _total_record_num = long.Parse(_ranking_data["total_record_num"].ToString());
            if (_is_own)
            {
                Dictionary<string, object> my_data = (Dictionary<string, object>)_ranking_data["my_data"];
                Dictionary<string, object> my_rank_data = (Dictionary<string, object>)my_data["ranking_data"];
                if (my_rank_data != null && my_rank_data.Count > 0)
                {
                    // 何番目のレコードか
                    int record_in_my_id = 0;
                    Dictionary<string, object> record_datas = (Dictionary<string, object>)_ranking_data["record_datas"];
                    if (record_datas != null && record_datas.Count > 0)
                    {
                        for (int i = 0; i < record_datas.Count; i++)
                        {
                            Dictionary<string, object> record_data = (Dictionary<string, object>)record_datas[i.ToString()];
                            // Finds the player's position on the returned page by user id; if
                            // absent the position stays 0.
                            if (UserData.GetUserId() == int.Parse(record_data["user_id"].ToString()))
                            {
                                record_in_my_id = i + 1;
                                break;
                            }
                        }
                    }

                    // Back-computes the window start so the labels match the real rank: rank 57
                    // found at position 5 gives a top of 52, and the player's row is labelled
                    // 52+4+1 = 57.
                    _scrol_top_id = int.Parse(my_rank_data["ranking_no"].ToString()) - record_in_my_id;
                }
            }
            _scrol_bottom_id = _scroll_list.GetNum();
            CreateRanking();
            CreateMyData();
            CreateNavi();

            _bar.SetScale();
            _bar.SetPos_fromRate(0f);
            DrawNoDataObj();

            // イベントボタンの状態を切り替え
            ChangeButtonState();

            // Marks the load as complete, which lets the scene start and ScrollLoad proceed.
            _is_success = true;
            // Resets the stored rate so the next edge check does not treat the bar as unmoved.
            _before_scroll_rate = 0f;
            yield return 0;
        }

        /// <summary>
        /// Rebuilds only the rows after a scroll load; the own row, banner and buttons are kept.
        /// </summary>
        private System.Collections.IEnumerator RequestChangeScroll()
        {
            LoadSprite();
            GameAssetMgr asset_mgr = GameAssetMgr.GetInstance();
            while (!asset_mgr.IsEndLoadAsset("RankingWinpoint"))
            {
                yield return 0;
            }

            CreateRanking();

            _scroll_list.GetBar().SetScale();
            // Moves to the rate chosen by CalcScrollRate so the overlapping rows stay where the
            // user was looking.
            _scroll_list.SetPosY_fromRate(_scroll_rate, true);

            _is_success = true;
            // Re-enables edge loading, which ScrollLoad disabled before sending the request.
            _is_scroll = true;
            yield return 0;
        }

        /// <summary>
        /// ボタンの状態を変える
        /// </summary>
        private void ChangeButtonState()
        {
            // 次へと戻る
            ChangeEventButtonState();

            // HELPページの切り替え
            Dictionary<string, object> date_data = (Dictionary<string, object>)_ranking_data["date"];
            // The help page is keyed by the period start written as a 14-digit year, month, day,
            // hour, minute and second string.
            DateTime start_date = DateTime.Parse(date_data["start_time"].ToString());
            String month = string.Format("{0:0000}", start_date.Year) +
                string.Format("{0:00}", start_date.Month) +
                string.Format("{0:00}", start_date.Day) +
                string.Format("{0:00}", start_date.Hour) +
                string.Format("{0:00}", start_date.Minute) +
                string.Format("{0:00}", start_date.Second);
            String url = "?app_time=" + month;
            _btn_html.SetHelpUrl("web/html/ranking_detail.php" + url);

            // ランク指定の切り替え
            for (int i = 0; i < _btn_jump_rank.Length; i++)
            {
                // All jump buttons are hidden first; the loop below shows only those the response
                // lists.
                _btn_jump_rank[i].gameObject.SetActive(false);
            }
            Dictionary<string, object> jump_datas = (Dictionary<string, object>)_ranking_data["jump_data"];
            // The jump_data entry at position i configures button i, so the response may not list
            // more entries than there are buttons.
            for (int i = 0; i < jump_datas.Count; i++)
            {
                int rank_no = int.Parse(jump_datas[i.ToString()].ToString());
                SetJumpBtn(_btn_jump_rank[i], rank_no);
            }
        }

        /// <summary>
        /// Shows a jump button only for ranks within the total record count and wires it to load
        /// the page starting at that rank.
        /// </summary>
        private void SetJumpBtn(ButtonAction btn,int rank_no)
        {
            // 必要ないボタンであれば隠す
            if(rank_no > _total_record_num)
            {
                btn.gameObject.SetActive(false);
            }
            else
            {
                btn.gameObject.SetActive(true);
                btn.transform.FindChild("_dytext_ranking").gameObject.GetComponent<TextUnit>().SetText("從第" + rank_no + "名開始顯示" );
                btn.SetActionFunction(() =>
                {
                    // 指定の数値-1で表示
                    RequestHttp(_ranking_ids[_now_ranking_ids_no], _load_record_num, rank_no-1, 0, false);
                });
            }
        }

        /// <summary>
        /// イベントボタンの状態を切り替える
        /// </summary>
        private void ChangeEventButtonState()
        {
            // Next is disabled at the last index of the list and previous at index 0, matching the
            // bounds ChangeRanking enforces.
            bool is_valid = true;
            int now_ranking_num = _ranking_ids.Count;
            if (_now_ranking_ids_no >= now_ranking_num-1)
            {
                is_valid = false;
            }
            _btn_next_event._invalid_flg = !is_valid;
            _btn_next_event.ChangeStateInvalid();


            is_valid = true;
            if (_now_ranking_ids_no <= 0)
            {
                is_valid = false;
            }
            _btn_prev_event._invalid_flg = !is_valid;
            _btn_prev_event.ChangeStateInvalid();
        }

        #endregion
    }
}
