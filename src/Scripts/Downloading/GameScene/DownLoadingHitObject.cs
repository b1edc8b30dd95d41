/*
 * Holds one ball type number; calling setType with no argument resets it to 0.
 */
using UnityEngine;

namespace Downloading {
public class DownLoadingHitObject : MonoBehaviour {

	//ボールのタイプ番号を保持しておく
	public int _type = 0;

	void Start () {
	
	}
	
	void Update () {
	
	}

	public int getType()
	{
		return _type;
	}

	public void setType(int _t = 0)
	{
		_type = _t;
	}
}
}
