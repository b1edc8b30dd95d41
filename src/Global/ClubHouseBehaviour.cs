/*==========================================================================*/
/*!
  @file ClubHouseBehaviour.cs
 */
/*==========================================================================*/
using System;
using UnityEngine;
using GameLib;
using Paging;
/*==========================================================================*/
/*!
  クラブハウスの動作クラス
 */
/*==========================================================================*/
public class ClubHouseBehaviour : MonoBehaviour, PagingElementCallBackInterface
{
  /// <summary>
  /// Button whose object is shown when the status callback fires and hidden on zoom; its renderer
  /// is also switched on and off with the paging in OnAnimationEnd.
  /// </summary>
  [SerializeField]
  private ButtonAction _btnOwnerRoom;


  /// <summary>
  /// Character status component. Every method here that uses it checks it first, so this behaviour
  /// still runs when it is not assigned.
  /// </summary>
  [SerializeField]
  private Chara.CharaStatus _chara_status;

  private ButtonAction _btnDress;
  private ButtonAction _btnChgSkill;
  private ButtonAction _btnPresent;
  private ButtonAction _btnScenario;
  private ButtonAction _btnCharaList;

  // Use this for initialization
  void Start ()
  {
    // Each button is wired only when its reference is set. Every action starts a fade scene load
    // with the same 0.2 and -0.2 timing arguments.
    if (_btnDress) {
      _btnDress.SetActionFunction (() => {
        SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel ( string.Empty, 0.2f, -0.2f );
      } );
    }
    if (_btnChgSkill) {
      _btnChgSkill.SetActionFunction (() => {
        SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel (string.Empty, 0.2f, -0.2f);
      } );
    }
    if (_btnPresent) {
      _btnPresent.SetActionFunction (() => {
        SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel ("present", 0.2f, -0.2f);
      } );
    }
    if (_btnScenario) {
      _btnScenario.SetActionFunction (() => {
        SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel ("scenario_select", 0.2f, -0.2f);
      } );
    }
    if (_btnCharaList) {
      _btnCharaList.SetActionFunction (() => {
        SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel ("chara_list", 0.2f, -0.2f);
      } );
    }

    // Routes the status and zoom callbacks of the character status into this class, so switching
    // its view toggles the owner room button.
    SetCallbackStatus ( () => {
      FuncCallbackStatus ();
    } );
    SetCallbackZoom ( () => {
      FuncCallbackZoom ();
    } );
  }
  
  // Update is called once per frame
  void Update ()
  {
  
  }


  public Chara.CharaStatus GetCharaStatus()
  {
    return _chara_status;
  }

  /// <summary>
  /// Init with the id must run before UpdateData. Does nothing when no status component is
  /// assigned.
  /// </summary>
  public void SetCharaData( int a_man_id )
  {
    if( _chara_status ){
      _chara_status.Init( a_man_id );
      _chara_status.UpdateData();
    }
  }

  //ステータスのコールバック設定
  public void SetCallbackStatus( Action a_action )
  {
    if( _chara_status ){
      _chara_status.SetCallbackStatus( a_action );
    }
  }
  //ズームのコールバック設定
  public void SetCallbackZoom( Action a_action )
  {
    if( _chara_status ){
      _chara_status.SetCallbackZoom( a_action );
    }
  }
  public void FuncCallbackStatus()
  {
    _btnOwnerRoom.gameObject.SetActive (true);
  }
  public void FuncCallbackZoom()
  {
    _btnOwnerRoom.gameObject.SetActive (false);
  }



  // ページングの遷移開始時に通知します
  public void OnAnimationStart(int beforePage,int afterPage)
  {
    // Arriving at page 1 activates the object as the transition begins. Leaving does not hide it
    // here, so it stays visible while the pages animate.
    if(afterPage == 1){ //chara1画面なら出す
      gameObject.SetActive(true);
    }
    else{
    }
  }
  
  // ページングの遷移終了時に通知します
  public void OnAnimationEnd(int beforePage,int afterPage)
  {
    // Sets the final state once the transition ends. For example, going from page 1 to page 2
    // leaves the object active at start, then deactivates it and turns off the owner room renderer
    // here.
    if(afterPage == 1){ //chara1画面なら出す
      gameObject.SetActive(true);
      _btnOwnerRoom.GetComponent<Renderer>().enabled = true;
    }
    else{
      gameObject.SetActive(false);
      _btnOwnerRoom.GetComponent<Renderer>().enabled = false;
    }
  }
}
