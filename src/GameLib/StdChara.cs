/*
 * Collects shared character logic: enums and display-name tables, static fields that carry the
 * chosen character and tab between scenes, and packing of IDs into chara_id/pose/costume. It also
 * holds level and rank math over GameMgr's growth tables, condition bands and list sorting.
 * CharaDataEx builds a user's character from server data layered over master data, summing base,
 * training, learned-skill and outfit-skill values into each parameter. LoadLevel writes the static
 * fields and then fades to the chara scene.
 */
global using StdChara = GameLib.StdChara;

using UnityEngine;
using System;
using System.Collections.Generic;

namespace GameLib {
	/// <summary>
	/// キャラクター共通処理
	/// </summary>
	public static class StdChara {
		#region 定義
		/// <summary>
		/// 表情
		/// </summary>
		public enum FACE {
			NONE = -1,
			BASIC,			// 基本
			JOY,			// 喜
			ANGRY,			// 怒
			SORROW,			// 哀
			FUN,			// 楽
			SURPRISE,		// 驚
			THINK,			// 考
			EX_1,
			EX_2,
			EX_3,
			EX_4,
		};

		/// <summary>
		/// レアリティ
		/// </summary>
		public enum RARITY {
			/// <summary>
			/// ROOKIE starts at 1 after NONE 0 and the values are consecutive up to S_VENUS (7).
			/// GetNextRarityExp loops over this range, and IsRankUp steps to the next rarity with
			/// +1.
			/// </summary>
			NONE = 0,
			ROOKIE,
			ELITE,
			GENIUS,
			FANTASISTA,
			LEGEND,
			VENUS,
			S_VENUS,
		};

		/// <summary>
		/// キャラ種別
		/// </summary>
		public enum CHARA_TYPE {
			NONE = 0,
			PLAYER,			// 選手
		};

		/// <summary>
		/// ランクアップ結果
		/// </summary>
		public enum AWAKE_RESULT {
			NONE = 0,		// 上がらない
			RANK_UP,		// ランクアップ
			RARITY_UP,		// レアリティアップ
		};

		/// <summary>
		/// コンディション
		/// </summary>
		public enum CONDITION {
			/// <summary>
			/// Bands are ordered from worst to best, matching the thresholds in GetCondition.
			/// </summary>
			RED = 0,
			ORANGE,
			YELLOW,
			NORMAL,
			SILVER,
			GOLD,
		};

		/// <summary>
		/// ポジション（0:FW～3:GK、ベンチはNONE）
		/// </summary>
		public enum POSITION {
			/// <summary>
			/// NONE is -1 so that FW to GK map to 0 to 3; PresetAffiliation blanks the text for -1.
			/// </summary>
			NONE = -1,
			FW,
			MF,
			DF,
			GK,
		};

		/// <summary>
		/// パラメータ種別
		/// </summary>
		public enum PARAM_TYPE {
			/// <summary>
			/// This order must match PARAM_KEY, since a PARAM_TYPE value is used as an index into
			/// it; PARAM_MAX (9) equals the key count.
			/// </summary>
			PARAM_SHOOT = 0,	// シュート
			PARAM_DRIBBLE,		// ドリブル
			PARAM_PASS,			// パス
			PARAM_TECHNIC,		// テクニック
			PARAM_STAMINA,		// スタミナ
			PARAM_RECOVERY,		// 回復
			PARAM_COMPANY,		// 会社
			PARAM_STADIUM,		// スタジアム
			PARAM_CLUBHOUSE,	// クラブハウス
			PARAM_MAX,
		};

		/// <summary>
		/// 総合力表示用パラメータ
		/// </summary>
		public enum PARAM {
			MAX_HP = 0,
			ATIME,
			GUARD,
			STEAL,
		};

		/// <summary>
		/// 所属
		/// </summary>
		public enum AFFILIATION {
			NONE = 0,
			EXPEDITION,		// 遠征
			LABORATORY,		// 研究所
			PLANT,			// 工場
		};

		/// <summary>
		/// 選択できない理由
		/// </summary>
		public enum SORT_NOT_SELECT {
			NONE = 0,
			FULL_NUM,		// 人数上限
			INJURY,			// 怪我
		};

		/// <summary>
		/// ソート種別
		/// </summary>
		public enum SORT {
			NONE = -1,
			GET_TIME_ASC,
			GET_TIME_DESC,
			LV_ASC,
			LV_DESC,
			RARITY_ASC,
			RARITY_DESC,
			FAVORITE_ASC,
			FAVORITE_DESC,
		};

