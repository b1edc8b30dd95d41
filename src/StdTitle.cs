/*
 * Holds title-screen state in static fields behind set/get pairs, and each set writes a log line.
 * initTitleAppData resets that state and creates the reward list, so it must run before
 * setTitleDBData is called with the invite type. setTitleDBData unpacks server result
 * dictionaries: the start type fills the notification flag, friend code and invite counts, and the
 * invite type fills the invite result and rewards. The remaining methods go through Unity's
 * Android Java bridge to read the app's version name or scan installed packages. chkTakeOver posts
 * a takeover check whose outcome arrives in SNSTitleLoginManager callbacks.
 */
using System.Collections.Generic;

using UnityEngine;


using System;
using GameLib;

using GameData;


namespace Title
{
	public class StdTitle : MonoBehaviour
	{


        /// <summary>
        /// These select what setTitleDBData reads through its a_type argument: START reads profile
        /// fields and INVITE reads the invite result and reward list.
        /// </summary>
        public const int DB_TYPE_START = 0;
        public const int DB_TYPE_INVITE = 1;


        public const int INPUT_BOX_X            = 155;
        public const int INPUT_BOX_Y            = 243;

		/// <summary>
		/// The second input box shares the first box's x and sits 114 units lower, since 357 - 243
		/// = 114.
		/// </summary>
		public const int INPUT_BOX_2_X			= 155;
		public const int INPUT_BOX_2_Y			= 357;

		public const int INPUT_BOX_WIDTH		= 525;
		public const int INPUT_BOX_HEIGHT		= 50;

		public const int INPUT_FONT_SIZE		= 36;
		public const int INPUT_STRING_LIMIT		= 12;
		
		public const int MIN_LENGTH				= 6;
		public const int MAX_LENGTH				= 12;

        public const string INVITE_TITLE = "邀請信件標題";
        public const string INVITE_TEXT = "邀請信件內容";


        /// <summary>
        /// Dialog types are kept as a plain int through setAppDialogViewType. initTitleAppData
        /// resets that int to 0, which is FRIEND_INVITE, not NONE.
        /// </summary>
        public enum DialogType
        {
            NONE = -1,
            FRIEND_INVITE = 0,
            CODE_INPUT = 1,
            FRIEND_INVITE_REWARD = 2,
        }
        /// <summary>
        /// initTitleAppData resets the result to NONE. setTitleDBData stores the server's
        /// exe_result int unchanged, with no range check against these values.
        /// </summary>
        public enum InviteResultType
        {
            NONE = 0,
            INVITE_SUCCESS =1,
            INVITE_END = 2,
        }

        /// <summary>
        /// Holds one reward parsed from the invite response. setTitleDBData fills every field
        /// except _work_obj.
        /// </summary>
        public struct RewardData
        {
            public int _Reward_type;
            public int _item_id;
            public int _item_num;
            public string _item_name;
            public object _work_obj;
        }

        //報酬リスト
        static List<RewardData> _reward_data_list;

        //招待したユーザー数
        static int _friend_invite_num;
        //受け取った招待人数
        static int _friend_request_receive_num;

        //個人のフレンドコード
        static string _user_friend_code;

        //アプリ招待の通知フラグ
        static bool _app_friend_invite_flg;

        //入力されたユーザーコード
        static string _input_code;

        //メッセージダイアログ表示のフラグ
        static private bool _app_dialog_view_flg;
        //メッセージダイアログの機能不全フラグ
        static private bool _app_dialog_fnc_flg;

        //メッセージダイアログタイプ
        static private int _app_dialog_type;

        //招き、入力成功エラー処理タイプ
        static private int _exe_result_type;



        //========================================
        void Start()
        {
            
        }



        //========================================
        // フレーム毎
        void Update()
        {

        }

        /// <summary>
        /// Always takes the Android path and returns the versionName field of this app's
        /// PackageInfo. No other platform is handled.
        /// </summary>
        public static string GetAppVersion() // バージョン情報
        {
            string info = string.Empty;
        
                info = GetAppVersionName_Android();
                return info;
        }

        private static string GetAppVersionName_Android()
        {
            AndroidJavaObject pckInfo = GetPackageInfo();
            string versionName = pckInfo.Get<string>("versionName");
       
            return versionName;
        }

        /// <summary>
        /// Walks from UnityPlayer.currentActivity to the application context, then to the
        /// PackageManager. It asks for the PackageInfo of the app's own package name, passing the
        /// GET_ACTIVITIES flag value read from PackageManager.
        /// </summary>
        private static AndroidJavaObject GetPackageInfo()
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getApplicationContext");
            AndroidJavaObject pckMgr = context.Call<AndroidJavaObject>("getPackageManager");
            AndroidJavaObject pckInfo = pckMgr.Call<AndroidJavaObject>("getPackageInfo", context.Call<string>("getPackageName"), pckMgr.GetStatic<int>("GET_ACTIVITIES"));
            return pckInfo;
            
        }

