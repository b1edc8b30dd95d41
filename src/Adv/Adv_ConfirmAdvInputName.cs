/*
 * Lets the player enter a name in an immediate-mode GUI text field and sends it to the server.
 * Init loads the font, builds a scaled style, fills the field with the current owner name and
 * leaves both this dialog and the failure dialog closed. Open stores a completion callback, sets
 * _active and shows the dialog. While _active is set, OnGUI draws the field each frame and updates
 * the hint text and the confirm button. Pressing the button clears _active and starts a coroutine
 * that posts the base64-encoded name. On success the coroutine calls the callback and closes. On
 * failure it shows _confirm_fail, whose close button turns input back on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace Adv
{
	public class ConfirmAdvInputName : ConfirmBase
	{
		[SerializeField] private ButtonAction _button;
		[SerializeField] private ConfirmBase _confirm_fail;
		[SerializeField] private TextUnit _text_navi_message;

		// コーチの名前を入力するTextBox
		private int		INPUT_BOX_X				= 150;
		/// <summary>
		/// These coordinates are passed to _gui_scaler.GetRect, which is built with a 1138 by 640
		/// size.
		/// </summary>
		private int		INPUT_BOX_Y				= 293;
		private int		INPUT_BOX_WIDTH			= 550;
		private int		INPUT_BOX_HEIGHT		= 50;

		// 入力（Edit、ローマ字、エンターキー入力）用 
		private int		INPUT_FONT_SIZE			= 36;
		/// <summary>
		/// This is the maximum number of characters GUI.TextField accepts.
		/// </summary>
		private int		INPUT_STRING_LIMIT		= 8;

		private const string	INPUTE_BEFORE_TEXT		= "請輸入\n您的名字";
		private const string	INPUTE_AFTER_TEXT		= "這個名字\n沒錯嗎？";

		/// <summary>
		/// Gates drawing in OnGUI independently of the GameObject's own active state.
		/// </summary>
		private bool	_active					= false;
		private GuiScaler		_gui_scaler		= null;
		private Font	_font			= null; 
		private GUIStyle _style			= new GUIStyle();//EditBox、TextArea共通スタイル

		private System.Action _comp_callback;

		private string _input_name = "名字";	// InputFieldで入力された、unicodeの文字列です。
		
		//サーバ通信
		private HttpLoader _http_loader = new HttpLoader();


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

		/// <summary>
		/// Raises the GU event.
		/// </summary>
		void OnGUI()
		{
			// Without this check, the field would still be drawn while the request is in flight or
			// after the dialog has closed.
			if( !_active ) return;

			// BOXの領域.
			var rect = _gui_scaler.GetRect(INPUT_BOX_X, INPUT_BOX_Y, INPUT_BOX_WIDTH, INPUT_BOX_HEIGHT);

			// 入力情報(ユニコードへ変換済)を取得.
			var name = GUI.TextField(rect, _input_name, INPUT_STRING_LIMIT, _style);
			// 名前上の注意事項.
			_input_name = _gui_scaler.SetNoLineBreakString(name);

			if( _input_name.Length > 0 ) {
				_text_navi_message.SetText(INPUTE_AFTER_TEXT);
			}
			else {
				_text_navi_message.SetText(INPUTE_BEFORE_TEXT);
			}


			// An empty name marks the confirm button invalid, so it cannot be sent.
			_button._invalid_flg = (_input_name.Length <= 0);	// 入力がない場合は決定ボタン有効化しないぜ！
		}//OnGUI()

		//=========================================================================
		// PUBLIC.
		//=========================================================================
		public void Init()
		{
			_font = Resources.Load("FOT-NEWRODINPRON-DB") as Font;
			_gui_scaler = new GuiScaler (1138, 640, false);

			// The font size scales with the screen; for example, a scale rate of 1.5 gives 54,
			// truncated to an int.
			_style.fontSize = (int)(INPUT_FONT_SIZE * _gui_scaler.GetScaleRate());
			_style.normal.textColor = Color.white;
			_style.alignment = TextAnchor.MiddleCenter;


			if (_font != null)
			{
				_style.font = _font;
			}
			// This replaces the default placeholder, so the field opens with the current owner
			// name.
			_input_name = UserData.GetOwnerName();

			_button.SetDecisionState(ButtonAction.State.NONE);
			_button.SetActionFunction(
				delegate() { ExeNameChange(); }
			);

			Close();
			_confirm_fail.Off();
		}

		public override void On()
		{
			// Returning early when already shown prevents a second Pause call that no Resume would
			// match.
			if( IsActive() ) {
				return;
			}

			if( _on != null ) {
				_on();
			}
			// The pause on ScrollInterface is released only by Off, so On and Off must stay
			// paired.
			Pauser.Pause("ScrollInterface", false, true);
			gameObject.SetActive(true);

			if( _scale_flg ) {
				Scale( 0.3f, 0.25f );
			}
		}

		public override void Off()
		{
			if( IsActive() == false ) {
				return;
			}

			if( _off != null ) {
				_off();
			}
			Pauser.Resume("ScrollInterface");
			gameObject.SetActive(false);
		}

		public void Open( System.Action a_callback=null )
		{
			_comp_callback = a_callback;
			_active = true;
			On();
		}

		public void Close()
		{
			_active = false;
			Off();
		}

		protected void ExeNameChange()	// 名前変更実行
		{
			// Clearing _active hides the field, so the name cannot change while the request runs.
			_active = false;

			StartCoroutine( ExeNameChangeCoroutine() );
		}

		IEnumerator ExeNameChangeCoroutine()
		{
			int is_update_ = 0;

			_http_loader.Startup();

			// 名前のサニタイズ
			// - base64に丸めて送信します
			string bytes = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(_input_name));

			var req_data_ = new Dictionary<string, object>{
				{ "type",		2 },
				{ "team_name",	bytes },
			};
			_http_loader.AddRequest("exe_name_change", Common.GetWebServerURL("web/namechange/exe_name_change.php"), req_data_, HttpRequest2.SIMPLE_MODE.NONE, true);
			_http_loader.StartRequest();
			// Yields one frame at a time until every queued request has completed.
			while( !_http_loader.IsCmpAll() ) {
				yield return 0;
			}

			var ret_data_ = _http_loader.GetResponceData("exe_name_change");
			// Only is_update equal to 1 counts as success; a missing or non-numeric value makes
			// int.Parse throw.
			is_update_ = int.Parse(ret_data_["is_update"].ToString());
			if( is_update_ == 1 ) {
				if( _comp_callback != null ) {
					_comp_callback();
				}
				AdvertiseTapjoy.GetInstance().TrackEvent(AdvertiseTapjoy.CATEGORY_VEV, "tutorial_name", 1);
				Close();
			}
			else {
				// On failure _active stays false, so the field only reappears after the failure
				// dialog's close button sets it again.
				_confirm_fail.On();
				_confirm_fail.SetFunctionCloseButton(
					delegate() { _active = true; }
				);
			}
		}
	}
}
