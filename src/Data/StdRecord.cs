/*
 * Holds one player's game record data, fetched from one web request, in a singleton.
 * LoadRecordData adds a "get_data" request and starts a coroutine on the caller's MonoBehaviour.
 * That coroutine waits for the loader, parses the user summary, the per-user/type/date results,
 * the items and the skills into the instance, waits one frame and then runs the success callback.
 * The static getters read from the singleton. When no user summary or result record is stored,
 * they return new default objects instead of null.
 */
using GameLib;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Data
{
    public class StdRecord : SingletonMonoBehaviour<StdRecord>
    {
        public class UserRecordData
        {
            public string _begin_time;
            /// <summary>
            /// When built with the empty constructor, as for a player with no data, these fields
            /// stay at -1.
            /// </summary>
            public int _now_friend = -1;
            public int _next_exp = -1;

            public UserRecordData() { }
            /// <summary>
            /// Keys are read with direct indexers and casts, so a missing key throws
            /// KeyNotFoundException and a value that is not an int throws InvalidCastException.
            /// </summary>
            public UserRecordData(Dictionary<string, object> a_data)
            {
                this._begin_time = (string)a_data["begin_time"];
                this._now_friend = (int)a_data["now_friend"];
                this._next_exp = (int)a_data["next_exp"];
            }
        }

        public class RecordData
        {
            public int _user_id;
            public int _type;
            public int _date;

            public long _game;
            public long _win;
            public long _lose;
            public long _draw;
            public long _point;
            public long _lost;

            public float _winning_ave;
            public float _point_ave;
            public float _lost_ave;

            public RecordData(Dictionary<string, object> a_data)
            {
                this._user_id = (int)a_data["user_id"];
                this._type = (int)a_data["type"];
                this._date = (int)a_data["date"];
                // The counts go through ToString and long.Parse, so any numeric boxed type, or a
                // numeric string, is accepted.
                this._game = long.Parse(a_data["game"].ToString());
                this._win = long.Parse(a_data["win"].ToString());
                this._lose = long.Parse(a_data["lose"].ToString());
                this._draw = long.Parse(a_data["draw"].ToString());
                this._point = long.Parse(a_data["point"].ToString());
                this._lost = long.Parse(a_data["lost"].ToString());

                // The Common.Average result for wins per game is multiplied by 100, while the
                // point and lost averages are left unscaled.
                this._winning_ave = Common.Average(this._win, this._game, 2) * 100;
                this._point_ave = Common.Average(this._point, this._game, 2);
                this._lost_ave = Common.Average(this._lost, this._game, 2);
            }
            /// <summary>
            /// Builds an all-zero record for a key that has no stored result.
            /// </summary>
            public RecordData(int a_user_id, int a_type, int a_date)
            {
                this._user_id = a_user_id;
                this._type = a_type;
                this._date = a_date;

                this._game = 0;
                this._win = 0;
                this._lose = 0;
                this._draw = 0;
                this._point = 0;
                this._lost = 0;

                this._winning_ave = 0;
                this._point_ave = 0;
                this._lost_ave = 0;
            }
        }

        public class RecordItemData
        {
            public int _item_id;
            public int _item_category;
            public string _item_name;
            public string _item_text;
            public int _max_num;
            public int _sort_no;
            public string _image_id;
            public string _start_time;
            public string _end_time;
            public int _item_num;

            public RecordItemData(Dictionary<string, object> a_data)
            {
                this._item_id = (int)a_data["item_id"];
                this._item_category = (int)a_data["item_category"];
                this._item_name = a_data["item_name"].ToString();
                this._item_text = a_data["item_text"].ToString();
                this._max_num = (int)a_data["max_num"];
                this._sort_no = (int)a_data["sort_no"];
                this._image_id = a_data["image_id"].ToString();
                this._start_time = null;
                // The key must still exist; only a null value leaves the time as null.
                if (a_data["start_time"] != null)
                {
                    this._start_time = a_data["start_time"].ToString();
                }
                this._end_time = null;
                if (a_data["end_time"] != null)
                {
                    this._end_time = a_data["end_time"].ToString();
                }
                this._item_num = (int)a_data["item_num"];
            }
        }

        public class RecordSkillData
        {
            public SkillData _skill_data;
            public int _skill_use_flg;

            public RecordSkillData(Dictionary<string, object> a_data)
            {
                // Turns the id into a SkillData through GameMgr at parse time, so skill data must
                // already be available there.
                this._skill_data = GameMgr.GetInstance().GetSkillData((int)a_data["skill_id"]);
                this._skill_use_flg = (int)a_data["use_flg"];
            }
        }

        /// <summary>
        /// These values are meant for the second key of _record_data, beside the user id and the
        /// date.
        /// </summary>
        public const int TYPE_LEAGUE = 0;
        public const int TYPE_EXHIBITION = 1;

        private UserRecordData _user_record_data;
        /// <summary>
        /// The levels are nested as user_id, then type, then date, then the record.
        /// </summary>
        private Dictionary<int, Dictionary<int, Dictionary<int, RecordData>>> _record_data = new Dictionary<int, Dictionary<int, Dictionary<int, RecordData>>>();
        private List<RecordItemData> _user_record_item_data = new List<RecordItemData>();
        private List<RecordSkillData> _user_record_skill_data = new List<RecordSkillData>();

        public static UserRecordData GetUserRecordData()
        {
            // The returned default object is not stored, so each call without data gives a new
            // instance with -1 fields.
            if (StdRecord.Instance._user_record_data == null)
            {
                // ゲームを遊んでいないユーザの場合を想定
                return new UserRecordData();
            }
            return StdRecord.Instance._user_record_data;
        }

        public static RecordData GetRecordData(int a_user_id, int a_type, int a_date)
        {
            // If any of the three levels is missing, a new zero record is returned and nothing is
            // added to the cache.
            if (StdRecord.Instance._record_data.ContainsKey(a_user_id) == true)
            {
                if (StdRecord.Instance._record_data[a_user_id].ContainsKey(a_type) == true)
                {
                    if (StdRecord.Instance._record_data[a_user_id][a_type].ContainsKey(a_date) == true)
                    {
                        return StdRecord.Instance._record_data[a_user_id][a_type][a_date];
                    }
                }
            }

            // ゲームを遊んでいないユーザの場合を想定
            return new RecordData(a_user_id, a_type, a_date);
        }

        public static List<RecordSkillData> GetSkillRecordData()
        {
            // Returns the live list, so changes made by the caller change the cached data.
            return StdRecord.Instance._user_record_skill_data;
        }

        public static List<RecordItemData> GetItemRecordData()
        {
            return StdRecord.Instance._user_record_item_data;
        }

        public static void LoadRecordData(MonoBehaviour a_mono_behaviour, HttpLoader a_http_loader, Action a_success_method)
        {
            // Sent with an empty parameter dictionary under the name "get_data", which the
            // coroutine also uses to read the response.
            string api = "web/gamerecord/get_data.php";
            Dictionary<string, object> param = new Dictionary<string, object>();
            a_http_loader.Startup();
            a_http_loader.AddRequest("get_data", Common.GetWebServerURL(api), param, HttpRequest2.SIMPLE_MODE.NONE, true);
            a_http_loader.StartRequest();
            // The coroutine runs on the caller's MonoBehaviour, so if that object is destroyed or
            // deactivated, parsing and the callback never happen.
            a_mono_behaviour.StartCoroutine(StdRecord.LoadRecordDataCoroutine(a_http_loader, a_success_method));
        }

        private static IEnumerator LoadRecordDataCoroutine(HttpLoader a_http_loader, Action a_success_method)
        {
            // Yields one frame per check until the loader reports that all requests are complete.
            while (a_http_loader.IsCmpAll() == false) { yield return 0; }
            Dictionary<string, object> ret_data = a_http_loader.GetResponceData("get_data");

            // ユーザ情報
            StdRecord.Instance._user_record_data = new UserRecordData((Dictionary<string, object>)ret_data["user_record_data"]);

            // 戦績データ
            foreach (Dictionary<string, object> data in ((Dictionary<string, object>)ret_data["record_data"]).Values)
            {
                // Only the Values of "record_data" are used; the server's keys are ignored, and
                // the record's own ids decide where it is stored.
                RecordData rd = new RecordData(data);
                if (StdRecord.Instance._record_data.ContainsKey(rd._user_id) == false)
                {
                    StdRecord.Instance._record_data.Add(rd._user_id, new Dictionary<int, Dictionary<int, RecordData>>());
                }
                if (StdRecord.Instance._record_data[rd._user_id].ContainsKey(rd._type) == false)
                {
                    StdRecord.Instance._record_data[rd._user_id].Add(rd._type, new Dictionary<int, RecordData>());
                }
                // This assigns through the indexer, so a later row with the same user, type and
                // date replaces the earlier one.
                StdRecord.Instance._record_data[rd._user_id][rd._type][rd._date] = rd;
            }

            // アイテムデータ
            foreach (Dictionary<string, object> data in ((Dictionary<string, object>)ret_data["pos_item_data"]).Values)
            {
                RecordItemData item_data = new RecordItemData(data);
                // The item is added to the existing list, which is not cleared before the load.
                StdRecord.Instance._user_record_item_data.Add(item_data);
            }

            // スキルデータ
            foreach (Dictionary<string, object> data in ((Dictionary<string, object>)ret_data["pos_skill_data"]).Values)
            {
                RecordSkillData tmp_skill_data = new RecordSkillData(data);
                // The skill is also added to the list without clearing it first.
                StdRecord.Instance._user_record_skill_data.Add(tmp_skill_data);
            }

            Common.Log2("data end", 1);
            yield return 0;

            // データ受け取り直後の初期化をすべて完了させてからアックションを起こす
            if (a_success_method != null)
            {
                a_success_method();
            }

            // One more frame is yielded after the callback, and only then does the coroutine end.
            yield return 0;
        }
    }
}
