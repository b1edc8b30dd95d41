/*
 * Reports at most one error per run to the web server. Init subscribes to Unity's log stream and
 * to the AppDomain's unhandled exception event, and it reads the device information once. Both
 * handlers, and ReportLocalLogicalError, go through ReportLocalError. That method gathers version,
 * platform, user, scene and last-request details into JSON, encrypts the JSON with
 * TextUtil.EncryptText and posts it synchronously as the req_data form field.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections.Specialized;
using System.Net;
using System;
using System.Collections.Generic;

public class CrashReport {
	private static string		_deviceInfo;
	private static bool			_isSend = false;
	private static string		_msg = string.Empty;
	private static bool			_isSendServerResponse = false;

	/// <summary>
	/// Call once at startup, because each call adds the handlers again.
	/// </summary>
	public static void Init() {
		Application.logMessageReceived += HandleLog;
		AppDomain currentDomain = AppDomain.CurrentDomain;
		currentDomain.UnhandledException += MyHandler;
		_deviceInfo = GetDeviceInfo();
	}
	/// <summary>
	/// Holds one extra message for the next report; a later call replaces it, and it is cleared
	/// once sent.
	/// </summary>
	public static void AddTyousaMsg(string msg)
	{
		_msg = msg;
	}
	public static void SetIsSendServerResponse(bool isSend)
	{
		_isSendServerResponse = isSend;
	}
	public static void ReportLocalLogicalError(string title, string stackTrace)
	{
		ReportLocalError(title, stackTrace);
	}
	private static void HandleLog(string condition, string stackTrace, LogType logType) {
		// Only LogType.Exception entries are reported.
		if (logType == LogType.Exception) {
			ReportLocalError(condition, stackTrace);
		}
	}
	private static void MyHandler(object sender, UnhandledExceptionEventArgs args) {
		Exception e = (Exception) args.ExceptionObject;
		ReportLocalError(e.GetType().ToString() + ":" + e.Message, e.StackTrace);
	}
	private static void ReportLocalError(string exception, string stackTrace) {
		if(_isSend == true){
			return;
		}
		// The flag is set before the domain check, so only the first error triggers an attempt. If
		// the server domain is not set yet, nothing is sent and later errors are not reported
		// either.
		_isSend = true;

		if(Common.isSetDomain == false){
			return;
		}

		int userId = UserData.GetUserId();
		string url = Common.GetWebServerURL("web/common/local_exception.php");
		string localDate = System.DateTime.Now.ToString("yyyyMMddHHmmss");

		string exceptionStr = InitSendString(exception);
		string stackTraceStr = InitSendString(stackTrace);
		string lastAccessUrlStr = InitSendString(HttpRequest2.last_access_url);
		string lastReceiveUrlStr = InitSendString(HttpRequest2.last_receive_url);
		string sceneName = InitSendString( SingletonMonoBehaviour2<FadeManager>.GetInstance().getSceneNext() );
		string lastReceiveResponseStr = string.Empty;
		if(_isSendServerResponse == true){
			if(HttpRequest2.last_receive_response != null){
				lastReceiveResponseStr = Convert.ToBase64String(HttpRequest2.last_receive_response);
			}
		}

		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("bin_ver", Common.GetBinVersion().ToString());
		param.Add("os_type", ((int)Common.GetOSType()).ToString());
		param.Add("platform", ((int)Common.GetPlatformType()).ToString());
		param.Add("server_version", HttpRequest2.ServerVersion.ToString());
		param.Add("user_id", UserData.GetUserId().ToString());
		param.Add("device_info", _deviceInfo);
		param.Add("local_date", localDate);
		param.Add("exception", exceptionStr);
		param.Add("last_access_url", lastAccessUrlStr);
		param.Add("last_receive_url", lastReceiveUrlStr);
		param.Add("last_receive_response", string.Empty);
		param.Add("scene_name", sceneName);
		param.Add("stackTrace", stackTraceStr);
		param.Add("TyousaMsg", _msg);
		_msg = string.Empty;

		string jsonStr = Common.ConvertObjectToJsonStr(param);
		string reqData = TextUtil.EncryptText(jsonStr, "YOUR_ENCRYPTION_KEY");
		WebClient wc = new WebClient();
		NameValueCollection nvc = new NameValueCollection();
		nvc.Add("req_data", reqData);
		// UploadValues posts the form and blocks the calling thread until the server responds.
		byte[] responseData = wc.UploadValues(url, nvc);
		wc.Dispose();
	}
	private static string InitSendString(string sendStr) {
		if(sendStr == null){
			return string.Empty;
		}
		// Backslashes are doubled and each CR or LF becomes '#'. For example, "one", CR, LF, "two"
		// becomes "one##two".
		string send = sendStr.Replace("\\", "\\\\");
		send = send.Replace("\n", "#");
		send = send.Replace("\r", "#");
		
		return send;
	}

	private static string GetDeviceInfo() {
		AndroidJavaClass jo = new AndroidJavaClass("jp.co.amazing.quadavojar.quadavoActivity");
		AndroidJavaObject activityInstance = jo.CallStatic<AndroidJavaObject>("GetInstance");
		string ret = activityInstance.Call<string>("GetSystemInfoStr");
		return ret;
	}
}
