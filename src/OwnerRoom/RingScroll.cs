/*
 * Turns this object about z while the left mouse button drags it. OnMouseDown starts the drag and
 * records the pointer. Each Update then adds the horizontal movement since the last frame, times
 * _rotate_rate, to the z rotation until the button is released.
 */
using UnityEngine;

namespace OwnerRoom {
/// <summary>
/// 円形に並べたメニューを、ドラッグで回す
/// </summary>
public class RingScroll : MonoBehaviour {
	[SerializeField] protected float _rotate_rate = 0.2f;	// 横に1ピクセル動かした時の回転角

	protected TransUnit2D _trans;

	private bool _is_drag = false;
	private Vector3 _prev_pos;

	//---------------------------------------------------------------------
	// 初期化
	//---------------------------------------------------------------------
	protected void Awake(){
		_trans = GetComponent<TransUnit2D>();
		if(_trans == null) {
			_trans = gameObject.AddComponent<TransUnit2D>();
		}
		// ドラッグを受けるためのコライダー
		if(GetComponents<Collider2D>().Length == 0) {
			gameObject.AddComponent<BoxCollider2D>();
		}
	}

	//---------------------------------------------------------------------
	// 開始処理
	//---------------------------------------------------------------------
	protected void Start(){
	}

	//---------------------------------------------------------------------
	// 更新処理
	//---------------------------------------------------------------------
	protected void Update(){
		if(!_is_drag) {
			return;
		}
		if(!Input.GetMouseButton(0)) {
			_is_drag = false;
			return;
		}
		Vector3 pos = Input.mousePosition;
		Vector3 rotate = _trans.GetRotate(gameObject);
		// For example, moving 10 pixels right at rate 0.2 adds 2 to z, and moving left subtracts.
		rotate.z += (pos.x - _prev_pos.x) * _rotate_rate;
		_trans.SetRotate(rotate);
		_prev_pos = pos;
	}

	// ドラッグ開始
	private void OnMouseDown(){
		_is_drag = true;
		_prev_pos = Input.mousePosition;
	}
}
}
