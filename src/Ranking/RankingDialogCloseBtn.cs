/*
 * Closes the rule dialog by showing the _ranking object and hiding _dialog_rule, both assigned in
 * the Inspector. Awake adds a ButtonAction with its color and scale effects turned off. The press
 * action calls the button's own OnMouseDown before PushButton, and PushButton calls ResetState
 * before switching the two objects.
 */
using UnityEngine;

namespace Ranking
{
	public class RankingDialogCloseBtn : MonoBehaviour
	{
		//--------------------------------------------------------------
		//	Fields.
		//--------------------------------------------------------------
		//	Member.
		//--------------------------------------------------------------
		private ButtonAction _button;

		[SerializeField] private GameObject _ranking;
		[SerializeField] private GameObject _dialog_rule;

		//--------------------------------------------------------------
		//	Accessor.
		//--------------------------------------------------------------
		//	Member.
		//--------------------------------------------------------------
		//--------------------------------------------------------------
		//	Methods.
		//--------------------------------------------------------------
		//	Unity.
		//--------------------------------------------------------------
		void Awake ()
		{
			// ボタンアクション設定.
			_button = this.gameObject.AddComponent< ButtonAction >();
			_button._color_flg = false;
			_button._scale_flg = false;
			_button.SetActionFunction(()=>
			{
				// OnMouseDown is driven from inside the action, and PushButton then calls
				// ResetState, so every press ends with the button reset.
				_button.OnMouseDown();
				PushButton();
			});
		}

		void Update()
		{
		}

		//--------------------------------------------------------------
		//	Member.
		//--------------------------------------------------------------
		/// <summary>
		/// ボタン押下
		/// </summary>
		private void PushButton()
		{
			_button.ResetState();
			// Only these two objects are toggled; nothing is destroyed, so the dialog can be shown
			// again by re-enabling _dialog_rule.
			_ranking.SetActive( true );
			_dialog_rule.SetActive( false );
		}
	}
}
