using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using GameLib;

namespace Friend
{
    public class FriendManager : CommonManager
    {
        private const string ASSET_CTRL_KEY = "FriendManager";

        [SerializeField]
        private GameObject _scene_obj = null;

        [SerializeField]
        private GameObject _bana_obj = null;

        [SerializeField]
        private GameObject _tab_list_obj = null;

        [SerializeField]
        private GameObject _fellow_obj = null;

        [SerializeField]
        private GameObject _approve_obj = null;

        [SerializeField]
        private GameObject _apply_obj = null;

        [SerializeField]
        private NaviChara _navi_chara = null;

        [SerializeField]
        private GameObject _search_obj = null;

        [SerializeField]
        private GameObject _dialog_applicate_obj = null;

        [SerializeField]
        private GameObject _dialog_applicate_max_obj = null;

        [SerializeField]
        private GameObject _dialog_refuse_obj = null;

        [SerializeField]
        private GameObject _dialog_permit_obj = null;

        [SerializeField]
        private GameObject _dialog_release_obj = null;

        [SerializeField]
        private GameObject _dialog_withdraw_obj = null;

        [SerializeField]
        private GameObject _dialog_search_obj = null;

        [SerializeField]
        private GameObject _dialog_over_obj = null;

        [SerializeField]
        private GameObject _rental_base_obj = null;

        [SerializeField]
        private GameObject _rental_not_got_item_obj = null;

        [SerializeField]
        private GameObject _rental_got_item_obj = null;

        [SerializeField]
        private GameObject _rental_next_icon_obj = null;

        [SerializeField]
        private TextUnit _text_point;

        [SerializeField]
        private ButtonAction _btnFriendInvite;

        [SerializeField]
        private GameObject _footer_obj = null;

        private static List<StdFriend.FriendData> _mg_friend_data_list = null;
        private static List<StdFriend.FriendData> _mg_friend_approval_data_list = null;
        private static List<StdFriend.FriendData> _mg_friend_apply_data_list = null;
        private static string _friend_search_id;

        private static HttpLoader _http_loader = null;
        private bool _start_scene_chk = false;
        private bool _chk_scene_flg = false;
        private static int _mg_tab_type = 0;
        private bool _mg_manage_dialog_flg = false;
        private bool _chk_view_list_update_flg = true;
        private bool _chk_view_update_flg = false;
        private Dictionary<string, string> _friend_rental_data;
        private Font _font;

        public override void AwakeBefore()
        {
        }

        public override void AwakeAfter()
        {
        }

        public override void Init()
        {
            _mg_tab_type = 0;
            _friend_search_id = string.Empty;

            _start_scene_chk = false;
            _chk_scene_flg = false;
            _mg_manage_dialog_flg = false;
            _chk_view_update_flg = false;

            SingletonMonoBehaviour<GUIScaler>.Instance.Init( 1138, 640 );
            _font = Resources.Load("FOT-NEWRODINPRON-DB") as Font;
        }

        public override void InitScene()
        {
            // フレンド情報データ初期化
            StdFriend.initFriendAppData(); // フレンド申請リスト　
            StdFriend.initFriendDBData(); // フレンド情報 

            StartCoroutine( "UpdateNaviData" );
            StartCoroutine( "UpdateFriendData" );
        }
        
        public override bool IsStartSceneOK()
        {
            return _start_scene_chk;
        }

        public override void StartScene()
        {
        }

        public override void InitScene_Step2()
        {
            LoadBGAsset( ASSET_CTRL_KEY );

            //フレンドデータのキャラデータが存在するか確認
            for( int i = 0; i < _mg_friend_data_list.Count; i++ ){
                GameAssetMgr.GetInstance().StartLoadAsset_CharaIcon( this, _mg_friend_data_list[i]._captain_chara_id, _mg_friend_data_list[i]._pose, _mg_friend_data_list[i]._costume, ASSET_CTRL_KEY );
            }

            for( int i = 0; i < _mg_friend_approval_data_list.Count; i++ ){
                GameAssetMgr.GetInstance().StartLoadAsset_CharaIcon( this, _mg_friend_approval_data_list[i]._captain_chara_id, _mg_friend_approval_data_list[i]._pose, _mg_friend_approval_data_list[i]._costume, ASSET_CTRL_KEY );
                
            }

            for( int i = 0; i < _mg_friend_apply_data_list.Count; i++ ){
                GameAssetMgr.GetInstance().StartLoadAsset_CharaIcon( this, _mg_friend_apply_data_list[i]._captain_chara_id, _mg_friend_apply_data_list[i]._pose, _mg_friend_apply_data_list[i]._costume, ASSET_CTRL_KEY );
            }

            //レンタル報酬対象パラメータセット
            List<int> set_reward_type = new List<int>();
            List<int> set_reward_id = new List<int>();
            set_reward_type.Add( int.Parse( _friend_rental_data["rental_reward_type"] ) );
            set_reward_type.Add( int.Parse( _friend_rental_data["rental_next_reward_type"] ) );
            set_reward_id.Add( int.Parse( _friend_rental_data["rental_reward_item_id"] ) );
            set_reward_id.Add( int.Parse( _friend_rental_data["rental_next_reward_item_id"] ) );
            //報酬パラメータを判別し、キャラ・アイテムのアイコンを取得
            for( int i = 0; i < set_reward_type.Count; i++ ){
                if( set_reward_type[i] == 1 ){
                    //キャラ
                    Dictionary<string, int> set_data = StdChara.CharaFormat( set_reward_id[i] );
                    GameAssetMgr.GetInstance().StartLoadAsset_CharaIcon( this, set_data["chara_id"], set_data["pose"], set_data["costume"], ASSET_CTRL_KEY );
                }else if( set_reward_type[i] == 2 ){
                    //アイテム
                    GameAssetMgr.GetInstance().StartLoadAsset_Item( this, set_reward_id[i], ASSET_CTRL_KEY );
                }   
            }

        }

        public override bool IsStartSceneOK_Step2()
        {
            if( GameMgr.GetInstance().IsLoading_CharaIcon() == true ){ return false; }
            if( GameAssetMgr.GetInstance().IsEndLoadAsset( ASSET_CTRL_KEY ) == false ){ return false; }
            return true;
        }

