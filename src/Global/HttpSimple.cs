/*
 * Sends one request with WWW, as a form POST when AddData was called and as a GET otherwise, and
 * waits in a coroutine on the given MonoBehaviour. While waiting it can show GameMgr's indicator
 * panel. After completion or Timeout it calls at most one of OnTimeOut, OnFail or OnDone, then
 * sets IsCmp.
 */
using System;
using System.Collections;
using UnityEngine;
using GameLib;

/// <summary>
/// 簡易HTTP通信（データがあればフォームPOST、なければGET）
/// </summary>
public class HttpSimple {

	private MonoBehaviour _mono_behaviour;
	private string _url;
	private WWWForm _form;
	private WWW _www;
	private bool _is_cmp = false;
	private object _user_data;

	/// <summary>
	/// タイムアウト秒
	/// </summary>
	public float Timeout { get; set; } = 30.0f;
	/// <summary>
	/// 通信中にインジケータを出すか
	/// </summary>
	public bool LoadingPanel { get; set; } = true;
	public Action<WWW> OnDone { get; set; }
	public Action<WWW> OnFail { get; set; }
	public Action OnTimeOut { get; set; }

	public HttpSimple(MonoBehaviour a_mono_behaviour, string a_url) {
		_mono_behaviour = a_mono_behaviour;
		_url = a_url;
	}

	/// <summary>
	/// POSTデータ追加
	/// </summary>
	public void AddData(string a_key, string a_value) {
		if(_form == null) {
			_form = new WWWForm();
		}
		_form.AddField(a_key, a_value);
	}

	public void SetUserData(object a_user_data) {
		_user_data = a_user_data;
	}

	public void Request() {
		_is_cmp = false;
		// The form is kept across calls, so a second Request sends the same fields again.
		_www = (_form == null) ? new WWW(_url) : new WWW(_url, _form);
		_mono_behaviour.StartCoroutine(tmp_request_coroutine(_www));
	}

	public bool IsCmp() {
		return _is_cmp;
	}

	public WWW getWWW() {
		return _www;
	}

	public void Dispose() {
		if(_www != null) {
			_www.Dispose();
		}
	}

	/// <summary>
	/// 受け取ったアセットバンドルを破棄
	/// </summary>
	public void AssetBundleDispose() {
		// Unload(true) also destroys objects that were loaded from the bundle.
		if(_www != null && _www.assetBundle != null) {
			_www.assetBundle.Unload(true);
		}
	}

	private IEnumerator tmp_request_coroutine(WWW a_www) {
		GameMgr game_mgr = null;
		if(LoadingPanel) {
			game_mgr = GameMgr.GetInstance();
			game_mgr.StartIndicatorPanel();
		}
		// With Timeout 30 and a start at time 100, the request times out if it is still not done
		// after time 130.
		float limit_time = Time.time + Timeout;
		bool is_time_out = false;
		yield return null;
		while(!a_www.isDone) {
			if(Time.time > limit_time) {
				is_time_out = true;
				break;
			}
			yield return null;
		}
		if(game_mgr != null) {
			game_mgr.EndIndicatorPanel();
		}
		if(is_time_out) {
			if(OnTimeOut != null) {
				OnTimeOut();
			}
		} else if(!string.IsNullOrEmpty(a_www.error)) {
			if(OnFail != null) {
				OnFail(a_www);
			}
		} else {
			if(OnDone != null) {
				OnDone(a_www);
			}
		}
		// Set after the callback, so anything polling IsCmp sees the callback's results.
		_is_cmp = true;
	}
}
