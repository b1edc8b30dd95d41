/*
 * Starts DataLoader coroutines on a MonoBehaviour supplied by setup and tracks them until each
 * reports it has ended. setup must be called before requestLoad, because requestLoad uses that
 * MonoBehaviour directly.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 画像やテキストをサーバーから読み込む
/// </summary>
public class DataLoaderMgr : Singleton<DataLoaderMgr>
{
	/// <summary>
	/// 読み込み終了コールバック
	/// </summary>
	public delegate void onEndCb(bool a_is_success, int a_type, string a_url, object a_loading_data, object a_cb_param);

	/// <summary>
	/// 読み込むデータの種類
	/// </summary>
	public static class DL_TYPE
	{
		public const int TEXTURE			= DataLoader.TYPE.TEXTURE;	// テクスチャ
		public const int TUTORIAL_SETTING	= DataLoader.TYPE.TEXT;		// チュートリアル設定(テキスト)
	}

	private MonoBehaviour		_mono_behaviour;
	private List<DataLoader>	_loader_list = new List<DataLoader>();

	/// <summary>
	/// 読み込みを動かすMonoBehaviourの設定
	/// </summary>
	public void setup(MonoBehaviour a_mono_behaviour)
	{
		_mono_behaviour = a_mono_behaviour;
	}

	/// <summary>
	/// 読み込み要求
	/// </summary>
	public void requestLoad(int a_type, string a_url, object a_cb_param, onEndCb a_cb)
	{
		DataLoader loader = new DataLoader(a_type, a_url, a_cb_param, a_cb);
		_loader_list.Add(loader);
		// StartCoroutine runs Load up to its first yield at once, so the WWW request is created
		// during this call.
		_mono_behaviour.StartCoroutine(loader.Load());
	}

	/// <summary>
	/// 全ての読み込みが終わったか
	/// </summary>
	public bool isLoadingEnd()
	{
		// Finished loaders are pruned only here, so the list shrinks only while this method is
		// being polled.
		_loader_list.RemoveAll(loader => loader.IsEnd());
		return _loader_list.Count == 0;
	}
}