        public override void StartScene_Step2()
        {
            // serifをセット
            _navi_chara.SetSerifForList( NaviChara.PLACE_ID.FRIEND, -1 );
            _navi_chara.UpdateComment();

            int tmp_point  = UserItemHolder.GetInstance().GetItemNum( 13.ToString() );
            _text_point.SetText( tmp_point.ToString() );
            //背景画像セット.
            SetupBG();
            _chk_scene_flg = true;

            //バナーを描画
            _bana_obj.SetActive( true );
            //フレンド情報をセット
            _fellow_obj.SetActive( true );
            fnc_setFriendViewData();

            //対象バナーの終了時間をチェック
            Dictionary<string,object> get_invite_code_data = StdFriend.GetInviteCodeData();
            bool tmp_banner_flg = false;
            string tmp_start = string.Empty;
            string tmp_end = string.Empty;
            if( get_invite_code_data.ContainsKey( "start_time" ) == true ){
                tmp_start = get_invite_code_data[ "start_time" ].ToString();
            }
            if( get_invite_code_data.ContainsKey( "end_time" ) == true ){
                tmp_end = get_invite_code_data[ "end_time" ].ToString();
            }
            if( tmp_start != string.Empty && tmp_end != string.Empty ){
                tmp_banner_flg = TimeManager.IsPeriod( tmp_start, tmp_end );
            }

            //掲載期間内か確認
            bool caution_view_flg = Caution.StdCaution.getFriendInviteViewFlg();
            if( tmp_banner_flg == true && caution_view_flg == true ){
                if (_btnFriendInvite)
                {
                    _btnFriendInvite.SetActionFunction(delegate () {
                        _btnFriendInvite.ResetState();
                        if( SingletonMonoBehaviour<SnsManager>.Instance == null ){
                            Instantiate( Resources.Load( "Prefabs/Sns/dialog_friend_invite" ) );
                        }
                        SingletonMonoBehaviour<SnsManager>.Instance.Init( this );        
                    });
                }
            }else{
                //掲載期間外の場合はボタンを非表示にする
                _btnFriendInvite.gameObject.SetActive( false );
            }
        }

        public override void DestoryScene()
        {
            GameAssetMgr.GetInstance().ReleaseAsset( ASSET_CTRL_KEY );
            
            NaviChara.ReleaseAssetSerifData();
        }

        public override void Preparation()
        {
        }

        public override void PreparationLast()
        {
        }

        public override void StartBefore()
        {
        }

        public override void StartAfter()
        {
        }

        public override void Ready()
        {
        }

        public override void UpdateBefore()
        {
        }

        public override void UpdateAfter()
        {
            friendUpdate( _chk_scene_flg );
        }

        public void friendUpdate( bool a_start_chk )
        {
            //TAB切り替えチェック
            if( StdFriend.getFriendTabChangeFlg() == true ){
                fnc_chkFriendTabState();
                _chk_view_update_flg = true;
            }

            //徴集数ダイアログ表示
            if( StdFriend.getAppDialogFncFlg() == true ){
                bool max_over_flg = false;
                int set_dialog_type = StdFriend.getAppDialogViewType();
                switch( set_dialog_type ){
                case 0:
                    if( StdFriend.getFriendApplyMaxNum() <= _mg_friend_apply_data_list.Count ){
                        max_over_flg = true;
                    }
                    break;
                }
                if( max_over_flg == true ){
                    StdFriend.setAppDialogViewFlg( false );
                    StdFriend.setSeachDialogFlg( false );
                    if( set_dialog_type == 5 ){
                        StdFriend.setSeachDialogFlg( true );
                        StdFriend.setAppDialogViewFlg( true );
                        StdFriend.setAppDialogViewType( 0 );
                    }
                    fnc_setFriendViewData();
                    
                    _dialog_over_obj.SetActive( true );
                    GameObject dialog_obj = Common.GetFindGameObj( _dialog_over_obj, "DialogFriendApplyOver" );
                    GameObject over_apply_obj = Common.GetFindGameObj( _dialog_over_obj, "MyApplyMax" );
                    GameObject over_friend_obj = Common.GetFindGameObj( _dialog_over_obj, "FriendApplyMax" );
                    dialog_obj.SetActive( true );
                    over_apply_obj.SetActive( true );
                    over_friend_obj.SetActive( false );
                }else{
                    //認証データがあった場合は、
                    StartCoroutine( "ChangeStateFriendData" );
                }
                StdFriend.setAppDialogFncFlg( false );
            }

            bool chk_view_dialog_flg = StdFriend.getAppDialogViewFlg();
            if( _mg_manage_dialog_flg != chk_view_dialog_flg ){
                _mg_manage_dialog_flg = chk_view_dialog_flg;
                _chk_view_update_flg = true;
            }

            //Viewの変更チェック
            if( _chk_view_update_flg == true ){
                fnc_setFriendViewData();
                _chk_view_update_flg = false;
            }

        }

        private void fnc_deleteFriendSceneList( GameObject list_obj )
        {
            ScrollControlList list_ctrl = list_obj.GetComponent<ScrollControlList>();

            Common.DeleteChildAll( list_obj );
            list_ctrl.ClearObjectList();
            list_ctrl.ClearRendererList();
            list_ctrl.SetNum( 0 );
        }

        private void fnc_createFriendSceneList( List<StdFriend.FriendData> src_list )
        {
            GameObject get_obj;
            switch( _mg_tab_type ){
                case 0:
                get_obj = Common.GetFindGameObj( _fellow_obj, "List" );
                break;

                case 1:
                get_obj = Common.GetFindGameObj( _approve_obj, "List" );
                break;

                case 2:
                get_obj = Common.GetFindGameObj( _apply_obj, "List" );
                break;

                default:
                get_obj = Common.GetFindGameObj( _fellow_obj, "List" );
                break;
            }
            
            GameObject list_obj = Common.GetFindGameObj( get_obj, "List" );
            
            ScrollControlList list_ctrl = list_obj.GetComponent<ScrollControlList>();

            // 既存のアイテムがあるならば削除する
            fnc_deleteFriendSceneList( list_obj );
            
            GameObject set_node = Common.GetFindGameObj( get_obj, "Set" );

            // フレンド一覧を作成
            for( int i = 0; i < src_list.Count; i++ ){
                GameObject friend_node;
                friend_node = Object.Instantiate( set_node ) as GameObject;
                StdFriend.FriendData tmp_friend_data = src_list[i];
                tmp_friend_data._work_obj = friend_node;
                friend_node.SetActive( true );
                
                fnc_setupFriendNode( friend_node, src_list[i] );

                list_ctrl.SetObjectParam( ref friend_node, list_ctrl.GetNum() );
                list_ctrl.AddNum( friend_node, -1f, -1f );
            }

            // バー調整
            ScrollControlListBar bar = list_ctrl.GetBar();

            if( bar != null ){
                // スクロールバーを調整する
                bar.SetScale();
            }
            
        }

