/*
 * Shows the result of a story choice as a dialog. Init stores the result, shows only the matching
 * good or bad panel, and makes both buttons close the dialog. It builds the message from a
 * template and writes it to that panel's label, then leaves the dialog closed until the base class
 * opens it.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Adv
{
	public class ConfirmAdvChoiceResult : ConfirmBase
	{
		public enum RESULT
		{
			GOOD,
			BAD,
		}

		[SerializeField] private GameObject _obj_good;
		[SerializeField] private GameObject _obj_bad;
		[SerializeField] private ButtonAction _good_button;
		[SerializeField] private ButtonAction _bad_button;
		[SerializeField] private TextUnit _good_text;
		[SerializeField] private TextUnit _bad_text;

		private RESULT _result;

		/// <summary>
		/// Each template marks line breaks with ＠ and holds a #NAME# placeholder for the owner's
		/// name.
		/// </summary>
		private Dictionary<RESULT, string> MESSAGE_DATA = new Dictionary<RESULT, string>()
		{
			{ RESULT.GOOD, "恭喜！＠真不愧是#NAME#呢。＠又前進了一步♪" },
			{ RESULT.BAD, "#NAME#，真是遺憾…＠劇情選項可以重複挑戰＠下次要選一個好一點的答案喔。" },
		};


		//=========================================================================
		// PUBLIC.
		//=========================================================================
		public void Init( RESULT a_result, DelegateFunc a_func )
		{
			_result = a_result;
			SetFunctionDisable(a_func);

			// The two panels are mutually exclusive, so exactly one of them is active.
			_obj_good.SetActive(_result == RESULT.GOOD);
			_obj_bad.SetActive(_result == RESULT.BAD);

			_good_button.SetDecisionState(ButtonAction.State.NONE);
			// Both buttons do nothing but close the dialog; any follow-up runs through the disable
			// function set above.
			_good_button.SetActionFunction(
				delegate(){ Off(); }
			);

			_bad_button.SetDecisionState(ButtonAction.State.NONE);
			_bad_button.SetActionFunction(
				delegate(){ Off(); }
			);

			string message_ = MESSAGE_DATA[_result];
			// Line breaks are replaced before the name, so a ＠ typed inside the owner's name is
			// not turned into a break.
			message_ = message_.Replace("＠", "\n");
			message_ = message_.Replace("#NAME#", UserData.GetOwnerName());
			if( _result == RESULT.GOOD ) {
				_good_text.SetText(message_);
			}
			else {
				_bad_text.SetText(message_);
			}

			// Init finishes closed even though the text is ready.
			Off();
		}


		//=========================================================================
		// PRIVATE.
		//=========================================================================
		// アタッチされているオブジェクトがアクティブになった際に呼ばれます.
		void Awake()
		{
			// Unity calls these private message methods; forwarding them keeps the ConfirmBase
			// behaviour running.
			base.Awake();
		}

		// Use this for initialization
		void Start()
		{
			base.Start();
		}

		// Update is called once per frame
		void Update()
		{
			base.Update();
		}
	}
}
