/*
 * Builds one league's plate in the league selection scene from a league record. Startup clones the
 * root's division row template once per division into a scroll list, sets up each row with the
 * root, sub window and this plate, applies the league symbol sprite, and scrolls toward the
 * division reported as playing. For event leagues it also shows the end time, wires the help and
 * board buttons, and fills either a points-only panel or a points-and-rank panel depending on the
 * event type. UpdateParam and SetPrePlaying walk the row list that Startup fills, so Startup must
 * run first.
 */
using League2Select;
using System.Collections.Generic;
using UnityEngine;

namespace League2Select {

public class League2SymbolOne : MonoBehaviour {
	
	//============等級======================================================
	private League2DataM  _league_data_m;						//1等級

	Main_League2Select			     _root;
	SubWnd_LeagueSelect			     _sub_wnd;

	//============等階========================================================================
	ScrollControlList		    _division_sclist;				//等階項目リストｓｃｒｏｌｌ
	List<League2DivisionOne>  _division_list;					//等階項目リスト

	GameObject        _src_list_node;

	GameObject        _case_mira_obj;
	GameObject        _case_normal_obj;

	//=======================================================================================
	//リーグ データ　取得
	//=======================================================================================
	public League2DataM  GetLeagueDataM(){ return _league_data_m; }
	/// <summary>
	/// Reads the stored league record, so calling this before Startup dereferences an unset field.
	/// </summary>
	public int  GetLeagueId(){ return _league_data_m._league_id; } 

	//=======================================================================================
	public void  Startup
	(
		Main_League2Select root,
		SubWnd_LeagueSelect sub_wnd,
		League2DataM  league_data_m
	)
	{
		_root    = root;
		_sub_wnd = sub_wnd;

		_league_data_m  = league_data_m;


		//===========================================================================
		_src_list_node = root.GetSrcLeagueDivisionOne();

		//==========================================================================
		GameObject  event_obj = Common.GetFindGameObj_formPath( this.gameObject, "event" );

		_case_mira_obj   = Common.GetFindGameObj_formPath( event_obj, "_case_mira" );
		_case_normal_obj = Common.GetFindGameObj_formPath( event_obj, "_case_normal" );

		// Both event panels start hidden; later at most one is turned on, and only for an event
		// league whose event data is found.
		_case_mira_obj.SetActive( false );
		_case_normal_obj.SetActive( false );

		//==========================================================================
		_division_list = new List<League2DivisionOne>();

		//----------------------------------------------------------------
		ScrollControlListCamera  sclist_camera;
		GameObject  listcamera_obj = Common.GetFindGameObj_formPath( this.gameObject, "List Camera" );
		sclist_camera = Common.Add_OR_GetComponent<ScrollControlListCamera>( listcamera_obj );

		GameObject  division_list_obj = Common.GetFindGameObj_formPath( this.gameObject, "Division/List/List" );
		_division_sclist = Common.Add_OR_GetComponent<ScrollControlList>( division_list_obj );

		// The camera and the list are linked to each other in both directions before any rows are
		// added.
		sclist_camera.SetTarget( _division_sclist );
		_division_sclist.SetCamera( sclist_camera );

		// The count starts at zero; each loop pass hands the current count to SetObjectParam
		// before AddNum adds the row.
		_division_sclist.SetNum( 0 );

		//------------------------------------------------
		List<League2DivisionDataM>  division_list = _league_data_m.GetDivisionDataMList();
		// Defaults to the last division when none reports playing; if several do, the loop keeps
		// the last one. An empty division list leaves -1 here.
		int  set_pos_index = division_list.Count - 1;

		for( int i = 0; i < division_list.Count; ++i )
		{
			League2DivisionDataM  division_m = division_list[i];

			//======
			float  x = -1.0f;
			float  y = -1.0f;

			GameObject  obj = GameObject.Instantiate( _src_list_node ) as GameObject;
			obj.SetActive( true );

			_division_sclist.SetObjectParam( ref obj, _division_sclist.GetNum() );
			_division_sclist.AddNum( obj, x, y );

			League2DivisionOne  one = obj.AddComponent<League2DivisionOne>();
			// The row component is set up with the same root and sub window plus this plate, then
			// kept in _division_list for UpdateParam and SetPrePlaying.
			one.Startup(_root, _sub_wnd, this, division_m); // 等階
			_division_list.Add( one );

			League2DivisionDataI  division_i = division_m.GetDivisionDataI();

			if( division_m.IsPlaying(true) == true )
			{
				set_pos_index = i;
			}
		}


		//==============================================================
		//リーグ プレートのテクスチャ　設定
		SpriteRenderer  icon_sprite = Common.GetFindGameObj( this.gameObject, "Symbol" ).GetComponent<SpriteRenderer>();
	
		Texture2D  texture = (Texture2D)league_data_m.GetSymbolTexture();
		// The sprite covers the whole texture with its pivot at the center; the cast above throws
		// if the symbol texture is not a Texture2D.
		Sprite 	   sprite  = Sprite.Create( texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f) );

