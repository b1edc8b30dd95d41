/*==========================================================================*/
/*!
  @file OtherMenuManager.cs
 */
/*==========================================================================*/
using UnityEngine;
using GameLib;

namespace Other{
	/*==========================================================================*/
	/*!
	  その他画面管理クラス
	 */
	/*==========================================================================*/
	public class OtherMenuManager : CommonManager
	{
	  /// <summary>
	  /// Optional. StartBefore uses it only when it is set and its object is active.
	  /// </summary>
	  [SerializeField]
	  private ScrollControl _scroll;

    [SerializeField]
    private ButtonAction _contact;

    /// <summary>
    /// Wires the contact button to open the external contact form with c_type=0, the user id, the
    /// platform and the binary version as query parameters; the review dialog builds the same query
    /// with c_type=2.
    /// </summary>
    public override void AwakeAfter()
    {
      _contact.SetActionFunction(()=>{
          _contact.OnMouseExit();
          string id = UserData.GetUserId().ToString();
          string url = Common.GetWebPageServerURL( "web/contact/contact_input.php" );

          // The platform is sent as the numeric value of the platform enum, not its name.
          string platform = ((int)Common.GetPlatformType()).ToString();
          url = Common.AddURLGetQuery( url, "c_type=0" );//ゲーム内要望で
          url = Common.AddURLGetQuery( url, "id=" + id );
          url = Common.AddURLGetQuery( url, "platform=" + WWW.EscapeURL(platform) );
          url = Common.AddURLGetQuery( url, "version=" + Common.GetBinVersion() );
          Application.OpenURL( url );
      });
    }

    /*--------------------------------------------------------------------------*/
    /*!
      フェードイン後処理

      @param なし
    */
    /*--------------------------------------------------------------------------*/		
    public override void StartBefore()
    {
      // Init(0, true) has to run before ScrollIn, so the list is reset before it animates in.
      if(_scroll != null && _scroll.gameObject.activeSelf){
        _scroll.Init(0,true);
        _scroll.ScrollIn(0.0f);
      }
    }
  }
}
