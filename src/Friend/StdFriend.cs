/*
 * Holds the friend feature's state in static fields. Server result dictionaries pass through
 * setFriendDBData, which fills in the limits, invite and SNS data, the friend, approval and apply
 * lists, the rental data or the searched user, and screens then read these through getters. Flags
 * and dialog types for tabs, search and limit dialogs are plain get/set pairs that screens use to
 * pass state to each other. initFriendAppData and initFriendDBData must run first, because they
 * create the collections that setFriendDBData and ClearFriendData write into or clear without null
 * checks. Getters return the stored collections themselves, not copies.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Friend {
	public static class StdFriend{

		/// <summary>
		/// Selects how setFriendDBData reads its result. START loads limits, the friend code and
		/// the optional invite and SNS data. Any other value reads exe_result instead. START and
		/// EXE both rebuild the three friend lists and the rental data, while SEARCH fills only the
		/// selected user.
		/// </summary>
		public const int	DB_TYPE_START	= 0;
		public const int	DB_TYPE_EXE		= 1;
		public const int	DB_TYPE_SEARCH	= 2;

		public const int	INPUT_BOX_X				= 195;
		public const int	INPUT_BOX_Y				= 235;
		public const int	INPUT_BOX_WIDTH			= 550;
		public const int	INPUT_BOX_HEIGHT		= 38;
		public const int	INPUT_FONT_SIZE			= 38;
		public const int	INPUT_STRING_LIMIT		= 12;

		/// <summary>フレンドの最大数</summary>
		private static int						_friend_max_num;
		/// <summary>フレンド申請の最大数</summary>
		private static int						_friend_apply_max_num;
		/// <summary>フレンド申請を受けた数</summary>
		private static int						_friend_request_receive_num;
		/// <summary>ユーザのフレンド招待コード</summary>
		private static string					_user_friend_code;

		/// <summary>入力したフレンドID</summary>
		private static string					_friend_input_id;
		
		/// <summary>
		/// Set from friend_invite_num on the START path, and stays 0 after initFriendAppData when
		/// the server omits that key.
		/// </summary>
		private static int						_inviteNum;	// 招待数
		/// <summary>
		/// Invite count mapped to (sequence index mapped to reward string), filled by
		/// SetInviteRewardData.
		/// </summary>
		private static Dictionary<int, Dictionary<int, string>> _inviteRewardData;	// 招待報酬
		/// <summary>
		/// Character ID mapped to its chara_id and name strings, filled by SetRewardCharaData.
		/// </summary>
		private static Dictionary<int, Dictionary<string, string>> _rewardCharaDataList;	// 招待報酬キャラクターデータ一覧
		/// <summary>
		/// Character ID mapped to optional pose and costume ints, filled by
		/// SetRewardCharaSettingData.
		/// </summary>
		private static Dictionary<int, Dictionary<string, int>> _rewardCharaSettingList;	// 招待報酬キャラデータ一覧
		/// <summary>
		/// Replaced as a whole from code_data_list rather than merged.
		/// </summary>
		private static Dictionary<string, object> _inviteCodeData;	// SNS情報
		private static string posts_text_twitter = string.Empty;
		private static string posts_text_line = string.Empty;
		/// <summary>
		/// Set only on the START path. It stays -1 until a twitter_event_id key arrives, and
		/// initFriendAppData does not reset it or the post texts.
		/// </summary>
		public static int twitter_event_id
		{
			get { return _twitter_event_id; }
		}
		private static int _twitter_event_id = -1;
		public static int line_event_id
		{
			get { return _line_event_id; }
		}
		private static int _line_event_id = -1;
		private static string _webPageUrl = string.Empty;	// 案内ページURL

		/// <summary>検索して選択されたユーザのフレンドデータ</summary>
		private static FriendData				_select_user_friend_data;
		/// <summary>フレンドリストデータ</summary>
		private static List<FriendData>			_friend_data_list;
		/// <summary>フレンド申請リストデータ</summary>
		private static List<FriendData>			_friend_approval_data_list;
		/// <summary>フレンド申請中リストデータ</summary>
		private static List<FriendData>			_friend_apply_data_list;
		/// <summary>フレンドのレンタルデータ</summary>
		private static Dictionary<string, string>	_friend_rental_data;

		/// <summary>フレンド登録関連メニュータブ切り替えフラグ</summary>
		private static bool						_friend_tab_change_flg;
		/// <summary>フレンド登録関連ダイアログ判定フラグ</summary>
		private static bool						_app_dialog_view_flg;
		/// <summary>フレンド登録関連ダイアログ判定フラグ</summary>
		private static bool						_app_dialog_fnc_flg;
		/// <summary>検索ダイアログ判定フラグ</summary>
		private static bool						_search_dialog_flg;
		/// <summary>フレンド招待コード入力ダイアログの制限ダイアログ表示判定タイプ</summary>
		private static int						_max_dialog_type;

		/// <summary>フレンド招待コード入力ダイアログのタイプ</summary>
		private static int						_app_dialog_type;

		/// <summary>フレンドリスト＆申請画面のタブタイプ</summary>
		public enum TabType
		{
			NONE				= -1,
			FELLOW_LIST			= 0,
			FELLOW_APPROVAL		= 1,
			FELLOW_APPLY		= 2,
		}

		/// <summary>フレンドリスト＆申請画面のボタンActionタイプ</summary>
		public enum BtnActionType
		{
			NONE				= -1,
			LIST_DELETE			= 0,
			LIST_REJECT			= 1,
			LIST_APPROVAL		= 2,
			LIST_APPLICATE		= 3,
			LIST_WITHDRAW		= 4,
			DIALOG_DELETE		= 5,
			DIALOG_REJECT		= 6,
			DIALOG_APPROVAL		= 7,
			DIALOG_APPLICATE	= 8,
			DIALOG_WITHDRAW		= 9,
			SEARCH				= 10,
			DIALOG_SEARCH		= 11,
			DIALOG_BACK			= 12,
		}

		/// <summary>フレンド招待コード入力ダイアログのタイプ</summary>
		public enum DialogType
		{
			NONE		= -1,
			APPLICATE	= 0,
			APPLICATE_MAX	= 1,
			REFUSE		= 2,
			PERMIT		= 3,
			RELEASE		= 4,
			SEARCH		= 5,
			WITHDRAW	= 6
		}

		/// <summary>画面下部ボタンタイプ</summary>
		public enum FooterButtonType
		{
			NONE				= -1,
			BACK				= 0,
			MENU				= 1,
		}

		/// <summary>フレンド登録関連データ構造体</summary>
		public struct FriendData
		{
			/// <summary>ユーザID</summary>
			public int				_user_id;
			/// <summary>ユーザレベル</summary>
			public int				_user_lv;
			/// <summary>ユーザ名</summary>
			public string			_user_name;
			/// <summary>リーグ名</summary>
			public string			_league_name;
			/// <summary>キャプテン男ID</summary>
			public int				_captain_man_id;
			/// <summary>キャプテン女ID</summary>
			public int				_captain_chara_id;
			/// <summary>選手ポーズ</summary>
			public int				_pose;
			/// <summary>選手コスチューム</summary>
			public int				_costume;
			/// <summary>更新日</summary>
			public string			_update_time;
			/// <summary>新規登録日から2日間表示フラグ</summary>
			public int				_new_flg;
			/// <summary>ゲージなどの画像をセットするWOを格納しておくため</summary>
			public object			_work_obj;
		}

		/// <summary>
		/// フレンド機能のデータ初期化
		/// </summary>
		public static void initFriendAppData(){

			//各データをリセット
			_friend_max_num				= 0;
			// Resets counters, flags, invite tables and the URL. It leaves the three friend lists,
			// rental data, post texts, event IDs, _app_dialog_type and _friend_input_id untouched;
			// initFriendDBData handles the lists.
			_friend_apply_max_num		= 0;
			_friend_request_receive_num	= 0;
			_user_friend_code			= string.Empty;
			_friend_tab_change_flg		= false;
			_app_dialog_fnc_flg			= false;
			_app_dialog_view_flg		= false;
			_search_dialog_flg			= false;
			// -1 means no limit dialog is pending; setFriendDBData sets 0, 1 or 2 from exe_result.
			_max_dialog_type			= -1;
			_inviteNum					= 0;

			//構造体の初期化
			_select_user_friend_data	= new FriendData();
			
			// Must run before the START branch of setFriendDBData, whose Set helpers write into
			// these dictionaries without creating them.
			_inviteRewardData	 		= new Dictionary<int, Dictionary<int, string>>();
			_rewardCharaDataList 		= new Dictionary<int, Dictionary<string, string>>();
			_rewardCharaSettingList 	= new Dictionary<int, Dictionary<string, int>>();
			_inviteCodeData 			= new Dictionary<string, object>();
			_webPageUrl					= string.Empty;
			
			//初期化完了
			Common.Log2("Friend Appdata init finish!!", Common.LogLevel.ONLY_DEBUG);
		}

		/// <summary>
		/// DBデータ初期化
		/// </summary>
		public static void initFriendDBData(){

			//リスト初期化
			if (_friend_data_list != null) {
				// Clearing before replacing also empties any list a caller still holds from the
				// getters, so references taken earlier stop showing old entries.
				_friend_data_list.Clear();
			}

			if (_friend_approval_data_list != null) {
				_friend_approval_data_list.Clear();
			}
			
			if (_friend_apply_data_list != null) {
				_friend_apply_data_list.Clear();
			}

			//連想配列初期化
			if (_friend_rental_data != null) {
				_friend_rental_data.Clear();
			}

			// New instances mean that getters called after this return different objects from
			// those returned before it.
			_friend_data_list			= new List<FriendData> ();
			_friend_approval_data_list	= new List<FriendData> ();
			_friend_apply_data_list		= new List<FriendData> ();
			_friend_rental_data			= new Dictionary<string, string>();
			
			//初期化完了
			Common.Log2("Friend DBdata init finish!!", Common.LogLevel.ONLY_DEBUG);
		}

		/// <summary>
		/// フレンドデータを初期化する
		/// </summary>
		public static void ClearFriendData()
		{
			// 制限数系
			_friend_max_num = 0;
			_friend_apply_max_num = 0;
			_friend_request_receive_num = 0;

			// フレンド招待コード
			_user_friend_code = string.Empty;

			// 検索で選択されたユーザの構造体
			_select_user_friend_data = new FriendData();

			// 各種判定フラグ初期化
			_friend_tab_change_flg = false;
			_app_dialog_fnc_flg = false;
			_app_dialog_view_flg = false;
			_search_dialog_flg = false;

			// データリストクリア
			_friend_data_list.Clear();					
			// Clears in place, so initFriendDBData must already have created these collections, or
			// this throws NullReferenceException. Unlike initFriendAppData, it keeps
			// _max_dialog_type and the invite tables.
			_friend_approval_data_list.Clear();			
			_friend_apply_data_list.Clear();			
			_friend_rental_data.Clear();				

			Common.Log2("Friend data clear!!", Common.LogLevel.ONLY_DEBUG);
		}

		/// <summary>
		/// DBから取得したフレンドデータのセット
		/// </summary>
		/// <param name="a_result_data">A_result_data.</param>
		/// <param name="a_type">A_type.</param>
		public static void setFriendDBData(Dictionary<string, object> a_result_data, int a_type = DB_TYPE_START )
		{
			// The START branch never reads this. EXE and SEARCH both overwrite it from exe_result,
			// so search results must carry that key too.
			int exe_result = 1;

			//開始時と処理実行後はフレンド計算結果などを作る
			if( a_type == DB_TYPE_START )
			{
				// These keys are required and use direct (int) unboxing. A missing key throws
				// KeyNotFoundException, and a value boxed as another numeric type throws
				// InvalidCastException. The keys below are optional and are checked with
				// ContainsKey first.
				setFriendMaxNum(			(int)a_result_data["friend_max"] );
				setUserFriendCode(			(string)a_result_data["friend_code"] );
				setRequestRecieveNum(		(int)a_result_data["request_receive_num"] );
				setFriendApplyMaxNum(		(int)a_result_data["friend_apply_max"] );

				if (a_result_data.ContainsKey("friend_invite_num")) {
					SetUserInviteNum((int)a_result_data["friend_invite_num"]);
				}

				if (a_result_data.ContainsKey("friend_invite_reward_data")) {
					SetInviteRewardData(a_result_data ["friend_invite_reward_data"]);
				}

				if (a_result_data.ContainsKey("reward_chara_data_list")) {
					SetRewardCharaData(a_result_data["reward_chara_data_list"]);
				}

				if (a_result_data.ContainsKey("reward_chara_setting_list")) {
					SetRewardCharaSettingData(a_result_data["reward_chara_setting_list"]);
				}

				if (a_result_data.ContainsKey("code_data_list")) {
					// Stored as given, so GetInviteCodeData returns this same dictionary instance.
					_inviteCodeData = (Dictionary<string, object>)a_result_data["code_data_list"];
				}

				if (a_result_data.ContainsKey("post_text_twitter"))
				{
					posts_text_twitter = a_result_data ["post_text_twitter"].ToString (); 
				}

				if (a_result_data.ContainsKey("post_text_line"))
				{
					posts_text_line = a_result_data ["post_text_line"].ToString (); 
				}
				
				if (a_result_data.ContainsKey("web_page_url")) {
					_webPageUrl = a_result_data ["web_page_url"].ToString (); 
				}

				if (a_result_data.ContainsKey("twitter_event_id")) 
				{
					// Parsed from text rather than unboxed, so either a number or a numeric string
					// is accepted.
					_twitter_event_id = int.Parse (a_result_data["twitter_event_id"].ToString ());
				}
				
				if (a_result_data.ContainsKey("line_event_id")) 
				{
					_line_event_id = int.Parse (a_result_data["line_event_id"].ToString ());
				}
			}
			else
			{
				//処理実行後はActionTypeで実行判定
				exe_result = (int)a_result_data["exe_result"];
				Common.Log2("exe_result:" + exe_result, Common.LogLevel.ONLY_DEBUG);
				// 0 marks a failed action and raises the fade manager's load error. Positive
				// values go straight on to the list rebuild and show no dialog.
				if( exe_result == 0 )
				{
					Common.Log2("friend data call back exe failed", Common.LogLevel.ONLY_DEBUG);
					SingletonMonoBehaviour2<FadeManager>.Instance.SetLoadError();
				}
				else if( exe_result < 0 )
				{
					//リストもしくは申請の上限をオーバーしている場合
					if( exe_result == -1 )
					{
						// Maps limit codes to dialog types: -1 gives 2, -10 gives 0 and -100 gives
						// 1. Any other negative code leaves _max_dialog_type as it was.
						_max_dialog_type = 2;
					}
					else if( exe_result == -10 )
					{
						_max_dialog_type = 0;
						Common.Log2("_max_dialog_type:" + _max_dialog_type, Common.LogLevel.ONLY_DEBUG);
					}
					else if( exe_result == -100 )
					{
						_max_dialog_type = 1;
						Common.Log2("_max_dialog_type:" + _max_dialog_type, Common.LogLevel.ONLY_DEBUG);
					}
				}
			}

			if( a_type != DB_TYPE_SEARCH )
			{
				Dictionary<string, object> friend_data = (Dictionary<string, object>)a_result_data["friend_list"];
				// friend_applicate_list feeds the approval list and friend_apply_list feeds the
				// apply list, so the key names cross over the field names. Keep this pairing when
				// changing keys.
				Dictionary<string, object> friend_apply = (Dictionary<string, object>)a_result_data["friend_applicate_list"];
				Dictionary<string, object> friend_request = (Dictionary<string, object>)a_result_data["friend_apply_list"];

				// All three lists are emptied before parsing, so an exception partway through the
				// loops leaves them partly filled.
				_friend_data_list.Clear();
				_friend_approval_data_list.Clear();
				_friend_apply_data_list.Clear();
				// Entries are looked up by the string form of their index, so keys must run from
				// "0" to Count-1. For example, Count 3 reads "0", "1" and "2", and a gap throws
				// KeyNotFoundException.
				for( int uu = 0; uu < friend_data.Count ; uu++ )
				{
					string num = System.Convert.ToString( uu );
					Dictionary<string, object> friend = (Dictionary<string, object>)friend_data[ num ];

					FriendData add_friend;
					add_friend = new FriendData();

					add_friend._user_id				= (int)friend["user_id"];
					add_friend._user_lv				= (int)friend["lv"];
					// user_name, league and update_time are optional. A missing name becomes
					// empty, and a missing league or update time becomes "???". Every other field
					// is required.
					add_friend._user_name			= friend.ContainsKey("user_name") ? friend["user_name"].ToString() : string.Empty;
					add_friend._league_name			= friend.ContainsKey("league") ? friend["league"].ToString() : "???";
					add_friend._captain_man_id		= (int)friend["captain_man_id"];
					add_friend._captain_chara_id	= (int)friend["captain_chara_id"];
					add_friend._update_time			= friend.ContainsKey("update_time") ? friend["update_time"].ToString() : "???";
					add_friend._pose				= (int)friend["pose"];
					add_friend._costume				= (int)friend["costume"];
					add_friend._new_flg				= (int)friend["new_flg"];
					
					_friend_data_list.Add( add_friend );
				}

				// Same field mapping as the friend list above, applied to each approval entry.
				for( int pp = 0; pp < friend_apply.Count ; pp++ )
				{
					string num = System.Convert.ToString( pp );
					Dictionary<string, object> friend = (Dictionary<string, object>)friend_apply[ num ];
					
					FriendData app_friend;
					app_friend = new FriendData();
					
					app_friend._user_id				= (int)friend["user_id"];
					app_friend._user_lv				= (int)friend["lv"];
					app_friend._user_name			= friend.ContainsKey("user_name") ? friend["user_name"].ToString() : string.Empty;
					app_friend._league_name			= friend.ContainsKey("league") ? friend["league"].ToString() : "???";
					app_friend._captain_man_id		= (int)friend["captain_man_id"];
					app_friend._captain_chara_id	= (int)friend["captain_chara_id"];
					app_friend._update_time			= friend.ContainsKey("update_time") ? friend["update_time"].ToString() : "???";
					app_friend._pose				= (int)friend["pose"];
					app_friend._costume				= (int)friend["costume"];
					app_friend._new_flg				= (int)friend["new_flg"];
					
					_friend_approval_data_list.Add( app_friend );
				}

				// Same field mapping again, applied to each entry of the apply list.
				for( int oo = 0; oo < friend_request.Count ; oo++ )
				{
					string num = System.Convert.ToString( oo );
					Dictionary<string, object> friend = (Dictionary<string, object>)friend_request[ num ];
					
					FriendData req_friend;
					req_friend = new FriendData();
					
					req_friend._user_id				= (int)friend["user_id"];
					req_friend._user_lv				= (int)friend["lv"];
					req_friend._user_name			= friend.ContainsKey("user_name") ? friend["user_name"].ToString() : string.Empty;
					req_friend._league_name			= friend.ContainsKey("league") ? friend["league"].ToString() : "???";
					req_friend._captain_man_id		= (int)friend["captain_man_id"];
					req_friend._captain_chara_id	= (int)friend["captain_chara_id"];
					req_friend._update_time			= friend.ContainsKey("update_time") ? friend["update_time"].ToString() : "???";
					req_friend._pose				= (int)friend["pose"];
					req_friend._costume				= (int)friend["costume"];
					req_friend._new_flg				= (int)friend["new_flg"];
					
					_friend_apply_data_list.Add( req_friend );
				}

				// フレンド詳細データに渡すようのデータ生成
				Dictionary<string, object> rental_data = (Dictionary<string, object>)a_result_data["friend_rental_data"];

				// Empty rental data leaves the earlier entries in _friend_rental_data, since this
				// method never clears that dictionary. When rental data is present, all nine keys
				// are required and are stored as strings.
				if( 0 < rental_data.Count )
				{
					_friend_rental_data["rental_point"] = rental_data["rental_point"].ToString();
					_friend_rental_data["rental_point_max"] = rental_data["rental_point_max"].ToString();
					_friend_rental_data["rental_reward_get_flg"] = rental_data["rental_reward_get_flg"].ToString();
					_friend_rental_data["rental_reward_type"] = rental_data["rental_reward_type"].ToString();
					_friend_rental_data["rental_reward_item_id"] = rental_data["rental_reward_item_id"].ToString();
					_friend_rental_data["rental_reward_num"] = rental_data["rental_reward_num"].ToString();
					_friend_rental_data["rental_next_reward_type"] = rental_data["rental_next_reward_type"].ToString();
					_friend_rental_data["rental_next_reward_item_id"] = rental_data["rental_next_reward_item_id"].ToString();
					_friend_rental_data["rental_next_reward_num"] = rental_data["rental_next_reward_num"].ToString();
				}
			}
			else
			{
				Dictionary<string, object> friend = (Dictionary<string, object>)a_result_data[ "seach_friend_data" ];
				//確認しておかないとエラー
				if( 0 < friend.Count )
				{
					// Every entry overwrites the same struct, so when there are several results
					// only the last one remains selected.
					for( int i = 0; i < friend.Count; i++ )
					{
						string tmpCnt = System.Convert.ToString( i );
						Dictionary<string, object> tmpData = (Dictionary<string, object>)friend[ tmpCnt ];

						_select_user_friend_data._user_id				= (int)tmpData["user_id"];
						_select_user_friend_data._user_lv				= (int)tmpData["lv"];
						_select_user_friend_data._user_name				= tmpData.ContainsKey("user_name") ? tmpData["user_name"].ToString() : string.Empty;
						_select_user_friend_data._league_name			= tmpData.ContainsKey("league") ? tmpData["league"].ToString() : "???";
						_select_user_friend_data._captain_man_id		= (int)tmpData["captain_man_id"];
						_select_user_friend_data._captain_chara_id		= (int)tmpData["captain_chara_id"];
						_select_user_friend_data._update_time			= tmpData.ContainsKey("update_time") ? tmpData["update_time"].ToString() : "???";
						_select_user_friend_data._pose					= (int)tmpData["pose"];
						_select_user_friend_data._costume				= (int)tmpData["costume"];
						_select_user_friend_data._new_flg				= (int)tmpData["new_flg"];
					}
				}
				else
				{
					// No hit resets the selection to a default struct with user ID 0, not the -1
					// sentinel from ResetFriendData.
					_select_user_friend_data = new FriendData();
				}
			}

			Common.Log2("friend data call back finish!!", Common.LogLevel.ONLY_DEBUG);
		}

		/// <summary>
		/// フレンドデータのRead関数
		/// </summary>
		/// <returns>The friend data.</returns>
		public static List<FriendData> getFriendList()
		{
			// Returns the live list: changes made by the caller show up here, and a later
			// setFriendDBData call clears and refills it.
			return _friend_data_list;
		}

		/// <summary>
		/// フレンド申請リストを返す
		/// </summary>
		/// <returns>The friend approval data.</returns>
		public static List<FriendData> getFriendApprovalList()
		{
			return _friend_approval_data_list;
		}

		/// <summary>
		/// フレンド申請中リストを返す
		/// </summary>
		/// <returns>The friend apply data.</returns>
		public static List<FriendData> getFriendApplyList()
		{
			return _friend_apply_data_list;

		}

		/// <summary>
		/// フレンド数を返す
		/// </summary>
		/// <returns>The friend number.</returns>
		public static int getFriendNum()
		{
			// Throws NullReferenceException if initFriendDBData has not yet created the list.
			return _friend_data_list.Count;
		}

		/// <summary>
		/// フレンドの最大数をセットする
		/// </summary>
		/// <param name="a_max_num">A_max_num.</param>
		public static void setFriendMaxNum( int a_max_num )
		{
			_friend_max_num = a_max_num;
			Common.Log2("setFriendMaxNum:" + _friend_max_num, Common.LogLevel.ONLY_DEBUG);
		}

		/// <summary>
		/// フレンドリストの現在のMAXを返す
		/// </summary>
		/// <returns>The friend max.</returns>
		public static int getFriendMaxNum()
		{
			return _friend_max_num;
		}

		/// <summary>
		/// フレンド申請中リストの数を返す
		/// </summary>
		/// <returns>The friend apply number.</returns>
		public static int getFriendApplyNum()
		{
			return _friend_apply_data_list.Count;

		}

		/// <summary>
		/// フレンド申請リストの最大数をセットする
		/// </summary>
		/// <param name="a_max_num">A_max_num.</param>
		public static void setFriendApplyMaxNum( int a_max_num )
		{
			_friend_apply_max_num = a_max_num;
			Common.Log2("setFriendApplyMaxNum:" + _friend_apply_max_num, Common.LogLevel.ONLY_DEBUG);
		}


		/// <summary>
		/// フレンド申請リストの現在のMAXを返す
		/// </summary>
		/// <returns>The friend apply max.</returns>
		public static int getFriendApplyMaxNum()
		{
			return _friend_apply_max_num;
		}

		/// <summary>
		/// ユーザのフレンド招待コードをセットする
		/// </summary>
		/// <param name="a_code">A_code.</param>
		public static void setUserFriendCode( string a_code )
		{
			_user_friend_code = a_code;
			Common.Log2("setUserFriendCode:" + _user_friend_code, Common.LogLevel.ONLY_DEBUG);
		}

		/// <summary>
		/// ユーザのフレンド招待コードを返す
		/// </summary>
		/// <returns>The user friend code.</returns>
		public static string getUserFriendCode()
		{
			return _user_friend_code;
		}

		/// <summary>
		/// フレンド招待コードの招待数をセット
		/// </summary>
		/// <param name="invite_num">Invite number.</param>
		public static void SetUserInviteNum(int invite_num)
		{
			_inviteNum = invite_num;
		}

		/// <summary>
		/// フレンド招待コードの招待数を取得
		/// </summary>
		/// <returns>The user invite number.</returns>
		public static int GetUserInviteNum()
		{
			return _inviteNum;
		}

		/// <summary>
		/// フレンド招待コードの招待報酬情報をセット
		/// </summary>
		/// <param name="data">Data.</param>
		public static void SetInviteRewardData(System.Object data)
		{
			// A null argument casts to null and the loop is skipped. A value that is not a
			// dictionary throws InvalidCastException.
			var dict = (System.Collections.IDictionary)data;

			if (dict != null)
			{
				foreach (System.Collections.DictionaryEntry kv in dict)
				{
					var rewards = (System.Collections.IDictionary)kv.Value;
					var invite_num = (string)kv.Key;
					// Inner keys are dropped and the values are renumbered 0, 1, … in enumeration
					// order. For example, {"5": {a: "x", b: "y"}} stores entry 5 as {0: "x", 1:
					// "y"}.
					var i = 0;
					var data_info = new Dictionary<int, string>();

					foreach (System.Collections.DictionaryEntry reward_data in rewards)
					{
						var reward = (string)reward_data.Value;

						data_info[i] = reward;
						i++;
					}

					// Merges into the existing table and overwrites any entry with the same invite
					// count. Outer keys must be numeric strings, or int.Parse throws.
					_inviteRewardData[int.Parse(invite_num)] = data_info;
				}
			}
		}

		/// <summary>
		/// フレンド招待コードの招待報酬情報を取得
		/// </summary>
		/// <returns>The invite reward data.</returns>
		public static Dictionary<int, Dictionary<int, string>> GetInviteRewardData()
		{
			return _inviteRewardData;
		}

		/// <summary>
		/// フレンド招待報酬のシーズンパスのキャラクターをセット
		/// </summary>
		/// <param name="data">Data.</param>
		public static void SetRewardCharaData(System.Object data)
		{
			var dict = (System.Collections.IDictionary)data;

			if (dict != null)
			{
				// Outer keys are ignored and each entry is re-keyed by its own chara_id, so of two
				// entries with the same chara_id the later one is kept.
				foreach (System.Collections.DictionaryEntry kv in dict)
				{
					var data_info = new Dictionary<string, string>();
					var reward_data = (System.Collections.IDictionary)kv.Value;

					data_info["chara_id"]	= reward_data["chara_id"].ToString();
					data_info["name"]		= reward_data["name"].ToString();
					_rewardCharaDataList[int.Parse(data_info["chara_id"])] = data_info;
				}
			}
		}

		/// <summary>
		/// フレンド招待報酬のシーズンパスのキャラクターを取得
		/// </summary>
		/// <returns>The reward chara data.</returns>
		public static Dictionary<int, Dictionary<string, string>> GetRewardCharaData()
		{
			return _rewardCharaDataList;
		}

		/// <summary>
		/// フレンド招待報酬のシーズンパスのキャラクター設定情報をセット
		/// </summary>
		/// <param name="data">Data.</param>
		public static void SetRewardCharaSettingData(System.Object data)
		{
			var dict = (System.Collections.IDictionary)data;

			if (dict != null)
			{
				foreach (System.Collections.DictionaryEntry kv in dict)
				{
					var setting_data = (System.Collections.IDictionary)kv.Value;
					var chara_id = (string)kv.Key;
					var data_info = new Dictionary<string, int>();

					// ポーズ情報をセット
					if (setting_data.Contains("pose"))
					{
						data_info["pose"] = int.Parse(setting_data["pose"].ToString());
					}

					// コスチューム情報をセット
					if (setting_data.Contains("costume"))
					{
						data_info["costume"] = int.Parse(setting_data["costume"].ToString());
					}

					_rewardCharaSettingList[int.Parse(chara_id)] = data_info;
				}
			}
		}

		/// <summary>
		/// フレンド招待報酬のシーズンパスのキャラクター設定情報を取得
		/// </summary>
		/// <returns>The reward chara setting data.</returns>
		public static Dictionary<int, Dictionary<string, int>> GetRewardCharaSettingData()
		{
			return _rewardCharaSettingList;
		}

		/// <summary>
		/// フレンド招待コードの発行できるコードの取得
		/// </summary>
		/// <returns>The invite code data.</returns>
		public static Dictionary<string, object> GetInviteCodeData()
		{
			return _inviteCodeData;
		}

		/// <summary>
		/// SNS投稿文の取得
		/// </summary>
		/// <returns>The custom posts text.</returns>
		public static string GetSnsPostsText(SnsDetailWindow.SNS_TYPE a_type)
		{
			string text = string.Empty;

			// Types other than TWITTER and LINE fall through both checks and return an empty
			// string.
			if (a_type == SnsDetailWindow.SNS_TYPE.TWITTER)
			{
				text = posts_text_twitter;
			}

			if(a_type == SnsDetailWindow.SNS_TYPE.LINE)
			{
				text = posts_text_line;
			}
			
			return text;
		}

		/// <summary>
		/// ページURLの取得
		/// </summary>
		/// <returns>The web page URL.</returns>
		public static string GetWebPageUrl()
		{
			return _webPageUrl;
		}

		/// <summary>
		/// フレンド申請を受けた数をセットする
		/// </summary>
		/// <param name="a_request_receive_num">A_request_receive_num.</param>
		public static void setRequestRecieveNum( int a_request_receive_num )
		{
			_friend_request_receive_num = a_request_receive_num;
			Common.Log2("setRequestRecieveNum:" + _friend_request_receive_num, Common.LogLevel.ONLY_DEBUG);
		}

		/// <summary>
		/// フレンド申請を受けた数を返す
		/// </summary>
		/// <returns>The request recieve number.</returns>
		public static int getRequestRecieveNum()
		{
			return _friend_request_receive_num;
		}

		/// <summary>
		/// フレンドの詳細をセット
		/// </summary>
		/// <returns>The friend user data.</returns>
		public static void setFriendUserData( FriendData a_friend_data )
		{
			// FriendData is a struct, so a copy is stored and later edits to the caller's variable
			// do not reach it. Only the _work_obj reference is shared.
			_select_user_friend_data = a_friend_data;
			Common.Log2("setFriendUserData:" + _select_user_friend_data._user_id, Common.LogLevel.ONLY_DEBUG);
		}

		/// <summary>
		/// フレンドの詳細を返す
		/// </summary>
		/// <returns>The friend user data.</returns>
		public static FriendData getFriendUserData()
		{
			// Returns a copy. Changing it does not change the stored selection until it is passed
			// back through setFriendUserData.
			return _select_user_friend_data;
		}

		/// <summary>
		/// フレンド用のメニュータブ切り替えフラグの設定
		/// </summary>
		/// <param name="a_set_flg">If set to <c>true</c> a set flg.</param>
		public static void setFriendTabChangeFlg( bool a_set_flg )
		{
			_friend_tab_change_flg = a_set_flg;
			Common.Log2("setTreatmentTabChangeFlg:" + _friend_tab_change_flg, Common.LogLevel.ONLY_DEBUG);
		}
		
		/// <summary>
		/// フレンド用のメニュータブ切り替えフラグの判定
		/// </summary>
		/// <returns><c>true</c>, if friend tab change flg was gotten, <c>false</c> otherwise.</returns>
		public static bool getFriendTabChangeFlg()
		{
			return _friend_tab_change_flg;
		}

		/// <summary>
		/// フレンド申請制限などの機能ダイアログのフラグセット
		/// </summary>
		/// <param name="a_set_flg">If set to <c>true</c> a set flg.</param>
		public static void setAppDialogViewFlg( bool a_set_flg )
		{
			_app_dialog_view_flg = a_set_flg;
			Common.Log2("setAppDialogViewFlg:" + _app_dialog_view_flg, Common.LogLevel.ONLY_DEBUG);
		}

		/// <summary>
		/// フレンド申請制限機能ダイアログのフラグ判定
		/// </summary>
		/// <returns><c>true</c>, if app dialog view flg was gotten, <c>false</c> otherwise.</returns>
		public static bool getAppDialogViewFlg()
		{
			return _app_dialog_view_flg;
		}

		/// <summary>
		/// 検索ダイアログのフラグセット
		/// </summary>
		/// <param name="a_set_flg">If set to <c>true</c> a set flg.</param>
		public static void setSeachDialogFlg( bool a_set_flg )
		{
			_search_dialog_flg = a_set_flg;
			Common.Log2("setSeachDialogFlg:" + a_set_flg, Common.LogLevel.ONLY_DEBUG);
		}

		/// <summary>
		/// 検索ダイアログのフラグ判定
		/// </summary>
		/// <returns><c>true</c>, if seach dialog flg was gotten, <c>false</c> otherwise.</returns>
		public static bool getSeachDialogFlg()
		{
			return _search_dialog_flg;
		}

		/// <summary>
		/// フレンド機能用ダイアログのボタン判定フラグをセット
		/// </summary>
		public static void setAppDialogFncFlg( bool a_set_flg )
		{
			_app_dialog_fnc_flg = a_set_flg;
			Common.Log2("setAppDialogFncFlg:" + _app_dialog_fnc_flg, Common.LogLevel.ONLY_DEBUG);
		}

		/// <summary>
		/// フレンド機能用ダイアログのボタン判定フラグを返す
		/// </summary>
		/// <returns><c>true</c>, if app dialog fnc flg was gotten, <c>false</c> otherwise.</returns>
		public static bool getAppDialogFncFlg()
		{
			return _app_dialog_fnc_flg;
		}

		/// <summary>
		/// フレンド招待コード入力ダイアログタイプのセット
		/// </summary>
		public static void setAppDialogViewType( int a_set_type )
		{
			_app_dialog_type = a_set_type;
			Common.Log2("setAppDialogViewType:" + _app_dialog_view_flg, Common.LogLevel.ONLY_DEBUG);
		}

		/// <summary>
		/// フレンド招待コード入力ダイアログタイプを返す
		/// </summary>
		public static int getAppDialogViewType()
		{
			return _app_dialog_type;
		}

		/// <summary>
		/// 制限ダイアログの表示タイプを切り替える
		/// </summary>
		/// <param name="a_set_type">A_set_type.</param>
		public static void setMaxDialogViewType( int a_set_type )
		{
			// Overrides the value that setFriendDBData derives from exe_result. -1 matches the
			// no-dialog state set by initFriendAppData.
			_max_dialog_type = a_set_type;
		}

		/// <summary>
		/// 制限ダイアログの表示タイプを返す
		/// </summary>
		/// <returns>The max dialog view type.</returns>
		public static int getMaxDialogViewType()
		{
			return _max_dialog_type;
		}

		/// <summary>
		/// フレンド用代入文字列保持
		/// </summary>
		/// <param name="a_str_id">A_str_id.</param>
		public static void setFriendInputId( string a_str_id )
		{
			_friend_input_id = a_str_id;
		}

		/// <summary>
		/// フレンド用代入文字列を返す
		/// </summary>
		/// <returns>The fiend input identifier.</returns>
		public static string getFriendInputId()
		{
			return _friend_input_id;
		}
		
		/// <summary>
		/// フレンドのレンタルデータを返す
		/// </summary>
		/// <returns>The friend rental data.</returns>
		public static Dictionary<string, string> getFriendRentalData()
		{
			return _friend_rental_data;
		}
		
		/// <summary>
		/// 長押し移動を切る場合のリセット
		/// </summary>
		public static FriendData ResetFriendData()
		{
			// Builds a sentinel with every int at -1 and every reference null. This differs from
			// new FriendData(), whose ints are 0, so _user_id -1 tells the two apart.
			FriendData reset_data;
			reset_data = new FriendData ();
			reset_data._user_id			= -1;
			reset_data._user_lv			= -1;
			reset_data._user_name		= null;
			reset_data._league_name		= null;
			reset_data._captain_man_id	= -1;
			reset_data._captain_chara_id= -1;
			reset_data._pose			= -1;
			reset_data._costume			= -1;
			reset_data._update_time		= null;
			reset_data._new_flg			= -1;
			reset_data._work_obj		= null;
			return reset_data;
		}
	}
}