		/// <summary>
		/// フィルタ種別
		/// </summary>
		public enum FILTER {
			NONE = -1,
			ALL,
		};

		/// <summary>
		/// レアリティ名
		/// </summary>
		public static Dictionary<RARITY, string> RARITY_NAME = new Dictionary<RARITY, string>() {
			{RARITY.ROOKIE,		"ROOKIE"},
			{RARITY.ELITE,		"ELITE"},
			{RARITY.GENIUS,		"GENIUS"},
			{RARITY.FANTASISTA,	"FANTASISTA"},
			{RARITY.LEGEND,		"LEGEND"},
			{RARITY.VENUS,		"VENUS"},
			{RARITY.S_VENUS,	"S VENUS"},
		};

		/// <summary>
		/// ソート名
		/// </summary>
		public static Dictionary<SORT, string> SORT_NAME = new Dictionary<SORT, string>() {
			{SORT.NONE,				"無"},
			{SORT.GET_TIME_ASC,		"獲得順序[舊]"},
			{SORT.GET_TIME_DESC,	"獲得順序[新]"},
			{SORT.LV_ASC,			"等級[▲]"},
			{SORT.LV_DESC,			"等級[▼]"},
			{SORT.RARITY_ASC,		"稀有度[▲]"},
			{SORT.RARITY_DESC,		"稀有度[▼]"},
			{SORT.FAVORITE_ASC,		"喜愛[▲]"},
			{SORT.FAVORITE_DESC,	"喜愛[▼]"},
		};
		#endregion

		#region シーン間の受け渡し
		/// <summary>
		/// These statics carry a choice into the next scene. They keep their value until
		/// overwritten, so a value from an earlier visit remains unless reset.
		/// </summary>
		public static int _man_id = -1;									// 表示するキャラ
		public static ItemManager.CATEGORY _present_category = ItemManager.CATEGORY.NONE;	// 贈り物の絞り込み
		public static FILTER _list_filter = FILTER.ALL;					// 一覧のフィルタ
		/// <summary>
		/// A value of 0 or more makes PlayersbookManager open that character's detail at start; -1
		/// opens the list only.
		/// </summary>
		public static int _playersbook_chara_id = -1;					// 選手図鑑で選択するキャラ
		public static Chara.CharaMenu.MENU _select_menu = Chara.CharaMenu.MENU.STATUS;	// 開くタブ

		/// <summary>
		/// キャラ画面へ(表示するキャラとタブを決めて遷移)
		/// </summary>
		public static void LoadLevel(int a_man_id, Chara.CharaMenu.MENU a_menu, float a_fade_in = 0.2f, float a_fade_out = -0.2f) {
			_man_id = a_man_id;
			_select_menu = a_menu;
			FadeManager.Instance.LoadLevel("chara", a_fade_in, a_fade_out);
		}
		#endregion

		#region キャラID
		/// <summary>
		/// キャラID(chara_id,pose,costume)を分解
		/// </summary>
		/// <param name="a_id">chara_id(4桁)+pose(2桁)+costume(2桁)、またはchara_idのみ</param>
		public static Dictionary<string, int> CharaFormat(int a_id) {
			Dictionary<string, int> ret = new Dictionary<string, int>();
			// Below 10000 the value is a bare chara_id, with pose and costume 0.
			if(a_id < 10000) {
				ret["chara_id"] = a_id;
				ret["pose"] = 0;
				ret["costume"] = 0;
			} else {
				// Example: 10230102 splits into chara_id 1023, pose 1 and costume 2.
				ret["chara_id"] = a_id / 10000;
				ret["pose"] = (a_id / 100) % 100;
				ret["costume"] = a_id % 100;
			}
			return ret;
		}

		/// <summary>
		/// 着せ替えID(pose,costume)
		/// </summary>
		public static string CharaFormat(int a_pose, int a_costume) {
			// Zero-pads each value to two digits: pose 1 and costume 2 give "0102". Pose and
			// costume are expected in 0–99 to keep the four-character form.
			return string.Format("{0:D2}{1:D2}", a_pose, a_costume);
		}

		/// <summary>
		/// キャラID(chara_id,pose,costume)
		/// </summary>
		public static string CharaFormat(int a_chara_id, int a_pose, int a_costume) {
			// chara_id 1023, pose 1 and costume 2 give "10230102", the form that CharaFormat(int)
			// splits back.
			return string.Format("{0:D4}{1}", a_chara_id, CharaFormat(a_pose, a_costume));
		}

