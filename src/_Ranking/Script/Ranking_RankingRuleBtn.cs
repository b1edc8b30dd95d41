/*
 * Shows the rules dialog when this object is pressed, using a ButtonAction that is added at
 * runtime.
 */
using UnityEngine;

namespace Ranking {
	//*****************************************************
	public class RankingRuleBtn : MonoBehaviour {
		
		private ButtonAction _button;
		
		[SerializeField] private GameObject _ranking;
		[SerializeField] private GameObject _dialog_rule;
		
		//*****************************************************
		void Awake () {
			// The ButtonAction is added in Awake, with its scale and colour effects turned off.
			_button = this.gameObject.AddComponent<ButtonAction>() as ButtonAction;
			_button._scale_flg = false;
			_button._color_flg = false;
			_button.SetActionFunction(
				delegate() {
					// The action calls OnMouseDown on the button first and then PushButton, which
					// resets its state and opens the dialog.
					_button.OnMouseDown();
					PushButton();
				}
			);
		}
		
		//*****************************************************
		// Update is called once per frame
		//*****************************************************
		void Update () {
		}
		
		//*****************************************************
		private void PushButton() {
			
			_button.ResetState();
			_dialog_rule.SetActive( true );
			
		}
		
	}
}
