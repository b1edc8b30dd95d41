/*
 * When pressed, runs the base action, sets the treatment tab change flag, switches the TabControl
 * on _treatment_tab_list to _move_list_index, then calls OnMouseExit.
 */
using UnityEngine;


/// <summary>
/// ķźŖŚéźŗWŚéźēŗöŚéżźŚéŻ¶éŁöéŁ½ŚóČ¬Žéū
/// </summary>
	public class TreatmentTabButton :  ButtonAction
	{
	[SerializeField]
	private GameObject	 _treatment_tab_list	= null;
	[SerializeField]
	private  int		 _move_list_index		= 0;
	[SerializeField]
	private  float		 _move_speed;


public override void Action()
        {
		base.Action();
			// Ś¬Üč¦³éźēŁé½éĮŽńŪŁŃŽźÄŠÄńé╦áč▓ 
			Treatment.StdTreatment.setTreatmentTabChangeFlg(true);

		// ŚģżúŽźŃłŖN
		TabControl tabControl = _treatment_tab_list.gameObject.GetComponent<TabControl>();
		
		tabControl.ChangeTab(_move_list_index);
		
		// ūeēÕ?
		OnMouseExit();
}
}
