/*
 * Wraps decoded reward entries and converts each into what an icon needs: the icon type, a
 * three-number id and a count label. CreateList is the entry point and makes one node per decoded
 * entry.
 */
using System.Collections.Generic;
using GameLib;

/// <summary>
/// 報酬1つ分（キャラ・アイテム・お金・クリスタル）.
/// マスターの報酬文字列 "種類,ID,数[,追加情報]|…" から作る.
/// </summary>
public class RewardNode
{
	public ObjectManager.OBJ_TYPE	_type;		//!< 種類.
	public int						_id;		//!< ID（キャラは表情・衣装付きの値）.
	public int						_num;		//!< 数.
	public int						_extra;		//!< 追加情報（キャラはレアリティ）.

	public RewardNode( ObjectManager.ObjectData data )
	{
		_type	= (ObjectManager.OBJ_TYPE)data._type;
		_id		= data._id;
		_num	= data._num;
		_extra	= data._extra;
	}

	/// <summary>
	/// 報酬文字列を報酬のリストにする.
	/// </summary>
	public static List<RewardNode> CreateList( string reward_str )
	{
		List<RewardNode> list = new List<RewardNode>();
		foreach( ObjectManager.ObjectData data in ObjectManager.DecodeObject( reward_str ) )
		{
			list.Add( new RewardNode( data ) );
		}
		return list;
	}
	/// <summary>
	/// キャラか.
	/// </summary>
	public bool IsType_Chara()
	{
		return _type == ObjectManager.OBJ_TYPE.CHARA;
	}
	/// <summary>
	/// アイコンの種類.
	/// </summary>
	public ObjectIcon.TYPE GetObjIconType()
	{
		if( IsType_Chara() )
		{
			return ObjectIcon.TYPE.CHARA_ICON;
		}
		// Non-character types are cast by number, so their OBJ_TYPE values must match the
		// ObjectIcon.TYPE values.
		return (ObjectIcon.TYPE)_type;
	}
	/// <summary>
	/// アイコン用のID（キャラ:{キャラID, 表情, 衣装}、それ以外:{ID, 0, 0}）.
	/// </summary>
	public int[] CreateIconIdAry()
	{
		if( IsType_Chara() )
		{
			// A character id packs the chara id, pose and costume, and StdChara.CharaFormat splits
			// it into those three keys.
			Dictionary<string, int> chara = StdChara.CharaFormat( _id );
			return new int[] { chara["chara_id"], chara["pose"], chara["costume"] };
		}
		return new int[] { _id, 0, 0 };
	}
	/// <summary>
	/// 獲得数の表示文字列.
	/// </summary>
	public string GetPerLvStr()
	{
		// Example: _num 5 gives ×5.
		return "×" + _num.ToString();
	}
}