        private void fnc_setupFriendNode( GameObject friend_node, StdFriend.FriendData src_data )
        {
            //文字情報をセット
            SetCharaParam( friend_node, src_data );
            //アイコンのセット
            GameObject icon_obj = Common.GetFindGameObj( friend_node, "Icon" );
            ObjectIcon icon_ctrl = icon_obj.GetComponent<ObjectIcon>();
            icon_ctrl.SetIcon( ObjectIcon.TYPE.CHARA_ICON, ObjectIcon.SIZE.SIZE_96, src_data._captain_chara_id, src_data._pose, src_data._costume, ObjectIcon.FRAME.NOT_TOUCH );

            icon_ctrl.SetExpeditionActive(false);
            
            //新着アイコンのセット
            GameObject new_icon_obj = Common.GetFindGameObj( friend_node, "icon_new" );
            new_icon_obj.SetActive(false);

            Common.Log2("new_flg："+src_data._new_flg,1);
            if( src_data._new_flg == 1 ){
                new_icon_obj.SetActive( true );
            }

            //ボタン機能
            switch( _mg_tab_type ){
            case 0:
                GameObject btn_obj = Common.GetFindGameObj( friend_node, "btn" );
                FriendButtonAction tmp_action = btn_obj.GetComponent<FriendButtonAction>();
                if( tmp_action == null ){
                    btn_obj.AddComponent( typeof( FriendButtonAction ) );
                    tmp_action = btn_obj.GetComponent<FriendButtonAction>();
                    float tmp_f = 3f;
                    tmp_action.SetMoveSpeed( tmp_f );
                    tmp_action.setBtnType( 0 );
                    tmp_action.setSelectUserData( src_data );
                }
                break;

            case 1:
                GameObject friend_check_btn = Common.GetFindGameObj( friend_node, "friend_0" );
                GameObject friend_permit_btn = Common.GetFindGameObj( friend_node, "friend_1" );

                FriendButtonAction friend_check_action = friend_check_btn.GetComponent<FriendButtonAction>();
                FriendButtonAction friend_permit_action = friend_permit_btn.GetComponent<FriendButtonAction>();

                if( friend_check_action == null ){
                    friend_check_btn.AddComponent( typeof( FriendButtonAction ) );
                    friend_check_action = friend_check_btn.GetComponent<FriendButtonAction>();
                    float check_f = 3f;
                    friend_check_action.SetMoveSpeed( check_f );
                    friend_check_action.setBtnType( 1 );
                    friend_check_action.setSelectUserData( src_data );
                }

                if( friend_permit_action == null ){
                    friend_permit_btn.AddComponent( typeof( FriendButtonAction ) );
                    friend_permit_action = friend_permit_btn.GetComponent<FriendButtonAction>();
                    friend_permit_action.SetMoveSpeed( 3 );
                    friend_permit_action.setBtnType( 2 );
                    friend_permit_action.setSelectUserData( src_data );
                    int tmp_num  = StdFriend.getFriendNum();
                    int tmp_max_num  = StdFriend.getFriendMaxNum();
                    if( tmp_max_num <= tmp_num ){
                        friend_permit_btn.SetActive( false );
                    }
                }
                break;

            case 2:
                GameObject apply_btn_obj = Common.GetFindGameObj( friend_node, "btn" );
                FriendButtonAction apply_tmp_action = apply_btn_obj.GetComponent<FriendButtonAction>();
                if( apply_tmp_action == null ){
                    apply_btn_obj.AddComponent( typeof( FriendButtonAction ) );
                    apply_tmp_action = apply_btn_obj.GetComponent<FriendButtonAction>();
                    float apply_f = 3f;
                    apply_tmp_action.SetMoveSpeed( apply_f );
                    apply_tmp_action.setBtnType( 4 );
                    apply_tmp_action.setSelectUserData( src_data );
                }
                break;

            default:
                break;
            }
        }

        private IEnumerator UpdateFriendData()
        {
            Dictionary<string,object> set_query = new Dictionary<string, object>();
            // フレンド情報一式
            _http_loader = new HttpLoader();
            _http_loader.Startup();
            _http_loader.AddRequest( "scene_start", Common.GetWebServerURL("web/friend/get_friend_data.php"), set_query, HttpRequest2.SIMPLE_MODE.NONE, true );
            _http_loader.StartRequest();
            
            while( _http_loader.IsCmpAll() == false )
            {
                yield return 0;
            }
            
            Dictionary<string, object> result_data = _http_loader.GetResponceData( "scene_start" );
            StdFriend.setFriendDBData( result_data, 0 );
            _mg_friend_data_list = StdFriend.getFriendList();
            _mg_friend_approval_data_list = StdFriend.getFriendApprovalList();
            _mg_friend_apply_data_list = StdFriend.getFriendApplyList();
            _friend_rental_data = StdFriend.getFriendRentalData();
            
            _start_scene_chk = true;
        }

        private IEnumerator UpdateNaviData()
        {
            NaviChara.LoadSerifData( this, new List<int>(){ -1 }, 105 );
            while( NaviChara.IsLoadingSerifData() == true ){ yield return 0; }
        }

