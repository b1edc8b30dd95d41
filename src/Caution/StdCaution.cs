using UnityEngine;
using System.Collections.Generic;

namespace Caution
{
	public class StdCaution
    {
        public enum DialogType
        {
            NONE = -1,
            FRIEND_INVITE = 0,
            CODE_INPUT = 1,
            FRIEND_INVITE_REWARD = 2,
        }

        //! インビテーション結果
        public enum InviteResultType
        {
            NONE = 0,

            INVITE_SUCCESS = 1,     //! 招待に成功
            INVITE_END = 2,         //! 招待終了
        }

        //! DBチェック拡張子定義
        public const int DB_TYPE_START = 0;
        public const int DB_TYPE_INVITE = 1;

        //! 入力キーワード箱(座標・サイズ
        public const int INPUT_BOX_X = 300;
        public const int INPUT_BOX_Y = 295;
        public const int INPUT_BOX_WIDTH = 350;
        public const int INPUT_BOX_HEIGHT = 38;

        public const int INPUT_FONT_SIZE = 36;  //! 入力箱の文字のサイズ
        public const int INPUT_STRING_LIMIT = 12;   //! 入力箱にはいる最大の文字数

        public const string INVITE_TITLE = "邀請信件標題";  //! 友達招待報酬メールタイトル
        public const string INVITE_TEXT = "邀請信件內容";   //! 友達招待報酬メール本文

        //! 各DBの値入れ変数
        private static bool _appTapjoyViewFlg;

        public static void initTitleAppData()
		{
			// Both flags stay false until setTitleDBData or the setters run.
			_app_friend_invite_flg  = false;
            _appTapjoyViewFlg = false;

            Common.Log2("title Appdata init finish!!",1);
        }


        //! 友達招待Flgを用意する
		private static bool _app_friend_invite_flg = false;
		
		// メイン側から表示させるかどうか設定する関数
		public static void setFriendInviteViewFlg(bool a_set_flg)
        {
			_app_friend_invite_flg = a_set_flg;
			Common.Log2("setFriendInviteViewFlg:" + _app_friend_invite_flg ,1);
        }

        // タイトル画面で判別するためにFlgが何なのか見る
		public static bool getFriendInviteViewFlg()
		{
		   return _app_friend_invite_flg;
		}

        
        // データ設定する
        public static void setTitleDBData(Dictionary<string, object> a_result_data,int a_type = DB_TYPE_START)
        {
            // 友達招待発生FLG
            int invite_flg = 0;
            // This unboxing cast throws if the key is missing or the value is not a boxed int,
            // such as a long.
            invite_flg = (int)a_result_data["chk_invite"];

            // Any positive value shows the invite; zero or negative clears a flag left by an
            // earlier call.
            if(0 < invite_flg)
            {
                setFriendInviteViewFlg(true);
            }
            else
            {
                setFriendInviteViewFlg(false);
            }

            // レビューフラグ
            int review_flg = 0;
            review_flg = (int)a_result_data["chk_review"];

            // Only a positive value writes to user data; zero leaves the stored chk_review as it
            // was.
            if(0 < review_flg)
            {
                Dictionary<string,object> update_data = new Dictionary<string, object>();
                // This stores 1 whatever the incoming value, so an incoming 3 is saved as 1.
                update_data["chk_review"]                       = 1;

                UserData.UpdSetUserData( update_data );
            }

            // Tapjoy表示フラグ
            int tapjoy_flg = 0;
            tapjoy_flg = (int)a_result_data["chk_tapjoy_view"];
            // Same rule as chk_invite: every call overwrites the Tapjoy flag.
            if(0 < tapjoy_flg)
            {
                SetTapjoyViewFlg(true);
            }
            else
            {
                SetTapjoyViewFlg(false);
            }

            Common.Log2("title data call back finish!!",1);
        }

        // Tapjoy入れるかどうか
        public static void SetTapjoyViewFlg(bool a_set_flg)
        {
            _appTapjoyViewFlg = a_set_flg;
        }

        // Tapjoy呼び出せるかどうか
        public static bool GetTapjoyViewFlg()
        {
            return _appTapjoyViewFlg;
        }
	}
}
