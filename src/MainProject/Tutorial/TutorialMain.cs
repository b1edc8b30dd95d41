/*
 * Steps through tutorial planes supplied by a TutorialDataReader. SetData gives TutorialFocusPlane
 * the plane camera and loads the reader. Each UpdateTutorial call destroys the current plane once
 * its IsEnd is set, parents the next one here and updates it. It returns true only when the reader
 * has no more planes.
 */
using UnityEngine;

public class TutorialMain : MonoBehaviour
{
	[SerializeField]
	private Camera _planeCamera;
	private GameObject _now;

	private bool _isTutorialStop;
	public  bool IsTutorialStop { set { _isTutorialStop = value; } }

	private TutorialDataReader _reader = new TutorialDataReader();
	
	//===============================================================
	//===============================================================
	public void SetData(string tutorialData)
	{
		TutorialFocusPlane.PlaneCamera = _planeCamera;
		_reader.SetData(tutorialData);
		_isTutorialStop = false;
	}
	
	//===============================================================
	//===============================================================
	public bool UpdateTutorial()
	{		
		// While stopped, the current plane is neither checked nor updated.
		if (_isTutorialStop)
		{
			return false;
		}
		
		bool islastend = false;
		if (_now == null) {
			islastend = true;
		} else {
			TutorialPlane tp = _now.GetComponent<TutorialPlane>();
			if (tp.IsEnd == true) {
				Destroy(_now);
				_now = null;
				islastend = true;
			}
		}

		if (islastend) {
			_now = GetNextTutorialPlane();
			if (_now == null)
				return true;
			_now.transform.parent = transform;
		}
		
		TutorialPlane tutorialPlane = _now.GetComponent<TutorialPlane>();
		tutorialPlane.UpdateTutorial();
		return false;
	}

	//===============================================================
	//===============================================================
	GameObject GetNextTutorialPlane()
	{
		return _reader.GetNextTutorialPlane();
	}
}
