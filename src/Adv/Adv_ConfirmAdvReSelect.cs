/*
 * Confirms retrying a story choice for a currency cost. Init compares owned currency with the
 * cost, shows either the OK or the NG panel, fills the before, after and cost labels, and wires
 * the buttons. Open records which choice to retry and hides the calling object while the dialog is
 * shown.
 */
using UnityEngine;


namespace Adv
{
	public class ConfirmAdvReSelect : ConfirmBase
	{
		[SerializeField] private GameObject _obj_ok;
		[SerializeField] private GameObject _obj_ng;
		[SerializeField] private TextUnit _text_venus_heart_before;
		[SerializeField] private TextUnit _text_venus_heart_after;
		[SerializeField] private TextUnit _text_cost;
		[SerializeField] private TextUnit _text_button_cost;
		[SerializeField] private ButtonAction _button_ok;
		[SerializeField] private ButtonAction _button_ng;

		private int _select_index;
		private string _adv_id;


		public void Init( int a_cost )
		{
			int have_venus_heart = GameLib.GameMgr.GetInstance().GetVirtualCurrancySum();
			// For example, holding 10 with a cost of 3 shows the OK panel and an after value of 7;
			// holding 2 shows NG, and the after label reads -1.
			_obj_ok.SetActive(have_venus_heart >= a_cost);
			_obj_ng.SetActive(have_venus_heart < a_cost);
			_text_venus_heart_before.SetText(have_venus_heart.ToString(), 0, true);
			_text_venus_heart_after.SetText((have_venus_heart - a_cost).ToString(), 0, true);
			_text_cost.SetText(a_cost.ToString(), 0, true);
			_text_button_cost.SetText("-" + a_cost.ToString(), 0, true);

			_button_ok.SetDecisionState(ButtonAction.State.NONE);
			// The delegate reads _adv_id and _select_index when clicked, so it uses the values
			// stored by the latest Open call. It writes StdAdv._adv_id before reloading the
			// current scene with the choice index.
			_button_ok.SetActionFunction(
				delegate()
				{
					// やり直し.
					StdAdv._adv_id = _adv_id;
					AdvManager mgr_ = CommonManager.Instance as AdvManager;
					mgr_.LoadLevel(Application.loadedLevelName, _select_index, string.Empty);
				}
			);

			_button_ng.SetDecisionState(ButtonAction.State.NONE);
			// When the player cannot afford the retry, this button sends them to the shop scene.
			_button_ng.SetActionFunction(
				delegate()
				{
					// ベタ塗り.
					SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel("shop", 0.2f, -0.2f);
				}
			);
		}

		/// <summary>
		/// Call this after Init, since Init wires the buttons that use these values.
		/// </summary>
		public void Open( int a_select_index, string a_adv_id, GameObject a_object )
		{
			_select_index = a_select_index;
			_adv_id = a_adv_id;

			// The enable callback hides the caller and the close-button callback restores it, so
			// the caller comes back whenever the dialog is dismissed.
			SetFunctionEnable(
				delegate()
				{
					// 呼び出し元を非表示にする.
					a_object.SetActive(false);
				}
			);

			SetFunctionCloseButton(
				delegate()
				{
					// 呼び出し元を表示する.
					a_object.SetActive(true);
				}
			);
			On();
		}

		//=========================================================================
		// PRIVATE.
		//=========================================================================
		// アタッチされているオブジェクトがアクティブになった際に呼ばれます.
		void Awake()
		{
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