        private IEnumerator ChangeStateFriendData()
        {
            int dialog_type = StdFriend.getAppDialogViewType();
            StdFriend.FriendData set_user_data = StdFriend.getFriendUserData(); 

            string use_web_url = string.Empty;
            int result_type = 1;
            switch( dialog_type ){
            case 0:
                use_web_url = "web/friend/exe_friend_applicate.php";
                break;

            case 3:
                use_web_url = "web/friend/exe_friend_permit.php";
                break;

            case 2:
                use_web_url = "web/friend/exe_friend_refuse.php";
                break;

            case 4:
                use_web_url = "web/friend/exe_friend_release.php";
                break;

            case 6:
                use_web_url = "web/friend/exe_friend_withdraw.php";
                break;

            case 5:
                use_web_url = "web/friend/exe_friend_search.php";
                break;

            default:
                use_web_url = string.Empty;
                break;
            }

            Dictionary<string,object> set_query = new Dictionary<string, object>();
            set_query[ "target_user_id" ] = set_user_data._user_id;
            // 一覧更新フラグ
            _chk_view_list_update_flg = true;
            //サーバーに渡すパラメータセット
            if( dialog_type == 5 ){
                // ユーザーサーチの場合は、一覧の更新をしない
                _chk_view_list_update_flg = false;
                set_query[ "target_user_id" ] = StdFriend.getFriendInputId();
                result_type = 2;
                bool tmp_use_user_id_flg = false;
                //未入力または自分のIDの場合は検索結果をクリア
                if( set_query[ "target_user_id" ] == null || set_query[ "target_user_id" ].ToString() == string.Empty ||
                    set_query[ "target_user_id" ].ToString() == UserData.GetUserId().ToString() ){
                    StdFriend.FriendData tmp_friend_data = StdFriend.ResetFriendData();
                    StdFriend.setFriendUserData( tmp_friend_data );
                    
                    StdFriend.setSeachDialogFlg( true );
                    StdFriend.setAppDialogViewFlg( true );
                    StdFriend.setAppDialogViewType( 0 );
                    
                    _chk_view_update_flg = true;
                    yield break;
                }

                long chk_number = 0;
                bool tmp_use_id_flg = long.TryParse( set_query[ "target_user_id" ].ToString(), out chk_number );
                if( tmp_use_id_flg == false ){
                    //ユーザーIDは使用できません。
                    tmp_use_user_id_flg = true;
                }

                //データ検索開始
                if( tmp_use_user_id_flg == false ){
                    //フレンドリストに存在するかチェック
                    for( int i = 0; i < _mg_friend_data_list.Count; i++ ){
                        if( _mg_friend_data_list[i]._user_id == long.Parse( set_query[ "target_user_id" ].ToString() ) ){
                            StdFriend.setFriendUserData( _mg_friend_data_list[i] );
                            tmp_use_user_id_flg = true;
                        }
                    }
                    
                    for( int i = 0; i < _mg_friend_approval_data_list.Count; i++ ){
                        if( _mg_friend_approval_data_list[i]._user_id == long.Parse( set_query[ "target_user_id" ].ToString() ) ){
                            StdFriend.setFriendUserData( _mg_friend_approval_data_list[i] );
                            tmp_use_user_id_flg = true;
                        }
                    }
                    
                    for( int i = 0; i < _mg_friend_apply_data_list.Count; i++ ){
                        if( _mg_friend_apply_data_list[i]._user_id == long.Parse( set_query[ "target_user_id" ].ToString() ) ){
                            StdFriend.setFriendUserData( _mg_friend_apply_data_list[i] );
                            tmp_use_user_id_flg = true;
                        }
                    }
                }
                
                //検索データが存在した場合は、ダイアログウインドウ表示
                if( tmp_use_user_id_flg == true ){
                    StdFriend.setSeachDialogFlg( true );
                    StdFriend.setAppDialogViewFlg( true );
                    StdFriend.setAppDialogViewType( 0 );
                    
                    _chk_view_update_flg = true;
                    yield break;
                }
            }

            //サーバーに申請妥当性を確認
            _http_loader = new HttpLoader();
            _http_loader.Startup();
            _http_loader.AddRequest( "scene_update", Common.GetWebServerURL( use_web_url ), set_query, HttpRequest2.SIMPLE_MODE.NONE, true );
            _http_loader.StartRequest();

            while( _http_loader.IsCmpAll() == false )
            {
                yield return 0;
            }

            Dictionary<string, object> result_data = _http_loader.GetResponceData( "scene_update" );
            StdFriend.setFriendDBData( result_data, result_type );
            _mg_friend_data_list = StdFriend.getFriendList();
            _mg_friend_approval_data_list = StdFriend.getFriendApprovalList();
            _mg_friend_apply_data_list = StdFriend.getFriendApplyList();
            
            //リストデータのアイコン情報を取得する
            for( int i = 0; i < _mg_friend_data_list.Count; i++ ){
                GameAssetMgr.GetInstance().StartLoadAsset_CharaIcon( this, _mg_friend_data_list[i]._captain_chara_id, _mg_friend_data_list[i]._pose, _mg_friend_data_list[i]._costume, ASSET_CTRL_KEY );
            }

            for( int i = 0; i < _mg_friend_approval_data_list.Count; i++ ){
                GameAssetMgr.GetInstance().StartLoadAsset_CharaIcon( this, _mg_friend_approval_data_list[i]._captain_chara_id, _mg_friend_approval_data_list[i]._pose, _mg_friend_approval_data_list[i]._costume, ASSET_CTRL_KEY );
            }

            for( int i = 0; i < _mg_friend_apply_data_list.Count; i++ ){
                GameAssetMgr.GetInstance().StartLoadAsset_CharaIcon( this, _mg_friend_apply_data_list[i]._captain_chara_id, _mg_friend_apply_data_list[i]._pose, _mg_friend_apply_data_list[i]._costume, ASSET_CTRL_KEY );
            }
            
            //ユーザーサーチだった場合はサーチ情報を取得する
            if( dialog_type == 5 ){
                set_user_data = StdFriend.getFriendUserData();
                if( set_user_data._user_name != null && set_user_data._new_flg == 1){
                    GameAssetMgr.GetInstance().StartLoadAsset_CharaIcon( this, set_user_data._captain_chara_id, set_user_data._pose, set_user_data._costume, ASSET_CTRL_KEY );
                }
            }

            //キャラデータが存在するか確認
            while( GameAssetMgr.GetInstance().IsEndLoadAsset( ASSET_CTRL_KEY ) == false )
            {
                yield return 0;
            }

            Common.Log2("Friend img chara data download!!", 1);
            //ダイアログ表示判定
            if( StdFriend.getMaxDialogViewType() < 0 ){
                //ダイアログ正常終了
                StdFriend.setAppDialogViewFlg( false );
            }
            
            //検索画面を開かれている状態の場合はセット
            StdFriend.setSeachDialogFlg( false );
            if( dialog_type == 5 ){
                StdFriend.setSeachDialogFlg( true );
                StdFriend.setAppDialogViewFlg( true );
                StdFriend.setAppDialogViewType( 0 );
            }
            //ダイアログ枠数エラーの場合のみ停止。
            if( 0 <= StdFriend.getMaxDialogViewType() ){
                StdFriend.setAppDialogViewFlg( true );
            }
            _chk_view_update_flg = true;
            Common.Log2("Friend chara data update!!", 1);
        }

