/*
 * Creates a navigation message prefab once, choosing a left or right facing and a short or long
 * variant, and parents it under this object.
 */
using UnityEngine;

public class TutorialNavi : MonoBehaviour {

	private GameObject _naviObj;

	public void Setup(Vector2 pos, bool isRight, bool isLongMsgBack, string msg, int navi_id) {
		string name;
		int msgLine = 10;
		if (!isLongMsgBack) {
			if (isRight) {
				name = "tutorial_nav_right";
			} else {
				name = "tutorial_nav_left";
			}
			msgLine = 10;
		} else {
			if (isRight) {
				name = "tutorial_nav_right_long";
			} else {
				name = "tutorial_nav_left_long";
			}
			msgLine = 22;
		}
		// Once the prefab exists, later calls do nothing, so new text or a new position is
		// ignored.
		if (_naviObj == null) {
			_naviObj = Instantiate(Resources.Load("Prefabs/Tutorial/"+name)) as GameObject;
			TutorialNaviOneSide naviSetup = _naviObj.GetComponent<TutorialNaviOneSide>();
			naviSetup.Setup(msg, msgLine, navi_id);
			naviSetup.transform.localPosition = pos;
			_naviObj.transform.SetParent(transform);
		}
	}
}