        //pin認証用
        public static void chkTakeOver(string a_set_id, string a_set_pass, string a_takeover_key)
        {
            // Startup runs before Url and Field are filled. SetCallBack takes the error handler
            // first and the success handler second.
            HttpRequest2 http = new HttpRequest2();
            http.Startup();

            //pinKey有効確認通信の実行
            http.Url = Common.GetWebServerURL("web/title/exe_title_takeover_check.php");
            http.Field["set_id"] = a_set_id;
            http.Field["set_pass"] = a_set_pass;
            http.Field["takeover_key"] = a_takeover_key;
            http.ChkTokenFlg = false;
            http.SetCallBack(SNSTitleLoginManager.Instance.TakeOverSearchErrorAction,
                            SNSTitleLoginManager.Instance.TakeOverSearchSuccessAction);
            http.ConnectionWithRequest();
        }

        /// <summary>
        /// 起動時のデータ初期化
        /// </summary>
        public static void initTitleAppData()
        {
            _friend_invite_num = 0;
            _friend_request_receive_num = 0;
            _user_friend_code = String.Empty;

            _app_friend_invite_flg = false;

            _app_dialog_fnc_flg = false;
            _app_dialog_view_flg = false;
            _app_dialog_type = 0;

            // Clearing before replacing also empties the old list for any caller still holding it
            // from getRewardList.
            if(_reward_data_list != null)
            {
                _reward_data_list.Clear();
            }

            _reward_data_list = new List<RewardData>();

            _exe_result_type =(int) InviteResultType.NONE;

            Common.Log2("title Appdata init finish!!", 1);

        }


        /// <summary>
        /// DB通信時のデータを保持
        /// </summary>
        /// <param name="a_result_data">SQLからのデータ</param>
        /// <param name="a_type">DB通信タイプ</param>
        public static void setTitleDBData(Dictionary<string, object> a_result_data,int a_type =(int)DB_TYPE_START)
        {
            // Stays -1 unless the invite branch overwrites it with the server result.
            int exe_stamp = -1;

            // Any other a_type matches neither branch, changes nothing and only logs.
            if (a_type == (int)DB_TYPE_START)
            {
                //通知フラグの確認
                int rensou_num = 0;
                // Every read in this method unboxes with a direct cast. The dictionary must hold
                // exactly that type under each key, for example an int and not a long, or an
                // InvalidCastException is thrown. A missing key throws KeyNotFoundException.
                rensou_num = (int)a_result_data["chk_invite"];
                // Only a positive count sets the notification flag. Zero leaves the previous flag
                // value in place rather than clearing it.
                if (0 < rensou_num)
                {
                    setFriendInviteViewFlg(true);
                }

                //ユーザーIDを保持
                setUserFriendCode((string)a_result_data["friend_code"]);
                // 招待人数
                setFriendInviteNum((int)a_result_data["invite_num"]);
                // 招待受け取り人数
                setRequestRecieveNum((int)a_result_data["request_receive_num"]);

            }else if(a_type == (int)DB_TYPE_INVITE)
            {
                exe_stamp = (int)a_result_data["exe_result"];

                setInviteResult(exe_stamp);

                // Rewards are keyed by decimal index strings rather than stored as a list. With 3
                // entries the loop reads "0", "1" and "2", and a gap in the numbering throws on
                // the missing key.
                Dictionary<string, object> reward_data = (Dictionary<string, object>)a_result_data["ret_item_data"];
                // Clear requires initTitleAppData to have created the list; otherwise
                // _reward_data_list is null here.
                _reward_data_list.Clear();
                for (int i = 0; i < reward_data.Count; i++)
                {
                    string index_str = Convert.ToString(i);

                    Dictionary<string, object> dict = (Dictionary<string, object>)reward_data[index_str];

                    RewardData rwd_data = new RewardData();

                    rwd_data._Reward_type = (int)dict["type"];
                    rwd_data._item_id = (int)dict["id"];
                    rwd_data._item_num = (int)dict["num"];
                    rwd_data._item_name = (string)dict["name"];

                    _reward_data_list.Add(rwd_data);
                }

            }

            Common.Log2("title data call back finish!!", 1);

        }
        //招待通知フラグ
        public static void setFriendInviteViewFlg(bool a_set_flg)
        {
            _app_friend_invite_flg = a_set_flg;
            Common.Log2("setFriendInviteViewFlg:"+_app_friend_invite_flg,1);
        }
        public static bool getFriendInviteViewFlg()
        {
            return _app_friend_invite_flg;
        }

        //ダイアログ表示フラグ
        public static void setAppDialogViewFlg(bool a_set_flg)
        {
            _app_dialog_view_flg = a_set_flg;
            Common.Log2("setAppDialogViewFlg:" + _app_dialog_view_flg, 1);
        }
        public static bool getAppDialogViewFlg()
        {
            return _app_dialog_view_flg;
        }