		/// <summary>
		/// 着せ替えIDを分解
		/// </summary>
		public static Dictionary<string, int> CharaAppearance(string a_appearance) {
			Dictionary<string, int> ret = new Dictionary<string, int>();
			// Expects at least four characters: "0102" gives pose 1 and costume 2, and a shorter
			// string throws.
			ret["pose"] = int.Parse(a_appearance.Substring(0, 2));
			ret["costume"] = int.Parse(a_appearance.Substring(2, 2));
			return ret;
		}

		/// <summary>
		/// キャラ種別
		/// </summary>
		public static CHARA_TYPE GetCharaType(int a_chara_id) {
			// Any ID form works, since it is reduced to the bare chara_id first. A character is
			// PLAYER only if the master has it.
			return GameMgr.GetInstance().GetCharaMasterData(CharaFormat(a_chara_id)["chara_id"]) != null ? CHARA_TYPE.PLAYER : CHARA_TYPE.NONE;
		}
		#endregion

		#region 経験値
		/// <summary>
		/// 指定Lvになるのに必要な累計経験値
		/// </summary>
		public static int GetvExpBase(int a_lv) {
			GrowData data = GameMgr.GetInstance().GetCharaGrowData(a_lv);
			// A level with no growth data counts as 0 experience.
			return data != null ? data._exp : 0;
		}

		/// <summary>
		/// 次のLvに必要な累計経験値(最大Lvなら最大Lvの値)
		/// </summary>
		public static int GetNextExpBase(int a_lv, int a_max_lv) {
			// At or past the cap, the cap's own total is returned instead of looking beyond it.
			if(a_lv >= a_max_lv) {
				return GetvExpBase(a_max_lv);
			}
			return GetvExpBase(a_lv + 1);
		}

		/// <summary>
		/// 累計経験値からLv
		/// </summary>
		public static int GetLvExp(int a_exp, int a_max_lv) {
			int lv = 1;
			// Climbs from level 1 while the next level is under the cap, exists in the growth
			// table and has its total reached. Example: totals 0, 100 and 250 for levels 1–3 with
			// exp 180 and cap 10 give level 2.
			while(lv < a_max_lv && GameMgr.GetInstance().GetCharaGrowData(lv + 1) != null && GetvExpBase(lv + 1) <= a_exp) {
				++lv;
			}
			return lv;
		}

		/// <summary>
		/// 次のLvまでの経験値
		/// </summary>
		public static int GetNextExp(CharaDataEx a_chara_data) {
			// Clamped at 0, so surplus experience never shows as a negative amount.
			return Mathf.Max(0, GetNextExpBase(a_chara_data._lv, a_chara_data._max_lv) - a_chara_data._exp);
		}

		/// <summary>
		/// 次のランクまでのランク経験値(なければ-1)
		/// </summary>
		public static int GetNextRarityExp(int a_rank_exp) {
			int next = -1;
			// Scans every rank of every rarity, ending each rarity at its first missing rank, for
			// the smallest total above a_rank_exp. Example: with totals 100, 300 and 600 and
			// a_rank_exp 250, the smallest is 300, so 50 is returned. If no total is above
			// a_rank_exp, -1 is returned.
			for(int rarity = (int)RARITY.ROOKIE; rarity <= (int)RARITY.S_VENUS; ++rarity) {
				for(int rank = 1; ; ++rank) {
					RarityData data = GameMgr.GetInstance().GetGrowRarityData(rarity, rank);
					if(data == null) {
						break;
					}
					if(data._exp > a_rank_exp && (next == -1 || data._exp < next)) {
						next = data._exp;
					}
				}
			}
			return next == -1 ? -1 : next - a_rank_exp;
		}

		/// <summary>
		/// ランクアップできるか
		/// </summary>
		public static AWAKE_RESULT IsRankUp(RARITY a_rarity, int a_rank, int a_add) {
			// A rank a_add steps up within the same rarity is checked first; otherwise, if the
			// next rarity has a rank 1, the result is a rarity up.
			if(GameMgr.GetInstance().GetGrowRarityData((int)a_rarity, a_rank + a_add) != null) {
				return AWAKE_RESULT.RANK_UP;
			}
			if(GameMgr.GetInstance().GetGrowRarityData((int)a_rarity + 1, 1) != null) {
				return AWAKE_RESULT.RARITY_UP;
			}
			return AWAKE_RESULT.NONE;
		}
		#endregion