		icon_sprite.sprite = sprite;

		//====================================================================
		float  pos_y = (float)((float)set_pos_index * 0.895);
		// The scroll offset grows linearly with the chosen index: index 2 gives 1.79, and the -1
		// of an empty list gives -0.895.
		_division_sclist.SetPosY( pos_y, false, true );

		if( _league_data_m.IsEvent() == true )
		{
			// 対象がイベントリーグならば、イベントUIを表示する
			event_obj.SetActive(true);

			// イベント開催期間の情報を表示する
			string end_time = _league_data_m._end_time;
			System.DateTime  date = TimeManager.String2DateTime(end_time);
			// PadLeft(1) never pads, so month and day keep one or two digits, while hour and
			// minute are padded to two: hour 9 and minute 7 become 09:07, giving a string like
			// 3月5日 09:07為止.
			string s = date.Month.ToString().PadLeft(1,'0')  + "月";
			s = s + date.Day.ToString().PadLeft(1,'0') + "日 ";
			s = s + date.Hour.ToString().PadLeft(2,'0') + ":";
			s = s + date.Minute.ToString().PadLeft(2,'0');
			s = s + "為止";

			// 開催期間表示のオブジェクトを取得
			GameObject obj =
				Common.GetFindGameObj_formPath( event_obj, "limit_date/_dytext_date" );
			TextUnit text_unit = obj.GetComponent<TextUnit>();
			text_unit.SetText2(s, 0, false);

			// ヘルプボタンアクションクラスを取得して設定
			SetEventHelpBtn();

			// イベントボードボタンの設定
			SetEventBoardBtn();

			// イベントデータマネージャを参照し、対応するイベントのデータを取得
			GameLib.EventDataMgr event_data_mgr =
				Singleton<GameLib.EventDataMgr>.GetInstance();
			// SetEventBoardBtn performs the same lookup on its own; when no data is found here,
			// the event UI stays visible with only the date and buttons filled.
			GameLib.EventDataMgr.OneEventData event_data =
				event_data_mgr.GetEventData( _league_data_m._event_id );

			if (event_data != null)
			{
				// イベントの種類別に処理を変える
				if (event_data._eventType == 3)
				{
					// スコアアタックならば、一つ上のクラスから総合ポイントを取得して表示させる
					ScoreAttackUserDataICls saudic = _root.GetScoreAttackUserDataICls();
					string s_total_point = Common.GetValueCommaStr(saudic.GetTotalPoint());
					Common.SetFindTextVal2(_case_mira_obj, "_dytext_point", s_total_point);
					_case_mira_obj.SetActive(true);
				}
				else if (event_data._eventType == 4)
				{
					// 掘りイベントならば、ポイントのみ表示する
					string s_point = Common.GetValueCommaStr(event_data.GetEventPoint());
					Common.SetFindTextVal2(_case_mira_obj, "_dytext_point", s_point);
					// Types 3 and 4 share the _case_mira panel and set only its point text; every
					// other type uses _case_normal with point, rank and a ranking button.
					_case_mira_obj.SetActive(true);
				}
				else
				{
					// それ以外の場合
					// ポイント・順位を表示させる
					string s_point = Common.GetValueCommaStr(event_data.GetEventPoint());
					Common.SetFindTextVal2(_case_normal_obj, "_dytext_point", s_point);
					string s_rank = Common.GetValueCommaStr(event_data.GetRank());
					if (event_data.GetRank() < 1)//ランキングデータなしのときは-
					{
						s_rank = "-";
					}
					Common.SetFindTextVal2(_case_normal_obj, "_dytext_ranking", s_rank);

					// ランキング表示ボタンのアクション設定：ボタンをタッチしたときにイベントランキング画面を表示させる
					GameObject ranking_btn = Common.GetFindGameObj_formPath(_case_normal_obj, "btn_event_ranking");
					// The lambda captures event_data. On press the static id is set first, so it
					// already holds this event's id when the ranking_event scene loads.
					ranking_btn.GetComponent<ButtonAction>().SetActionFunction(() =>
					{
						// 先にデータを変更
						Ranking.RankingEvent._get_init_event_id = event_data._eventId;
						// 遷移先へ
						SingletonMonoBehaviour2<FadeManager>.GetInstance().LoadLevel("ranking_event", 0.2f, -0.2f);
					});

					_case_normal_obj.SetActive(true);
				}
			}
		}
	}