        private void fnc_chkFriendTabState()
        {
            TabControl t_ctrl = _tab_list_obj.gameObject.GetComponent<TabControl>();
            int check_num = t_ctrl.getTabIndex();
            if( _mg_tab_type != check_num ){
                _mg_tab_type = check_num;
                _chk_view_list_update_flg = true;
                StdFriend.setFriendTabChangeFlg( false );
                Common.Log2( "fnc_chkTabState:"+_mg_tab_type, 1 );
            }
        }

        private void fnc_TabStateClear()
        {
            _mg_tab_type = 0;
            TabControl t_ctrl = _tab_list_obj.gameObject.GetComponent<TabControl>();
            t_ctrl.ChangeTab( _mg_tab_type );
            Common.Log2( "TabStateClear:"+_mg_tab_type, 1 );
        }

        private void fnc_setFriendViewData()
        {
            //ボトムのView設定

            fnc_SetFriendBaseViewData();

            //フレンドリストView設定
            fnc_SetFriendListViewData();

            //フレンドリストタブView設定
            fnc_SetFriendTabViewData( _mg_tab_type );
            
            //フレンドダイアログView設定
            fnc_SetFriendDialogViewData( _mg_manage_dialog_flg );
            
            //レンタルパート設定
            fnc_SetRentalViewData();
            
            //フッター設定
            fnc_SetFooterViewData();
        }

        private void fnc_SetFriendBaseViewData()
        {
            //ボタンの切り替え
            FriendButtonAction tmp_action = _search_obj.GetComponent<FriendButtonAction>();
            tmp_action.setBtnType( 10 );
        }

        private void fnc_SetFriendListViewData()
        {
            if( _chk_view_list_update_flg == true ){
                StartCoroutine( "CreateListData" );
            }
        }

        private IEnumerator CreateListData()
        {
            //タブによってリストを切り替え
            List<StdFriend.FriendData> set_view_list = _mg_friend_data_list;
            switch( _mg_tab_type ){
            case 0:
                set_view_list = _mg_friend_data_list;
                break;

            case 1:
                set_view_list = _mg_friend_approval_data_list;
                break;

            case 2:
                set_view_list = _mg_friend_apply_data_list;
                break;

            default:
                set_view_list = _mg_friend_data_list;
                break;
            }
            //リストを作成
            fnc_createFriendSceneList( set_view_list );
            Common.Log2("@@**@@CreateList end", 1);
            yield return null;
        }

        private void fnc_SetFriendTabViewData( int a_tab_type )
        {
            //各タブのメッセージ枠切り替え
            GameObject tab0_obj = Common.GetFindGameObj( _tab_list_obj, "Tab1" );
            GameObject tab0_check_obj = Common.GetFindGameObj( tab0_obj, "Check" );
            GameObject tab1_obj = Common.GetFindGameObj( _tab_list_obj, "Tab2" ); 
            GameObject tab1_check_obj = Common.GetFindGameObj( tab1_obj, "Check" ); 
            GameObject tab2_obj = Common.GetFindGameObj( _tab_list_obj, "Tab3" ); 
            GameObject tab2_check_obj = Common.GetFindGameObj( tab2_obj, "Check" ); 

            //レポートチェック状態の更新
            tab0_check_obj.SetActive( false );
            tab1_check_obj.SetActive( false );
            tab2_check_obj.SetActive( false );

            GameObject tab0_on_obj = Common.GetFindGameObj( tab0_obj, "On" );
            GameObject tab0_off_obj = Common.GetFindGameObj( tab0_obj, "Off" );
            GameObject tab2_on_obj = Common.GetFindGameObj( tab2_obj, "On" );
            GameObject tab2_off_obj = Common.GetFindGameObj( tab2_obj, "Off" );

            //フレンド数　フレンド数最大
            int tmp_friend_num  = StdFriend.getFriendNum();
            int tmp_friend_max_num  = StdFriend.getFriendMaxNum();
            //フレンド申請依頼数　フレンド申請依頼数最大
            int tmp_apply_num  = StdFriend.getFriendApplyNum();
            int tmp_apply_max_num  = StdFriend.getFriendApplyMaxNum();

            //TAB文言設定
            string tmp_friend_num_str = SetTabNumString( tmp_friend_num );
            string tmp_friend_max_num_str = SetTabNumString( tmp_friend_max_num );
            string tmp_apply_num_str = SetTabNumString( tmp_apply_num );
            string tmp_apply_max_num_str = SetTabNumString( tmp_apply_max_num );
            
            Common.SetFindTextVal( tab0_on_obj, "_dytext_friendCount", tmp_friend_num_str );
            Common.SetFindTextVal( tab0_on_obj, "_dytext_friendCount_max", tmp_friend_max_num_str );
            Common.SetFindTextVal( tab0_off_obj, "_dytext_friendCount", tmp_friend_num_str );
            Common.SetFindTextVal( tab0_off_obj, "_dytext_friendCount_max", tmp_friend_max_num_str );

            Common.SetFindTextVal( tab2_on_obj, "_dytext_friendCount", tmp_apply_num_str );
            Common.SetFindTextVal( tab2_on_obj, "_dytext_friendCount_max", tmp_apply_max_num_str );
            Common.SetFindTextVal( tab2_off_obj, "_dytext_friendCount", tmp_apply_num_str );
            Common.SetFindTextVal( tab2_off_obj, "_dytext_friendCount_max", tmp_apply_max_num_str );

            Common.Log2("@@@!!!承認ｶｳﾝﾄ:"+_mg_friend_approval_data_list.Count, 1);
            TabCheck tmp_check_ctrl = tab1_check_obj.GetComponent<TabCheck>();
            tmp_check_ctrl.SetNum( _mg_friend_approval_data_list.Count );
            if( 0 < _mg_friend_approval_data_list.Count ){
                tab1_check_obj.SetActive( true );
            }

            //選択されたタブの表示を切り替え
            switch( a_tab_type ){
            case 0:
                _fellow_obj.SetActive( true );
                _approve_obj.SetActive( false );
                _apply_obj.SetActive( false );
                break;

            case 1:
                _fellow_obj.SetActive( false );
                _approve_obj.SetActive( true );
                _apply_obj.SetActive( false );
                break;

            case 2:
                _fellow_obj.SetActive( false );
                _approve_obj.SetActive( false );
                _apply_obj.SetActive( true );
                break;
            }

        }

