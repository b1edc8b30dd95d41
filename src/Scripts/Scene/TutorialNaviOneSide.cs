/*
 * Shows one navigation character with a message. Setup finds the characters sd_0000 and sd_0001
 * under _naviObj, activates only the one matching navi_id, and sets the text with a line count.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialNaviOneSide : MonoBehaviour {

	public enum NAVI_CHARA_ID {
		NAVI_00,
		NAVI_01,
		NUM,
	}

	[SerializeField]
	private TextUnit _msg;

	[SerializeField]
	private GameObject _naviObj;
	[SerializeField]
	private List<GameObject> _naviList;

	public void Setup(string text, int msgLine = 10, int navi_id = 0) {
		for (int i=0; i<(int)NAVI_CHARA_ID.NUM; ++i) {
			GameObject naviObj = Common.GetFindGameObj_formPath(_naviObj, string.Format("sd_{0:D4}", i));
			_naviList.Add(naviObj);
		}
		for (int i=0; i<_naviList.Count; ++i) {
			_naviList[i].SetActive(false);
			// A navi_id outside the list leaves every character hidden.
			if (navi_id == i) {
				_naviList[i].SetActive(true);
			}
		}
		_msg.SetText2(text, msgLine);
	}

	public void Show() {
		gameObject.SetActive(true);
	}

	public void Hide() {
		gameObject.SetActive(false);
	}
}
