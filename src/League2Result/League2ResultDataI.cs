/*
 * Parses a match result dictionary into typed fields: scores, result code, play mode, flags,
 * reward arrays and lists, player info, extra data and event entries. Scores use '-' separators
 * and per-category amounts use '|', each parsed with int.Parse or long.Parse, so a malformed value
 * throws FormatException. League2ResultCharaInfoData marks the MVP by comparing each player's id
 * with mvp_global_man_id, and DragonLeague2ResultData adds up its per-day points. Event rewards
 * are appended after parsing through AddEventRewardToRewardAllList and then come last in
 * GetRewardItemAllList.
 */
using System.Collections.Generic;
using GameLib;

namespace League2Result
{
	/// <summary>
	/// 試合結果（スコア、勝敗、報酬、選手、オーナーの変化、イベント）
	/// [league2/get_league_result_data.php: league_result_data]
	/// </summary>
	public class League2ResultDataI
	{
		/// <summary>
		/// Result codes 1 and 3 count as wins and 3 and 4 as PK results; any other code is neither
		/// a win nor a PK result.
		/// </summary>
		private const int RESULT_WIN		= 1;	// 勝ち
		private const int RESULT_PK_WIN		= 3;	// 引き分けからPK戦で勝ち
		private const int RESULT_PK_LOSE	= 4;	// 引き分けからPK戦で負け
		/// <summary>
		/// Only this play mode value makes IsSemiauto true.
		/// </summary>
		private const int PLAY_MODE_SEMIAUTO	= 1;

		/// <summary>
		/// Default until parsing; IsExhibition checks the text before its first colon.
		/// </summary>
		private string		_league_man_id		= "0:0:0:0";
		private int			_result;
		/// <summary>
		/// Index 0 and 1 hold the two scores; parsing replaces the array with one whose length
		/// follows the input.
		/// </summary>
		private int[]		_score_val_ary		= new int[2];
		private int[]		_pk_score_val_ary	= new int[2];
		private int			_play_mode;
		private bool		_is_use_game_skip_ticket;
		private bool		_is_win_championship;
		private bool		_is_day_first_win;
		private int			_event_win;
		/// <summary>
		/// Three-slot defaults; parsing replaces each with an array sized by the number of '|'
		/// parts.
		/// </summary>
		private int[]		_reward_fan_ary			= new int[3];
		private int[]		_reward_gold_ary		= new int[3];
		private int[]		_reward_chara_exp_ary	= new int[3];
		private long[]		_user_gold_ary			= new long[2];
		private List<RewardNode>	_reward_championship_list	= new List<RewardNode>();
		private List<RewardNode>	_reward_win_list			= new List<RewardNode>();
		private List<RewardNode>	_reward_join_list			= new List<RewardNode>();
		private List<RewardNode>	_reward_play_mode_list		= new List<RewardNode>();
		private List<RewardNode>	_reward_event_list			= new List<RewardNode>();
		private League2ResultCharaInfoData	_chara_info_data	= new League2ResultCharaInfoData();
		private League2ResultEtcData		_etc_data			= new League2ResultEtcData();
		private League2EventLeagueInfoData	_event_league_info_data	= new League2EventLeagueInfoData();
		/// <summary>
		/// Parsing appends to this list, so calling SetData_fromMetaObj twice on one object
		/// accumulates entries.
		/// </summary>
		private List<EventSpecialNode>		_event_special_list	= new List<EventSpecialNode>();

