/*
 * Two buttons drive a Pinch component. Reset calls the pinch's Reset and clears the child's
 * rotation. Rotate switches the child between no rotation and 90 degrees about z, using a flag
 * that reset also clears.
 */
using UnityEngine;

public class DebugPinchInterface : MonoBehaviour
{
    [SerializeField]
    private ButtonAction _button_reset;
    [SerializeField]
    private ButtonAction _button_rotate;
    [SerializeField]
    private Pinch _pinch;

    private bool _rotate_flg;

    private void Awake()
    {
        _button_reset.SetDecisionState(ButtonAction.State.NONE);
        _button_reset.SetActionFunction(() =>
        {
            _pinch.Reset();
            _pinch.GetChild().transform.eulerAngles = Vector3.zero;
            // Clearing the flag keeps it in step with the zeroed rotation, so the next rotate
            // press turns the child to 90 degrees.
            _rotate_flg = false;
        });

        _button_rotate.SetDecisionState(ButtonAction.State.NONE);
        _button_rotate.SetActionFunction(() =>
        {
            if (_rotate_flg)
            {
                _pinch.GetChild().transform.eulerAngles = Vector3.zero;
            }
            else
            {
                _pinch.GetChild().transform.eulerAngles = new Vector3(0, 0, 90);
            }
            // The flag records which of the two angles was just applied, so alternate presses
            // switch between them.
            _rotate_flg = !_rotate_flg;
        });
    }
	
    // Use this for initialization
    void Start()
    {
        
    }
    
    // Update is called once per frame
    void Update()
    {
    
    }
}
