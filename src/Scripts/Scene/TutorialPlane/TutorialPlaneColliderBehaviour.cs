/*
 * Forwards clicks on this collider to the focus plane set by Setup, which must run first.
 */
using UnityEngine;

public class TutorialPlaneColliderBehaviour : MonoBehaviour {

	private TutorialFocusPlane _plane;
	
	public void Setup(TutorialFocusPlane plane) {
		_plane = plane;
	}

	void OnMouseDown()
	{
        Common.Log2("test", 1);
		_plane.OnMouseDownCallback();
	}

}