		/// <summary>
		/// Every key except event_league_info_data and event_special_ary is required; a missing key
		/// throws KeyNotFoundException after the fields before it have already been overwritten.
		/// </summary>
		public void SetData_fromMetaObj(Dictionary<string, object> a_meta_obj)
		{
			_league_man_id				= a_meta_obj["league_man_id"].ToString();
			_result						= int.Parse(a_meta_obj["result"].ToString());
			// For example score "3-1" gives {3, 1} and pk_score "0-0" gives {0, 0}.
			_score_val_ary				= System.Array.ConvertAll(a_meta_obj["score"].ToString().Split('-'), int.Parse);
			_pk_score_val_ary			= System.Array.ConvertAll(a_meta_obj["pk_score"].ToString().Split('-'), int.Parse);
			_play_mode					= int.Parse(a_meta_obj["play_mode"].ToString());
			// Flags are true only for the exact string "1"; "true" or "2" read as false.
			_is_use_game_skip_ticket	= a_meta_obj["is_use_game_skip_ticket"].ToString() == "1";
			_is_win_championship		= a_meta_obj["is_win_championship"].ToString() == "1";
			_is_day_first_win			= a_meta_obj["is_day_first_win"].ToString() == "1";
			_event_win					= int.Parse(a_meta_obj["event_win"].ToString());
			// For example "100|20|5" gives {100, 20, 5}, one entry per category.
			_reward_fan_ary				= System.Array.ConvertAll(a_meta_obj["reward_fan"].ToString().Split('|'), int.Parse);
			_reward_gold_ary			= System.Array.ConvertAll(a_meta_obj["reward_gold"].ToString().Split('|'), int.Parse);
			_reward_chara_exp_ary		= System.Array.ConvertAll(a_meta_obj["reward_chara_exp"].ToString().Split('|'), int.Parse);
			_user_gold_ary				= System.Array.ConvertAll(a_meta_obj["user_gold"].ToString().Split('|'), long.Parse);
			_reward_championship_list	= RewardNode.CreateList(a_meta_obj["reward_championship"].ToString());
			_reward_win_list			= RewardNode.CreateList(a_meta_obj["reward_win"].ToString());
			_reward_join_list			= RewardNode.CreateList(a_meta_obj["reward_join"].ToString());
			_reward_play_mode_list		= RewardNode.CreateList(a_meta_obj["reward_play_mode"].ToString());
			// Both nested blocks must be dictionaries; another type throws InvalidCastException.
			_chara_info_data.SetData_fromMetaObj((Dictionary<string, object>)a_meta_obj["chara_info_data"]);
			_etc_data.SetData_fromMetaObj((Dictionary<string, object>)a_meta_obj["etc_data"]);
			// Optional block; when absent, the empty object from the field initializer stays.
			if(a_meta_obj.ContainsKey("event_league_info_data"))
			{
				_event_league_info_data.SetData_fromMetaObj((Dictionary<string, object>)a_meta_obj["event_league_info_data"]);
			}
			if(a_meta_obj.ContainsKey("event_special_ary"))
			{
				// Only the dictionary's values are used, in its enumeration order; keys are
				// ignored.
				foreach(object node in ((Dictionary<string, object>)a_meta_obj["event_special_ary"]).Values)
				{
					_event_special_list.Add(new EventSpecialNode((Dictionary<string, object>)node));
				}
			}
		}

		public string						GetLeagueManId()			{ return _league_man_id; }
		public int[]						GetScoreValAry()			{ return _score_val_ary; }
		public int[]						GetPKScoreValAry()			{ return _pk_score_val_ary; }
		/// <summary>
		/// A PK win (3) counts as a win; code 4 gives not-win but PK, and code 1 gives win but not
		/// PK.
		/// </summary>
		public bool							IsWinResult()				{ return _result == RESULT_WIN || _result == RESULT_PK_WIN; }
		public bool							IsPKResult()				{ return _result == RESULT_PK_WIN || _result == RESULT_PK_LOSE; }
		public bool							IsSemiauto()				{ return _play_mode == PLAY_MODE_SEMIAUTO; }
		public bool							IsUseGameSkipTicket()		{ return _is_use_game_skip_ticket; }
		public bool							IsWinChampionShip()			{ return _is_win_championship; }
		public bool							IsDayFirstWin()				{ return _is_day_first_win; }
		/// <summary>
		/// Returns the raw event_win number, not a bool.
		/// </summary>
		public int							IsEventWin()				{ return _event_win; }
		/// <summary>
		/// The trailing colon in the prefix keeps a longer league type number that only starts with
		/// the same digits from matching.
		/// </summary>
		public bool							IsExhibition()				{ return _league_man_id.StartsWith(((int)LEAGUE_TYPE.EXHIBTION).ToString() + ":"); }
		/// <summary>
		/// Getters return the stored arrays and lists themselves, so a caller that modifies them
		/// changes this object's data.
		/// </summary>
		public int[]						GetRewardFanAry()			{ return _reward_fan_ary; }
		public int[]						GetRewardGoldAry()			{ return _reward_gold_ary; }
		public int[]						GetRewardCharaExpAry()		{ return _reward_chara_exp_ary; }
		public long[]						GetUserGoldAry()			{ return _user_gold_ary; }
		public List<RewardNode>				GetRewardChampionshipList()	{ return _reward_championship_list; }
		public List<RewardNode>				GetRewardWinList()			{ return _reward_win_list; }
		public List<RewardNode>				GetRewardJoinList()			{ return _reward_join_list; }
		public List<RewardNode>				GetRewardPlayModeList()		{ return _reward_play_mode_list; }
		public League2ResultCharaInfoData	GetResultCharaInfoData()	{ return _chara_info_data; }
		public League2ResultEtcData			GetResultEtcData()			{ return _etc_data; }
		public League2EventLeagueInfoData	GetEventLeagueInfoData()	{ return _event_league_info_data; }

