/*
 * Runs the title screen's account takeover. The player authenticates through the OS game service
 * or Facebook, whose callbacks send a provider-prefixed id through SNSLoginRequest.TakeOver.
 * Otherwise the player types an id and password into IMGUI fields drawn in OnGUI, which
 * ExeTakeover passes to StdTitle.chkTakeOver. The public success and error action methods handle
 * HttpRequest2 replies: social data is held in backupUserData until the overwrite window is
 * confirmed, while id/password data is applied at once. The windows are GameObjects toggled so one
 * dialog shows at a time, and _take_input decides whether the input fields are drawn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using GameLib;
using Title;

namespace Title {
    public class SNSTitleLoginManager : SingletonMonoBehaviour<SNSTitleLoginManager>
    {
      /// <summary>
      /// Set to true by the game start button; nothing in this class resets it.
      /// </summary>
      public bool _isStart { get; set; }
      /// <summary>
      /// Passed as the second argument to both TakeOver calls.
      /// </summary>
      private const int is_title = 1;

      /// <summary>
      /// Window for the id/password path. It is opened from the instance login button and hidden on
      /// close, on send with empty fields, and on every search result.
      /// </summary>
      [SerializeField]
      private GameObject _takeover_input;
      [SerializeField]
      private ButtonAction _takeover_input_close;
      [SerializeField]
      private TextUnit _takeover_serihu;
      [SerializeField]
      private ButtonAction _takeover_send;

      /// <summary>
      /// Error window for the id/password path. Closing it returns to the input window with the
      /// fields drawn again.
      /// </summary>
      [SerializeField]
      private GameObject _takeover_input_error;
      [SerializeField]
      private TextUnit _takeover_error_serihu;
      [SerializeField]
      private ButtonAction _takeover_input_error_close;

      /// <summary>
      /// Success window shared by both paths; closing it only hides it.
      /// </summary>
      [SerializeField]
      private GameObject _takeover_input_success;
      [SerializeField]
      private TextUnit _takeover_input_success_serihu;
      [SerializeField]
      private ButtonAction _takeover_input_success_close;

      [SerializeField]
      private ButtonAction _takeover_game_start;


      /// <summary>
      /// Provider choice window. It is hidden whenever another dialog opens and reopened by the
      /// close and cancel buttons of the error, input and overwrite windows.
      /// </summary>
      [SerializeField]
      private GameObject          _loginWindow;                   //Ui : ログインウィンドウ
      [SerializeField]
      private ButtonAction        _closeBtn;                      //Ui : 閉じるボタン
      [SerializeField]
      private ButtonAction        _osLoginBtn;                    //Ui : Android or iOS登録ボタン
      [SerializeField]
      private ButtonAction        _facebookLoginBtn;              //Ui : FaceBook登録ボタン
      [SerializeField]
      private ButtonAction _instanceLoginBtn;
      [SerializeField]
      private TextUnit        _loginWindowTitleText;
      [SerializeField]
      private TextUnit        _loginWindowNoticeText;

      /// <summary>
      /// Error window for provider login and social lookup failures, separate from the id/password
      /// error window.
      /// </summary>
      [SerializeField]
      private GameObject _errorWindow;
      [SerializeField]
      private TextUnit _errorWindow_text;
      [SerializeField]
      private ButtonAction _errorCloseBtn;
      [SerializeField]
      private TextUnit _errorWindowTitleText;

      /// <summary>
      /// Shown when a social lookup returns user data, so the player must confirm replacing the
      /// current data.
      /// </summary>
      [SerializeField]
      private GameObject          _overwriteWindow;               //Ui : 上書きウィンドウ
      [SerializeField]
      private ButtonAction        _overwriteConfirmBtn;           //Ui : 確定ボタン
      [SerializeField]
      private ButtonAction        _overwriteCancelBtn;            //Ui : キャンセルボタン
      [SerializeField]
      private ButtonAction        _overwriteCloseBtn;             //Ui : 閉じるボタン
      [SerializeField]
      private TextUnit _overwriteTitleText;
      [SerializeField]
      private TextUnit _overwriteMiddleText;
      [SerializeField]
      private TextUnit _overwriteBottomText;

      //ロゴ
      public Sprite _imgAndroid;
      public Sprite _imgiOS;

      /// <summary>
      /// Set only by SocialTakeOverSuccessAction and read by the overwrite confirm button.
      /// </summary>
      private Dictionary<string, object> backupUserData;

      /// <summary>
      /// Read permissions requested on every Facebook login.
      /// </summary>
      private List<string> param = new List<string>() {
      "public_profile",
      "email",
      "user_friends"
      };

      /// <summary>
      /// Gates drawing of the two text fields in OnGUI. It is true while the input window is meant
      /// to take typing.
      /// </summary>
      private bool _take_input;
      /// <summary>
      /// Bound to the OnGUI fields (at most 12 characters each) and cleared on close, on empty send
      /// and on every search result.
      /// </summary>
      private string _input_id = string.Empty;
      private string _input_pass = string.Empty;
      /// <summary>
      /// May be null if the resource is missing or is not a Font; OnGUI then keeps the default
      /// font.
      /// </summary>
      private Font _font;

      /// <summary>
      /// インスタンス取得時の処理を記述.
      /// </summary>
      private void Awake()
      {
        _font = Resources.Load("FOT-NEWRODINPRON-DB") as Font;

        // Captions are filled once from the shared constants; error and success bodies are set
        // later for each outcome.
        _loginWindowTitleText.SetText(SNSLoginUIText.MSG_title);
        _loginWindowNoticeText.SetText(SNSLoginUIText.MSG_notice);

        _errorWindowTitleText.SetText(SNSLoginUIText.MSG_title);

        _overwriteTitleText.SetText(SNSLoginUIText.MSG_title);
        _overwriteMiddleText.SetText(SNSLoginUIText.MSG_middle);
        _overwriteBottomText.SetText(SNSLoginUIText.MSG_bottom);

        // FB.Init runs only once per app session, so returning to this scene does not initialise
        // the SDK again.
        if (!FB.IsInitialized) 
        {
          FB.Init(fbInitCallback, onHideUnity);
        }
        PlayGamesPlatform.DebugLogEnabled = true;
        // Activate makes Play Games the Social.Active implementation, so
        // Social.localUser.Authenticate in OSLogin goes through it.
        PlayGamesPlatform.Activate();
      }

      /// <summary>
      /// 初期化.
      /// </summary>
      private void Start()
      {
        // The close button is wired only when the window it hides is assigned.
        if( _loginWindow != null ) {
          _closeBtn.SetActionFunction(delegate() {
            _closeBtn.OnMouseExit();
            _loginWindow.SetActive( false );
          });
        }

        if( _osLoginBtn != null ) {
          // The OS button is given the Android logo here.
          _osLoginBtn.GetComponent<SpriteRenderer>().sprite = _imgAndroid;
          _osLoginBtn.SetActionFunction( OSLogin );
        }

        if( _facebookLoginBtn != null ) {
          _facebookLoginBtn.SetActionFunction( FBLogin );
        }

        if( _instanceLoginBtn != null ) {
          // Switches from the provider window to the id/password window and raises _take_input so
          // OnGUI starts drawing the fields.
          _instanceLoginBtn.SetActionFunction( () => {
              _closeBtn.OnMouseExit();
              _takeover_input.SetActive(true);
              _take_input = true;
              _loginWindow.SetActive(false);
            }
            );
        }
      
        // Closing discards anything typed and returns to the provider window.
        _takeover_input_close.SetActionFunction(()=>{
            _takeover_input_close.OnMouseExit();
            _take_input = false;
            _input_id = string.Empty;
            _input_pass = string.Empty;
            _takeover_input.SetActive(false);
            _loginWindow.SetActive(true);
        });

        _takeover_send.SetActionFunction(()=>
          {
            _takeover_send.OnMouseExit();
            // With either field empty no request is sent; the error window is shown instead.
            // Closing that window reopens input with empty fields.
            if(_input_id == string.Empty || _input_pass == string.Empty)
            {
              _take_input = false;
              _takeover_input.SetActive(false);
              _input_pass = string.Empty;
              _input_id = string.Empty;
              _takeover_error_serihu.SetText(SNSLoginUIText.MSG_invalidIDPW);
              _takeover_input_error.SetActive(true);
            }
            else
            {
              // Runs on GameMgr's system MonoBehaviour rather than on this component, with
              // UserData.GetIv() as the takeover key.
              GameLib.GameMgr.GetInstance().GetSystemMonobehaviour().StartCoroutine( ExeTakeover(_input_id,_input_pass,UserData.GetIv()));
            }
          }
        );

        _takeover_game_start.SetActionFunction(()=>
          {
            _takeover_game_start.OnMouseExit();
            // Only raises _isStart; nothing in this class leaves the title screen.
            _isStart = true;
          }
        );

        _takeover_input_success_close.SetActionFunction(()=>{
            _takeover_input_success_close.OnMouseExit();
            _takeover_input_success.SetActive(false);
        });

        _takeover_input_error_close.SetActionFunction(()=>{
            _takeover_input_error_close.OnMouseExit();
            _take_input = true;
            _takeover_input_error.SetActive(false);
            _takeover_input.SetActive(true);
        });

        _errorCloseBtn.SetActionFunction(()=>
          {
            _errorCloseBtn.OnMouseExit();
            _errorWindow.SetActive(false);
            _loginWindow.SetActive(true);
          }
        );

        _overwriteConfirmBtn.SetActionFunction(()=>{
            _overwriteConfirmBtn.OnMouseExit();
            // Applies the held social data only when it has at least one entry. With an empty
            // dictionary the button does nothing and the overwrite window stays open.
            if(backupUserData.Count != 0)
            {
              UserData.SetUserData_fromMetaData(backupUserData);
              _takeover_input_success_serihu.SetText(SNSLoginUIText.MSG_successMsg);
              _overwriteWindow.SetActive(false);
              _takeover_input_success.SetActive(true);
              UserData.SetReadConstitutionFlag(true);
            }
        });


        // Cancel and close act the same way: back to the provider window without applying
        // backupUserData.
        _overwriteCancelBtn.SetActionFunction(()=>{
            _overwriteConfirmBtn.OnMouseExit();
            _overwriteWindow.SetActive(false);
            _loginWindow.SetActive(true);
        });

        _overwriteCloseBtn.SetActionFunction(()=>{
            _overwriteConfirmBtn.OnMouseExit();
            _overwriteWindow.SetActive(false);
            _loginWindow.SetActive(true);
        });
      }


      /// <summary>
      /// OSログイン
      /// </summary>
      private void OSLogin()
      {
        // The indicator started here is ended in the failure branch of loginCallback, or by the
        // social takeover actions once the server replies.
        GameLib.GameMgr.GetInstance().StartIndicatorPanel(0.5f);
        Social.localUser.Authenticate(loginCallback);
      }

      /// <summary>
      /// FBログイン処理
      /// </summary>
      private void FBLogin()
      {
        Common.Log("FBFB : 페북 로그아웃을 시키겠읍니다.");
        //自動ログイン解除
        FB.LogOut();
        FB.LogInWithReadPermissions(param, AuthCallback);
      }



      #region callback_Function
      //Google Play登入
      private void loginCallback(bool result) 
      {
        if(result){
          Common.Log("login complete: " + Social.localUser.id);
          // The prefix keeps Play ids apart from Facebook ids; a local user id "g1" is sent as
          // "AOSg1".
          SNSLoginRequest.TakeOver("AOS"+Social.localUser.id,is_title);
        }else
        {
          // No request follows a failed authentication, so the indicator is ended here.
          _loginWindow.SetActive(false);
          _errorWindow_text.SetText(SNSLoginUIText.MSG_googleFail);
          _errorWindow.SetActive(true);
          GameLib.GameMgr.GetInstance().EndIndicatorPanel();
          Common.Log("login Fail.");
        }
      }

      private void fbInitCallback()
      {
        Common.Log("FB init");
      }

      /// <summary>
      /// 認証コールバック
      /// </summary>
      private void AuthCallback(IResult result)
      {
        // Success is judged by FB.IsLoggedIn, not by the result, so a cancelled login also takes
        // the failure branch. The id used comes from ResultDictionary["user_id"].
        if(FB.IsLoggedIn)
        {
          Common.Log ("Login Success  "+result.ResultDictionary["user_id"]);

          //ログインしとったら
          SNSLoginRequest.TakeOver("FB"+result.ResultDictionary["user_id"],is_title);
        }else
        {
          _loginWindow.SetActive(false);
          _errorWindow_text.SetText(SNSLoginUIText.MSG_fbFail);
          _errorWindow.SetActive(true);
        }
      }

      /// <summary>
      /// トークンリフレッシュコールバック
      /// </summary>
      private void tokenRefreshTokenCallback(IAccessTokenRefreshResult result)
      {
        if (result.AccessToken != null)
        {
          Common.Log ("FBFB 새로 받아왔다.");
        }
      }

      /// <summary>
      /// FBハイド コールバック
      /// </summary>
      private void onHideUnity(bool isGameShown)
      {
      }


      #endregion callback_Function



      /// <summary>
      /// START画面で使用 - ボタンを押したら表示する
      /// </summary>
      public IEnumerator OpenLoginMenuWindow()
      {
        // If either domain is unresolved, the window waits for GameMgr's domain coroutine to
        // finish before it opens, so later requests have a server to reach.
        if( Common.web_domain == null || Common.asset_domain == null ){
          yield return GameMgr.GetInstance().GetSystemMonobehaviour().StartCoroutine( GameMgr.GetInstance().GetDomainCoroutine() );
        }
        _loginWindow.SetActive(true); //ID作成ウィンドウを表示
      }


      public void SocialTakeOverSuccessAction(HttpRequest2 a_http)
      {
        // Ends the indicator from OSLogin. The presence of the key means the social id matched an
        // account; its data is held for confirmation, and its absence shows the
        // unregistered-account error.
        GameLib.GameMgr.GetInstance().EndIndicatorPanel();
        Dictionary<string, object> return_data = a_http.GetReturnData();
        if (return_data.ContainsKey("get_social_login_user_data"))
        {
          backupUserData = (Dictionary<string, object>) return_data["get_social_login_user_data"];
          _loginWindow.SetActive(false);
          _overwriteWindow.SetActive(true);

        }
        else
        {
          _loginWindow.SetActive(false);
          _errorWindow_text.SetText(SNSLoginUIText.MSG_invalidSNSID);
          _errorWindow.SetActive(true);
        }
        return;
      }

      public void SocialTakeOverErrorAction(HttpRequest2 a_http)
      {
        // Releases the FadeManager request state and the indicator before showing the generic link
        // failure message.
        SingletonMonoBehaviour2<FadeManager>.Instance.SetRequestEnd();
        GameLib.GameMgr.GetInstance().EndIndicatorPanel();
        _loginWindow.SetActive(false);
        _errorWindow_text.SetText(SNSLoginUIText.MSG_fail);
        _errorWindow.SetActive(true);
      }


    /// <summary>
    /// Unlike the social path, a match is applied straight away with no overwrite prompt, and the
    /// fields are cleared.
    /// </summary>
    public void TakeOverSearchSuccessAction(HttpRequest2 a_http)
    {
      //UIイベント再開
      SingletonMonoBehaviour2<FadeManager>.Instance.SetRequestEnd();

      Dictionary<string, object> return_data = a_http.GetReturnData();

      if (return_data.ContainsKey("get_take_over_user_data"))
      {
        UserData.SetUserData_fromMetaData(return_data["get_take_over_user_data"]);
        _input_pass = string.Empty;
        _input_id = string.Empty;
        _take_input = false;
        _takeover_input.SetActive(false);

        _takeover_input_success_serihu.SetText(SNSLoginUIText.MSG_successMsg);
        _takeover_input_success.SetActive(true);
        UserData.SetReadConstitutionFlag(true);
      }
      else
      {
        _take_input = false;
        _takeover_input.SetActive(false);
        _input_pass = string.Empty;
        _input_id = string.Empty;
        _takeover_error_serihu.SetText(SNSLoginUIText.MSG_invalidIDPW);
        _takeover_input_error.SetActive(true);
      }
    }

    /// <summary>
    /// Uses SetRequestCancel instead of SetRequestEnd, and reports a request failure with the same
    /// invalid id/password message as a wrong credential.
    /// </summary>
    public void TakeOverSearchErrorAction(HttpRequest2 a_http)
    {
      SingletonMonoBehaviour2<FadeManager>.Instance.SetRequestCancel();
      //cancel

      _take_input = true;
      _takeover_input.SetActive(false);
      _input_pass = string.Empty;
      _input_id = string.Empty;
      _takeover_error_serihu.SetText(SNSLoginUIText.MSG_invalidIDPW);
      _takeover_input_error.SetActive(true);
    }

    /// <summary>
    /// Webドメイン取得後に引き継ぎコード送信URL作成
    /// </summary>
    IEnumerator ExeTakeover(string a_set_id,string a_set_pass, string a_takeover_key)
    {
      // Same domain wait as OpenLoginMenuWindow, so chkTakeOver only runs once the server domains
      // are known.
      if( Common.web_domain == null || Common.asset_domain == null ){
        yield return GameMgr.GetInstance().GetSystemMonobehaviour().StartCoroutine( GameMgr.GetInstance().GetDomainCoroutine() );
      }
      StdTitle.chkTakeOver(a_set_id,a_set_pass,a_takeover_key);
    }

    private void OnGUI() 
    {
      // OnGUI can run several times a frame; the fields exist only while _take_input is true.
      if(_take_input)
      {
          // 入力するメソッドのスタイル設定
          TouchScreenKeyboard.hideInput = false;

          // 入力されたデータを表示するメソッドのスタイル設定
          GUIStyle gustyle_Label = new GUIStyle();
          // The base size of 36 is scaled by GUIScaler; for example, a rate of 0.5 gives 18.
          gustyle_Label.fontSize = (int)(36.0f * SingletonMonoBehaviour<GUIScaler>.Instance.GetScaleRate());
          gustyle_Label.normal.textColor = Color.white;
          gustyle_Label.alignment = TextAnchor.MiddleCenter;

          if(_font != null)
          {
            gustyle_Label.font = _font;
          }

          // The rects are laid out in reference coordinates and converted by GUIScaler. The id row
          // sits at y 243 and the password row at y 357, with the same x and size.
          Rect _edit1Rect = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(155f, 243, 525, 50f);
          // Each frame's text is capped at 12 characters and passed through SetNoLineBreakString
          // before it is stored.
          _input_id = GUI.TextField(_edit1Rect, _input_id, 12, gustyle_Label);
          _input_id = SingletonMonoBehaviour<GUIScaler>.Instance.SetNoLineBreakString( _input_id );


          Rect _edit2Rect = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect(155f, 357, 525, 50f);
          _input_pass = GUI.TextField(_edit2Rect, _input_pass, 12, gustyle_Label);
          _input_pass = SingletonMonoBehaviour<GUIScaler>.Instance.SetNoLineBreakString( _input_pass );
      }
    }
  }
}
