/*
 * Holds the switches and flags for in-game video recording, plus a launcher for the official
 * community page on Android. The static _recEnable gate is checked first by the recording and
 * posting methods, so while it is false they return at once. The recording calls also require the
 * REC flag. LobiRecordData keeps its flags private and exposes them through GetRecFlg and
 * SetRecFlg, keyed by REC_FLG_TYPE. At the start of each match half, SetupLeagueRecording reads
 * the instance held by the game manager to decide whether to start or resume recording and whether
 * to show the recording UI object. CommunityBridge tries to launch the community app and falls
 * back to a web page.
 */
using UnityEngine;
using System;

using GameLib;

/// <summary>
/// Lobiの録画制御
/// </summary>
public class Lobi{
	public Lobi(){}

	/// <summary>
	/// リリースビルドも考慮して、機能を切るためのフラグです
	/// falseで使用不可能になります
	/// </summary>
	public static bool _recEnable = false;

    /// <summary>
    /// Lobiで使用するRecord/Movieを制御するためのクラス
    /// </summary>
    public class LobiRecordData{
		/// <summary>
		/// コンフィグで保持したいフラグ
		/// </summary>
		private bool _recFlgOption = false;
		
		/// <summary>
		/// 基本のフラグ
		/// </summary>
		private bool _recFlg = false;
		
		/// <summary>
		/// 実況付きフラグ
		/// </summary>
		private bool _realConditionFlg = false;
		
		/// <summary>
		/// ハーフタイム済みフラグ
		/// </summary>
		private bool _recFlgHalfTime = false;
		
		/// <summary>
		/// リザルト投稿予約フラグ
		/// </summary>
		private bool _recFlgResult = false;
		
		/// <summary>
		/// 既に溜まった動画を削除するためのフラグ
		/// </summary>
		private bool _wipeFlg = false;
		
		/// <summary>
		/// 異常発生時に強制録画ストップを制御するフラグ
		/// </summary>
		private bool _recErrorStopFlg = false;


        /// <summary>
        /// レコーダー開始
        /// </summary>
        public void StartRecording(){
			// Both gates must pass; if either is false the call has no effect and the error-stop
			// flag keeps its old value.
			if(!Lobi._recEnable){return;}
			if(!_recFlg){return;}

			// Starting clears the error-stop state, so IsErrorStopRecording returns false
			// afterwards until the flag is set again.
			_recErrorStopFlg = false;
		}
		
		/// <summary>
		/// 録画停止
		/// </summary>
		public void StopRecording(){
			// Same two gates as StartRecording; the message is logged only when both pass.
			if(!Lobi._recEnable){return;}
			if(!_recFlg){return;}
			
			Common.Log2("--------Lobi Record Stop--------", Common.LOG_TYPE.GENERAL);
		}

		/// <summary>
		/// 録画一時停止
		/// </summary>
		public void PauseRecording(){
			if(!Lobi._recEnable){return;}
			if(!_recFlg){return;}
			
			Common.Log2("--------Lobi Record Pause--------", Common.LOG_TYPE.GENERAL);
		}

		/// <summary>
		/// 録画再開
		/// </summary>
		public void ResumeRecording(){
			if(!Lobi._recEnable){return;}
			if(!_recFlg){return;}
			
			Common.Log2("--------Lobi Record Resume--------", Common.LOG_TYPE.GENERAL);
		}

		/// <summary>
		/// 異常による録画停止中かどうか
		/// </summary>
		/// <returns>true or false</returns>
		public bool IsErrorStopRecording(){
			// Reports the flag that StartRecording clears.
			return _recErrorStopFlg;
		}
		
		/// <summary>
		/// フラグ関連
		/// </summary>
		/// <returns>true or false</returns>
		public bool GetRecFlgOption(){
			// Kept apart from the REC flag; changing it does not affect the gates used by the
			// recording methods.
			return _recFlgOption;
		}
		
		public void SetRecFlgOption(bool flg){
			_recFlgOption = flg;
		}
        
		/// <summary>
		/// フラグ関連
		/// </summary>
		/// <returns>true or false</returns>
		public bool GetRecFlg(REC_FLG_TYPE type){
			// A REC_FLG_TYPE value matched by no case below, which is only reachable through a
			// cast, yields false.
			bool ret = false;

			switch(type){
			case REC_FLG_TYPE.REC:
				ret = _recFlg;
				break;

			case REC_FLG_TYPE.REC_HALFTIME:
				ret = _recFlgHalfTime;
				break;

			case REC_FLG_TYPE.REC_CONDITION:
				ret = _realConditionFlg;
				break;

			case REC_FLG_TYPE.REC_RESULT:
				ret = _recFlgResult;
				break;
			}

			return ret;
		}
		
		/// <summary>
		/// An unmatched type leaves every flag unchanged.
		/// </summary>
		public void SetRecFlg(REC_FLG_TYPE type, bool flg){
			switch(type){
			case REC_FLG_TYPE.REC:
				_recFlg = flg;
				break;

			case REC_FLG_TYPE.REC_HALFTIME:
				_recFlgHalfTime = flg;
				break;

			case REC_FLG_TYPE.REC_CONDITION:
				_realConditionFlg = flg;
				break;

			case REC_FLG_TYPE.REC_RESULT:
				_recFlgResult = flg;
				break;
			}
		}

		
		/// <summary>
		/// レコードマイムービーウィンドウ開
		/// </summary>
		public void OpenPresentMovieWindow(){
		}
		
