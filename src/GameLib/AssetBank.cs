/*
 * Keeps one shared record per asset bundle name, counts how many callers hold it, and tags it with
 * category names so that groups can be polled, fetched and released together. Bundles arrive by
 * several routes: a prioritised download queue that runs at most MAX_DATA_NUM cache downloads at
 * once, a coroutine that reads a local file through HttpSimple and retries until it succeeds,
 * cache loads checked against hashes from a manifest that Setup must load first, and two
 * synchronous file loads. Each request registers its Node before loading starts, so a repeat
 * request for the same name, even mid-load, only raises the count. Releasing to zero unloads the
 * bundle, or, if it is still loading, the loader unloads it when the load completes. Failed cache
 * loads share one error panel and wait for its retry button, and a static boot routine copies and
 * loads a shader bundle once per run.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
namespace GameLib
{
    internal class AssetBank
    {
        /// <summary>
        /// Holds the arguments of one queued download until LoadReqCoroutine dequeues it and passes
        /// them to tmp_StartReq_DL1. _node is already in _node_list at that point, so duplicate
        /// requests made while this waits in the queue find it and only raise its count.
        /// </summary>
        class TmpReqObj
        {
            public MonoBehaviour _mono_behaviour;
            public string _url;
            public Node _node;
            public int _data_ver;

        }


        /// <summary>
        /// Load state of a Node: the request methods set LOADING when a coroutine will fill asset
        /// later, and CMP once asset has been assigned. StartReq_Wait and LoadAsyncLocal set CMP at
        /// once because they load synchronously.
        /// </summary>
        public enum NODE_STATUS
        {
            NONE = 0,
            LOADING,
            CMP,

        }

        /// <summary>
        /// One registered bundle. name is the lookup key for GetNode, ref_cnt counts requests minus
        /// releases, and category_name_list holds each category once. www is set only by the two
        /// cache-loading coroutines, which take the bundle from it.
        /// </summary>
        public class Node
        {
            public AssetBundle asset;
            public NODE_STATUS status;
            public string name;
            public WWW www;
            public int ref_cnt;

            public List<string> category_name_list = new List<string>();

            public bool IsCmp()
            {
                if (status == NODE_STATUS.CMP) return true;

                return false;
            }

            /// <summary>
            /// Linear exact match over the tag list. The empty string is a category like any other,
            /// so every request that passes no category shares the "" tag.
            /// </summary>
            public bool IsExistCategory(string category_name)
            {
                for(int i = 0;i< category_name_list.Count;i++)
                {
                    if (category_name_list[i] == category_name) return true;
                }

                return false;
                
            }

            public void AddCategoryName(string category_name)
            {
                if(!IsExistCategory(category_name))
                {
                    category_name_list.Add(category_name);
                }
            }

            /// <summary>
            /// List.Remove drops only the first match, but AddCategoryName never adds duplicates,
            /// so this clears the tag completely.
            /// </summary>
            public void SubCategoryName(string category_name)
            {
                if(IsExistCategory(category_name))
                {
                    category_name_list.Remove(category_name);
                }
            }

        }

        /// <summary>
        /// Seconds a single cache load may run before IsTimeOut stops the wait and the attempt
        /// counts as failed.
        /// </summary>
        const int TIMEOUT_SECOND = 10;

        //リストの最大
        const int MAX_DATA_NUM = 10;//ダウンロードする要素の最大数

        /// <summary>
        /// Shared by every failing cache-load coroutine. _isErrorDisp lets only the first failure
        /// open the error panel, and _isErrorWait holds all of them until _onClickRetryBtn clears
        /// both, so one retry press releases every waiting load.
        /// </summary>
        bool _isErrorDisp = false;
        bool _isErrorWait = false;

        /// <summary>
        /// These flags are static, so the boot copy and shader load run once per process however
        /// many AssetBank instances exist. _isBootInit is set before the coroutine starts;
        /// _isBootEnd is set only when it finishes.
        /// </summary>
        static bool _isBootEnd = false;
        static bool _isBootInit = false;

        /// <summary>
        /// Set by SetupSub after the manifest is stored; StartReq_LocalWithManifest relies on that
        /// manifest.
        /// </summary>
        public bool _isSetupEnd = false;

        /// <summary>
        /// Registry of every requested bundle, searched linearly by name, category or bundle. A
        /// node is added before its load begins and is removed by DeleteNode or dropped by
        /// DeleteAll.
        /// </summary>
        protected List<Node> _node_list = new List<Node>();

        public enum ManifestCategory
        {
            SSP,
        }


        /// <summary>
        /// Filled only by SetupSub. Indexing a category that is absent throws KeyNotFoundException,
        /// so StartReq_LocalWithManifest needs IsSetupEnd to be true first.
        /// </summary>
        private Dictionary<ManifestCategory, AssetBundleManifest> _manifestDict = new Dictionary<ManifestCategory, AssetBundleManifest>();


        /// <summary>
        /// The comparison is strict: an attempt that has run 10.5 s times out, while one at exactly
        /// 10 s waits another frame.
        /// </summary>
        private static bool IsTimeOut(System.DateTime baseTime)
        {
            System.DateTime now_time = TimeManager.GetNowDateTimeNoTimeOffs();
            if ((now_time - baseTime).TotalSeconds > TIMEOUT_SECOND)//10秒たったらタイムアウト
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Registers or reuses the node for asset_name. For a new node it queues the download
        /// instead of starting it, so at most MAX_DATA_NUM downloads run at once. An empty
        /// asset_name falls back to the url as the key. prio 0 goes to the front queue and any
        /// other value to the low-priority one. The caller polls IsCmp or IsCmp_forCategory, then
        /// reads the bundle with GetAsset.
        /// </summary>
        public void StartReq_DL(MonoBehaviour mono_behaviour, string url, int data_ver, string asset_name, string category_name, int prio)
        {
            if (asset_name == string.Empty)
            {
                asset_name = url;
            }
            Common.Log("LoadAsset[Load]Ver:" + data_ver + " :" + asset_name);
            // A node that already exists, even one still LOADING, is shared: this request adds its
            // category and one reference, and no second load starts.
            Node node = GetNode(asset_name);
            if (node != null)
            {
                if (!node.IsExistCategory(category_name))
                {
                    node.AddCategoryName(category_name);
                }
                node.ref_cnt += 1;
                Common.Log("LoadAsset[Ref]Ver:" + data_ver + " :" + asset_name + " ref:" + node.ref_cnt);
                return;
            }
            
            // The node is listed before the load is queued, so GetNode sees it immediately.
            // ref_cnt starts at 1 for this request.
            node = new Node();
            node.name = asset_name;
            node.status = NODE_STATUS.LOADING;
            node.asset = null;
            node.ref_cnt = 1;
            node.AddCategoryName(category_name);
            _node_list.Add(node);

            TmpReqObj tmpReqObj = new TmpReqObj();
            tmpReqObj._mono_behaviour = mono_behaviour;
            tmpReqObj._url =url;
            tmpReqObj._node = node;
            tmpReqObj._data_ver = data_ver;

            AddLoadQueue(tmpReqObj, prio);

        }

        /// <summary>
        /// Starts the download coroutine on the caller's MonoBehaviour, so it stops if that
        /// component is destroyed or its object deactivated. The queue coroutine itself runs on the
        /// system MonoBehaviour.
        /// </summary>
        public void tmp_StartReq_DL1(MonoBehaviour mono_behaviour , Node node,string url, int data_ver)
        {
            mono_behaviour.StartCoroutine(tmp_StartReq_DL2(node, url, data_ver));
        }

        /// <summary>
        /// Loops until LoadFromCacheOrDownload with the given version finishes without error within
        /// TIMEOUT_SECOND. Each failed round raises ver by one, so the next attempt asks the cache
        /// for the next version. From the fourth failure onward (error_cnt 4 and above), each
        /// failure clears the whole cache. The error panel then blocks the loop until the retry
        /// button is pressed. On success the WWW is stored in node.www, the node becomes CMP and
        /// takes the bundle.
        /// </summary>
        protected IEnumerator tmp_StartReq_DL2(Node node, string url, int ver)
        {


            Common.DebugTimeOut("AssetBank tmp_StartReq_DL start:" + url);

            int error_cnt = 0;
            WWW www = null;
            while (true)
            {
                int retryNum = 2;

                bool isSuceess = false;

                while (true)
                {
                    //cachingの方のUse Cacheチェックを付ける事
                    while (!Caching.enabled)
                    {
                        // Each attempt waits frame by frame until the cache is enabled and ready,
                        // logging a warning on every frame it is not.
                        Common.Log2("tmp_StartReq_DL Caching.enabled false",(int)LogLevel.WARN);
                        yield return null;
                    }

                    while (!Caching.ready)
                    {
                        Common.Log2("tmp_StartReq_DL Caching.ready false", (int)LogLevel.WARN);
                        yield return null;
                    }

                    // The previous attempt's WWW, and any bundle it holds, is unloaded and
                    // disposed before a new one is created, so a retry starts from freed
                    // resources.
                    if (www != null)
                    {
                        if (www.assetBundle != null)
                        {
                            www.assetBundle.Unload(true);
                        }
                        www.Dispose();
                        www = null;
                    }


                    bool isTimeOut = false;
                    // The timeout clock restarts for every attempt, just before the request is
                    // made.
                    System.DateTime baseTime = TimeManager.GetNowDateTimeNoTimeOffs();

                    //Use Cache version
                    www = WWW.LoadFromCacheOrDownload(url, ver);



                    www.threadPriority = ThreadPriority.BelowNormal;


                    while (!www.isDone)
                    {
                        if (IsTimeOut(baseTime))
                        {
                            Common.Log2("tmp_StartReq_DL www.isDone Timeout", (int)LogLevel.WARN);
                            isTimeOut = true;
                            break;
                        }
                        yield return 0;
                    }

                    if (string.IsNullOrEmpty(www.error) && !isTimeOut)
                    {
                        isSuceess = true;
                        break;
                    }
                    else
                    {

                        if(retryNum< 2)
                        {

                            retryNum++;
                            //リトライをチャレンジします
                            yield return new WaitForSeconds(1f);

                            continue;

                        }
                        break;

                    }



                }

                if (isSuceess)
                {
                    node.www = www;
                    break;
                }


                // The raised version is also the one MarkAsUsed receives later. Example: ver 5
                // fails once, the retry loads version 6, and MarkAsUsed(url, 6) is called.
                ver++;

                error_cnt++;
                if (error_cnt > 3)
                {
                    Common.Log2("tmp_StartReq_DL:CleanCache",(int)LogLevel.ERROR);
                    Caching.CleanCache();
                }


                // Only the first coroutine to fail while no panel is open shows it and logs the
                // details. Later failures go straight to waiting on _isErrorWait.
                if (!_isErrorDisp)
                {
                    Common.Log2("url :" + url, (int)LogLevel.ERROR);

                    if(www.error!=null)
                    {
                        Common.Log2("error :" + www.error, (int)LogLevel.ERROR);
                    }

                    Common.Log2("ver:" + ver, (int)LogLevel.ERROR);

                    //エラーパネルを出す
                    GameMgr game_mgr = GameMgr.GetInstance();
                    game_mgr.StartErrorPanel(_onClickRetryBtn);

                    _isErrorDisp = true;
                    _isErrorWait = true;
                }
                // Yields once before checking the flag, then stays in the wait until
                // _onClickRetryBtn clears it, after which the outer loop tries again.
                yield return null;

                //押されたかどうかをチェック
                while (_isErrorWait)
                {
                    Common.Log2("tmp_StartReq_DL _isErrorWait false",(int)LogLevel.ERROR);
                    yield return null;
                }


            }



            Common.DebugTimeOut("AssetBank tmp_StartReq_DL www end " + url);
            //status
            WWW tmp_www = node.www;
            Common.Log(tmp_www);


            // CMP is set before the bundle check. If the finished WWW has no bundle, the node
            // still counts as complete with asset null, and GetAsset returns null for it.
            node.status = NODE_STATUS.CMP;
            if (tmp_www.assetBundle == null)
            {
                Debug.LogError("AssetBundle多重ロード" + node.name);
                yield break;
            }
            node.asset = tmp_www.assetBundle;
            Caching.MarkAsUsed(url, ver);

            // A release that reached zero during the load already removed the node from _node_list
            // without unloading anything. This check unloads the bundle that arrived afterwards.
            if (node.ref_cnt <= 0)
            {
                DeleteNode(node);
            }
            Common.DebugTimeOut("AssetBank tmp_StartReq_DL     end "+url);


        }

        /// <summary>
        /// Closes the panel and clears both flags, which lets every coroutine waiting in its
        /// _isErrorWait loop retry on its next frame.
        /// </summary>
        protected void _onClickRetryBtn()
        {
            Common.Log2("AssetBank error panel retry", (int)LogLevel.ERROR);

            GameMgr game_mgr = GameMgr.GetInstance();
            game_mgr.EndErrorPanel();


            //押されたので先に進む
            _isErrorDisp = false;
            _isErrorWait = false;

            return;
        }


        public void StartReq_Local(MonoBehaviour mono_behaviour, string path, string asset_name = "", string category_name = "")
        {

            string url = string.Empty;
            url = "file://" + path;
            Common.Log2("StartReq_Local:path" + path, (int)GameLib.LogLevel.INFO);
            Common.Log2("StartReq_Local:url" + url, (int)GameLib.LogLevel.INFO);

            if (asset_name == string.Empty)
            {
                asset_name = path;
            }

            Common.Log("LoadAsset[LocalLoad] :" + asset_name + ":" + category_name);

            Node node = GetNode(asset_name);

            if (node != null)
            {

                Common.Log("1_LoadAsset[Ref] :" + asset_name + " ref:" + node.ref_cnt);
                
                if (!node.IsExistCategory(category_name))
                {
                    node.AddCategoryName(category_name);
                }
                node.ref_cnt += 1;
                Common.Log("2_LoadAsset[Ref] :" + asset_name + " ref:" + node.ref_cnt);
                return;
            }

            node = new Node();
            node.name = asset_name;
            node.status = NODE_STATUS.LOADING;
            node.asset = null;
            node.ref_cnt = 1;
            node.AddCategoryName(category_name);
            _node_list.Add(node);


            mono_behaviour.StartCoroutine(StartReq_LocalSub(node,category_name,mono_behaviour, url));

        }



        /// <summary>
        /// Requests the url through HttpSimple with a 20 second timeout and no loading panel, then
        /// waits each frame until OnDone, OnFail or OnTimeOut sets isResponse. Only OnDone sets
        /// isSuccess and captures the bundle. Any failure disposes the request, logs file checks,
        /// forces a garbage collection and tries again with no delay and no error panel, so the
        /// loop runs until a request succeeds.
        /// </summary>
        public IEnumerator StartReq_LocalSub(Node node,string category_name,MonoBehaviour mono_behaviour , string url)
        {
            bool isSuccess = false;
            AssetBundle tmpAsset = null;

            while (!isSuccess)
            {
                Common.Log2("StartReq_LocalSub:Try" + url, (int)GameLib.LogLevel.DEBUG);

                bool isResponse = false;
                HttpSimple httpSimple = new HttpSimple(mono_behaviour, url);
                httpSimple.LoadingPanel = false;
                httpSimple.SetUserData(node);
                httpSimple.Timeout = 20f;//20秒たたったらサーバーエラーと思う


                httpSimple.OnDone = delegate (WWW www)
                {
                    isResponse = true;
                    isSuccess = true;
                    tmpAsset = www.assetBundle;
                    Common.Log2("AssetBank StartReq_LocalSub:Success:" + url, (int)GameLib.LogLevel.DEBUG);
                };
                httpSimple.OnFail = delegate (WWW www)
                {
                    isResponse = true;
                    Common.Log2("AssetBank でエラーがありました:" + url + ":" + www.error, (int)GameLib.LogLevel.ERROR);

                };

                httpSimple.OnTimeOut = delegate ()
                {
                    isResponse = true;
                    Common.Log2("AssetBank でエラーがありました TimeOut:" + url, (int)GameLib.LogLevel.ERROR);
                };

                httpSimple.Request();

                while (!isResponse)
                {
                    Common.Log2("StartReq_LocalSub wait response" + url, (int)GameLib.LogLevel.DEBUG);
                    yield return 0;
                }
                if (!isSuccess)
                {
                    httpSimple.AssetBundleDispose();
                    httpSimple.Dispose();

                    if (System.IO.File.Exists(url))
                    {
                        Common.Log2("wwwは失敗したが、 System.IO.File.Exists は成功する。", (int)LogLevel.ERROR);
                    }
                    else
                    {
                        Common.Log2("wwwは失敗した、System.IO.File.Exists も失敗する。", (int)LogLevel.ERROR);
                    }

                    FileStream fs = null;
                    try
                    {
                        fs = new FileStream(url.StartsWith("file://") ? url.Substring("file://".Length) : url, FileMode.Open);
                    }
                    catch (System.Exception e)
                    {
                        Common.Log2("ファイルオープンに失敗:" + e.Message, (int)LogLevel.ERROR);
                    }
                    if(fs!=null)
                    {
                        try
                        {
                            fs.ReadByte();
                            Common.Log2("読み込みは成功", (int)LogLevel.ERROR);
                        }catch(System.Exception e)
                        {
                            Common.Log2("ファイルオープンは成功 読み込みは失敗:" + e.Message, (int)LogLevel.ERROR);
                        }

                    }
                    else
                    {
                        Common.Log2("ファイルオープンに失敗",(int)LogLevel.ERROR);
                    }

                    System.GC.Collect();
                }
                else
                {
                    httpSimple.Dispose();
                }
            }

            // tmpAsset is the bundle taken in OnDone, which can be null if the response held none;
            // the status becomes CMP either way.
            node.status = NODE_STATUS.CMP;
            node.asset = tmpAsset;
            Common.Log("LoadAsset[CMP] :" + node.name + ":" + category_name);

            if (node.ref_cnt <= 0)
            {
                DeleteNode(node);
            }

        }


        /// <summary>
        /// Loads synchronously: reads the whole file into memory and creates the bundle before
        /// returning, so the node is CMP from the start. If ReadAllBytes throws, the node has not
        /// yet been added to _node_list, so no entry is left behind.
        /// </summary>
        public void StartReq_Wait(MonoBehaviour mono_behaviour, string path, string asset_name = "", string category_name = "")
        {

           

            if (asset_name == string.Empty)
            {
                asset_name = path;
            }

            Node node = GetNode(asset_name);

            if (node != null)
            {

                if (!node.IsExistCategory(category_name))
                {
                    node.AddCategoryName(category_name);
                }
                node.ref_cnt += 1;
                return;
            }

            node = new Node();
            node.name = asset_name;
            node.status = NODE_STATUS.CMP;
            node.asset = null;
            node.ref_cnt = 1;
            node.AddCategoryName(category_name);
            byte[] data = File.ReadAllBytes(path);

            node.asset = AssetBundle.CreateFromMemoryImmediate(data);
            _node_list.Add(node);
        }

        /// <summary>
        /// asset_name must already be registered. GetNode returns null for an unknown name, and the
        /// call then throws NullReferenceException. Once DeleteNode removes a node, its name is
        /// unknown again.
        /// </summary>
        public bool IsCmp(string asset_name)
        {
            Node node = GetNode(asset_name);
            return node.IsCmp();
        }

        /// <summary>
        /// Returns true when every node tagged with the category is CMP, and also when no node
        /// carries the tag, so an unused category reads as finished. Example: nodes A (CMP) and B
        /// (LOADING), both tagged "x", give false until B completes.
        /// </summary>
        public bool IsCmp_forCategory(string category_name)
        {
            foreach (var node in _node_list)
            {
                if (node.IsExistCategory(category_name))
                {
                    if (node.IsCmp() == false) return false;

                    
                }
            }
            return true;
        }

        public AssetBundle GetAsset(string asset_name)
        {
            Node node = GetNode(asset_name);
            return tmp_GetAsset(node);
        }

        /// <summary>
        /// Returns one entry per tagged node, in _node_list order. A node that is still loading, or
        /// finished without a bundle, contributes null, so the length matches the node count rather
        /// than the loaded count.
        /// </summary>
        public AssetBundle[] GetAsset_forCategory(string category_name)
        {
            List<AssetBundle> asset_list = new List<AssetBundle>();
            Node[] nodeList = GetNode_forCategory(category_name);
            for(int i = 0;i<nodeList.Length;i++)
            {
                asset_list.Add(tmp_GetAsset(nodeList[i]));

            }
            return asset_list.ToArray();
        }

        /// <summary>
        /// Returns null with an error log for a null or unfinished node; a finished node returns
        /// its asset as stored.
        /// </summary>
        protected AssetBundle tmp_GetAsset(Node node)
        {
            if (node == null)
            {
                Common.Log2("[ERROR]node is null.", (int)LogLevel.ERROR);
                return null;
            }

            if (!node.IsCmp())
            {
                Common.Log2("[ERROR]node is not comp.", (int)LogLevel.ERROR);
                return null;
            }
           

            return node.asset;
        }

        /// <summary>
        /// Unloads every finished bundle together with its loaded objects, then replaces the list.
        /// Nodes still loading are dropped without unloading: their coroutines keep the node and
        /// later set its asset, but GetNode no longer finds them.
        /// </summary>
        public void DeleteAll()
        {
            for (int i = 0;i < _node_list.Count;i++)
            {
                
                if (_node_list[i].IsCmp() && _node_list[i].asset != null)
                {
                    Common.Log("AssetBank:DeleteAll:Unload:"+_node_list[i].name);
                    _node_list[i].asset.Unload(true);
                }
            }
            _node_list = new List<Node>();
        }

        /// <summary>
        /// Releases one reference. An unknown name is ignored because tmp_DeleteAsset returns on
        /// null.
        /// </summary>
        public void DeleteAsset(string asset_name)
        {
            Node node = GetNode(asset_name);

            tmp_DeleteAsset(node);

        }
        /// <summary>
        /// Releases one reference on each node tagged with the category, or all references when
        /// is_force is set, then removes the tag. It walks a snapshot array, so DeleteNode removing
        /// entries does not disturb the loop. Example: a bundle requested twice under "x" has
        /// ref_cnt 2 and one tag; this call leaves ref_cnt 1 and no tag, so the bundle stays loaded
        /// but is no longer found by category.
        /// </summary>
        public void DeleteAsset_forCategory(string category_name , bool is_force = false)
        {
            Node[] nodeList = GetNode_forCategory(category_name);
            for(int i = 0;i<nodeList.Length;i++)
            {
                tmp_DeleteAsset(nodeList[i],is_force);
                nodeList[i].SubCategoryName(category_name);
            }
        }

        /// <summary>
        /// is_force sets the count to zero regardless of other holders, so the bundle is deleted
        /// even while other requests still use it. Any count of zero or below deletes the node.
        /// </summary>
        protected void tmp_DeleteAsset(Node node,bool is_force = false)
        {

            if (node == null)
            {
                return;
            }

            node.ref_cnt -= 1;
            if(is_force)
            {
                node.ref_cnt = 0;
            }
            Common.Log("DeleteAsset: " +node.name + " ref:"+node.ref_cnt);

            if (node.ref_cnt <= 0)
            {
                DeleteNode(node);
            }

            
        }

        /// <summary>
        /// Only a CMP node has a bundle to unload. A LOADING node is just removed, and its loader
        /// unloads the bundle when it finishes with ref_cnt at zero or below. Removing a node that
        /// is not in the list does nothing.
        /// </summary>
        protected void DeleteNode(Node node)
        {
            if (node.IsCmp())
            {
                if (node.asset == null)
                {
                    Common.Log("koko!!!!!!!!!!!!!!!!!!!!!!!!!!!! " + node.name);
                }
                if(node.asset!=null)
                {
                    node.asset.Unload(true);
                }
            }

            _node_list.Remove(node);
        }

        /// <summary>
        /// Reverse lookup by bundle reference: the first node whose asset equals the argument wins.
        /// </summary>
        protected Node GetNode_forAsset(AssetBundle asset)
        {
            foreach (var node in _node_list)
            {
                if (node.asset == asset)
                {
                    return node;
                }
            }

            return null;
        }

        /// <summary>
        /// Linear search by exact name. Every request method checks this before adding a node, so
        /// names in the list are unique.
        /// </summary>
        public Node GetNode(string asset_name)
        {
            foreach (var node in _node_list)
            {
                if (node.name == asset_name)
                {
                    return node;
                }
            }

            return null;
        }

        /// <summary>
        /// Copies the tagged nodes into a new array, so callers can delete from _node_list while
        /// walking the result.
        /// </summary>
        public Node[] GetNode_forCategory(string cagetory_name)
        {
            List<Node> nodeList = new List<Node>();
            foreach (var node in _node_list)
            {
                if(node.IsExistCategory(cagetory_name))
                {
                    nodeList.Add(node);
                }
            }
            return nodeList.ToArray();
        }

        public AssetBundle LoadAsyncLocal(string path, string asset_name = "", string category_name = "")
        {
            string url = path;

            if (asset_name == string.Empty)
            {
                asset_name = path;
            }

            Node node = GetNode(asset_name);

            if (node != null)
            {
                if (!node.IsExistCategory(category_name))
                {
                    node.AddCategoryName(category_name);
                }
                node.ref_cnt += 1;
                return node.asset;//参照を返す、絶対にマルチロードしない
            }

            node = new Node();
            node.name = asset_name;
            node.status = NODE_STATUS.LOADING;
            node.asset = null;
            node.ref_cnt = 1;
            node.AddCategoryName(category_name);
            node.status = NODE_STATUS.CMP;
            node.asset = AssetBundle.CreateFromFile(url);
            _node_list.Add(node);

            return node.asset;
        }




        /// <summary>
        /// Starts the boot coroutine only on the first call. Later calls do nothing, even if the
        /// first run has not finished; poll IsBootInitEnd to know when it has.
        /// </summary>
        static public void BootInit(MonoBehaviour mono_behaviour)
        {


            if (!_isBootInit)
            {
                _isBootInit = true;
                mono_behaviour.StartCoroutine(BootInitSub(mono_behaviour));    
            }

        }

        static public bool IsBootInit()
        {
            return _isBootInit;
        }


        static public bool IsBootInitEnd()
        {
            return _isBootEnd;
        }


        //SSP StreamingAssetsからローカルにコピーする
        static public IEnumerator BootInitSub(MonoBehaviour mono_behaviour)
        {
            //アセットバンドル起動やSSP起動用の、起動ファイルをロードして生成する

            List<string> srcFileList = new List<string>();
            // Each listed file is copied from the streaming assets folder to the local folder
            // under its file name alone; then the local shader bundle is loaded with all its
            // assets.
            srcFileList.Add("android/ssp_shader.dat");


            //テストフォルダで本物はAssets/StreamingAssets
            string includeFilePath = Common.getStreamFolderFilePath();
            // A single missing local copy stops the check, and every entry in the list is copied
            // again.
            bool isExist = true;
            for(int i = 0;i<srcFileList.Count;i++)
            {
                string outFileName = Path.GetFileName(srcFileList[i]);
                string outPath = Common.GetLocalFilePath(outFileName);
                if(!File.Exists(outPath))
                {
                    Common.Log2("AssetBank SetupSub: file did not copied:"+srcFileList[i], (int)GameLib.LogLevel.DEBUG);
                    isExist = false;
                    break;
                }
            }

            yield return 0;

            if(!isExist)
            {
                for (int i = 0; i < srcFileList.Count; i++)
                {
                    string scrFilePath = includeFilePath + srcFileList[i];

                    string outFileName = Path.GetFileName(srcFileList[i]);
                    string outPath = Common.GetLocalFilePath(outFileName);


                    //Setupではネットワークを使わない
        
                    Common.Log2("AssetBank SetupSub:copy : " + scrFilePath, (int)GameLib.LogLevel.DEBUG);
                    WWW w = new WWW(scrFilePath);

                    while (!w.isDone)
                    {
                        yield return 0;
                    }


                    // A read error logs the url and skips that file, moving on to the next entry.
                    if (!string.IsNullOrEmpty(w.error))
                    {
                        Common.Log2("load Error " + w.error + System.Environment.NewLine + w.url, (int)GameLib.LogLevel.ERROR);
                        continue;
                    }
                    else
                    {
                        //Setupではネットワークの動作確認はいれない

                        Directory.CreateDirectory(Path.GetDirectoryName(outPath));
                        // The target directory is created first so the write has a folder to go
                        // into; an existing file is overwritten.
                        File.WriteAllBytes(outPath, w.bytes);
                        Common.Log2("copy done : " + outPath, (int)GameLib.LogLevel.DEBUG);
                    }
                    w.Dispose();
                    Common.Log2("copy done : " + outPath, (int)GameLib.LogLevel.DEBUG);

                }

            }

            //生成処理

            string path = Common.GetLocalFilePath("ssp_shader.dat");
            string url = "file://" + path;


            
            // The load runs whether or not the copy succeeded. A load error is only logged, and
            // _isBootEnd is set in every case, so IsBootInitEnd turning true does not mean the
            // shaders loaded.
            WWW w2 = new WWW(url);
            while (!w2.isDone)
            {
                yield return 0;
            }
            if (!string.IsNullOrEmpty(w2.error))
            {
                Debug.Log("ssp_shader load error :" + w2.error);
            }
            if (w2.assetBundle != null)
            {
                // Pulls every asset of the shader bundle into memory. The bundle itself is neither
                // recorded in _node_list nor unloaded here.
                w2.assetBundle.LoadAllAssets();
            }


            _isBootEnd = true;
        }

       
        /// <summary>
        /// Runs SetupSub on the given MonoBehaviour; IsSetupEnd reports when the manifest is
        /// available.
        /// </summary>
        public void Setup(MonoBehaviour mono_behaviour)
        {
            mono_behaviour.StartCoroutine(SetupSub(mono_behaviour));
           
        }

        public bool IsSetupEnd()
        {
            return _isSetupEnd;
        }

        //SSP マニフェストファイルロード
        public IEnumerator SetupSub(MonoBehaviour mono_behaviour)
        {
            // The manifest bundle loads through StartReq_Local under key "ssp5" and category
            // "AssetBank". It is ref-counted like any other bundle, so
            // DeleteAsset_forCategory("AssetBank") or DeleteAll would unload it.
            string category = "AssetBank";
            string path = Common.GetLocalInstallFilePath("ssp5/ssp5");
            string asset_name = "ssp5";
            StartReq_Local(mono_behaviour, path, asset_name, category);
            // StartReq_LocalSub retries without limit, so this wait ends only after a successful
            // read.
            while (!IsCmp(asset_name))
            {
                yield return 0;
            }
            Node node = GetNode(asset_name);


            // A Unity bundle manifest is stored as an asset named AssetBundleManifest inside the
            // manifest bundle.
            AssetBundleManifest manifest = node.asset.LoadAsset<AssetBundleManifest>("AssetBundleManifest");

            _manifestDict[ManifestCategory.SSP] = manifest;

            _isSetupEnd = true;

        }




        /// <summary>
        /// Looks up the hash for the bundle's file name in the manifest before anything else, so
        /// Setup must have completed even when the bundle is already registered. The file name
        /// comes from asset_name, or from path when asset_name is empty; for example, asset_name
        /// "dir/a.bundle" gives "a.bundle". The rest matches StartReq_Local, but the coroutine
        /// loads through the cache, keyed by that hash.
        /// </summary>
        public void StartReq_LocalWithManifest(MonoBehaviour mono_behaviour,ManifestCategory bundleCategory, string path, string asset_name = "", string category_name = "")
        {

            string url = string.Empty;
            url = "file://" + path;

            string fileName = Path.GetFileName(asset_name == string.Empty ? path : asset_name);
            var manifest = _manifestDict[bundleCategory];
            Hash128 hash = manifest.GetAssetBundleHash(fileName);

            Common.Log2("StartReq_Local:path" + path, (int)GameLib.LogLevel.INFO);
            Common.Log2("StartReq_Local:url" + url, (int)GameLib.LogLevel.INFO);

            if (asset_name == string.Empty)
            {
                asset_name = path;
            }

            Common.Log("LoadAsset[LocalLoad] :" + asset_name + ":" + category_name);

            Node node = GetNode(asset_name);

            if (node != null)
            {

                Common.Log("1_LoadAsset[Ref] :" + asset_name + " ref:" + node.ref_cnt);
                if (!node.IsExistCategory(category_name))
                {
                    node.AddCategoryName(category_name);
                }
                node.ref_cnt += 1;
                Common.Log("2_LoadAsset[Ref] :" + asset_name + " ref:" + node.ref_cnt);
                return;
            }

            node = new Node();
            node.name = asset_name;
            node.status = NODE_STATUS.LOADING;
            node.asset = null;
            node.ref_cnt = 1;
            node.AddCategoryName(category_name);
            _node_list.Add(node);


            mono_behaviour.StartCoroutine(StartReq_LocalWithManifestSub(node, hash, category_name,  url));

        }


        /// <summary>
        /// Each attempt waits for the cache to be enabled and ready, then calls
        /// LoadFromCacheOrDownload with the manifest hash and allows TIMEOUT_SECOND for it. A
        /// failure or timeout collects garbage, unloads and disposes the attempt's WWW, shows the
        /// shared error panel and waits for the retry button before the next attempt. Unlike
        /// tmp_StartReq_DL2, it never clears the cache and the hash never changes.
        /// </summary>
        public IEnumerator StartReq_LocalWithManifestSub(Node node, Hash128 hash, string category_name, string url)
        {
            bool isSuccess = false;

            while (!isSuccess)
            {
                Common.Log2("StartReq_LocalSub:Try" + url, (int)GameLib.LogLevel.DEBUG);

                //cachingの方のUse Cacheチェックを付ける事
                while (!Caching.enabled)
                {
                    Common.Log2("StartReq_LocalWithManifestSub Caching.enabled false", (int)LogLevel.WARN);
                    yield return null;
                }

                while (!Caching.ready)
                {
                    Common.Log2("StartReq_LocalWithManifestSub Caching.ready false", (int)LogLevel.WARN);
                    yield return null;
                }

                bool isTimeOut = false;
                System.DateTime baseTime = TimeManager.GetNowDateTimeNoTimeOffs();

                //Use Cache version
                node.www = WWW.LoadFromCacheOrDownload(url, hash);



                while (!node.www.isDone)
                {
                    if (IsTimeOut(baseTime))
                    {
                        isTimeOut = true;
                        break;
                    }
                    Common.Log2("StartReq_LocalWithManifestSub node.www.isDone Timeout", (int)LogLevel.WARN);
                    yield return 0;
                }

                // A timeout counts as failure even when the WWW has reported no error yet.
                if (!string.IsNullOrEmpty(node.www.error)||isTimeOut)
                {

                    System.GC.Collect();

                    if (node.www.assetBundle != null)
                    {
                        node.www.assetBundle.Unload(true);
                    }
                    node.www.Dispose();
                    node.www = null;
                    //いずれの場合も、エラーが起きているので画面に知らせる
                    if (!_isErrorDisp)
                    {
                        //エラーパネルを出す
                        GameMgr game_mgr = GameMgr.GetInstance();
                        game_mgr.StartErrorPanel(_onClickRetryBtn);
                        _isErrorDisp = true;
                        _isErrorWait = true;
                    }
                    yield return null;

                    //押されたかどうかをチェック
                    while (_isErrorWait)
                    {

                        yield return null;
                    }
                    //リトライをチャレンジする

                }
                else
                {
                    //成功パターン
                    isSuccess = true;
                }
            }

            // node.www keeps the successful WWW and asset takes its bundle. The zero-count check
            // used by the other loaders then unloads it if every holder released it during the
            // load.
            node.status = NODE_STATUS.CMP;
            node.asset = node.www.assetBundle;
            Common.Log("LoadAsset[CMP] :" + node.name + ":" + category_name);

            if (node.ref_cnt <= 0)
            {
                DeleteNode(node);
            }

        }



        //サーバー側のロード対象リストの最大数を制御

        private List<TmpReqObj> _reqQueue = new List<TmpReqObj>();
        /// <summary>
        /// Requests with prio 0 go to _reqQueue and all others here. Dequeue drains _reqQueue
        /// first, so a low-priority request starts only when no prio-0 request is waiting. Each
        /// list is served in arrival order.
        /// </summary>
        private List<TmpReqObj> _reqQueueLowPrio = new List<TmpReqObj>();


        /// <summary>
        /// Counts downloads started by LoadReqCoroutine whose nodes are not yet CMP. New ones start
        /// only while this is below MAX_DATA_NUM (10), and LoadReqCoroutineSub decrements it when a
        /// download completes.
        /// </summary>
        private int _loadingCount = 0;


        /// <summary>
        /// True while LoadReqCoroutine runs, so AddLoadQueue starts at most one queue coroutine at
        /// a time.
        /// </summary>
        private bool _isCoroutineStart = false;



        /// <summary>
        /// The queue coroutine runs on the system MonoBehaviour from GameMgr, while each download
        /// it starts runs on the caller's MonoBehaviour stored in the request.
        /// </summary>
        private void AddLoadQueue(TmpReqObj reqObj, int prio)
        {
            Enqueue(reqObj,prio);


            //キューを処理する読み込みを開始する
            if (!_isCoroutineStart)
            {
                _isCoroutineStart = true;
                MonoBehaviour monoBehaviour = GameMgr.GetInstance().GetSystemMonobehaviour();
                monoBehaviour.StartCoroutine(LoadReqCoroutine());
            }
        }


        private void Enqueue(TmpReqObj reqObj,int prio)
        {
            if (prio == 0)
            {
                _reqQueue.Add(reqObj);
            }
            else
            {
                _reqQueueLowPrio.Add(reqObj);
            }

        }

        /// <summary>
        /// Returns null when both lists are empty, which ends the launch loop in LoadReqCoroutine.
        /// </summary>
        private TmpReqObj Dequeue()
        {
            //優先度


            TmpReqObj tmpReqObj = null;
            
            if (_reqQueue.Count > 0)
            {
                tmpReqObj = _reqQueue[0];
                _reqQueue.Remove(tmpReqObj);

            }
            else if (_reqQueueLowPrio.Count > 0)
            {
                tmpReqObj = _reqQueueLowPrio[0];
                _reqQueueLowPrio.Remove(tmpReqObj);
            }


            return tmpReqObj;
        }



        private int GetRequestNum()
        {
            int reqNum = _reqQueue.Count+ _reqQueueLowPrio.Count;
            return reqNum;
        }

        /// <summary>
        /// Repeatedly fills free slots from the queues, up to MAX_DATA_NUM running downloads, then
        /// waits. It exits as soon as both queues are empty, even while downloads are still
        /// running, and clears _isCoroutineStart so the next AddLoadQueue starts a new one.
        /// Example: with 12 queued requests, 10 downloads start and the other 2 start in a later
        /// pass, once _loadingCount has dropped.
        /// </summary>
        private IEnumerator LoadReqCoroutine()
        {

            while (true)
            {
                
                int reqNum = GetRequestNum();
                if (reqNum <= 0)
                {
                    break;
                }

                if (_loadingCount < MAX_DATA_NUM)
                {
                    //以下、複数回処理する
                    while (_loadingCount < MAX_DATA_NUM)
                    {
                        //要求リストの要素を1つ取り出して読み込みコルーチンを起動
                        TmpReqObj tmpReq = Dequeue();


                        //もし、リストから取り出す起動ができないなら、
                        // 終了する
                        if (tmpReq == null)
                        {
                            break;
                        }


                        MonoBehaviour mono = GameMgr.GetInstance().GetSystemMonobehaviour();

                        _loadingCount++;
                        mono.StartCoroutine(LoadReqCoroutineSub(tmpReq));

                    }

                }

                // If no download finished since the launch pass and some are still running, this
                // yields one frame; otherwise it loops again at once without yielding.
                int tmpLoadingCnt = _loadingCount;
                while (true)
                {
                    if (tmpLoadingCnt == _loadingCount && _loadingCount > 0)
                    {
                        yield return null;
                    }
                    break;

                }

            }






            _isCoroutineStart = false;
        }




        /// <summary>
        /// Starts the download and holds its slot until the node becomes CMP; a null node is not
        /// waited on. The decrement is what lets LoadReqCoroutine start the next queued request.
        /// </summary>
        private IEnumerator LoadReqCoroutineSub(TmpReqObj tmpReq)
        {
            Node node = tmpReq._node;
            tmp_StartReq_DL1(tmpReq._mono_behaviour, tmpReq._node, tmpReq._url,tmpReq._data_ver);

            if (node != null)
            {
                while (!(node.IsCmp()))
                {
                    yield return null;
                }
            }
            //キューが空いた
            _loadingCount--;
        }

    }
}
