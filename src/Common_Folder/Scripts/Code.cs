/*
 * Holds a code-entry result. Only _error_msg is initialized, so the other fields start at defaults
 * and _reward is null.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using GameLib;

namespace GameLib {
	/// <summary>
	/// コード入力データ
	/// </summary>
	public class CodeData {
		public int					_event_id;
		public string				_event_name;
		public int					_result;
		public string				_error_msg = string.Empty;
		public bool 				_read_flg;
		public List<ObjectManager.ObjectData>		_reward; 
	}
}
