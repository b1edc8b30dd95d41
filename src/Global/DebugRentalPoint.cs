/*
 * Drives a debug panel for rental points through a phase field that OnGUI advances. Phase 0 sends
 * the initial request once the server version is known. Phase 1 polls until the response arrives
 * and converts each reward list. Phase 2 draws the point entry, the reward list and the parameter
 * boxes, and its go button posts every `_constParam` pair and moves to phase 3. The switch has no
 * case for phase 3, so only the label is drawn after that. Update copies the typed point value
 * into `_constParam[0]`, and clicking a reward writes its key into `_constParam[1]`, so the array
 * needs at least two entries.
 */
using System;
using System.Collections.Generic;
using GameLib;
using UnityEngine;

public class DebugRentalPoint : DebugInputBase
{
	// 定数を外から渡す用のクラスとnew用の配列
	[SerializeField]
	protected DebugConstParam[] _constParam;
	
	// ローダー用
	private HttpLoader _http_loader;
	// 報酬リスト
	private Dictionary<string, List<ObjectData>> _rental_reward_data;

	// フェーズ用
	private int _debug_rental_phase = 0;
	/// <summary>
	/// Mirrors the point text field; Update pushes it into `_constParam[0].param`.
	/// </summary>
	private int _tmp_num = 0;

	
	// ラベルを表示する際のラベルの幅
	[SerializeField]
	private string _labelText = string.Empty;
	[SerializeField]
	private int _labelLabelWidth = 400;

	// リクエストURL
	[SerializeField]
	private string _url = string.Empty;
	
	private Vector2 scrollViewVector = Vector2.zero;
	
	void Start()
	{
	}
	
	/// <summary>
	/// 毎フレーム呼ばれる
	/// 数値をいじる際に、フェーズ関わらずここに入れてしまって良い
	/// </summary>
	void Update()
	{
		// _tmp_numを監視して、パラメータを更新する
		if(_tmp_num != int.Parse(_constParam[0].param))
		{
			// Writes only when the value differs. The comparison uses int.Parse, so a non-integer
			// param string throws in Update.
			_constParam[0].param = _tmp_num.ToString();
		}
	}
	
