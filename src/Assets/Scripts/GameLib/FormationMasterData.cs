/*
 * Stores formation master records sent by the server and looks them up by formation id. SetData
 * turns each dictionary value into a NODE and appends it to a list. Each NODE reads its fields,
 * the position ids and screen coordinates of the eleven members, and a role for each slot. Lookups
 * go by formation id, through a linear search or a dictionary built on demand.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameLib {
	/// <summary>
	/// フォーメーションマスター.
	/// [master/master_formation]
	/// </summary>
	public class FormationMasterData {
		/// <summary>
		/// Fixes the length of every per-member array, and so the valid range 1 to 11 of the
		/// position index accessors.
		/// </summary>
		private const int		FORMATION_MEMBER_NUM = 11;						//!< フォーメーションメンバ人数.
		private List<NODE>		_node_list = new List<NODE>();					//!< ノードリスト.

		/// <summary>
		/// 個別データ.
		/// </summary>
		public class NODE {
			public readonly int			_formation_id;							//!< フォーメーションID.
			public readonly int			_offence;								//!< 攻撃力.
			public readonly int			_defence;								//!< 守備力.
			public readonly string		_type;									//!< タイプ（守備型、リズム型）.
			public readonly int			_initial_flg;							//!< 初期フォーメーションか.
			public readonly int			_img_idx;								//!< 画像Index.
			public readonly string		_img_name;								//!< 画像名.
			public readonly string		_text_info;								//!< テキスト.
			public readonly string[]	_postion_id_ary = new string[FORMATION_MEMBER_NUM];
			public readonly Vector2[]	_pos_ary		= new Vector2[FORMATION_MEMBER_NUM];
			/// <summary>
			/// Filled only from lpos keys that match one of the four role prefixes. Other slots
			/// keep the enum's default value.
			/// </summary>
			private StdChara.POSITION[]	_position_list	= new StdChara.POSITION[FORMATION_MEMBER_NUM];

			// ========================================.
			// クラス作成コンストラクタ.
			// ========================================.
			public NODE(IDictionary<string, object> dic_data) {

				// Every key is optional; a missing one leaves 0 or null. Note that the keys read
				// "offense" and "defense".
				if (dic_data.ContainsKey("formation_id")) {
					_formation_id	= int.Parse(dic_data["formation_id"].ToString());
				}
				if (dic_data.ContainsKey("type")) {
					_type = dic_data["type"].ToString();
				}
				if (dic_data.ContainsKey("text_info")) {
					_text_info = dic_data["text_info"].ToString();
				}
				if (dic_data.ContainsKey("offense")) {
					// These fields are unboxed straight to int, so the stored value must already
					// be a boxed int; a string or long throws InvalidCastException, unlike
					// formation_id, which is parsed.
					_offence = (int)dic_data["offense"];
				}
				if (dic_data.ContainsKey("defense")) {
					_defence = (int)dic_data["defense"];
				}
				if (dic_data.ContainsKey("initial_flg")) {
					_initial_flg = (int)dic_data["initial_flg"];
				}
				if (dic_data.ContainsKey("img_idx")) {
					_img_idx = (int)dic_data["img_idx"];
				}
				if (dic_data.ContainsKey("img_name")) {
					_img_name = (string)dic_data["img_name"];
				}
				for (int i=0; i<FORMATION_MEMBER_NUM; ++i) {
					// Keys are numbered from 1, so "pos1" fills element 0. A missing "posN" leaves
					// that id null, and missing coordinates leave 0.
					string key = "pos"+(i+1);
					if (dic_data.ContainsKey(key)) {
						_postion_id_ary[i]	= dic_data[key].ToString();
					}
					Vector2 xy = new Vector2();
					key = "pos"+(i+1)+"_x";
					if (dic_data.ContainsKey(key)) {
						xy.x = float.Parse( dic_data[key].ToString() );
					}
					key = "pos"+(i+1)+"_y";
					if (dic_data.ContainsKey(key)) {
						xy.y = float.Parse( dic_data[key].ToString() );
					}
					_pos_ary[i] = xy;
				}
				// FW,MF,DF,GK
				for (int i=0; i<FORMATION_MEMBER_NUM; ++i) {
					string key = "lpos"+(i+1);
					if (dic_data.ContainsKey(key)) {
						string lpos_str = dic_data[key].ToString();
						List<string> posAry = Common.SplitText(lpos_str, ",");
						// Only the first two characters of the first comma-separated part choose
						// the role, e.g. "MF,DF" gives MF. A part shorter than two characters
						// makes Substring throw.
						string st = posAry[0].Substring(0, 2);
						switch (st) {
							case "FW":
								_position_list[i] = StdChara.POSITION.FW;
								break;
							case "MF":
								_position_list[i] = StdChara.POSITION.MF;
								break;
							case "DF":
								_position_list[i] = StdChara.POSITION.DF;
								break;
							case "GK":
								_position_list[i] = StdChara.POSITION.GK;
								break;
						}
					}
				}
			}

			public int GetFormationId() {
				return _formation_id;
			}

			public string GetPositionId_fromPositionIndex(int pos_index) {
				// The index is 1-based: 1 reads element 0 and 11 reads element 10, while 0 or 12
				// return the empty value instead of throwing.
				if (pos_index <= 0 || FORMATION_MEMBER_NUM < pos_index) {
					return string.Empty;
				}
				return _postion_id_ary[pos_index-1];
			}

			public StdChara.POSITION GetPosition_fromPositionIndex(int pos_index) {
				if (pos_index <= 0 || FORMATION_MEMBER_NUM < pos_index) {
					return StdChara.POSITION.NONE;
				}
				return _position_list[pos_index-1];
			}

			public string GetTextInfo() {
				return _text_info;
			}
			public string GetFormationTypeStr() {
				return _type;
			}
		}

		// ========================================
		// クラス作成コンストラクタ.
		// ========================================
		public FormationMasterData() {
		}

		/// <summary>
		/// サーバーから送られてきた値を設定.
		/// </summary>
		public void SetData(System.Collections.IDictionary dic_data) {
			Dictionary<string, object> meta_data = dic_data as Dictionary<string, object>;
			// Nodes are appended without clearing, so a second call adds duplicates. A value that
			// is not an IDictionary reaches NODE as null and throws.
			foreach (string chara_id in meta_data.Keys) {
				NODE node = new NODE(meta_data[chara_id] as IDictionary<string, object>);
				_node_list.Add(node);
			}
		}

		/// <summary>
		/// フォーメーションノード取得.
		/// </summary>
		public NODE GetFormationDataNode(int formation_id) {
			// Returns the first node with that id, or null.
			for(int i=0; i<_node_list.Count; ++i) {
				if (_node_list[i].GetFormationId() == formation_id) {
					return _node_list[i];
				}
			}
			return null;
		}

		/// <summary>
		/// フォーメーションノード取得.
		/// </summary>
		public Dictionary<int, NODE> GetFormationDataNode() {
			Dictionary<int, NODE> hashtable = new Dictionary<int, NODE>();
			for(int i=0; i<_node_list.Count; ++i) {
				// Built fresh on each call; when ids repeat, the later node overwrites the
				// earlier, unlike the list lookup above, which returns the first.
				hashtable[ _node_list[i]._formation_id ] = _node_list[i];
			}
			return hashtable;
		}
	}
}
