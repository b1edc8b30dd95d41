/*
 * Selection state shared through static fields across scenes and dialogs: the chosen information
 * id and title and the current banner index. It also holds the row types parsed from the server
 * responses.
 */
using UnityEngine;

namespace Information
{
	public class StdInformation{
		public static int _select_id;
		public static string _select_title;
        public static int _now_banner;
        public class InfoBannerData
        {
            public string _url;             //cdn上のURL
            public string _transition;      //画面遷移先
            public Texture _tex;   //バナー画像
        }

		public struct InfoListData
		{
		    public int _id;
		    public string _title;
		}

		public struct InfoDetailData
		{
		    public int _id;
			public string _detail;
		    public string _img;
		    public string _color;
		    public string _transition;
		    public int _outside_flg;
		}

	}
}
