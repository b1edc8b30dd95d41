/*
 * Holds the shared vocabulary and static state for ADV scenario playback: enums for scenario
 * types, unlock conditions, script commands, standing positions and balloon styles, plus lookup
 * tables between them. Scenario records and per-user records are parsed from string-keyed
 * dictionaries into ScenarioInfo and ScenarioUserInfo. Each unlock condition in a scenario is
 * split into a ConditionData, and GetConditionText renders it for display. GetCommand_fromString
 * turns a script command name into its enum value, and GetPosition turns a standing position into
 * a world X coordinate. LoadLevel stores the scenario id and follow-up scene in static fields,
 * then fades to the adv_scenario scene, so those fields carry the request from one scene to the
 * next.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Adv
{
	public static class StdAdv
	{
		public static int _isDebug = 0;

		/// <summary>
		/// ADVスクリプトの種類
		/// </summary>
		public enum TYPE
		{
			/// <summary>
			/// ScenarioInfo starts with NONE and keeps it when its source record has no type key.
			/// </summary>
			NONE = -1,				// 無
			TEAM = 0,				// チーム
			EVENT = 1,				// イベント
			CHARA = 2,				// キャラ
			CHARA_BRANCH = 3,		// キャラ分岐
			EVENT_G = 4,			// ガチャイベント
			EVENT_PERIOD = 5,		// 期間イベント
			/// <summary>
			/// The constructor casts any parsed integer to TYPE, so a number without a named
			/// member, such as 6 to 11, is kept as an unnamed value rather than rejected.
			/// </summary>
			CHARA_BOARD = 12,		// キャラボード
			CHARA_BOARD_BRANCH = 13,// キャラボード分岐
		};

		/// <summary>
		/// ADVスクリプトの解放条件
		/// </summary>
		public enum CONDITION
		{
			/// <summary>
			/// ConditionData begins with NONE, and GetConditionText has no case for it, so it
			/// renders as an empty string.
			/// </summary>
			NONE = -1,				// 無し
			TERM = 0,				// 〇月〇日～〇月〇日にアクセス
			LOGIN_DAY = 1,			// ログイン日数達成
			G = 2,					// Gを〇以上所有
			TOTAL_SUPPORTER = 3,	// 総支持者数達成
			CHARA = 4,				// 〇所属キャラがいるなら
			CHARA_RARITY = 5,		// 〇以上のレアキャラがいるなら
			CHARA_LV = 6,			// 〇以上のキャラがいるなら
			CHARA_FAVOR = 7,		// 〇以上好感度が高いキャラがいるなら
			CHARA_APPEARANCE = 8,	// キャラ衣装解放なら
			SCENARIO = 9,			// シナリオ解放なら
			COMPANY_LV = 10,		// 会社がLv3～以上なら
			STADIUM_LV = 11,		// スタジアムがLv3～以上なら
			CLUBHOUSE_LV = 12,		// クラブハウスがLv3～以上なら
			ITEM_NUM = 13,			// 特定のアイテムを〇以上所持しているなら
			LEAGUE_DOMINATION = 14,	// 特定の聯盟を制しているなら
			LEAGUE_WIN = 15,		// 聯盟の勝利がn以上なら
			LEAGUE_LOSE = 16,		// 聯盟の敗北がn以上なら
			LEAGUE_DRAW = 17,		// 聯盟の引き分けがn以上なら
			EXHIBITION_WIN = 18,	// 練習試合の勝利がn以上なら
			EXHIBITION_LOSE = 19,	// 練習試合の敗北がn以上なら
			EXHIBITION_DRAW = 20,	// 練習試合の引き分けがn以上なら
			TOUR_NUM = 21,			// 遠征の回数がn以上なら
			PLAYER_NUM = 22,		// 選手の獲得数がn人以上なら
			STAFF_NUM = 23,			// スタッフの獲得数がn人以上なら
		};

		/// <summary>
		/// ADVスクリプトのコマンド
		/// </summary>
		public enum SCRIPT_COMMAND
		{
			NONE = -1,				// 無し
			SCENE = 0,				// プロローグnn[02_n~06_06]
			SCENARIO = 1,			// シナリオ終了
			SELECT = 2,				// この後流れるAdv内容の分岐する為の情報
			SELECT_ITEM = 3,		// この後流れるAdv内容の分岐選択する為の情報
			PLAY_BGM = 4,			// BGM再生
			STOP_BGM = 5,			// BGM停止
			PLAY_SE = 6,			// SE再生
			PLAY_VOICE = 7,			// ボイス再生
			NAME_CHANGE = 8,		// 名前バナー の 表示するキャラ名を変更 0:left 1:center 2:right 4->avatarid 5->1
			/// <summary>
			/// The command values are grouped by hundreds by kind of action: 0 to 8 for scene flow,
			/// choices, audio and the name banner; the 100s place a character; the 200s slide a
			/// character from the first named position to the second; the 300s act on a character;
			/// the 400s act on the whole screen.
			/// </summary>
			SET_LEFT = 100,			// キャラを表示 カット割り無&位置はその当時のanchor
			SET_CENTER = 101,		// キャラを表示 カット割り無&位置はその当時のanchor
			SET_RIGHT = 102,		// キャラを表示 カット割り無&位置はその当時のanchor
			SET_LEFT_OUT = 103,		// キャラを表示 カット割り無&位置はその当時のanchor
			SET_RIGHT_OUT = 104,	// キャラを表示 カット割り無&位置はその当時のanchor
			MOVE_LEFT = 200,		// キャラをスライドさせながら移動させて表示 カット割り有&縦横のanchor:中心
			MOVE_CENTER = 201,		// キャラをスライドさせながら移動させて表示 カット割り有&縦横のanchor:中心
			MOVE_RIGHT = 202,		// キャラをスライドさせながら移動させて表示 カット割り有&縦横のanchor:中心
			MOVE_LEFT_OUT = 203,	// キャラをスライドさせながら移動させて表示 カット割り有&縦横のanchor:中心
			MOVE_RIGHT_OUT = 204,	// キャラをスライドさせながら移動させて表示 カット割り有&縦横のanchor:中心
			MOVE_LEFT_CENTER = 205,	// キャラをスライドさせながら移動させて表示 カット割り有&縦横のanchor:中心
			MOVE_LEFT_RIGHT = 206,	// キャラをスライドさせながら移動させて表示 カット割り有&縦横のanchor:中心
			MOVE_LEFT_LEFT_OUT = 207,	// キャラをスライドさせながら移動させて表示 カット割り有&縦横のanchor:中心
			MOVE_LEFT_RIGHT_OUT = 208,	// キャラをスライドさせながら移動させて表示 カット割り有&縦横のanchor:中心
			MOVE_CENTER_LEFT = 209,	// キャラをスライドさせながら移動させて表示 カット割り有&縦横のanchor:中心
			MOVE_CENTER_RIGHT = 210,	// キャラをスライドさせながら移動させて表示 カット割り有&縦横のanchor:中心
			MOVE_CENTER_LEFT_OUT = 211,	// キャラをスライドさせながら移動させて表示 カット割り有&縦横のanchor:中心
			MOVE_CENTER_RIGHT_OUT = 212,	// キャラをスライドさせながら移動させて表示 カット割り有&縦横のanchor:中心
			MOVE_RIGHT_LEFT = 213,	// キャラをスライドさせながら移動させて表示 カット割り有&縦横のanchor:中心
			MOVE_RIGHT_CENTER = 214,	// キャラをスライドさせながら移動させて表示 カット割り有&縦横のanchor:中心
			MOVE_RIGHT_LEFT_OUT = 215,	// キャラをスライドさせながら移動させて表示 カット割り有&縦横のanchor:中心
			MOVE_RIGHT_RIGHT_OUT = 216,	// キャラをスライドさせながら移動させて表示 カット割り有&縦横のanchor:中心
			MOVE_LEFT_OUT_LEFT = 217,	// キャラをスライドさせながら移動させて表示 カット割り有&縦横のanchor:中心
			MOVE_LEFT_OUT_CENTER = 218,	// キャラをスライドさせながら移動させて表示 カット割り有&縦横のanchor:中心
			MOVE_LEFT_OUT_RIGHT = 219,	// キャラをスライドさせながら移動させて表示 カット割り有&縦横のanchor:中心
			MOVE_LEFT_OUT_RIGHT_OUT = 220,	// キャラをスライドさせながら移動させて表示 カット割り有&縦横のanchor:中心
			MOVE_RIGHT_OUT_LEFT = 221,	// キャラをスライドさせながら移動させて表示 カット割り有&縦横のanchor:中心
			MOVE_RIGHT_OUT_CENTER = 222,	// キャラをスライドさせながら移動させて表示 カット割り有&縦横のanchor:中心
			MOVE_RIGHT_OUT_RIGHT = 223,	// キャラをスライドさせながら移動させて表示 カット割り有&縦横のanchor:中心
			MOVE_RIGHT_OUT_LEFT_OUT = 224,	// キャラをスライドさせながら移動させて表示 カット割り有&縦横のanchor:中心
			CHARA_DELETE = 300,		// キャラを削除
			CHARA_SHAKE = 301,		// キャラにシェイクの演出をかける
			CHARA_JUMP = 302,		// キャラにジャンプの演出をかける
			SHAKE = 400,			// 画面のシェイク
			FADE_BLACK = 401,		// カットイン演出でフェードアウト FillColor:000000FF FadeTime:1.2s 難易度変化等大事なときに
			FADE_WHITE = 402,		// カットイン演出でフェードアウト FillColor:FFFFFFFF FadeTime:1.2s 難易度変化等大事なときに
			FADE_IN = 403,			// カットイン演出でフェードイン
		};

		/// <summary>
		/// ADVスクリプトの立ち絵位置
		/// </summary>
		public enum POS
		{
			NONE = -1,				// 無し
			LEFT = 0,				// 左
			CENTER = 1,				// 中
			RIGHT = 2,				// 右
			/// <summary>
			/// LEFT_OUT and RIGHT_OUT have no fixed X in POS_ABSCISSA. GetPosition computes them
			/// from the character's renderer bounds and the camera.
			/// </summary>
			LEFT_OUT = 3,			// 画面外から左
			RIGHT_OUT = 4,			// 画面外から右
			LEFT_LEFT = 5,			// 微左
			RIGHT_RIGHT = 6,		// 微右
			OUT = 7,				// 画面外
		};

		// メッセージ枠の種類
		public enum BALLOON_TYPE
		{
			SAME = -1,		// 前回同じ
			NONE = 0,		// なし
			AUTO = 1,		// オート
			NORMAL = 2,		// 白（通常）
			JAGGY = 3,		// ギザギザ
			FLUFFY = 4,		// もこもこ
			MIND = 5,		// 心の声
		};

		/// <summary>
		/// This is the id of the scenario to play, and LoadLevel overwrites it before each
		/// transition.
		/// </summary>
		public static string _adv_id = "00200001";
		public static int _adv_force_id = -1;
		/// <summary>
		/// The value stays null until LoadLevel receives a non-null scene, and a later null
		/// argument leaves the previous value in place.
		/// </summary>
		public static string _next_scene = null;
		public static int _scenario_tab = 0;
		/// <summary>
		/// The id is kept as a string whose default is "-1", the same default
		/// ScenarioInfo._best_adv_id uses.
		/// </summary>
		public static string _best_scenario_id = "-1";

		/// <summary>
		/// 表情ごとのメッセージ枠
		/// </summary>
		public static Dictionary<StdChara.FACE, BALLOON_TYPE> FACE_BALLOON = new Dictionary<StdChara.FACE, BALLOON_TYPE>
			{
                { StdChara.FACE.NONE, BALLOON_TYPE.NORMAL },			//  0:無し
				{ StdChara.FACE.BASIC, BALLOON_TYPE.NORMAL },			//  1:基本
				{ StdChara.FACE.JOY, BALLOON_TYPE.FLUFFY },				//  2:笑顔
				{ StdChara.FACE.ANGRY, BALLOON_TYPE.JAGGY },			//  3:怒り
				{ StdChara.FACE.SORROW, BALLOON_TYPE.NORMAL },			//  4:悲しみ
				{ StdChara.FACE.FUN, BALLOON_TYPE.FLUFFY },				//  5:はしゃぎ
				{ StdChara.FACE.SURPRISE, BALLOON_TYPE.JAGGY },			//  6:驚き
				{ StdChara.FACE.THINK, BALLOON_TYPE.FLUFFY },			//  7:考える
				{ StdChara.FACE.EX_1, BALLOON_TYPE.NORMAL },			//  8:表情１
				{ StdChara.FACE.EX_2, BALLOON_TYPE.NORMAL },			//  9:表情２
				{ StdChara.FACE.EX_3, BALLOON_TYPE.NORMAL },			// 10:表情３
				{ StdChara.FACE.EX_4, BALLOON_TYPE.NORMAL }				// 11:表情４
			};
		/// <summary>
		/// 立ち絵位置->X座標変換テーブル
		/// </summary>
		private static Dictionary<POS, float> POS_ABSCISSA = new Dictionary<POS, float>
			{
					{ POS.LEFT, -2.36f },		// 左
					{ POS.CENTER, 0.0f },		// 中央
					{ POS.RIGHT, 2.36f },		// 右
					{ POS.LEFT_LEFT, -2.96f },	// 微左
					{ POS.RIGHT_RIGHT, 2.96f },	// 微右
					{ POS.OUT, -100.0f },		// 画面外
			};

		/// <summary>
		/// ADVスクリプトのコマンド->文字コード変換テーブル
		/// </summary>
		public static Dictionary<string, SCRIPT_COMMAND> SCRIPT_COMMAND_STRING = new Dictionary<string, SCRIPT_COMMAND>
			{
				{ "SCENE", SCRIPT_COMMAND.SCENE },
				{ "SCENARIO", SCRIPT_COMMAND.SCENARIO },
				{ "SELECT", SCRIPT_COMMAND.SELECT },
				{ "SELECT_ITEM", SCRIPT_COMMAND.SELECT_ITEM },
				{ "PLAY_BGM", SCRIPT_COMMAND.PLAY_BGM },
				{ "STOP_BGM", SCRIPT_COMMAND.STOP_BGM },
				{ "PLAY_SE", SCRIPT_COMMAND.PLAY_SE },
				{ "PLAY_VOICE", SCRIPT_COMMAND.PLAY_VOICE },
				{ "NAME_CHANGE", SCRIPT_COMMAND.NAME_CHANGE },
				{ "SET_LEFT", SCRIPT_COMMAND.SET_LEFT },
				{ "SET_CENTER", SCRIPT_COMMAND.SET_CENTER },
				{ "SET_RIGHT", SCRIPT_COMMAND.SET_RIGHT },
				{ "SET_LEFT_OUT", SCRIPT_COMMAND.SET_LEFT_OUT },
				{ "SET_RIGHT_OUT", SCRIPT_COMMAND.SET_RIGHT_OUT },
				{ "MOVE_LEFT", SCRIPT_COMMAND.MOVE_LEFT },
				{ "MOVE_CENTER", SCRIPT_COMMAND.MOVE_CENTER },
				{ "MOVE_RIGHT", SCRIPT_COMMAND.MOVE_RIGHT },
				{ "MOVE_LEFT_OUT", SCRIPT_COMMAND.MOVE_LEFT_OUT },
				{ "MOVE_RIGHT_OUT", SCRIPT_COMMAND.MOVE_RIGHT_OUT },
				{ "MOVE_LEFT_CENTER", SCRIPT_COMMAND.MOVE_LEFT_CENTER },
				{ "MOVE_LEFT_RIGHT", SCRIPT_COMMAND.MOVE_LEFT_RIGHT },
				{ "MOVE_LEFT_LEFT_OUT", SCRIPT_COMMAND.MOVE_LEFT_LEFT_OUT },
				{ "MOVE_LEFT_RIGHT_OUT", SCRIPT_COMMAND.MOVE_LEFT_RIGHT_OUT },
				{ "MOVE_CENTER_LEFT", SCRIPT_COMMAND.MOVE_CENTER_LEFT },
				{ "MOVE_CENTER_RIGHT", SCRIPT_COMMAND.MOVE_CENTER_RIGHT },
				{ "MOVE_CENTER_LEFT_OUT", SCRIPT_COMMAND.MOVE_CENTER_LEFT_OUT },
				{ "MOVE_CENTER_RIGHT_OUT", SCRIPT_COMMAND.MOVE_CENTER_RIGHT_OUT },
				{ "MOVE_RIGHT_LEFT", SCRIPT_COMMAND.MOVE_RIGHT_LEFT },
				{ "MOVE_RIGHT_CENTER", SCRIPT_COMMAND.MOVE_RIGHT_CENTER },
				{ "MOVE_RIGHT_LEFT_OUT", SCRIPT_COMMAND.MOVE_RIGHT_LEFT_OUT },
				{ "MOVE_RIGHT_RIGHT_OUT", SCRIPT_COMMAND.MOVE_RIGHT_RIGHT_OUT },
				{ "MOVE_LEFT_OUT_LEFT", SCRIPT_COMMAND.MOVE_LEFT_OUT_LEFT },
				{ "MOVE_LEFT_OUT_CENTER", SCRIPT_COMMAND.MOVE_LEFT_OUT_CENTER },
				{ "MOVE_LEFT_OUT_RIGHT", SCRIPT_COMMAND.MOVE_LEFT_OUT_RIGHT },
				{ "MOVE_LEFT_OUT_RIGHT_OUT", SCRIPT_COMMAND.MOVE_LEFT_OUT_RIGHT_OUT },
				{ "MOVE_RIGHT_OUT_LEFT", SCRIPT_COMMAND.MOVE_RIGHT_OUT_LEFT },
				{ "MOVE_RIGHT_OUT_CENTER", SCRIPT_COMMAND.MOVE_RIGHT_OUT_CENTER },
				{ "MOVE_RIGHT_OUT_RIGHT", SCRIPT_COMMAND.MOVE_RIGHT_OUT_RIGHT },
				{ "MOVE_RIGHT_OUT_LEFT_OUT", SCRIPT_COMMAND.MOVE_RIGHT_OUT_LEFT_OUT },
				{ "CHARA_DELETE", SCRIPT_COMMAND.CHARA_DELETE },
				{ "CHARA_SHAKE", SCRIPT_COMMAND.CHARA_SHAKE },
				{ "CHARA_JUMP", SCRIPT_COMMAND.CHARA_JUMP },
				{ "SHAKE", SCRIPT_COMMAND.SHAKE },
                { "FADE_BLACK", SCRIPT_COMMAND.FADE_BLACK },
                { "FADE_WHITE", SCRIPT_COMMAND.FADE_WHITE },
                { "FADE_IN", SCRIPT_COMMAND.FADE_IN }
            };

        /// <summary>
        /// Holds one unlock condition as a CONDITION code plus three string parameter slots, which
        /// GetConditionText reads by index.
        /// </summary>
        public class ConditionData
        {
            public CONDITION _condition = CONDITION.NONE;
            /// <summary>
            /// Parameters stay as strings in source order and are parsed only where they are used,
            /// as in the CHARA_RARITY case.
            /// </summary>
            public string[] _param;
            public string _condition_text = string.Empty;

            /// <summary>
            /// Sets the default state: NONE with three empty parameters, so reads of indexes 0 to 2
            /// are valid.
            /// </summary>
            public ConditionData()
            {
                _param = new string[3] { string.Empty, string.Empty, string.Empty };
            }

            /// <summary>
            /// Builds the condition from an already split field list. Element 0 is the condition
            /// code, and elements 1 onward fill _param in order. For example, ["9","1002"] gives
            /// SCENARIO with _param ["1002","",""]. An empty list leaves _condition at NONE and
            /// _param null.
            /// </summary>
            public ConditionData(List<string> a_data)
            {
                if (a_data.Count >= 1)
                {
                    // int.Parse throws FormatException on a non-numeric code. Any integer passes
                    // the cast, including one without a CONDITION member.
                    _condition = (CONDITION)int.Parse(a_data[0]);
                    _param = new string[3] { string.Empty, string.Empty, string.Empty };
                    for (int i = 1; i < a_data.Count; i++)
                    {
                        _param[i - 1] = a_data[i];
                    }
                }
            }
        }

        /// <summary>
        /// Describes one scenario, built from a record whose keys are all optional. Absent keys
        /// leave the field defaults declared here.
        /// </summary>
        public class ScenarioInfo
        {
            /// <summary>
            /// _pose and _costume default to 0, unlike the -1 defaults of the other numeric ids.
            /// </summary>
            public int _pose;
            public int _costume;
            public string _adv_id = string.Empty;
            public TYPE _type = TYPE.NONE;
            public int _category_main = -1;
            public int _category_sub = -1;
            public int _chara_id = -1;
            public string _head_title = string.Empty;
            public string _title = string.Empty;
            public string _reward = string.Empty;
            public int _reward_skill = -1;		// 1(スキルの成長率UP)
            public List<ConditionData> _condition = new List<ConditionData>();
            public string _premise_adv_id = string.Empty;
            /// <summary>
            /// The default is the string "-1", the same default as StdAdv._best_scenario_id.
            /// </summary>
            public string _best_adv_id = "-1";
            public int _skill_up_flg;
            public bool _is_vvb_release;

            /// <summary>
            /// Numeric keys go through ToString and then int.Parse with no null check, so a present
            /// numeric key must hold a value that parses as an int. The text keys instead map null
            /// to an empty string.
            /// </summary>
            public ScenarioInfo(Dictionary<string, object> a_data)
            {
                if (a_data.ContainsKey("adv_id")) _adv_id = a_data["adv_id"].ToString();
                if (a_data.ContainsKey("type")) _type = (TYPE)int.Parse(a_data["type"].ToString());
                if (a_data.ContainsKey("category_main")) _category_main = int.Parse(a_data["category_main"].ToString());
                if (a_data.ContainsKey("category_sub")) _category_sub = int.Parse(a_data["category_sub"].ToString());
                if (a_data.ContainsKey("chara_id")) _chara_id = int.Parse(a_data["chara_id"].ToString());
                if (a_data.ContainsKey("pose")) _pose = int.Parse(a_data["pose"].ToString());
                if (a_data.ContainsKey("costume")) _costume = int.Parse(a_data["costume"].ToString());
                if (a_data.ContainsKey("head_title")) _head_title = a_data["head_title"] == null ? string.Empty : a_data["head_title"].ToString();
                if (a_data.ContainsKey("title")) _title = a_data["title"] == null ? string.Empty : a_data["title"].ToString();
                if (a_data.ContainsKey("reward")) _reward = a_data["reward"] == null ? string.Empty : a_data["reward"].ToString();
                if (a_data.ContainsKey("reward_skill")) _reward_skill = int.Parse(a_data["reward_skill"].ToString());
                List<string> l_texts;
                // Conditions are read only when all three keys exist. Then exactly three
                // ConditionData entries are added, one per key, in key order, even when a key's
                // text is empty.
                if (a_data.ContainsKey("condition0") && a_data.ContainsKey("condition1") && a_data.ContainsKey("condition2"))
                {
                    l_texts = new List<string>
					{
						a_data["condition0"] == null ? string.Empty : a_data["condition0"].ToString(),
						a_data["condition1"] == null ? string.Empty : a_data["condition1"].ToString(),
						a_data["condition2"] == null ? string.Empty : a_data["condition2"].ToString()
					};
                    foreach (string l_text in l_texts)
                    {
                        // Each text is split on commas into a code and its parameters. For
                        // example, "1,7" becomes LOGIN_DAY with _param ["7","",""], which
                        // GetConditionText shows as 登入7日達成.
                        List<string> l_data = Common.SplitText(l_text, ",");
                        ConditionData l_condition_data = new ConditionData(l_data);
                        _condition.Add(l_condition_data);
                    }
                }

                // Null values are skipped here so the defaults (an empty string and "-1") remain.
                if (a_data.ContainsKey("premise_adv_id") && a_data["premise_adv_id"] != null) _premise_adv_id = a_data["premise_adv_id"].ToString();
                if (a_data.ContainsKey("best_adv_id") && a_data["best_adv_id"] != null) _best_adv_id = (string)a_data["best_adv_id"].ToString();
                if (a_data.ContainsKey("skill_up_flg")) _skill_up_flg = int.Parse(a_data["skill_up_flg"].ToString());
                // The raw reward string is decoded and rebuilt. Entries with object type 11 only
                // set _is_vvb_release, and any other entry is re-encoded into _reward.
                if (!string.IsNullOrEmpty(_reward))
                {
                    List<ObjectManager.ObjectData> l_object_list = ObjectManager.DecodeObject(_reward);
                    // _reward is cleared before the loop, so a reward made only of type-11 entries
                    // ends up empty.
                    _reward = string.Empty;
                    _is_vvb_release = false;
                    foreach (ObjectManager.ObjectData l_object in l_object_list)
                    {
                        if (l_object._type == 11)
                        {
                            _is_vvb_release = true;
                        }
                        else
                        {
                            // Each non-11 entry overwrites _reward rather than appending to it, so
                            // with several such entries the last one is kept.
                            _reward = ObjectManager.EncodeObjectExtra(l_object._type, l_object._id, l_object._num, l_object._extra);
                        }
                    }
                }
            }

            /// <summary>
            /// Returns the flag computed from the reward in the constructor. It is false when the
            /// reward was empty or had no type-11 entry.
            /// </summary>
            public bool IsVVBRelease()
            {
                return _is_vvb_release;
            }
        }

        /// <summary>
        /// Holds per-user state for one scenario, read from a record with an adv_id key like the
        /// one ScenarioInfo reads.
        /// </summary>
        public class ScenarioUserInfo
        {
            public string _adv_id = string.Empty;

            public int _select_state;	// 0(未選択),1(選択中),2(選択済み)
            public int _read_flg;		// 0(未読),1(非選択スルー),2(既読)

            /// <summary>
            /// Missing keys leave _select_state and _read_flg at 0, the first state in each of
            /// their listed ranges.
            /// </summary>
            public ScenarioUserInfo(Dictionary<string, object> a_data)
            {
                if (a_data.ContainsKey("adv_id")) _adv_id = (string)a_data["adv_id"].ToString();
                if (a_data.ContainsKey("select_state")) _select_state = int.Parse(a_data["select_state"].ToString());
                if (a_data.ContainsKey("read_flg")) _read_flg = int.Parse(a_data["read_flg"].ToString());
            }
        }

		/// <summary>
		/// 指定した位置の絶対座標を取得する
		/// </summary>
		/// <param name="a_pos">取得したい座標</param>
		/// <param name="a_obj">取得したいキャラクターオブジェクト</param>
		/// <returns>絶対座標</returns>
		public static float GetPosition(POS a_pos, GameObject a_obj)
		{
			// The result stays 0 for POS.NONE or any value without a case below.
			float l_abscissa = 0.0f;

			switch (a_pos)
			{
				// Fixed slots come straight from POS_ABSCISSA. a_obj is not used in these cases,
				// so it may be null for them.
				case POS.LEFT:
				case POS.CENTER:
				case POS.RIGHT:
				case POS.LEFT_LEFT:
				case POS.RIGHT_RIGHT:
				case POS.OUT:
					l_abscissa = POS_ABSCISSA[a_pos];
					break;

				// For the two off-screen cases, a_obj must carry a Renderer and a main camera must
				// exist, or these lines throw.
				case POS.LEFT_OUT:
					// This is the offset of the renderer bounds' centre from the object's pivot,
					// in world units.
					Vector3 l_l_bk = a_obj.GetComponent<Renderer>().bounds.center - a_obj.GetComponent<Renderer>().gameObject.transform.position;
					// The anchor x, (offset + extents) / size, is the share of the width that lies
					// right of the pivot. Only x is used below.
					Vector2 l_l_anchor = new Vector2((l_l_bk.x + a_obj.GetComponent<Renderer>().bounds.extents.x) / a_obj.GetComponent<Renderer>().bounds.size.x, (l_l_bk.y + a_obj.GetComponent<Renderer>().bounds.extents.y) / a_obj.GetComponent<Renderer>().bounds.size.y);
					// Places the object so its right edge meets the camera's left viewport edge,
					// which puts it fully off-screen. For example, with width 4, a centred pivot
					// (anchor 0.5) and the left edge at world -5, X = -5 - 4 * 0.5 = -7.
					l_abscissa = Camera.main.ViewportToWorldPoint(Vector3.zero).x - a_obj.GetComponent<Renderer>().bounds.size.x * l_l_anchor.x;
					break;

				case POS.RIGHT_OUT:
					Vector3 l_r_bk = a_obj.GetComponent<Renderer>().bounds.center - a_obj.GetComponent<Renderer>().gameObject.transform.position;
					Vector2 l_r_anchor = new Vector2((l_r_bk.x + a_obj.GetComponent<Renderer>().bounds.extents.x) / a_obj.GetComponent<Renderer>().bounds.size.x, (l_r_bk.y + a_obj.GetComponent<Renderer>().bounds.extents.y) / a_obj.GetComponent<Renderer>().bounds.size.y);
					// This mirrors LEFT_OUT. size * (1 - anchor) is the width left of the pivot,
					// so the object's left edge lands on the camera's right viewport edge.
					l_abscissa = Camera.main.ViewportToWorldPoint(Vector3.one).x + a_obj.GetComponent<Renderer>().bounds.size.x * (1.0f - l_r_anchor.x);
					break;
			}
			return l_abscissa;
		}

		/// <summary>
		/// 文字列からコマンド種類を取得する
		/// </summary>
		/// <param name="a_command">取得したいコマンドの文字列</param>
		/// <returns>コマンド種類</returns>
		public static SCRIPT_COMMAND GetCommand_fromString(string a_command)
		{
			// This is an exact, case-sensitive match against SCRIPT_COMMAND_STRING, whose keys
			// equal the enum member names, so a new command needs an entry there as well as in the
			// enum. A null name makes the dictionary throw ArgumentNullException.
			if (SCRIPT_COMMAND_STRING.ContainsKey(a_command) == true)
			{
				return SCRIPT_COMMAND_STRING[a_command];
			}
			// Unknown names map to NONE instead of throwing.
			return SCRIPT_COMMAND.NONE;
		}

		public static string GetConditionText(ConditionData a_data, string a_extra_text)
		{
			string l_text = string.Empty;
			// Builds display text from the condition code. The cases that name a character,
			// costume, scenario, item or league take that name from a_extra_text, which the caller
			// supplies. The other cases print _param[0] as stored.
			switch (a_data._condition)
			{
				case CONDITION.TERM:
					// Only TERM reads _param[1]. Both dates are formatted as MM/dd by
					// TimeManager.StringFormat.
					l_text = TimeManager.StringFormat(a_data._param[0], "MM/dd") + "～" +
							 TimeManager.StringFormat(a_data._param[1], "MM/dd") + "にアクセス";
					break;

				case CONDITION.LOGIN_DAY:
					l_text = "登入" + a_data._param[0] + "日達成";
					break;

				case CONDITION.G:
					l_text = "擁有G" + a_data._param[0] + "達成";
					break;

				case CONDITION.TOTAL_SUPPORTER:
					l_text = "累計支持者數" + a_data._param[0] + "達成";
					break;

				case CONDITION.CHARA:
					l_text = "「" + a_extra_text + "」所屬";
					break;

				case CONDITION.CHARA_RARITY:
					// _param[0] is parsed and cast to StdChara.RARITY for the name lookup. A
					// non-numeric value throws FormatException, and a value missing from
					// RARITY_NAME throws KeyNotFoundException.
					l_text = "稀有度" + StdChara.RARITY_NAME[(StdChara.RARITY)int.Parse(a_data._param[0])] + "以上";
					break;

				case CONDITION.CHARA_LV:
					l_text = "Lv" + a_data._param[0] + "以上";
					break;

				case CONDITION.CHARA_FAVOR:
					l_text = "好感度" + a_data._param[0] + "以上";
					break;

				case CONDITION.CHARA_APPEARANCE:
					l_text = "服裝「" + a_extra_text + "」解鎖";
					break;

				case CONDITION.SCENARIO:
					l_text = "劇情「" + a_extra_text + "」解鎖";
					break;

				case CONDITION.COMPANY_LV:
					l_text = "公司Lv" + a_data._param[0] + "以上";
					break;

				case CONDITION.STADIUM_LV:
					l_text = "體育場Lv" + a_data._param[0] + "以上";
					break;

				case CONDITION.CLUBHOUSE_LV:
					l_text = "俱樂部會所Lv" + a_data._param[0] + "以上";
					break;

				case CONDITION.ITEM_NUM:
					l_text = "道具「" + a_extra_text + "」" + a_data._param[0] + "個以上";
					break;

				case CONDITION.LEAGUE_DOMINATION:
					l_text = "聯盟「" + a_extra_text + "」稱霸";
					break;

				case CONDITION.LEAGUE_WIN:
					l_text = "聯盟獲勝" + a_data._param[0] + "回以上";
					break;

				case CONDITION.LEAGUE_LOSE:
					l_text = "聯盟落敗" + a_data._param[0] + "回以上";
					break;

				case CONDITION.LEAGUE_DRAW:
					l_text = "聯盟踢和" + a_data._param[0] + "回以上";
					break;

				case CONDITION.EXHIBITION_WIN:
					l_text = "表演賽獲勝" + a_data._param[0] + "回以上";
					break;

				case CONDITION.EXHIBITION_LOSE:
					l_text = "表演賽落敗" + a_data._param[0] + "回以上";
					break;

				case CONDITION.EXHIBITION_DRAW:
					l_text = "表演賽踢和" + a_data._param[0] + "回以上";
					break;

				case CONDITION.TOUR_NUM:
					l_text = "遠征" + a_data._param[0] + "回以上";
					break;

				case CONDITION.PLAYER_NUM:
					l_text = "選手獲得數" + a_data._param[0] + "人以上";
					break;

				case CONDITION.STAFF_NUM:
					l_text = "工作人員獲得數" + a_data._param[0] + "人以上";
					break;
			}
			// NONE, and any code without a case, give an empty string.
			return l_text;
		}

		/// <summary>
		/// シーン遷移を行う
		/// </summary>
		/// <param name="a_adv_id">ADVスクリプトのID</param>
		/// <param name="a_scene">遷移先シーン名</param>
		/// <param name="a_interval">フェードアウト待ち時間</param>
		/// <param name="a_interval_out">フェードイン待ち時間</param>
		public static void LoadLevel(string a_adv_id, string a_scene, float a_interval = 0.2f, float a_interval_out = -0.2f)
		{
			// The id is stored before the load is requested, because static fields survive the
			// scene change and carry the request to the scenario scene.
			_adv_id = a_adv_id;
			// A null scene keeps whatever _next_scene already held.
			if (a_scene != null)
			{
				_next_scene = a_scene;
			}
			// The load target is always adv_scenario, and a_scene only goes into _next_scene.
			// a_interval and a_interval_out are passed on as given.
			SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel("adv_scenario", a_interval, a_interval_out);
		}

		public static string CheckScenario(string scene)
		{
			return scene;
		}
    }
}