        private void fnc_SetFriendDialogViewData( bool a_view_flg )
        {
            _dialog_release_obj.SetActive( false );
            _dialog_refuse_obj.SetActive( false );
            _dialog_permit_obj.SetActive( false );
            _dialog_applicate_obj.SetActive( false );
            _dialog_applicate_max_obj.SetActive( false );
            _dialog_withdraw_obj.SetActive( false );
            _dialog_search_obj.SetActive( false );
            //ダイアログ表示か確認
            if( a_view_flg == true ){
                //検索ダイアログ表示
                if( StdFriend.getSeachDialogFlg() == true ){
                    fnc_SetSearchDialogViewData();
                }else if( StdFriend.getMaxDialogViewType() == 2 ){
                    Common.Log2("Friend over request!!", 1);
                    int dialog_type = StdFriend.getAppDialogViewType();
                    StdFriend.setAppDialogViewFlg( false );
                    StdFriend.setSeachDialogFlg( false );
                    if( dialog_type == 5 ){
                        StdFriend.setSeachDialogFlg( true );
                        StdFriend.setAppDialogViewFlg( true );
                        StdFriend.setAppDialogViewType( 0 );
                    }
                    StdFriend.setMaxDialogViewType( -1 );
                    fnc_setFriendViewData();
                    Common.Log2("Friend over dialog!!", 1);
                    _dialog_over_obj.SetActive( true );
                    GameObject dialog_obj = Common.GetFindGameObj( _dialog_over_obj, "DialogFriendApplyOver" );
                    GameObject over_apply_obj = Common.GetFindGameObj( _dialog_over_obj, "MyApplyMax" );
                    GameObject over_friend_obj = Common.GetFindGameObj( _dialog_over_obj, "FriendApplyMax" );
                    dialog_obj.SetActive( true );
                    over_apply_obj.SetActive( false );
                    over_friend_obj.SetActive( true );
                    
                    return;
                }else if( StdFriend.getMaxDialogViewType() == 0 || 
                            StdFriend.getMaxDialogViewType() == 1 ){
                    fnc_SetFriendMaxDialogViewData();
                    Common.Log2("dialog view max:", 1);
                }else{
                    fnc_SetListDialogViewData();
                }
            }
        }

        private void fnc_SetFriendMaxDialogViewData()
        {
            _dialog_applicate_max_obj.SetActive( false );
            //Close 
            GameObject close_obj = Common.GetFindGameObj( _dialog_applicate_max_obj, "ButtonClose" );
            FriendButtonAction action_close = close_obj.GetComponent<FriendButtonAction>();
            action_close.setBtnType( 12 );
            action_close.SetPlaySe( "se_0002" );
            if(StdFriend.getMaxDialogViewType() == 0 ){
                Common.SetFindTextVal( _dialog_applicate_max_obj, "text_confirm_disable_applicate", " 超過好友數量無法申請好友" );
                _dialog_applicate_max_obj.SetActive( true );
                StdFriend.setMaxDialogViewType( -1 );
            }else if( StdFriend.getMaxDialogViewType() == 1 ){
                Common.SetFindTextVal( _dialog_applicate_max_obj, "text_confirm_disable_applicate", "對方好友數量已達上限，\n無法進行好友申請" );
                _dialog_applicate_max_obj.SetActive( true );
                StdFriend.setMaxDialogViewType( -1 );
            }            
        }

        private void fnc_SetSearchDialogViewData()
        {
            int dialog_type = StdFriend.getAppDialogViewType();
            GameObject found_item_obj = Common.GetFindGameObj( _dialog_search_obj, "found(検索にユーザーがヒット)" );
            GameObject notfound_item_obj = Common.GetFindGameObj( _dialog_search_obj, "notfound(検索にユーザーがヒットせず)" );
            found_item_obj.SetActive( false );
            notfound_item_obj.SetActive( false );

            GameObject close_obj = Common.GetFindGameObj( _dialog_search_obj, "ButtonClose" );
            //自分のＩＤ設定
            Common.SetFindTextVal( _dialog_search_obj, "_dytext_myID", GetUserId().ToString() );
            //サーチボタン
            GameObject search_obj = Common.GetFindGameObj( _dialog_search_obj, "button_search" );
            FriendButtonAction tmp_action = search_obj.GetComponent<FriendButtonAction>();
            tmp_action.setBtnType( 11 );

            //サーチデータ存在するか確認
            if( dialog_type == 0 ){
                StdFriend.FriendData search_data = StdFriend.getFriendUserData();
                if( search_data._user_name != null ){ 
                    if (search_data._new_flg == 1) {
                        GameObject icon_obj = Common.GetFindGameObj( found_item_obj, "Icon" );
                        ObjectIcon icon_ctrl = icon_obj.GetComponent<ObjectIcon>();
                        icon_ctrl.SetIcon( ObjectIcon.TYPE.CHARA_ICON, ObjectIcon.SIZE.SIZE_96, search_data._captain_chara_id, search_data._pose, search_data._costume, ObjectIcon.FRAME.NOT_TOUCH );
                        icon_ctrl.SetBackActive( true );
                        icon_ctrl.SetExpeditionActive( false );
				        //文字情報をセット
				        SetCharaParam( found_item_obj, search_data );
				        //申請ボタン
				        GameObject btn_obj = Common.GetFindGameObj( _dialog_search_obj, "button_applicate" );
				        FriendButtonAction action = btn_obj.GetComponent<FriendButtonAction>();
				        action.setBtnType( 8 );
                        found_item_obj.SetActive( true );
                    }else{
                        //フレンドならばぼたんを変更
                        string tmp_notice = "已是好友，或者是正在處理申請當中。";
                        Common.SetFindTextVal( notfound_item_obj, "text_tab3_notice", tmp_notice );
                        notfound_item_obj.SetActive( true );
                    }
                }else{
                    string tmp_notice = "查無此人。";
                    Common.SetFindTextVal( notfound_item_obj, "text_tab3_notice", tmp_notice );
                    notfound_item_obj.SetActive( true );
                }
            }

            //Close 　設定を最後に
            FriendButtonAction action_close = close_obj.GetComponent<FriendButtonAction>();
            action_close.setBtnType( 12 );
            action_close.SetPlaySe( "se_0002" );
            _dialog_search_obj.SetActive( true );
        }

