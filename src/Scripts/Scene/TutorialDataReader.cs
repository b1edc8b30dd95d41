/*
 * Turns a JSON tutorial script into a sequence of on-screen tutorial planes, one per call. SetData
 * parses the script and rewinds to step 0. Each GetNextTutorialPlane reads the entry keyed by the
 * current step number, builds a focus plane or normal plane prefab from it, and advances. It
 * returns null once a step key is missing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

public class TutorialDataReader {

	/// <summary>
	/// These values match each entry's dispType field. Any other value makes GetNextTutorialPlane
	/// return null for that step, although the counter still advances.
	/// </summary>
	private enum DispPlaneType {
		FocusPlane = 1,
		NormalPlane = 2,
	}
	private int _counter;
	private Dictionary<string, object> _dataList;

	public void SetData(string jsonStr) {
		JsonData jd = JsonMapper.ToObject(jsonStr);
		_dataList = Common.JsonData2DictionaryEx(jd);
		_counter = 0;
	}

	public GameObject GetNextTutorialPlane() {

        string key = _counter.ToString();

        if ( !_dataList.ContainsKey(key) )
        {
            return null;
        }
        
		Dictionary<string, object> data = (Dictionary<string, object>)_dataList[_counter.ToString()];
		_counter++;

		GameObject obj = ReadData(data);

		return obj;
	}

	private GameObject ReadData(Dictionary<string, object> oneLineData) {
		GameObject obj = null;

		DispPlaneType dispType = (DispPlaneType)oneLineData["dispType"];

		// Flags are stored as numbers and read through ToString and int.Parse, so 0 means false
		// and any other integer means true. The navi fields are read only when the navi is shown.
		bool isNaviShow = (int.Parse(oneLineData["isNaviShow"].ToString()) == 0) ? false : true;
		Vector2 naviPos = new Vector2(0f, 0f);
		bool isNaviRight = false;
		bool isLongMsgBack = false;
		string naviMsg = string.Empty;
		int navi_id = 0;
		if (isNaviShow) {
			naviPos = stringToVector2(oneLineData["naviPos"].ToString());
			isNaviRight = (int.Parse(oneLineData["isNaviRight"].ToString()) == 0) ? false : true;
			// isLongMsgBack and naviId are optional, and missing keys leave them at false and 0.
			if (oneLineData.ContainsKey("isLongMsgBack")) {
				isLongMsgBack = (int.Parse(oneLineData["isLongMsgBack"].ToString()) == 0) ? false : true;
			}
			naviMsg = (string)oneLineData["naviMsg"];
			if (oneLineData.ContainsKey("naviId")) {
				navi_id = (int)oneLineData["naviId"];
			}
		}

		if (dispType == DispPlaneType.FocusPlane) {
			Vector2 focusPos = stringToVector2(oneLineData["focusPos"].ToString());
			Vector2 sizeWH = stringToVector2(oneLineData["sizeWH"].ToString());
			bool isCircle = (int.Parse(oneLineData["isCircle"].ToString()) == 0) ? false : true;
			bool isScreenTap = (int.Parse(oneLineData["isScreenTap"].ToString()) == 0) ? false : true;
			bool isShowArrow = (int.Parse(oneLineData["isShowArrow"].ToString()) == 0) ? false : true;
			int arrowType = 0;
			if (oneLineData.ContainsKey("arrowType")) {
				arrowType = (int)oneLineData["arrowType"];
			}
			obj = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Tutorial/TutorialFocus")) as GameObject;
			TutorialFocusPlane plane = obj.GetComponent<TutorialFocusPlane>();
			plane.Setup(focusPos, sizeWH, isCircle, isScreenTap, isShowArrow, naviPos, isNaviShow, isNaviRight, isLongMsgBack, naviMsg, navi_id, arrowType);

		} else if (dispType == DispPlaneType.NormalPlane) {
			bool isScreenTap = (int.Parse(oneLineData["isScreenTap"].ToString()) == 0) ? false : true;
			bool isDark = (int.Parse(oneLineData["isDark"].ToString()) == 0) ? false : true;
			// waitFrame is the number of frames the normal plane waits before ending on its own
			// when tapping is off.
			int waitFrame = int.Parse(oneLineData["waitFrame"].ToString());
			obj = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Tutorial/TutorialNormalPlane")) as GameObject;
			TutorialNormalPlane plane = obj.GetComponent<TutorialNormalPlane>();
			plane.Setup(isScreenTap, isDark, waitFrame, naviPos, isNaviShow, isNaviRight, isLongMsgBack, naviMsg, navi_id);
		}

		return obj;
	}

	/// <summary>
	/// Expects "x,y"; for example, "120,-40" gives (120, -40), and float.Parse uses the current
	/// culture.
	/// </summary>
	private Vector2 stringToVector2(string vector2Str) {
		string[] strs = vector2Str.Split(',');
		return new Vector2(float.Parse(strs[0]), float.Parse(strs[1]));
	}
}
