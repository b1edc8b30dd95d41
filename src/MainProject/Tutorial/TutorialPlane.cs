/*
 * Base for one tutorial step. TutorialMain polls IsEnd to move on and calls UpdateTutorial while
 * the step is current.
 */
using UnityEngine;

public class TutorialPlane : MonoBehaviour
{
	private bool _isEnd;
	public bool IsEnd { get { return _isEnd; } set { _isEnd = value; } }

	//=============================================================
	//=============================================================
	public virtual void UpdateTutorial()
	{

	}
}
