/*
 * A singleton list area that passes mouse press, release and drag straight to its
 * ScrollListCamera, so dragging the list background scrolls it. _list holds the preset button
 * objects that InformationManager fills with entries.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Information
{
	public class InformationList : SingletonMonoBehaviour<InformationList>
	{
	    [SerializeField]
	    private ScrollControlList _scroll_list;

        [SerializeField]
        public ScrollListCamera _camera;

		[SerializeField]
		public List<GameObject> _list = new List<GameObject>();
		
		
		void Awake() {
			base.Awake();
			
		}
		
		void OnMouseDown()
		{
    		_camera.UpdateDown();
		}
		void OnMouseUp()
		{
    		_camera.UpdateUp();
		}
		void OnMouseExit()
		{
		}
		// マウス到着
		void OnMouseEnter()
		{

		}
		// マウスオーバー
		void OnMouseOver()
		{

		}
		void OnMouseDrag()
		{
            _camera.UpdateDrag();
        }
	}
}
