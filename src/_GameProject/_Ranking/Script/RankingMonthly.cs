/*
 * Loads and shows the ranking of users who contributed to one character over a month. Init stores
 * a completion callback and sends the ranking request for the character id and month flag held in
 * RankingSaveData. CreateRanking then builds one scrolled row per entry through InitList, and
 * InitUI fills the character, user, reward and header panels. Both read the same response, which
 * is stored in _http_loader under the key "get_user_ranking". Once the rows exist, Update switches
 * off any row that has scrolled well outside the view.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Ranking {

	//*****************************************************
	public class RankingMonthlyUser : SingletonMonoBehaviour<RankingMonthlyUser> {

		[SerializeField] private ScrollControlList _scroll_list;
		[SerializeField] private GameObject _parent;

		[SerializeField] private GameObject _chara_image;
		[SerializeField] private GameObject _chara_name;
		[SerializeField] private GameObject _chara_fan_point;
		[SerializeField] private GameObject _chara_ranking_no;
		[SerializeField] private GameObject _chara_ranking_no_yesterday;

		[SerializeField] private GameObject _user_name;
		[SerializeField] private GameObject _user_fan_point;
		[SerializeField] private GameObject _user_ranking_no;

		[SerializeField] private GameObject _this_month;

		[SerializeField] private GameObject _reward_interface;
		[SerializeField] private GameObject _reward_name;
		[SerializeField] private GameObject _get_reward_no;

		[SerializeField] private GameObject _return_btn;

		[SerializeField] private ScrollControlListBar _bar;

		[SerializeField] private Marquee _navi;

		/// <summary>
		/// Holds every row created by InitList, so that Update can switch each one on or off by its
		/// screen position.
		/// </summary>
		private List<GameObject> _scroll_obj = new List<GameObject>();

		/// <summary>
		/// Set by Init and handed to the HttpLoader, which calls it when the ranking request
		/// completes.
		/// </summary>
		private Action<HttpLoader> _success;

		private HttpLoader _http_loader = new HttpLoader();

		/// <summary>
		/// Copied from RankingSaveData in Init; LoadPHP, LoadSprite and InitUI all use this same
		/// id.
		/// </summary>
		private int _chara_id;

		//*****************************************************
		void Start () {

		}
		
		//*****************************************************
		void Update () {
			// Runs every frame over all rows, switching each one on or off so that rows far
			// outside the view are not drawn.
			for (int i = 0; i < _scroll_obj.Count; i++) {
				if( isOutScreen(_scroll_obj[i].transform.position) == true )
				{
					_scroll_obj[i].SetActive( false );
				} else {
					_scroll_obj[i].SetActive( true );
				}
			}

		}

		public bool isOutScreen(Vector3 position)
		{
			// The scroll list's camera maps the world position to viewport space, where y runs
			// from 0 at the bottom to 1 at the top.
			Vector3 position_view_port = _scroll_list.GetCamera ().GetComponent<Camera>().WorldToViewportPoint(position);

			// Rows count as off screen only when y is outside the range -0.2 to 1.2. For example,
			// y = 1.1 keeps the row active, while y = 1.3 hides it.
			float screen_margin = 0.2f;

			if (position_view_port.y <= 0 - screen_margin ||
				position_view_port.y >= 1 + screen_margin) {
				return true;
			}

			return false;
		}

		//*****************************************************
		public void Init( Action<HttpLoader> Success )
		{
			_success = Success;

			// The id is read once here, so a later change in RankingSaveData takes effect only on
			// the next Init.
			_chara_id = SingletonMonoBehaviour<RankingSaveData>.Instance._chara_id;

			LoadPHP ( _chara_id, SingletonMonoBehaviour<RankingSaveData>.Instance._this_month_flg );

			// Resets the scroll list's row count to zero, so that rows added later by InitList are
			// numbered from 0.
			_scroll_list.SetNum (0);
		}

		public void Reset()
		{
		}

		private void LoadPHP( int chara_id, bool this_month_flg = true )
		{
			string url_path = string.Empty;

			// A true flag requests the current month's script; false requests the previous month's
			// script. Both send only chara_id.
			if( this_month_flg == true ){
				url_path = "web/ranking/get_user_ranking.php";
			}else{
				url_path = "web/ranking/get_user_ranking_prev.php";
			}
			
			string url = Common.GetWebServerURL( url_path );
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("chara_id", chara_id.ToString());

			_http_loader.Startup();
			_http_loader.AddRequest( "get_user_ranking", url, param, HttpRequest2.SIMPLE_MODE.NONE, true );
			_http_loader.SetCmpCallback( _success );
			_http_loader.StartRequest();
		}
		//*****************************************************
		public void CreateRanking()
		{
			// The response must already be in _http_loader, so this may only run after the request
			// has completed.
			Dictionary<string, object> res_dict = _http_loader.GetResponceData("get_user_ranking");

			Dictionary<string, object> user_ranking_data = (Dictionary<string, object>)res_dict["user_ranking_data"];

			if( user_ranking_data != null )
			{
				// Rows are stored under the string keys "0" up to "Count-1", so a missing index
				// would throw here.
				for( int i = 0 ; i < user_ranking_data.Count; i++ )
				{
					Dictionary<string, object> row_data = (Dictionary<string, object>)user_ranking_data[i.ToString()];

					InitList( row_data );

				}
			}

			// Rows are built before InitUI fills the panels, and the bar is rescaled last so that
			// it reflects the final row count.
			InitUI();
			_bar.SetScale();

		}
		
		//*****************************************************
		public void LoadSprite()
		{
			GameLib.GameAssetMgr lib_asset_mgr = Singleton<GameLib.GameAssetMgr>.GetInstance();

			lib_asset_mgr.StartLoadAsset_Chara( this, _chara_id, 0, 0, "UserRankingSceneManager" );

		}

		//*****************************************************
		public void InitUI()
		{

			Dictionary<string, object> res_dict = _http_loader.GetResponceData("get_user_ranking");

			Dictionary<string, object> chara_data = (Dictionary<string, object>)res_dict["chara_data"];

			_chara_image.GetComponent<CharaBase>().Init( _chara_id, StdChara.FACE.BASIC );


			string get_fan_point = Common.GetValueCommaStr( long.Parse( chara_data["fan_point"].ToString() ) );
			_chara_fan_point.GetComponent<TextUnit>().SetText(get_fan_point);


			// A null or "0" rank becomes the number 0. The reward check further down also compares
			// against this value.
			string get_ranking_no = string.Empty;
			if( chara_data["ranking_no"] == null ||
			    chara_data["ranking_no"].ToString() == "0"){
					get_ranking_no = "0";
			}else{
				get_ranking_no = chara_data["ranking_no"].ToString();
			}
			_chara_ranking_no.GetComponent<RankingCharaRank>().SetRank( int.Parse( get_ranking_no ) );

			string get_yesterday_ranking_no = string.Empty;
			// A missing or zero rank for yesterday shows as "-". Any other value is
			// comma-formatted; for example, 1234 becomes "1,234".
			if( chara_data["ranking_no_yesterday"] == null ||
			   chara_data["ranking_no_yesterday"].ToString() == "0"){
				get_yesterday_ranking_no = "-";
			}else{
				get_yesterday_ranking_no = chara_data["ranking_no_yesterday"].ToString();
				get_yesterday_ranking_no = Common.GetValueCommaStr( long.Parse( get_yesterday_ranking_no ) );
			}
			_chara_ranking_no_yesterday.GetComponent<TextUnit>().SetText(get_yesterday_ranking_no);
			




			_chara_name.GetComponent<TextUnit>().SetText(chara_data["name"].ToString());



			Dictionary<string, object> my_data = (Dictionary<string, object>)res_dict["my_data"];

			_user_name.GetComponent<TextUnit>().SetText(my_data["owner_name"].ToString());

			string user_ranking = my_data["fan_point"].ToString();
			user_ranking = Common.GetValueCommaStr( long.Parse( user_ranking ) );

			_user_fan_point.GetComponent<TextUnit>().SetText(user_ranking);

			string get_user_ranking_no = my_data["ranking_no"].ToString();
			// A user rank of "0" means the user is not ranked, so "-" is shown in its place.
			if( get_user_ranking_no == "0" ){
				get_user_ranking_no = "-";
			}
			_user_ranking_no.GetComponent<TextUnit>().SetText( get_user_ranking_no );
			





			// For the previous month the number steps back by one and wraps around. For example,
			// _month = 1 becomes 0, then 12, which selects index 11 below.
			int rank_id = SingletonMonoBehaviour<RankingSaveData>.Instance._month;

			if( SingletonMonoBehaviour<RankingSaveData>.Instance._this_month_flg != true ){
				rank_id--;
				if( rank_id < 1 ){
					rank_id = 12;
				}
			}

			// RankingPrefabChange uses indices starting at zero, so month 12 maps to element 11.
			_this_month.GetComponent<RankingPrefabChange>().Change( rank_id - 1 );
			
			_return_btn.GetComponent<TopMenuButtonReturn>().SetScene("ranking_chara");
			
			
			
			
			
			
			
			
			
			Dictionary<string, object> reward_list = (Dictionary<string, object>)res_dict["reward_data"];
			if( reward_list != null )
			{
				bool reward_exist_flg = false;

				for( int i = 0; i < reward_list.Count; i++ )
				{
					Dictionary<string, object> reward = (Dictionary<string, object>)reward_list[i.ToString()];
					// A reward band matches when fan_rank_top ≤ rank ≤ fan_rank_bottom. For
					// example, rank 5 falls in the band 1–10. If several bands match, the last
					// one's texts are the ones left showing.
					if( int.Parse( reward["fan_rank_top"].ToString() ) <= int.Parse( get_ranking_no )
					   && int.Parse( reward["fan_rank_bottom"].ToString() ) >= int.Parse( get_ranking_no )
					   ){

						_get_reward_no.GetComponent<TextUnit>().SetText(reward["contribute_rank_bottom"].ToString());

						Dictionary<string, object> item_data = (Dictionary<string, object>)reward["item_data"];


						_reward_name.GetComponent<TextUnit>().SetText(item_data["name"].ToString());

						reward_exist_flg = true;
						
					}
				}


				// With no matching band, or no reward data at all, the reward panel is hidden.
				if (reward_exist_flg == false) {
					_reward_interface.SetActive(false);
				}

			}else{
				_reward_interface.SetActive(false);
			}


			

			Dictionary<string, object> date = (Dictionary<string, object>)res_dict["date"];

			string add_navi = string.Empty;

			// The date range is put at the front of the text only when the response holds a
			// non-empty date entry. The character name and the update hour are always added after
			// it.
			if( date != null && date.Count != 0)
			{
				DateTime start_date = DateTime.Parse( date["start_time"].ToString() );
				DateTime end_date = DateTime.Parse( date["end_time"].ToString() );

				add_navi = start_date.Month.ToString() + "月";
				add_navi += start_date.Day.ToString() + "日";
				add_navi += "到";
				add_navi += end_date.Month.ToString() + "月";
				add_navi += end_date.Day.ToString() + "日";
				add_navi += "為止";
			}

			add_navi += chara_data["name"].ToString() + "に貢献したユーザーランキングです。";
			add_navi += "排行榜將在毎日"+ res_dict["update_time"].ToString()  +"點時更新。";

			_navi.SetText( add_navi, true, false );

		}

		//*****************************************************
		public void InitList( Dictionary<string, object> row_data ) {

			// Each call creates a new row from the prefab. SetObjectParam positions it by using
			// the current row count as its index.
			GameObject obj = GameObject.Instantiate( Resources.Load( "Prefabs/Ranking/UserRankingRow" ) ) as GameObject;
			_scroll_list.SetObjectParam( ref obj, _scroll_list.GetNum() );

			Vector3 localScale = new Vector3(obj.transform.localScale.x, obj.transform.localScale.y, obj.transform.localScale.z);
			_scroll_list.AddNum(obj, -1, -1);

			obj.transform.parent = _parent.transform;
			obj.transform.localScale = localScale;

			obj.GetComponent<UserRankingRow>().SetData( row_data );

			_scroll_obj.Add( obj );

		}
		
	}
}