	void OnGUI()
	{
		// フェーズ毎の分岐に使うデータの初期化
		Dictionary<string, object> dic = new Dictionary<string, object>();
		
		/***************************************
		 * 共通部
		 **************************************/
		// 設定した値の表示
		{
			GUIStyle style = new GUIStyle();
			style.fontSize = (int)(40 * SingletonMonoBehaviour<GUIScaler>.Instance.GetScaleRate());
			style.normal.textColor = Color.white;

			int ax = _x;
			int ay = _y;

			// ラベルを表示
			Rect labelRect = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(ax, ay + 2, _labelLabelWidth, 90);
			GUI.Label(labelRect, _labelText, style);
		}

		// スクロールビュー関連のレイアウト宣言
		Rect base_rect = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(0, 0, 0, 0);
		Rect view_rect = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(0, 0, 0, 0);
		Rect bar_rect = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(0, 0, 0, 0);

		/***************************************
		 * タイプを変える毎にphase番号を変える
		 **************************************/
		switch(_debug_rental_phase)
		{
		case 0:
			// The phase stays 0, and the check repeats on every OnGUI call, until ServerVersion is
			// non-null; after that the request is sent exactly once.
			if(HttpRequest2.ServerVersion != null)
			{
				// リクエストは中身が必要なものはここで記載する
				_http_loader = new HttpLoader();
				dic = new Dictionary<string, object>();
				
				_http_loader.Startup();
				Common.Log("DebugLeague _url = " + _url);
				_http_loader.AddRequest( "php1", Common.GetWebServerURL(_url), dic, HttpRequest2.SIMPLE_MODE.NONE, true);
				_http_loader.StartRequest();

				// フェーズ切り替え（レスポンス受け取り以後はここに入ってこない)
				_debug_rental_phase = 1;
			}
			break;
		case 1:
			// Polled on each OnGUI call until every request on the loader has completed.
			if(_http_loader != null && _http_loader.IsCmpAll())
			{
				// リクエストは中身が必要なものはここで記載する
				Dictionary<string, object> response_data = _http_loader.GetResponceData( "php1" );
				// Expects ret_debug_rental_point_data → reward → per-day entry → reward_list. A
				// missing key or a wrong type throws here.
				Dictionary<string, object>	json_ret_data = (Dictionary<string, object>)response_data["ret_debug_rental_point_data"];

				Dictionary<string, object>	reward_data = json_ret_data["reward"] as Dictionary<string, object>;
				_rental_reward_data = new Dictionary<string, List<ObjectData>>();

				foreach(var key in reward_data.Keys)
				{
					string object_data = (reward_data[key] as Dictionary<string, object>)["reward_list"].ToString();
					_rental_reward_data.Add(key, GameMgr.GetInstance().ConvertObjectDataList(object_data, true));
				}

				// フェーズ切り替え（レスポンス受け取り以後はここに入ってこない)
				_debug_rental_phase = 2;
			}
			break;
		case 2:
			/***************************************
			 * 固定値
			 **************************************/
			GUI.Box(SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(10, 50, 205, 20), "現在のPt");
			Rect tmpRect = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(30, 80, 130, 50);
			{
				GUIStyle style = new GUIStyle();
				style.fontSize = (int)(24 * SingletonMonoBehaviour<GUIScaler>.Instance.GetScaleRate());
				style.normal.textColor = Color.white;
				Rect labelRect = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(165, 100, 30, 30);
				GUI.Label(labelRect, "Pt", style);
			}
			GUIStyle style2 = GUI.skin.textField;
			style2.fontSize = (int)(32 * SingletonMonoBehaviour<GUIScaler>.Instance.GetScaleRate());
			style2.normal.textColor = Color.white;
			style2.alignment = TextAnchor.LowerRight;
			
			string emptyWord	= string.Empty;
			// A length limit of 2 keeps the points between 0 and 99; unparsable text resets the
			// value to 0.
			emptyWord = GUI.TextField(tmpRect, _tmp_num.ToString(), 2, style2);
			if (!(Int32.TryParse(emptyWord, out _tmp_num)))
			{
				_tmp_num = 0;
				GUI.TextField(tmpRect, _tmp_num.ToString(), 2, style2);
			}

			/***************************************
			 * 報酬一覧
			 **************************************/
			GUI.Box(SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(255, 50, 400, 20), "現在の報酬");
			// The view is a fixed 1000 units high with 100-unit rows, so about ten days fit before
			// rows fall outside it.
			base_rect = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(245, 70, 370, 440);
			view_rect = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(245, 0, 300, 1000);
			bar_rect = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(545, 70, 70, 1000);
			CreateRentalRewardScrollView(_rental_reward_data, base_rect, view_rect, bar_rect, 245, 0, 300, 100);

			/***************************************
			 * 入力値
			 **************************************/
			{
				GUIStyle style = new GUIStyle();
				style.fontSize = (int)(24 * SingletonMonoBehaviour<GUIScaler>.Instance.GetScaleRate());
				style.normal.textColor = Color.white;
				style.alignment = TextAnchor.MiddleCenter;

				for(int i=0; i<_constParam.Length; ++i)
				{
					// Each parameter is shown as key:value, stacked 90 units apart.
					GUI.Box(SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(900, 50 + (i * 90), 200, 90),  _constParam[i].key + ":" + _constParam[i].param, style);
				}
			}

			int button_width = 120;
			Rect btnRect = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(930, 410, button_width, 90);

			// Sends every `_constParam` key/value pair as string parameters. Moving to phase 3
			// hides the controls, so the request can be sent only once per panel lifetime.
			if(GUI.Button(btnRect, "go")){
				Common.Log2("btn press", Common.LOG_WRITE_LV.NORMAL);
				HttpLoader loader = new HttpLoader();
				dic = new Dictionary<string, object>();

				foreach(DebugConstParam data in _constParam){
					dic[data.key] = data.param;
				}
				
				loader.Startup();
				loader.AddRequest( "php1", Common.GetWebServerURL(_url), dic, HttpRequest2.SIMPLE_MODE.NONE, true);
				loader.StartRequest();

				// フェーズ切り替え（レスポンス受け取り以後はここに入ってこない)
				_debug_rental_phase = 3;
			}
			break;
		}
	}

	/// <summary>
	/// 借り合いミッションを表示
	/// </summary>
	/// <param name="a_rental_reward_list">報酬リスト.</param>
	/// <param name="a_position">表示範囲.</param>
	/// <param name="a_view_rect">表示そのものの範囲.</param>
	/// <param name="a_bar_rect">スクロールバーの範囲.</param>
	/// <param name="a_start_x">X start.</param>
	/// <param name="a_start_y">Y start.</param>
	/// <param name="a_width">Width.</param>
	/// <param name="a_height">Height.</param>
	public void CreateRentalRewardScrollView(Dictionary<string, List<ObjectData>> a_rental_reward_list, Rect a_position, Rect a_view_rect, Rect a_bar_rect, int a_start_x, int a_start_y, int a_width, int a_height)
	{
		scrollViewVector = GUI.BeginScrollView(a_position, scrollViewVector, a_view_rect);

		int cnt = 0;
		foreach(var key in a_rental_reward_list.Keys)
		{
			// ボタンとしてコントロールもしてしまう
			Rect rect = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(a_start_x + 10, a_start_y + (cnt * a_height), a_width, a_height );
			
			// The keys are treated as zero-based day numbers, so key "0" shows as "1日目". The first
			// reward's name is read, so every list must be non-empty. A click writes the key into
			// `_constParam[1]`.
			if (GUI.Button(rect , (int.Parse(key)+1).ToString() + "日目:" + a_rental_reward_list[key][0]._object_name))
			{
				_constParam[1].param = key.ToString();
			}

			cnt++;
		}
		GUI.EndScrollView();
	}
}
