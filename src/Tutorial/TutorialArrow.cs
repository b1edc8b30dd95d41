/*
 * Places an arrow at a rect's horizontal centre. If the rect centre is above y 1, the arrow goes
 * 0.2 below the rect with scale y 1. Otherwise it goes 0.2 above the rect with y flipped to -1.
 */
using UnityEngine;

public class TutorialArrow : MonoBehaviour 
{
	[SerializeField]
	private GameObject _directionObject;
	
	public void SetupWithRect(Rect rect)
	{
		Vector3 prefabScale = _directionObject.transform.localScale;
		Vector3 directionPos; 

		if(rect.center.y > 1f)
		{
			prefabScale.y = 1f;
			directionPos = new Vector3((rect.xMin + rect.xMax)/2f, rect.yMin - 0.2f, transform.position.z);
		}			
		else
		{
			prefabScale.y = -1f;
			directionPos = new Vector3((rect.xMin + rect.xMax)/2f, rect.yMax + 0.2f, transform.position.z);
		}
		
		_directionObject.transform.localScale = prefabScale;
		transform.position = directionPos;

	}
}
