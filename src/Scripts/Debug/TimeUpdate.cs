using UnityEngine;

public class TimeUpdate : MonoBehaviour {

	[SerializeField] TextUnit _text_time;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Rewritten every frame; seconds are the finest unit shown.
		_text_time.SetText( TimeManager.GetNowTime( "yyyy-MM-dd HH:mm:ss" ) );
	}
}
