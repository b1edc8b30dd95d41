/*----------------------------------------------
 * スキル合成のシステム処理全体を担うクラス
 ----------------------------------------------*/

using GameLib;
using SkillMixer;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace SkillMixer
{
    /// <summary>
    /// スキル合成のメインクラス
    /// </summary>
    public class SkillMixerManager : CommonManager
    {
        /// <summary>
        /// Key shared by every asset load this class starts: the effect, the background, the item
        /// assets, the navigator and the bonus item. One IsEndLoadAsset(ASSET_KEY) poll therefore
        /// waits for all of them at once.
        /// </summary>
        const string ASSET_KEY = "SkillMixer";  //アセットバンドルのキー

        /// <summary>
        /// The same ID is used to load the navigator asset in GetResponseDataCoroutine and by
        /// _navi_chara.SetChara in InitData, so both uses must stay in step.
        /// </summary>
        private const int NAVI_CHARA_ID = 5;    //キャラID(仮)
        [SerializeField]
        private ScrollControlList _scroll_list;             //スキルユニットのスクロールリスト
        [SerializeField]
        private ButtonAction _mix_btn;                      //実行ボタン(通常)
        [SerializeField]
        private ButtonAction _mix_btn_pay;                  //実行ボタン(支払う)
        [SerializeField]
        private ButtonAction _sort_btn;                     //ソートボタン
        [SerializeField]
        private SkillMixerDialogComposition _composition_dialog;    //確認画面
        [SerializeField]
        private SkillMixerDialogResult _resutl_dialog;      //結果画面
        [SerializeField]
        private SkillMixerDialogSort _sort_dialog;          //ソート画面
        [SerializeField]
        private GameObject _no_skill_list;                  //スキルがない事を知らせるオブジェクト
        /// <summary>
        /// InitData hides this screen-wide button and hands it to SkillMixerSSP. SkillMixerSSP
        /// shows it during each effect stage so that a tap moves the effect on.
        /// </summary>
        [SerializeField]
        private ButtonAction _screen_btn;                   //入力制限用ボタン
        /// <summary>
        /// Hidden while the mixing effect plays and shown again in AfterSSP.
        /// </summary>
        [SerializeField]
        private GameObject _draw_obj;                       //描画ON/OFF
        [SerializeField]
        private NaviChara _navi_chara;                      //ナビボイスキャラ

        /// <summary>
        /// Built by GetResponseDataCoroutine and holds the free count, heart cost, success rates
        /// and owned materials keyed by item ID. Every other method reads it and assumes that
        /// coroutine has finished.
        /// </summary>
        private GetResponseData _response_data;             //リクエスト返却値格納
        /// <summary>
        /// Reused for every mix. CalcMixSkill appends to it, and Reset clears it when the confirm
        /// dialog closes or after the result.
        /// </summary>
        private ExeMixData _mix_data = new ExeMixData();    //実行データ格納
        private MixResultData _mix_result_data = new MixResultData();   //合成結果データ格納
        /// <summary>
        /// Created in InitData with the range 0 to 5 and shared by the plus/minus control of every
        /// unit. The selected total across all units is kept here in one place.
        /// </summary>
        private PlusMinusBehaviorShereData _plus_minus_shere_data;      //スキルユニットの個数管理クラス
        /// <summary>
        /// Sort order passed to the sort dialog at startup; ExeSortFilter stores each newly applied
        /// order here.
        /// </summary>
        private SkillMixerSort.SORT _sort;

        /// <summary>
        /// Read by IsStartSceneOK. It becomes true only at the very end of
        /// GetResponseDataCoroutine.
        /// </summary>
        private bool _is_startup_cmp;           //初期化完了

        private readonly string[] _load_se = {
            "se_0021",      //ポップアップ表示
            "se_5072",      //スキル合成 暗転
            "se_5073",      //スキル合成 爆発
            "se_5075",      //スキル合成 順次光
            "se_5076",      //スキル合成 本体光
            "se_0107"       //結果表示
        };


        /// <summary>
        /// Clears the ready flag and runs setup on GameMgr's system MonoBehaviour rather than on
        /// this component.
        /// </summary>
        public override void InitScene()
        {
            _is_startup_cmp = false;
            //DLした合成に使えるスキルデータのリクエストコルーチン起動
            GameMgr.GetInstance().GetSystemMonobehaviour().StartCoroutine(GetResponseDataCoroutine());
        }

        public override bool IsStartSceneOK()
        {
            // The scene may start only after the setup coroutine has loaded data, assets and
            // sounds and has built the list.
            return _is_startup_cmp;
        }

        public override void StartScene()
        {

        }

        public override void DestoryScene()
        {
            // Unloads each SE loaded during setup.
            foreach (string se in _load_se)
            {
                AudioManager.UnloadSe(se);
            }
        }
        /// <summary>
        /// 合成可能スキルデータリスト取得コルーチン
        /// </summary>
        private IEnumerator GetResponseDataCoroutine()
        {
            //スキル合成に必要なデータをリクエスト
            GameAssetMgr asset_mgr = Singleton<GameAssetMgr>.GetInstance();
            GameMgr game_mgr = GameMgr.GetInstance();

            // A new loader is made for each request, and the loop below polls IsCmpAll every frame
            // until it finishes.
            HttpLoader http_loader = new HttpLoader();
            http_loader.Startup();

            // The request carries no parameters.
            Dictionary<string, object> query = new Dictionary<string, object>();
            http_loader.AddRequest("get_skill_mixer_data",
                                        Common.GetWebServerURL("web/skill_mixer/get_skill_mixer_data.php"),
                                        query,
                                        HttpRequest2.SIMPLE_MODE.NONE,
                                        true);
            http_loader.StartRequest();

            while (!http_loader.IsCmpAll())
            {
                yield return null;
            }
            //返却値データ取得
            Dictionary<string, object> res_data = http_loader.GetResponceData("get_skill_mixer_data");


            // A field is overwritten only when its key is present, so missing keys keep
            // GetResponseData's defaults. Values are read with int.Parse on ToString, which throws
            // on text that is not an integer.
            _response_data = new GetResponseData();
            if (res_data.ContainsKey("free_num"))
            {
                _response_data._free_num = int.Parse(res_data["free_num"].ToString());
                _response_data._use_heart_num = int.Parse(res_data["free_num"].ToString());
            }
            if (res_data.ContainsKey("use_heart_num"))
            {
                _response_data._use_heart_num = int.Parse(res_data["use_heart_num"].ToString());
            }
            if (res_data.ContainsKey("success_rate_base"))
            {
                _response_data._success_rate_base = int.Parse(res_data["success_rate_base"].ToString()); ;
            }
            if (res_data.ContainsKey("success_rate_data_ary"))
            {
                // Each nested entry maps a target_lv to a rate. Only the values of the outer
                // dictionary are read, and a repeated target_lv makes Add throw.
                foreach (Dictionary<string, object> rate_data in (res_data["success_rate_data_ary"] as Dictionary<string, object>).Values)
                {
                    _response_data._success_rate_dic.Add(int.Parse(rate_data["target_lv"].ToString()),
                                                                int.Parse(rate_data["rate"].ToString()));
                }
            }
            //スキルデータを保持
            Dictionary<int, SkillData> skill_data_dic = GameMgr.GetInstance().GetSkillDataArray();
            // A material must be a passive skill of level 5 or below that the user owns at least
            // once. For example, a passive Lv3 skill with 2 owned is kept with _num 2, and one
            // with 0 owned is skipped.
            foreach (SkillData skill_data in skill_data_dic.Values)
            {
                if (skill_data.IsPassive == false) { continue; }
                if (skill_data.PassiveData._skill_lv > 5) { continue; }

                int data_item_num = Singleton<UserItemHolder>.GetInstance().GetItemNum(skill_data._item_id.ToString());
                if (data_item_num <= 0) { continue; }
                MixerSkillData temp = new MixerSkillData();
                temp._skill_data = skill_data;
                temp._num = data_item_num;

                // The key is the item ID, so two skills with the same item ID would make Add
                // throw.
                _response_data._mixer_skill_dic.Add(skill_data._item_id, temp);
            }
            //演出と背景のアセットを読み込み
            asset_mgr.StartLoadAsset_Ssp(this, "ssp_skillmixer", ASSET_KEY);
            LoadBGAsset(ASSET_KEY);
            //アセットバンドルにあるアイテムを保持
            foreach (int item_id in _response_data._mixer_skill_dic.Keys)
            {
                // One item asset load is started for each material item ID, under the shared key.
                asset_mgr.StartLoadAsset_Item(this, item_id, ASSET_KEY);
            }
            //ナビ
            asset_mgr.StartLoadAsset_Chara_ToMemory(this, NAVI_CHARA_ID, 0, 0, ASSET_KEY);

            //初期化完了待ち
            while (!asset_mgr.IsEndLoadAsset(ASSET_KEY))
            {
                yield return null;
            }
            //SE読み込み
            foreach (string se in _load_se)
            {
                AudioManager.LoadSe(se);
            }
            // SE loading starts only after the assets are ready, and this loop waits until
            // AudioManager reports it has finished.
            while (!SingletonMonoBehaviour2<AudioManager>.GetInstance().IsLoadingEnd())
            {
                yield return null;
            }
            //リソースデータ初期化
            InitData();
            //そのままSSPだと
            //電柱状の物体から画像が表示されるので、過去に結果表示された画像を表示し、アニメーションを送る
            //バグっぽいので、そのためだけの措置
            _resutl_dialog.AnimStart(SkillMixerDialogResult.SuccessState.EXCELLENT);
            _resutl_dialog.AnimStart(SkillMixerDialogResult.SuccessState.FAILURE);
            _resutl_dialog.AnimStart(SkillMixerDialogResult.SuccessState.GOOD);
            _resutl_dialog.AnimStart(SkillMixerDialogResult.SuccessState.SUCCESS);

            // Waits until all four result animations report that they have ended; only then are
            // the dialogs hidden.
            while (!_resutl_dialog.IsEndAnim(SkillMixerDialogResult.SuccessState.EXCELLENT) ||
                    !_resutl_dialog.IsEndAnim(SkillMixerDialogResult.SuccessState.FAILURE) ||
                    !_resutl_dialog.IsEndAnim(SkillMixerDialogResult.SuccessState.GOOD) ||
                    !_resutl_dialog.IsEndAnim(SkillMixerDialogResult.SuccessState.SUCCESS))
            {
                yield return null;
            }

            _composition_dialog.gameObject.SetActive(false);
            _resutl_dialog.gameObject.SetActive(false);
            _sort_dialog.gameObject.SetActive(false);

            //ボタンの表示
            SetExeBtnActive();
            //リストの初期化
            SetupBG();
            // Creates the unit objects that the activation loop below makes visible.
            DrawSkillList();
            //ソートの初期化
            _sort_dialog.Init(_sort, ExeSortFilter, _response_data._mixer_skill_dic);

            List<GameObject> obj_list = _scroll_list.GetObjectList();
            for (int i = 0; i < obj_list.Count; i++)
            {
                // Makes every unit in the scroll list visible.
                obj_list[i].gameObject.SetActive(true);
            }

            // Set last so that IsStartSceneOK reports ready only once everything above is done.
            _is_startup_cmp = true;
            yield return 0;
        }

        private void InitData()
        {
            //禁止用オブジェクト無効化
            _screen_btn.gameObject.SetActive(false);
            //個数管理クラス初期化
            _plus_minus_shere_data = new PlusMinusBehaviorShereData(0, 5);
            // The max callback clears _invalid_flg on both mix buttons, and the not-max callback
            // sets it again. Button use is thereby tied to the shared counter.
            _plus_minus_shere_data.SetMaxCallBack(
                () => {
                    _mix_btn._invalid_flg = false;
                    _mix_btn_pay._invalid_flg = false;
                }
            );
            _plus_minus_shere_data.SetNotMaxCallBack(
                () => {
                    _mix_btn._invalid_flg = true;
                    _mix_btn_pay._invalid_flg = true;
                }
            );
            //実行ボタン初期化
            _mix_btn.SetActionFunction(() => {
                    //無効化
                    _mix_btn.UpdateState();
                    OpenMixDialog();
                }
            );
            _mix_btn_pay.SetActionFunction(() => {
                    //無効化
                    _mix_btn.UpdateState();
                    OpenMixDialog();
                }
            );
            //ソート画面初期化
            _sort_btn.SetActionFunction(() => {
                    _sort_btn.UpdateState();
                    _sort_dialog.On();
                }
            );
            // Clears the selection built by CalcMixSkill. Without this, reopening the dialog would
            // append the same materials a second time.
            _composition_dialog.SetFunctionCloseButton(() => {
                    _mix_data.Reset();
                }
            );

            _navi_chara.SetChara(NAVI_CHARA_ID);

            //ssp初期化
            string layer_name = LayerMask.LayerToName(gameObject.layer);
            Singleton<SkillMixerSSP>.GetInstance().Init(
                                                            layer_name,
                                                            _composition_dialog.gameObject.transform.position.z,
                                                            AfterSSP,
                                                            _screen_btn
                                                       );
        }
        /// <summary>
        /// オブジェクトリストに合成素材のスキル情報を割り当てる
        /// オブジェクトの生成
        /// スクロールリストの生成/スクロールリストへの割り当て
        /// オブジェクトリストが足りない場合に生成される
        /// </summary>
        private void DrawSkillList()
        {
            // When there are no materials, only the notice is shown and no units are created.
            if (_response_data._mixer_skill_dic.Count <= 0)
            {
                //スキルが無い場合は、スキルが無いことを伝え、処理終了
                _no_skill_list.SetActive(true);
                return;
            }
            _no_skill_list.SetActive(false);
            //一覧に表示するスキルを生成
            foreach (MixerSkillData skill in _response_data._mixer_skill_dic.Values)
            {
                // A unit is instantiated from the Resources prefab for each material and set up
                // with its skill and owned count. Its plus/minus control is registered with the
                // shared counter.
                GameObject skill_unit = Instantiate((GameObject)Resources.Load("Prefabs/skill_mixer/CharaSkillcompotionUnit"));
                SkillCompositionUnit skill_com_unit = skill_unit.GetComponent<SkillCompositionUnit>();
                skill_com_unit.Init(skill._skill_data, skill._num);
                _plus_minus_shere_data.AddPlusMinusBehaviour(skill_com_unit.GetPlusMinusBehaviour());

                // The unit is given the parameters for the next index and then appended to the
                // scroll list.
                _scroll_list.SetObjectParam(ref skill_unit, _scroll_list.GetNum());
                _scroll_list.AddNum(skill_unit, -1, -1);
            }
        }
        /// <summary>
        /// Reuses the existing unit objects instead of creating new ones. All units are hidden, the
        /// first N are set up again from the dictionary in its order, and the current sort is
        /// applied, which shows and places them. Units beyond the dictionary's size stay hidden.
        /// </summary>
        private void ResetSkillList()
        {
            List<GameObject> obj_list = _scroll_list.GetObjectList();
            //一旦全部を無効化
            for (int i = 0; i < obj_list.Count; i++)
            {
                obj_list[i].SetActive(false);
            }
            int index = 0;
            foreach (MixerSkillData skill in _response_data._mixer_skill_dic.Values)
            {
                GameObject skill_unit = obj_list[index];
                SkillCompositionUnit skill_com_unit = skill_unit.GetComponent<SkillCompositionUnit>();
                skill_com_unit.Init(skill._skill_data, skill._num);
                index++;
            }
            // The shared selected total starts again at zero for the next mix.
            _plus_minus_shere_data._total_val = 0;
            //ソート
            int[] sort_result = SkillMixerSort.SortData(_sort_dialog.GetSort(), new List<MixerSkillData>(_response_data._mixer_skill_dic.Values));
            ExeSortFilter(_sort_dialog.GetSort(), sort_result);
        }

        /// <summary>
        /// すべてのスキルユニットの個数を返す
        /// </summary>
        public int GetNumByAllUnit()
        {
            // Adds up the selected count of every unit in the list, hidden ones included.
            int num = 0;
            List<GameObject> obj_list = _scroll_list.GetObjectList();
            for (int i = 0; i < obj_list.Count; i++)
            {
                num += obj_list[i].GetComponent<SkillCompositionUnit>().GetNum();
            }
            return num;
        }
        /// <summary>
        /// 合成可能かのチェックと実行
        /// </summary>
        public void OpenMixDialog()
        {
            // CalcMixSkill appends to _mix_data, so that data must have been reset since the last
            // mix.
            CalcMixSkill();

            int heart_num = 0;
            // Heart cost equals total skill level times the per-level cost. For example, a total
            // level of 6 with a cost of 10 gives 60.
            heart_num = _mix_data.GetTotalSkillLevel() * _response_data._use_heart_num;
            // The single result skill's name is shown. When more than one result is possible, a
            // placeholder with the result level is shown instead. At least one result entry is
            // assumed.
            string skill_name = _mix_data._get_skill_data_list[0].PassiveData._skill_name;
            if (_mix_data._get_skill_data_list.Count > 1)
            {
                skill_name = "？？？？ Lv" + _mix_data._get_skill_lv;
            }
            // Rate = base × total level × 100 ÷ rate for the result level. For example, base 5,
            // total level 4 and a level rate of 40 give 5×4×100/40 = 50. A result level missing
            // from the table throws.
            float num = _response_data._success_rate_base * _mix_data.GetTotalSkillLevel()*100;
            num = num / _response_data._success_rate_dic[_mix_data._get_skill_lv];
            // ExeMix is the action taken when the user confirms the dialog.
            _composition_dialog.Init(_mix_data._use_skill_data_list,
                                            skill_name,
                                            heart_num,
                                            _response_data._free_num,
                                            num,
                                            ExeMix
                                         );
            _composition_dialog.On();

        }
        /// <summary>
        /// 合成に必要な情報を計算する
        /// </summary>
        public void CalcMixSkill()
        {
            //最低限必要なバリュー数になったら、作れる範囲のスキルデータリストを返す
            List<GameObject> obj_list = _scroll_list.GetObjectList();
            // Each unit's skill is added once for each selected copy, so a count of 3 adds it
            // three times. Units with a count of zero are skipped. Mix then works out the result
            // from the collected list.
            for (int i = 0; i < obj_list.Count; i++)
            {
                int use_num = obj_list[i].GetComponent<SkillCompositionUnit>().GetNum();
                if (use_num == 0) { continue; }
                SkillData skill_data = obj_list[i].GetComponent<SkillCompositionUnit>().GetSkillData();
                for (int j = 0; j < use_num; j++)
                {
                    _mix_data.AddUseSkillId(skill_data);
                }
            }
            _mix_data.Mix();
        }
        /// <summary>
        /// 合成実行(仮)
        /// </summary>
        private void ExeMix()
        {
            // Runs on this component, so the coroutine stops if this object is disabled or
            // destroyed.
            StartCoroutine(GetMixResultDataCoroutine());
        }

        private IEnumerator GetMixResultDataCoroutine()
        {
            //コンポジションデータのリクエスト
            GameAssetMgr asset_mgr = Singleton<GameAssetMgr>.GetInstance();
            GameMgr game_mgr = GameMgr.GetInstance();

            HttpLoader http_loader = new HttpLoader();
            http_loader.Startup();

            Dictionary<string, object> query = new Dictionary<string, object>();
            string item_list_str = string.Empty;
            // Item IDs are joined with commas and wrapped in pipes. For example, 101, 101, 205
            // becomes "|101,101,205|". An empty list would make Substring throw, so at least one
            // material must be selected.
            for (int i = 0; i < _mix_data._use_skill_data_list.Count; i++)
            {
                item_list_str += _mix_data._use_skill_data_list[i]._item_id + ",";
            }
            item_list_str = "|" + item_list_str.Substring(0, item_list_str.Length - 1) + "|";
            query["item_list"] = item_list_str;

            http_loader.AddRequest("exe_skill_mixer",
                                        Common.GetWebServerURL("web/skill_mixer/exe_skill_mixer.php"),
                                        query,
                                        HttpRequest2.SIMPLE_MODE.NONE,
                                        true);
            http_loader.StartRequest();
            while (!http_loader.IsCmpAll())
            {
                yield return null;
            }
            //返却値データ取得
            Dictionary<string, object> res_data = http_loader.GetResponceData("exe_skill_mixer");

            // FAILURE is the default. When result_type is present, its number is cast straight to
            // the enum.
            SkillMixerDialogResult.SuccessState success_state = SkillMixerDialogResult.SuccessState.FAILURE;
            if (res_data.ContainsKey("result_type"))
            {
                success_state = (SkillMixerDialogResult.SuccessState)int.Parse(res_data["result_type"].ToString());
                _mix_result_data._success_state = success_state;
            }

            string skill_name = string.Empty;
            // The result skill is found through the item's _effect. An ID of 0 or an unknown item
            // leaves _skill_data unassigned here.
            if (res_data.ContainsKey("result_skill_item_id") && int.Parse(res_data["result_skill_item_id"].ToString()) != 0)
            {
                ItemManager.ItemData item_data = ItemManager.GetItemData(int.Parse(res_data["result_skill_item_id"].ToString()));
                if (item_data != null)
                {
                    SkillData skill_data = GameMgr.GetInstance().GetSkillData(item_data._effect);
                    _mix_result_data._skill_data = skill_data;
                }
            }

            //おまけオブジェクト取得
            //おまけオブジェクトをダウンロードしていない場合があるので、
            //アセットバンドルから取得できるモデルの場合は取得
            int omake_item_id = 0;
            int omake_item_num = 0;
            // Both bonus keys are required. The asset load runs only for a positive count and uses
            // the shared key, so the load wait below covers it.
            if (res_data.ContainsKey("omake_item_id") && res_data.ContainsKey("omake_item_num"))
            {
                omake_item_id = int.Parse(res_data["omake_item_id"].ToString());
                omake_item_num = int.Parse(res_data["omake_item_num"].ToString());
                _mix_result_data._omake_item_id = omake_item_id;
                _mix_result_data._omake_item_num = omake_item_num;
                if (omake_item_num > 0)
                {
                    asset_mgr.StartLoadAsset_Item(this, omake_item_id, ASSET_KEY);
                }
            }
            // The new free count decides which mix button SetExeBtnActive shows after the effect.
            if (res_data.ContainsKey("free_num"))
            {
                _response_data._free_num = int.Parse(res_data["free_num"].ToString());
            }

            //所持数をリセット
            foreach (MixerSkillData mixer_skill_data in _response_data._mixer_skill_dic.Values)
            {
                mixer_skill_data._num = 0;
            }
            //スキルの所持数を取得
            List<ItemManager.ItemData> item_list = ItemManager.GetItemData_fromCategory(new ItemManager.CATEGORY[] { ItemManager.CATEGORY.CHARA_SKILL });
            for (int i = 0; i < item_list.Count; i++)
            {
                if (!_response_data._mixer_skill_dic.ContainsKey(item_list[i]._item_id)) { continue; }
                SkillData temp_data = GameMgr.GetInstance().GetSkillData(item_list[i]._effect);
                int data_item_num = Singleton<UserItemHolder>.GetInstance().GetItemNum(item_list[i]._item_id.ToString());
                if (data_item_num <= 0)
                {
                    _response_data._mixer_skill_dic.Remove(temp_data._item_id);
                    continue;
                }
                _response_data._mixer_skill_dic[temp_data._item_id]._num = data_item_num;
            }

            //ロード待ち
            while (!asset_mgr.IsEndLoadAsset(ASSET_KEY))
            {
                // The effect starts only after any bonus item asset has loaded.
                yield return null;
            }
            //ダイアログオフ
            _composition_dialog.Off();
            //素材のオブジェクトの描画を消す
            _draw_obj.SetActive(false);
            //アイコン表示
            Singleton<SkillMixerSSP>.GetInstance().SetSkillIcon(_mix_data._use_skill_data_list);
            //SSPスタート
            Singleton<SkillMixerSSP>.GetInstance().StartSSP1();

        }
        /// <summary>
        /// 合成結果ダイアログオープン
        /// </summary>
        public void OpenResultDialog()
        {
            // The skill name stays empty when no result skill was assigned, and the result SE
            // plays only when the result is not a failure.
            string skill_name = string.Empty;
            if (_mix_result_data._skill_data != null)
            {
                skill_name = _mix_result_data._skill_data._skill_name;
            }
            if (_mix_result_data._success_state != SkillMixerDialogResult.SuccessState.FAILURE)
            {
                AudioManager.PlaySe("se_0107");
            }
            _resutl_dialog.Init(_mix_result_data._success_state, skill_name,
                                _mix_result_data._omake_item_id, _mix_result_data._omake_item_num);
            _resutl_dialog.On();
        }
        /// <summary>
        /// SSPの後に結果ダイアログを開き、一覧を更新する
        /// </summary>
        public void AfterSSP()
        {
            // The list is shown again and the result opened. The selection is then cleared and the
            // list rebuilt with the new counts. Both mix buttons end up disabled because the
            // shared total is back to zero.
            _draw_obj.SetActive(true);
            OpenResultDialog();
            _mix_data.Reset();
            ResetSkillList();
            SetExeBtnActive();
            _mix_btn._invalid_flg = true;
            _mix_btn_pay._invalid_flg = true;
        }
        /// <summary>
        /// 実行ボタン切り替え
        /// </summary>
        private void SetExeBtnActive()
        {
            // With no free mixes left, for example free_num 0, the paid button is shown; otherwise
            // the normal button is shown.
            if (_response_data._free_num <= 0)
            {
                _mix_btn.gameObject.SetActive(false);
                _mix_btn_pay.gameObject.SetActive(true);
            }
            else
            {
                _mix_btn.gameObject.SetActive(true);
                _mix_btn_pay.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// ソートのフィルターをかける
        /// </summary>
        public void ExeSortFilter(SkillMixerSort.SORT a_sort, int[] a_sort_result)
        {
            // Maps item ID to unit for the first N units, where N is the dictionary size. The
            // scroll list is then emptied and the units are appended again in sort order. Every ID
            // in a_sort_result must be both a dictionary key and one of those units.
            _sort = a_sort;

            //OBJとスキル番号の対応
            Dictionary<int, GameObject> obj_num_skill_item_id = new Dictionary<int, GameObject>();
            for (int i = 0; i < _response_data._mixer_skill_dic.Count; i++)
            {
                int skill_item_id = _scroll_list.GetObjectList()[i].GetComponent<SkillCompositionUnit>().GetSkillData()._item_id;
                obj_num_skill_item_id.Add(skill_item_id, _scroll_list.GetObjectList()[i]);
            }
            // Setting the count to zero first lets each GetListPos/AddNum pair below place the
            // units in the new order.
            _scroll_list.SetNum(0);
            for (int i = 0; i < a_sort_result.Length; i++)
            {
                MixerSkillData skill_data = _response_data._mixer_skill_dic[a_sort_result[i]];
                GameObject temp_mixer_unit = obj_num_skill_item_id[a_sort_result[i]];
                temp_mixer_unit.SetActive(true);
                temp_mixer_unit.transform.localPosition = _scroll_list.GetListPos(-1);
                _scroll_list.AddNum(temp_mixer_unit, -1, -1);
            }

            // The bar, if there is one, is rescaled for the new item count.
            ScrollControlListBar bar = _scroll_list.GetBar();
            if (bar != null)
            {
                bar.SetScale();
            }

            string sort_name = string.Empty;
            // The display name for the sort is looked up and written into the text next to the
            // sort button.
            sort_name += SkillMixerSort.SORT_NAME[_sort];
            Common.SetFindTextVal(_sort_btn.transform.parent.gameObject, "_dytext_sort_type", sort_name);

            //ソートをボタンに反映
            _sort_btn.gameObject.transform.parent.gameObject.SetActive(true);

            // Moves the scroll position to rate 0 after the list is reordered.
            _scroll_list.SetPosY_fromRate(0, true, true);
        }
    }
}
