/*
 * Drives the information scene through the CommonManager hooks. InitScene loads the background
 * asset and starts GetDataFromServer. That coroutine fills the preset list buttons, creates one
 * banner per entry and queues each banner image with DataLoaderMgr. It waits for that loader and
 * then turns the loaded textures into sprites. IsStartSceneOK holds the scene until the loader,
 * the asset and _isLoadEnd are all ready, and UpdateAfter lights the page icon of the first active
 * banner every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Information
{
    using Paging;
    public class InformationManager : CommonManager
    {
        [SerializeField]
        private BannerManager _banner;
        [SerializeField]
        private ScrollControl _scrollcontrol;
        [SerializeField]
        private GameObject _obj_banner_parent;
        [SerializeField]
        private ButtonAction _button_list;
        [SerializeField]
        private ScrollControl _banner_camera;
        [SerializeField]
        private InformationList _info_list;
        [SerializeField]
        protected Paging.UtilPagingIcons _pageIconBase;
        /// <summary>
        /// Set by GetBannerSuccess and again at the end of GetDataFromServer. Because
        /// GetBannerSuccess already sets it, the scene can start before setupBannerList has applied
        /// the sprites.
        /// </summary>
        private bool _isLoadEnd = false;
        private List<StdInformation.InfoBannerData> _bannerlist;
        private List<StdInformation.InfoListData> _informarionDataList;
        /// <summary>
        /// Banner objects in creation order. Index i matches _bannerlist[i] and page icon i.
        /// </summary>
        private List<GameObject> _banner_object_list = new List<GameObject>();

        public override void Init()
        {
            SingletonMonoBehaviour2<FadeManager>.Instance.ResetBack();
        }

        public override void InitScene()
        {

            LoadBGAsset("Information");
            StartCoroutine(GetDataFromServer());
        }

        public override bool IsStartSceneOK()
        {
            bool ret1 = Singleton<DataLoaderMgr>.GetInstance().isLoadingEnd();
            bool ret2 = Singleton<GameLib.GameAssetMgr>.GetInstance().IsEndLoadAsset("Information");
            if (ret1 && ret2 && _isLoadEnd)
            {
                return true;
            }

            return false;
        }

        public override void DestoryScene()
        {
            GameLib.GameAssetMgr assetmgr = Singleton<GameLib.GameAssetMgr>.GetInstance();
            assetmgr.ReleaseAsset("Information", false);
        }

        public override void StartScene()
        {

            // Marks information as seen at the moment the scene starts.
            Singleton<UserInfo>.GetInstance().LastSawInformationTime = TimeManager.GetNowDateTime(false);

            SetupBG();

            _button_list.SetActionFunction(() =>
            {
                SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel("information_list", 0.2f, -0.2f);
            });
        }

		public IEnumerator GetDataFromServer()
		{
	            HttpLoader http_loader;
	            http_loader = new HttpLoader();
	            http_loader.Startup();
	
	            // No parameters are sent, unlike the dialog, which sends the platform. One
	            // response carries both the list and the banner data.
	            http_loader.AddRequest(
	                "php1",
	                Common.GetWebServerURL("web/information/get_info_list.php"),
	                null,
	                HttpRequest2.SIMPLE_MODE.NONE,
	                true);
	
	            http_loader.StartRequest();
	
	
	            while (!http_loader.IsCmpAll())
	            {
	                yield return 0;
	            }
	
	            Dictionary<string, object> ret_data = http_loader.GetResponceData("php1");
	            // Both info_list_data and banner_data are read with direct indexers and casts, so
	            // the response must contain both keys.
	            Dictionary<string, object> infoListData = (Dictionary<string, object>)(ret_data["info_list_data"]);
	            GetInfoSuccess(infoListData);
	            
	            yield return 0;
	            
	            Dictionary<string, object> bannerDataList = (Dictionary<string, object>)(ret_data["banner_data"]);
	            GetBannerSuccess(bannerDataList);

	            yield return 0;
	            
	            // Waits until DataLoaderMgr reports that loading has ended. setupBannerList then
	            // reads the textures that onEndLoadImg stored.
	            while(true)
	            {
	                bool is_load_info = Singleton<DataLoaderMgr>.GetInstance().isLoadingEnd();
	                if (is_load_info == true)
	                {
	                    break;
	                }
					
	                yield return 0;
	            }

				setupBannerList();
				
				_isLoadEnd = true;
        }
        
	    /// <summary>
	    /// Sorts the entries by descending id and writes them into the preset buttons in that
	    /// order. Entries beyond the button count are dropped, and unused buttons are not activated
	    /// here.
	    /// </summary>
	    public void GetInfoSuccess(Dictionary<string, object> result_data)
        {
	        List<StdInformation.InfoListData> tmp_list = new List<StdInformation.InfoListData>();
	        foreach (Dictionary<string, object> cat_data in result_data.Values)
            {
	            StdInformation.InfoListData target = new StdInformation.InfoListData();
                target._id = System.Convert.ToInt32(cat_data["id"]);
                target._title = (string)cat_data["title"];
                tmp_list.Add(target);
            }
            
            // Descending by id, so ids 3, 9, 5 become 9, 5, 3.
            tmp_list.Sort((a, b) => { return b._id - a._id; });

		    _informarionDataList = tmp_list;

			int row_num = 0;
			// The loop stops at the shorter of the two lists. For example, 12 entries and 10
			// buttons fill all 10 buttons.
			for(int i=0; i < tmp_list.Count && i < _info_list._list.Count; i++)
			{
			    _info_list._list[i].SetActive(true);
   		        Information.InformationButtonAction button = _info_list._list[i].GetComponent<Information.InformationButtonAction>();
			    button._id = _informarionDataList[i]._id;
				button._title = _informarionDataList[i]._title;
				row_num ++;
			}
			
        
        
        
        }

        public override void AwakeAfter()
        {
        }

        public override void StartAfter()
        {


        }

        /// <summary>
        /// Takes the first active banner as the current one. If none is active, _now_banner keeps
        /// its last value.
        /// </summary>
        public override void UpdateAfter()
        {
            for (int i = 0; i < _banner_object_list.Count; i++)
            {
                var obj = _banner_object_list[i];
                if (obj.activeSelf == true)
                {
                    StdInformation._now_banner = i;
                    break;
                }
            }
            _pageIconBase.SetIconOn(StdInformation._now_banner);
        }

        /// <summary>
        /// Banner rotation starts and stops with this component's enabled state.
        /// </summary>
        void OnEnable()
        {
            _banner.StartBanner();
        }

        void OnDisable()
        {
            _banner.StopBanner();
        }

        /// <summary>
        /// Builds the data-server image URL and the transition for each entry. It then creates one
        /// banner object per entry under the banner parent, registers it with the banner camera and
        /// queues its image load. Finally it sets up the page icons.
        /// </summary>
        public void GetBannerSuccess(Dictionary<string, object> banner_data)
        {
            var bannerList = new List<StdInformation.InfoBannerData>();
            foreach (var value in banner_data.Values)
            {
                var jData = (Dictionary<string, object>)(value);
                var banner = new StdInformation.InfoBannerData();
                // img_id is zero-padded to four digits. For example, 7 gives
                // banner/523x152/0007.png, resolved under cmn/.
                var url_id = string.Format("banner/523x152/{0:D4}.png", System.Convert.ToInt32(jData["img_id"]));
                string url = Common.GetDataServerURL(url_id, "cmn/");
                banner._url = url;
                banner._transition = (string)jData["transition"];
                bannerList.Add(banner);
            }

            _bannerlist = bannerList;

            for (int i = 0; i < _bannerlist.Count; i++)
            {
                GameObject banner =
                (Instantiate(Resources.Load("Prefabs/Information/infobanner")) as GameObject);

                _banner_object_list.Add(banner);

                Common.SetLayer(banner, "Interface");
                banner.transform.parent = _obj_banner_parent.transform;
                // Banners sit 4.45 apart, starting at x = 4.45. Index 0 is at 4.45 and index 2 at
                // 13.35.
                banner.transform.localPosition = new Vector3((i + 1) * 4.45f, 0, -0.7f);

                InformationBannerAction list = banner.GetComponent<InformationBannerAction>();
                if (!string.IsNullOrEmpty(_bannerlist[i]._transition))
                {
                    list._banner_camera = _banner_camera;
                    list._transition = _bannerlist[i]._transition;
                    if (_bannerlist[i]._transition.IndexOf("scene://") == 0)
                    {
                        string transition_name = _bannerlist[i]._transition.Replace("scene://", string.Empty);
                        list._transition = transition_name;
                        list._outside_flg = 0;
                    }
                    else if (_bannerlist[i]._transition.IndexOf("http") == 0)
                    {
                        list._transition = _bannerlist[i]._transition;
                        list._outside_flg = 1;
                    }
                }
                else
                {
                    // With no transition, the banner is still added to the camera, but with
                    // _invalid_flg set and _color_flg cleared.
                    list._banner_camera = _banner_camera;
                    list._invalid_flg = true;
                    list._color_flg = false;
                }
                // The banner's data object is passed as the callback parameter, so onEndLoadImg
                // writes the texture back into that same entry.
                Singleton<DataLoaderMgr>.GetInstance().requestLoad(1, _bannerlist[i]._url, _bannerlist[i], onEndLoadImg);
                _banner_camera.Add(banner, false);
            }
            _pageIconBase.Setup(_bannerlist.Count);
            _pageIconBase.SetIconOn(0);
            StdInformation._now_banner = 0;

            _isLoadEnd = true;

        }

        /// <summary>
        /// A failed load leaves _tex null, and setupBannerList skips that banner.
        /// </summary>
        private void onEndLoadImg(bool isSuccess, int type, string url, System.Object loadingData, object cbParam)
        {
            if (isSuccess)
            {
                var banner = cbParam as StdInformation.InfoBannerData;
                Texture texture = loadingData as Texture;
                banner._tex = texture;
            }
        }
        private void setupBannerList()
        {
            for (int i = 0; i < _banner_object_list.Count; i++)
            {
                var b_image = _banner_object_list[i].GetComponent<SpriteRenderer>();
                var tex = (Texture2D)_bannerlist[i]._tex;
                if (tex == null)
                {
                    continue;
                }
                // The sprite covers the whole texture and has a centred pivot.
                Sprite new_sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                b_image.sprite = new_sprite;
            }
        }

        public void GetInfoFail(HttpRequest2 a_http)
        {
        }
    }
}
