/*
 * Places the finger at a rect's horizontal centre. If the rect centre is above y 1, it shows the
 * upper object 0.2 below the rect. Otherwise it shows the down object 0.2 above the rect.
 */
using UnityEngine;

public class TutorialArrowFinger : MonoBehaviour 
{
	[SerializeField]
	private GameObject _upperObject;
	[SerializeField]
	private GameObject _downObject;
	
	public void SetupWithRect(Rect rect)
	{
		Vector3 directionPos; 

		if(rect.center.y > 1f)
		{
			_upperObject.SetActive(true);
			_downObject.SetActive(false);
			directionPos = new Vector3((rect.xMin + rect.xMax)/2f, rect.yMin -0.2f, transform.position.z);
		}			
		else
		{
			_upperObject.SetActive(false);
			_downObject.SetActive(true);
			directionPos = new Vector3((rect.xMin + rect.xMax)/2f, rect.yMax +0.2f, transform.position.z);
		}

		transform.position = directionPos;
	}
}
