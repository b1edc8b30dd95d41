/*
 * Builds, filters and scrolls the monthly character ranking list. InitStart queues one
 * "get_ranking" request, starts downloads of two costume images into _costume_data and
 * _costume_icon_data, resets the month and world filters, and hands the loader to the caller's
 * Success callback. Preparation, CreateRanking, LoadSprite and ScrollChangeRecord all read that
 * cached response, so they depend on it having arrived. ChangeRanking maps the two filter flags to
 * one of four response sections, and CreateRanking fills up to 30 rows, reusing row objects across
 * calls. Update then calls ScrollChangeRecord each frame, which slides a 30-record window over the
 * section and rewrites row data instead of adding rows.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using help;

namespace Ranking
{
	public class RankingMonth : SingletonMonoBehaviour< RankingMonth >
	{
		//--------------------------------------------------------------
		//	Fields.
		//--------------------------------------------------------------
		//	Const.
		//--------------------------------------------------------------
		public const long _costume_min_id	= 10000000;	// 衣装IDの最小値. アイテムはこれより小さい値

		/// <summary>
		/// Width of the record window. CreateRanking creates at most this many row objects, and
		/// ScrollChangeRecord moves the window by this value minus _load_record_margin and writes
		/// the records into those same rows.
		/// </summary>
		private const int _record_num	= 30;			// 1スクロール単位の表示件数.
		
		//--------------------------------------------------------------
		//	Member.
		//--------------------------------------------------------------
		[SerializeField] private ScrollControlList	_scroll_list;			// 一定方向にスクロールするリスト（根幹のオブジェクト）.
		[SerializeField] private GameObject			_parent;				// オブジェクトの親.

		/// <summary>
		/// Set by Preparation from the first reward entry of the this-month world ranking; the
		/// image next to it uses the texture held in _costume_data.
		/// </summary>
		[SerializeField] private GameObject                 _rule_item_name;        // アイテム名.
		[SerializeField] private GameObject                 _rule_item_image;       // アイテム画像.

		[SerializeField] private RankingMonthButton			_this_month_btn;		// 今月ボタン.
		[SerializeField] private RankingMonthButton			_prev_month_btn;		// 先月ボタン.
		[SerializeField] private RankingPrefabChange 		_title_month;			// タイトル横の月表示.
		[SerializeField] private ScrollControlListBar 		_bar;					// 画面の端に表示するスクロールのバー.
		[SerializeField] private Marquee 					_navi;					// ナビ説明テキスト.

		[SerializeField] private GameObject 				_no_data_obj;			// データ無しの表示.
		[SerializeField] private GameObject					_end_fan_ranking_obj;	// 集計が終了した応援ランキング.

		[SerializeField] private RankingWorldBtn 			_ranking_button_all_user;	// ワールドボタン.
		[SerializeField] private RankingWorldBtn 			_ranking_button_personal;	// 個人ボタン.

		[SerializeField] private HelpButtonAction 			_btn_open_rule;		// ルール表示ボタン.

		/// <summary>
		/// Holds the "get_ranking" response; every method that builds or scrolls the list reads its
		/// data from here under that key.
		/// </summary>
		private HttpLoader _http_loader 							= new HttpLoader();						// 通信クラス.
		private List< GameObject > _scroll_obj						= new List<GameObject>();				// オブジェクトリスト.
		/// <summary>
		/// Filled under the key "img" by onEndLoadImg; Preparation reads that texture, so the
		/// download has to be finished before Preparation runs.
		/// </summary>
		private Dictionary< string, object > _costume_data	 		= new Dictionary< string, object >();	// アイテムデータ.
		public  Dictionary< string, object > _costume_icon_data 	= new Dictionary< string, object >();	// 衣装アイコンデータ.
		/// <summary>
		/// Section key chosen by ChangeRanking; ScrollChangeRecord reads from the same section, so
		/// scrolling stays within the list being shown.
		/// </summary>
		private string _responce_name;						// レスポンス名（ランキングの種類）.
		private int _total_record_num;			// レコードの全体件数.
		/// <summary>
		/// Together with _scrol_bottom_id this forms the half-open range [top, bottom) of record
		/// ids, and row object k shows record top + k.
		/// </summary>
		private int _scrol_top_id;				// 今現在表示されてる頭のレコードID.
		private int _scrol_bottom_id;			// 今現在表示されてる末端のレコードID.
		/// <summary>
		/// Replaced in Preparation by twice the scroll list's row count. With 3 rows it becomes 6,
		/// so each load shifts the window by 30 - 6 = 24 records and keeps 6 already-seen records.
		/// </summary>
		private int _load_record_margin			= 6;	// スクロールするにあたって、どのタイミングでデータを読み込み直すか.
		/// <summary>
		/// Cleared once the window reaches the last record, which stops isScrollSide from
		/// requesting more at the bottom end; set back to true by CreateRanking and by each window
		/// move.
		/// </summary>
		private bool _able_scroll_down = true;			// 末端のレコードがロードできているか.
		private bool _scrol_flg;				// スクロール中判定.
		/// <summary>
		/// Y position of the first row right after data was last written, measured with the list at
		/// rate 0; isScrollSide compares the current position against it.
		/// </summary>
		private float _first_record_pos_y;		// 先頭レコードのY座標.
		/// <summary>
		/// Rate from 0 to 1 that ScrollChangeRecord applies after swapping data, so the view lands
		/// near the records the user was looking at.
		/// </summary>
		private float _scroll_rate;				// スクロール位置.

		//--------------------------------------------------------------
		//	Accessor.
		//--------------------------------------------------------------
		//	Const.
		//--------------------------------------------------------------
		//	Member.
		//--------------------------------------------------------------
		//--------------------------------------------------------------
		//	Methods.
		//--------------------------------------------------------------
		//	Unity.
		//--------------------------------------------------------------
		void Start()
		{
		}
		void Update()
		{
			// Polled every frame; ScrollChangeRecord returns at once unless the list sits at an
			// end that still has records beyond it.
			ScrollChangeRecord();
		}
		/// <summary>
		/// Converts the position into the scroll camera's viewport and returns true only when it
		/// lies more than 0.2 of the viewport height above or below the visible area. For example,
		/// a viewport y of -0.25 or 1.3 gives true, while 1.1 gives false.
		/// </summary>
		public bool isOutScreen (Vector3 position)
		{
			Vector3 viewport_pos = _scroll_list.GetCamera().GetComponent<Camera>().WorldToViewportPoint (position);

			float margin = 0.2f;

			if (viewport_pos.y <= 0-margin || viewport_pos.y >= 1+margin) {
				return true;
			}

			return false;
		}
		//--------------------------------------------------------------
		//	Member.
		//--------------------------------------------------------------
		/// <summary>
		/// 初期表示.
		/// </summary>
		/// <returns></returns>
		public void InitStart( System.Action< HttpLoader > Success )
		{
			// ランキングを取得.
			string url	= Common.GetWebServerURL( "web/ranking/get_ranking_data.php" );
			// The request carries no parameters; the one reply holds every ranking section.
			Dictionary<string, object> post_data = new Dictionary<string, object>();

			_http_loader.Startup();

			_http_loader.AddRequest( "get_ranking", url, post_data, HttpRequest2.SIMPLE_MODE.NONE, true );

			string path	= "costume/0001.png";
			// Each download passes its own dictionary as the callback parameter, and onEndLoadImg
			// stores the texture into whichever dictionary it was given.
			url	= Common.GetDataServerURL( path, "cmn/", null );

			// 画像のダウンロード.
			Singleton<DataLoaderMgr>.GetInstance().requestLoad( 1, url, _costume_data, this.onEndLoadImg );

			path	= "costume/icon_0001.png";
			url		= Common.GetDataServerURL( path, "cmn/", null );

			// 画像のダウンロード.
			Singleton<DataLoaderMgr>.GetInstance().requestLoad( 1, url, _costume_icon_data, this.onEndLoadImg );

			// 今月&全てフィルタから.
			SingletonMonoBehaviour< RankingSaveData >.Instance._this_month_flg	= true;
			// Every entry to the screen starts on this month and the world filter, whatever
			// RankingSaveData held before.
			SingletonMonoBehaviour< RankingSaveData >.Instance._world_flg		= true;

			_ranking_button_all_user.Change();
			_ranking_button_personal.Change();

			// Success receives this loader when the queued request completes.
			_http_loader.SetCmpCallback( Success );

			_http_loader.StartRequest();
		}
		/// <summary>
		/// Builds the list for the current filters first, then reads the this-month world section
		/// only for the rule dialog and the month display. If that section is empty, it returns
		/// before setting the reward, the load margin, the month buttons and the saved month, which
		/// then keep their earlier values.
		/// </summary>
		public void Preparation()
		{
			// ランキング表示のタイプを変更.
			ChangeRanking();

			Dictionary<string, object> rsp_data = _http_loader.GetResponceData( "get_ranking" );

			Dictionary<string, object> rsp_data_get_chara_ranking = (Dictionary< string, object >)rsp_data[ "get_ranking" ];

			Dictionary<string, object> ranking_data = (Dictionary< string, object >)rsp_data_get_chara_ranking[ "get_chara_ranking" ];

			if( ranking_data == null || ranking_data.Count == 0 )
			{
				return;
			}

			Dictionary<string, object> reward_data_ary = (Dictionary<string, object>)ranking_data[ "reward_data" ];

			if( reward_data_ary != null && reward_data_ary.Count != 0 )
			{
				// Only reward entry "0" is shown in the rule dialog, even when the section holds
				// more.
				Dictionary<string, object> record_0 = (Dictionary<string, object>)reward_data_ary[ "0" ];
				Dictionary<string, object> record_0_item_data = (Dictionary<string, object>)record_0[ "item_data" ];

				_rule_item_name.GetComponent< TextUnit >().SetText( record_0_item_data[ "name" ].ToString() );

				Texture2D tex = _costume_data[ "img" ] as Texture2D;
				Rect rect = new Rect( 0,0,tex.width, tex.height );

				Sprite sprite = Sprite.Create( tex, rect, new Vector2(0.5f, 0.5f) );
				_rule_item_image.GetComponent< SpriteRenderer >().sprite = sprite;
			}

			// ロードマージンは 1行分以上確保.
			_load_record_margin = _scroll_list.GetRows() * 2;

			// The server's current month drives both month buttons; the previous-month button
			// steps back by itself. The title receives month - 1, so month 5 passes 4.
			int month = int.Parse( rsp_data[ "this_month" ].ToString() );

			// 表示月.
			_this_month_btn.Init( month );
			_prev_month_btn.Init( month );

			// 年月.
			_title_month.Change( month - 1 );

			// 保存.
			SingletonMonoBehaviour< RankingSaveData >.Instance._month = month;
		}

		/// <summary>
		/// ランキングを生成ます
		/// </summary>
		public void CreateRanking( string responce_name )
		{
			// Each new list starts at the top of the window, with downward loading allowed.
			_responce_name			= responce_name;
			_scrol_top_id			= 0;
			_able_scroll_down 		= true;

			// The scroll list's count and registered objects are emptied, but the rows in
			// _scroll_obj are kept for reuse below.
			_scroll_list.SetNum( 0 );
			_scroll_list.ClearObjectList();
			_scroll_list.SetPosY_fromRate( 0 );

			Dictionary<string, object> rsp_data = _http_loader.GetResponceData( "get_ranking" );

			Dictionary<string, object> rsp_data_get_chara_ranking = (Dictionary< string, object >)rsp_data[ "get_ranking" ];

			Dictionary<string, object> ranking_data = (Dictionary< string, object >)rsp_data_get_chara_ranking[ _responce_name ];

			// With no data in the section, every row is hidden and the total becomes 0, so
			// isScrollSide finds nothing to load. This path returns before the notices and the
			// scroll bar are updated.
			if( ranking_data == null || ranking_data.Count == 0 )
			{
				for ( int i = 0; i < _scroll_obj.Count; i ++ ) {
					_scroll_obj[i].SetActive( false );
				}
				_total_record_num = 0;
				return;
			}

			// Both notices start on, and the checks below switch them off; rows are listed only
			// when both end up off.
			bool no_ranking				= true;	// データ無しの表示
			bool end_fan_ranking		= true;	// 応援ランキングの集計終了表示

			if( Singleton< UserInfo >.GetInstance().VoteStartFlg == 0 )
			{
				end_fan_ranking = false;
			}

			Dictionary<string, object> date_data = (Dictionary<string, object>)ranking_data[ "date" ];

			string notes_moth_date = string.Empty;
			// The period's start and end dates become month/day text for the navigation line. The
			// title month then follows the period's start month rather than the server's current
			// month.
			if( date_data != null && date_data.Count != 0 )
			{
				System.DateTime show_moth_start_date	= DateTime.Parse( date_data[ "start_time" ].ToString() );
				System.DateTime show_moth_end_date		= DateTime.Parse( date_data[ "end_time" ].ToString() );

				notes_moth_date += show_moth_start_date.Month.ToString() + "月";
				notes_moth_date += show_moth_start_date.Day.ToString() + "日";
				notes_moth_date += "到";
				notes_moth_date += show_moth_end_date.Month.ToString() + "月";
				notes_moth_date += show_moth_end_date.Day.ToString() + "日";
				notes_moth_date += "為止";

				// 年月.
				_title_month.Change( int.Parse( show_moth_start_date.Month.ToString() ) - 1 );
			}

			//  コメント.
			if( SingletonMonoBehaviour< RankingSaveData >.Instance._world_flg )
			{
				notes_moth_date += "全部玩家的球迷數排行榜。";
			}
			else
			{
				notes_moth_date += "您個人的球迷數排行榜。";
			}

			// 集計.
			Dictionary<string, object> last_date = (Dictionary<string, object>)rsp_data[ "last_update_date" ];
			// Month and day of the last aggregation update come from the response's
			// "last_update_date".
			int last_date_month = int.Parse( last_date[ "month" ].ToString() );
			int last_date_day = int.Parse( last_date[ "day" ].ToString() );
			if( SingletonMonoBehaviour< RankingSaveData >.Instance._this_month_flg )
			{
				// When this_month is below 3, the end-of-aggregation notice is switched off.
				if( int.Parse( rsp_data[ "this_month" ].ToString() ) < 3 )
				{
					end_fan_ranking = false;
				}

				// 集計中.
				notes_moth_date += "  發佈" + last_date_month.ToString() + "月" + last_date_day.ToString() + "日" + rsp_data[ "update_time" ].ToString() + "點排名結果.";
			}
			else
			{
				// 集計されてるので表示しない.
				no_ranking = false;
				// Past months are already aggregated, so neither notice is shown and the rows are
				// listed.
				end_fan_ranking = false;
			}

			// A last update after day 1 means data exists, so the no-data notice stays off.
			// Viewing this month with a last update on day 1 therefore shows the no-data notice
			// instead of rows.
			if( last_date_day > 1 )
			{
				// 集計されてるので表示しない.
				no_ranking = false;
			}

			// ナビ.
			_navi.SetText( notes_moth_date, true );

			// 当月ランキングの過去データは応援ランキングは表示しない.
			if( responce_name == "get_chara_ranking_prev" || responce_name == "get_my_chara_ranking_prev" )
			{
				// The previous-month sections never show either notice.
				no_ranking		= false;
				end_fan_ranking	= false;
			}

			Dictionary<string, object> chara_ranking_data = (Dictionary<string, object>)ranking_data[ "chara_ranking_data" ];
			Dictionary<string, object> reward_data_ary = (Dictionary<string, object>)ranking_data[ "reward_data" ];

			// Every row is hidden first, and the loops below re-show only the rows that receive a
			// record, so rows left over from a longer list stay hidden.
			for ( int i = 0; i < _scroll_obj.Count; i ++ ) {
				_scroll_obj[i].SetActive( false );
			}

			_total_record_num = 0;
			if( chara_ranking_data != null && !no_ranking && !end_fan_ranking )
			{
				// 総レコード数を代入.
				_total_record_num = chara_ranking_data.Count;

				// 末端のレコードIDをスクロールして表示するレコードの最大値に代入.
				_scrol_bottom_id = _record_num;
				// The window starts as the first min(30, count) records. With 12 records, bottom
				// becomes 12 and 12 rows are filled; with 80 records, it becomes 30.
				if( _scrol_bottom_id > chara_ranking_data.Count ) {
					_scrol_bottom_id = chara_ranking_data.Count;
				}

				// The first call creates rows through InitList; later calls reuse the existing
				// rows and create only those beyond the current pool size.
				if( _scroll_obj.Count == 0 ) {
					// 最初はリストを作る.
					for( int i = 0; i < _scrol_bottom_id; i ++ )
					{
						Dictionary < string, object > record = ( Dictionary < string, object >)chara_ranking_data[ i.ToString() ];

						InitList( record, reward_data_ary );
					}
				}else{
					// ２回目以降は更新するだけ.
					for( int i = 0; i < _scrol_bottom_id; i ++ )
					{
						// 足りない分は作る.
						if( i >= _scroll_obj.Count )
						{
							InitList( ( Dictionary< string, object >)chara_ranking_data[ i.ToString() ], reward_data_ary );
							continue;
						}
						_scroll_obj[ i ].SetActive( true );
						Dictionary<string, object> record = ( Dictionary< string, object >)chara_ranking_data[ i.ToString() ];
						_scroll_obj[ i ].GetComponent<RankingCharaRow>().SetData( record );
						GameObject target_obj = _scroll_obj[ i ];
						// Reused rows get their index again and are registered again with the
						// scroll list, which was emptied above.
						_scroll_list.SetObjectParam( ref target_obj, i );
						_scroll_list.AddNum( target_obj );
					}
				}

				// ロード位置が変わるとき、オブジェクトの位置で判断しなければいけない.
				if( _scroll_obj.Count > 0 ) {
					// This baseline is taken with the list at rate 0, which was set at the start
					// of this method.
					_first_record_pos_y = _scroll_obj[ 0 ].transform.position.y;
				}
			}

			// The end-of-aggregation notice hides the list's camera and takes precedence over the
			// no-data notice.
			_end_fan_ranking_obj.SetActive( end_fan_ranking );
			_scroll_list.GetCamera().gameObject.SetActive( !end_fan_ranking );

			if( end_fan_ranking )
			{
				_no_data_obj.SetActive( false );
			}
			else
			{
				_no_data_obj.SetActive( no_ranking );
			}

			// スクロールバーの表示.
			_bar.SetScale();
			// The bar is resized for the new content and placed at the top, matching the list's
			// reset position.
			_bar.SetPos_fromRate( 0 );
		}

		/// <summary>
		/// リストの真ん中に表示するスプライトを読み込みます
		/// </summary>
		public void LoadSprite()
		{
			// Collects ids to preload: every character in the this-month and previous-month world
			// lists, plus reward ids from the previous month. Duplicates are kept, so a character
			// ranked in both months is requested once per occurrence.
			List< string > chara_id_list = new List< string >();

			Dictionary<string, object> rsp_data			= _http_loader.GetResponceData( "get_ranking" );
			Dictionary<string, object> rsp_data_get_chara_ranking	= (Dictionary< string, object >)rsp_data[ "get_ranking" ];

			Dictionary<string, object> ranking_data = (Dictionary< string, object >)rsp_data_get_chara_ranking[ "get_chara_ranking" ];

			if( ranking_data != null && ranking_data.Count != 0 )
			{
				Dictionary<string, object> chara_ranking_data = (Dictionary<string, object>)ranking_data[ "chara_ranking_data" ];
				for( int i = 0; i < chara_ranking_data.Count; i ++ )
				{
					Dictionary<string, object> record = (Dictionary<string, object>)chara_ranking_data[ i.ToString() ];

					string chara_id = record[ "chara_id" ].ToString();

					chara_id_list.Add( chara_id );
				}
			}

			// 前月のデータもあるので、そのキャラもロードしとく.
			Dictionary<string, object> ranking_data_prev = (Dictionary< string, object >)rsp_data_get_chara_ranking[ "get_chara_ranking_prev" ];

			if( ranking_data_prev != null && ranking_data_prev.Count != 0 )
			{
				Dictionary<string, object> chara_ranking_data = (Dictionary<string, object>)ranking_data_prev[ "chara_ranking_data" ];
				for( int i = 0; i < chara_ranking_data.Count; i ++ )
				{
					Dictionary<string, object> record = (Dictionary<string, object>)chara_ranking_data[ i.ToString() ];

					string chara_id = record[ "chara_id" ].ToString();

					chara_id_list.Add( chara_id );
				}
			}

			// 報酬アイテム.
			List< string > reward_id_list = new List< string >();

			if( ranking_data_prev != null && ranking_data_prev.Count != 0 )
			{
				Dictionary<string, object> reward_data_ary = (Dictionary<string, object>)ranking_data_prev[ "reward_data" ];

				if( reward_data_ary != null )
				{
					for( int index = 0; index < reward_data_ary.Count; index ++ )
					{
						Dictionary<string, object> reward_data = (Dictionary<string, object>)reward_data_ary[ index.ToString() ];
						Dictionary<string, object> item_data = (Dictionary<string, object>)reward_data[ "item_data" ];

						string id = item_data[ "id" ].ToString();

						// Ids at or above _costume_min_id are costumes and are skipped here; below
						// it, only CHARA and ITEM types are kept. For example, 9999999 is checked
						// for its type, while 10000000 is ignored.
						if( long.Parse( id ) < _costume_min_id )
						{
							ObjectIcon.TYPE type = (ObjectIcon.TYPE)int.Parse( item_data[ "type" ].ToString() );
							if( type == ObjectIcon.TYPE.CHARA )
							{
								chara_id_list.Add( id );
							}
							else if( type == ObjectIcon.TYPE.ITEM )
							{
								reward_id_list.Add( id );
							}
						}
					}
				}
			}

			for( int i = 0; i < chara_id_list.Count; i ++ ) {
				GameLib.GameAssetMgr mgr = Singleton<GameLib.GameAssetMgr>.GetInstance();
				// Each id starts its own asset load, with this component as owner and the tag
				// "RankingSceneManager".
				mgr.StartLoadAsset_CharaIcon( this, int.Parse( chara_id_list[ i ] ), 0, 0, "RankingSceneManager" );
			}

			for( int i = 0; i < reward_id_list.Count; i ++ ) {
				GameLib.GameAssetMgr mgr = Singleton<GameLib.GameAssetMgr>.GetInstance();
				mgr.StartLoadAsset_Item( this, int.Parse( reward_id_list[ i ] ), "RankingSceneManager" );
			}
		}

		/// <summary>
		/// 画像のダウンロード完了
		/// </summary>
		/// <param name="isSuccess"></param>
		/// <param name="type"></param>
		/// <param name="loadingData"></param>
		/// <param name="param"></param>
		void onEndLoadImg( bool isSuccess , int type , string url , object loadingData , object cbParam )
		{
			// On success, the texture is written under "img" into the dictionary passed as the
			// callback parameter; on failure, that dictionary is left as it was.
			if( isSuccess ) {
				IDictionary table = cbParam as IDictionary;

				Texture texture = loadingData as Texture;
				table["img"] = texture as object;
			}
		}

		/// <summary>
		/// ランキングの表示を変更
		/// </summary>
		public void ChangeRanking()
		{
			// This month with world gives "get_chara_ranking", and this month with personal gives
			// "get_my_chara_ranking". A past month uses the same keys with "_prev" appended.
			if( SingletonMonoBehaviour< RankingSaveData >.Instance._this_month_flg )
			{
				// 当月のランキング表示.
				if( SingletonMonoBehaviour< RankingSaveData >.Instance._world_flg )
				{
					CreateRanking( "get_chara_ranking" );
				}
				else{
					CreateRanking( "get_my_chara_ranking" );
				}
			}
			else{

				// 過去月のランキング表示.
				if( SingletonMonoBehaviour< RankingSaveData >.Instance._world_flg )
				{
					CreateRanking( "get_chara_ranking_prev" );
				}
				else{
					CreateRanking( "get_my_chara_ranking_prev" );
				}
			}
		}

		/// <summary>
		/// リストの作成.
		/// </summary>
		public void InitList( Dictionary<string, object> row_data, Dictionary<string, object> reward_data_ary )
		{
			// 作る.
			GameObject obj = Instantiate( Resources.Load( "Prefabs/Ranking/RankingCharaRow" ) ) as GameObject;

			// 番号をつける.
			_scroll_list.SetObjectParam( ref obj, _scroll_list.GetNum() );

			// リストに追加.
			_scroll_list.AddNum( obj );

			// 親をスクロールするオブジェクトに.
			obj.transform.parent = _parent.transform;
			
			// データをいれる.
			obj.GetComponent<RankingCharaRow>().SetData( row_data );

			// オブジェクトを登録.
			_scroll_obj.Add( obj );
		}

		/// <summary>
		/// スクロールリストのオブジェクトを削除します
		/// </summary>
		private void Reset()
		{
			// Destroys every object registered with the scroll list and empties both lists. Unity
			// also sends a message named Reset to components in the editor when they are added or
			// reset.
			List< GameObject > obj = _scroll_list.GetObjectList();
			for( int i = 0; i < obj.Count; i ++ ) {
				Destroy( obj[ i ] );
			}

			_scroll_list.ClearObjectList();
			_scroll_obj.Clear();
		}

		/// <summary>
		/// スクロールが上下しているかどうか.
		/// ロードする位置に来たかの判定用.
		/// </summary>
		/// <returns></returns>
		private bool isScrollSide()
		{
			// With no rows there is nothing to measure, so no load is triggered.
			if( _scroll_obj.Count == 0 || _scroll_obj[ 0 ] == null )
			{
				return false;
			}

			// The first row sitting lower than its baseline counts as scrolling toward earlier
			// records, and it only triggers a load while the window does not start at record 0.
			bool on_scroll_up = _scroll_obj[ 0 ].transform.position.y < _first_record_pos_y;
			// Only a rate of exactly 1 marks the bottom end. A load there also needs records
			// beyond the window and _able_scroll_down still set.
			bool on_scroll_down = (_scroll_list.GetRate().y == 1);

			if( ( on_scroll_up && _scrol_top_id > 0 ) ||
					( on_scroll_down && _scrol_bottom_id < _total_record_num && _able_scroll_down ) )
			{
				return true;
			}

			return false;
		}


		/// <summary>
		/// スクロールした時に表示するレコードを入れ替えます
		/// </summary>
		private void ScrollChangeRecord()
		{
			if( !isScrollSide() )
			{
				return;
			}

			Dictionary<string, object> rsp_data = _http_loader.GetResponceData( "get_ranking" );

			Dictionary<string, object> rsp_data_get_chara_ranking = (Dictionary< string, object >)rsp_data[ "get_ranking" ];

			Dictionary<string, object> ranking_data = (Dictionary< string, object >)rsp_data_get_chara_ranking[ _responce_name ];
			Dictionary<string, object> chara_ranking_data = (Dictionary<string, object>)ranking_data[ "chara_ranking_data" ];
			Dictionary<string, object> reward_data_ary = (Dictionary<string, object>)ranking_data[ "reward_data" ];

			// The old bottom id is kept for the rate computed when the window runs into the end of
			// the records.
			int temp_bottom_id = _scrol_bottom_id;

			// Only a rate of exactly 0 takes the upward branch; every other case moves the window
			// down.
			if (_scroll_list.GetRate().y == 0) {
				// 上. 
				// スクロールして表示するレコードの最小値をリストの行数で差し引く.

				_scrol_top_id -= ( _record_num - _load_record_margin );

				// 末端のレコードIDを算出.
				_scrol_bottom_id = _scrol_top_id + _record_num;

				// Upward example with margin 6 and 3 rows: top 48 becomes 24 and bottom 54. The
				// rate becomes 1 - (0.7 + 3) / 30, about 0.877, which places the view near the
				// lower part of the new window.
				_scroll_rate = 0.7f;
				_scroll_rate += _scroll_list.GetRows();
				_scroll_rate = 1.0f - ( _scroll_rate / _record_num );
			}else{
				// 下
				_scrol_top_id += ( _record_num - _load_record_margin );

				// 末端のレコードIDを算出.
				_scrol_bottom_id = _scrol_top_id + _record_num;

				// Downward example with margin 6 and 3 rows: top 0 becomes 24 and bottom 54. The
				// rate is (0.7 + 3) / 30, about 0.123.
				_scroll_rate = 0.7f;
				_scroll_rate += _scroll_list.GetRows();
				_scroll_rate = _scroll_rate / _record_num;
			}

			_able_scroll_down = true;

			// 表示開始レコードが0より小さかったら.
			if( _scrol_top_id < 0 ) {
				// Clamped at the first record; the bottom becomes the number of rows registered
				// with the scroll list.
				_scrol_top_id = 0;
				_scrol_bottom_id = _scroll_list.GetNum();
			}

			// 末端のレコードがリストの最大値以上であれば、最大値まで繰り上げる.
			if( _scrol_bottom_id >= _total_record_num ) {
				// Past the last record, the window is pinned to the end and downward loading
				// stops. Example: total 40, old bottom 30, 3 rows and new bottom 54 give bottom 40
				// and top 10. The rate is then (30 - 3 + 1 - 10 + 0.7) / 30, about 0.623.
				_able_scroll_down = false;

				_scrol_bottom_id = _total_record_num;
				_scrol_top_id = _scrol_bottom_id - _record_num;
				if( _scrol_top_id < 0 ) {
					_scrol_top_id = 0;
				}

				_scroll_rate = 0.7f;
				_scroll_rate = temp_bottom_id - _scroll_list.GetRows() + 1 - _scrol_top_id + _scroll_rate;
				_scroll_rate = _scroll_rate / _record_num;
			}

			// The list is moved to rate 0 before the rows are rewritten, so the baseline Y below
			// is measured at the same position CreateRanking uses. The saved rate is applied
			// afterwards.
			_scroll_list.SetPosY_fromRate( 0 );

			// テキストの差し替え.
			for( int i = _scrol_top_id; i < _scrol_bottom_id; i ++ )
			{
				Dictionary<string, object> record = ( Dictionary< string, object >)chara_ranking_data[ i.ToString() ];

				// Row k receives record top + k, so the window width bottom - top must not exceed
				// the number of rows.
				_scroll_obj[ i - _scrol_top_id ].GetComponent<RankingCharaRow>().SetData( record );
			}

			// ロード位置が変わるとき、オブジェクトの位置で判断しなければいけない.
			if( _scroll_obj.Count > 0 ) {
				_first_record_pos_y = _scroll_obj[ 0 ].transform.position.y;
			}

			_scroll_list.SetPosY_fromRate( _scroll_rate );

			// バーの表示位置更新.
			_bar.SetPos_fromRate( _scroll_rate );
		}
	}
}
