/*
 * Loads Unity asset bundles and tracks them per control key. Every load raises the key's pending
 * count until its coroutine ends, and in-memory loads also list the bundle path under the key, so
 * ReleaseAsset can unload the bundle once no other key lists it. A memory load looks for an
 * installed file first, then a CacheMgr or EventCacheMgr file, and downloads through Unity's cache
 * only if neither exists, versioned by the file's hash or by the data version. A disk load instead
 * downloads raw bytes into CacheMgr or EventCacheMgr. Setup should finish, and the hash map and
 * data version should be set, before server loads start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace GameLib
{
	/// <summary>
	/// アセットバンドルの読み込み管理
	/// 制御キーごとに読み込み中の数と読み込んだバンドルを持ち、ReleaseAssetでまとめて解放する
	/// バンドルはインストール済みファイル、キャッシュ、アセットサーバーの順に探す
	/// </summary>
	public class GameAssetMgr : Singleton<GameAssetMgr>
	{
		/// <summary>
		/// Set only by setup_coroutine once Unity's cache is ready; nothing here clears it.
		/// </summary>
		private bool							_is_setup;
		private int								_data_ver;
		/// <summary>
		/// Maps a bundle path to hash text, which Hash128.Parse turns into the cache version; paths
		/// not listed here use _data_ver instead.
		/// </summary>
		private Dictionary<string, string>		_file_hash		= new Dictionary<string, string>();
		/// <summary>
		/// Filled only by memory loads and emptied only by ReleaseAsset, so a bundle stays loaded
		/// until every key that lists it has been released.
		/// </summary>
		private Dictionary<string, AssetBundle>	_bundle_list	= new Dictionary<string, AssetBundle>();	// バンドル名 → バンドル
		private Dictionary<string, List<string>>	_ctrl_list		= new Dictionary<string, List<string>>();	// 制御キー → バンドル名
		/// <summary>
		/// A key that was never used counts as 0.
		/// </summary>
		private Dictionary<string, int>			_loading_num	= new Dictionary<string, int>();			// 制御キー → 読み込み中の数

//--- 初期化 ---------------------------------------------------------------------

		/// <summary>
		/// 初期化 (キャッシュが使えるようになるまで待つ)
		/// </summary>
		public void Setup(GameMgrMonoBehaviour a_mono_behaviour)
		{
			// The coroutine lives on the given object; if that object is deactivated or destroyed
			// first, IsSetup stays false.
			a_mono_behaviour.StartCoroutine(setup_coroutine());
		}

		private IEnumerator setup_coroutine()
		{
			// Checks once per frame.
			while(Caching.ready == false) {
				yield return null;
			}
			_is_setup = true;
		}

		/// <summary>
		/// 初期化が終わったか
		/// </summary>
		public bool IsSetup()
		{
			return _is_setup;
		}

		/// <summary>
		/// ファイルのハッシュ一覧 (キャッシュのバージョンに使う)
		/// </summary>
		public void SetFileHashMap(Dictionary<string, string> a_file_hash)
		{
			// Keeps the caller's dictionary itself, so any later changes the caller makes are seen
			// here.
			_file_hash = a_file_hash;
		}

		/// <summary>
		/// データのバージョン (ハッシュの無いファイルのキャッシュのバージョン)
		/// </summary>
		public void SetDataVer(int a_data_ver)
		{
			_data_ver = a_data_ver;
		}

//--- 状態と解放 -----------------------------------------------------------------

		/// <summary>
		/// 制御キーの読み込みが全て終わったか
		/// </summary>
		public bool IsEndLoadAsset(string a_ctrl_key)
		{
			// This is also true for a key that never loaded anything.
			return GetLeftCacheNum(a_ctrl_key) == 0;
		}

		/// <summary>
		/// 制御キーの読み込み中の数
		/// </summary>
		public int GetLeftCacheNum(string a_ctrl_key)
		{
			int num;
			return _loading_num.TryGetValue(a_ctrl_key, out num) ? num : 0;
		}

		/// <summary>
		/// 制御キーで読み込んだバンドルを解放 (他のキーが使っているものは残す)
		/// </summary>
		public void ReleaseAsset(string a_ctrl_key, bool a_unload_all = true)
		{
			List<string> path_list;
			if(!_ctrl_list.TryGetValue(a_ctrl_key, out path_list)) {
				return;
			}
			// The key is removed before the scan, so the scan sees only other keys. Example: A
			// lists p1 and p2, B lists p2; releasing A unloads p1 and keeps p2 until B is
			// released.
			_ctrl_list.Remove(a_ctrl_key);
			foreach(string path in path_list) {
				bool is_use = false;
				foreach(List<string> other in _ctrl_list.Values) {
					is_use |= other.Contains(path);
				}
				AssetBundle bundle;
				if(!is_use && _bundle_list.TryGetValue(path, out bundle)) {
					// With true, Unity also destroys assets already loaded from the bundle; with
					// false those assets remain and only the bundle is dropped.
					bundle.Unload(a_unload_all);
					_bundle_list.Remove(path);
				}
			}
		}

//--- 読み込み開始 ---------------------------------------------------------------

		/// <summary>
		/// バンドル読み込み開始
		/// a_to_disk : キャッシュに落とすだけでメモリには置かない
		/// a_retry_num : サーバーから読めない時にやり直す回数
		/// </summary>
		public void StartLoadAsset(MonoBehaviour a_mono_behaviour, string a_path, string a_ctrl_key, bool a_to_disk, int a_retry_num)
		{
			// Public loads never use the event cache and get no completion callback; the retry
			// count applies only to server downloads into memory.
			start_load(a_mono_behaviour, a_path, a_ctrl_key, a_to_disk, false, a_retry_num, null);
		}

		public void StartLoadAsset_Chara(MonoBehaviour a_mono_behaviour, int a_chara_id, int a_pose, int a_costume, string a_ctrl_key)
		{
			// Example: chara 12, pose 1, costume 3 gives "chara/0012/chara_0012_0103".
			StartLoadAsset(a_mono_behaviour, GetCharaPath(a_chara_id, a_pose, a_costume), a_ctrl_key, false, 0);
		}

		public void StartLoadAsset_Chara_ToMemory(MonoBehaviour a_mono_behaviour, int a_chara_id, int a_pose, int a_costume, string a_ctrl_key)
		{
			StartLoadAsset(a_mono_behaviour, GetCharaPath(a_chara_id, a_pose, a_costume), a_ctrl_key, false, 0);
		}

		public void StartLoadAsset_Chara_ToDisk(int a_chara_id, int a_pose, int a_costume, string a_ctrl_key, Action a_cb = null, bool a_is_event_cache = false)
		{
			// Disk loads always run on the system MonoBehaviour; a_cb runs when the load ends,
			// whether or not the download succeeded.
			start_load_to_disk(GetCharaPath(a_chara_id, a_pose, a_costume), a_ctrl_key, a_is_event_cache, a_cb);
		}

		public void StartLoadAsset_CharaCutin_ToDisk(int a_chara_id, int a_pose, int a_costume, string a_ctrl_key, Action a_cb = null)
		{
			// Same folder as GetCharaPath, with "_cutin_" before pose and costume, e.g.
			// "chara/0012/chara_0012_cutin_0103".
			start_load_to_disk(string.Format("chara/{0:D4}/chara_{0:D4}_cutin_{1:D2}{2:D2}", a_chara_id, a_pose, a_costume), a_ctrl_key, false, a_cb);
		}

		public void StartLoadAsset_CharaIcon(MonoBehaviour a_mono_behaviour, int a_chara_id, int a_pose, int a_costume, string a_ctrl_key)
		{
			StartLoadAsset(a_mono_behaviour, GetCharaIconPath(a_chara_id, a_pose, a_costume), a_ctrl_key, false, 0);
		}

		public void StartLoadAsset_CharaIcon2(MonoBehaviour a_mono_behaviour, int a_chara_id, int a_pose, int a_costume, string a_ctrl_key)
		{
			StartLoadAsset(a_mono_behaviour, GetCharaIconPath(a_chara_id, a_pose, a_costume), a_ctrl_key, false, 0);
		}

		public void StartLoadAsset_CharaLeague(MonoBehaviour a_mono_behaviour, int a_chara_id, string a_ctrl_key)
		{
			StartLoadAsset(a_mono_behaviour, GetCharaLeaguePath(a_chara_id), a_ctrl_key, false, 0);
		}

		public void StartLoadAsset_CharaLeague_ToMemory(MonoBehaviour a_mono_behaviour, int a_chara_id, string a_ctrl_key)
		{
			StartLoadAsset(a_mono_behaviour, GetCharaLeaguePath(a_chara_id), a_ctrl_key, false, 0);
		}

		public void StartLoadAsset_CharaLeague_ToDisk(int a_chara_id, string a_ctrl_key)
		{
			start_load_to_disk(GetCharaLeaguePath(a_chara_id), a_ctrl_key, false, null);
		}

		public void StartLoadAsset_CharaUniform2(MonoBehaviour a_mono_behaviour, int a_uniform_id, string a_ctrl_key)
		{
			StartLoadAsset(a_mono_behaviour, GetUniformPath(a_uniform_id), a_ctrl_key, false, 0);
		}

		public void StartLoadAsset_Item(MonoBehaviour a_mono_behaviour, int a_item_id, string a_ctrl_key)
		{
			StartLoadAsset(a_mono_behaviour, string.Format("item/item_{0:D4}", a_item_id), a_ctrl_key, false, 0);
		}

		public void StartLoadAsset_Ssp(MonoBehaviour a_mono_behaviour, string a_ssp_name, string a_ctrl_key)
		{
			StartLoadAsset(a_mono_behaviour, "ssp/" + a_ssp_name, a_ctrl_key, false, 0);
		}

		/// <summary>
		/// スカウト演出のSSP (a_ssp_name は "_scout" のように "ssp" に続く名前)
		/// </summary>
		public void StartLoadAsset_ScoutSSP(MonoBehaviour a_mono_behaviour, string a_ssp_name, string a_ctrl_key)
		{
			// Example: "_scout" gives "ssp/ssp_scout", the same prefix that Load2_scout_ssp reads
			// from.
			StartLoadAsset(a_mono_behaviour, "ssp/ssp" + a_ssp_name, a_ctrl_key, false, 0);
		}

		/// <summary>
		/// リーグ試合のSSP一式
		/// </summary>
		public void StartLoadAsset_LeagueSSPAll(MonoBehaviour a_mono_behaviour, string a_ctrl_key)
		{
			StartLoadAsset(a_mono_behaviour, "ssp/ssp_league", a_ctrl_key, false, 0);
		}

		public void StartLoadAsset_LeagueBg(MonoBehaviour a_mono_behaviour, int a_bg_id, string a_ctrl_key)
		{
			StartLoadAsset(a_mono_behaviour, GetLeagueBgPath(a_bg_id), a_ctrl_key, false, 0);
		}

		/// <summary>
		/// 施設(会社・スタジアム・クラブハウス)の絵一式
		/// </summary>
		public void StartLoadAsset_ManageAll(MonoBehaviour a_mono_behaviour, int a_manage_type, string a_ctrl_key)
		{
			// Example: type 3 gives "manage/manage_03".
			StartLoadAsset(a_mono_behaviour, string.Format("manage/manage_{0:D2}", a_manage_type), a_ctrl_key, false, 0);
		}

		/// <summary>
		/// キャラボイス (a_voice_type : ボイスの種類)
		/// </summary>
		public void StartLoadAsset_CharaVoice(MonoBehaviour a_mono_behaviour, int a_chara_id, int a_voice_type, string a_ctrl_key)
		{
			// Example: voice type 2 and chara 45 give "chara_voice2/chara_voice2_0045".
			StartLoadAsset(a_mono_behaviour, string.Format("chara_voice{0}/chara_voice{0}_{1:D4}", a_voice_type, a_chara_id), a_ctrl_key, false, 0);
		}

		public void StartLoadAsset_CharaVoice3(MonoBehaviour a_mono_behaviour, int a_chara_id, int a_costume, string a_ctrl_key)
		{
			// The bundle path is the voice3 file path, so a file cached earlier by
			// StartLoadAsset_CharaVoice3_ToDisk is found by GetLocalFilePath and read from disk.
			StartLoadAsset(a_mono_behaviour, GetLocalVoice3ExistFilePath(a_chara_id, a_costume), a_ctrl_key, false, 0);
		}

		public void StartLoadAsset_CharaVoice_ToDisk(int a_chara_id, string a_ctrl_key, Action a_cb, bool a_is_event_cache)
		{
			start_load_to_disk(GetLocalVoice1ExistFilePath(a_chara_id), a_ctrl_key, a_is_event_cache, a_cb);
		}

		public void StartLoadAsset_CharaVoice3_ToDisk(int a_chara_id, int a_costume, string a_ctrl_key, Action a_cb, bool a_is_event_cache)
		{
			start_load_to_disk(GetLocalVoice3ExistFilePath(a_chara_id, a_costume), a_ctrl_key, a_is_event_cache, a_cb);
		}

		public void StartLoadAsset_CharaVoice4_ToDisk(int a_chara_id, int a_costume, int a_no, string a_ctrl_key, Action a_cb, bool a_is_event_cache)
		{
			start_load_to_disk(GetLocalVoice4ExistFilePath(a_chara_id, a_costume, a_no), a_ctrl_key, a_is_event_cache, a_cb);
		}

		public void StartLoadAsset_CharaVoice5_ToDisk(int a_chara_id, int a_no, string a_ctrl_key, Action a_cb, bool a_is_event_cache)
		{
			start_load_to_disk(GetLocalVoice5ExistFilePath(a_chara_id, a_no), a_ctrl_key, a_is_event_cache, a_cb);
		}

//--- 読み込んだアセットの取得 ---------------------------------------------------

		/// <summary>
		/// "バンドル名/アセット名" のアセット (バンドルが無ければResourcesから)
		/// </summary>
		public T Load<T>(string a_path) where T : UnityEngine.Object
		{
			// Splits at the last slash: "chara_league/chara_league_0012/face" looks for bundle
			// "chara_league/chara_league_0012" and asset "face".
			int pos = a_path.LastIndexOf('/');
			AssetBundle bundle;
			if(pos >= 0 && _bundle_list.TryGetValue(a_path.Substring(0, pos), out bundle)) {
				return bundle.LoadAsset<T>(a_path.Substring(pos + 1));
			}
			// Reached when there is no slash, or no loaded bundle under that prefix; the whole
			// path then goes to Resources.
			return Resources.Load<T>(a_path);
		}

		public T Load2_chara_icon<T>(int a_chara_id, int a_pose, int a_costume) where T : UnityEngine.Object
		{
			string path = GetCharaIconPath(a_chara_id, a_pose, a_costume);
			// The icon asset has the same name as the bundle's last segment, e.g.
			// "chara_icon/chara_icon_0012_0103/chara_icon_0012_0103".
			return Load<T>(path + "/" + Path.GetFileName(path));
		}

		public T Load2_chara_league<T>(int a_chara_id, string a_name) where T : UnityEngine.Object
		{
			return Load<T>(GetCharaLeaguePath(a_chara_id) + "/" + a_name);
		}

		public T Load2_chara_league_face<T>(int a_chara_id, string a_name) where T : UnityEngine.Object
		{
			return Load<T>(GetCharaLeaguePath(a_chara_id) + "/" + a_name);
		}

		public T Load2_chara_uniform2<T>(int a_uniform_id, string a_name) where T : UnityEngine.Object
		{
			return Load<T>(GetUniformPath(a_uniform_id) + "/" + a_name);
		}

		public T Load2_ssp<T>(string a_ssp_name, string a_name) where T : UnityEngine.Object
		{
			return Load<T>("ssp/" + a_ssp_name + "/" + a_name);
		}

		public T Load2_scout_ssp<T>(string a_ssp_name, string a_name) where T : UnityEngine.Object
		{
			return Load<T>("ssp/ssp" + a_ssp_name + "/" + a_name);
		}

		public T[] LoadAll2_league_bg<T>(int a_bg_id) where T : UnityEngine.Object
		{
			return LoadAll<T>(GetLeagueBgPath(a_bg_id));
		}

		public Texture2D[] LoadAll_league_ssp_texutre()
		{
			return LoadAll<Texture2D>("ssp/ssp_league");
		}

		public Texture2D[] LoadAll_skill_mixer_ssp_texutre()
		{
			return LoadAll<Texture2D>("ssp/ssp_skillmixer");
		}

//--- ボイスのローカルファイル (インストール先からの相対パス) -----------------------

		public static string GetLocalVoice1Path(int a_chara_id)
		{
			// The folder is the same for every character; only GetLocalVoice1ExistFilePath adds
			// the id.
			return "chara_voice1/";
		}

		public static string GetLocalVoice1ExistFilePath(int a_chara_id)
		{
			return GetLocalVoice1Path(a_chara_id) + string.Format("chara_voice1_{0:D4}", a_chara_id);
		}

		public static string GetLocalVoice3Path(int a_chara_id, int a_costume)
		{
			return "chara_voice3/";
		}

		public static string GetLocalVoice3ExistFilePath(int a_chara_id, int a_costume)
		{
			return GetLocalVoice3Path(a_chara_id, a_costume) + string.Format("chara_voice3_{0:D4}_{1:D2}", a_chara_id, a_costume);
		}

		/// <summary>
		/// a_no : ボイス番号 (-1 なら全部まとめたファイル)
		/// </summary>
		public static string GetLocalVoice4Path(int a_chara_id, int a_costume, int a_no)
		{
			return "chara_voice4/";
		}

		public static string GetLocalVoice4ExistFilePath(int a_chara_id, int a_costume, int a_no)
		{
			string name = string.Format("chara_voice4_{0:D4}_{1:D2}", a_chara_id, a_costume);
			// Example: chara 7, costume 2, number 5 gives "chara_voice4/chara_voice4_0007_02_05";
			// number -1 gives "chara_voice4/chara_voice4_0007_02".
			if(a_no >= 0) {
				name += string.Format("_{0:D2}", a_no);
			}
			return GetLocalVoice4Path(a_chara_id, a_costume, a_no) + name;
		}

		public static string GetLocalVoice5Path(int a_chara_id, int a_no)
		{
			return "chara_voice5/";
		}

		public static string GetLocalVoice5ExistFilePath(int a_chara_id, int a_no)
		{
			string name = string.Format("chara_voice5_{0:D4}", a_chara_id);
			// Same rule as voice4: chara 7 with -1 gives "chara_voice5/chara_voice5_0007", and
			// with 3 gives "chara_voice5/chara_voice5_0007_03".
			if(a_no >= 0) {
				name += string.Format("_{0:D2}", a_no);
			}
			return GetLocalVoice5Path(a_chara_id, a_no) + name;
		}

//--- 内部 -----------------------------------------------------------------------

		private static string GetCharaPath(int a_chara_id, int a_pose, int a_costume)
		{
			// D4 and D2 pad with zeros but never cut, so id 12345 prints all five digits.
			return string.Format("chara/{0:D4}/chara_{0:D4}_{1:D2}{2:D2}", a_chara_id, a_pose, a_costume);
		}

		private static string GetCharaIconPath(int a_chara_id, int a_pose, int a_costume)
		{
			return string.Format("chara_icon/chara_icon_{0:D4}_{1:D2}{2:D2}", a_chara_id, a_pose, a_costume);
		}

		private static string GetCharaLeaguePath(int a_chara_id)
		{
			return string.Format("chara_league/chara_league_{0:D4}", a_chara_id);
		}

		private static string GetLeagueBgPath(int a_bg_id)
		{
			return string.Format("league_bg/league_bg_{0:D2}", a_bg_id);
		}

		/// <summary>
		/// ユニフォーム (軽量描画モードなら uniform_light)
		/// </summary>
		private static string GetUniformPath(int a_uniform_id)
		{
			// The setting is read on every call, so after the mode changes, Load2_chara_uniform2
			// looks in the other folder and needs a bundle loaded from there.
			string dir = GameMgr.GetInstance().Loacl_data._league_light_draw_mode ? "uniform_light" : "uniform";
			return string.Format("{0}/uniform_{1:D4}", dir, a_uniform_id);
		}

		private T[] LoadAll<T>(string a_path) where T : UnityEngine.Object
		{
			AssetBundle bundle;
			// Here the whole path names the bundle, unlike Load, which splits an asset name off
			// the end.
			if(_bundle_list.TryGetValue(a_path, out bundle)) {
				return bundle.LoadAllAssets<T>();
			}
			return Resources.LoadAll<T>(a_path);
		}

		/// <summary>
		/// インストール済みかキャッシュにあるファイルのパス (無ければnull)
		/// </summary>
		private static string GetLocalFilePath(string a_path)
		{
			// An installed file wins; after that come CacheMgr and then EventCacheMgr, whose
			// GetFilePath returns null when the name is not listed.
			string path = Common.GetLocalInstallFilePath(a_path);
			if(File.Exists(path)) {
				return path;
			}
			return CacheMgr.GetInstance().GetFilePath(a_path) ?? EventCacheMgr.GetInstance().GetFilePath(a_path);
		}

		private void AddLoading(string a_ctrl_key, int a_add)
		{
			// Goes through GetLeftCacheNum, so a new key starts from 0.
			_loading_num[a_ctrl_key] = GetLeftCacheNum(a_ctrl_key) + a_add;
		}

		private void start_load(MonoBehaviour a_mono_behaviour, string a_path, string a_ctrl_key, bool a_to_disk, bool a_is_event_cache, int a_retry_num, Action a_cb)
		{
			// The count rises before the coroutine starts, so IsEndLoadAsset is already false when
			// this returns.
			AddLoading(a_ctrl_key, 1);
			if(!a_to_disk) {
				// Only memory loads are listed under the key; disk loads are counted, but
				// ReleaseAsset never sees them. A path is listed once per key, however often it is
				// requested.
				if(!_ctrl_list.ContainsKey(a_ctrl_key)) {
					_ctrl_list[a_ctrl_key] = new List<string>();
				}
				if(!_ctrl_list[a_ctrl_key].Contains(a_path)) {
					_ctrl_list[a_ctrl_key].Add(a_path);
				}
			}
			// 非表示のウインドウから頼まれたロードはシステムで進める
			MonoBehaviour runner = a_mono_behaviour.gameObject.activeInHierarchy ? a_mono_behaviour : GameMgr.GetInstance().GetSystemMonobehaviour();
			// The load runs on runner; if that object goes inactive or is destroyed before the
			// coroutine ends, the final decrement and callback don't run and the key stays
			// pending.
			runner.StartCoroutine(load_coroutine(a_path, a_ctrl_key, a_to_disk, a_is_event_cache, a_retry_num, a_cb));
		}

		private void start_load_to_disk(string a_path, string a_ctrl_key, bool a_is_event_cache, Action a_cb)
		{
			// Disk loads use the system MonoBehaviour and zero retries.
			start_load(GameMgr.GetInstance().GetSystemMonobehaviour(), a_path, a_ctrl_key, true, a_is_event_cache, 0, a_cb);
		}

		private IEnumerator load_coroutine(string a_path, string a_ctrl_key, bool a_to_disk, bool a_is_event_cache, int a_retry_num, Action a_cb)
		{
			string url = Common.GetTargetDataServerURL(a_path);
			if(a_to_disk) {
				// キャッシュに落とす
				string cache_path = a_is_event_cache ? EventCacheMgr.GetInstance().GetFilePath(a_path) : CacheMgr.GetInstance().GetFilePath(a_path);
				if(cache_path == null) {
					if(a_is_event_cache) {
						// Paired with EndWriteFile below, which runs on both success and failure.
						EventCacheMgr.GetInstance().BeginWriteFile();
					} else {
						CacheMgr.GetInstance().BeginWriteFile();
					}
					WWW www = new WWW(url);
					yield return www;
					byte[] bytes = null;
					// On error bytes stays null, so EndWriteFile writes nothing and the name stays
					// unlisted, which lets a later call try again.
					if(string.IsNullOrEmpty(www.error)) {
						bytes = www.bytes;
					} else {
						Common.Log2("GameAssetMgr error:" + url + ":" + www.error, 1);
					}
					www.Dispose();
					if(a_is_event_cache) {
						EventCacheMgr.GetInstance().EndWriteFile(a_path, bytes);
					} else {
						CacheMgr.GetInstance().EndWriteFile(a_path, bytes);
					}
				}
			} else if(!_bundle_list.ContainsKey(a_path)) {
				// メモリに読み込む
				AssetBundle bundle = null;
				// Reached only when the bundle isn't already in memory; an already-loaded path
				// just decrements the count.
				string local_path = GetLocalFilePath(a_path);
				if(local_path != null) {
					// Loads synchronously from disk; this branch has no retry.
					bundle = AssetBundle.LoadFromFile(local_path);
				} else {
					// Tries a_retry_num + 1 times: with 2, up to three downloads one second apart;
					// with 0, just one.
					for(int i = 0; ; i++) {
						string hash;
						// A listed hash versions Unity's cached copy by that hash; other paths are
						// versioned by _data_ver, so changing it makes those entries download
						// again.
						WWW www = _file_hash.TryGetValue(a_path, out hash) ? WWW.LoadFromCacheOrDownload(url, Hash128.Parse(hash)) : WWW.LoadFromCacheOrDownload(url, _data_ver);
						yield return www;
						bundle = www.assetBundle;
						if(bundle == null) {
							Common.Log2("GameAssetMgr error:" + url + ":" + www.error, 1);
						}
						www.Dispose();
						if(bundle != null || i >= a_retry_num) {
							break;
						}
						yield return new WaitForSeconds(1.0f);
					}
				}
				// Another load of the same path may have finished during the wait; the bundle
				// stored first is kept. A failed load leaves no entry, so Load falls back to
				// Resources.
				if(bundle != null && !_bundle_list.ContainsKey(a_path)) {
					_bundle_list[a_path] = bundle;
				}
			}
			// Runs on success and failure alike, and before the callback, so the callback already
			// sees the lowered count.
			AddLoading(a_ctrl_key, -1);
			if(a_cb != null) {
				a_cb();
			}
		}
	}
}
