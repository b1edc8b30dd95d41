/*
 * Stores the user's event list from the server and answers lookups on it. SetData records the
 * fetch time and replaces the list. Lookups scan the list in order and return the first match or
 * null. The active list and the score attack lookup test each period against the current time.
 * GetEventNearTime finds the next start or end after the fetch time. OneEventData parses one
 * event, defaulting point and rank to 0 and the board character to -1 when their keys are absent.
 */
using System;
using System.Collections.Generic;

namespace GameLib {
	/// <summary>
	/// イベントのユーザーデータ（サーバーの event_data.event）.
	/// </summary>
	public class EventDataMgr : Singleton<EventDataMgr> {
		private List<OneEventData>	_list = new List<OneEventData>();	//!< データリスト.
		/// <summary>
		/// Set only by SetData. GetEventNearTime compares against this rather than the current
		/// time, so it holds the default DateTime until the first SetData.
		/// </summary>
		private DateTime			_setDate;							//!< 取得日時.

		/// <summary>
		/// イベントデータ登録.
		/// </summary>
		public void SetData(Dictionary<string, object> meta_data) {
			_setDate = TimeManager.GetNowDateTime();
			_list.Clear();
			foreach (string key in meta_data.Keys) {
				_list.Add(new OneEventData((Dictionary<string, object>)meta_data[key]));
			}
		}

		/// <summary>
		/// イベントデータ取得.
		/// </summary>
		public OneEventData GetEventData(int eventId) {
			for (int i=0; i<_list.Count; i++) {
				if (_list[i]._eventId == eventId) {
					return _list[i];
				}
			}
			return null;
		}

		/// <summary>
		/// イベントデータ取得（文字列のイベントID）.
		/// </summary>
		public OneEventData GetEventData(string eventId) {
			int id;
			// A non-numeric id returns null instead of throwing.
			if (!int.TryParse(eventId, out id)) {
				return null;
			}
			return GetEventData(id);
		}

		/// <summary>
		/// 開催中のイベントデータ一覧を取得.
		/// </summary>
		public List<OneEventData> GetEventActiveList() {
			DateTime now = TimeManager.GetNowDateTime();
			List<OneEventData> list = new List<OneEventData>();
			for (int i=0; i<_list.Count; i++) {
				if (_list[i].IsActiveEvent(now)) {
					list.Add(_list[i]);
				}
			}
			return list;
		}

		/// <summary>
		/// 開催中のスコアアタックイベントを一つ取得.
		/// </summary>
		public OneEventData GetActiveEventDataOne_formEventTypeScoreAttack() {
			// Picks the first active event in list order, so with two active score attack events
			// the earlier one wins.
			List<OneEventData> list = GetEventActiveList();
			for (int i=0; i<list.Count; i++) {
				if (list[i].IsScoreAttackEvent()) {
					return list[i];
				}
			}
			return null;
		}

		/// <summary>
		/// 次に開催期間が変わる日時を取得.
		/// （取得時間より未来の開始・終了日時のうち最短を返す.）
		/// </summary>
		public DateTime GetEventNearTime() {
			// This far-future time is returned when no start or end lies after the fetch time,
			// e.g. when every event has already ended.
			DateTime near = TimeManager.String2DateTime("2999-01-01 00:00:00");
			for (int i=0; i<_list.Count; i++) {
				DateTime st = _list[i]._startDate;
				DateTime ed = _list[i]._endDate;
				// Only times strictly after the fetch time count, so an event starting exactly at
				// it is ignored. With a fetch at 12:00, a start at 13:00 and an end at 15:00, the
				// result is 13:00.
				if (_setDate < st && st < near) {
					near = st;
				}
				if (_setDate < ed && ed < near) {
					near = ed;
				}
			}
			return near;
		}

		// ================================================================================.
		/// <summary>
		/// 個別イベントデータ.
		/// </summary>
		public class OneEventData {
			public readonly int		_eventId;						//!< イベントID.
			public readonly int		_eventType;						//!< イベント種別.
			public readonly int		_event_vividboard_chara_id;		//!< 掲示板のキャラID（-1:掲示板なし）.
			public readonly DateTime _startDate;					//!< 開催開始日時.
			public readonly DateTime _endDate;						//!< 開催終了日時.

			private int				_event_point;					//!< イベントポイント.
			private int				_rank;							//!< 順位（0:ランキングなし）.

			/// <summary>
			/// コンストラクタ.
			/// </summary>
			public OneEventData(Dictionary<string, object> meta_data) {
				// The id, type and both times are required; a missing key or bad number throws.
				_eventId		= int.Parse(meta_data["event_id"].ToString());
				_eventType		= int.Parse(meta_data["event_type"].ToString());
				_startDate		= TimeManager.String2DateTime(meta_data["start_time"].ToString());
				_endDate		= TimeManager.String2DateTime(meta_data["end_time"].ToString());

				_event_point = 0;
				if (meta_data.ContainsKey("event_point")) {
					_event_point = int.Parse(meta_data["event_point"].ToString());
				}
				_rank = 0;
				if (meta_data.ContainsKey("rank")) {
					_rank = int.Parse(meta_data["rank"].ToString());
				}
				_event_vividboard_chara_id = -1;
				if (meta_data.ContainsKey("event_vividboard_chara_id")) {
					_event_vividboard_chara_id = int.Parse(meta_data["event_vividboard_chara_id"].ToString());
				}
			}

			/// <summary>
			/// イベントポイント.
			/// </summary>
			public int GetEventPoint() {
				return _event_point;
			}

			/// <summary>
			/// 順位.
			/// </summary>
			public int GetRank() {
				return _rank;
			}

			/// <summary>
			/// 開催中か.
			/// </summary>
			public bool IsActiveEvent(DateTime now) {
				return TimeManager.IsPeriod(_startDate, _endDate, now);
			}

			/// <summary>
			/// スコアアタックイベントか.
			/// </summary>
			public bool IsScoreAttackEvent() {
				return _eventType == EventMasterDataHolder.EVENT_TYPE_SCORE_ATTACK
					|| _eventType == EventMasterDataHolder.EVENT_TYPE_SCORE_ATTACK2;
			}

			/// <summary>
			/// チーム編成でキャラの特攻ポイントを出すイベントか（リーグイベント）.
			/// </summary>
			public bool IsEventType_TeamEditCharaSpPoint() {
				return _eventType == EventMasterDataHolder.EVENT_TYPE_LEAGUE;
			}
		}
	}
}
