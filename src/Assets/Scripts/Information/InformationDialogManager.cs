/*
 * A dialog form of the information screen, built by CreateInformationDialog, which instantiates
 * the prefab and then calls Init. Init records that information was seen, shows the list panel and
 * starts GetInfoList, which fetches titles from the server and spawns one InfoDialogButtonAction
 * per entry. changeInformationView with a nonzero view switches to the detail panel and runs
 * GetInfoDialogDetail. That coroutine fetches the detail rows, and GetInfoDialogDetailSuccess
 * builds a text row and an image row for each entry. The selected id and title live in
 * StdInformation's static fields, which Update reads every frame to refresh the title label.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using OwnerRoom;

public class InformationDialogManager : MonoBehaviour {
    [SerializeField]
    private GameObject _list_obj;
    [SerializeField]
    private GameObject _detail_obj;
    [SerializeField]
    private ButtonAction _go_list_btn;
    [SerializeField]
    private ButtonAction _button_close;
    [SerializeField]
    private ConfirmBase _obj;
    [SerializeField]
    private GameObject _list_obj_list_parent;
    [SerializeField]
    public ScrollControlListCamera _list_camera;
    [SerializeField]
    private ScrollControlList _list_scroll_list;
    [SerializeField]
    private TextUnit _info_title;
    [SerializeField]
    private GameObject _detail_obj_list_parent;
    [SerializeField]
    public ScrollControlListCamera _detail_camera;
    [SerializeField]
    private ScrollControl _detail_scroll;
    [SerializeField]
    private ScrollControlList _detail_scroll_list;
    [SerializeField]
    private ButtonAction _button_codeInput;
    [SerializeField]
    private CodeInputDialog _dialog_codeInput;

    /// <summary>
    /// Parsed server rows. Each fetch replaces the list, and buttons and detail rows are built from
    /// it.
    /// </summary>
    private List<Information.StdInformation.InfoListData> infolist;
    private List<Information.StdInformation.InfoDetailData> detaillist;

    private int _select_id;
    private string _select_title;

    /// <summary>
    /// This field is static, so every dialog instance shares one loader. Each fetch creates a new
    /// loader before it adds its request.
    /// </summary>
    private static HttpLoader _http_loader;


    /// <summary>
    /// Turns off the confirm frame, clears the owner room view flag that Init set, and destroys the
    /// whole dialog object. Nothing on this instance should run after this call.
    /// </summary>
    public void closeWindow()
    {
        _obj.Off();
        OwnerRoomInfoListData.setViewFlg(false);

        Destroy(gameObject);
    }

    /// <summary>
    /// Runs once, right after the prefab is instantiated. It writes the seen state, builds the list
    /// and wires the close and back-to-list buttons.
    /// </summary>
    public void Init()
    {
        _obj.gameObject.SetActive(true);

        // 表示したらお知らせが出ないようにする
        System.DateTime now = TimeManager.GetNowDateTime(false);
        Singleton<UserInfo>.GetInstance().LastSawInformationTime = now;
        Singleton<UserInfo>.GetInstance().InformationNum = 0;
        UserData.setViewInfoDatetime(now);

        // ボーナスガチャのためのbootTime更新
        string toDay = TimeManager.GetNowTime("yyyyMMdd");
        UserData.setBootTime(toDay);

        dialogInit();

        OwnerRoomInfoListData.setViewFlg(true);

        // The code-input dialog is hidden, and its button is turned off both as a ButtonAction and
        // as a GameObject.
        _dialog_codeInput.HideCodeInputDialog();
        _button_codeInput.SetActive(false);
        _button_codeInput.gameObject.SetActive(false);
        //最後に初期化

        _obj.On();


        _button_close.AddActionFunction(() =>
        {
            closeWindow();
        });

        _go_list_btn.SetActionFunction(() =>
        {
            // Returns to the list. The empty title leaves the selection cleared to id 0 and a null
            // title.
            changeInformationView(0, 0, string.Empty);
        });


    }

    void dialogInit()
    {
        _list_obj.SetActive(true);
        _detail_obj.SetActive(false);

        getInformationList();
    }

    /// <summary>
    /// _view 0 shows the list panel, and any other value shows the detail panel and fetches its
    /// rows. The selection is reset first and set again only when _title is non-empty. The detail
    /// branch then always sets it. For example, (1, 7, "") fetches detail for id 7 and leaves the
    /// title as "", which Update ignores.
    /// </summary>
    public void changeInformationView(int _view = 0, int _id = 0, string _title="")
    {
        // The detail camera goes back to the top on every view change.
        _detail_camera.gameObject.GetComponent<TransUnit2D>().SetPosY(0);
	    Information.StdInformation._select_id=0;
		Information.StdInformation._select_title=null;
	    
	    if(_title!=string.Empty)
	    {
	        Information.StdInformation._select_id = _id;
		    Information.StdInformation._select_title = _title;
		    _info_title.SetText2(_title, 25);
	    }

        if (_view==0)
        {
            _list_obj.SetActive(true);
            _detail_obj.SetActive(false);
        }
        else
        {
            _list_obj.SetActive(false);
            _detail_obj.SetActive(true);
            Information.StdInformation._select_id = _id;
            Information.StdInformation._select_title = _title;

            getInformationDetail();
        }
    }

    void getInformationList()
    {
        // The coroutine is started by name on this dialog. Destroying the dialog in closeWindow
        // therefore also stops it.
        StartCoroutine("GetInfoList");
    }



    /// <summary>
    /// First empties the list count and hides the bar during loading. Then it asks the server for
    /// the list for this platform, waits until the loader finishes, builds one button per entry and
    /// rescales the bar.
    /// </summary>
    public IEnumerator GetInfoList()
    {
        _list_scroll_list.SetNum(0);
        _list_scroll_list.SetCamera(_list_camera);
        ScrollControlListBar bar = _list_scroll_list.GetBar();
        if (bar != null)
        {
            bar.SetBarActive(false);
        }

        // The platform enum is sent as its integer in string form, so a value of 2 is sent as "2".
        int platform = (int)Common.GetPlatformType();
        string a_platform = platform.ToString();

        _http_loader = new HttpLoader();
        _http_loader.Startup();
        _http_loader.AddRequest("information_list", Common.GetWebServerURL("web/information/get_info_list.php"), new Dictionary<string, object> { { "platform", a_platform } }, HttpRequest2.SIMPLE_MODE.NONE, true);
        _http_loader.StartRequest();


        // yield return 0 waits one frame between checks.
        while (!_http_loader.IsCmpAll())
        {
            yield return 0;
        }

        Dictionary<string, object> result_data = _http_loader.GetResponceData("information_list");

        foreach (string key in result_data.Keys)
        {
            Debug.Log("result_data[" + key + "] = " + result_data[key]);
        }

        // If info_list_data is missing or null, infolist keeps its old value and no buttons are
        // built. The bar is still rescaled.
        if (result_data.ContainsKey("info_list_data") && result_data["info_list_data"] != null)
        {
            Dictionary<string, object> j_data = (Dictionary<string, object>)(result_data["info_list_data"]);
            List<Information.StdInformation.InfoListData> ret_list = new List<Information.StdInformation.InfoListData>();

            // Each value in the returned dictionary is one entry, and the keys are ignored.
            // Buttons follow the dictionary's enumeration order, with no sort.
            foreach (Dictionary<string, object> info_data in j_data.Values)
            {
                Information.StdInformation.InfoListData info_list = new Information.StdInformation.InfoListData();
                info_list._id = System.Convert.ToInt32(info_data["id"]);
                info_list._title = (string)info_data["title"];
                ret_list.Add(info_list);
            }

            infolist = ret_list;
            
            int row_num = 0;
			int cnk_cnt = 0;
			for(int i=0; i<infolist.Count; i++)
			{
				GameObject info_title =
		            GameObject.Instantiate(Resources.Load("Prefabs/InformationList/dialoglistinfobutton")) as GameObject;
		
			    // The slot comes from GetNum, read before AddNum adds this button, so these two
			    // calls must stay in this order.
			    _list_scroll_list.SetObjectParam(ref info_title, _list_scroll_list.GetNum());
			    Information.InfoDialogButtonAction button = info_title.GetComponent<Information.InfoDialogButtonAction>();
			    button.Init(infolist[i]._id, infolist[i]._title);
			    // Each button passes drags on to the list camera and keeps a reference back to
			    // this dialog.
			    button._scroll_list_camera = _list_camera; 
                button._info_dialog = this;
                row_num++;

			    cnk_cnt++;
			    _list_scroll_list.AddNum(info_title.gameObject, -1.0f, -1.0f);
			}

            // The list is laid out once, after every button has been added.
            _list_scroll_list.UpdateObject();
	    
        }

        if (bar != null)
        {
            bar.SetScale();
        }
    }


    /// <summary>
    /// The coroutine runs on the game manager's system MonoBehaviour, not on this dialog. It keeps
    /// running even if the dialog is disabled or destroyed during the request.
    /// </summary>
    void getInformationDetail()
    {
        GameLib.GameMgr.GetInstance().GetSystemMonobehaviour().StartCoroutine(GetInfoDialogDetail(Information.StdInformation._select_id));
    }

    /// <summary>
    /// Clears the old rows, resets the count and the camera, and then posts the id under the key
    /// "title". Whatever the loader returns is passed on to GetInfoDialogDetailSuccess.
    /// </summary>
    private IEnumerator GetInfoDialogDetail(int a_id)
    {
        _detail_scroll_list.RemoveObjectList();
        _detail_scroll_list.SetNum(0);
        ScrollControlListBar bar = _detail_scroll_list.GetBar();
        if (bar != null)
        {
            bar.SetScale();
        }

        //リストの位置（カメラ）を戻す
        _detail_camera.gameObject.GetComponent<TransUnit2D>().SetPosY(0);

        _http_loader = new HttpLoader();
        _http_loader.Startup();
        _http_loader.AddRequest("get_info_detail", Common.GetWebServerURL("web/information/get_info_detail.php"), new Dictionary<string, object> { { "title", a_id } }, HttpRequest2.SIMPLE_MODE.NONE, true);
        _http_loader.StartRequest();

        while (!_http_loader.IsCmpAll())
        {
            yield return 0;
        }

        GetInfoDialogDetailSuccess(_http_loader.GetResponceData("get_info_detail"));
        yield return 0;
    }

    /// <summary>
    /// Parses the detail rows. For each entry it adds a text row if _detail has content and an
    /// image row if _img has content. It then lays out the list, shows the detail panel and
    /// rescales the bar. Layout and panel switching run even when nothing was parsed, so an empty
    /// response shows an empty detail panel.
    /// </summary>
    private void GetInfoDialogDetailSuccess(Dictionary<string, object> result_data)
    {
        detaillist = new List<Information.StdInformation.InfoDetailData>();

        _detail_scroll_list.SetNum(0);
        //リストの位置（カメラ）を戻す
        _detail_camera.gameObject.GetComponent<TransUnit2D>().SetPosY(0);
        foreach (string key in result_data.Keys)
        {
            Debug.Log("result_data[" + key + "] = " + result_data[key]);
        }
        if (result_data.ContainsKey("info_detail_data") && result_data["info_detail_data"] != null)
        {
            Dictionary<string, object> jData = (Dictionary<string, object>)(result_data["info_detail_data"]);

            List<Information.StdInformation.InfoDetailData> tmp_list = new List<Information.StdInformation.InfoDetailData>();


           

            foreach (Dictionary<string, object> cat_data in jData.Values)
            {
                Information.StdInformation.InfoDetailData target = new Information.StdInformation.InfoDetailData();
                target._id   = System.Convert.ToInt32(cat_data["id"]);
                // These are direct indexer reads, so every row must carry id, detail, img, color,
                // transition and outside_flg. A missing key throws KeyNotFoundException.
                target._detail = (string)cat_data["detail"];                
                target._img = (string)cat_data["img"];                
                target._color = (string)cat_data["color"];
                target._transition = (string)cat_data["transition"];
                target._outside_flg = System.Convert.ToInt32(cat_data["outside_flg"]);
                tmp_list.Add(target);
            }

            detaillist = tmp_list;

            int row_num = 0;

            for (int j = 0; j < detaillist.Count; j++)
            {
                GameObject banner;
                // A text row needs _detail to be non-null, non-empty and not a single space.
                if (detaillist[j]._detail != null)
                {
                    if (detaillist[j]._detail != string.Empty)
                    {
                        if (detaillist[j]._detail != " ")
                        {
                            banner = GameObject.Instantiate(Resources.Load("Prefabs/InformationDetail/dialogdetailtext")) as GameObject;
                            InformationDetail.InformationDetailList texts = banner.GetComponent<InformationDetail.InformationDetailList>();
                            texts._detail = detaillist[j]._detail;
                            texts._color = detaillist[j]._color;
                            texts._transition = detaillist[j]._transition;
                            texts._outside_flg = detaillist[j]._outside_flg;
                            banner.transform.parent = this._detail_obj_list_parent.transform;
                            // The starting y is (row_num - 1) * -0.23, so row_num 0 gives 0.23 and
                            // row_num 2 gives -0.23.
                            banner.transform.localPosition = new Vector3(-1.41f, (row_num - 1) * -0.23f, -0.5f);
                            
                            // If there is no transition, the row's button gets _invalid_flg. The
                            // "text" child, which is the object that holds the BoxCollider2D, is
                            // then deactivated.
                            if (detaillist[j]._transition != null && detaillist[j]._transition != string.Empty)
                            {
                                //そのまま
                            }
                            else
                            {
                                texts._detail_banner_s._invalid_flg = true;

                                GameObject button_texts = Common.GetFindGameObj(banner, "text");
                                button_texts.GetComponent<BoxCollider2D>().gameObject.SetActive(false);
                            }

                            Common.SetLayer(banner, "ConfirmList");
                            _detail_scroll_list.AddNum(banner.gameObject, -1.0f, -1.0f);

                        }

                    }
                }

                if (detaillist[j]._img != null)
                {
                    if (detaillist[j]._img != string.Empty)
                    {
                        if (detaillist[j]._img != " ")
                        {

                            // An image row uses the detailbanner prefab when the transition is
                            // non-empty and not a single space. Otherwise it uses detailimg and
                            // sets _invalid_flg.
                            if (detaillist[j]._transition != null && detaillist[j]._transition != string.Empty && detaillist[j]._transition != " ")
                            {
                                banner = GameObject.Instantiate(Resources.Load("Prefabs/InformationDetail/detailbanner")) as GameObject;
                            }
                            else
                            {
                                banner = GameObject.Instantiate(Resources.Load("Prefabs/InformationDetail/detailimg")) as GameObject;
                            }

                            InformationDetail.InformationDetailList texts2 = banner.GetComponent<InformationDetail.InformationDetailList>();
                            if (detaillist[j]._transition != null && detaillist[j]._transition != string.Empty && detaillist[j]._transition != " ")
                            {
                                texts2._transition = detaillist[j]._transition;
                            }
                            else
                            { 
                                texts2._detail_banner_s._invalid_flg = true; 
                            }
                            // _outside_flg is passed along so that InformationDetailList can
                            // choose between a scene load and a URL.
                            texts2._img = detaillist[j]._img;
                            texts2._outside_flg = detaillist[j]._outside_flg;

                            banner.transform.parent = this._detail_obj_list_parent.transform;
                            banner.transform.localPosition = new Vector3(-1.41f, (row_num - 1) * -0.23f, -0.5f);

                            Common.SetLayer(banner, "ConfirmList");
                            _detail_scroll_list.AddNum(banner.gameObject, -1.0f, -1.0f);
                            // An image adds two row steps on top of the two that every entry adds.
                            row_num += 2;
                        }
                    }
                }

                // Every entry advances row_num by 2, even if it adds nothing. For example, entry 0
                // with text only ends at 2. Entry 1 with text and image then places both at row 2
                // and ends at 6.
                row_num += 2;
            }
        }
        
        _detail_scroll_list.UpdateObject();

        _list_obj.SetActive(false);
        _detail_obj.SetActive(true);

        ScrollControlListBar bar = _detail_scroll_list.GetBar();
        if (bar != null)
        {
            bar.SetScale();
        }
    }

    public void GetInfoDialogDetailFail(HttpRequest2 a_http)
    {
    }

    void Update()
    {
	    // While a non-empty title is selected, the label is refreshed every frame. A null or empty
	    // title leaves the label as it was.
	    if(Information.StdInformation._select_title!=null && Information.StdInformation._select_title!=string.Empty)
	    {
		    _info_title.SetText2(Information.StdInformation._select_title, 25);
	    }
    }

    /// <summary>
    /// The static entry point loads the dialogInfomation prefab from Resources and calls Init on
    /// its manager.
    /// </summary>
    public static void CreateInformationDialog() {
        GameObject obj =
            GameObject.Instantiate(Resources.Load("Prefabs/OwnerRoom/dialogInfomation")) as GameObject;

        InformationDialogManager mgr = obj.GetComponent<InformationDialogManager>();

        mgr.Init();
    }

}
