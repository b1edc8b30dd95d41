/*
 * Static helpers shared across scenes: server URL building from settable domains and folders,
 * local storage paths under persistentDataPath, level-filtered logging, searches and edits on
 * GameObject hierarchies, LitJson-to-Dictionary conversion, and small string, time and math
 * routines. API, page and asset URLs are built by plain concatenation of domain, folder and path,
 * with no separators added. The folder parts stay empty until SetWebFolder or SetAssetFolder is
 * called. The static domain, cache-number and folder values are read directly by every URL getter,
 * so setting them changes all URLs built afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// 共通処理（サーバURL、ローカルファイルパス、ログ、オブジェクト検索、文字列・時間・計算の補助）
/// </summary>
public static class Common
{
	/// <summary>
	/// ログレベル
	/// </summary>
	public enum LogLevel {
		/// <summary>
		/// Only ONLY_DEBUG (0) sits below LOG_OUTPUT_LV, so Log2 drops messages at this level and
		/// prints those at ERROR (3).
		/// </summary>
		ONLY_DEBUG	= 0,
		ERROR		= 3,
	}

	/// <summary>
	/// ログ種別
	/// </summary>
	public enum LOG_TYPE {
		/// <summary>
		/// Log2 receives the int value, and 1 meets LOG_OUTPUT_LV, so GENERAL messages print.
		/// </summary>
		GENERAL		= 1,
	}

	/// <summary>
	/// ログ出力レベル
	/// </summary>
	public enum LOG_WRITE_LV {
		/// <summary>
		/// Also 1, so NORMAL messages print like GENERAL ones.
		/// </summary>
		NORMAL		= 1,
	}

	/// <summary>ドメインサーバのURLを置く環境変数</summary>
	private const string DOMAIN_SERVER_ENV = "GAME_DOMAIN_SERVER";
	/// <summary>環境変数が無い時のドメインサーバ（端末内のサーバ）</summary>
	private const string DOMAIN_SERVER_DEFAULT = "http://127.0.0.1:8080/domain.php";
	/// <summary>バイナリバージョン</summary>
	private const string BIN_VERSION = "1.0.0";
	/// <summary>このレベル以上のログを出す</summary>
	private const int LOG_OUTPUT_LV = 1;

	/// <summary>
	/// Folder parts appended after the domains; while they are empty, URLs hold only the domain
	/// plus the path.
	/// </summary>
	private static string _web_folder = string.Empty;
	private static string _asset_folder = string.Empty;
	/// <summary>
	/// Time of the previous DebugTimeOut call; starting at 0, the first call measures from startup.
	/// </summary>
	private static float _debug_time = 0.0f;

	//====================================================
	// サーバURL
	//====================================================

	/// <summary>APIサーバのドメイン（"https://host/"）</summary>
	public static string web_domain { get; set; }
	/// <summary>アセットサーバのドメイン（"https://host/"）</summary>
	public static string asset_domain { get; set; }
	/// <summary>Webページサーバのドメイン（"https://host/"）</summary>
	public static string page_domain { get; set; }

	/// <summary>データのキャッシュ番号（URLに付ける）</summary>
	public static string DATA_CACHE_NO { get; set; }
	/// <summary>アドベンチャーファイルのキャッシュ番号</summary>
	public static string ADV_FILE_CACHE_NO { get; set; }

	/// <summary>ドメインを取得済みか</summary>
	public static bool isSetDomain {
		// Only web_domain is checked, so asset_domain and page_domain may still be null when this
		// is true.
		get { return web_domain != null; }
	}

	/// <summary>APIのフォルダ</summary>
	public static string WebFolder {
		get { return _web_folder; }
	}

	/// <summary>アセットのフォルダ</summary>
	public static string AssetFolder {
		get { return _asset_folder; }
	}

	/// <summary>Webページのフォルダ（APIと同じ）</summary>
	public static string PageFolder {
		// Web pages share the API folder, so SetWebFolder moves both.
		get { return _web_folder; }
	}

	/// <summary>APIのリクエスト先（ドメイン＋フォルダ）</summary>
	public static string RequestDomain {
		get { return web_domain + _web_folder; }
	}

	/// <summary>Webページのリクエスト先（ドメイン＋フォルダ）</summary>
	public static string RequestDomainPage {
		get { return page_domain + PageFolder; }
	}

	public static void SetWebFolder(string a_folder) {
		_web_folder = a_folder;
	}

	public static void SetAssetFolder(string a_folder) {
		_asset_folder = a_folder;
	}

	/// <summary>
	/// ドメインサーバのURL。環境変数 GAME_DOMAIN_SERVER（無ければ端末内のサーバ）
	/// </summary>
	public static string GetDomainServerURL(int a_no) {
		// A non-empty environment variable overrides the built-in local address; an empty value
		// counts as unset.
		string url = Environment.GetEnvironmentVariable(DOMAIN_SERVER_ENV);
		if(string.IsNullOrEmpty(url)) {
			url = DOMAIN_SERVER_DEFAULT;
		}
		return url;
	}

	/// <summary>
	/// APIのURL（"web/...php"）
	/// </summary>
	public static string GetWebServerURL(string a_path) {
		return RequestDomain + a_path;
	}

	/// <summary>
	/// WebページのURL
	/// </summary>
	public static string GetWebPageServerURL(string a_path) {
		return RequestDomainPage + a_path;
	}

	/// <summary>
	/// アセットサーバ上の画像などのURL（フォルダ指定、キャッシュ番号付き）
	/// </summary>
	public static string GetDataServerURL(string a_path, string in_folder = "", string a_cache_no = null) {
		// in_folder goes between the asset folder and the path, and a_cache_no replaces
		// DATA_CACHE_NO, e.g. "a.png" in "img/" with cache "12" ends in "img/a.png?v=12".
		string url = asset_domain + _asset_folder + in_folder + a_path;
		return AddURLGetQuery(url, "v=" + (a_cache_no ?? DATA_CACHE_NO));
	}

	/// <summary>
	/// アセットサーバ上のダウンロードファイルのURL（キャッシュ番号付き）
	/// </summary>
	public static string GetTargetDataServerURL(string a_path) {
		return AddURLGetQuery(asset_domain + _asset_folder + a_path, "v=" + DATA_CACHE_NO);
	}

	/// <summary>
	/// URLにGETパラメータを追加する
	/// </summary>
	public static string AddURLGetQuery(string a_url, string a_query) {
		// '?' starts the query unless the URL already has one, in which case '&' joins: "a.png" +
		// "v=3" gives "a.png?v=3", "x.php?id=1" + "v=3" gives "x.php?id=1&v=3".
		return a_url + (a_url.IndexOf('?') < 0 ? "?" : "&") + a_query;
	}

	//====================================================
	// 端末情報
	//====================================================

	public static string GetBinVersion() {
		return BIN_VERSION;
	}

	/// <summary>バイナリ種別（バージョン表示の後ろに付ける）</summary>
	public static string BinType {
		get { return string.Empty; }
	}

	/// <summary>
	/// プラットフォーム種別（1:iOS 2:Android）
	/// </summary>
	public static int GetPlatformType() {
		// Every platform other than iPhone, editor and desktop included, reports 2.
		return Application.platform == RuntimePlatform.IPhonePlayer ? 1 : 2;
	}

	/// <summary>
	/// OS種別（1:iOS 2:Android）
	/// </summary>
	public static int GetOSType() {
		return GetPlatformType();
	}

	/// <summary>インストールを行うか</summary>
	public static bool ENABLE_INSTALL {
		get { return true; }
	}

	/// <summary>キャッシュ型のインストールか</summary>
	public static bool INSTALL_TYPE_CACHE {
		get { return false; }
	}

	//====================================================
	// ローカルファイルパス
	//====================================================

	public static string GetLocalFilePath(string a_name) {
		// All local paths sit under persistentDataPath, e.g. GetInstallDirPath() gives
		// "<persistentDataPath>/data/".
		return Application.persistentDataPath + "/" + a_name;
	}

	/// <summary>インストールしたファイルのフォルダ</summary>
	public static string GetInstallDirPath() {
		return GetLocalFilePath("data") + "/";
	}

	/// <summary>インストールしたファイルのパス</summary>
	public static string GetLocalInstallFilePath(string a_path) {
		return GetInstallDirPath() + a_path;
	}

	/// <summary>データキャッシュのフォルダ</summary>
	public static string GetDataCacheDirPath() {
		return GetLocalFilePath("data_cache") + "/";
	}

	/// <summary>イベントデータキャッシュのフォルダ</summary>
	public static string GetDataEventCacheDirPath() {
		return GetLocalFilePath("event_cache") + "/";
	}

	/// <summary>アプリに同梱したファイルのフォルダ</summary>
	public static string getStreamFolderFilePath() {
		string path = Application.streamingAssetsPath;
		return (path.Contains("://") ? path : "file://" + path) + "/";
	}

	//====================================================
	// ログ
	//====================================================

	public static void Log(object a_msg) {
		UnityEngine.Debug.Log(a_msg);
	}

	public static void Log(WWW a_www) {
		UnityEngine.Debug.Log(a_www.url + " error:" + a_www.error + " text:" + a_www.text);
	}

	/// <summary>
	/// レベル付きログ（LOG_OUTPUT_LV以上を出す）
	/// </summary>
	public static void Log2(object a_msg, int a_lv = 0) {
		// Messages below LOG_OUTPUT_LV are dropped, so a bare Log2(msg) at the default level 0
		// prints nothing.
		if(a_lv >= LOG_OUTPUT_LV) {
			UnityEngine.Debug.Log(a_msg);
		}
	}

	public static void Log2(object a_msg, LogLevel a_lv) {
		Log2(a_msg, (int)a_lv);
	}

	public static void Log2(object a_msg, LOG_TYPE a_type) {
		Log2(a_msg, (int)a_type);
	}

	public static void Log2(object a_msg, LOG_WRITE_LV a_lv) {
		Log2(a_msg, (int)a_lv);
	}

	/// <summary>
	/// 処理時間計測用ログ（前回からの経過時間）
	/// </summary>
	public static void DebugTimeOut(string a_msg) {
		float now = Time.realtimeSinceStartup;
		// Logged at ONLY_DEBUG, which Log2 drops at the current LOG_OUTPUT_LV, yet _debug_time
		// still advances so each interval runs from the last call.
		Log2(string.Format("[{0:0.000}] {1}", now - _debug_time, a_msg), LogLevel.ONLY_DEBUG);
		_debug_time = now;
	}

	//====================================================
	// オブジェクト
	//====================================================

	/// <summary>
	/// 子孫から名前で探す
	/// </summary>
	public static GameObject GetFindGameObj(GameObject a_obj, string a_name) {
		// a_obj itself is never matched, only its descendants.
		GameObject ret = FindDescendant(a_obj.transform, a_name);
		if(ret == null) {
			// Transform.Find treats '/' as a path separator, so a name like "a/b" that no single
			// child carries can still resolve here.
			Transform child = a_obj.transform.Find(a_name);
			if(child != null) {
				ret = child.gameObject;
			}
		}
		return ret;
	}

	/// <summary>
	/// Returns the first match: all children at one level are compared before descending, then each
	/// child's subtree is searched in child order, so a direct child wins over a deeper object of
	/// the same name.
	/// </summary>
	private static GameObject FindDescendant(Transform a_parent, string a_name) {
		foreach(Transform child in a_parent) {
			if(child.name == a_name) {
				return child.gameObject;
			}
		}
		foreach(Transform child in a_parent) {
			GameObject ret = FindDescendant(child, a_name);
			if(ret != null) {
				return ret;
			}
		}
		return null;
	}

	/// <summary>
	/// パス（"a/b/c"）で探す
	/// </summary>
	public static GameObject GetFindGameObj_formPath(GameObject a_obj, string a_path) {
		// Unlike GetFindGameObj, the path is matched exactly from a_obj's children, and null comes
		// back when nothing matches.
		Transform child = a_obj.transform.Find(a_path);
		return child == null ? null : child.gameObject;
	}

	/// <summary>
	/// 名前で探した子のTextUnitに文字を設定する
	/// </summary>
	public static void SetFindTextVal(GameObject a_obj, string a_name, string a_text) {
		// The named object must exist and carry a TextUnit, otherwise the chained calls throw.
		GetFindGameObj(a_obj, a_name).GetComponent<TextUnit>().SetText(a_text);
	}

	public static void SetFindTextVal(GameObject a_obj, string a_name, string a_text, int a_param) {
		GetFindGameObj(a_obj, a_name).GetComponent<TextUnit>().SetText(a_text, a_param);
	}

	/// <summary>
	/// パスで探した子のTextUnitに文字を設定する
	/// </summary>
	public static void SetFindTextVal2(GameObject a_obj, string a_path, string a_text) {
		GetFindGameObj_formPath(a_obj, a_path).GetComponent<TextUnit>().SetText(a_text);
	}

	public static void SetFindTextVal2(GameObject a_obj, string a_path, string a_text, int a_param) {
		GetFindGameObj_formPath(a_obj, a_path).GetComponent<TextUnit>().SetText(a_text, a_param);
	}

	/// <summary>
	/// コンポーネントを取得（無ければ追加）
	/// </summary>
	public static T Add_OR_GetComponent<T>(GameObject a_obj) where T : Component {
		// An existing component is returned as is, so repeated calls never add a second one.
		T ret = a_obj.GetComponent<T>();
		if(ret == null) {
			ret = a_obj.AddComponent<T>();
		}
		return ret;
	}

	/// <summary>
	/// 子のアクティブをまとめて設定する
	/// </summary>
	public static void SetActive_OneChild(GameObject a_obj, bool a_active) {
		// Only direct children change; a_obj itself and deeper descendants keep their own active
		// flags.
		foreach(Transform child in a_obj.transform) {
			child.gameObject.SetActive(a_active);
		}
	}

	/// <summary>
	/// 子を全て削除する
	/// </summary>
	public static void DeleteChildAll(GameObject a_obj) {
		foreach(Transform child in a_obj.transform) {
			// Destroy is deferred to the end of the frame, so the children remain in the transform
			// during this loop, and childCount is not yet zero right after the call.
			UnityEngine.Object.Destroy(child.gameObject);
		}
	}

	/// <summary>
	/// 子孫を含めてレイヤーを設定する
	/// </summary>
	public static void SetLayer(GameObject a_obj, int a_layer) {
		SetLayer(a_obj, a_layer, null);
	}

	public static void SetLayer(GameObject a_obj, string a_layer_name, GameObject a_ignore_obj = null) {
		SetLayer(a_obj, LayerMask.NameToLayer(a_layer_name), a_ignore_obj);
	}

	/// <summary>
	/// 元オブジェクトと同じレイヤーにする（a_ignore_obj 以下は除く）
	/// </summary>
	public static void SetLayer(GameObject a_obj, GameObject a_src_obj, GameObject a_ignore_obj = null) {
		SetLayer(a_obj, a_src_obj.layer, a_ignore_obj);
	}

	private static void SetLayer(GameObject a_obj, int a_layer, GameObject a_ignore_obj) {
		// The ignored object and its whole subtree keep their layers because recursion stops here;
		// with a null a_ignore_obj nothing is skipped.
		if(a_obj == a_ignore_obj) {
			return;
		}
		a_obj.layer = a_layer;
		foreach(Transform child in a_obj.transform) {
			SetLayer(child.gameObject, a_layer, a_ignore_obj);
		}
	}

	/// <summary>
	/// 子孫の描画順をずらす
	/// </summary>
	public static void SetOffsetOrder_All(GameObject a_obj, int a_offset) {
		// true includes inactive objects, and a_obj's own Renderer is shifted too, e.g. orders 0
		// and 5 with offset 10 become 10 and 15.
		foreach(Renderer renderer in a_obj.GetComponentsInChildren<Renderer>(true)) {
			renderer.sortingOrder += a_offset;
		}
	}

	/// <summary>
	/// マウス（タッチ）位置。カメラ指定時はワールド座標
	/// </summary>
	public static Vector3 GetMousePosition(Camera a_camera = null) {
		Vector3 pos = Input.mousePosition;
		if(a_camera != null) {
			pos = a_camera.ScreenToWorldPoint(pos);
		}
		return pos;
	}

	//====================================================
	// データ
	//====================================================

	/// <summary>
	/// JsonDataをDictionaryにする（整数はint、オブジェクトはDictionary、配列はList）
	/// </summary>
	public static Dictionary<string, object> JsonData2DictionaryEx(LitJson.JsonData a_json, Dictionary<string, object> a_dict = null) {
		// Passing a_dict merges into it and overwrites keys it already has; null JSON yields the
		// empty or given dictionary.
		Dictionary<string, object> ret = a_dict ?? new Dictionary<string, object>();
		if(a_json == null) {
			return ret;
		}
		// 配列は添字をキーにする（チュートリアルの手順など）
		if(a_json.IsArray) {
			// A top-level array gets string index keys: [x, y] gives {"0": x, "1": y}.
			for(int i = 0; i < a_json.Count; ++i) {
				ret[i.ToString()] = JsonData2Object(a_json[i]);
			}
			return ret;
		}
		foreach(string key in a_json.Keys) {
			ret[key] = JsonData2Object(a_json[key]);
		}
		return ret;
	}

	/// <summary>
	/// Type checks run in order: object, array, int, long, double, bool, then string. Arrays below
	/// the top level become List&lt;object&gt;, not index-keyed dictionaries.
	/// </summary>
	private static object JsonData2Object(LitJson.JsonData a_json) {
		if(a_json == null) {
			return null;
		}
		if(a_json.IsObject) {
			return JsonData2DictionaryEx(a_json);
		}
		if(a_json.IsArray) {
			List<object> list = new List<object>();
			for(int i = 0; i < a_json.Count; ++i) {
				list.Add(JsonData2Object(a_json[i]));
			}
			return list;
		}
		if(a_json.IsInt) {
			return (int)a_json;
		}
		if(a_json.IsLong) {
			return (long)a_json;
		}
		if(a_json.IsDouble) {
			return (double)a_json;
		}
		if(a_json.IsBoolean) {
			return (bool)a_json;
		}
		return (string)a_json;
	}

	/// <summary>
	/// オブジェクトをJSON文字列にする
	/// </summary>
	public static string ConvertObjectToJsonStr(IDictionary a_obj) {
		return LitJson.JsonMapper.ToJson(a_obj);
	}

	/// <summary>
	/// キーの値（無ければデフォルト値）
	/// </summary>
	public static object GetDictionaryVal(Dictionary<string, object> a_dict, string a_key, string a_default) {
		// A key present with a null value returns null, not a_default.
		return a_dict.ContainsKey(a_key) ? a_dict[a_key] : a_default;
	}

	/// <summary>
	/// メタデータの値を同名（先頭"_"付き）のメンバに設定する
	/// </summary>
	public static void SetMemberValue_fromMetaObj(object a_obj, IDictionary<string, object> a_meta_obj) {
		Type type = a_obj.GetType();
		foreach(KeyValuePair<string, object> kvp in a_meta_obj) {
			// Key "lv" maps to the field "_lv", public or private; properties are not looked up.
			FieldInfo field = type.GetField("_" + kvp.Key, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(field == null || kvp.Value == null) {
				continue;
			}
			// Missing fields and null values are skipped. ChangeType uses the invariant culture,
			// so "1.5" fills a float field with 1.5 on any device locale; a value that cannot
			// convert throws and stops the loop.
			field.SetValue(a_obj, Convert.ChangeType(kvp.Value, field.FieldType, CultureInfo.InvariantCulture));
		}
	}

	//====================================================
	// 文字列
	//====================================================

	/// <summary>
	/// 区切り文字で分割する（空の要素は除く）
	/// </summary>
	public static List<string> SplitText(string a_text, string a_separator) {
		// Empty pieces are dropped: "a,,b," split on "," gives [a, b], and an empty text gives an
		// empty list.
		return new List<string>(a_text.Split(new string[] { a_separator }, StringSplitOptions.RemoveEmptyEntries));
	}

	/// <summary>
	/// 区切り文字でつなぐ
	/// </summary>
	public static string JoinText(List<int> a_list, string a_separator) {
		return JoinTextEx<int>(a_list, a_separator);
	}

	public static string JoinTextEx<T>(List<T> a_list, string a_separator) {
		return string.Join(a_separator, a_list);
	}

	/// <summary>
	/// 3桁区切りの数値文字列
	/// </summary>
	public static string GetValueCommaStr(long a_val) {
		// "#,0" with the invariant culture always groups with ',': 1234567 gives "1,234,567",
		// -1500 gives "-1,500", and 0 gives "0".
		return a_val.ToString("#,0", CultureInfo.InvariantCulture);
	}

	//====================================================
	// 時間
	//====================================================

	/// <summary>
	/// 残り時間（"時:分"）。a_now が a_max になるまで、a_time は次の回復（終了）時刻、a_interval は1回復の秒数、a_type は表示形式（0：時:分）
	/// </summary>
	public static string GetTimeLeft(int a_now, int a_max, string a_time, int a_interval = 0, string a_default = "0:00", int a_type = 0) {
		// Adds the full intervals still to come after the next one to the seconds until a_time:
		// now 3, max 5, interval 300 and 90 s to go gives 1 × 300 + 90 = 390 s.
		double left = (a_max - a_now - 1) * (double)a_interval + TimeManager.DiffTime(a_time).TotalSeconds;
		if(left <= 0) {
			return a_default;
		}
		// Minutes round up, then split into hours and minutes: 390 s gives 7 min, "0:07"; 3700 s
		// gives 62 min, "1:02".
		int min = (int)Math.Ceiling(left / 60.0);
		return string.Format("{0}:{1:D2}", min / 60, min % 60);
	}

	//====================================================
	// 計算
	//====================================================

	/// <summary>
	/// 2点間の距離の2乗
	/// </summary>
	public static float GetCalcPointLengthSqr(Vector2 a_pos1, Vector2 a_pos2) {
		Vector2 diff = a_pos1 - a_pos2;
		return diff.x * diff.x + diff.y * diff.y;
	}

	/// <summary>
	/// 円（中心、半径）に点が入っているか
	/// </summary>
	public static bool IsHitCircle2Point(Vector2 a_center, float a_radius, Vector2 a_pos) {
		// Squared values avoid a square root: center (0,0), radius 2 and point (1,1) give 2 <= 4,
		// a hit; the boundary counts as inside.
		return GetCalcPointLengthSqr(a_center, a_pos) <= a_radius * a_radius;
	}

	/// <summary>
	/// 一番近い点
	/// </summary>
	public static Vector2 GetNearestPoint(Vector2 a_pos, Vector2[] a_pos_ary) {
		// The first element seeds the search, so the array must hold at least one point; on equal
		// distances the earlier point is kept.
		Vector2 ret = a_pos_ary[0];
		float min = GetCalcPointLengthSqr(a_pos, ret);
		foreach(Vector2 pos in a_pos_ary) {
			float len = GetCalcPointLengthSqr(a_pos, pos);
			if(len < min) {
				min = len;
				ret = pos;
			}
		}
		return ret;
	}

	/// <summary>
	/// 平均（小数点以下 a_digits 桁に丸める）
	/// </summary>
	public static float Average(long a_sum, long a_num, int a_digits) {
		// A count of zero returns 0 instead of dividing.
		if(a_num == 0) {
			return 0.0f;
		}
		// Math.Round rounds halves to even by default: 10/3 with 2 digits gives 3.33, and 5/2 with
		// 0 digits gives 2.
		return (float)Math.Round((double)a_sum / a_num, a_digits);
	}

	/// <summary>
	/// 合計
	/// </summary>
	public static int GetCalcSum(int[] a_ary) {
		// Unchecked int addition, so a total above int.MaxValue wraps around.
		int sum = 0;
		foreach(int val in a_ary) {
			sum += val;
		}
		return sum;
	}

	/// <summary>
	/// 抽選（キー：当たり、値：重み）
	/// </summary>
	public static int DrawLot(Dictionary<int, int> a_lot, System.Random a_rand = null) {
		int total = 0;
		foreach(int weight in a_lot.Values) {
			total += weight;
		}
		// Picks from 0 to total-1; for a total of 0, both Random.Range(0, 0) and Next(0) return 0.
		int val = a_rand != null ? a_rand.Next(total) : UnityEngine.Random.Range(0, total);
		foreach(KeyValuePair<int, int> kvp in a_lot) {
			// Subtracting each weight walks the cumulative ranges: {10:1, 20:3} gives a total of
			// 4, val 0 picks 10, and val 2 becomes 1 and picks 20.
			if(val < kvp.Value) {
				return kvp.Key;
			}
			val -= kvp.Value;
		}
		// Reached only when no weight covers val, as with an empty table or all weights at zero.
		return -1;
	}
}
