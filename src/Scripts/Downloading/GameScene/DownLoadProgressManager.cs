using UnityEngine;

/// <summary>
/// Neither field is assigned here, and both callbacks are empty.
/// </summary>
public class DownLoadProgressManager : MonoBehaviour {
	
	//進捗用のゲームオブジェクト
	private GameObject _progrress_object;

	private Progress _progrress;
	
	void Awake () {

	}
	
	// Update is called once per frame
	void Update () {
	}
}