		/// <summary>
		/// レコードマイムービーウィンドウ閉
		/// </summary>
		public void ClosePresentMovieWindow(){
		}

		/// <summary>
		/// Lobi投稿情報の出力
		/// </summary>
		public void PresentLobiPost(string title = "sample title", 
		                            string description = "sample description",
		                            int point = 0, 
		                            string category = "Category"){
			//テストプレイ用 + 一括制御
			if(!Lobi._recEnable){return;}
			
			// Each field is logged on its own line; when called with no arguments the point is
			// logged as 0.
			Common.Log2("--------Lobi PresentLobiPost--------", Common.LOG_TYPE.GENERAL);
			Common.Log2("Lobi title:" + title, Common.LOG_TYPE.GENERAL);
			Common.Log2("Lobi description:" + description, Common.LOG_TYPE.GENERAL);
			Common.Log2("Lobi point:" + point, Common.LOG_TYPE.GENERAL);
			Common.Log2("Lobi category:" + category, Common.LOG_TYPE.GENERAL);
		}

		// static
		////////////////////////////////////////

		/// <summary>
		/// 記録開始設定
		/// </summary>
		/// <param name="is_second_half">後半開始かどうか</param>
		/// <param name="lobi_rec_obj">Lobi rec object.</param>
		public static void SetupLeagueRecording(bool is_second_half, GameObject lobi_rec_obj){
			// With a null object nothing happens, not even the flag checks.
			if(lobi_rec_obj == null){
				return;
			}

			//テストプレイ用 + 一括制御
			if(!Lobi._recEnable){
				// With the feature off, the recording object is hidden whatever the flags say.
				lobi_rec_obj.SetActive(false);
				return;
			}

			//Mgr
			LobiRecordData data = GameLib.GameMgr.GetInstance().GetLobiRecordData();

			//後半開始時
			if(is_second_half){
				//前半でレコード状態であれば
				bool rec_flg = data.GetRecFlg(REC_FLG_TYPE.REC);

				// In the second half, recording continues only if it was on in the first half and
				// the halftime flag is unset. For example, REC true with REC_HALFTIME false
				// resumes, while REC true with REC_HALFTIME true does nothing and leaves the
				// object's active state as it was.
				if(rec_flg){
					//ハーフタイム済みかどうか
					bool half_time_flg = data.GetRecFlg(REC_FLG_TYPE.REC_HALFTIME);
										

					//録画の継続
					if(!half_time_flg){
						// ResumeRecording checks the enable and REC gates again before logging.
						data.ResumeRecording();
					}

				}
				//前半以後のスタートになる場合
				else{
					if(lobi_rec_obj != null){
						// Recording was off in the first half, so the recording object is hidden
						// for the second.
						lobi_rec_obj.SetActive(false);
					}
				}

			}
			//前半開始時
			else	
			{
				// In the first half the REC flag alone decides: true shows the object and starts
				// recording, false hides it.
				bool rec_flg = data.GetRecFlg(REC_FLG_TYPE.REC);
				if(rec_flg){
					if(lobi_rec_obj != null){
						lobi_rec_obj.SetActive(true);
					}

					//録画開始
					data.StartRecording();
				}
				else{
					if(lobi_rec_obj != null){
						lobi_rec_obj.SetActive(false);
					}
				}
			}
		}
		
		/// <summary>
		/// Selects which flag GetRecFlg and SetRecFlg read or write; the config option flag has its
		/// own accessors and is not listed here.
		/// </summary>
		public enum REC_FLG_TYPE{
			REC,
			REC_HALFTIME,
			REC_CONDITION,
			REC_RESULT
		}


	}

	// システム連動メソッド
	///////////////////////////////////////////////////
	public class CommunityBridge{
		public CommunityBridge(){}

		private static void OpenOfficialCommunity_android() {
			using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (var currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			using (var packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager")) {
				// Stays null if the package lookup throws, so an exception is treated the same as
				// the app not being installed.
				AndroidJavaObject nakamaLaunchIntent = null;
				try {
					nakamaLaunchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", "com.kayac.nakamap");
				} catch (Exception) {
				}
				
				// Without a launch intent, the community page is opened through
				// Application.OpenURL instead.
				if (nakamaLaunchIntent == null) {
					// have not installed nakama
					Application.OpenURL("https://web.lobi.co/special/community-lp/venus11vivid?backScheme=vevscheme://amazing:");
				} else {
					// The launch intent only serves to detect the app: it is disposed, and a
					// separate VIEW intent carrying the community URI is started.
					nakamaLaunchIntent.Dispose();
					using (var nakamaCommunityIntent = new AndroidJavaObject("android.content.Intent"))
					using (var uriClass = new AndroidJavaClass("android.net.Uri")) {
						nakamaCommunityIntent.Call<AndroidJavaObject>("setAction", "android.intent.action.VIEW");
						nakamaCommunityIntent.Call<AndroidJavaObject>("setData", uriClass.CallStatic<AndroidJavaObject>("parse", "lobi://game_community?gameId=venus11vivid&backScheme=vevscheme://amazing:"));
						currentActivity.Call("startActivity", nakamaCommunityIntent);
					}
				}
			}
		}
		
		/// <summary>
		/// Native側の制御
		/// </summary>
		public static void officialCommunityHandler() {
			// Delegates to the Android launcher.
			OpenOfficialCommunity_android();
		}

	};

}
