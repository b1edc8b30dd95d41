/*
 * Brings local game resource files up to date with the server. It compares the server's file list
 * against a locally saved, encrypted copy of the last installed list. StartInstall runs
 * tmp_load_func_step10, which reads version values from the web server and updates FileListNoFile.
 * It then fetches file_list.txt when needed, checks which local files are missing, and compares
 * MD5 hashes of the old and new list text to decide whether anything must be installed.
 * tmp_load_func_step20 then downloads changed entries or hands character art and voice entries to
 * GameAssetMgr, keeping at most WORK_FILE_LIMIT loads in flight. Each finished entry is appended
 * to _install_file as a "path,hash" line and saved, so an interrupted run keeps its progress. The
 * state moves from NONE to INSTALL to INSTALL_CMP, and onCmpLoad sets the last step on every
 * success path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Runtime.InteropServices;

using UnityEngine;

using GameLib;

namespace GameLib
{
	/// <summary>
	/// インストールを行う
	/// </summary>
	class InstallMgr : SingletonMonoBehaviour2<InstallMgr>
	{
		/// <summary>
		/// Seconds given to HttpSimple.Timeout, both for the file_list.txt request and for each
		/// resource download.
		/// </summary>
		private const float		TIMEOUT			= 60.0f;
		/// <summary>
		/// With this at 0, the check retryNum &lt; RETRY_NUM is never true, so the first failure
		/// goes straight to the error panel; once the user closes it, the loop tries again.
		/// </summary>
		private const int		RETRY_NUM		= 0;

		/// <summary>
		/// Groups every GameAssetMgr load started here, so GetEndCacheFileNum can count what is
		/// left and step20 can wait for all of them at its end.
		/// </summary>
		private const string	CACHE_LOAD_KEY					= "CACHE_LOAD_KEY";

		/// <summary>
		/// When GetWorkingFileCount reaches this value, step20 stops dispatching until the count
		/// drops below it.
		/// </summary>
		private const int WORK_FILE_LIMIT = 5;

		/// <summary>
		/// Marker file created before step20 and deleted after the list is saved. If it still
		/// exists next time alongside the list, that run counts as a first install.
		/// </summary>
		private const string INSTALL_CHECK_FILE_NAME		= "install_check_file";
		/// <summary>
		/// Name of the encrypted local list of installed "path,hash" lines, read at start and
		/// rewritten while installing.
		/// </summary>
		private const string INSTALL_FILE_NAME				= "install_file_list";

		/// <summary>
		/// Key passed to the TextUtil cryptography load and save calls for the installed list.
		/// </summary>
		private const string FILE_LIST_KEY					= "FILE_LIST_KEY_PLACEHOLDER";

		protected enum STATE
		{
			NONE,					// 何もしてない
			INSTALL,				// インストール中
			INSTALL_CMP,			// インストール完了
		};

		/// <summary>
		/// StartInstall sets _file_num to 0 and GetCmpFileNum returns it. In this class, _file_max
		/// keeps its initial -1.
		/// </summary>
		protected STATE			_state;
		protected int			_file_num				= -1;
		protected int			_file_max				= -1;
		/// <summary>
		/// Counts downloads started by RequestDownloadFile. It is decremented in their done, fail
		/// and timeout callbacks.
		/// </summary>
		protected int			_working_file_cnt;
		protected int			_data_ver;
		protected string		_data_cache_val;
		protected string		_file_list_cache_val;

		/// <summary>
		/// Previously installed path to hash map. After the existence check, entries whose file is
		/// missing carry an empty hash, so they no longer match the server.
		/// </summary>
		protected Dictionary<string, string>	_old_file_list_data = new Dictionary<string, string>();
		/// <summary>
		/// Latest server path to hash map. It supplies the hash recorded for every entry passed to
		/// UpdateFileList.
		/// </summary>
		protected Dictionary<string, string>	_file_list_data = new Dictionary<string, string>();

		/// <summary>
		/// Grows by one "path,hash" line per UpdateFileList call. SaveFileList writes it during
		/// step20, so a partial install is kept.
		/// </summary>
		private string _install_file = string.Empty;

		/// <summary>
		/// Server value added as the insv query parameter to every download URL.
		/// </summary>
		private string _install_val;
		private string _adv_file_cache_val;
		/// <summary>
		/// Counters for the progress properties: the number of entries that need installing,
		/// successful downloads, and failures in the current retry round.
		/// </summary>
		private int _downLoadFileNum;
		private int _loadCmpFileNum;
		private int _loadCmpErrorFileNum;

		/// <summary>
		/// True when the folder for the chosen art style is missing or lacks a file named in the
		/// server list. Step20 then reinstalls that style's entries even when their hash is
		/// unchanged.
		/// </summary>
		private bool _drawLoadFlg;
		/// <summary>
		/// Number of entries handed to GameAssetMgr under CACHE_LOAD_KEY.
		/// </summary>
		private int _cacheLoadFileNum;

		private bool _isInstallError;

		public int GetDownloadFileNum { get { return this._downLoadFileNum; } }
		public int GetEndDownLoadFileNum { get { return this._loadCmpFileNum; } }
		/// <summary>
		/// Cache loads handed out minus those still pending. For example, 10 handed out with 3 left
		/// gives 7 finished.
		/// </summary>
		public int GetEndCacheFileNum { get { return this._cacheLoadFileNum - Singleton<GameAssetMgr>.GetInstance().GetLeftCacheNum(InstallMgr.CACHE_LOAD_KEY);} }
				
		/// <summary>
		/// Progress flags for the UI. StartInstall sets them, step10 sets FirstStepEnd, step20
		/// clears FirstStep, and onCmpLoad sets both End flags.
		/// </summary>
		public bool IsInstallFirstStep { get; set; }
		public bool IsErrorUserWait { get; set; }
		public bool IsInstallFirstStepEnd { get; set; }
		public bool IsInstallSecondStepEnd { get; set; }

		// データのバージョンを取得
		public int GetDataVer()
		{
			return this._data_ver;
		}

		// データのキャッシュVerを取得
		public string GetCacheVal()
		{
			return this._data_cache_val;
		}


		/// <summary>
		/// インストール開始
		/// </summary>
		public void StartInstall()
		{
			// Only a run from NONE starts. After completion the state stays INSTALL_CMP until
			// onLoadReset puts it back to NONE.
			if( this._state != STATE.NONE ) return;

			// With both install modes off, the run is marked complete at once, without any network
			// access.
			if(!Common.ENABLE_INSTALL && !Common.INSTALL_TYPE_CACHE){
				this.onCmpLoad();
				return;
			}

			// ステート移行
			this._state = STATE.INSTALL;

			// ファイルカウンタ初期化
			this._file_num = 0;

			// エラー待ち
			IsErrorUserWait = false;

			// FirstStep stays true until step20 has built its download list.
			IsInstallFirstStep = true;
			IsInstallFirstStepEnd = false;
			IsInstallSecondStepEnd = false;

			// 開始
			StartCoroutine( tmp_load_func_step10() );
		}

		/// <summary>
		/// インストール中か
		/// </summary>
		/// <returns><c>true</c>, if install start was ised, <c>false</c> otherwise.</returns>
		public bool IsInstallStart()
		{
			if( this._state != STATE.NONE ) return true;

			return false;
		}

		/// <summary>
		/// インストールが終わったか
		/// </summary>
		/// <returns><c>true</c>, if end install was ised, <c>false</c> otherwise.</returns>
		public bool IsEndInstall()
		{
			if( this._state == STATE.INSTALL_CMP ) return true;

			return false;
		}

		/// <summary>
		/// インストールのエラーがあるか
		/// </summary>
		/// <returns><c>true</c>, if end install was ised, <c>false</c> otherwise.</returns>
		public bool IsInstallError()
		{
			return this._isInstallError;
		}

		/// <summary>
		/// 現在のファイル数の最大を取得
		/// </summary>
		public int GetFileMax()
		{
			return this._file_max;
		}

		/// <summary>
		/// 現在処理済みのファイル数を取得
		/// </summary>
		public int GetCmpFileNum()
		{
			return this._file_num;
		}

		//download_file用
		protected static Dictionary<string, string>		_download_file = null;


		/// <summary>
		/// Parses list text into fileMap. For example, "bgm/title,ab12\nse/hit,cd34\n" gives two
		/// entries, and the empty piece after the last newline is ignored.
		/// </summary>
		protected static void PaseAddFileListData( Dictionary<string, string> fileMap, string data_str )
		{
			string[] param1;
			
			param1 = data_str.Split('\n');
			
			for ( int j1 = 0; j1 < param1.Length; j1++ )
			{
				string[] param2 = param1[j1].Split( ',' );
				
				// Lines without a comma are skipped. Any fields after the second are ignored.
				if( param2.Length < 2 ) continue;
				
				// Uses the indexer, so a repeated path keeps its last hash, and entries already in
				// the map are kept or overwritten rather than cleared.
				fileMap[param2[0]] = param2[1];
			}
		}

		private Dictionary<string, string> GetFileListData()
		{
			return this._file_list_data;
		}
		

		/// <summary>
		/// インストール ステップ1
		/// 
		/// 最新バージョンをロードし、ローカルデータと差分しファイルの必要性を洗い出します
		/// </summary>
		IEnumerator tmp_load_func_step10()
		{
			// Path of the marker that flags an interrupted first install.
			var installCheckFilePath = Common.GetLocalFilePath(INSTALL_CHECK_FILE_NAME);

			//=================================================================================================
			// あたらしい情報を取得する
			bool is_http2_cmp = false;
			// Asks the web server for version and cache values. The user id and UUID are the
			// required fields.
			HttpRequest2 http2 = new HttpRequest2();
			http2.Startup();
			http2.Url = Common.GetWebServerURL( "web/install/get_install_info_data.php" );
			// 必須項目
			http2.Field["ui"] = UserData.GetUserId().ToString();
			http2.Field["uu"] = UserData.GetUUId();
			
			http2.ChkTokenFlg = false;
			// The flag passed to SetLodingPanel is false only when the loaded scene is named
			// "downloading".
			bool error_panel = !( Application.loadedLevelName == "downloading");
			http2.SetLodingPanel( error_panel ); // Errorpanel=false loadingpanel=true	loadingpanelBack=true
			http2.ConnectionWithRequest();
			// The first callback only marks the request as done, so on that path no version fields
			// or FileListNoFile settings are updated. The second reads the response.
			http2.SetCallBack(	(HttpRequest2 h) =>
			                  {
				is_http2_cmp = true;
				return;
			},
			                  (HttpRequest2 h) =>
			                  {
				
				Dictionary<string, System.Object> ret = h.GetReturnData();
				// Each value falls back to the given default when its key is missing. int.Parse
				// throws if the server sends non-numeric text.
				this._data_ver = int.Parse(Common.GetDictionaryVal(ret, "data_ver", "1").ToString());				// ゲーム内で使用しているデータのバージョン
				this._data_cache_val = Common.GetDictionaryVal(ret, "cache_val", "1").ToString();		       			// 現在の日にち
				this._file_list_cache_val = Common.GetDictionaryVal(ret, "file_list_cache_val", "1").ToString();	// file_listのパスに使うキャッシュファイル名とURLアドレスの後で末尾につけるキャッシュ整数値
				this._install_val = Common.GetDictionaryVal(ret, "install_val", "1").ToString();	       			// 各インストール対象ファイルのキャッシュ整数値
				this._adv_file_cache_val = Common.GetDictionaryVal(ret, "adv_file_cache_val", "0").ToString();	   	// アドベンチャーパートのファイル変更パッチ用のキャッシュ整数値

				var	chara_update_list_val = int.Parse( Common.GetDictionaryVal(ret, "chara_update_list_val", "1").ToString() );
				
				// Any nonzero number counts as true for these two flags.
				bool enableReportResponse = int.Parse( Common.GetDictionaryVal(ret, "enable_report_response", "0").ToString() ) != 0 ? true : false;
				bool ForceFileUpdate = int.Parse( Common.GetDictionaryVal(ret, "force_file_list_update", "0").ToString() ) != 0 ? true : false;
				CrashReport.SetIsSendServerResponse(enableReportResponse);

				// A value of -1, also the default when the key is missing, leaves the install
				// control number untouched.
				var install_ctrl_no = int.Parse( Common.GetDictionaryVal(ret, "install_ctrl_no", "-1").ToString() );
				Common.DATA_CACHE_NO = this._data_cache_val;
				Common.ADV_FILE_CACHE_NO = this._adv_file_cache_val;
				
				// インストールした情報を更新
				var fileListNoFile = FileListNoFile.GetInstance();
				if( install_ctrl_no != -1 )
				{
					fileListNoFile.SetInstallCtrlNo( install_ctrl_no );
					
					// A forced reinstall deletes the local list. Step10 then treats the run as a
					// first install with an empty old map, so no entry can match a previous hash.
					if( fileListNoFile.IsForceReinstall )
					{
						var listFilePath = Common.GetLocalFilePath( INSTALL_FILE_NAME );
						File.Delete( listFilePath );
						fileListNoFile.SetForceFileUpdate();
						fileListNoFile.Save();
					}
				}
				
				// Load runs after a possible Save so the flags read below reflect this response.
				fileListNoFile.Load();
				fileListNoFile.SetCheckDateInstallFile( TimeManager.GetNowDateTime() );


				// アセットバンドルの更新があった場合に変更
				fileListNoFile.SetFileListNo( int.Parse( _file_list_cache_val ) );
				

				fileListNoFile.SetCharaCacheListNo( chara_update_list_val );
				
				// 更新した日付を保存する
				fileListNoFile.CountBootNum();

				// サーバのバージョンを取得して保存
				string serverVer = Common.GetDictionaryVal(ret, "server_ver", "1").ToString();
				// Static, so every later HttpRequest2 sees this server version.
				HttpRequest2.ServerVersion = serverVer;
				
				is_http2_cmp = true;
				return;
				
			});
			// Waits one frame at a time until either callback has fired.
			while( !is_http2_cmp )
			{
				yield return null;
			}

			// フォルダが存在しない場合は作っておく
			Directory.CreateDirectory(Common.GetInstallDirPath ());

			var fileListNoFile2 = FileListNoFile.GetInstance();

			// When the file list needs no update and no existence check was asked for, the run
			// completes without touching any files.
			if (!fileListNoFile2.IsUpdateFileList && !fileListNoFile2.IsCheckInstallFileExist)
			{
				Common.Log2("fileListNoFile2.IsUpdateFileList:false  dont make file_list update",1);
				this.onCmpLoad();
				yield break;
			}

			// 起動回数が0の場合には初めてのインストール
			var isFirstInstall = false;
			var oldFileText = string.Empty;
			var fileHash1 = string.Empty;
			
			// ローカルファイル
			var filePath = Common.GetLocalFilePath( INSTALL_FILE_NAME );
			if ( File.Exists( filePath ) )
			{
				// The marker from an unfinished earlier run makes this run behave as a first
				// install, so C# entries are not skipped in step20.
				if ( File.Exists( installCheckFilePath ) )
				{
					isFirstInstall = true;
				}

				var cnt = 0;
				// Tries up to 3 reads, one second apart. ReadLocalInstallFile returns null on a
				// read error, and after 3 failures oldFileText stays empty and fileHash1 stays "".
				while ( cnt < 3) // 3回だけチャレンジする
				{
					cnt++;
					// 次のローカルデータのインストールを行う
					oldFileText = this.ReadLocalInstallFile();
					
					if ( string.IsNullOrEmpty( oldFileText ) )
					{
						yield return new WaitForSeconds( 1.0f );
					}
					else
					{
						// 前のローカルファイルのハッシュ値
						fileHash1 = create_hash_from_str( oldFileText );
						break;
					}
				}
			}
			else
			{
				isFirstInstall = true;
			}
			
			
			var retryNum = 0;
			var FileListText = string.Empty;
			// Fetches file_list.txt with the server cache value as a query, looping until it
			// succeeds.
			if (fileListNoFile2.IsUpdateFileList){
				while (true)
				{
					var url = Common.GetTargetDataServerURL("file_list.txt");
					url = Common.AddURLGetQuery(url, "cache="+ this._file_list_cache_val );
					
					var isError = false;
					
					HttpSimple http = new HttpSimple(this, url);
					http.LoadingPanel = false;
					http.Timeout = TIMEOUT;
					http.OnFail = (WWW www) =>
					{
						Common.Log2("InstallMgr1 エラーがありました:" + www.url + ":" + www.error,1);
						isError = true;
					};
					http.OnTimeOut = () =>
					{
						Common.Log2("InstallMgr1 タイムアウトエラーがありました:",1);
						isError = true;
					};
					http.Request();
					
					while (!http.IsCmp())
					{
						yield return null;
					}
					
					// After the panel is closed, retryNum is reset and the while loop requests the
					// list again from the start.
					if (isError)
					{
						if (retryNum < InstallMgr.RETRY_NUM)
						{
							// リトライ
							retryNum++;
							yield return new WaitForSeconds(1.0f);
						}
						else
						{
							// 失敗
							var isErrorWait = true;
							var game_mgr = GameMgr.GetInstance();
							// The panel callback clears isErrorWait, which ends the wait below.
							game_mgr.StartErrorPanel(()=>{ isErrorWait=false; },null);
							
							// エラー解消待ち
							while (isErrorWait)
							{
								yield return null;
							}
							
							retryNum = 0;
						}
					}
					else
					{
						// ファイルリスト
						FileListText = http.getWWW().text;
						http.Dispose();
						break;
					}
				}
			}else{
				Common.Log2("fileListNoFile2.IsUpdateFileList:false  but check install files",1);
				// Reuses the local text, so the two hashes match, and only a missing file or a
				// style check can force an install.
				FileListText = oldFileText ?? string.Empty;
			}
			
			// ハッシュ値
			var fileHash2 = create_hash_from_str( FileListText );
			
			// 前のFILE_LISTのハッシュリスト
			if (!System.String.IsNullOrEmpty (oldFileText)) {
				// Old entries must be loaded before the existence check below, which walks them.
				PaseAddFileListData(this._old_file_list_data, oldFileText);
			}
			var isForceInstall = false;
			// Names containing "C#", which includes every EC# name, are carried over without a
			// disk check. Every other entry is resolved through GetInstalledFileName, and a
			// missing file gets an empty hash so step20 sees a mismatch.
			if ( fileListNoFile2.IsCheckInstallFileExist )
			{
				Common.Log2( "-------- Install File Check ------------" ,1);

				var cnt = 0;
				var reInstallNum = 0;
				var oldFileNameList = this._old_file_list_data.Keys;
				var tmpFileListData = new Dictionary<string, string>();
				foreach ( var installFileName in oldFileNameList )
				{
					if (installFileName.IndexOf("C#") != -1) {
					    tmpFileListData[installFileName] = this._old_file_list_data[installFileName];
					} else if (installFileName.IndexOf("EC#clear") != -1) {
					    tmpFileListData[installFileName] = this._old_file_list_data[installFileName];
					} else {
						var checkFileName = GetInstalledFileName( installFileName );

						// 画像のチェックは存在するだけで良いとする
						var target = Common.GetLocalInstallFilePath( checkFileName );
						if (!File.Exists( target ) ) 
						{
						  isForceInstall = true;
						  tmpFileListData[installFileName] = string.Empty;
						  
						  reInstallNum += 1;
						}else{
						  // ファイルが残っていれば引継で使う
						  tmpFileListData[installFileName] = this._old_file_list_data[installFileName];
						}

						cnt += 1;
						// Yields one frame after every 20 disk checks. For example, 45 checked
						// files yield twice.
						if (cnt % 20 == 0 ) {
						  // 全ファイルを一つずつチェックすると時間が掛かるため、20ファイルチェックごとに
						  // 一時処理を返す
						  yield return 0;
						}
					}
				} // foreach
				// Swaps in the rebuilt map, so entries whose files are missing now carry "" as
				// their hash.
				this._old_file_list_data = tmpFileListData;
				Common.Log2( "-------- Install File Check End ------------ reinstall:" + reInstallNum ,1);
			} // check exists
			
			// ファイルリストを取得
			PaseAddFileListData(this._file_list_data, FileListText);
			
			// 絵柄によって、ダウンロードしてくる資材を切り替え
			var light_draw_flg = GameMgr.GetInstance().Loacl_data._league_light_draw_mode;
			var drawDirName = string.Empty;
			
			var dataFilePath = Common.GetLocalFilePath( "data" );
			this._drawLoadFlg = false;
			if(!light_draw_flg){
				drawDirName = "uniform";
			}else{
				drawDirName = "uniform_light";
			}
			var uniformPath = dataFilePath + "/" + drawDirName;
			// 通常デフォルトならチェック
			if( !Directory.Exists(uniformPath) ){
				this._drawLoadFlg = true;
			}else if(drawDirName == "uniform_light"){
				// 見た目に影響出るもの
				var file_map = this.GetFileListData();
				foreach(var file_key in file_map.Keys)
				{
					var file_name1 = file_key;
					// Only the first two path segments are used. For "uniform_light/a.png" the
					// check looks for uniformPath + "/a.png".
					var param1    = file_name1.Split('/');
					if(param1[0] == "uniform_light"){
						// 同一ファイル名で絵柄によって切り替える
						if(!File.Exists(uniformPath + "/" + param1[1])){
							this._drawLoadFlg = true;
							break;
						}
					}
				}
			}else{
				// 見た目に影響出るもの
				var file_map = this.GetFileListData();
				foreach(var file_key in file_map.Keys)
				{
					var file_name1 = file_key;
					var param1    = file_name1.Split('/');
					// Same check as above, for the "uniform" folder.
					if(param1[0] == "uniform"){
						// 同一ファイル名で絵柄によって切り替える
						if(!File.Exists(uniformPath + "/" + param1[1])){
							this._drawLoadFlg = true;
							break;
						}
					}
				}
			}

			// ハッシュ値が同じ場合は終了
			if (!isForceInstall&&!this._drawLoadFlg && fileHash1 == fileHash2)
			{//同じならインストール終わり
				this.onCmpLoad();
				yield break;
			}
			
			yield return null;
		
			// ステップ1終了
			this.IsInstallFirstStepEnd = true;
			
			// インストールチェックのファイルを作る
			if( isFirstInstall && !File.Exists( installCheckFilePath ) )
			{
				// CreateNew creates the marker only when it is absent, which the check above
				// ensures.
				TextUtil.SaveTextFile( installCheckFilePath, string.Empty, FileMode.CreateNew );
			}
			
			// 最新ファイルをロードする
			yield return StartCoroutine( tmp_load_func_step20( isFirstInstall ) );

			// ファイルリストを保存
			SaveFileList( FileListText );

			// インストールチェックのファイルを削除する
			if( File.Exists( installCheckFilePath ) )
			{
				// The full server list saved just before this replaces the incremental one, so
				// entries step20 skipped are also recorded with server hashes. The marker is
				// removed only after that save.
				File.Delete( installCheckFilePath );
			}
			
			yield return null;
			
			// 終了
			this.onCmpLoad();
			Common.Log2( "OK!!!!!!!!!!!!!!!!!!!!!!!!!!",1);
			
			yield return null;
		}


		/// <summary>
		/// インストール ステップ2
		/// 
		/// 入れる必要があるファイルをインストールするロードを開始
		/// </summary>
		IEnumerator tmp_load_func_step20( bool isFirstInstall )
		{
			// Step20 decides per entry whether to download it or just record it, then dispatches
			// downloads in rounds until a round ends with no failures.
			var file_map = this.GetFileListData();

			// インストールの必要性
			var download_file_list = new List<string>();

			// Set when the EC#clear hash changed. It only affects EC# entries visited after that
			// entry in the dictionary's enumeration.
			var event_cache_clear = false;

			//　全てのファイルをロード
			var light_draw_flg = GameMgr.GetInstance().Loacl_data._league_light_draw_mode;
			foreach (var file_key in file_map.Keys)
			{
				var file_name = file_key;
				var param     = file_name.Split('/');

				// Unless this is a first install, names beginning "C#" are neither queued nor
				// recorded here. Names are assumed to have at least 2, and below 3, characters for
				// Substring.
				var file_hash = file_map[file_key];
				
				// キャラ絵は、イベントキャッシュファイルの判定へ任せる
				if ( !isFirstInstall && file_name.Substring( 0, 2 ) == "C#" ) {
				}
				else
				{
					// 前回から変更なし？
					if (this._old_file_list_data.ContainsKey(file_key)) {
						// ハッシュ値
						var old_file_hash = this._old_file_list_data[file_key];
						
						
						// An equal hash is skipped unless it is an EC# entry after a clear, or a
						// style entry while _drawLoadFlg is set. For example, "bgm/title" with
						// "ab12" in both maps is only recorded.
						if ( file_hash == old_file_hash )
						{
							// REMOVE_IDを見て
							if (( file_name.Substring( 0, 3 ) != "EC#" || !event_cache_clear )
								&& (!this._drawLoadFlg 
								|| (param[0] != "uniform" && param[0] != "uniform_light")) ) {
								// インストールする必要なし
								this.UpdateFileList( file_name, file_hash );
								continue;
							}
						}else if (file_name == "EC#clear"){
                            // EVENTCACHEがあるならば削除
							event_cache_clear = true;
						}
					}
					
					// Entries for the style not in use are recorded with their hash but never
					// downloaded.
					if(light_draw_flg){
						if(param[0] == "uniform"){
							this.UpdateFileList( file_name, file_hash );
							continue;
						}
					}else{
						if(param[0] == "uniform_light"){
							this.UpdateFileList( file_name, file_hash );
							continue;
						}
					}

					// インストールが必要
					download_file_list.Add( file_name );
				}
			}

			//-------------------------------------------------------
			
			this._downLoadFileNum = download_file_list.Count;

			// インストール必須のファイル
			this.IsInstallFirstStep = false;	// ステップ1完了、つまり必須でないファイルのロードを開始
			
			// インストールしていく
			var retryNum = 0;
			// Cleared by the error panel callback. Each round retries only the files that failed
			// in the previous round.
			var isError = false;
			while (true)
			{
				// Failed paths of this round; RequestDownloadFile's failure callbacks fill it.
				var error_file_list = new List<string>();

				// Iterates a copy because the branches and download callbacks remove items from
				// download_file_list during the loop.
				var loop_download_file_list = new List<string>( download_file_list );
				foreach (string target_file in loop_download_file_list)
				{
					// For EC# entries, the text after "EC#" is split on "/", and the first piece
					// selects the action: clear, chara, or a voice kind.
					if (target_file.Substring(0, 3) == "EC#") {
						var cache_path = Common.SplitText(target_file.Substring(3), "/");
						// A clear resets EventCacheMgr, deletes the event cache folder and records
						// the entry without any download.
						if (cache_path[0] == "clear") {
							InstallMgr.RemoveFileList( download_file_list, target_file );
							this._cacheLoadFileNum++;
							EventCacheMgr.GetInstance().reset();
							GameMgr.TargetDelete( Common.GetDataEventCacheDirPath(), false);	// SD上のイベントキャッシュデータを削除
							this.UpdateFileList( target_file, this._file_list_data[target_file] );
						} else if (cache_path[0] == "chara") {
							InstallMgr.RemoveFileList( download_file_list, target_file );
							this._cacheLoadFileNum++;
							// The third path piece is split on "_". For example, "a_12_0301" gives
							// chara id "12", pose "03" and costume "01".
							var tmpCls = new DownloadCacheTatie();
							var chara_path = Common.SplitText(cache_path[2], "_");
							var chara_id = chara_path[1];
							var pose = chara_path[2].Substring(0, 2);
							var costume = chara_path[2].Substring(2, 2);
							tmpCls.Download(target_file, chara_id, pose, costume, InstallMgr.CACHE_LOAD_KEY, (string tmpFileName) => {
								
								this.UpdateFileList( tmpFileName, this._file_list_data[tmpFileName] );
								
							}, true);
							
						} else if (cache_path[0] == "chara_voice1" || cache_path[0] == "chara_voice3"
						           || cache_path[0] == "chara_voice4" || cache_path[0] == "chara_voice5") {
							InstallMgr.RemoveFileList( download_file_list, target_file );
							this._cacheLoadFileNum++;
							// Characters after the first 13 of the second piece are split on "_"
							// to get the chara id and, for voice3 and voice4, the costume.
							var voice_path = Common.SplitText(cache_path[1].Substring(13), "_");
							if (cache_path[0] == "chara_voice1") {
								var tmpCls = new DownloadCacheVoice1();
								tmpCls.Download(target_file, voice_path[0], InstallMgr.CACHE_LOAD_KEY, (string tmpFileName) => {
									
									this.UpdateFileList( tmpFileName, this._file_list_data[tmpFileName] );
									
								}, true);
							} else if (cache_path[0] == "chara_voice3") {
								var tmpCls = new DownloadCacheVoice3();
								tmpCls.Download(target_file, voice_path[0], voice_path[1], InstallMgr.CACHE_LOAD_KEY, (string tmpFileName) => {
									
									this.UpdateFileList( tmpFileName, this._file_list_data[tmpFileName] );
									
								}, true);
							}else if (cache_path[0] == "chara_voice4") {
								var tmpCls = new DownloadCacheVoice4();
								tmpCls.Download(target_file, voice_path[0], voice_path[1], InstallMgr.CACHE_LOAD_KEY, (string tmpFileName) => {
									
									this.UpdateFileList( tmpFileName, this._file_list_data[tmpFileName] );
									
								}, true);
							}else if (cache_path[0] == "chara_voice5") {
								var tmpCls = new DownloadCacheVoice5();
								tmpCls.Download(target_file, voice_path[0], InstallMgr.CACHE_LOAD_KEY, (string tmpFileName) => {
									
									this.UpdateFileList( tmpFileName, this._file_list_data[tmpFileName] );
									
								}, true);
							}
							
						}
						
					} else if (target_file.Substring(0, 2) == "C#") {
						// イベントキャッシュにある食い違っていた差分ファイル
						var cache_path = Common.SplitText(target_file.Substring(2), "/");
						// Reached only on a first install, because step20's selection skips C#
						// names otherwise. These loads pass false or nothing as the event cache
						// flag, unlike the EC# ones.
						if (cache_path[0] == "chara") {
							var tmpTargetFile = target_file;
							InstallMgr.RemoveFileList( download_file_list, tmpTargetFile );
							this._cacheLoadFileNum++;

							// For cutin names, the characters after the first 17 are split on "_",
							// and the first piece's characters 0-2 and 2-4 give pose and costume.
							if (cache_path[2].IndexOf("cutin") != -1) {
								var tmpCls = new DownloadCacheCutin();
								var cutin_path = Common.SplitText(cache_path[2].Substring(17), "_");
								tmpCls.Download(target_file, cache_path[1], cutin_path[0].Substring(0,2), cutin_path[0].Substring(2,2), InstallMgr.CACHE_LOAD_KEY, (string tmpFileName) => {
									
									this.UpdateFileList( tmpFileName, this._file_list_data[tmpFileName] );
									
								});
							} else {
								var tmpCls = new DownloadCacheTatie();
								var chara_path = Common.SplitText(cache_path[2], "_");
								var chara_id = chara_path[1];
								var pose = chara_path[2].Substring(0, 2);
								var costume = chara_path[2].Substring(2, 2);
								tmpCls.Download(target_file, chara_id, pose, costume, InstallMgr.CACHE_LOAD_KEY, (string tmpFileName) => {
									
									this.UpdateFileList( tmpFileName, this._file_list_data[tmpFileName] );
									
								}, false);
							}
							
						} else if (cache_path[0] == "chara_voice1") {
							InstallMgr.RemoveFileList( download_file_list, target_file );
							this._cacheLoadFileNum++;
							var tmpCls = new DownloadCacheVoice1();
							var voice_path = Common.SplitText(cache_path[1].Substring(13), "_");
							tmpCls.Download(target_file, voice_path[0], InstallMgr.CACHE_LOAD_KEY, (string tmpFileName) => {
								
								this.UpdateFileList( tmpFileName, this._file_list_data[tmpFileName] );
								
							}, false);
						} else if (cache_path[0] == "chara_voice3") {
							InstallMgr.RemoveFileList( download_file_list, target_file );
							this._cacheLoadFileNum++;
							var tmpCls = new DownloadCacheVoice3();
							var voice_path = Common.SplitText(cache_path[1].Substring(13), "_");
							tmpCls.Download(target_file, voice_path[0], voice_path[1], InstallMgr.CACHE_LOAD_KEY, (string tmpFileName) => {
								
								this.UpdateFileList( tmpFileName, this._file_list_data[tmpFileName] );
								
							}, false);
						} else if (cache_path[0] == "chara_voice4") {
							InstallMgr.RemoveFileList( download_file_list, target_file );
							this._cacheLoadFileNum++;
							var tmpCls = new DownloadCacheVoice4();
							var voice_path = Common.SplitText(cache_path[1].Substring(13), "_");
							tmpCls.Download(target_file, voice_path[0], voice_path[1], InstallMgr.CACHE_LOAD_KEY, (string tmpFileName) => {
									
									this.UpdateFileList( tmpFileName, this._file_list_data[tmpFileName] );
									
							}, false);
						} else if (cache_path[0] == "chara_voice5") {
							InstallMgr.RemoveFileList( download_file_list, target_file );
							this._cacheLoadFileNum++;
							var tmpCls = new DownloadCacheVoice5();
							var voice_path = Common.SplitText(cache_path[1].Substring(13), "_");
							tmpCls.Download(target_file, voice_path[0], InstallMgr.CACHE_LOAD_KEY, (string tmpFileName) => {
								
								this.UpdateFileList( tmpFileName, this._file_list_data[tmpFileName] );
								
							}, false);
						}
					} else {
						// ロードから直に作成する
						RequestDownloadFile( target_file, download_file_list, null, error_file_list );
					}
					
					// load filelimit
					var work = this.GetWorkingFileCount();
					// After each dispatch, counts the loads in flight. At WORK_FILE_LIMIT or more,
					// it waits until the count drops below the limit, then saves progress.
					if ( work >= WORK_FILE_LIMIT )
					{
						Common.Log2( "InstallMgr LoadWait  work :" + work , 1);
						yield return StartCoroutine( tmp_wait_work_file_limit() );
						
						// save
						this.SaveFileList( this._install_file );
						// Logs the count after the wait, for comparison with the one above.
						var work2 = this.GetWorkingFileCount();
						Common.Log2( "InstallMgr LoadWait End  work :" + work2 ,1);
					}
				}
				
				// 終了まで待つ
				while ( this.GetWorkingFileCount() > 0 )
				{
					// Waits each frame until nothing counted by GetWorkingFileCount is still
					// loading.
					Common.Log2( "InstallMgr Final Loading  work :" + this.GetWorkingFileCount() ,1);
					yield return null;
				}
				
				// save
				this.SaveFileList( this._install_file );
				

				// エラーなし！
				if ( error_file_list.Count <= 0 )
				{
					// A round with no failures ends the retry loop.
					break;
				}
				
				// The next round downloads only the files that failed.
				download_file_list = error_file_list;
				if ( retryNum < InstallMgr.RETRY_NUM )
				{
					// リトライ
					retryNum++;
					yield return new WaitForSeconds(1.0f);
				}
				else
				{
					// 失敗
					isError = true;
					var game_mgr = GameMgr.GetInstance();
					// Shows the error panel and blocks until its callback clears isError. The
					// failed files are then tried again in the next round.
					game_mgr.StartErrorPanel(()=>{ isError=false; } ,null);
					
					// エラー解消待ち
					while (isError)
					{
						yield return 0;
					}
					retryNum = 0;
				}
				
				// The failure count is per round.
				this._loadCmpErrorFileNum = 0;
			}

			// アセットロードが全て終わるまで待機する
			while(!Singleton<GameAssetMgr>.GetInstance().IsEndLoadAsset(CACHE_LOAD_KEY)){
				// Waits for every GameAssetMgr load registered under CACHE_LOAD_KEY, which may
				// finish after the counts above reach zero.
				yield return 0;
			}

		}

		/// <summary>
		/// ダウンロード中の制限を儲ける
		/// </summary>
		IEnumerator tmp_wait_work_file_limit()
		{
			// Polls once a second until the number in flight is below WORK_FILE_LIMIT.
			while ( true )
			{
				var work = this.GetWorkingFileCount();
				if ( work < WORK_FILE_LIMIT )
				{
					break;
				}
				
				yield return new WaitForSeconds(1.0f);
			}
		}
		

		/// <summary>
		/// ダウンロード中のファイル数を取得
		/// </summary>
		int GetWorkingFileCount()
		{
			// Adds this class's download count to the loading counts reported by CacheMgr and
			// EventCacheMgr.
			var work = this._working_file_cnt + CacheMgr.GetInstance().GetLoadingFileNum();
			work += EventCacheMgr.GetInstance().GetLoadingFileNum();
			return work;
		}
		
		//---------------------------------------------------------------
		//ローカルインストールファイル
		
		/// <summary>
		/// ローカルファイルリストを読み込む
		/// </summary>
		string ReadLocalInstallFile()
		{
			// Returns null when the list file is missing or when the decrypting load reports a
			// nonzero error.
			var install_file = (string) null;
			
			var filePath = Common.GetLocalFilePath( INSTALL_FILE_NAME );
			if ( File.Exists( filePath ) )
			{
				var error1 = 0;
				install_file = TextUtil.LoadTextFile_Cryptography( filePath, FILE_LIST_KEY, out error1 );
				if ( error1 != 0 )
				{
					return null;
				}
			}
			
			return install_file;
		}

		
		/// <summary>
		/// Returns only the path field of each saved line, or an empty list when the file is
		/// missing, unreadable or empty.
		/// </summary>
		public List<String> GetInstallFileList ()
		{
			var  strList = new List<String>();
			
			var oldFileText = ReadLocalInstallFile ();
			if (string.IsNullOrEmpty(oldFileText))
				return strList;
			var param = oldFileText.Split ('\n');		
			for (int j1 = 0; j1 < param.Length; j1++)
			{
				var param2 = param [j1].Split (',');
				if (param2.Length < 2)
					continue;
				strList.Add(param2[0]);
			}

			return strList;
		}
		
		/// <summary>
		/// ローカルファイルリストのハッシュ値を返す
		/// </summary>
		protected string GetFileHash( string local_path )
		{
			// Looks up the server map, so the Dictionary indexer throws KeyNotFoundException for a
			// path not in it.
			return this._file_list_data[ local_path ];
		}
		
		public Dictionary<string, string> GetFileHashMap()
		{
			// Returns the live map itself, so changes made by callers affect this class.
			return this._file_list_data;
		}
		
		/// <summary>
		/// ローカルファイルリストを削除
		/// </summary>
		public void DeleteFileListText()
		{
			// Overwrites the list with encrypted empty text instead of removing the file.
			var filePath = Common.GetLocalFilePath( INSTALL_FILE_NAME );
			TextUtil.SaveTextFile_Cryptography( filePath, string.Empty, FILE_LIST_KEY );
		}

		public void DeleteFileListRemove()
		{
		}

		//---------------------------------------------------------------
		//ダウンロードファイル

		public Dictionary<string, string> GetDownloadFile()
		{
			// Built once and kept in the static field. It stays null when the file is missing or
			// fails to decrypt, so the next call tries again.
			if ( (object) _download_file == null )
			{
				var error1 = 0;

				var filePath = Common.GetLocalFilePath( INSTALL_FILE_NAME );
				if ( File.Exists( filePath ) )
				{
					var upd_text = TextUtil.LoadTextFile_Cryptography( filePath, FILE_LIST_KEY, out error1 );
					if ( error1 == 0 )
					{
						var basePath = Common.GetLocalFilePath( "data" );
						var dataDir = string.Empty;

						_download_file = new Dictionary<string, string>();
						// Splits on "\r\n". Each key is the part of the path before the first '.',
						// so "bgm/title.ogg" gives "bgm/title".
						var param1 = Common.SplitText( upd_text, "\r\n" );
						foreach ( var value1 in param1 )
						{
							var param2 = Common.SplitText( value1, "," );
							var splits = Common.SplitText(param2[0], ".");
							
							var pathStrings = param2[0].Split('/');
							// Style entries are included only when their file exists in the
							// matching folder under data. Dictionary.Add throws if two lines give
							// the same key.
							if (pathStrings[0] == "uniform" || pathStrings[0] == "uniform_light")
							{
								if (pathStrings[0] == "uniform")
								{
									dataDir = basePath+"/uniform";
								}
								else
								{
									dataDir = basePath+"/uniform_light";
								}

								if (Directory.Exists (dataDir) && File.Exists (dataDir + "/" + pathStrings [1]))
									_download_file.Add(splits[0], param2[1]);
							}
							else
							{
								_download_file.Add(splits[0], param2[1]);
							}
						}
					}
				}
			}

			return _download_file;
		}

		/// <summary>
		/// Loads the map first if needed, and returns false when it could not be built.
		/// </summary>
		public bool IsDownloadFile( string a_path )
		{
			GetDownloadFile();

			if ( (object) _download_file == null ) return false;

			return _download_file.ContainsKey( a_path );
		}

		//---------------------------------------------------------------

		// ファイルをダウンロードする
		void RequestDownloadFile( string local_path, List<string> out_file_list, Dictionary<string, AssetBundle> out_asset_data, List<string> out_error_file_list )
		{
			// Counts the download as in flight before the request starts. Each of the three
			// callbacks below decrements the count once.
			this._working_file_cnt++;

			var fileWriter = GetFileWriterOne( local_path );
			if (fileWriter == null)
			{
				return;
			}
			
			var url = Common.GetTargetDataServerURL( local_path );
			// Appends with "&", which relies on the data server URL already having a query string.
			url = url + "&insv=" + this._install_val;

			var http = new HttpSimple( this , url );
			http.LoadingPanel = false;
			http.Timeout = TIMEOUT;
			// After the bytes are written, an asset bundle goes into out_asset_data when given, or
			// is unloaded. The entry is then recorded and the list saved, so a crash keeps this
			// file as installed.
			http.OnDone = (WWW www) =>
			{
				Common.Log2("●RequestDownloadFile[OnDone]:"+www.url,1);
				
				fileWriter.Write( www.bytes, () =>
                {
                    if ( (object) out_asset_data != null )
                    {
                        out_asset_data.Add( local_path, www.assetBundle );
                    }
                    else if ( www.assetBundle != null )
                    {
                        www.assetBundle.Unload( true );
                    }
				
					this.UpdateFileList( local_path, this._file_list_data[ local_path ] );
					this.SaveFileList( this._install_file );
					http.Dispose();

					// ファイルリストから除外
					InstallMgr.RemoveFileList( out_file_list, local_path );

					// カウンタ
					this._working_file_cnt--;
					this._loadCmpFileNum++;
				});
			};
			// Failure and timeout both queue the path for the next round and remove it from the
			// pending list.
			http.OnFail = (WWW www) =>
			{
				Common.Log2("●RequestDownloadFile[OnFail]("+www.error+"):"+www.url,1);

				// 失敗したものを記憶
				out_error_file_list.Add( local_path );

				// ファイルリストから除外
				InstallMgr.RemoveFileList( out_file_list, local_path );

				// カウンタ
				this._working_file_cnt--;
				this._loadCmpErrorFileNum++;
			};
			http.OnTimeOut = () =>
			{
				Common.Log2("●RequestDownloadFile[OnTimeOut]:"+local_path,1);
				
				// 失敗したものを記憶
				out_error_file_list.Add( local_path );

				// ファイルリストから除外
				InstallMgr.RemoveFileList( out_file_list, local_path );

				// カウンタ
				this._working_file_cnt--;
				this._loadCmpErrorFileNum++;
			};
			http.Request();
		}

		/// <summary>
		/// Keeps the entry name so the completion callback can report which list entry finished.
		/// The load is registered under CACHE_LOAD_KEY.
		/// </summary>
		private class DownloadCacheCutin
		{
			private string _fileName = string.Empty;
			public DownloadCacheCutin(){}
			public void Download( string fileName, string charaId, string pose, string costume, string CtrlKey, DownloadCallback callback)
			{
				this._fileName = fileName;
				Singleton<GameAssetMgr>.GetInstance().StartLoadAsset_CharaCutin_ToDisk(int.Parse( charaId ), int.Parse( pose ), int.Parse( costume ),  InstallMgr.CACHE_LOAD_KEY,
					() =>
					{
						callback(this._fileName);
				});
			}
		}
		
		/// <summary>
		/// Same pattern for standing character art. int.Parse throws if the id, pose or costume
		/// text is not numeric.
		/// </summary>
		private class DownloadCacheTatie
		{
			private string _fileName = string.Empty;
			public DownloadCacheTatie(){}
			public void Download( string fileName, string charaId, string pose, string costume, string CtrlKey, DownloadCallback callback, bool isEventCache = false)
			{
				this._fileName = fileName;
				Singleton<GameAssetMgr>.GetInstance().StartLoadAsset_Chara_ToDisk(int.Parse( charaId ), int.Parse( pose ), int.Parse( costume ),  InstallMgr.CACHE_LOAD_KEY,
					() =>
					{
						callback(this._fileName);
				},
				isEventCache);
			}
		}
		
		/// <summary>
		/// Voice loader that takes only a chara id, registered under the CtrlKey it is given.
		/// </summary>
		private class DownloadCacheVoice1
		{
			private string _fileName = string.Empty;
			public DownloadCacheVoice1(){}
			public void Download( string fileName, string charaId, string CtrlKey, DownloadCallback callback, bool isEventCache = false)
			{
				this._fileName = fileName;
				Singleton<GameAssetMgr>.GetInstance().StartLoadAsset_CharaVoice_ToDisk(int.Parse( charaId ), CtrlKey,
					() =>
					{
						callback(this._fileName);
					},
					isEventCache
					);
				}
		}
		
		/// <summary>
		/// Voice loader with chara id and costume, registered under CACHE_LOAD_KEY.
		/// </summary>
		private class DownloadCacheVoice3
		{
			private string _fileName = string.Empty;
			public DownloadCacheVoice3(){}
			public void Download( string fileName, string charaId, string costume, string CtrlKey, DownloadCallback callback, bool isEventCache = false)
			{
				this._fileName = fileName;
				Singleton<GameAssetMgr>.GetInstance().StartLoadAsset_CharaVoice3_ToDisk(int.Parse( charaId ), int.Parse( costume ), InstallMgr.CACHE_LOAD_KEY,
					() =>
					{
						callback(this._fileName);
					},
					isEventCache
					);
			}
		}
		
		/// <summary>
		/// Like the voice3 loader, with -1 passed as an extra argument.
		/// </summary>
		private class DownloadCacheVoice4
		{
			private string _fileName = string.Empty;
			public DownloadCacheVoice4(){}
			public void Download( string fileName, string charaId, string costume, string CtrlKey, DownloadCallback callback, bool isEventCache = false)
			{
				this._fileName = fileName;
				Singleton<GameAssetMgr>.GetInstance().StartLoadAsset_CharaVoice4_ToDisk(int.Parse( charaId ), int.Parse( costume ), -1,  InstallMgr.CACHE_LOAD_KEY,
					() =>
					{
						callback(this._fileName);
				},
				isEventCache
				);
			}
		}
		
		/// <summary>
		/// Chara id only, with -1 passed as an extra argument.
		/// </summary>
		private class DownloadCacheVoice5
		{
			private string _fileName = string.Empty;
			public DownloadCacheVoice5(){}
			public void Download( string fileName, string charaId, string CtrlKey, DownloadCallback callback, bool isEventCache = false)
			{
				this._fileName = fileName;
				Singleton<GameAssetMgr>.GetInstance().StartLoadAsset_CharaVoice5_ToDisk(int.Parse( charaId ), -1, InstallMgr.CACHE_LOAD_KEY,
					() =>
					{
						callback(this._fileName);
					},
					isEventCache
					);
			}
		}

		// ファイルリストからリクエスト中のファイルを削除
		private static void RemoveFileList( List<string> target, string file )
		{
			// Removes every occurrence of file. The index advances only when nothing was removed,
			// so adjacent duplicates are not skipped.
			var i = 0;
			while ( i < target.Count )
			{
				if ( target[i] == file )
				{
					target.RemoveAt( i );
				}
				else
				{
					++i;
				}
			}
		}

		/// <summary>
		/// 変更が無いのでそのまま終了
		/// </summary>
		void onCmpLoad()
		{
			// Marks both steps and the whole install as finished. IsEndInstall is true after this.
			this.IsInstallFirstStepEnd = true;
			this.IsInstallSecondStepEnd = true;

			this._state = STATE.INSTALL_CMP;
		}

		/// <summary>
		/// インストール終了
		/// </summary>
		void onLoadErrorEnd()
		{
			// インストールエラー
			this._isInstallError = true;

			// オプションの中の、ファイル再インストールボタンを押したときのため、
			// 他のエラー時と違い、StartInstall()を呼ばずに、強制的に終了させる
			this._state = STATE.NONE;
		}

		/// <summary>
		/// Only the download count and the state are reset, which lets StartInstall accept a new
		/// run.
		/// </summary>
		public void onLoadReset()
		{
			this._downLoadFileNum=0;
			this._state = STATE.NONE;
		}

		//
		// --------------------------------------------------------------
		//

		//ファイルリライター取得(変換、暗号化などの為にファイルによって変更するかもしれないクラス)
		public static ResFileWriterOne GetFileWriterOne( string local_path ) 
		{
			// Chooses the writer by prefix tests on the first path segment, in order: bgm, se,
			// chara_voice1, chara_voice3, chara_voice4, chara_voice5, else plain. Any segment
			// starting with "se" takes the sound branch.
			var root_path = Common.GetInstallDirPath();

			// FileWriter
			ResFileWriterOne fileWriter;
			var param = local_path.Split( '/' );
			
			if ( param[0].IndexOf( "bgm" ) == 0 ) 
			{
				var fileExtension = AudioManager.GetAudioFileExtension();
				
				fileWriter = new SoundFileWriter
				{
					_rootDicrectory = root_path,
					_fileName = local_path + fileExtension,
					_outFolder = "bgm/",
				};
			} 
			else if ( param[0].IndexOf( "se" ) == 0 ) 
			{
				var fileExtension = AudioManager.GetAudioFileExtension();
				
				fileWriter = new SoundFileWriter
				{
					_rootDicrectory = root_path,
					_fileName = local_path + fileExtension,
					_outFolder = "se/",
				};
			}
			else if ( param[0].IndexOf( "chara_voice1" ) == 0 )
			{
				// The id is the last 4 characters of the second segment. For example, "v_0012"
				// gives 12.
				var tmpStr = param[1].Substring(param[1].Length - 4, 4);
				var tmpId = int.Parse(tmpStr);
				
				fileWriter = new CharaSoundFileWriter
				{
					_rootDicrectory = root_path,
					_outFolder = GameAssetMgr.GetLocalVoice1Path(int.Parse( tmpStr )),
					_fileName = GameAssetMgr.GetLocalVoice1ExistFilePath(int.Parse( tmpStr )),
					_charaId = tmpId
				};
			}
			else if ( param[0].IndexOf( "chara_voice3" ) == 0 )
			{
				// The id is the 4 characters starting 7 from the end, and the costume is the last
				// 2. For example, "x_0012_03" gives 12 and 3.
				var tmpStr1 = param[1].Substring(param[1].Length - 7, 4);
				var tmpStr2 = param[1].Substring(param[1].Length - 2, 2);
				var tmpId1 = int.Parse(tmpStr1);
				var tmpId2 = int.Parse(tmpStr2);
				
				fileWriter = new CharaSoundFileWriter
				{
					_rootDicrectory = root_path,
					_outFolder = GameAssetMgr.GetLocalVoice3Path(tmpId1, tmpId2),
					_fileName = GameAssetMgr.GetLocalVoice3ExistFilePath(tmpId1, tmpId2),
					_charaId = tmpId1
				};
			}else if ( param[0].IndexOf( "chara_voice4" ) == 0 )
			{
				var tmpStr1 = param[1].Substring(param[1].Length - 7, 4);
				var tmpStr2 = param[1].Substring(param[1].Length - 2, 2);
				var tmpId1 = int.Parse(tmpStr1);
				var tmpId2 = int.Parse(tmpStr2);
				
				fileWriter = new CharaSoundFileWriter
				{
					_rootDicrectory = root_path,
					_outFolder = GameAssetMgr.GetLocalVoice4Path(tmpId1, tmpId2, -1),
					_fileName = GameAssetMgr.GetLocalVoice4ExistFilePath(tmpId1, tmpId2, -1),
					_charaId = tmpId1
				};
			}else if ( param[0].IndexOf( "chara_voice5" ) == 0 )
			{
				var tmpStr1 = param[1].Substring(param[1].Length - 7, 4);
				var tmpId1 = int.Parse(tmpStr1);
				
				fileWriter = new CharaSoundFileWriter
				{
					_rootDicrectory = root_path,
					_outFolder = GameAssetMgr.GetLocalVoice5Path(tmpId1, -1),
					_fileName = GameAssetMgr.GetLocalVoice5ExistFilePath(tmpId1, -1),
					_charaId = tmpId1
				};
			}
			else
			{
				fileWriter = new ResFileWriterOne();
				fileWriter._rootDicrectory = root_path;
				fileWriter._fileName = local_path;
			}
			return fileWriter;
		}
		//
		// -------------------------------------------------------------
		//
		// ローカルファイルから対象ファイルの存在チェックを行う
		public static string GetInstalledFileName( string local_path )
		{
			var checkFile = string.Empty;

			var param = local_path.Split( '/' );

			if ( param[0].IndexOf( "bgm" ) == 0 ) 
			{
				var fileExtension = AudioManager.GetAudioFileExtension();
				
				checkFile = local_path + fileExtension;
			} 
			else if ( param[0].IndexOf( "se" ) == 0 ) 
			{
				var fileExtension = AudioManager.GetAudioFileExtension();
				
				checkFile = local_path + fileExtension;
			}
			else if ( param[0].IndexOf( "chara_voice1" ) == 0 )
			{
				var tmpStr = param[1].Substring(param[1].Length - 4, 4);
				var tmpId = int.Parse(tmpStr);
				
				checkFile = GameAssetMgr.GetLocalVoice1ExistFilePath(int.Parse( tmpStr ));
			}
			else if ( param[0].IndexOf( "chara_voice3" ) == 0 )
			{
				var tmpStr1 = param[1].Substring(param[1].Length - 7, 4);
				var tmpStr2 = param[1].Substring(param[1].Length - 2, 2);
				var tmpId1 = int.Parse(tmpStr1);
				var tmpId2 = int.Parse(tmpStr2);

				checkFile = GameAssetMgr.GetLocalVoice3ExistFilePath(tmpId1, tmpId2);
			}else if ( param[0].IndexOf( "chara_voice4" ) == 0 )
			{
				var tmpStr1 = param[1].Substring(param[1].Length - 7, 4);
				var tmpStr2 = param[1].Substring(param[1].Length - 2, 2);
				var tmpId1 = int.Parse(tmpStr1);
				var tmpId2 = int.Parse(tmpStr2);
				
				checkFile = GameAssetMgr.GetLocalVoice4ExistFilePath(tmpId1, tmpId2, -1);
			}else if ( param[0].IndexOf( "chara_voice5" ) == 0 )
			{
				var tmpStr1 = param[1].Substring(param[1].Length - 7, 4);
				var tmpId1 = int.Parse(tmpStr1);

				checkFile = GameAssetMgr.GetLocalVoice5ExistFilePath(tmpId1, -1);
			}
			else
			{
				checkFile = local_path;
			}
			return checkFile;
		}

		/// <summary>
		/// Takes the bytes given by Encoding.ASCII, hashes them with MD5, and returns 32 lowercase
		/// hex characters built two per byte.
		/// </summary>
		protected static string create_hash_from_str(string str)
		{
			var	sha1 = new MD5CryptoServiceProvider();
			
			var	bs = Encoding.ASCII.GetBytes( str );
			
			var	bsSum = sha1.ComputeHash(bs);
			
			sha1.Clear();
			
			var	strSum = new StringBuilder();
			
			foreach (var b in bsSum)
			{
				strSum.Append(b.ToString("x2"));
			}
			
			var	strReturn = strSum.ToString();
			return strReturn;
		}

		// ファイルリスト更新
		void UpdateFileList( string a_file_path, string a_hash )
		{
			// Appends a line in the format PaseAddFileListData parses, so the saved text can be
			// read back as the old list.
			this._install_file += a_file_path + "," + a_hash + "\n";
		}
		
		// ファイルリスト保存
		void SaveFileList( string a_data = null )
		{
			// Encrypts a_data with FILE_LIST_KEY and writes it to the install list path, replacing
			// the earlier contents.
			var filePath = Common.GetLocalFilePath( INSTALL_FILE_NAME );
			TextUtil.SaveTextFile_Cryptography( filePath, a_data, FILE_LIST_KEY );
		}
	}
}
