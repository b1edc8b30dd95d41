/*
 * Fills a scrollable list with one received-item entry per data item, reusing entries made earlier
 * and hiding any extras. Init leaves the panel hidden, so Open must be called afterwards to show
 * it.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialScenarioResult : ConfirmBase {

	[SerializeField]
	private ScrollControlListCamera _scroll_list_camera;
	private List<GameObject> _create_list = new List<GameObject>();

	public void Init(List<GameLib.ObjectData> a_receive_data) {

		// The count is reset to zero so that SetObjectParam places each entry at the index given
		// by GetNum, and AddNum then raises the count by one.
		_scroll_list.SetNum(0);
		_scroll_list_camera.SetTarget(_scroll_list);

		for( int i = 0; i < a_receive_data.Count; ++i ) {

			GameLib.ObjectData now_object_data = a_receive_data[i];

			// Entries are created only when needed and kept in _create_list; for example, 5 items
			// and then 3 items reuses three entries and hides the other two.
			if( i >= _create_list.Count ) {

				GameObject created_object = Instantiate(Resources.Load ("Prefabs/Present/SetReceived")) as GameObject;
				_create_list.Add(created_object);
			}
			GameObject now_object = _create_list[i];
			now_object.SetActive(true);
			_scroll_list.SetObjectParam(ref now_object, _scroll_list.GetNum());

			Present.PresentReceived present_parts = now_object.GetComponent<Present.PresentReceived>();
			present_parts.Init(now_object_data, false, true);

			_scroll_list.AddNum(present_parts.gameObject);
		}

		for( int i = a_receive_data.Count; i < _create_list.Count; ++i ) {
			_create_list[i].SetActive(false);
		}

		ScrollControlListBar bar = _scroll_list.GetBar();
		if (bar != null) {
			bar.SetScale();
		}

		this.Off();
	}

	public void Open() {

		this.On();
	}

	public int GetContentNum() {
		return _scroll_list.GetNum();
	}

	void Awake() {

		base.Awake();
	}

	void Start() {

		base.Start();
	}

	void Update() {
		
		base.Update();
	}
}