	//==============================================================================
	public void  UpdateParam()
	{
		//================================
		for( int i = 0; i < _division_list.Count; ++i )
		{
			_division_list[i].UpdateParam();
		}
	}

	/// <summary>
	/// 現在プレイ中の等階情報を入力側から渡して、等階スワップ処理時の等階プレート挙動を更新する
	/// </summary>
	public void  SetPrePlaying( League2DivisionDataI division_i )
	{
		// Rows are matched by reference: only the row holding the same data object is flagged true
		// and all others false. Passing null clears every row, and rows without data are skipped.
		for( int i = 0; i < _division_list.Count; ++i )
		{
			League2DivisionOne division_one = _division_list[i];
			League2DivisionDataI one_division_i = division_one.GetDivisionDataM().GetDivisionDataI();
			if (one_division_i == null) {
				continue;
			}

			if( one_division_i == division_i )
			{
				one_division_i.SetPrePlaying(true);
			}
			else
			{
				one_division_i.SetPrePlaying(false);
			}
		}
	}
	
	/// <summary>
	/// ヘルプボタンのアクションクラスを取得して設定する
	/// </summary>
	private void SetEventHelpBtn()
	{
		// イベントヘルプURL文字列を作成
		string id = "?event_id=" + _league_data_m._event_id;
		// The detail button gets a page path with the event id appended as a query, so id 12 ends
		// in ?event_id=12; the second button always gets the same fixed page.
		string tempUrl01 = "web/html/ranking_detail_event.php" + id;

		string tempUrl02 = "web/html/help/help_event_pointup.html";

		// ヘルプボタンアクションクラスを取得して設定
		GameObject go01 = Common.GetFindGameObj_formPath(this.gameObject, "event/btn_event_detail");
		help.HelpButtonAction hba01 = go01.GetComponent<help.HelpButtonAction>();
		hba01.SetHelpUrl(tempUrl01);

		// ヘルプボタンアクションクラスを取得して設定
		GameObject go02 = Common.GetFindGameObj_formPath(this.gameObject, "event/btn_event_sp");
		help.HelpButtonAction hba02 = go02.GetComponent<help.HelpButtonAction>();
		hba02.SetHelpUrl(tempUrl02);
	}

	/// <summary>
	/// 掲示板ボタンのアクション設定
	/// </summary>
	private void SetEventBoardBtn()
	{
		// 掲示板ボタンの取得
		GameObject board_button_object =
			Common.GetFindGameObj_formPath(this.gameObject, "event/btn_event_board");

		// The board button is optional; when present it stays hidden unless the event data exists
		// and names a board character other than -1.
		if (board_button_object == null)
		{
			// 取得できなかった場合は何もしない
			return;
		}
		else
		{
			// 一旦ボタンを非表示状態にしておく
			board_button_object.SetActive(false);

			// イベントデータを取得
			GameLib.EventDataMgr event_data_mgr =
				Singleton<GameLib.EventDataMgr>.GetInstance();
			GameLib.EventDataMgr.OneEventData event_data =
				event_data_mgr.GetEventData( _league_data_m._event_id );

			// 掲示板が非表示ならば処理を終える
			if (event_data == null || event_data._event_vividboard_chara_id == -1)
			{
				return;
			}
			else
			{
				// ボタンを表示状態に変更する
				board_button_object.SetActive(true);

				// ボタンを押したときの挙動の設定
				ButtonAction action_class = board_button_object.GetComponent<ButtonAction>();
				action_class.SetDecisionState(ButtonAction.State.NONE);
				// On press the board character id is stored with 0 as the second argument, then
				// the vividboard scene is loaded.
				action_class.SetActionFunction(() =>
				{
					// 受け持つキャラのIDを格納
					Singleton<SceneManager>.GetInstance().SetCharaVividBoardId(event_data._event_vividboard_chara_id, 0);

					// 遷移先へ
					SingletonMonoBehaviour2<FadeManager>.GetInstance().LoadLevel("vividboard", 0.2f, -0.2f);
				});
			}
		}
	}
}       // class League2SymbolOne

}       // namespace League2Select
