/*
 * Sends one server request as a coroutine and reports the result through callbacks. Startup must
 * run first: it fetches the MonoBehaviour that hosts the coroutine and clears the fields and
 * previous results. Callers then fill Field, set flags and callbacks, and call
 * ConnectionWithRequest. The coroutine posts a form, or fetches a plain URL in DATA mode, polls
 * until the request is done or times out, parses the JSON and dispatches on res_code. Static
 * _sync_no lets a system reset cancel pending requests, and static _error_wait keeps network-error
 * retry panels to one at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using GameLib;

/// <summary>
/// サーバへのHTTPリクエスト（フォームPOST、JSONレスポンス）
/// </summary>
public class HttpRequest2 {

	/// <summary>
	/// 簡易モード（NONE:APIのJSON、DATA:ファイルをそのまま取得）
	/// </summary>
	public enum SIMPLE_MODE {
		NONE,
		DATA,
	}

	private const int RES_CODE_SUCCESS = 0;		// 成功
	private const int RES_CODE_MAINTE = 2;		// メンテナンス中
	private const int DEFAULT_TIME_OUT = 30;

	/// <summary>
	/// Each coroutine copies this at start; once SystemSyncFlagReset advances it, the coroutine
	/// quits at its next check without any callback.
	/// </summary>
	private static int _sync_no = 0;			// システムリセットで進める（古い通信は捨てる）
	/// <summary>
	/// Shared by all requests so that only one retry panel shows; other requests that fail
	/// meanwhile wait for it, then retry.
	/// </summary>
	private static bool _error_wait = false;	// エラーパネル表示中

	private MonoBehaviour _mono_behaviour;
	private string _url;
	private Dictionary<string, object> _field = new Dictionary<string, object>();
	private bool _chk_token_flg = true;
	private bool _is_item_update_flg = false;
	/// <summary>
	/// Set when opening_step went into the form and cleared only on a success res_code, so after a
	/// failure UserData keeps its update flag and the step is sent again.
	/// </summary>
	private bool _is_opening_step_sent = false;
	private bool _is_loading_panel = true;
	private int _time_out_second = DEFAULT_TIME_OUT;
	private SIMPLE_MODE _simple_mode = SIMPLE_MODE.NONE;
	private Action<HttpRequest2> _error_func;
	private Action<HttpRequest2> _success_func;
	private Dictionary<string, object> _return_data;
	private string _return_text;

	/// <summary>
	/// サーバのバージョン
	/// </summary>
	public static string ServerVersion { get; set; } = string.Empty;
	/// <summary>
	/// 最後にアクセスしたURL（クラッシュレポート用）
	/// </summary>
	public static string last_access_url { get; private set; }
	/// <summary>
	/// 最後に受信したURL（クラッシュレポート用）
	/// </summary>
	public static string last_receive_url { get; private set; }
	/// <summary>
	/// 最後に受信したレスポンス（クラッシュレポート用）
	/// </summary>
	public static byte[] last_receive_response { get; private set; }

	public string Url {
		get { return _url; }
		set { _url = value; }
	}
	/// <summary>
	/// 送信するフィールド
	/// </summary>
	public Dictionary<string, object> Field {
		get { return _field; }
	}
	/// <summary>
	/// ユーザーIDとトークンを付けて送るか
	/// </summary>
	public bool ChkTokenFlg {
		set { _chk_token_flg = value; }
	}
	/// <summary>
	/// アイテム・仮想通貨の更新を要求するか
	/// </summary>
	public bool IsItemUpdateFlag {
		set { _is_item_update_flg = value; }
	}
	public int TimeOutSecond {
		set { _time_out_second = value; }
	}
	public SIMPLE_MODE SimpleMode {
		set { _simple_mode = value; }
	}

	/// <summary>
	/// システムリセット：通信中のリクエストを捨てる
	/// </summary>
	public static void SystemSyncFlagReset() {
		// Also clears _error_wait, so new requests are not held behind a panel from before the
		// reset.
		_sync_no++;
		_error_wait = false;
	}

	public void Startup() {
		_mono_behaviour = GameMgr.GetInstance().GetSystemMonobehaviour();
		// Fields added before Startup are discarded here.
		_field = new Dictionary<string, object>();
		_return_data = null;
		_return_text = null;
	}

	/// <summary>
	/// 通信中のインジケータとエラーパネルを出すか
	/// </summary>
	public void SetLodingPanel(bool a_flg) {
		// false also disables every error panel and retry: all failures go straight to the error
		// callback.
		_is_loading_panel = a_flg;
	}

	public void SetCallBack(Action<HttpRequest2> a_error_func, Action<HttpRequest2> a_success_func) {
		_error_func = a_error_func;
		_success_func = a_success_func;
	}

	public void ConnectionWithRequest() {
		_mono_behaviour.StartCoroutine(tmp_connection_coroutine());
	}

	public Dictionary<string, object> GetReturnData() {
		return _return_data;
	}

	/// <summary>
	/// DATAモードで受け取ったテキスト
	/// </summary>
	public string GetReturnText() {
		return _return_text;
	}

	private WWW tmp_create_www() {
		if(_simple_mode == SIMPLE_MODE.DATA) {
			// DATA mode is a plain GET: fields, user data and the item flag are not sent.
			return new WWW(_url);
		}
		WWWForm form = new WWWForm();
		foreach(KeyValuePair<string, object> kvp in _field) {
			form.AddField(kvp.Key, (kvp.Value == null) ? string.Empty : kvp.Value.ToString());
		}
		if(_chk_token_flg) {
			if(!_field.ContainsKey("user_id")) {
				form.AddField("user_id", UserData.GetUserId().ToString());
			}
			form.AddField("sv", UserData.GetSv());
			// オープニングチュートリアルの進行段階が変わったら次の通信で送る
			if(UserData.IsOpeningStepUpdate) {
				form.AddField("opening_step", UserData.GetOpeningStep().ToString());
				_is_opening_step_sent = true;
			}
		}
		if(_is_item_update_flg) {
			form.AddField("is_item_update", "1");
		}
		return new WWW(_url, form);
	}

	private void tmp_call_error() {
		if(_error_func != null) {
			_error_func(this);
		}
	}

	private IEnumerator tmp_connection_coroutine() {
		int sync_no = _sync_no;
		GameMgr game_mgr = GameMgr.GetInstance();
		// Each pass is one attempt; the form is rebuilt every time, so retries re-read UserData.
		for(; ; ) {
			if(_is_loading_panel) {
				game_mgr.StartIndicatorPanel();
			}
			last_access_url = _url;
			WWW www = tmp_create_www();
			// Time.time follows Time.timeScale, so the timeout counts game time.
			float limit_time = Time.time + _time_out_second;
			bool is_time_out = false;
			yield return null;
			while(!www.isDone) {
				if(Time.time > limit_time) {
					is_time_out = true;
					break;
				}
				yield return null;
			}
			// Checked before the indicator is closed, so a stale request leaves both the indicator
			// and the callbacks alone.
			if(sync_no != _sync_no) {
				www.Dispose();
				yield break;
			}
			if(_is_loading_panel) {
				game_mgr.EndIndicatorPanel();
			}

			string error = is_time_out ? "time out" : www.error;
			Dictionary<string, object> respons_data = null;
			if(error == null) {
				last_receive_url = _url;
				last_receive_response = www.bytes;
				if(_simple_mode == SIMPLE_MODE.DATA) {
					_return_text = www.text;
				} else {
					try {
						respons_data = Common.JsonData2DictionaryEx(JsonMapper.ToObject(www.text));
					} catch(Exception e) {
						// A body that does not parse as JSON takes the network-error path, retry
						// panel included.
						error = e.Message;
					}
				}
			}
			www.Dispose();

			if(error == null) {
				if(_simple_mode == SIMPLE_MODE.DATA) {
					if(_success_func != null) {
						_success_func(this);
					}
					yield break;
				}
				// Stored before the res_code checks, so error callbacks can also read the server's
				// reply.
				_return_data = respons_data;
				int res_code = RES_CODE_SUCCESS;
				// A reply without res_code counts as success.
				if(respons_data.ContainsKey("res_code")) {
					res_code = int.Parse(respons_data["res_code"].ToString());
				}
				if(res_code == RES_CODE_SUCCESS) {
					if(_is_opening_step_sent) {
						UserData.IsOpeningStepUpdate = false;
						_is_opening_step_sent = false;
					}
					game_mgr.UpdateSystemRespons(respons_data);
					if(_success_func != null) {
						_success_func(this);
					}
				} else {
					// サーバからのエラー：タイトルに戻す
					Common.Log2(_url + ":res_code=" + res_code, 1);
					// Without the loading panel the error goes straight to the caller. Otherwise
					// res_code 2 shows the maintenance panel with mainte_msg when present, and any
					// other code shows a panel that returns to the top; both panels receive the
					// error callback.
					if(!_is_loading_panel) {
						tmp_call_error();
					} else if(res_code == RES_CODE_MAINTE) {
						string msg = "正在維護中\n請稍後嘗試.";
						if(respons_data.ContainsKey("mainte_msg") && respons_data["mainte_msg"] != null) {
							msg = respons_data["mainte_msg"].ToString();
						}
						game_mgr.StartErrorPanel_Mainte(tmp_call_error, msg);
					} else {
						game_mgr.StartErrorPanel_gotoTop(res_code, tmp_call_error);
					}
				}
				yield break;
			}

			// 通信エラー：リトライかタイトルに戻るか
			Common.Log2(_url + ":" + error, 1);
			if(!_is_loading_panel) {
				tmp_call_error();
				yield break;
			}
			if(_error_wait) {
				// 他の通信がエラーパネルを出している：その結果を待ってリトライ
				while(_error_wait) {
					yield return null;
					if(sync_no != _sync_no) {
						yield break;
					}
				}
				continue;
			}
			bool is_retry = false;
			_error_wait = true;
			// The first callback sets is_retry and ends the wait below; the second forwards to the
			// caller's error callback.
			game_mgr.StartErrorPanel(delegate {
				is_retry = true;
			}, tmp_call_error);
			while(!is_retry) {
				yield return null;
				if(sync_no != _sync_no) {
					yield break;
				}
			}
			// Released before the next attempt, so requests waiting above resume and retry.
			_error_wait = false;
		}
	}
}
