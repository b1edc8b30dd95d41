/*
 * Describes one reward-like object by type and ID. Item-backed types look up item data for a
 * default name, and an optional server dictionary can override that name. Character types resolve
 * their master data on demand through _chara_data.
 */
using System.Collections.Generic;

namespace GameLib {
	/// <summary>
	/// 報酬などで扱うオブジェクト(キャラ・アイテム・G・クリスタル…)
	/// type 1:キャラ 2:アイテム 3:G 5:クリスタル 7:クリスタル扱いのアイテム 9:キャラ着せ替え 10:育成P
	/// </summary>
	public class ObjectData {
		public int _type;
		public int _id;
		public int _num;
		public int _extra = -1;
		public long _probability = 10000;
		public int _chara_pose;
		public int _chara_costume;
		public string _object_name = string.Empty;
		public string _object_unit = string.Empty;
		public ItemManager.ItemData _item_data;

		public ObjectData(int a_type, int a_id) {
			_type = a_type;
			_id = a_id;
			// Types 2, 3, 5, 7 and 10 are resolved through the item master; characters (1) and
			// outfits (9) keep an empty name here.
			if(a_type == 2 || a_type == 3 || a_type == 5 || a_type == 7 || a_type == 10) {
				_item_data = ItemManager.GetItemData(a_id);
				if(_item_data != null) {
					_object_name = _item_data._item_name;
				}
			}
		}

		public ObjectData(int a_type, int a_id, int a_num) : this(a_type, a_id) {
			_num = a_num;
		}

		public ObjectData(int a_type, int a_id, Dictionary<string, object> a_src) : this(a_type, a_id) {
			if(a_src == null) {
				return;
			}
			if(a_src.ContainsKey("name")) {
				_object_name = a_src["name"].ToString();
			} else if(a_src.ContainsKey("item_name")) {
				_object_name = a_src["item_name"].ToString();
			}
		}

		/// <summary>
		/// キャラのマスタ(キャラ・着せ替えのとき)
		/// </summary>
		public CharaMasterData _chara_data {
			get {
				if(_type == 1) return GameMgr.GetInstance().GetCharaMasterData(_id);
				// An outfit ID such as 10230102 is split by CharaFormat, giving chara_id 1023 for
				// the master lookup.
				if(_type == 9) return GameMgr.GetInstance().GetCharaMasterData(StdChara.CharaFormat(_id)["chara_id"]);
				return null;
			}
		}

		/// <summary>
		/// MemberwiseClone makes a shallow copy, so the copy shares the same _item_data reference.
		/// </summary>
		public ObjectData Clone() {
			return (ObjectData)MemberwiseClone();
		}
	}
}
