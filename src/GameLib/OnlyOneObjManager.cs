/*
 * Keeps at most one live instance per key, built from a registered original, and counts how many
 * callers hold it. CreateObj instantiates on first use and raises the count; ReleaseObj_fromKey
 * lowers it and destroys the instance at zero, while ReleaseObj_fromKeyForce drops it whatever the
 * count. Instances survive scene loads until released.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameLib {
	/// <summary>
	/// キーごとに１つだけ生成するオブジェクトの管理（参照カウント付き）
	/// </summary>
	public class OnlyOneObjManager {

		private Dictionary<string, GameObject> _original_list = new Dictionary<string, GameObject>();
		private Dictionary<string, GameObject> _instance_list = new Dictionary<string, GameObject>();
		private Dictionary<string, int> _ref_count_list = new Dictionary<string, int>();

		/// <summary>
		/// 生成元のオブジェクトを登録
		/// </summary>
		public void AddOriginalObject(string a_key, GameObject a_obj) {
			_original_list[a_key] = a_obj;
		}

		/// <summary>
		/// 生成（既にあれば参照を増やしてそれを返す）
		/// </summary>
		public GameObject CreateObj(string a_key) {
			GameObject obj = GetInstanceObject(a_key);
			if(obj == null) {
				// Throws KeyNotFoundException if no original was registered under this key through
				// AddOriginalObject.
				obj = Object.Instantiate(_original_list[a_key]) as GameObject;
				Object.DontDestroyOnLoad(obj);
				_instance_list[a_key] = obj;
				_ref_count_list[a_key] = 0;
			}
			_ref_count_list[a_key]++;
			return obj;
		}

		public GameObject GetInstanceObject(string a_key) {
			GameObject obj;
			if(_instance_list.TryGetValue(a_key, out obj)) {
				return obj;
			}
			return null;
		}

		/// <summary>
		/// 参照を減らし、０になったら破棄
		/// </summary>
		public void ReleaseObj_fromKey(string a_key) {
			if(GetInstanceObject(a_key) == null) {
				return;
			}
			_ref_count_list[a_key]--;
			// Two CreateObj calls then two releases: 2 → 1 keeps the object, and 1 → 0 destroys
			// it.
			if(_ref_count_list[a_key] <= 0) {
				ReleaseObj_fromKeyForce(a_key);
			}
		}

		/// <summary>
		/// 参照に関わらず破棄
		/// </summary>
		public void ReleaseObj_fromKeyForce(string a_key) {
			GameObject obj = GetInstanceObject(a_key);
			if(obj != null) {
				Object.Destroy(obj);
			}
			_instance_list.Remove(a_key);
			_ref_count_list.Remove(a_key);
		}
	}
}