		/// <summary>
		/// 受け取った報酬すべて（優勝・勝利・参加・手動操作、イベントの報酬）
		/// </summary>
		public List<RewardNode> GetRewardItemAllList()
		{
			// Order is championship, win, join, play mode, then event rewards; a new list is built
			// on each call but holds the same RewardNode objects.
			List<RewardNode> list = new List<RewardNode>(_reward_championship_list);
			list.AddRange(_reward_win_list);
			list.AddRange(_reward_join_list);
			list.AddRange(_reward_play_mode_list);
			list.AddRange(_reward_event_list);
			return list;
		}
		public void AddEventRewardToRewardAllList(List<RewardNode> a_reward_list)
		{
			// Appends without checking duplicates, so adding the same list twice lists those
			// rewards twice in GetRewardItemAllList.
			_reward_event_list.AddRange(a_reward_list);
		}

		/// <summary>
		/// イベントの特別加算（種類とイベントIDが合うもの、a_indexは同じ種類の何番目から）
		/// </summary>
		public List<EventSpecialNode> GetEventSpecialNodeList_fromEventId(EVENT_SPECIAL_TYPE a_type, int a_event_id, int a_index)
		{
			// Matches keep their stored order and the range skips the first a_index of them; with
			// 3 matches, a_index 1 returns the 2nd and 3rd, and a_index 5 is clamped to 3, giving
			// an empty list.
			List<EventSpecialNode> list = _event_special_list.FindAll(node => node._type == a_type && node._event_id == a_event_id);
			return list.GetRange(System.Math.Min(a_index, list.Count), list.Count - System.Math.Min(a_index, list.Count));
		}
		public EventSpecialNode GetEventSpecialNode_fromEventId(EVENT_SPECIAL_TYPE a_type, int a_event_id, int a_index)
		{
			List<EventSpecialNode> list = GetEventSpecialNodeList_fromEventId(a_type, a_event_id, a_index);
			// Returns the match at zero-based a_index, or null when fewer matches exist.
			return list.Count > 0 ? list[0] : null;
		}
	}

	/// <summary>
	/// 試合に出た選手（MVPと自分の選手）
	/// </summary>
	public class League2ResultCharaInfoData
	{
		/// <summary>
		/// One player entry; its MVP flag is fixed at construction from the MVP id passed in.
		/// </summary>
		public class Node
		{
			private string	_global_man_id;		// "ユーザーID:管理ID"
			private int		_chara_id;
			private int		_pose;
			private int		_costume;
			private bool	_is_my;
			private bool	_is_mvp;

