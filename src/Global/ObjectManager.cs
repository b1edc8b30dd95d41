/*
 * Converts object strings, entries separated by '|' and fields by ',', into ObjectData lists,
 * encodes one entry back to a string, and starts asset loading for each entry's icon.
 * StartLoadAsset decodes the string first and chooses a loader by object type.
 */
using System.Collections.Generic;
using UnityEngine;
using GameLib;

/// <summary>
/// オブジェクト文字列（"種類,ID,数[,追加情報]|…"）の変換
/// </summary>
public static class ObjectManager
{
	/// <summary>オブジェクトの種類</summary>
	public enum OBJ_TYPE
	{
		CHARA = 1,		// キャラ
		ITEM = 2,		// アイテム
		G = 3,			// お金
		VC = 5,			// クリスタル
	}

	/// <summary>お金のアイコンのアイテムID</summary>
	private const int ITEM_ID_G = 4;
	/// <summary>クリスタルのアイコンのアイテムID</summary>
	private const int ITEM_ID_VC = 1;

	/// <summary>
	/// オブジェクト1つ分
	/// </summary>
	public class ObjectData
	{
		public int _type;
		public int _id;
		public int _num;
		/// <summary>
		/// Stays -1 when an entry has only three fields.
		/// </summary>
		public int _extra = -1;
	}

	/// <summary>
	/// オブジェクト文字列をリストにする
	/// </summary>
	public static List<ObjectData> DecodeObject(string a_object)
	{
		List<ObjectData> list = new List<ObjectData>();
		if (string.IsNullOrEmpty(a_object))
		{
			return list;
		}
		// For "1,101,1|3,0,500" this yields two entries: type 1, id 101, count 1, and type 3, id
		// 0, count 500, both with _extra -1. A trailing '|' or an entry with fewer than three
		// fields throws.
		foreach (string one in a_object.Split('|'))
		{
			string[] values = one.Split(',');
			ObjectData data = new ObjectData();
			data._type = int.Parse(values[0]);
			data._id = int.Parse(values[1]);
			data._num = int.Parse(values[2]);
			if (values.Length >= 4)
			{
				data._extra = int.Parse(values[3]);
			}
			list.Add(data);
		}
		return list;
	}

	/// <summary>
	/// オブジェクト1つを追加情報つきの文字列にする
	/// </summary>
	public static string EncodeObjectExtra(int a_type, int a_id, int a_num, int a_extra)
	{
		return string.Format("{0},{1},{2},{3}", a_type, a_id, a_num, a_extra);
	}

	/// <summary>
	/// オブジェクト文字列のアイコンのアセット読み込みを始める
	/// </summary>
	public static void StartLoadAsset(string a_object, MonoBehaviour a_mono, string a_ctrl_key)
	{
		GameAssetMgr asset_mgr = GameAssetMgr.GetInstance();
		foreach (ObjectData data in DecodeObject(a_object))
		{
			switch ((OBJ_TYPE)data._type)
			{
			// Gold and crystal load the fixed icon item ids, the same ids ObjectIcon uses, and any
			// type outside the four cases loads nothing.
			case OBJ_TYPE.CHARA:
				Dictionary<string, int> chara = StdChara.CharaFormat(data._id);
				asset_mgr.StartLoadAsset_CharaIcon(a_mono, chara["chara_id"], chara["pose"], chara["costume"], a_ctrl_key);
				break;
			case OBJ_TYPE.ITEM:
				asset_mgr.StartLoadAsset_Item(a_mono, data._id, a_ctrl_key);
				break;
			case OBJ_TYPE.G:
				asset_mgr.StartLoadAsset_Item(a_mono, ITEM_ID_G, a_ctrl_key);
				break;
			case OBJ_TYPE.VC:
				asset_mgr.StartLoadAsset_Item(a_mono, ITEM_ID_VC, a_ctrl_key);
				break;
			}
		}
	}
}
