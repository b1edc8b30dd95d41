/*
 * Holds fixed text for the account-link login windows as compile-time constants: titles, the
 * overwrite warning, link status, and the failure messages for each provider and for a wrong id or
 * password.
 */
using UnityEngine;
using UnityEngine.UI;

public class SNSLoginUIText
{
  public const string MSG_title = "載入遊戲";
  public const string MSG_inGameTitle = "帳號連接";
  public const string MSG_notice = "請選擇需要綁定的平台";
  public const string MSG_middle = "已登入帳號\n是否繼續使用？";
  public const string MSG_bottom = "※ 繼續使用時，目前數據會被全部刪除";
  public const string MSG_isLogin = "已連接";
  public const string MSG_isNotLogin = "無法連接";
  public const string MSG_successMsg = "已完成帳號連接";
  public const string MSG_connectError = "帳號信息未正常獲取";
  public const string MSG_inputSNSID = "已登入帳號";
  public const string MSG_googleFail = "Google Play登入失敗";
  public const string MSG_iosFail = "Game Center登入失敗";
  public const string MSG_fbFail = "Face Book登入失敗";
  public const string MSG_fail = "帳號連接失敗";
  public const string MSG_invalidIDPW = "帳號或密碼錯誤";
  public const string MSG_invalidSNSID = "未登入的社區帳號";
}