        private void fnc_SetListDialogViewData()
        {
            StdFriend.FriendData set_user_data = StdFriend.getFriendUserData();

            switch( _mg_tab_type ){
            case 0:
                GameObject rel_dialog_0_obj = Common.GetFindGameObj( _dialog_release_obj, "Dialog0" );
                GameObject rel_dialog_0_set_obj = Common.GetFindGameObj( rel_dialog_0_obj, "Set" );
                GameObject rel_close_obj = Common.GetFindGameObj( rel_dialog_0_obj, "ButtonClose" );

                //アイコン
                GameObject rel_icon_obj = Common.GetFindGameObj( rel_dialog_0_set_obj, "Icon" );
                ObjectIcon rel_icon_ctrl = rel_icon_obj.GetComponent<ObjectIcon>();
                rel_icon_ctrl.SetIcon( ObjectIcon.TYPE.CHARA_ICON, ObjectIcon.SIZE.SIZE_96, set_user_data._captain_chara_id, set_user_data._pose, set_user_data._costume, ObjectIcon.FRAME.NOT_TOUCH );
                rel_icon_ctrl.SetBackActive( true );
                rel_icon_ctrl.SetExpeditionActive( false );
                //文言
                SetCharaParam( rel_dialog_0_set_obj, set_user_data );
                //ボタン
                GameObject rel_btn_obj = Common.GetFindGameObj( rel_dialog_0_obj, "button_release" );
                FriendButtonAction rel_action = rel_btn_obj.GetComponent<FriendButtonAction>();
                rel_action.setBtnType( 5 );

                //Close
                FriendButtonAction action_close = rel_close_obj.GetComponent<FriendButtonAction>();
                action_close.setBtnType( 12 );
                action_close.SetPlaySe( "se_0002" );
                _dialog_release_obj.SetActive( true );
                break;

            case 1:
                int dialog_type = StdFriend.getAppDialogViewType();
                GameObject per_dialog_0_obj = Common.GetFindGameObj( _dialog_permit_obj, "Dialog0" );
                if( dialog_type == 2 ){
                    per_dialog_0_obj = Common.GetFindGameObj( _dialog_refuse_obj, "Dialog0" );
                }
                GameObject per_dialog_0_set_obj = Common.GetFindGameObj( per_dialog_0_obj, "Set" );
                GameObject per_close_obj = Common.GetFindGameObj( per_dialog_0_obj, "ButtonClose" );

                //アイコン
                GameObject per_icon_obj = Common.GetFindGameObj( per_dialog_0_set_obj, "Icon" );
                ObjectIcon per_icon_ctrl = per_icon_obj.GetComponent<ObjectIcon>();
                per_icon_ctrl.SetIcon( ObjectIcon.TYPE.CHARA_ICON, ObjectIcon.SIZE.SIZE_96, set_user_data._captain_chara_id, set_user_data._pose, set_user_data._costume, ObjectIcon.FRAME.NOT_TOUCH );
                per_icon_ctrl.SetBackActive( true );
                per_icon_ctrl.SetExpeditionActive( false );
                //文言
                SetCharaParam( per_dialog_0_set_obj, set_user_data );
                FriendButtonAction per_action_close = per_close_obj.GetComponent<FriendButtonAction>();
                per_action_close.setBtnType( 12 );
                per_action_close.SetPlaySe( "se_0002" );

                if( dialog_type == 2 ){
                    //ボタン
                    GameObject ref_btn_obj = Common.GetFindGameObj( per_dialog_0_obj, "button_refuse" );
                    FriendButtonAction ref_action = ref_btn_obj.GetComponent<FriendButtonAction>();
                    ref_action.setBtnType( 6 );

                    _dialog_refuse_obj.SetActive( true );
                }else if( dialog_type == 3 ){
                    //ボタン
                    GameObject per_btn_obj = Common.GetFindGameObj( per_dialog_0_obj, "button_permit" );
                    FriendButtonAction per_action = per_btn_obj.GetComponent<FriendButtonAction>();
                    per_action.setBtnType( 7 );
                    //フレンド人数が満タンのパターンを確認
                    int tmp_num = StdFriend.getFriendNum();
                    int tmp_max_num = StdFriend.getFriendMaxNum();
                    per_btn_obj.SetActive( tmp_num < tmp_max_num );

                    _dialog_permit_obj.SetActive( true );
                }
                break;

            case 2:
                GameObject withdraw_dialog_0_obj = Common.GetFindGameObj( _dialog_withdraw_obj, "Dialog0" );
                GameObject withdraw_dialog_0_set_obj = Common.GetFindGameObj( withdraw_dialog_0_obj, "Set" );
                GameObject withdraw_close_obj = Common.GetFindGameObj( withdraw_dialog_0_obj, "ButtonClose" );   

                //アイコン
                GameObject withdraw_icon_obj = Common.GetFindGameObj( withdraw_dialog_0_set_obj, "Icon" );
                ObjectIcon withdraw_icon_ctrl = withdraw_icon_obj.GetComponent<ObjectIcon>();
                withdraw_icon_ctrl.SetIcon( ObjectIcon.TYPE.CHARA_ICON, ObjectIcon.SIZE.SIZE_96, set_user_data._captain_chara_id, set_user_data._pose, set_user_data._costume, ObjectIcon.FRAME.NOT_TOUCH );
                withdraw_icon_ctrl.SetBackActive( true );
                withdraw_icon_ctrl.SetExpeditionActive( false );
                //文言
                SetCharaParam( withdraw_dialog_0_set_obj, set_user_data );
                //ボタン
                GameObject withdraw_btn_obj = Common.GetFindGameObj( withdraw_dialog_0_obj, "button_release" );
                FriendButtonAction withdraw_action = withdraw_btn_obj.GetComponent<FriendButtonAction>();
                withdraw_action.setBtnType( 5 );

                //Close
                FriendButtonAction action_close_withdraw = withdraw_close_obj.GetComponent<FriendButtonAction>();
                action_close_withdraw.setBtnType( 12 );
                action_close_withdraw.SetPlaySe( "se_0002" );
                _dialog_withdraw_obj.SetActive( true );
                break;

            default:
                break;
            }
        }
        
        private void fnc_SetFooterViewData()
        {
            GameObject foot_set_obj = Common.GetFindGameObj( _footer_obj, "Footer" );
            Footer foot_ctrl = foot_set_obj.GetComponent<Footer>();
            string tmp_foot_text = string.Empty;
            switch( _mg_tab_type ){
            case 0:
                tmp_foot_text = "可以確認或解除目前的好友。";
                break;

            case 1:
                tmp_foot_text = "可以承認或拒絕其他玩家目前向您提出的交友申請。";
                break;

            case 2:
                tmp_foot_text = "可以取消您目前向其他玩家提出的交友申請。";
                break;
                
            default:
                tmp_foot_text = string.Empty;
                break;
            }
            
            foot_ctrl.SetMessageText( tmp_foot_text );
        }
        
