/*
 * Pauses and resumes the app's audio and timing, and sets up touch input. On pause it stops the
 * background music, suspends looping sound effects and records the time. On resume it restarts the
 * audio, resets the retry counter, moves the TimeManager base time back by the paused duration,
 * and starts the resume coroutine unless one is already flagged as running. OnApplicationPauseNoah
 * suspends and reconnects the Noah SDK separately. Update passes clicks to the touch manager only
 * after Init has created it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

namespace GameLib {
	/// <summary>
	/// ゲームマネージャースクリプト
	/// </summary>
	public class GameMgrMonoBehaviour : MonoBehaviour {

		/// <summary>
		/// http通信ローダー
		/// </summary>
		HttpLoader			_http_loader = new HttpLoader();
		/// <summary>
		/// アプリのレジューム停止フラグ
		/// </summary>
		private bool						_resume_flg = false;
		/// <summary>
		/// タッチ用オブジェクト
		/// </summary>
		private GameObject					_obj_touch;
		/// <summary>
		/// タッチマネージャー
		/// </summary>
		private TouchManager				_touch;


		#region 定型実装
		/// <summary>
		/// アプリケーション復帰時のHTTPcommunication許可flag.
		/// </summary>
		public bool IsAllowResumeHttpRequest{
			set;
			get;
		}
		/// <summary>
		/// Awake this instance.
		/// </summary>
		void Awake(){
		}

		/// <summary>
		/// Start this instance.
		/// </summary>
		void Start () {
			IsAllowResumeHttpRequest = true;
		}
		/// <summary>
		/// Set only when a pause has recorded _suspend_time, so a resume with no pause before it
		/// skips the time adjustment.
		/// </summary>
		private bool _suspend_time_flg = false;
		private DateTime _suspend_time;
		public void OnApplicationPause(bool pauseStatus){
			if(pauseStatus){
				AudioManager man = AudioManager.GetInstance();
				man.StopSoundBgm(0f);
				AudioManager.SuspendLoopSe();
				_suspend_time = DateTime.Now;
				_suspend_time_flg = true;
			}
			else{
				// レジューム処理
				Common.Log2( "amz1406 resume start",1);
				AudioManager man = AudioManager.GetInstance();
				man.RestartSoundBgm();
				AudioManager.ResumeLoopSe();
				// リトライカウントの初期化
				NoahHandler.retryCnt = 0;
				if(_suspend_time_flg){
					DateTime resumeTime = DateTime.Now;
					// Paused for 30 s gives AddBaseTime(-30). A zero or negative span leaves the
					// base time unchanged.
					TimeSpan ts = TimeManager.DiffTime(_suspend_time,resumeTime);
					// タイムスパンをタップ開始時間に適応
					if(ts.TotalSeconds > 0){
						TimeManager.AddBaseTime((float)-ts.TotalSeconds);
					}
					_suspend_time_flg = false;
				}
				Common.Log2("resume flg"+_resume_flg,1);
				// _resume_flg stops a second resume coroutine from starting while one is marked as
				// running.
				if(!_resume_flg){
					StartCoroutine(ExeResumeCoroutine());
				}
				Common.Log2( "amz1406 resume end",1);
			}
		}
		IEnumerator ExeResumeCoroutine(){
			Common.Log2( "amz1406 resume coroutine start",1);
			// The flag is cleared on both exit paths. There is no yield return before either exit,
			// so the whole body runs inside the StartCoroutine call.
			_resume_flg = true;
			// A user id of -1 ends the coroutine early.
			if( UserData.GetUserId() == -1 ){
				_resume_flg = false;
				yield break;
			}
			Common.Log2("Resume Step 2",1);
			_resume_flg = false;
		}
		/// <summary>
		/// Noah用のポーズ判定処理
		/// </summary>
		/// <param name="flag">If set to <c>true</c> flag.</param>
		public void OnApplicationPauseNoah(bool flag){
			if (flag) {
				NoahUnity.Noah.Instance.CloseBanner ();
				NoahUnity.Noah.Instance.Suspend ();
			} else {
				// レジューム処理
				Common.Log2 ("Noah Resume Connect",1);
				// Resume comes first, then a fresh Connect using the key fields held on
				// NoahHandler.
				NoahUnity.Noah.Instance.Resume ();
				NoahUnity.Noah.Instance.Connect (NoahHandler.consumer_key,NoahHandler.secret_key,NoahHandler.action_id);
			}
		}


		#endregion

		/// <summary>
		/// Update this instance.
		/// </summary>
		void Update () {
			// _touch stays null until Init runs, so clicks before that are ignored.
			if (Input.GetMouseButtonDown(0) && _touch != null) {
				_touch.Touch();
			}
		}

		/// <summary>
		/// 最初の初期化
		/// </summary>
		public void Init() {
			// Each call builds a new instance of the prefab and parents it under this object.
			// DontDestroyOnLoad keeps it alive across scene loads.
			_obj_touch = Instantiate(Resources.Load("Prefabs/Common/Touch")) as GameObject;
			_obj_touch.transform.parent = gameObject.transform;
			DontDestroyOnLoad(_obj_touch);
			_touch = _obj_touch.GetComponent<TouchManager>();
			_touch.Init();
		}
	}
}
