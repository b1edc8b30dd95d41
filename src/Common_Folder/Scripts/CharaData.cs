/*
 * Holds character records and their profile data, both built from parsed JSON dictionaries. The
 * CharaMasterData constructor maps named stat keys into _param and _max_param, keyed by
 * StdChara.PARAM_TYPE. GetSpecialParam gathers per-event, per-type values from EventCharaDataMgr,
 * filtered by optional event and type lists. GetSpecialTotalParam turns the first active event
 * that carries the event-point bonus type into an offset, capped bonus. CharaProfData copies known
 * profile keys and ignores all others.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GameLib {
	/// <summary>
	/// キャラクターマスタデータ
	/// </summary>
	public class CharaMasterData {
		public int 					_chara_id;				//　キャラクターID
		public string 				_name;					//　名前
		public string 				_furigana;				//　ふりがな
		public string 				_ruby;					//　ルビ
		public int 					_rarity;				//　レアリティ
		public int 					_rank;					//　ランク
		public int 					_type;					//　オーラタイプ
		/// <summary>
		/// Only stats present in the source get an entry, so readers need ContainsKey before
		/// indexing.
		/// </summary>
		public Dictionary<int, int> _param = new Dictionary<int, int>();//　パラメータ
		public Dictionary<int, int> _max_param = new Dictionary<int, int>();//　最大パラメータ
		public string 				_good_item;				//　好きなアイテム
		public string 				_hate_item;				//　嫌いなアイテム
		public int 					_job_id;				//　ジョブid
		public string 				_release_date;			//　解禁開始日
		public int 					_venus_skill_id;		//　ヴィーナスボール専用スキルID
		/// <summary>
		/// Stays 1 when the source has no rotate_flg key.
		/// </summary>
		public int 					_rotate_flg = 1;		//　回転させるフラグ

		/// <summary>
		/// デフォルトコンストラクタ
		/// </summary>
		public CharaMasterData() {
			// -1 marks an empty record. The JSON constructor does not set it, so a source without
			// chara_id gives 0.
			this._chara_id = -1;
			this._name = string.Empty;
			this._furigana = string.Empty;
			this._ruby = string.Empty;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="a_src">jsonから</param>
		public CharaMasterData(object a_src) {
			// a_src must be a Dictionary<string, object>. Otherwise t_data is null and the first
			// ContainsKey throws. The (int) casts need a boxed int: a boxed long or double throws
			// InvalidCastException. Missing keys leave strings null and ints 0.
			Dictionary<string, object> t_data = a_src as Dictionary<string, object>;

			if (t_data.ContainsKey("chara_id")) {
				this._chara_id = (int)t_data["chara_id"];
			}
			if (t_data.ContainsKey("name")) {
				this._name = t_data["name"].ToString();
			}
			if (t_data.ContainsKey("furigana")) {
				this._furigana = t_data["furigana"].ToString();
			}
			if (t_data.ContainsKey("ruby")) {
				this._ruby = t_data["ruby"].ToString();
			}
			if (t_data.ContainsKey("rarity")) {
				this._rarity = (int)t_data["rarity"];
			}
			if (t_data.ContainsKey("rank")) {
				this._rank = (int)t_data["rank"];
			}
			if (t_data.ContainsKey("type")) {
				this._type = (int)t_data["type"];
			}
			if (t_data.ContainsKey("shoot")) {
				this._param[(int)StdChara.PARAM_TYPE.PARAM_SHOOT] = (int)t_data["shoot"];
			}
			if (t_data.ContainsKey("dribble")) {
				this._param[(int)StdChara.PARAM_TYPE.PARAM_DRIBBLE] = (int)t_data["dribble"];
			}
			if (t_data.ContainsKey("pass")) {
				this._param[(int)StdChara.PARAM_TYPE.PARAM_PASS] = (int)t_data["pass"];
			}
			if (t_data.ContainsKey("technic")) {
				this._param[(int)StdChara.PARAM_TYPE.PARAM_TECHNIC] = (int)t_data["technic"];
			}
			if (t_data.ContainsKey("stamina")) {
				this._param[(int)StdChara.PARAM_TYPE.PARAM_STAMINA] = (int)t_data["stamina"];
			}
			if (t_data.ContainsKey("recovery")) {
				this._param[(int)StdChara.PARAM_TYPE.PARAM_RECOVERY] = (int)t_data["recovery"];
			}
			if (t_data.ContainsKey("company")) {
				this._param[(int)StdChara.PARAM_TYPE.PARAM_COMPANY] = (int)t_data["company"];
			}
			if (t_data.ContainsKey("stadium")) {
				this._param[(int)StdChara.PARAM_TYPE.PARAM_STADIUM] = (int)t_data["stadium"];
			}
			if (t_data.ContainsKey("clubhouse")) {
				this._param[(int)StdChara.PARAM_TYPE.PARAM_CLUBHOUSE] = (int)t_data["clubhouse"];
			}
			// Only four of the nine base stats have max counterparts.
			if (t_data.ContainsKey("max_shoot")) {
				this._max_param[(int)StdChara.PARAM_TYPE.PARAM_SHOOT] = (int)t_data["max_shoot"];
			}
			if (t_data.ContainsKey("max_dribble")) {
				this._max_param[(int)StdChara.PARAM_TYPE.PARAM_DRIBBLE] = (int)t_data["max_dribble"];
			}
			if (t_data.ContainsKey("max_pass")) {
				this._max_param[(int)StdChara.PARAM_TYPE.PARAM_PASS] = (int)t_data["max_pass"];
			}
			if (t_data.ContainsKey("max_technic")) {
				this._max_param[(int)StdChara.PARAM_TYPE.PARAM_TECHNIC] = (int)t_data["max_technic"];
			}
			if (t_data.ContainsKey("good_item")) {
				this._good_item = t_data["good_item"].ToString();
			}
			if (t_data.ContainsKey("hate_item")) {
				this._hate_item = t_data["hate_item"].ToString();
			}
			if (t_data.ContainsKey("job_id")) {
				this._job_id = (int)t_data["job_id"];
			}
			if (t_data.ContainsKey("release_date")) {
				this._release_date = t_data["release_date"].ToString();
			}
			if (t_data.ContainsKey("venus_skill_id")) {
				// These two go through ToString and int.Parse, so string or any numeric values are
				// accepted, unlike the direct casts above.
				this._venus_skill_id = int.Parse(t_data["venus_skill_id"].ToString());
			}
			if (t_data.ContainsKey("rotate_flg")) {
				this._rotate_flg = int.Parse(t_data["rotate_flg"].ToString());
			}
		}

		/// <summary>
		/// 特別編成の能力を取得
		/// </summary>
		/// <returns>特別編成できる能力 key:event_id, value:<key:type, value:param></returns>
		protected Dictionary<int, Dictionary<int, int> > GetSpecialParam(
			StdChara.RARITY     a_rarity	= StdChara.RARITY.NONE,
			List<int>           a_event_id	= null,
			List<int>           a_type		= null,
			int					a_pose		= 0,
			int					a_costume	= 0) {

			Dictionary<int, Dictionary<int, int>> t_ret = new Dictionary<int, Dictionary<int, int>>();
			Dictionary<int, Dictionary<int, EventCharaData>> t_special_param = EventCharaDataMgr.GetInstance().GetEventCharaDataAry(this._chara_id, a_pose, a_costume, false);
			// A null a_event_id keeps every event, and a null a_type keeps every type.
			foreach(int evnet_id in t_special_param.Keys) {
				if (a_event_id != null && !a_event_id.Contains(evnet_id)) continue;

				// An event that passes the filter gets an entry even when all of its types are
				// filtered out, leaving an empty inner dictionary.
				t_ret.Add(evnet_id, new Dictionary<int, int>());
				foreach(int type in t_special_param[evnet_id].Keys) {
					if (a_type != null && !a_type.Contains(type)) continue;

					// Each value is resolved for the requested rarity by the event data's
					// GetParam.
					t_ret[evnet_id].Add(type, t_special_param[evnet_id][type].GetParam(a_rarity));
				}
			}

			return t_ret;
		}

		/// <summary>
		/// 特別編成の合計値取得
		/// </summary>
		/// <param name="a_rarity"></param>
		/// <param name="a_event_id"></param>
		/// <param name="a_type"></param>
		/// <returns></returns>
		public int GetSpecialTotalParam(
			StdChara.RARITY     a_rarity	= StdChara.RARITY.NONE,
			List<int>           a_event_id	= null,
			List<int>           a_type		= null,
			int					a_pose		= 0,
			int					a_costume	= 0) {

			int t_total = 0;

			Dictionary<int, Dictionary<int, int>> t_special_param = GetSpecialParam(
				a_rarity,
				a_event_id,
				a_type,
				a_pose,
				a_costume
			);
			foreach (int evnet_id in t_special_param.Keys) {
				// Events with no event data, or not active at the current time, are skipped.
				EventDataMgr.OneEventData t_event_data = Singleton<EventDataMgr>.GetInstance().GetEventData(evnet_id);
				if(t_event_data == null) continue;
				//　開催中のイベントか？
				if(!t_event_data.IsActiveEvent(TimeManager.GetNowDateTime(false))) continue;

				// The bonus type is read from the constant table and parsed with int.Parse, which
				// throws if the value is not an integer.
				int ev_bonus_param_type = int.Parse(Def.GetConstData(Def.CHARA_SPECIAL_TYPE_EVENT_PT));

				//　イベントポイントボーナスを持っているか
				if (!t_special_param[evnet_id].ContainsKey(ev_bonus_param_type)) continue;

				t_total += t_special_param[evnet_id][ev_bonus_param_type];

				//　パーフェクトボールが選手交流登録時に加算されるので、勝利時の加算ポイントは100から減算する
				//　※ヴィーナスボールの仕様は別であることから別処理
				t_total = (t_total > 100) ? t_total - 100 : 0;

				//　キャップ値を超えないよう調整
				t_total = Mathf.Min(t_total, 999);
				// Only the first qualifying event counts. Which one that is depends on the
				// enumeration order of the dictionary's keys.
				break;
			}

			// Returns 0 when no active event carries the bonus type.
			return t_total;
		}
	}

	/// <summary>
	/// プロフィール情報
	/// </summary>
	public class CharaProfData {
		public int _chara_id;
		public string _nickname;
		public string _age;
		public string _hight;
		public string _weight;
		public string _size;
		public string _birthday;
		public string _blood;
		public string _birthplace;
		public string _hobby;
		public string _comment;
		public string _voice_actor;

		public CharaProfData(object a_src) {
			// Keys outside the switch are ignored, and absent keys leave fields null or 0. A
			// non-dictionary a_src makes t_data null, so the loop throws.
			Dictionary<string, object> t_data = a_src as Dictionary<string, object>;
			foreach(string aKey in t_data.Keys){
				switch(aKey){
				case "chara_id":_chara_id = (int)t_data[aKey];break;
				case "nickname":_nickname = t_data[aKey].ToString();break;
				case "age":_age = t_data[aKey].ToString();break;
				case "hight":_hight = t_data[aKey].ToString();break;
				case "weight":_weight = t_data[aKey].ToString();break;
				case "size":_size = t_data[aKey].ToString();break;
				case "birthday":_birthday = t_data[aKey].ToString();break;
				case "blood":_blood = t_data[aKey].ToString();break;
				case "birthplace":_birthplace = t_data[aKey].ToString();break;
				case "hobby":_hobby = t_data[aKey].ToString();break;
				case "comment":_comment = t_data[aKey].ToString();break;
				case "voice_actor":_voice_actor = t_data[aKey].ToString();break;
				}
			}
		}
	}
}
