/*
 * Empty component; its Start and Update do nothing.
 */
using UnityEngine;

namespace Downloading {
public class DownLoadingAllHit : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
}