        //ダイアログ機能不全用
        public static void setAppDialogFncFlg(bool a_set_flg)
        {
            _app_dialog_fnc_flg = a_set_flg;
            Common.Log2("setAppDialogFncFlg:" + _app_dialog_fnc_flg, 1);
        }
        public static bool getAppDialogFncFlg()
        {
            return _app_dialog_fnc_flg;
        }

        //ダイアログタイプ
        public static void setAppDialogViewType(int a_set_type)
        {
            _app_dialog_type = a_set_type;
            Common.Log2("setAppDialogViewType:" + _app_dialog_type, 1);
        }
        public static int getAppDialogViewType()
        {
            return _app_dialog_type;
        }

        //入力されたコードを保持
        public static void setInputCode(string a_str_code)
        {
            _input_code = a_str_code;
            Common.Log2("setInputCode:" + _input_code, 1);

        }
        public static string getInputCode()
        {
            return _input_code;
        }

        //自分のIDを保持
        public static void setUserFriendCode(string a_code)
        {
            _user_friend_code = a_code;
            Common.Log2("setUserFriendCode:" + _user_friend_code, 1);

        }
        public static string getUserFriendCode()
        {
            return _user_friend_code;
        }

        //招待ユーザー数を保持
        public static void setFriendInviteNum(int a_invite_num)
        {
            _friend_invite_num = a_invite_num;
            Common.Log2("setFriendInviteNum:" + _friend_invite_num, 1);

        }
        public static int getFriendInviteNum()
        {
            return _friend_invite_num;
        }

        //招待受け取りユーザー数を保持
        public static void setRequestRecieveNum(int a_request_receive_num)
        {
            _friend_request_receive_num = a_request_receive_num;
            Common.Log2("setRequestRecieveNum:" + _friend_request_receive_num, 1);
        }
        public static int getRequestRecieveNum()
        {
            return _friend_request_receive_num;
        }

        public static List<RewardData> getRewardList()
        {
            return _reward_data_list;
        }

        //招待結果を保持
        public static void setInviteResult(int a_type)
        {
            _exe_result_type = a_type;
            Common.Log2("setInviteResult:" + _exe_result_type, 1);
        }

        public static int getInviteResult()
        {
            return _exe_result_type;
        }


        public static bool CheckInstalledPackage(string packageName)
        {
            bool installed = false;
            // Attaching the thread and pushing a local frame bound the JNI local references
            // created during the scan. PopLocalFrame in finally releases them even when a Java
            // call throws.
            AndroidJNI.AttachCurrentThread();
            AndroidJNI.PushLocalFrame(0);
            try
            {
                using (AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                using (AndroidJavaObject activity = ajc.GetStatic<AndroidJavaObject>("currentActivity"))
                using (AndroidJavaObject packageManager = activity.Call<AndroidJavaObject>("getPackageManager"))
                using (AndroidJavaObject appInfoList = packageManager.Call<AndroidJavaObject>("getInstalledApplications", new object[] { 0 }))
                {
                    // Scans the installed applications one by one and stops at the first exact,
                    // case-sensitive name match. Any exception is logged and the method returns
                    // false.
                    var listSize = appInfoList.Call<int>("size");
                    for (int i = 0; i < listSize; i++)
                    {
                        // GetPackageName pushes its own nested local frame, so the references from
                        // each get call are freed every iteration instead of piling up over the
                        // whole list.
                        var pckName = GetPackageName(appInfoList, i);
                        if (!string.IsNullOrEmpty(pckName))
                        {
                            // A null packageName argument throws here, and the catch below turns
                            // that into false.
                            if (packageName.Equals(pckName))
                            {
                                installed = true;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Common.Log2(e.Message, 1);
            }
            finally
            {
                AndroidJNI.PopLocalFrame(IntPtr.Zero);
            }

            return installed;
        }


        /// <summary>
        /// Returns an empty string when the Java call throws. CheckInstalledPackage skips such
        /// entries.
        /// </summary>
        public static string GetPackageName(AndroidJavaObject joApplicationInfoList, int index)
        {
            string packageName = string.Empty;
            AndroidJNI.AttachCurrentThread();
            AndroidJNI.PushLocalFrame(0);
            try
            {
                using (AndroidJavaObject joApplicationInfo = joApplicationInfoList.Call<AndroidJavaObject>("get", index))
                {
                    packageName = joApplicationInfo.Get<string>("packageName");
                }
            }
            catch (Exception e)
            {
                Common.Log2(e.Message, 1);
                return string.Empty;
            }
            finally
            {
                AndroidJNI.PopLocalFrame(IntPtr.Zero);
            }

            return packageName;
        }




    }


    
}