        private void fnc_SetRentalViewData()
        {
            //レンタル対象パート表示　
            _rental_base_obj.SetActive( true );
            //パラメータセット
            int rental_point = int.Parse(_friend_rental_data["rental_point"]);
            int rental_point_max = int.Parse(_friend_rental_data["rental_point_max"]);
            int rental_reward_get_flg = int.Parse(_friend_rental_data["rental_reward_get_flg"]);
            //未取得・取得済み判定
            _rental_not_got_item_obj.SetActive( false );
            _rental_got_item_obj.SetActive( false );
            if( rental_reward_get_flg == 0 ){
                //報酬データの判定
                Dictionary<string, int> set_data = SetRentalDataParam( _friend_rental_data, 0 );
                
                ObjectIcon.TYPE tmp_icon_type = ObjectIcon.TYPE.ITEM;
                if( set_data[ "reward_type" ] == 1 ){
                    tmp_icon_type = ObjectIcon.TYPE.CHARA_ICON;
                }
                Common.Log2( "set_icon_id:"+set_data[ "icon_id" ]+"set_icon_param_1:"+set_data[ "icon_param_1" ]+"set_icon_param_2:"+set_data[ "icon_param_2" ], 1 );
                GameObject rental_icon_obj = Common.GetFindGameObj( _rental_not_got_item_obj, "Icon" );
                ObjectIcon rental_icon_ctrl = rental_icon_obj.GetComponent<ObjectIcon>(); 
                rental_icon_ctrl.SetIcon( tmp_icon_type, ObjectIcon.SIZE.SIZE_96, set_data[ "icon_id" ], set_data[ "icon_param_1" ], set_data[ "icon_param_2" ], ObjectIcon.FRAME.NOT_TOUCH );
                Common.SetFindTextVal( _rental_not_got_item_obj, "_dytext_rental_point", rental_point.ToString("#,0") );
                Common.SetFindTextVal( _rental_not_got_item_obj, "_dytext_rental_point_MAX", rental_point_max.ToString("#,0") );

                GameObject gage_obj = Common.GetFindGameObj( _rental_not_got_item_obj, "gage_rentalp" );
                SpriteUtil.BarSpriteRenderer gage_ctrl = gage_obj.GetComponent< SpriteUtil.BarSpriteRenderer >();
			    gage_ctrl.Val = rental_point;
                gage_ctrl.MaxVal = rental_point_max;
			    gage_ctrl.UpdateSprite();

                _rental_not_got_item_obj.SetActive( true );
            }else{
                _rental_got_item_obj.SetActive( true );
            }
            
            Dictionary<string, int> next_data = SetRentalDataParam( _friend_rental_data, 1 );
            
            ObjectIcon.TYPE tmp_next_icon_type = ObjectIcon.TYPE.ITEM;
            if( next_data[ "reward_type" ] == 1 ){
                tmp_next_icon_type = ObjectIcon.TYPE.CHARA_ICON;
            }
            Common.Log2( "set_icon_next_data:set_icon_id:"+next_data[ "icon_id" ]+"set_icon_param_1:"+next_data[ "icon_param_1" ]+"set_icon_param_2:"+next_data[ "icon_param_2" ], 1 );
            
            ObjectIcon rental_next_icon_ctrl = _rental_next_icon_obj.GetComponent<ObjectIcon>(); 
            rental_next_icon_ctrl.SetIcon( tmp_next_icon_type, ObjectIcon.SIZE.SIZE_76, next_data[ "icon_id" ], next_data[ "icon_param_1" ], next_data[ "icon_param_2" ], ObjectIcon.FRAME.NOT_TOUCH );

        }

        void OnGUI()
        {
            if( StdFriend.getSeachDialogFlg() == true ){
                UnityEngine.TouchScreenKeyboard.hideInput = false;

                GUIStyle f_stl = new GUIStyle();
                f_stl.fontSize = (int)(38 * SingletonMonoBehaviour<GUIScaler>.Instance.GetScaleRate() );
                f_stl.normal.textColor = Color.yellow;
                f_stl.alignment = TextAnchor.MiddleLeft;
                if( _font != null ){
                    f_stl.font = _font;
                }
                Rect r = SingletonMonoBehaviour<GUIScaler>.Instance.GetRect( 195, 235, 550, 38 );
                _friend_search_id = GUI.TextField( r,  _friend_search_id, 12, f_stl );
                _friend_search_id = SingletonMonoBehaviour<GUIScaler>.Instance.SetNoLineBreakString( _friend_search_id );
                StdFriend.setFriendInputId( _friend_search_id );
            }
        }

        private string SetTabNumString( int a_set_num )
        {
            string tmp_data = a_set_num.ToString();
            return tmp_data;
        }

        private void SetCharaParam(  GameObject a_obj, StdFriend.FriendData a_user_data )
        {
            Common.SetFindTextVal( a_obj, "_dytext_challenge_name",  a_user_data._user_name );
            Common.SetFindTextVal( a_obj, "_dytext_latest_login_time", a_user_data._update_time );
            Common.SetFindTextVal( a_obj, "_dytext_reague", a_user_data._league_name );
            Common.SetFindTextVal( a_obj, "_dytext_owner_lv",  a_user_data._user_lv.ToString() );
        }

        private Dictionary<string, int> SetRentalDataParam( Dictionary<string, string> a_rental_data, int a_type = 0 ) 
        {
            Dictionary<string, int> tmp_data = new Dictionary<string, int>();
            int tmp_type = int.Parse( a_rental_data[ "rental_reward_type" ] );
            int tmp_id = int.Parse( a_rental_data[ "rental_reward_item_id" ] );
            if( a_type == 1 ){
                tmp_type = int.Parse( a_rental_data[ "rental_next_reward_type" ] );
                tmp_id = int.Parse( a_rental_data[ "rental_next_reward_item_id" ] );
            }
            tmp_data[ "reward_type" ] = tmp_type;
            tmp_data[ "icon_id" ] = tmp_id;
            tmp_data[ "icon_param_1" ] = 0;
            tmp_data[ "icon_param_2" ] = 0;
            if( tmp_data[ "reward_type" ] == 1 ){
                Dictionary<string, int> set_data = StdChara.CharaFormat( tmp_data[ "icon_id" ] );
                tmp_data[ "icon_id" ] = set_data[ "chara_id" ];
                tmp_data[ "icon_param_1" ] = set_data[ "pose" ];
                tmp_data[ "icon_param_2" ] = set_data[ "costume" ];
            }
            return tmp_data;
        }
    }
}
