/*
 * Lets the player repeat a scout. Start reads the gacha data and multi flag stored in the
 * ScoutTempData singleton, registers ExeScout with the confirm dialog, and makes this object's
 * button open that dialog. ExeScout stores the chosen parameters on GameMgr, clears the cached
 * get_scout response, and loads a scout scene.
 */
using UnityEngine;
using GameLib;
using Gacha;

public class OneMoreTimeScout : MonoBehaviour
{
  private bool _isPressBtn = false;
  [SerializeField]
  private ConfirmGacha _confirm_gacha;

  private GachaData gachaData;
  private bool isMulti;

  public string GET_DATA_URL = Common.RequestDomain + "web/scout/get_scout.php";

  void Start () 
  {
    _confirm_gacha.Init(ExeScout);
    gachaData = Singleton<ScoutTempData>.GetInstance().data;
    isMulti = Singleton<ScoutTempData>.GetInstance().isMulti;
    GetComponent<ButtonAction>().SetActionFunction(()=>{
        _confirm_gacha.Open(gachaData,isMulti);
    });
  }

  public void ExeScout(int scout_id, int tryNum, int scoutNum, int needItemId, int needNum, bool isFree, bool isHina, int extraType)
  {
    // Only the first confirmation goes through; the flag is never reset here, so later calls are
    // ignored for this component's lifetime.
    if(_isPressBtn){return;}
    _isPressBtn = true;

    ScoutPlayData data = new ScoutPlayData();
    data._isFree = isFree;
    data._tryNum = tryNum;
    data._scoutNum = scoutNum;
    data._scout_id = scout_id;
    data._useItemId = needItemId;

    GameMgr tmp_game_mgr = GameMgr.GetInstance();
    tmp_game_mgr.ScoutPlayData = data;

    //Dataのキャッシュはここで削除する
    string get_gacha_url = GET_DATA_URL;
    Singleton<DataCache>.GetInstance().removeCache(get_gacha_url);
    // isHina takes precedence over extraType; any extraType other than 1 or 2 loads the production
    // scene.
    if(isHina)
    {
      SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel("scout_first", 0.2f, -0.2f);
    }
    else if(extraType == 1)
    { //城取りイベント用
      SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel("scout_shiratori", 0.2f, -0.2f);
    }
    else if(extraType == 2)
    { //希望の街用
      SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel("scout_vividTown", 0.2f, -0.2f);
    }
    else
    {
      SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel("scout_production", 0.2f, -0.2f);
    }
  }
}

public class ScoutTempData : Singleton<ScoutTempData>
{
  public GachaData data;
  public bool isMulti;
}