		#region コンディション
		/// <summary>
		/// コンディション値から段階
		/// (最大値に対する割合で6段階に分ける)
		/// </summary>
		public static CONDITION GetCondition(int a_condition) {
			// The maximum is read from the constant table as a string and parsed on every call; a
			// non-numeric value throws.
			int max = int.Parse(Def.GetConstData(Def.MAX_CHARA_CONDITION_TIME));
			if(a_condition >= max) return CONDITION.GOLD;
			// Takes an integer percent of the maximum. With max 1000, 650 gives 65, which is
			// NORMAL, and 1000 or more is GOLD. A non-positive maximum gives rate 0, so values
			// below it are RED.
			int rate = max > 0 ? a_condition * 100 / max : 0;
			if(rate >= 80) return CONDITION.SILVER;
			if(rate >= 60) return CONDITION.NORMAL;
			if(rate >= 40) return CONDITION.YELLOW;
			if(rate >= 20) return CONDITION.ORANGE;
			return CONDITION.RED;
		}
		#endregion

		#region ソート
		/// <summary>
		/// キャラをソートしてman_idの一覧を返す
		/// </summary>
		public static int[] SortCharaData(SORT a_sort, FILTER a_filter, Dictionary<int, CharaDataEx> a_chara_data) {
			return SortCharaData(a_sort, a_filter, -1, a_chara_data);
		}

		/// <summary>
		/// キャラをソートしてman_idの一覧を返す(寮指定)
		/// </summary>
		public static int[] SortCharaData(SORT a_sort, FILTER a_filter, int a_house, Dictionary<int, CharaDataEx> a_chara_data) {
			// A null dictionary means all of the user's characters from GameMgr.
			if(a_chara_data == null) {
				a_chara_data = GameMgr.GetInstance().GetCharaDataArray();
			}
			List<CharaDataEx> list = new List<CharaDataEx>();
			foreach(CharaDataEx data in a_chara_data.Values) {
				// a_house -1 keeps every house; any other value keeps only characters with that
				// _house_id.
				if(a_house != -1 && data._house_id != a_house) {
					continue;
				}
				list.Add(data);
			}
			// Only the listed cases set ret. NONE, GET_TIME_ASC and any other value leave it 0, so
			// the order falls to the ascending man_id tie-break.
			list.Sort((CharaDataEx a, CharaDataEx b) => {
				int ret = 0;
				switch(a_sort) {
				case SORT.LV_ASC:			ret = a._lv - b._lv;				break;
				case SORT.LV_DESC:			ret = b._lv - a._lv;				break;
				// Rarity counts 100 per step so that rank breaks ties: rarity 3 rank 5 scores 305,
				// above rarity 2 rank 99 at 299.
				case SORT.RARITY_ASC:		ret = a._rarity * 100 + a._rank - (b._rarity * 100 + b._rank);	break;
				case SORT.RARITY_DESC:		ret = b._rarity * 100 + b._rank - (a._rarity * 100 + a._rank);	break;
				case SORT.FAVORITE_ASC:		ret = a._favorite - b._favorite;	break;
				case SORT.FAVORITE_DESC:	ret = b._favorite - a._favorite;	break;
				case SORT.GET_TIME_DESC:	ret = b._man_id - a._man_id;		break;
				}
				// 同じなら獲得順
				return ret != 0 ? ret : a._man_id - b._man_id;
			});
			return list.ConvertAll(x => x._man_id).ToArray();
		}
		#endregion

		/// <summary>
		/// 成長データ(Lvごと)
		/// </summary>
		public class GrowData {
			public int _lv;											// Lv
			public int _exp;										// このLvに必要な累計経験値
			public Dictionary<int, int> _add_param = new Dictionary<int, int>();	// このLvで上がるパラメータ

			public GrowData(Dictionary<string, object> a_src) {
				_lv = int.Parse(a_src["lv"].ToString());
				_exp = int.Parse(a_src["exp"].ToString());
				// Only parameter keys present in the row are stored, indexed in PARAM_TYPE order;
				// an absent key gets no entry rather than 0.
				for(int i = 0; i < PARAM_KEY.Length; ++i) {
					if(a_src.ContainsKey(PARAM_KEY[i])) {
						_add_param[i] = int.Parse(a_src[PARAM_KEY[i]].ToString());
					}
				}
			}
		}

		/// <summary>
		/// 種別データ(ポジション適性)
		/// </summary>
		public class TypeData {
			public int _type_revision_id;							// 種別ID
			public Dictionary<string, int> _proper = new Dictionary<string, int>();	// 適性 "position1"～

			public TypeData(Dictionary<string, object> a_src) {
				_type_revision_id = int.Parse(a_src["type_revision_id"].ToString());
				// Every key starting with "position" is stored as an aptitude value, so the number
				// of positions is not fixed here.
				foreach(string key in a_src.Keys) {
					if(key.StartsWith("position")) {
						_proper[key] = int.Parse(a_src[key].ToString());
					}
				}
			}
		}

