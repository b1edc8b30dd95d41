/*
 * Runs the account take-over screen: it shows an ID, collects a password twice through
 * immediate-mode GUI fields, validates it, and passes it to StdTakeOver for either a new
 * registration or a password reset. Init must run first, because it wires every button callback
 * and creates the scaler and font that OnGUI uses. The HTTP callbacks TakeOverSearchSuccessAction
 * and TakeOverSuccess switch the screen into the already-set state through _set_take_over_flg,
 * which OnGUI reads on every pass to choose which controls to show. _input, _error and
 * _pass_re_setting are shared between the button lambdas and OnGUI, and they decide whether the
 * password fields are drawn.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using GameLib;
using static GameLib.StdChara;
using TakeOver;

// 引き継ぎキー　共通クラス
public class TakeOverManager : SingletonMonoBehaviour<TakeOverManager>
{
	//--------------------------------------------------
	// definition
	//--------------------------------------------------

    [SerializeField] private TextUnit _takeover_id_text;              // 引き継ぎID
    [SerializeField] private GameObject _takeover_pass_chk_ok;        // 引き継ぎIDパスOK判定
    [SerializeField] private GameObject _takeover_pass_chk_no;        // 引き継ぎIDパスNO判定
    [SerializeField] private GameObject _confirm_error;			      // 入力確認
    [SerializeField] private TextUnit _confirm_error_text;		      // 確認テキスト
    [SerializeField] private ButtonAction _confirm_error_close;       // 確認ウィンドウを閉じる
    [SerializeField] private GameObject _confirm_send;			      // 登録完了の確認
    [SerializeField] private TextUnit _confirm_send_text;		      // 確認テキスト
    [SerializeField] private TextUnit _confirm_send_text_detail_1;    // 確認テキスト
    [SerializeField] private TextUnit _confirm_send_text_detail_2;    // 確認テキスト
    [SerializeField] private TextUnit _confirm_send_text_detail_3;    // 確認テキスト
    [SerializeField] private ButtonAction _confirm_send_close;        // 確認ウィンドウを閉じる
    [SerializeField] private ButtonAction _send_button;               // 送信ボタン

    [SerializeField] private GUIStyle _gui_style;                     // 入力フォームスタイル
    
    [SerializeField] private GameObject _re_pass_set_button;        // パスワード再設定ボタン
    [SerializeField] private GameObject _re_pass_set_text;          // パスワード再設定テキスト
    [SerializeField] private ButtonAction _re_pass_set;             // パスワード再設定
    [SerializeField] private TextUnit _re_pass;                     // パスワードテキスト
    [SerializeField] private TextUnit _re_pass1;                    // パスワードテキスト1
    [SerializeField] private TextUnit _re_pass2;                    // パスワードテキスト2
    [SerializeField] private TextUnit _re_pass3;                     // パスワードテキスト3
    [SerializeField] private TextUnit _re_pass4;                     // パスワードテキスト4

    [SerializeField] private ConfirmBase _obj;                      // 何もしていない時のwindow
    [SerializeField] private ButtonAction _close;                   // ウィンドウを閉じる

    [SerializeField] public Message _navi_message;					//　ナビゲーションのテキスト表示
    private string[] _navi_messeage_text;
	private int _text_no;

    private string _takeover_id = string.Empty;             // 引き継ぎID
    private string _takeover_pass = string.Empty;           // 引き継ぎID設定用パスワード
    private string _takeover_pass_chk = string.Empty;       // 引き継ぎID設定用確認用パスワード
    private int _takeover_id_length = 8;                    // 引き継ぎIDの最大桁数
    /// <summary>
    /// Holds 35 symbols, and NextIndex picks each ID character from them independently, so this
    /// string's length is the modulus passed there.
    /// </summary>
    private string characters = "0123456789abcdefghijklmnopqrstuvwxz";  // 引き継ぎIDに使われる文字群
    /// <summary>
    /// Overwritten by the send handler, TakeOverSearchSuccessAction and TakeOverSuccess; this
    /// literal remains only if none of them has run.
    /// </summary>
    private string _limit_date = "2015/02/09 14：50";       // 引継ぎ可能期日

    /// <summary>
    /// Set only by the reset button, and cleared by OnGUI on every pass in which _set_take_over_flg
    /// is true.
    /// </summary>
    private bool _pass_re_setting = false;                      // パスワード再設定中
    /// <summary>
    /// Read on every OnGUI pass: false draws the password fields, and true shows the already-set
    /// texts and disables sending.
    /// </summary>
    private bool _set_take_over_flg = false;                    // 引継みパスワード設定済み判定

    private string _set_take_over_id = string.Empty;        // 設定済み引継ぎID
    private string _set_take_over_limit = string.Empty;     // 設定済み引継ぎ可能期日

    protected HttpRequest2 _http = new HttpRequest2();              // HTTPリクエスト用変数
    /// <summary>
    /// While true, OnGUI draws no input fields, so the error window stays the only thing the user
    /// can act on until its close button clears this.
    /// </summary>
    private bool _error = false;                                    // エラー判定

    /// <summary>
    /// Stays false until Init has wired the callbacks, so OnGUI draws nothing before a_scaler
    /// exists; the close button sets it back to false.
    /// </summary>
    private bool _input = false;

    private GuiScaler a_scaler; //入力フォーム用拡大率
    private Indicator _ind;     //　二重タッチ防止用
    private Font _font;         // 入力フォーム用フォント

    public GameObject _loginWindow;



	//--------------------------------------------------
	// Initialize
	//--------------------------------------------------

	//--------------------------------------------------
	//　初期化
	//--------------------------------------------------   
    public void Init()
    {
        _obj.On();
        _pass_re_setting = false;
        _set_take_over_flg = false;

       
        // The search result arrives in TakeOverSearchSuccessAction or TakeOverSearchErrorAction,
        // so the check below sees the flag just reset unless that callback has already run by this
        // point.
        TakeOver.StdTakeOver.exeTakeOverSetingSearch();

        //　初期設定
        if (_set_take_over_flg)
        {
            // A password is already registered, so the reset controls are offered and sending
            // stays blocked until the user picks reset.
            _re_pass_set_button.SetActive(true);
            _re_pass_set_text.SetActive(true);
            _re_pass_set.SetActive(true);
           
            _send_button._invalid_flg = true;
        }
        else
        {
            //　ランダムに引き継ぎID設定
            while (_takeover_id.Length < _takeover_id_length)
            {
                // Appends one random character per pass until the ID reaches 8 characters;
                // _takeover_id is never cleared, so calling Init again keeps an ID that is already
                // full length.
                _takeover_id = _takeover_id + characters[NextIndex(characters.Length)];
            }
            _takeover_id_text.SetText(_takeover_id, 0);
        }

        // 送信確認ボタン設定
        _send_button.SetActionFunction(() =>
        {
            // パスワードチェック
            if (!StdTakeOver.CheckEn(_takeover_pass) || _takeover_pass != _takeover_pass_chk)
            {
                // A failure of StdTakeOver.CheckEn or a mismatch with the confirmation clears both
                // inputs, so the user must retype both.
                _takeover_pass = string.Empty;
                _takeover_pass_chk = string.Empty;

                _confirm_error.SetActive(true);
                _confirm_error_text.SetText("內容輸入錯誤｡\r\n請輸入6～12字元以內的半形英文或數字｡");

                // Setting _error hides the input fields in OnGUI until the error window's close
                // button resets it.
                _error = true;
                return;
            }
            else if (_takeover_pass.Length < 6)
            {
                // Length is checked only after the match test, so a 5-character password typed the
                // same way twice still ends here with the same message.
                _takeover_pass = string.Empty;
                _takeover_pass_chk = string.Empty;

                _confirm_error.SetActive(true);
                _confirm_error_text.SetText("內容輸入錯誤｡\r\n請輸入6～12字元以內的半形英文或數字｡");

                _error = true;
                return;

            }
            else if (_takeover_pass.Length > 12)
            {
                // The upper bound of 12 matches the maximum length passed to GUI.TextField in
                // OnGUI.
                _takeover_pass = string.Empty;
                _takeover_pass_chk = string.Empty;

                _confirm_error.SetActive(true);
                _confirm_error_text.SetText("內容輸入錯誤｡\r\n請輸入6～12字元以內的半形英文或數字｡");

                _error = true;
                return;

            }

            // パスワードセットが再設定用なら
            else if (_pass_re_setting)
            {
                // A reset registers the new password against the ID received from the server, not
                // the randomly generated one; the string form of the result replaces _limit_date,
                // which TakeOverSuccess may later overwrite with the server's take_over_date.
                _limit_date = StdTakeOver.exeReTakeOver(_set_take_over_id, _takeover_pass).ToString();
                return;
            }

            //　それ以外なら新規用
            else
            {
                // A new registration sends the ID generated in Init together with the validated
                // password.
                _limit_date = StdTakeOver.exeTakeOver(_takeover_id, _takeover_pass).ToString();
                return;
            }
        });

        // エラーウィンドウ閉じるボタン設定
        _confirm_error_close.SetActionFunction(() =>
        {
            _confirm_error_close.OnMouseExit();
            _confirm_error.SetActive(false);
            // Clearing _error lets OnGUI draw the password fields again on the next GUI pass.
            _error = false;
            return;
        });

        // パスワード再設定を行うボタン
        _re_pass_set.SetActionFunction(() =>
        {
            // Clearing _set_take_over_flg is required, because while it is true OnGUI's
            // already-set branch resets _pass_re_setting to false on every pass.
            _pass_re_setting = true;
            _set_take_over_flg = false;
            return;
        });

        // ウィンドウを閉じる
        _close.SetActionFunction(() =>
        {
            // Clearing _input makes OnGUI skip all drawing, so the IMGUI fields disappear together
            // with the window.
            _input = false;
            _loginWindow.SetActive(true);
            _obj.Off();
            return;
        });

        _input = true;

        // Created within the same synchronous call that set _input, so it exists before any OnGUI
        // pass can see _input as true.
        a_scaler = new GuiScaler(1138, 640, false);

        // FONTの設定
        _font = (Resources.Load("FOT-NEWRODINPRON-DB") as Font);        
    }

    // 0以上max未満のインデックスを暗号論的乱数で取得
    private static int NextIndex(int max)
    {
        byte[] buf = new byte[4];
        // Rejection sampling: limit is the largest multiple of max that is not above
        // uint.MaxValue, so every remainder is equally likely. For max = 35, uint.MaxValue % 35 is
        // 10 and limit is 4294967285, so the 11 values from there up to 4294967295 are drawn
        // again. max must be positive, because 0 throws DivideByZeroException.
        uint limit = uint.MaxValue - (uint.MaxValue % (uint)max);
        uint value;
        using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
        {
            do
            {
                rng.GetBytes(buf);
                // Four random bytes give a uniform 32-bit value, which the loop keeps only when it
                // is below limit.
                value = BitConverter.ToUInt32(buf, 0);
            } while (value >= limit);
        }
        return (int)(value % (uint)max);
    }

    //--------------------------------------------------
	//　更新
    //--------------------------------------------------
    public void Update()
    {
        
    }

    /// <summary>
	/// ナビゲーションのメッセージを入れ替え
	/// </summary>
    public void ChangeNavi()
	{
		// Cycles _text_no through 0, 1, 2 and back to 0; any other value is left unchanged.
		if(_text_no == 0)
		{
			_text_no = 1;
		}
		else if(_text_no == 1)
		{
			_text_no = 2;
		}
		else if(_text_no == 2)
		{
			_text_no = 0;
		}
	}



	//--------------------------------------------------
	// onGUI
	//--------------------------------------------------
	//入力フォームの影響を受けるためここ以外の画面遷移は行わない
   void OnGUI()
    {
        // Set again on every GUI pass so the on-screen keyboard keeps its own input line visible.
        TouchScreenKeyboard.hideInput = false;  

        // 先にウィンドウが表示されていたらfalse
        if(_input && !_error)
        {
            // 初回画面の場合
            if (!_set_take_over_flg)
            {
                _re_pass_set_button.SetActive(false);
                _re_pass_set_text.SetActive(false);
                _re_pass_set.SetActive(false);
                _send_button._invalid_flg = false;
            
                GUIStyle style = new GUIStyle();
                // Font size scales with the screen: a scale rate of 0.5 turns the base size of 36
                // into 18.
                style.fontSize = (int)(36 * a_scaler.GetScaleRate());
                style.normal.textColor = Color.white;
                style.alignment = TextAnchor.MiddleCenter;

                if (_font != null)
                {
                    style.font = _font;
                }

                //　パスワード/確認用のテキスト入力処理
                //--------------------------------------------------
                Rect _takeover_pass_rect = a_scaler.GetRect(157, 345, 525, 50);
                // IMGUI fields are rebuilt on every pass and return the edited text, so the result
                // must be stored back; 12 is the most characters the field accepts.
                _takeover_pass = GUI.TextField(_takeover_pass_rect, _takeover_pass, 12, style);
                //入力した内容が縦幅以上になった場合を修正
                _takeover_pass = a_scaler.SetNoLineBreakString(_takeover_pass);

                // The confirmation field appears only once the first field has text.
                if (_takeover_pass != string.Empty)
                {
                    Rect _takeover_pass_chk_rect = a_scaler.GetRect(155, 459, 525, 50);
                    _takeover_pass_chk = GUI.TextField(_takeover_pass_chk_rect, _takeover_pass_chk, 12, style);
                    //入力した内容が縦幅以上になった場合を修正
                    _takeover_pass_chk = a_scaler.SetNoLineBreakString(_takeover_pass_chk);
                }




            }
            // すでにパスワード設定が完了している場合
            else
            {
                // This already-set state is applied again on every pass, which includes clearing
                // _pass_re_setting and disabling the send button.
                _re_pass_set_button.SetActive(true);
                _re_pass_set_text.SetActive(true);
                _re_pass_set.SetActive(true);
                _pass_re_setting = false;
                _send_button._invalid_flg = true;
                _re_pass1.SetText("已設定密碼");
                _re_pass2.gameObject.SetActive(false);
                _re_pass3.gameObject.SetActive(false);
                _re_pass4.SetText("(點選後可重新設定)");
            }

            // パスワードを再設定するを選択した場合
            if (_pass_re_setting)
            {
                // Reached after the reset button, which also clears _set_take_over_flg, so the
                // first-time branch above has already run in the same pass.
                _re_pass_set_button.SetActive(false);
                _re_pass_set_text.SetActive(false);
                _re_pass_set.SetActive(false);
                _send_button._invalid_flg = false;

                GUIStyle style = new GUIStyle();
                style.fontSize = (int)(36 * a_scaler.GetScaleRate());
                style.normal.textColor = Color.white;
                style.alignment = TextAnchor.MiddleCenter;

                if (_font != null)
                {
                    style.font = _font;
                }

                //　パスワード/確認用のテキスト入力処理
                //--------------------------------------------------
                Rect _takeover_pass_rect = a_scaler.GetRect(157, 345, 525, 50);
                _takeover_pass = GUI.TextField(_takeover_pass_rect, _takeover_pass, 12, style);
                //入力した内容が縦幅以上になった場合を修正
                _takeover_pass = a_scaler.SetNoLineBreakString(_takeover_pass);
                if (_takeover_pass != string.Empty)
                {
                    Rect _takeover_pass_chk_rect = a_scaler.GetRect(155, 459, 525, 50);
                    _takeover_pass_chk = GUI.TextField(_takeover_pass_chk_rect, _takeover_pass_chk, 12, style);
                    //入力した内容が縦幅以上になった場合を修正
                    _takeover_pass_chk = a_scaler.SetNoLineBreakString(_takeover_pass_chk);
                }
            }
        }
    }



	//--------------------------------------------------
	//　既に引き継ぎパスワードが設定されているかどうかのチェック
    //--------------------------------------------------
    public void TakeOverSearchSuccessAction(HttpRequest2 a_http)
	{
		// Ends the request state in FadeManager before the response is read, whether or not a
		// setting exists.
		SingletonMonoBehaviour2<FadeManager>.Instance.SetRequestEnd();

        Dictionary<string, object> data = a_http.GetReturnData();

        // Without a setting entry nothing changes here, and the randomly generated ID from Init
        // stays on screen.
        if (data.ContainsKey("setting"))
        {
            Dictionary<string, object> setting_data = (Dictionary<string, object>)data["setting"];
            _set_take_over_flg = true;

            // The Dictionary indexer throws KeyNotFoundException if the setting lacks id or
            // take_over_date.
            _set_take_over_id = setting_data["id"].ToString();
            _set_take_over_limit = setting_data["take_over_date"].ToString();

            _limit_date = _set_take_over_limit;

            // The server's ID replaces the displayed one; the send handler uses _set_take_over_id
            // only when resetting.
            _takeover_id_text.SetText(_set_take_over_id);


            _re_pass_set_button.SetActive(true);
            _re_pass_set_text.SetActive(true);
            _re_pass_set.SetActive(true);
            _send_button._invalid_flg = true;


            _re_pass1.SetText("已設定密碼");
            _re_pass2.gameObject.SetActive(false);
            _re_pass3.gameObject.SetActive(false);
            _re_pass4.SetText("(點選後可重新設定)");
        }
	}

	public void TakeOverSearchErrorAction(HttpRequest2 a_http)
	{
		// On failure only the FadeManager request is cancelled; this method changes no screen
		// state.
		SingletonMonoBehaviour2<FadeManager>.Instance.SetRequestCancel();
	}

    //　データ引継ぎ設定完了
    public void TakeOverSuccess(HttpRequest2 a_http)
    {
        Dictionary<string, object> data = a_http.GetReturnData();
        if ( data.ContainsKey("take_over_date"))
        {
            // A missing key keeps the previous _limit_date, while a null value clears it to an
            // empty string.
            _limit_date = (data["take_over_date"] != null) ? data["take_over_date"].ToString() : string.Empty;
        }

        // Clearing the inputs and setting the flag moves OnGUI into the already-set branch on its
        // next pass, and that branch also disables the send button.
        _takeover_pass = string.Empty;
        _takeover_pass_chk = string.Empty;
        _set_take_over_flg = true;

        _re_pass_set_button.SetActive(true);
        _re_pass_set_text.SetActive(true);
        _re_pass_set.SetActive(true);

        _re_pass1.SetText("已設定密碼");
        _re_pass2.gameObject.SetActive(false);
        _re_pass3.gameObject.SetActive(false);
        _re_pass4.SetText("(點選後可重新設定)");
    }

    public void TakeOverError(HttpRequest2 a_http)
    {

    }
   
}
