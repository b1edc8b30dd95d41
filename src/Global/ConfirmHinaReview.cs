using UnityEngine;
using System.Collections;

public class ConfirmHinaReview : ConfirmBase
{
  public enum STAGE
  {
    NONE = -1,
    
    TOP = 0,
    REVIEW,
    FEEDBACK,
  }
  
  [SerializeField] [Header( "■トップ" )]
  private GameObject _obj_top;
  [SerializeField]
  private ButtonAction _button_top_to_review;
  [SerializeField]
  private ButtonAction _button_top_to_feedback;
  
  [SerializeField] [Header( "■レビュー" )]
  private GameObject _obj_review;
  [SerializeField]
  private ButtonAction _button_review_to_review;
  [SerializeField]
  private ButtonAction _button_review_to_close;
  
  [SerializeField] [Header( "■フィードバック" )]
  private GameObject _obj_feedback;
  [SerializeField]
  private ButtonAction _button_feedback_to_feedback;
  [SerializeField]
  private ButtonAction _button_feedback_to_close;
  
  private STAGE _stage = STAGE.NONE;
  
  
  private HttpLoader _http_loader = new HttpLoader();
  
  
  
  public void Init()
  {
    _button_top_to_review.SetDecisionState( ButtonAction.State.NONE );
    _button_top_to_review.SetActionFunction(()=>{
        SetStage( STAGE.REVIEW );
    });
    _button_top_to_feedback.SetDecisionState( ButtonAction.State.NONE );
    _button_top_to_feedback.SetActionFunction(()=>{
        SetStage( STAGE.FEEDBACK );
    });
    
    _button_review_to_review.SetDecisionState( ButtonAction.State.NONE );
    _button_review_to_review.SetActionFunction(()=>{
        Comp( 1 );
    });
    _button_review_to_close.SetDecisionState( ButtonAction.State.NONE );
    _button_review_to_close.SetActionFunction(()=>{
        Comp( 0 );
    });
    
    _button_feedback_to_feedback.SetDecisionState( ButtonAction.State.NONE );
    _button_feedback_to_feedback.SetActionFunction(()=>{
        Comp( 2 );
    });
    _button_feedback_to_close.SetDecisionState( ButtonAction.State.NONE );
    _button_feedback_to_close.SetActionFunction(()=>{
        Comp( 0 );
    });
    
    
    Off();
  }
  
  public void Open()
  {
    SetStage( STAGE.TOP );
    
    On();
  }
  
  private void SetStage( STAGE a_stage )
  {
    _stage = a_stage;
    switch( _stage )
    {
    case STAGE.TOP:
      _obj_top.SetActive( true );
      _obj_review.SetActive( false );
      _obj_feedback.SetActive( false );
      break;
    case STAGE.REVIEW:
      _obj_top.SetActive( false );
      _obj_review.SetActive( true );
      _obj_feedback.SetActive( false );
      break;
    case STAGE.FEEDBACK:
      _obj_top.SetActive( false );
      _obj_review.SetActive( false );
      _obj_feedback.SetActive( true );
      break;
    }
  }
  
  private void Comp( int a_to_action )
  {
    StartCoroutine( CompCoroutine( a_to_action ) );
  }
  
  private IEnumerator CompCoroutine( int a_to_action )
  {
    GameLib.GameMgr.GetInstance().StartIndicatorPanel( 0.5f );
    
    _http_loader.Startup();
    _http_loader.AddRequest( "exe_review", Common.GetWebServerURL( "web/ownerroom/exe_review.php" ), new System.Collections.Generic.Dictionary<string, object>(), HttpRequest2.SIMPLE_MODE.NONE, true );
    _http_loader.StartRequest();
    
    while( !_http_loader.IsCmpAll() ) yield return 0;
    
    GameLib.GameMgr.GetInstance().EndIndicatorPanel();
    
    UserInfo user_info = Singleton<UserInfo>.GetInstance();
    user_info.ReviewFlg = 0;
    
    Off();
    
    if( a_to_action == 1 )
    {
      //---- 外部サイトを開く ----
#if UNITY_IOS
      string url = "itms-apps://apps.example/app/venus";
#elif UNITY_ANDROID
      string url = "market://details?id=com.example.venus.aos";
#else
      string url = "";
#endif
        
      Application.OpenURL( url );
      //---- 外部サイトを開く ----
    }
    else if( a_to_action == 2 )
    {
      //---- 外部サイトを開く ----
      string contact_url = "web/contact/contact_input.php";
      string id = UserData.GetUserId().ToString();
      string url = Common.GetWebPageServerURL( contact_url );
      
      string platform = ((int)Common.GetPlatformType()).ToString();
      url = Common.AddURLGetQuery( url, "c_type=2" );//レビュー用
      url = Common.AddURLGetQuery( url, "id=" + id );
      url = Common.AddURLGetQuery( url, "platform=" + WWW.EscapeURL(platform) );
      url = Common.AddURLGetQuery( url, "version=" + Common.GetBinVersion() );
      Application.OpenURL( url );
      //---- 外部サイトを開く ----
    }
  }
  
  
  // Use this for initialization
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
