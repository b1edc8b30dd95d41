/*
 * Holds the event master data and answers lookups on it. SetData replaces the whole list by
 * building one EventMasterData per value of the incoming dictionary, and records the time of that
 * load. GetData looks an event up by id. GetEventNearTime uses the recorded load time to find the
 * next start date still ahead. The inner class reads one event's record into read-only fields, so
 * entries never change after a load.
 */
using System;
using System.Collections.Generic;

namespace GameLib {
	/// <summary>
	/// イベントマスターデータ.
	/// [master/event]
	/// </summary>
	public class EventMasterDataHolder : Singleton<EventMasterDataHolder> {
		/// <summary> リーグイベント. </summary>
		public const int EVENT_TYPE_LEAGUE = 1;
		/// <summary> エキシビジョン. </summary>
		public const int EVENT_TYPE_EXHIBITION = 2;
		/// <summary> スコアアタック.(VS有り) </summary>
		public const int EVENT_TYPE_SCORE_ATTACK = 3;
		/// <summary> スコアアタック2.(VS無し) </summary>
		public const int EVENT_TYPE_SCORE_ATTACK2 = 4;

		/// <summary>
		/// Replaced as a whole on every SetData call; the outer dictionary keys are not kept, only
		/// the values.
		/// </summary>
		private List<EventMasterData>	_list = new List<EventMasterData>();	//!< データリスト.
		/// <summary>
		/// Reference time for GetEventNearTime. It stays default(DateTime) until the first SetData
		/// call.
		/// </summary>
		private DateTime				_setDate;								//!< 取得日時.

		/// <summary>
		/// マスターデータ登録.
		/// </summary>
		public void SetData(Dictionary<string, object> meta_data) {
			// Stamps the load with the current time from TimeManager.
			SetData(meta_data, TimeManager.GetNowDateTime());
		}
		/// <summary>
		/// マスターデータ登録.
		/// </summary>
		public void SetData(Dictionary<string, object> meta_data, DateTime setDate) {
			_setDate = setDate;
			// Cleared first, so each load fully replaces the previous set and never merges with
			// it.
			_list.Clear();
			foreach (string key in meta_data.Keys) {
				// Every value must be a Dictionary<string, object>, otherwise the cast throws
				// partway through and leaves the list only partly rebuilt.
				Dictionary<string, object> ary = (Dictionary<string, object>)meta_data[key];
				EventMasterData data = new EventMasterData(ary);
				_list.Add(data);
			}
		}

		/// <summary>
		/// イベントマスターデータ取得.
		/// </summary>
		public EventMasterData GetData(int eventId) {
			// Linear scan that returns the first entry with a matching id, or null when none
			// matches.
			for (int i=0; i<_list.Count; i++) {
				if (_list[i]._eventId == eventId)  {
					return _list[i];
				}
			}
			return null;
		}

		/// <summary>
		/// 次のイベント開始日時を取得.
		/// （全てのイベント取得した中で、取得時間より未来で、最短日時を返す.）
		/// </summary>
		public DateTime GetEventNearTime() {
			// Upper bound that also serves as the result when no event starts after the load time.
			string strMax = "2999-01-01 00:00:00";
			DateTime startMax = TimeManager.String2DateTime(strMax);
			for (int i=0; i<_list.Count; i++)	{
				DateTime st = _list[i]._startDate;
				// Both comparisons are strict. With a load at 10:00 and starts at 09:00, 10:00,
				// 12:00 and 11:00, only 12:00 and 11:00 qualify and 11:00 is returned.
				if (_setDate < st && st < startMax)	{
					startMax = st;
				}
			}
			return startMax;
		}

		// ================================================================================.
		/// <summary>
		/// 個別イベントデータ.
		/// </summary>
		public class EventMasterData
		{
			public readonly int		_eventId;						//!< イベントID.
			public readonly int 	_eventType;						//!< イベント種別.
			public readonly string	_name;							//!< イベント名.

			public readonly string	_transition_teaser;				//!< 遷移先：teaser.
			public readonly string	_transition_open;				//!< 遷移先：開催中.
			public readonly string	_transition_result;				//!< 遷移先：集計中.

			public readonly string	_banner_teaser;					//!< バナー：teaser.
			public readonly string	_banner_open;					//!< バナー：開催中.
			public readonly string	_banner_result;					//!< バナー：集計中.

			public readonly string	_banner_view_sort;				//!< バナー表示並び順.
			public readonly int		_invervalWeek;					//!< 開催曜日間隔（週）.
			public readonly int		_intervalDate;					//!< 開催日数間隔（日）.

			public readonly DateTime _start_teaser_time;			//!< teaser開始日時.
			public readonly DateTime _startDate;					//!< 開催開始日時.
			public readonly DateTime _endDate;						//!< 開催終了日時.
			public readonly DateTime _end_result_time;				//!< 集計終了日時.

			// ========================================.
			/// <summary>
			/// コンストラクタ.
			/// </summary>
			public EventMasterData(Dictionary<string, object> meta_data) {
				// Each of these keys is required: a missing one throws KeyNotFoundException, and a
				// non-numeric id, type or interval makes int.Parse throw.
				_eventId				= int.Parse(meta_data["event_id"].ToString());			//!< イベントID.
				_eventType				= int.Parse(meta_data["event_type"].ToString());		//!< イベント種別.
				_name					= meta_data["name"].ToString();							//!< イベント名.
				_transition_open		= meta_data["transition_open"].ToString();				//!< 遷移先：開催中.
				_transition_result		= meta_data["transition_result"].ToString();			//!< 遷移先：集計中.
				_banner_open			= meta_data["banner_open"].ToString();					//!< バナー：開催中.
				_banner_result			= meta_data["banner_result"].ToString();				//!< バナー：集計中.
				_banner_view_sort		= meta_data["banner_view_sort"].ToString();				//!< バナー表示並び順.
				_invervalWeek			= int.Parse(meta_data["interval_week"].ToString());		//!< 開催曜日間隔（週）.
				_intervalDate			= int.Parse(meta_data["interval_date"].ToString());		//!< 開催日数間隔（日）.
				_start_teaser_time		= TimeManager.String2DateTime2(meta_data["start_teaser_time"].ToString());	//!< teaser開始日時.
				_startDate				= TimeManager.String2DateTime2(meta_data["start_time"].ToString());			//!< 開催開始日時.
				_endDate				= TimeManager.String2DateTime2(meta_data["end_time"].ToString());			//!< 開催終了日時.
				_end_result_time		= TimeManager.String2DateTime2(meta_data["end_result_time"].ToString());	//!< 集計終了日時.

				//!< 遷移先：teaser.
				_transition_teaser = string.Empty;
				// The teaser transition and banner are optional and stay empty when their keys are
				// absent.
				if (meta_data.ContainsKey("transition_teaser")) {
					_transition_teaser = meta_data["transition_teaser"].ToString();
				}
				//!< バナー：teaser.
				_banner_teaser = string.Empty;
				if (meta_data.ContainsKey("banner_teaser")) {
					_banner_teaser	= meta_data["banner_teaser"].ToString();
				}
			}
		}
	}
}