		/// <summary>
		/// 着せ替えデータ
		/// </summary>
		public class AppearanceData {
			/// <summary>
			/// 着せ替えのステージ
			/// </summary>
			public class StageData {
				public string _adv_id;
			}

			public int _chara_id;
			public int _pose;
			public int _costume;
			public string _name = string.Empty;					// 衣装名
			public int _favor;										// 好感度
			public int _max_favor;									// 好感度最大
			public int _skill_id = -1;								// シグニチャースキル
			public SkillData _skill_data;
			public int _lock;
			public List<StageData> _stage_data = new List<StageData>();
			protected int _uniform_id;

			/// <summary>
			/// chara_id, pose and costume are required. Every other field keeps its default when
			/// missing; for example, _skill_id stays -1.
			/// </summary>
			public AppearanceData(Dictionary<string, object> a_src) {
				_chara_id = int.Parse(a_src["chara_id"].ToString());
				_pose = int.Parse(a_src["pose"].ToString());
				_costume = int.Parse(a_src["costume"].ToString());
				if(a_src.ContainsKey("name")) _name = a_src["name"].ToString();
				if(a_src.ContainsKey("favor")) _favor = int.Parse(a_src["favor"].ToString());
				if(a_src.ContainsKey("max_favor")) _max_favor = int.Parse(a_src["max_favor"].ToString());
				if(a_src.ContainsKey("skill_id")) _skill_id = int.Parse(a_src["skill_id"].ToString());
				if(a_src.ContainsKey("lock")) _lock = int.Parse(a_src["lock"].ToString());
				if(a_src.ContainsKey("uniform_id")) _uniform_id = int.Parse(a_src["uniform_id"].ToString());
				if(a_src.ContainsKey("stage_data")) {
					// stage_data is a '|'-separated list of adv IDs; empty pieces, such as one
					// left by a trailing '|', are skipped.
					foreach(string adv_id in a_src["stage_data"].ToString().Split('|')) {
						if(adv_id != string.Empty) _stage_data.Add(new StageData(){_adv_id = adv_id});
					}
				}
			}

			/// <summary>
			/// 着せ替えID
			/// </summary>
			public string Appearance {
				get { return CharaFormat(_pose, _costume); }
			}

			public int GetUniformId() {
				return _uniform_id;
			}

			public void SetUniformId(int a_uniform_id) {
				_uniform_id = a_uniform_id;
			}

			/// <summary>
			/// MemberwiseClone gives a shallow copy. _stage_data and _skill_data stay shared with
			/// the original, while value fields such as _favor and _lock are independent.
			/// </summary>
			public AppearanceData Clone() {
				return (AppearanceData)MemberwiseClone();
			}
		}

		/// <summary>
		/// パラメータのキー(PARAM_TYPE順)
		/// </summary>
		static readonly string[] PARAM_KEY = {"shoot", "dribble", "pass", "technic", "stamina", "recovery", "company", "stadium", "clubhouse"};

		/// <summary>
		/// ユーザーのキャラデータ(マスタ＋育成状態)
		/// </summary>
		public class CharaDataEx : CharaData {
			/// <summary>
			/// スキル装備の可否
			/// </summary>
			public enum EQUIP {
				POSSIBLE,				// 装備できる
				IMPOSSIBLE_SAME,		// 同じスキルを装備中
				IMPOSSIBLE_RARITY,		// レアリティが足りない
			};

			public int _man_id = -1;			// 所持キャラID
			public int _user_id;				// 所持ユーザー
			public int _lv = 1;
			public int _max_lv = 1;
			public int _exp;					// 累計経験値
			public int _rank_exp;				// 累計ランク経験値
			public int _captain;
			public int _rental;					// レンタルに出している
			public int _favorite;				// お気に入り
			public int _affiliation;			// 所属(AFFILIATION)
			public int _affiliation_position = -1;
			public int _affiliation_position_index = -1;
			public int _expedition_join;
			public int _house_id;
			public int _new_scenario_num;
			public int _offense;
			public int _defense;
			protected int _injury;
			protected string _injury_time = string.Empty;
			protected int _condition;
			protected string _condition_time = string.Empty;
			protected int _league_man_id = -1;	// 試合中の番号

			public Dictionary<int, int> _base_param = new Dictionary<int, int>();		// 基礎値
			public Dictionary<int, int> _training_param = new Dictionary<int, int>();	// 特訓で上がった分
			public Dictionary<int, int> _skill_param = new Dictionary<int, int>();		// 習得スキル分
			public Dictionary<int, int> _appearance_param = new Dictionary<int, int>();	// 着せ替え(メモリ)スキル分

