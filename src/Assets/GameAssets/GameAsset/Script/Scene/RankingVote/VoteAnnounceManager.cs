/*
 * Drives the vote announcement scene. InitScene starts a coroutine that requests the ranking from
 * the web server, loads the character icons it names, and builds one scroll-list record per
 * character. It also fills the title, period, icon and footer texts and stores the list of ranking
 * ids. The scene may start only after that coroutine sets _loaded; a second step then loads and
 * shows the background. The next and previous buttons move an index through the stored ids and
 * rerun the same request and rebuild for the selected ranking.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameLib;

namespace RankingVote
{

public class VoteAnnounceManager : CommonManager
{
	//==================================================
	// 定数
	//==================================================

	private const string ASSET_KEY = "VoteAnnounceManager";

	//==================================================
	// SerializeField
	//==================================================

	[SerializeField]
	ScrollControl _scroll_camera;

	[SerializeField]
	Footer _footer_bar;

	[SerializeField]
	ScrollControlList _scroll_list;

	[SerializeField]
	TextUnit _title_text;

	[SerializeField]
	TextUnit _time_text;

	[SerializeField] GameObject _icon_main;
	[SerializeField] GameObject _icon_sub;
	[SerializeField] GameObject _icon_result;
	[SerializeField] GameObject _icon_half;
	[SerializeField] GameObject _no_record_obj;

	[SerializeField] ButtonAction _button_next_ranking;
	[SerializeField] ButtonAction _button_prev_ranking;
	[SerializeField] help.HelpButtonAction _button_detail;

	//==================================================
	// private変数
	//==================================================

	private bool _loaded;

	/// <summary>
	/// Shared by the initial load and every button-driven reload; each coroutine calls Startup
	/// before adding its request.
	/// </summary>
	private HttpLoader _http_loader = new HttpLoader();

	private readonly string[] _load_se =
	{
		"se_0008"
	};

	/// <summary>
	/// Filled once from the initial response's "ranking_ids" values, in enumeration order;
	/// _select_ranking_idx indexes into it.
	/// </summary>
	List<int> _ranking_ids = new List<int>();
	int _select_ranking_idx = 0;

	//==================================================
	// public関数
	//==================================================

	//コンストラクタ
	public VoteAnnounceManager()
	{

	}


	//シーンの初期化を行う
	public override void InitScene()
	{
		// The coroutine runs on the system MonoBehaviour, and IsStartSceneOK polls the flag it
		// sets at the end.
		GameMgr.GetInstance().GetSystemMonobehaviour().StartCoroutine(GetDataCoroutine());
	}


	//シーン開始可能か
	public override bool IsStartSceneOK()
	{
		if(_loaded) return true;
		return false;
	}
	
	
	//シーンを開始する
	public override void StartScene()
	{

	}


	//2回目の初期化
	public override void InitScene_Step2()
	{
		// Background loading uses the same asset key as the character icons, so the step-2 check
		// also waits on any icon still loading.
		LoadBGAsset( ASSET_KEY );
	}


	//2回目の初期化
	public override bool IsStartSceneOK_Step2()
	{
		return Singleton<GameAssetMgr>.GetInstance().IsEndLoadAsset( ASSET_KEY );
	}

	
	//2回目のシーン開始
	public override void StartScene_Step2()
	{
		SetupBG();

		ParamInit();
	}


	//シーン情報を破棄する
	public override void DestoryScene()
	{
		GameMgr.GetInstance().ReleaseChara();

		// Releases everything loaded under ASSET_KEY, icons included.
		Singleton<GameAssetMgr>.GetInstance().ReleaseAsset( ASSET_KEY, false );
	}


	//==================================================
	// private関数
	//==================================================

	private void ParamInit()
	{

	}

	private IEnumerator GetDataCoroutine()
	{
		_http_loader.Startup();

		Dictionary<string,object> query = new Dictionary<string,object>();
		// The initial request sends ranking_id 0 with is_new 1; the title and footer show the
		// ranking_id from the response, not this value.
		query["ranking_id"]			= 0;
		query["is_new"]				= 1;
		_http_loader.AddRequest( "get_top_chara_ranking", Common.GetWebServerURL( "web/ranking_vote/get_top_chara_ranking.php" ), query, HttpRequest2.SIMPLE_MODE.NONE, true );
		
		_http_loader.StartRequest();
		
		// Yields one frame at a time until every queued request has completed.
		while( !_http_loader.IsCmpAll() )
		{
			yield return 0;
		}
		
		Dictionary<string,object> ret_data = null;
		ret_data = _http_loader.GetResponceData( "get_top_chara_ranking" );

		if(ret_data != null)
		{
			Dictionary<string,object> chara_list = ret_data["announce_chara_data"] as Dictionary<string,object>;
			foreach(object obj_chara_data in chara_list.Values)
			{
				Dictionary<string,object> chara_data = (Dictionary<string,object>)obj_chara_data;

				int chara_id = int.Parse( chara_data["chara_id"].ToString() );

				// Icons are only queued here; the wait below keeps records from being built until
				// every load under ASSET_KEY has finished.
				Singleton<GameAssetMgr>.GetInstance().StartLoadAsset_CharaIcon( this, chara_id, 0, 0, ASSET_KEY );
			}

			while( !Singleton<GameAssetMgr>.GetInstance().IsEndLoadAsset( ASSET_KEY ) )
			{
				yield return 0;
			}

			GameObject record_base = Resources.Load("Prefabs/vote/announceRecord") as GameObject;

			foreach(object obj_chara_data in chara_list.Values)
			{
				Dictionary<string,object> chara_data = (Dictionary<string,object>)obj_chara_data;
				
				GameObject record = (GameObject)Object.Instantiate(record_base);


				int chara_id		= int.Parse( chara_data["chara_id"].ToString() );
				int rank			= int.Parse( chara_data["rank"].ToString() );
				int vote_num		= int.Parse( chara_data["vote_num"].ToString() );

				record.GetComponent<AnnounceRecordData>().Init(chara_id,rank,vote_num);


				// The current record count is passed as the new record's slot before AddNum
				// registers it, so records take slots 0, 1, 2… in response order.
				_scroll_list.SetObjectParam(ref record, _scroll_list.GetNum());
				_scroll_list.AddNum(record);
			}
			
			// Once all records are added, the list scrolls back to the top and the scroll bar is
			// resized to the new content.
			_scroll_list.SetPosY_fromRate(0f);
			_scroll_list.GetBar().SetScale();

			{
				_title_text.SetText("第"+ret_data["ranking_id"].ToString()+"次人氣投票排行榜");

				// Only month and day are shown; a start of 3/1 and an end of 3/15 give
				// "（投票期間：3月1日～3月15日）".
				System.DateTime start_time	= System.DateTime.Parse(ret_data["start_time"].ToString());
				System.DateTime end_time	= System.DateTime.Parse(ret_data["end_time"].ToString());
				string set_text = "（投票期間："+start_time.Month+"月"+start_time.Day+"日";
				set_text += "～"+end_time.Month+"月"+end_time.Day+"日）";
				_time_text.SetText(set_text);


				// Only the value 1 counts as true; any other integer selects the sub icon. The
				// same rule applies to is_result.
				bool is_main = int.Parse(ret_data["is_main"].ToString()) == 1;

				_icon_main.SetActive(is_main);
				_icon_sub.SetActive(!is_main);

				// The no-record object is shown only when is_draw is 0.
				_no_record_obj.SetActive(int.Parse(ret_data["is_draw"].ToString()) == 0);

				bool is_result = int.Parse(ret_data["is_result"].ToString()) == 1;

				_icon_result.SetActive(is_result);
				_icon_half.SetActive(!is_result);

				// For ranking 5 with is_main 1 and is_result 0, this gives "第5次人氣投票 決賽中間發表中。 "
				// followed by the period text.
				string footter_text = "第"+ret_data["ranking_id"].ToString()+"次人氣投票 ";
				if(is_main){
					footter_text += "決賽";
				}else{
					footter_text += "預賽";
				}
				if(is_result){
					footter_text += "結果";
				}else{
					footter_text += "中間";
				}
				footter_text += "發表中。 " + set_text;

				_footer_bar.SetMessageText(footter_text);
			}

			foreach(object id in (( ret_data["ranking_ids"] as Dictionary<string,object> ).Values))
			{
				int ranking_id = int.Parse(id.ToString());

				_ranking_ids.Add(ranking_id);
			}

			// Selection starts at the last id, which is why next starts disabled. With 3 ids the
			// index is 2, so prev is enabled and next stays disabled.
			_select_ranking_idx = _ranking_ids.Count - 1;

			_button_next_ranking.SetActionFunction(PushNextRankingBtn);
			_button_prev_ranking.SetActionFunction(PushPrevRankingBtn);

			_button_next_ranking._invalid_flg = true;
			_button_prev_ranking._invalid_flg = true;

			// With a single id, neither button can be used.
			if(_ranking_ids.Count > 1){
				_button_prev_ranking._invalid_flg = false;
			}

			string detail_url = string.Empty;
			detail_url = ret_data["jump_html"].ToString();
			_button_detail.SetHelpUrl(detail_url);
		}

		// This is set even when the response is null, so the scene then starts with an empty list
		// and default texts.
		_loaded = true;
		
		yield return 0;

	}

	private void PushNextRankingBtn()
	{
		// Ignores the press when already at the last id.
		if(_select_ranking_idx+1 >= _ranking_ids.Count) return;

		_select_ranking_idx++;

		// Disables next once the last id is reached. With 3 ids, moving from 1 to 2 disables next.
		if(_select_ranking_idx >= _ranking_ids.Count-1){
			_button_next_ranking._invalid_flg = true;
		}

		if(0 < _select_ranking_idx){
			_button_prev_ranking._invalid_flg = false;
		}

		StartCoroutine(GetRankingCoroutine());
	}

	private void PushPrevRankingBtn()
	{
		if(_select_ranking_idx-1 < 0) return;

		_select_ranking_idx--;
		
		if(_select_ranking_idx <= 0){
			_button_prev_ranking._invalid_flg = true;
		}
		
		// Stepping back always leaves a later id, so next is re-enabled whenever the list is
		// non-empty.
		if(0 < _ranking_ids.Count){
			_button_next_ranking._invalid_flg = false;
		}

		StartCoroutine(GetRankingCoroutine());
	}

	private IEnumerator GetRankingCoroutine()
	{
		_http_loader.Startup();
		
		Dictionary<string,object> query = new Dictionary<string,object>();
		// is_new is 1 only when the selected index is the last one, matching the initial load's
		// request.
		query["ranking_id"]			= _ranking_ids[_select_ranking_idx];
		if( _ranking_ids.Count-1 == _select_ranking_idx){
			query["is_new"]				= 1;
		}else{
			query["is_new"]				= 0;
		}
		_http_loader.AddRequest( "get_top_chara_ranking", Common.GetWebServerURL( "web/ranking_vote/get_top_chara_ranking.php" ), query, HttpRequest2.SIMPLE_MODE.NONE, true );
		
		_http_loader.StartRequest();
		
		while( !_http_loader.IsCmpAll() )
		{
			yield return 0;
		}
		
		Dictionary<string,object> ret_data = null;
		ret_data = _http_loader.GetResponceData( "get_top_chara_ranking" );
		
		if(ret_data != null)
		{
			Dictionary<string,object> chara_list = ret_data["announce_chara_data"] as Dictionary<string,object>;
			foreach(object obj_chara_data in chara_list.Values)
			{
				Dictionary<string,object> chara_data = (Dictionary<string,object>)obj_chara_data;
				
				int chara_id = int.Parse( chara_data["chara_id"].ToString() );
				
				Singleton<GameAssetMgr>.GetInstance().StartLoadAsset_CharaIcon( this, chara_id, 0, 0, ASSET_KEY );
			}
			
			while( !Singleton<GameAssetMgr>.GetInstance().IsEndLoadAsset( ASSET_KEY ) )
			{
				yield return 0;
			}
			
			// Old records are destroyed only after the new response and its icons are ready; if
			// the response is null, the previous list stays on screen.
			for(int i = 0 ; i < _scroll_list.GetObjectList().Count ; i++){
				Destroy(_scroll_list.GetObjectList()[i]);
			}
			_scroll_list.GetObjectList().Clear();

			// The count is reset so that new records take slots again from 0.
			_scroll_list.SetNum(0);
			
			GameObject record_base = Resources.Load("Prefabs/vote/announceRecord") as GameObject;
			
			foreach(object obj_chara_data in chara_list.Values)
			{
				Dictionary<string,object> chara_data = (Dictionary<string,object>)obj_chara_data;
				
				GameObject record = (GameObject)Object.Instantiate(record_base);
				
				
				int chara_id		= int.Parse( chara_data["chara_id"].ToString() );
				int rank			= int.Parse( chara_data["rank"].ToString() );
				int vote_num		= int.Parse( chara_data["vote_num"].ToString() );
				
				record.GetComponent<AnnounceRecordData>().Init(chara_id,rank,vote_num);
				
				
				_scroll_list.SetObjectParam(ref record, _scroll_list.GetNum());
				_scroll_list.AddNum(record);
			}
			
			_scroll_list.SetPosY_fromRate(0f);
			_scroll_list.GetBar().SetScale();
			
			{
				_title_text.SetText("第"+ret_data["ranking_id"].ToString()+"次人氣投票排行榜");
				
				System.DateTime start_time	= System.DateTime.Parse(ret_data["start_time"].ToString());
				System.DateTime end_time	= System.DateTime.Parse(ret_data["end_time"].ToString());
				string set_text = "（投票期間："+start_time.Month+"月"+start_time.Day+"日";
				set_text += "～"+end_time.Month+"月"+end_time.Day+"日）";
				_time_text.SetText(set_text);
				
				
				bool is_main = int.Parse(ret_data["is_main"].ToString()) == 1;
				
				_icon_main.SetActive(is_main);
				_icon_sub.SetActive(!is_main);
				
				_no_record_obj.SetActive(int.Parse(ret_data["is_draw"].ToString()) == 0);
				
				bool is_result = int.Parse(ret_data["is_result"].ToString()) == 1;
				
				_icon_result.SetActive(is_result);
				_icon_half.SetActive(!is_result);
				
				string footter_text = "第"+ret_data["ranking_id"].ToString()+"次人氣投票 ";
				if(is_main){
					footter_text += "決賽";
				}else{
					footter_text += "預賽";
				}
				if(is_result){
					footter_text += "結果";
				}else{
					footter_text += "中間";
				}
				footter_text += "發表中。 " + set_text;
				
				_footer_bar.SetMessageText(footter_text);
			}

			string detail_url = string.Empty;
			detail_url = ret_data["jump_html"].ToString();
			// ranking_ids is not reread here, so button ranges keep the ids from the initial load.
			_button_detail.SetHelpUrl(detail_url);
		}
	}
}

}
