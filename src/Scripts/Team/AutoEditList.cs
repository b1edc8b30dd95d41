/*
 * Fills the auto-edit buttons with pattern data, sending entry i to _btn_list[i] through its
 * AutoEditBtnUnit component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Team
{
    public class AutoEditList : MonoBehaviour
    {
        [SerializeField] private ButtonAction[] _btn_list;

        public void SetBtnAutoEdit(List<IDictionary> auto_edit_data)
        {
            int now = 0;
            // More entries than buttons throws IndexOutOfRangeException. With fewer entries,
            // buttons that were never filled keep edit id -1 and ignore presses.
            foreach (IDictionary data in auto_edit_data)
            {
                AutoEditBtnUnit edit = _btn_list[now].GetComponent<AutoEditBtnUnit>();
                edit.Init(data);

                now = now + 1;
            }
        }
	
	    // Use this for initialization
	    void Start () 
        {
	
	    }

        // Update is called once per frame
	    void Update () 
        {
		
	    }	
        
    }
}
