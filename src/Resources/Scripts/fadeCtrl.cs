/*
 * Fades this Image in to full opacity, then loads nextScene. Awake starts the eventProgressManager
 * entry named "Fadeout". fadeout resets alpha to 0, enables the Image and cross-fades alpha to 1
 * over time seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class fadeCtrl : MonoBehaviour {

	[SerializeField]
	float time;
	[SerializeField]
	string nextScene;

	void Awake(){

		this.GetComponent<eventProgressManager>().startEvent("Fadeout");
	}

	void Update () {

		// Scene loading waits until alpha reads exactly 1.0 on an active Image and a scene name is
		// set.
		if( this.GetComponent<CanvasRenderer>().GetAlpha() == 1.0f
		   && this.GetComponent<Image>().IsActive()
		   && nextScene != string.Empty){

			Application.LoadLevel( nextScene );
		}
	}

	public void fadeout(){

		this.GetComponent<CanvasRenderer>().SetAlpha( 0.0f );
		this.GetComponent<Image>().enabled = true ;
		this.GetComponent<Image>().CrossFadeAlpha( 1.0f, time, true );

	}

}
