/*
 * Runs scene transitions as a coroutine. The current CommonManager is asked to end, the fade-out
 * delay passes, and the current scene may be pushed onto a back history. The next scene is then
 * loaded, and the fade stays active until its CommonManager reports it is updating. _is_fade and
 * _is_fade_in form the state: a new request is dropped during fade-out but replaces the running
 * transition during the wait for the next scene. A %-suffix is stripped before loading but kept in
 * the history and in _scene_next.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// シーン遷移 (フェード) の管理
/// 今のシーンの CommonManager を終了させてから次のシーンを読み込み、次のシーンが始まるまでフェード中とする
/// その間はローディングパネルを出す (シーンの終了処理がポップアップのために一時的に外すことがある)
/// シーン名には%以降にパラメータを付けられる (例 "league2_select%1")
/// 戻る先のシーンは履歴として積む (履歴にあるシーンへ進むとそこまで戻る)
/// </summary>
public class FadeManager : SingletonMonoBehaviour2<FadeManager>
{
	// フェード中か
	private bool _is_fade;
	// 次のシーンの開始待ち (フェードイン) 中か
	private bool _is_fade_in;
	// 遷移先(今)のシーン名 (パラメータ込み)
	private string _scene_next = "";
	// 戻る先のシーン履歴
	private List<string> _back_scene = new List<string>();

	// 今のシーンを戻る先として履歴に積むか (シーンごとに設定)
	public bool _is_set_current_scene_name = true;

	public static bool isFade()
	{
		// Static access through Instance, so callers without a reference can check whether a
		// transition is running.
		return Instance._is_fade;
	}

	public void LoadLevel(string a_scene, float a_fade_in, float a_fade_out = -0.2f)
	{
		StartLoadLevel(a_scene, a_fade_in, a_fade_out, true);
	}

	/// <summary>
	/// 履歴の一つ前のシーンに戻る
	/// </summary>
	public void GoBack(float a_fade)
	{
		if (_back_scene.Count == 0) {
			return;
		}
		string scene = _back_scene[_back_scene.Count - 1];
		_back_scene.RemoveAt(_back_scene.Count - 1);
		// The entry is popped before loading, and false is passed so the current scene is not
		// pushed back. The fade-out uses the negated fade value.
		StartLoadLevel(scene, a_fade, -a_fade, false);
	}

	private void StartLoadLevel(string a_scene, float a_fade_in, float a_fade_out, bool a_is_push_back)
	{
		// フェードイン中なら次の遷移を受け付ける (シーン開始時の遷移)
		if (_is_fade && !_is_fade_in) {
			return;
		}
		// The loading panel is started only on a fresh transition. A redirect during fade-in keeps
		// the panel that is already shown.
		if (!_is_fade) {
			GameLib.GameMgr.GetInstance().StartLoadingPanel();
		}
		// Stopping coroutines cancels the earlier transition's fade-in wait, so its
		// EndLoadingPanel call and flag resets do not run in addition to this one's.
		StopAllCoroutines();
		_is_fade = true;
		_is_fade_in = false;
		StartCoroutine(LoadLevelCoroutine(a_scene, a_fade_in, a_fade_out, a_is_push_back));
	}

	private IEnumerator LoadLevelCoroutine(string a_scene, float a_fade_in, float a_fade_out, bool a_is_push_back)
	{
		// 今のシーンの終了処理
		CommonManager now_mgr = CommonManager.Instance;
		if (now_mgr != null) {
			now_mgr.RequestEndScene();
			// Waits frame by frame until the current scene reports that it has finished ending.
			while (now_mgr != null && !now_mgr.IsEndScene()) {
				yield return null;
			}
		}
		// フェードアウト
		yield return new WaitForSeconds(Mathf.Abs(a_fade_in));

		if (a_is_push_back && _is_set_current_scene_name) {
			// If 'league2_select' is loaded and _scene_next is 'league2_select%1', the
			// parameterized name is pushed so going back restores the parameter. Otherwise the
			// plain loaded name is pushed.
			string now_scene = _scene_next.StartsWith(Application.loadedLevelName + "%") ? _scene_next : Application.loadedLevelName;
			if (!string.IsNullOrEmpty(now_scene)) {
				_back_scene.Add(now_scene);
			}
		}
		// 履歴にあるシーンへ進むときは、そこまで戻ったことにする (試合からリーグ選択へ戻ったときなど)
		int back = _back_scene.IndexOf(a_scene);
		if (back >= 0) {
			// With history [A, B, C], a request for B removes B and C and leaves [A]. This runs
			// after the push, so the just-pushed scene can also be cut.
			_back_scene.RemoveRange(back, _back_scene.Count - back);
		}
		// The opt-out applies to a single scene only, so the next scene must set it again to avoid
		// being pushed.
		_is_set_current_scene_name = true;
		_scene_next = a_scene;
		int idx = a_scene.IndexOf('%');
		// 'league2_select%1' loads 'league2_select'; a name without % is loaded as is.
		Application.LoadLevel(idx < 0 ? a_scene : a_scene.Substring(0, idx));
		// Waits one frame after the load call before CommonManager.Instance is checked for the new
		// scene.
		yield return null;

		// 次のシーンの開始待ち
		_is_fade_in = true;
		// If the new scene has no CommonManager, the wait ends at once.
		while (CommonManager.Instance != null && !CommonManager.Instance.IsUpdateScene()) {
			yield return null;
		}
		GameLib.GameMgr.GetInstance().EndLoadingPanel();
		// フェードイン
		yield return new WaitForSeconds(Mathf.Abs(a_fade_out));
		_is_fade = false;
		_is_fade_in = false;
	}

	public string getSceneNext()
	{
		return _scene_next;
	}

	public string GetBackScenePeek()
	{
		// An empty history returns an empty string instead of throwing.
		return _back_scene.Count == 0 ? "" : _back_scene[_back_scene.Count - 1];
	}

	public void ResetBack()
	{
		_back_scene.Clear();
	}

	/// <summary>
	/// 遷移の状態を初めに戻す (エラーからのやり直し時)
	/// </summary>
	public void Reset()
	{
		// Coroutines are stopped first, so a running transition cannot load a scene or push
		// history after the state is cleared.
		StopAllCoroutines();
		_is_fade = false;
		_is_fade_in = false;
		_scene_next = "";
		_is_set_current_scene_name = true;
		_back_scene.Clear();
	}

	/// <summary>
	/// 通信待ちの終了 (待ち表示は無いので何もしない)
	/// </summary>
	public void SetRequestEnd() { }

	/// <summary>
	/// 通信待ちの取り消し (待ち表示は無いので何もしない)
	/// </summary>
	public void SetRequestCancel() { }

	/// <summary>
	/// シーンのデータ読み込みの失敗 (表示は無いので何もしない)
	/// </summary>
	public void SetLoadError() { }
}