			public Dictionary<string, AppearanceData> _appearance_data = new Dictionary<string, AppearanceData>();	// 持っている着せ替え
			public AppearanceData _now_appearance_data;
			public List<SkillData> _lern_skill = new List<SkillData>();		// 習得スキル
			public SkillData _venus_skill;
			public TypeData _type_data;
			public CharaDataEx _back_param;	// 更新前のデータ

			/// <summary>
			/// Zeroes every parameter slot and points _back_param at this object, so the previous
			/// data equals the current data.
			/// </summary>
			public CharaDataEx() : base() {
				for(int i = 0; i < (int)PARAM_TYPE.PARAM_MAX; ++i) {
					_param[i] = 0;
					_base_param[i] = 0;
				}
				_back_param = this;
			}

			/// <summary>
			/// サーバーのキャラデータから
			/// (パラメータ＝基礎値＋特訓＋習得スキル＋着せ替えスキル)
			/// </summary>
			public CharaDataEx(Dictionary<string, object> a_src, bool is_league_mode = false) : base(a_src) {
				// Each field falls back to the given default when its key is absent or null;
				// _max_lv defaults to the parsed level.
				_man_id = GetInt(a_src, "man_id", -1);
				_user_id = GetInt(a_src, "user_id", 0);
				_lv = GetInt(a_src, "lv", 1);
				_max_lv = GetInt(a_src, "max_lv", _lv);
				_exp = GetInt(a_src, "exp", 0);
				_rank_exp = GetInt(a_src, "rank_exp", 0);
				_pose = GetInt(a_src, "pose", 0);
				_costume = GetInt(a_src, "costume", 0);
				_captain = GetInt(a_src, "captain", 0);
				_rental = GetInt(a_src, "rental", 0);
				_favorite = GetInt(a_src, "favorite", 0);
				_affiliation = GetInt(a_src, "affiliation", 0);
				_affiliation_position = GetInt(a_src, "affiliation_position", -1);
				_affiliation_position_index = GetInt(a_src, "affiliation_position_index", -1);
				_expedition_join = GetInt(a_src, "expedition_join", 0);
				_house_id = GetInt(a_src, "house_id", 0);
				_new_scenario_num = GetInt(a_src, "new_scenario_num", 0);
				_offense = GetInt(a_src, "offense", 0);
				_defense = GetInt(a_src, "defense", 0);
				_injury = GetInt(a_src, "injury", 0);
				_condition = GetInt(a_src, "condition", 0);
				if(a_src.ContainsKey("injury_time")) _injury_time = a_src["injury_time"].ToString();
				if(a_src.ContainsKey("condition_time")) _condition_time = a_src["condition_time"].ToString();

				// マスタから
				CharaMasterData master = GameMgr.GetInstance().GetCharaMasterData(_chara_id);
				if(master != null) {
					// Master data fills in the name and type only when the server row lacks them,
					// and the parameter caps only when none were parsed. The venus skill ID comes
					// from the master whenever a master exists.
					if(!a_src.ContainsKey("name")) {
						_name = master._name;
						_furigana = master._furigana;
						_ruby = master._ruby;
					}
					if(!a_src.ContainsKey("type")) _type = master._type;
					if(_max_param.Count == 0) _max_param = master._max_param;
					_venus_skill_id = master._venus_skill_id;
				}
				_type_data = GameMgr.GetInstance().GetGrowTypeData(_type);

				// 着せ替え
				if(a_src.ContainsKey("appearance_data")) {
					Dictionary<string, object> appearance = a_src["appearance_data"] as Dictionary<string, object>;
					foreach(string key in appearance.Keys) {
						Dictionary<string, object> user_data = appearance[key] as Dictionary<string, object>;
						AppearanceData data = GameMgr.GetInstance().GetAppearanceData(_chara_id, key);
						// Owned outfits clone the master outfit so that favor and lock stay per
						// character. An outfit with no master data gets a bare record built from
						// its key; for example, "0102" gives pose 1 and costume 2.
						data = data != null ? data.Clone() : new AppearanceData(new Dictionary<string, object>(){{"chara_id", _chara_id}, {"pose", CharaAppearance(key)["pose"]}, {"costume", CharaAppearance(key)["costume"]}});
						data._favor = GetInt(user_data, "favor", 0);
						data._lock = GetInt(user_data, "lock", 0);
						data._skill_data = GameMgr.GetInstance().GetSkillData(data._skill_id);
						_appearance_data[key] = data;
					}
				}
				string now = CharaFormat(_pose, _costume);
				// The current outfit prefers the owned copy, which carries the user's favor, over
				// the master entry; it is null if neither exists.
				_now_appearance_data = _appearance_data.ContainsKey(now) ? _appearance_data[now] : GameMgr.GetInstance().GetAppearanceData(_chara_id, now);

				// スキル
				if(a_src.ContainsKey("lern_skill")) {
					Dictionary<string, object> lern = a_src["lern_skill"] as Dictionary<string, object>;
					foreach(string key in lern.Keys) {
						Dictionary<string, object> skill = lern[key] as Dictionary<string, object>;
						SkillData master_skill = GameMgr.GetInstance().GetSkillData(GetInt(skill, "skill_id", -1));
						// Learned skills clone the master skill so that _man_id and _lern_rarity
						// stay per character; an unknown skill ID gives an empty SkillData.
						SkillData data = master_skill != null ? master_skill.Clone() : new SkillData();
						data._man_id = GetInt(skill, "skill_man_id", -1);
						data._lern_rarity = GetInt(skill, "lern_rarity", -1);
						_lern_skill.Add(data);
					}
				}
				_venus_skill = GameMgr.GetInstance().GetSkillData(_venus_skill_id);

				// パラメータ
				for(int i = 0; i < (int)PARAM_TYPE.PARAM_MAX; ++i) {
					_base_param[i] = GetInt(a_src, PARAM_KEY[i], 0);
					_training_param[i] = GetInt(a_src, "training_" + PARAM_KEY[i], 0);
					_skill_param[i] = 0;
					_appearance_param[i] = 0;
					foreach(SkillData skill in _lern_skill) {
						if(skill.IsPassive && skill._param.ContainsKey(i)) _skill_param[i] += skill._param[i];
					}
					if(_now_appearance_data != null && _now_appearance_data._skill_data != null && _now_appearance_data._skill_data.IsPassive && _now_appearance_data._skill_data._param.ContainsKey(i)) {
						_appearance_param[i] += _now_appearance_data._skill_data._param[i];
					}
					// Each parameter is base + training + learned passive skills holding this
					// index + the current outfit's passive skill. Example: shoot with base 50,
					// training 10, skills 5 and outfit 3 gives 68.
					_param[i] = _base_param[i] + _training_param[i] + _skill_param[i] + _appearance_param[i];
				}

				// 更新前
				_back_param = GameMgr.GetInstance().GetCharaData(_man_id);
				if(_back_param == null) {
					_back_param = this;
				}
			}

