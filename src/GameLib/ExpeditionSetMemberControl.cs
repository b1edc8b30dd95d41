/*
 * Three small Unity components for the expedition screens: a slot that holds its index and a
 * character id, a result animation that calls the manager's ResultAnmCallback once per member at a
 * fixed frame interval, and a result background that tells the manager to finish the animation
 * when clicked. Both result components need Init before they do anything.
 */
using UnityEngine;

namespace GameLib {
	/// <summary>
	/// 遠征の枠1つ（何番目の枠か、入っているキャラ）
	/// </summary>
	public class ExpeditionSetMemberControl : MonoBehaviour {
		private int _member_obj_no;
		/// <summary>
		/// Stays -1 until setCharaManId runs, so a new slot reports no character id.
		/// </summary>
		private int _chara_man_id = -1;

		public void setMemberObjNo(int a_no) { _member_obj_no = a_no; }
		public int getMemberObjNo() { return _member_obj_no; }
		public void setCharaManId(int a_man_id) { _chara_man_id = a_man_id; }
		public int getCharaManId() { return _chara_man_id; }
	}

	/// <summary>
	/// 遠征の結果の演出：メンバーごとに経験値のバーを順に伸ばし始める
	/// </summary>
	public class ResultAnmRoot : MonoBehaviour {
		private const int MEMBER_MAX = 11;
		private const int INTERVAL_FRAME = 5;
		private Expedition.ExpeditionManager _manager;

		public void Init(Expedition.ExpeditionManager a_manager) {
			_manager = a_manager;
		}

		/// <summary>
		/// Starts only if Init ran before the object was enabled; each later re-enable starts
		/// another run.
		/// </summary>
		void OnEnable() {
			if (_manager != null) {
				StartCoroutine(tmp_start_bar());
			}
		}

		private System.Collections.IEnumerator tmp_start_bar() {
			// Eleven callbacks, one every five frames: the first after frame 5, the last after
			// frame 55.
			for (int i = 0; i < MEMBER_MAX; i++) {
				for (int frame = 0; frame < INTERVAL_FRAME; frame++) {
					yield return null;
				}
				_manager.ResultAnmCallback();
			}
		}
	}

	/// <summary>
	/// 遠征の結果の背景：押すと演出を最後まで進める
	/// </summary>
	public class ResultBackBehaviour : MonoBehaviour {
		private Expedition.ExpeditionManager _manager;

		public void Init(Expedition.ExpeditionManager a_manager) {
			_manager = a_manager;
			// OnMouseUp fires only on an object with a collider, so a box collider is added when
			// there is none.
			if (GetComponents<Collider2D>().Length == 0) {
				gameObject.AddComponent<BoxCollider2D>();
			}
		}

		void OnMouseUp() {
			_manager.SetResultAnmEnd();
		}
	}
}
