/*
 * Drives a ranking selection screen. InitScene queues one web request and a background asset load,
 * and IsStartSceneOK reports ready only once both finish and every banner slot registered in
 * _loaded_list has reported back. SuccessRecieveAll reads the response, chooses which buttons and
 * banners to show, starts up to three image downloads, picks the event sprite and fills the
 * scroller with pages. Each onEndLoadImg callback turns its texture into a sprite and marks its
 * slot done even on failure, so a failed download never holds the screen back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Ranking
{
	public class RankingSelectManager : CommonManager
	{
		[SerializeField] private GameObject _banner_img1;
		[SerializeField] private GameObject _banner_img2;
		[SerializeField] private GameObject _banner_img3;
		[SerializeField] private GameObject _event_img;

		[SerializeField] private Marquee _navi;

		[SerializeField] private GameObject _event_off;
		[SerializeField] private GameObject _event_on;

		[SerializeField] private ButtonReturn _btn_return;
		[SerializeField] private ButtonScene _btn_chara_ranking;
		[SerializeField] private ButtonScene _btn_vote_ranking;
		[SerializeField] private TextUnit _vote_ranking_text;
		private bool _use_ev_banner_flg = false;
		private bool _success_flg = false;

		/// <summary>
		/// Each banner dictionary is handed to requestLoad as the callback parameter; the matching
		/// callback writes the texture into cbParam under "img" and reads it back from this field,
		/// so the two must be the same object.
		/// </summary>
		private Dictionary<string, object> _banner_data1 = new Dictionary<string, object>();
		private Dictionary<string, object> _banner_data2 = new Dictionary<string, object>();
		private Dictionary<string, object> _banner_data3 = new Dictionary<string, object>();

		private ScrollControl _scroll_control;

		enum EVENT_TYPE
		{
			EVENT = 1,
			SP = 2
		}

		HttpLoader _http_loader = new HttpLoader();
		/// <summary>
		/// Keys 1 to 3 are banner slots, false while the download is pending; slots that were never
		/// registered do not block start.
		/// </summary>
		private Dictionary<int, bool> _loaded_list = new Dictionary<int, bool>();

		public override void InitScene()
		{
			_btn_return.SetReturnScene( "ownerroom" );

			string url = Common.GetWebServerURL( "web/ranking_event/chk_ranking_event.php" );
			Dictionary<string, object> param = new Dictionary<string, object>();

			_http_loader.Startup();
			// The request name must match the GetResponceData key used in SuccessRecieveAll.
			_http_loader.AddRequest( "chk_ranking_event", url, param, HttpRequest2.SIMPLE_MODE.NONE, true );
			LoadBGAsset( "RankingSelectManager" );
			// The callback is set before StartRequest so the completed response reaches
			// SuccessRecieveAll.
			_http_loader.SetCmpCallback( SuccessRecieveAll );
			_http_loader.StartRequest();
		}

		public override bool IsStartSceneOK()
		{
			GameLib.GameAssetMgr lib_asset_mgr = Singleton<GameLib.GameAssetMgr>.GetInstance();
			if( lib_asset_mgr.IsEndLoadAsset( "RankingSelectManager" )
			   && _http_loader.IsCmpAll( ) == true ){

				// With no registered slots the loop never runs and the scene counts as ready.
				bool is_load_ok = true;
				foreach ( var is_loaded in _loaded_list.Values )
				{
					if( is_loaded == false )
					{
						is_load_ok = false;
						break;
					}
				}
				return is_load_ok;
			} else {
				return false;
			}
		}

		public override void StartScene()
		{
			SetupBG();
		}

		public override void Preparation()
		{
		}

		private void SuccessRecieveAll( HttpLoader http_loader )
		{
			Dictionary<string, object> res_dict = http_loader.GetResponceData("chk_ranking_event");

			bool now_open = false;

			Dictionary<string, object> banner_dic = (Dictionary<string, object>)res_dict[ "event_banner_data" ];	
			Dictionary<string, object> open = (Dictionary<string, object>)banner_dic[ "open" ];
			Dictionary<string, object> results = (Dictionary<string, object>)banner_dic[ "result" ];
			Dictionary<string, object> teaser = (Dictionary<string, object>)banner_dic[ "teaser" ];
			//現在のランキング開催名
			string month = res_dict["this_month"].ToString();

			string img = string.Empty;
			string monthly_img = string.Empty;
			// Later checks override earlier ones, so result beats open and open beats teaser; with
			// teaser and open both filled, open's image is used and now_open is true.
			if( teaser.Count > 0 )
			{
				img = teaser["banner_img"].ToString();
				now_open = false;
			}
			
			if( open.Count > 0 )
			{
				img = open["banner_img"].ToString();
				now_open = true;
			}
			
			if( results.Count > 0 )
			{
				img = results["banner_img"].ToString();
				now_open = true;
			}
			
			_event_on.SetActive( now_open );
			_event_off.SetActive( !now_open );

			// Slots are cleared before this response registers its own.
			_loaded_list.Clear();

			// A nonzero is_announce_vote switches to vote mode: the vote button and its caption
			// replace the character ranking button.
			if( int.Parse( res_dict[ "is_announce_vote" ].ToString() ) != 0 )
			{
				// 投票イベント表示中
				_btn_vote_ranking.gameObject.SetActive( true );
				_vote_ranking_text.gameObject.SetActive( true );
				_btn_chara_ranking.gameObject.SetActive( false );
				
				Dictionary<string, object> vote_ranking_data = (Dictionary<string, object>)res_dict["vote_ranking_data"];
				
				if( vote_ranking_data.Count > 0 )
				{
					string text = string.Empty;
					// The caption is a stage prefix from is_main plus a status from is_result (-1,
					// 0 or 1); any other is_result leaves only the prefix. For ranking_id 5,
					// is_main 1 and is_result 0 it becomes "第5次\n決賽中間發表顯示中".
					if( int.Parse( vote_ranking_data[ "is_main" ].ToString() ) == 0  ) {
						text = "預賽";
					} else {
						text = "決賽";
					}

					if( int.Parse( vote_ranking_data[ "is_result" ].ToString() ) == -1 ) {
						text += "投票中";
					} else if( int.Parse( vote_ranking_data[ "is_result" ].ToString() ) == 0 ) {
						text += "中間發表顯示中";
					} else if( int.Parse( vote_ranking_data[ "is_result" ].ToString() ) == 1 ) {
						text += "結果顯示中";
					}

					string add_text = "第" + vote_ranking_data[ "ranking_id" ].ToString() + "次\n" + text;

					_vote_ranking_text.SetText( add_text );

				}
				
			}else{
				// 月間ランキング
				_btn_vote_ranking.gameObject.SetActive( false );
				_vote_ranking_text.gameObject.SetActive( false );
				_btn_chara_ranking.gameObject.SetActive( true );

				// Months above 2 give slot 2 the "02_end.png" image; month 1 gives "01.png"
				// through the two-digit format.
				if(int.Parse(month) > 2)
				{
					monthly_img = "banner/ranking/monthly/02_end.png";
				}
				else
				{
					monthly_img = string.Format("banner/ranking/monthly/{0:d2}.png",int.Parse(month));
				}
				
				string url = Common.GetDataServerURL(monthly_img, "cmn/");
				Singleton<DataLoaderMgr>.GetInstance().requestLoad(1, url, _banner_data2, onEndLoadImg_2);
				// Registering after the request means a callback that has already fired has set
				// the slot to true, and the ContainsKey guard keeps that value.
				if (!_loaded_list.ContainsKey (2)) {
					_loaded_list[2] = false;
				}
			}
			
			// Slot 1 loads the current month's banner in both modes, so month 3 yields
			// "banner/ranking/monthly/03.png".
			monthly_img = string.Format("banner/ranking/monthly/{0:d2}.png",int.Parse(month));
			string url1 = Common.GetDataServerURL(monthly_img, "cmn/");
			Singleton<DataLoaderMgr>.GetInstance().requestLoad(1, url1, _banner_data1, onEndLoadImg_1);
			if (!_loaded_list.ContainsKey (1)) {
				_loaded_list[1] = false;
			}

			// 特別バナーあり
			if( img != string.Empty ){


				// Slot 3 is loaded only when teaser, open or result supplied an image name.
				string event_banner_img = "banner/ranking/event/" + img;
				string url2 = Common.GetDataServerURL(event_banner_img, "cmn/");
				Singleton<DataLoaderMgr>.GetInstance().requestLoad(1, url2, _banner_data3, onEndLoadImg_3);
				if (!_loaded_list.ContainsKey (3)) {
					_loaded_list[3] = false;
				}
				
				_use_ev_banner_flg = true;
			}
			



			
			// The month is parsed to int, so "03" shows as 3.
			_navi.SetText( "現正舉辦" + int.Parse( month ) + "月的排行榜。", true, false ); 

			int event_type = int.Parse( res_dict[ "event_type" ].ToString() );

			Sprite event_type_cmt = null;
			string path = string.Empty;
			// event_type 2 selects the special sprite; 1 and any unknown value fall to the shared
			// default branch.
			switch( event_type )
			{
			case (int)EVENT_TYPE.EVENT:
			default:
				path = "Texture/Ranking/ranking_event";
				break;
			
			case (int)EVENT_TYPE.SP:
				path = "Texture/Ranking/ranking_sp";
				break;
			}
			event_type_cmt = Resources.Load<Sprite> ( path );
			_event_img.GetComponent<SpriteRenderer>().sprite = event_type_cmt;

			// スクロールのセット
			GameObject _target_object = Common.GetFindGameObj_formPath( gameObject, "ScrollerObj" );
			GameObject cam = Common.GetFindGameObj_formPath( _target_object, "Scroll Camera" );
			GameObject l_csr = Common.GetFindGameObj_formPath( cam, "Interface/Csr/Csr_L/arrow" );
			GameObject r_csr = Common.GetFindGameObj_formPath( cam, "Interface/Csr/Csr_R/arrow" );
			// Both arrows are registered on the scroll camera's ScrollControl.
			ButtonAction[] csrs = new ButtonAction[]{ 
				l_csr.GetComponent<ButtonAction>(),
				r_csr.GetComponent<ButtonAction>() 
			};

			//フレームに存在するカメラ（スクロールのカメラ）を取得
			_scroll_control = cam.GetComponent<ScrollControl>();

			_scroll_control.RegButton( csrs );
			GameObject page_list = Common.GetFindGameObj_formPath( gameObject, "PageList" );
			for (int i = 0; i < page_list.transform.childCount; i++) {
				GameObject bg = page_list.transform.GetChild(i).gameObject;

				// bool.Parse accepts only true/false text. When team battle is closed, the child
				// named "Page1" is hidden and left out; every other child is added in hierarchy
				// order.
				if (bool.Parse( res_dict["is_open_team_btl"].ToString()) == false 
					&& bg.name == "Page1") {
					bg.SetActive(false);
				} else {
					_scroll_control.AddWithPosition( bg, false, true, false );
				}
			}

			// Starts the scroller at the first added page.
			_scroll_control.ListMoveIndex( 0, 0 );
		}


		//*****************************************************
		// バナー画像読み込み終了後の処理
		//*****************************************************
		private void onEndLoadImg_1( bool isSuccess,
		                     int type,
		                     string url,
		                     object loadingData,
		                     object cbParam )
		{
			// On failure the sprite is left unchanged, but the slot is still marked done below.
			if( isSuccess )
			{
				System.Collections.IDictionary dicParam = cbParam as System.Collections.IDictionary;

				Texture src = loadingData as Texture;
				dicParam["img"] = src;

				// The texture is read back from _banner_data1, which works only because that
				// dictionary was the cbParam written above; the cast needs a Texture2D.
				Texture2D tex = _banner_data1["img"] as Texture2D;
				Rect rect = new Rect(0, 0, tex.width, tex.height);
				// The sprite covers the whole texture with a centre pivot.
				Sprite sprite = Sprite.Create(tex, rect, new Vector2(0.5f, 0.5f));
				_banner_img1.GetComponent<SpriteRenderer>().sprite = sprite;

			}
			_loaded_list[1] = true;
		}

		/// <summary>
		/// Same steps as onEndLoadImg_1 for slot 2, driven by _banner_data2 and _banner_img2.
		/// </summary>
		private void onEndLoadImg_2( bool isSuccess,
		                     int type,
		                     string url,
		                     object loadingData,
		                     object cbParam )
		{
			if( isSuccess )
			{
				System.Collections.IDictionary dicParam = cbParam as System.Collections.IDictionary;
				
				Texture src = loadingData as Texture;
				dicParam["img"] = src;
				
				Texture2D tex = _banner_data2["img"] as Texture2D;
				Rect rect = new Rect(0, 0, tex.width, tex.height);
				Sprite sprite = Sprite.Create(tex, rect, new Vector2(0.5f, 0.5f));
				_banner_img2.GetComponent<SpriteRenderer>().sprite = sprite;
			}
			_loaded_list[2] = true;
		}

		/// <summary>
		/// Same steps as onEndLoadImg_1 for slot 3, the event banner, driven by _banner_data3 and
		/// _banner_img3.
		/// </summary>
		private void onEndLoadImg_3( bool isSuccess,
		                     int type,
		                     string url,
		                     object loadingData,
		                     object cbParam )
		{
			if( isSuccess )
			{
				System.Collections.IDictionary dicParam = cbParam as System.Collections.IDictionary;
				
				Texture src = loadingData as Texture;
				dicParam["img"] = src;
				
				Texture2D tex = _banner_data3["img"] as Texture2D;
				Rect rect = new Rect(0, 0, tex.width, tex.height);
				Sprite sprite = Sprite.Create(tex, rect, new Vector2(0.5f, 0.5f));
				_banner_img3.GetComponent<SpriteRenderer>().sprite = sprite;
			}
			_loaded_list[3] = true;
		}
	}
}
