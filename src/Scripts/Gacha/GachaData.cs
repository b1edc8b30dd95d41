/*
 * Holds one gacha entry's display, timing and price data, split into single and multi draw fields
 * that ConfirmGacha.Open chooses between by its a_multi flag. IsEffective gives the validity
 * window, and GetPrefabPath maps a prefab type to a prefab path string.
 */
using System;
using UnityEngine;

namespace Gacha
{
	public class GachaData
	{
		public enum PREFAB_TYPE 
		{ 
			UNLIMITED = 0, 
			LIMITED = 1, 
			TEXT = 2, 
			FRIEND = 3, 
			LEAGUE = 4, 
			HINA = 999, 
			SHIRATORI = 1000, 
			VIVID_TOWN = 1001, 
		};

		public enum EXTRA_TYPE 
		{ 
			NORMAL = 0, 
		    SHIRATORI = 1, 
			VIVID_TOWN = 2,  
		};

		public EXTRA_TYPE _extra_type;
		
		public PREFAB_TYPE _prefab_type;
		
		public int _set_id;

		// NEWフラグ
		public bool _new_flag;

		// 左画像
		public string _img_left_path;
		// 右画像
		public string _img_right_path;
		// サムネ選択無し
		public string _img_thumb_path;
		// サムネ選択有り
		public string _img_thumb_select_path;

		// 開始年月日 
		public DateTime _start_time;
		// 終了年月日
		public DateTime _end_time;

		/// <summary>
		/// True exactly when TimeManager.IsPeriod returns true for _start_time and _end_time.
		/// Because ConfirmGacha re-reads it, an entry can expire while the popup is open.
		/// </summary>
		public bool IsEffective
		{
			get
			{
				if(TimeManager.IsPeriod(_start_time, _end_time))
				{
					return true;
				}
				return false;
			}
		}

		// 表示テキスト
		public string _disp_text;
		// 表示テキストフォントサイズ
		public int _disp_font_size;

		public bool _is_hina;


		// HELP URL
		public string _help_url;
		// BOX REMAIN URL
		public string _box_remain_url;

		// 必要アイテム
		public int _need_item_id;

		// 単発ガチャ
		public int _single_scout_id;
		public int _single_price;
		public int _single_num;
		public int _single_count;
		public int _single_limit_count;

		// 10連ガチャ
		public int _multi_scout_id;
		public int _multi_price;
		public int _multi_num;
		public int _multi_count;
		public int _multi_limit_count;

		// ガチャ確認のテキスト
		public string _object_str = string.Empty;
		// Token
		public string _box_token;

		public static string GetPrefabPath(PREFAB_TYPE a_type)
		{
			// LEAGUE has no case, so it and any other unlisted value fall back to the normal
			// prefab path.
			switch(a_type)
			{
			case PREFAB_TYPE.UNLIMITED:
				return "Prefabs/Gacha/GachaUnitNormal";
			case PREFAB_TYPE.TEXT:
				return "Prefabs/Gacha/GachaUnitText";
			case PREFAB_TYPE.LIMITED:
				return "Prefabs/Gacha/GachaUnitLimited";
			case PREFAB_TYPE.HINA:
				return "Prefabs/Gacha/GachaUnitHina";
			case PREFAB_TYPE.FRIEND:
				return "Prefabs/Gacha/GachaUnitFriend";
			case PREFAB_TYPE.SHIRATORI:
				return "Prefabs/Gacha/GachaUnitShiratori";
			case PREFAB_TYPE.VIVID_TOWN:
				return "Prefabs/Gacha/GachaUnitVIVIdTOWN";
			}
			
			return "Prefabs/Gacha/GachaUnitNormal";
		}
	}
}