			public Node(Dictionary<string, object> a_meta_obj, string a_mvp_global_man_id)
			{
				_global_man_id	= a_meta_obj["global_man_id"].ToString();
				_chara_id		= int.Parse(a_meta_obj["chara_id"].ToString());
				_pose			= int.Parse(a_meta_obj["pose"].ToString());
				_costume		= int.Parse(a_meta_obj["costume"].ToString());
				_is_my			= a_meta_obj["is_my"].ToString() == "1";
				// Exact string comparison, so every node whose id equals the MVP id is marked.
				_is_mvp			= _global_man_id == a_mvp_global_man_id;
			}
			public string	GetGlobalManId()	{ return _global_man_id; }
			public int		GetCharaId()		{ return _chara_id; }
			public int		GetPose()			{ return _pose; }
			public int		GetCostume()		{ return _costume; }
			public bool		IsMy()				{ return _is_my; }
			public bool		IsMvp()				{ return _is_mvp; }
			/// <summary>
			/// A chara id of 0 or below marks an empty slot.
			/// </summary>
			public bool		IsEmpty()			{ return _chara_id <= 0; }
		}

		private string		_mvp_global_man_id	= string.Empty;
		private List<Node>	_node_list			= new List<Node>();

		public void SetData_fromMetaObj(Dictionary<string, object> a_meta_obj)
		{
			// Read before the loop because each Node compares its id with it when built.
			_mvp_global_man_id	= a_meta_obj["mvp_global_man_id"].ToString();
			// Nodes are appended, so parsing twice into one object accumulates entries.
			foreach(object node in ((Dictionary<string, object>)a_meta_obj["node_ary"]).Values)
			{
				_node_list.Add(new Node((Dictionary<string, object>)node, _mvp_global_man_id));
			}
		}
		public string		GetMvpCharaGlobalManId()				{ return _mvp_global_man_id; }
		public List<Node>	GetCharaInfoNodeList()					{ return _node_list; }
		/// <summary>
		/// Returns the first node with that id or null when none matches; SubWnd2 checks for null
		/// before drawing the MVP.
		/// </summary>
		public Node			GetCharaInfoNode(string a_global_man_id)	{ return _node_list.Find(node => node.GetGlobalManId() == a_global_man_id); }
		/// <summary>
		/// Counts nodes whose is_my flag was "1".
		/// </summary>
		public int			GetMyCharaNum()							{ return _node_list.FindAll(node => node.IsMy()).Count; }
	}

	/// <summary>
	/// 龍聯盟の試合の記録（今回の得点、過去5日、合計と最高）
	/// [league2/get_league_result_data.php: dragon_league_result_data]
	/// </summary>
	public class DragonLeague2ResultData
	{
		/// <summary>
		/// The latest score is split into base and bonus; GetLatestPoint adds them, e.g. 120 + 30 =
		/// 150.
		/// </summary>
		private int			_latest_point_base;
		private int			_latest_point_up;
		private List<int>	_now_list	= new List<int>();
		private int			_max_total_point;
		private bool		_is_best_record;

		public void SetData_fromMetaObj(Dictionary<string, object> a_meta_obj)
		{
			_latest_point_base	= int.Parse(a_meta_obj["latest_point_base"].ToString());
			_latest_point_up	= int.Parse(a_meta_obj["latest_point_up"].ToString());
			// Per-day points joined with '|', e.g. "10|20|0|5|15" gives five entries that
			// GetNowTotalPoint adds up to 50; the entry count follows the input.
			_now_list			= new List<int>(System.Array.ConvertAll(a_meta_obj["now"].ToString().Split('|'), int.Parse));
			_max_total_point	= int.Parse(a_meta_obj["max_total_point"].ToString());
			_is_best_record		= a_meta_obj["is_best_record"].ToString() == "1";
		}
		public int			GetLatestPointBase()	{ return _latest_point_base; }
		public int			GetLatestPointUp()		{ return _latest_point_up; }
		public int			GetLatestPoint()		{ return _latest_point_base + _latest_point_up; }
		public List<int>	GetNow()				{ return _now_list; }
		public int			GetNowTotalPoint()		{ int total = 0; _now_list.ForEach(point => total += point); return total; }
		public int			GetMaxTotalPoint()		{ return _max_total_point; }
		public bool			IsBestRecord()			{ return _is_best_record; }
	}
}