			static int GetInt(Dictionary<string, object> a_src, string a_key, int a_default) {
				// A key that is present but null also falls back to the default; a non-numeric
				// value throws FormatException.
				return a_src.ContainsKey(a_key) && a_src[a_key] != null ? int.Parse(a_src[a_key].ToString()) : a_default;
			}

			public int _pass		{ get { return _param[(int)PARAM_TYPE.PARAM_PASS]; } }
			public int _stamina		{ get { return _param[(int)PARAM_TYPE.PARAM_STAMINA]; } }
			public int _company		{ get { return _param[(int)PARAM_TYPE.PARAM_COMPANY]; } }
			public int _stadium		{ get { return _param[(int)PARAM_TYPE.PARAM_STADIUM]; } }
			public int _clubhouse	{ get { return _param[(int)PARAM_TYPE.PARAM_CLUBHOUSE]; } }

			/// <summary>
			/// 好感度(今の着せ替え)
			/// </summary>
			public int favor {
				// Favor follows the current outfit and is 0 when there is none.
				get { return _now_appearance_data != null ? _now_appearance_data._favor : 0; }
			}

			/// <summary>
			/// ポジション適性
			/// </summary>
			public Dictionary<string, int> _proper {
				// Returns a fresh empty dictionary when type data is missing, so writes to that
				// dictionary are lost.
				get { return _type_data != null ? _type_data._proper : new Dictionary<string, int>(); }
			}

			public CHARA_TYPE CharaType {
				get { return GetCharaType(_chara_id); }
			}

			/// <summary>
			/// 他のユーザーから借りたキャラか
			/// </summary>
			public bool IsRental {
				// User ID 0 counts as not rental, and so does the current user's own ID.
				get { return _user_id != 0 && _user_id != UserData.GetUserId(); }
			}

			/// <summary>
			/// ユーザーをまたいで一意なID
			/// </summary>
			public string GetGlobalManId() {
				// For example, user 42 and man 7 give "42_7".
				return _user_id + "_" + _man_id;
			}

