/*
 * Registers HTTP requests under keys and runs them one after another, in order of first
 * registration, in a coroutine on GameMgr's system MonoBehaviour. When all have completed,
 * IsCmpAll turns true and the completion callback receives this loader. _request_no works as a
 * generation number: Startup increments it and replaces the collections, so a coroutine from an
 * earlier run sees the mismatch and quits without marking completion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameLib;

/// <summary>
/// 複数のHTTPリクエストをキーで登録し、順に通信する
/// </summary>
public class HttpLoader {

	private List<string> _key_list = new List<string>();
	private Dictionary<string, HttpRequest2> _request_list = new Dictionary<string, HttpRequest2>();
	private Action<HttpLoader> _cmp_callback;
	private bool _is_cmp_all = false;
	private int _request_no = 0;

	public void Startup() {
		_key_list = new List<string>();
		_request_list = new Dictionary<string, HttpRequest2>();
		_cmp_callback = null;
		_is_cmp_all = false;
		// If a run started with generation 1, this makes it 2, and the old coroutine exits at its
		// next check.
		_request_no++;
	}

	/// <summary>
	/// リクエストを登録
	/// </summary>
	public void AddRequest(string a_key, string a_url, Dictionary<string, object> a_post, HttpRequest2.SIMPLE_MODE a_mode = HttpRequest2.SIMPLE_MODE.NONE, bool a_chk_token = true) {
		HttpRequest2 http = new HttpRequest2();
		http.Startup();
		http.Url = a_url;
		http.SimpleMode = a_mode;
		http.ChkTokenFlg = a_chk_token;
		if(a_post != null) {
			foreach(KeyValuePair<string, object> kvp in a_post) {
				http.Field[kvp.Key] = kvp.Value;
			}
		}
		// Adding a key again replaces its request but keeps its original position in the order.
		if(!_request_list.ContainsKey(a_key)) {
			_key_list.Add(a_key);
		}
		_request_list[a_key] = http;
	}

	/// <summary>
	/// 全リクエスト完了時に呼ぶ関数
	/// </summary>
	public void SetCmpCallback(Action<HttpLoader> a_callback) {
		_cmp_callback = a_callback;
	}

	public void StartRequest() {
		_is_cmp_all = false;
		// The current collections are passed in, so Startup swapping in new ones does not change
		// what a running coroutine iterates.
		GameMgr.GetInstance().GetSystemMonobehaviour().StartCoroutine(tmp_request_coroutine(_request_no, _key_list, _request_list));
	}

	public bool IsCmpAll() {
		return _is_cmp_all;
	}

	public Dictionary<string, object> GetResponceData(string a_key) {
		// Throws if the key was never added.
		return _request_list[a_key].GetReturnData();
	}

	public string GetResponceData_SimpleMode(string a_key) {
		return _request_list[a_key].GetReturnText();
	}

	private IEnumerator tmp_request_coroutine(int a_request_no, List<string> a_key_list, Dictionary<string, HttpRequest2> a_request_list) {
		foreach(string key in a_key_list) {
			bool is_cmp = false;
			bool is_error = false;
			HttpRequest2 http = a_request_list[key];
			// The first delegate marks failure and the second marks completion.
			http.SetCallBack(delegate {
				is_error = true;
			}, delegate {
				is_cmp = true;
			});
			http.ConnectionWithRequest();
			while(!is_cmp) {
				// エラー時はエラーパネルに任せて終了
				if(is_error || a_request_no != _request_no) {
					yield break;
				}
				yield return null;
			}
		}
		// Checked again because the loop exits on completion without testing the generation.
		if(a_request_no != _request_no) {
			yield break;
		}
		_is_cmp_all = true;
		if(_cmp_callback != null) {
			_cmp_callback(this);
		}
	}
}