			public int GetUniformId() {
				return _now_appearance_data != null ? _now_appearance_data.GetUniformId() : 0;
			}

			public int GetCondition() {
				return _condition;
			}

			public string GetConditionTime() {
				return _condition_time;
			}

			public int GetInjury() {
				return _injury;
			}

			public string GetInjuryTime() {
				return _injury_time;
			}

			/// <summary>
			/// 怪我が治る日時
			/// </summary>
			public DateTime GetInjuryDateTime() {
				return TimeManager.String2DateTime(_injury_time);
			}

			public bool IsInjury() {
				return _injury != 0;
			}

			/// <summary>
			/// 試合中の番号
			/// </summary>
			public void SetLeagueManId(int a_league_man_id) {
				_league_man_id = a_league_man_id;
			}

			public int GetLeagueManId() {
				return _league_man_id;
			}

			/// <summary>
			/// パラメータ上限(今のレアリティとランク)
			/// </summary>
			public int GetParamMax(int a_param) {
				// A growth row for the current rarity and rank sets one cap for every parameter.
				// Only when that row is missing are the per-parameter master caps used, and a
				// missing cap there gives 0.
				RarityData data = GameMgr.GetInstance().GetGrowRarityData(_rarity, _rank);
				if(data != null) {
					return data._max_param;
				}
				return _max_param.ContainsKey(a_param) ? _max_param[a_param] : 0;
			}

			/// <summary>
			/// 特訓で上がった分
			/// </summary>
			public int GetTrainingParam(int a_param) {
				return _training_param.ContainsKey(a_param) ? _training_param[a_param] : 0;
			}

			/// <summary>
			/// 特訓後の値(上限まで)
			/// </summary>
			public int GetBaseParamLimit(int a_param, int a_add) {
				// Example: base 60, training 15 and add 10 with a cap of 80 give 80.
				return Mathf.Min(_base_param[a_param] + GetTrainingParam(a_param) + a_add, GetParamMax(a_param));
			}

			/// <summary>
			/// 上限に達しているか(値の指定がなければ今の値)
			/// </summary>
			public bool IsBaseParamLimit(int a_param, int a_value = -1) {
				// A negative a_value means the current base plus training total is checked.
				if(a_value < 0) {
					a_value = _base_param[a_param] + GetTrainingParam(a_param);
				}
				return a_value >= GetParamMax(a_param);
			}

			/// <summary>
			/// スキルを装備できるか
			/// </summary>
			public EQUIP IsEquipSkill(SkillData a_skill_data) {
				// An already learned skill is checked before rarity, so IMPOSSIBLE_SAME wins when
				// both apply.
				foreach(SkillData skill in _lern_skill) {
					if(skill._skill_id == a_skill_data._skill_id) {
						return EQUIP.IMPOSSIBLE_SAME;
					}
				}
				if(a_skill_data._skill_rarity > _rarity) {
					return EQUIP.IMPOSSIBLE_RARITY;
				}
				return EQUIP.POSSIBLE;
			}

			/// <summary>
			/// 特別編成の合計値(今のレアリティ)
			/// </summary>
			/// <param name="a_use_appearance">今の着せ替えの分を含めるか</param>
			public int GetSpecialTotalParam(List<int> a_event_id = null, List<int> a_type = null, bool a_use_appearance = false) {
				// Without a_use_appearance, the outfit is passed as pose 0 and costume 0.
				return GetSpecialTotalParam((RARITY)_rarity, a_event_id, a_type, a_use_appearance ? _pose : 0, a_use_appearance ? _costume : 0);
			}

			/// <summary>
			/// イベントリーグのキャラスペシャル値
			/// (対象キャラならイベントポイントボーナスの合計)
			/// </summary>
			public int GetCalcCharaSpVal(int a_event_id, LEAGUE_TYPE a_league_type, int a_league_id, int a_division_id) {
				// A character with no special data for this event, league and outfit gets 0;
				// otherwise it gets its special total including the current outfit.
				if(GameMgr.GetInstance().GetEventLeagueCharaSpDataM(a_event_id, a_league_type, a_league_id, a_division_id, _chara_id, _pose, _costume) == null) {
					return 0;
				}
				return GetSpecialTotalParam(null, null, true);
			}
		}

		/// <summary>
		/// キャラデータ(マスタ＋今の衣装)
		/// </summary>
		public class CharaData : CharaMasterData {
			public int _pose;
			public int _costume;

			public CharaData() : base() { }
			public CharaData(object a_src) : base(a_src) { }
		}
	}
}
