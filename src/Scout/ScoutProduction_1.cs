/*
 * Runs the scout result scene as a CommonManager. InitScene starts a coroutine that posts the
 * scout request, stores the returned result and character data, shuffles the drawn characters to
 * queue their textures and assets, and queues sounds and animation assets. IsStartSceneOK waits
 * for both the response handling and the asset loads. StartScene builds the four animation stages
 * and wires their end callbacks, which hand control from stage to stage and swap the touch and
 * button actions. gotoNextScene tears the stages down, unloads the sounds and moves to the result
 * scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameLib;

namespace Scout
{
	public class ScoutProduction_1 : CommonManager
	{
		public const string EXE_SCOUT_URL = "web/scout/exe_scout.php";

		private	const string					ASSET_LOAD_KEY = "ScoutProduction";				// アセットロード用キーワード
		#region		変数定義
		[SerializeField]
		private ButtonAction _buttonSkip=null;							// スキップボタン
		[SerializeField]
		private ButtonAction _buttonRupin=null;							// ルパンボタン
		[SerializeField]
		private ButtonAction _buttonNext=null;							// 次へボタン
		/// <summary>
		/// Set only once the server response has been handled or skipped; IsStartSceneOK needs it
		/// because asset loads are queued only during that handling.
		/// </summary>
		private	bool					_isLoadEnd = false;							// 終了フラグ
		/// <summary>
		/// Set when the response carries skip_production; StartScene then goes straight to the
		/// result scene without building any stage.
		/// </summary>
		private bool 		_is_skip = false;
		private Scout_0				_scout_0;			// 爆発
		private Scout_1				_scout_1;	// 出たー
		
		private Scout_2				_scout_2;	// リザルト
		private Scout_Atari_1		_scout_atari_1;	// あたり
		/// <summary>
		/// Full-screen button made in StartScene; each step replaces its action, and an empty
		/// lambda makes taps do nothing.
		/// </summary>
		private GameObject _touch_button;
		
		private IDictionary _chara_data_list;
		#endregion
		
		private const int CUTIN_ID_LOW = 3;

		// ===========================================================================
		
		#region		入れてください。(void or bool)
		
		void ExeScout()
		{
			// 直接ロードに行きます
			StartCoroutine("sceneInitCoroutine");
		}
		
		IEnumerator sceneInitCoroutine()
		{
			HttpLoader _http_loader = new HttpLoader();
			GameLib.GameMgr game_mgr = GameLib.GameMgr.GetInstance();
			
			// ScoutPlayDataを実行時に参照する物に変更
			ScoutPlayData playData = game_mgr.ScoutPlayData;
			// The play data is read here once and cleared; the local copy supplies the query.
			game_mgr.ScoutPlayData = null;

			Dictionary<string, object> query1 = new Dictionary<string, object>();
			query1["scout_id"] = playData._scout_id;
			query1["try_num"] = playData._tryNum;
			// The server takes the free flag as 1 or 0.
			query1["is_free"] = ((playData._isFree)? 1:0);
			query1["use_item_id"] = playData._useItemId;
			
			
			_http_loader.Startup();
			_http_loader.AddRequest("php1", Common.GetWebServerURL( EXE_SCOUT_URL ), query1, HttpRequest2.SIMPLE_MODE.NONE, true);
			_http_loader.StartRequest();
			
			// Polls once per frame until every queued request has completed.
			while(_http_loader.IsCmpAll() == false){ yield return 0; }
			Dictionary< string, object > ret_data = _http_loader.GetResponceData( "php1" );
			
			onGetPHPResonse( ret_data );
		}
		
		void onGetPHPResonse( Dictionary< string, object > ret_data )
		{
			GameAssetMgr	asset_mgr = Singleton<GameAssetMgr>.GetInstance();
			GameMgr _gameMgr=GameMgr.GetInstance();
			
			// 結果をmgrに登録
			ScoutResultData	resultData = new ScoutResultData();
			// Result and character data are stored before the skip check, so both are set on
			// either path.
			resultData.InitMetaData(ret_data[ "scout_result_data" ]);
			_gameMgr.ScoutResultData = resultData;
			
			// キャラの情報も登録
			IDictionary chara_list = (IDictionary)ret_data["chara_data"];
			_gameMgr.SetCharaData(chara_list, true);
			
			//データが取得できなかったため、処理をスキップする
			if(ret_data.ContainsKey("skip_production")){
				_is_skip=true;
				_isLoadEnd = true;
				return;
			}
			
			// 1連か10連かでイベントを送る
			// 演出上ランダムでアタリが発生するため、pull数を見る
			int pull_num = chara_list.Count;
			if( pull_num == 1 ) {
				AdvertiseTapjoy.GetInstance().TrackEvent("vev", "scout_1", 1);
			}
			else {
				AdvertiseTapjoy.GetInstance().TrackEvent("vev", "scout_10", 1);
			}
			
			// あたりを教えてくれる
			IDictionary draw_atari_list = (IDictionary)ret_data["draw_chara_data"];
			int draw_pull_num = draw_atari_list.Count;
			
			// シャッフル
			List<int> srand = new List<int>();
			List<int> tmp_srand = new List<int>();
			for( int i = 0;i < draw_atari_list.Count;i++ ) {
				tmp_srand.Add(i);
			}
			System.Random rand = new System.Random();
			int loop_num = draw_pull_num;
			for( int i = 0;i < draw_atari_list.Count;i++ ) {
				
				// Next's upper bound is exclusive, so rand_work always falls inside the shrinking
				// list.
				int rand_work = rand.Next(0, loop_num);	// ランダム
				int value = tmp_srand[rand_work];
				tmp_srand.RemoveAt(rand_work);
				loop_num -= 1;
				
				srand.Add(value);
			}
			
			for( int i = 0;i < draw_atari_list.Count;i++ ) {
				int random_index = srand[i];
				// draw_chara_data is keyed by index strings, so the shuffled index picks which
				// drawn character is added next and textures are added in shuffled order.
				Dictionary< string, object > draw_atari_param_list = (Dictionary< string, object >)draw_atari_list[random_index.ToString()];
				int chara_id = int.Parse(draw_atari_param_list["chara_id"].ToString());
				int is_atari = int.Parse(draw_atari_param_list["atari_flg"].ToString());
				bool is_new = false;
				if(draw_atari_param_list.ContainsKey("is_get")){
					is_new = true;	// 交換出現チェック
				}
				// キャラクターのタイプを探す
				bool is_1000 = false;
				// Finds the drawn character's type in chara_data, also keyed by index strings;
				// missing entries are skipped, and with no matching id is_1000 stays false.
				for( int k = 0;k < chara_list.Count;k++ ) {
					IDictionary data = (IDictionary)chara_list[k.ToString()];
					if(data==null){continue;}
					
					int probablyId = int.Parse(data["chara_id"].ToString());
					
					if( chara_id == probablyId ) {
						int chara_type = int.Parse(data["type"].ToString ());
						is_1000 = ( chara_type == 11 );	// typeが11なら1000円以内
						break;
					}
				}
				
				// キャラのテクスチャリスト作り
				Singleton<ScoutProductionSaveData>.GetInstance().AddCharaTexture( chara_id, is_new, is_atari, is_1000 );
				// Each drawn character's assets are queued under the scene key, so IsStartSceneOK
				// waits for them too.
				asset_mgr.StartLoadAsset_CharaLeague( this, chara_id, ASSET_LOAD_KEY );
			}
			
			// アイテム登録
			if(ret_data.ContainsKey("item_num_ary")){
				IDictionary item_num_ary = (IDictionary)ret_data["item_num_ary"];
				foreach(DictionaryEntry kvp in item_num_ary){
					// Values are cast straight to int, so item counts must arrive as boxed ints.
					Singleton<UserItemHolder>.GetInstance().SetItemNum(kvp.Key.ToString(), (int)kvp.Value);
				}
			}
			
			AudioManager.LoadSe("se_0081");
			AudioManager.LoadSe("se_0082");
			AudioManager.LoadSe("se_0083");
			AudioManager.LoadSe("se_0084");
			AudioManager.LoadSe("se_0085");
			AudioManager.LoadSe("se_0086");
			AudioManager.LoadSe("se_0087");
			AudioManager.LoadSe("se_0088");
			AudioManager.LoadSe("se_0089");
			AudioManager.LoadSe("se_0090");
			AudioManager.LoadSe("se_0091");
			AudioManager.LoadSe("se_0092");
			
			asset_mgr.StartLoadAsset_ScoutSSP( this, "_scout", ASSET_LOAD_KEY);
			// 制服相関はすべてロードする
			for( int index = 0; index < 4; index++ ) {
				int id = ( index + 1 );
				asset_mgr.StartLoadAsset_CharaUniform2( this, id, ASSET_LOAD_KEY);
				asset_mgr.StartLoadAsset_CharaUniform2( this, id, ASSET_LOAD_KEY);
			}
			
			// SSPのロード
			Scout_1.LoadSSP( this, ASSET_LOAD_KEY );
			Scout_2.LoadSSP( this, ASSET_LOAD_KEY );
			Scout_Atari_1.LoadSSP( this, ASSET_LOAD_KEY );
			Scout_0.LoadSSP( this, ASSET_LOAD_KEY );
			
			//アイコンはリトライしないので
			GameMgr.GetInstance().StartLoad_CharaIcon();
			
			// Marks response handling done; the queued loads may still be running, and
			// IsStartSceneOK checks them separately.
			_isLoadEnd = true;
		}
		
		// リトライ
		bool RestartScout_1( GameObject ObjectControl = null )
		{
			// Hides the hit effect, shows stage 1 again and re-enters the pull-out setup through
			// EndScout_1.
			_scout_atari_1.ActiveFalse();

			// リトライ
			_scout_1.SetActive( true, true );
			EndScout_1( null );
			
			return true;
		}
		// call back
		bool EndScout_0(GameObject ObjectControl = null)
		{
			// End of the opening animation: shows the hit stage and routes its end to testStep1,
			// while taps on the touch button do nothing.
			_scout_0.SetActive( false );
			_scout_1.SetActive( false,true );	// アタリをはずす
			_scout_2.SetActive( false );	// リザルトを隠す
			_scout_atari_1.SetActive( true );
			_scout_atari_1.SetEndFunc( new Library_SpriteStudio.FunctionCallBackPlayEnd(testStep1) );
			
			// ボタンを空にしておく
			_touch_button.GetComponent<ButtonAction>().SetActionFunction( ()=>{} );
			
			return true;
		}
		
		/// <summary>
		/// Hit stage finished: stage 1 is shown again, along with the button that fires its touch
		/// action.
		/// </summary>
		bool testStep1( GameObject ObjectControl = null )
		{
			_scout_2.SetActive( false );	// リザルトを隠す
			
			// リトライ
			_scout_1.SetActive( true, true );
			_scout_atari_1.ActiveFalse();	// アタリ演出をなくす
			
			_buttonRupin.gameObject.SetActive(true);
			
			return true;
		}
		
		/// <summary>
		/// Stage 1's end callback: hides that button and shows the result stage.
		/// </summary>
		bool testStep2 ( GameObject ObjectControl = null )
		{
			_buttonRupin.gameObject.SetActive(false);
			
			_scout_2.SetActive( true );
			_scout_1.SetActive( false,true );	// アタリをはずす
			return true;
		}
		
		//get
		bool EndScout_1(GameObject ObjectControl = null)
		{
			// Resets and shows the pull-out controller, then arms the touch button to start the
			// pull-out.
			SingletonMonoBehaviour<ScoutCharaPullOut>.Instance.Reset();
			SingletonMonoBehaviour<ScoutCharaPullOut>.Instance.SetActive(true);
			// ボタン押せるようにしてあげる
			_touch_button.GetComponent<ButtonAction>().SetActionFunction( ()=> {
				SingletonMonoBehaviour<ScoutCharaPullOut>.Instance.PullOut();	// 初期位置からプルアウトする
			});
			
			return true;
		}
		//pullout
		
		bool EndFirstScout_PullOut(GameObject ObjectControl = null)
		{

			// Disables touch, routes the pull-out's end to EndScout_PullOut and goes straight to
			// the result display.
			_touch_button.GetComponent<ButtonAction>().SetActionFunction( ()=> {
	
			});
			
			SingletonMonoBehaviour<ScoutCharaPullOut>.Instance.SetEndFunc( new Library_SpriteStudio.FunctionCallBackPlayEnd(EndScout_PullOut) );
			// PullOut
			NextScout();
			return true;
		}
		
		//set
		bool EndScout_PullOut(GameObject ObjectControl = null)
		{
			_touch_button.GetComponent<ButtonAction>().SetActionFunction( ()=> {
	
			});
			
			StartScout_2( null );	// 結果を直に表示する
			return true;
		}
		
		//kekka
		bool StartScout_2(GameObject ObjectControl = null)
		{
			_scout_2.SetActive( true );
			_scout_1.SetActive( false,true );	// アタリをはずす
			_scout_atari_1.ActiveFalse();	// アタリ演出をなくす
			// タッチしてもなにもしない
			_touch_button.GetComponent<ButtonAction>().SetActionFunction( ()=> {
	
			});
			return true;
		}
		
		/// <summary>
		/// Result stage finished. If the save data reports the scout finished, Next leaves the
		/// scene; otherwise it hides the result, advances the save data and shows the result stage
		/// again. Each handler empties itself first, so repeated taps do nothing.
		/// </summary>
		bool EndScout_2(GameObject ObjectControl = null)
		{
			_buttonNext.gameObject.SetActive(true);
			
			if(Singleton<ScoutProductionSaveData>.GetInstance().FinishScout()){
				_buttonNext.GetComponent<ButtonAction>().SetActionFunction( ()=> {
					_buttonNext.GetComponent<ButtonAction>().SetActionFunction( ()=>{} );	// 多重押し防止
					_buttonNext.gameObject.SetActive(false);
					gotoNextScene();
				});
			}else{
				_buttonNext.GetComponent<ButtonAction>().SetActionFunction( ()=> {
					_buttonNext.gameObject.SetActive(false);
					_buttonNext.GetComponent<ButtonAction>().SetActionFunction( ()=>{} );	// 多重押し防止
					_scout_2.ActiveFalse();
					Singleton<ScoutProductionSaveData>.GetInstance().NextScout();
					NextScout();
				});
			}
			
			return true;
		}
		
		/// <summary>
		/// Shared by the pull-out path and the Next button.
		/// </summary>
		void NextScout()
		{
			StartScout_2( null );	// 結果を直に表示する
		}
		
		/// <summary>
		/// Shows the hit effect alone, with every other stage and the pull-out hidden.
		/// </summary>
		void AtariProduction_1()
		{
			_scout_1.SetActive( false,true );	// アタリをはずす
			// ガチャ全出力をけす
			_scout_2.SetActive( false );
			// PullOutの終了
			SingletonMonoBehaviour<ScoutCharaPullOut>.Instance.SetActive(false);
			
			_scout_atari_1.SetActive( true );	// あたり演出を見せる
			// タッチしてもなにもしない
			_touch_button.GetComponent<ButtonAction>().SetActionFunction( ()=> {
	
			});
		}
		
		
		/// <summary>
		/// Like AtariProduction_1, but it removes the hit effect as well, leaving no stage visible.
		/// </summary>
		bool AtariProduction_2(GameObject ObjectControl = null)
		{
			_scout_1.SetActive( false,true );	// アタリをはずす
			// ガチャ全出力をけす
			_scout_2.SetActive( false );
			// PullOutの終了
			SingletonMonoBehaviour<ScoutCharaPullOut>.Instance.SetActive(false);
			
			_scout_atari_1.ActiveFalse();	// アタリ演出をなくす
			// タッチしてもなにもしない
			_touch_button.GetComponent<ButtonAction>().SetActionFunction( ()=> {
	
			});
			
			return true;
		}
		
		#endregion
		// ===========================================================================	
		
		#region		継承 & ジェネレート (Overrides and Generation)
		/// <summary>
		/// ファイルを開く準備
		/// </summary>
		public override void InitScene ()
		{
			SingletonMonoBehaviour2<FadeManager>.Instance._is_set_current_scene_name = false;	// 画面表示はここではしない
			// ここでロードする
			ExeScout();
		}
		/// <summary>
		/// Scectnを開始できるかどうか
		/// </summary>
		/// <returns><c>true</c> if this instance is start scene OK; otherwise, <c>false</c>.</returns>
		public override bool IsStartSceneOK ()
		{
			// ロードが終わるまでnext scene
			GameAssetMgr	asset_mgr = Singleton<GameAssetMgr>.GetInstance();
			// Both must hold: _isLoadEnd shows the response was handled and all loads queued, and
			// IsEndLoadAsset shows those loads completed.
			bool			is_end = asset_mgr.IsEndLoadAsset(ASSET_LOAD_KEY);
			
			if( is_end && _isLoadEnd ) {
				return true;
			}
			
			return false;
		}
		/// <summary>
		/// シーンを開始する
		/// </summary>
		public override void StartScene ()
		{
			// Skipped scouts never build stages or set button actions, so gotoNextScene is not
			// reached on this path.
			if(_is_skip){
				SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel( "scout_result_0505", 0.2f, -0.2f );
				return;
			}
			if( _buttonSkip ) {
				_buttonSkip.SetActionFunction( ()=> {
					gotoNextScene();
				});	// スキップを受け付ける
			}
			
			// シーン分けしたので、一番最初に読む
			Singleton<ScoutProductionSaveData>.GetInstance().LoadTexture();
			
			#region シーン用のインスタンス化
			// SSP生成
			GameObject obj_0 = new GameObject();
			// Each stage gets its own GameObject and this scene's layer; the callback passed to
			// Init decides which step runs when that stage's animation ends.
			_scout_0 = obj_0.AddComponent<Scout_0>();
			_scout_0.Init( gameObject.layer,new Library_SpriteStudio.FunctionCallBackPlayEnd(EndScout_0) );
			
			GameObject obj_1 = new GameObject();
			_scout_1 = obj_1.AddComponent<Scout_1>();
			_scout_1.Init( gameObject.layer,new Library_SpriteStudio.FunctionCallBackPlayEnd(testStep2) );
			_scout_1.SetActive( false,false );	// アタリ以外出現しないように
			
			GameObject obj_2 = new GameObject();
			_scout_2 = obj_2.AddComponent<Scout_2>();
			_scout_2.Init( gameObject.layer,new Library_SpriteStudio.FunctionCallBackPlayEnd(EndScout_2) );
			_scout_2.SetActive( false );
			
			GameObject obj_atari_1 = new GameObject();
			_scout_atari_1 = obj_atari_1.AddComponent<Scout_Atari_1>();
			// The hit stage's end goes to testStep1 here and is set again in EndScout_0.
			_scout_atari_1.Init(gameObject.layer,new Library_SpriteStudio.FunctionCallBackPlayEnd(testStep1));
			_scout_atari_1.SetActive( false );
			
			_touch_button = GameObject.Instantiate(Resources.Load("prefabs/scout/scout_button") as GameObject) as GameObject;
			
			// そのほか初期化
			_buttonNext.gameObject.SetActive(false);
			
			_buttonRupin.gameObject.SetActive(false);
			// The button disables and hides itself after one tap; testStep1 shows it again.
			_buttonRupin.SetActionFunction( ()=> {
				
				_scout_1.CallTouch();	// 脱出シュートをとばす
				
				_buttonRupin.GetComponent<ButtonAction>().SetActionFunction( ()=>{} );	// 多重押し防止
				_buttonRupin.gameObject.SetActive(false);
			});
			#endregion
			
			AudioManager.PlayBgm( "bgm_0008", 0.0f, true );
		}
		
		/// <summary>
		/// Stages and the pull-out controller are deleted first, then the save data is cleared,
		/// then sounds are stopped and unloaded; the scene change comes last.
		/// </summary>
		void gotoNextScene()
		{
			// サウンドも消す 消さないとserすらなるかも
			_scout_0.Delete();
			_scout_1.Delete();
			_scout_2.Delete();
			_scout_atari_1.Delete();
			SingletonMonoBehaviour<ScoutCharaPullOut>.Instance.Delete();
			
			// 画像のクリーンアップ
			Singleton<ScoutProductionSaveData>.GetInstance().Clear();
			
			AudioManager.StopSe("se_0081");
			AudioManager.StopSe("se_0082");
			AudioManager.StopSe("se_0083");
			AudioManager.StopSe("se_0084");
			AudioManager.StopSe("se_0085");
			AudioManager.StopSe("se_0086");
			AudioManager.StopSe("se_0087");
			AudioManager.StopSe("se_0088");
			AudioManager.StopSe("se_0089");
			AudioManager.StopSe("se_0090");
			AudioManager.StopSe("se_0091");
			
			AudioManager.UnloadSe("se_0081");
			AudioManager.UnloadSe("se_0082");
			AudioManager.UnloadSe("se_0083");
			AudioManager.UnloadSe("se_0084");
			AudioManager.UnloadSe("se_0085");
			AudioManager.UnloadSe("se_0086");
			AudioManager.UnloadSe("se_0087");
			AudioManager.UnloadSe("se_0088");
			AudioManager.UnloadSe("se_0089");
			AudioManager.UnloadSe("se_0090");
			AudioManager.UnloadSe("se_0091");
			
			
			SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel( "scout_result_0505", 0.2f, -0.2f );	// フェードに描写以下なくてもOKにした
		}
		/// <summary>
		/// 前準備
		/// </summary>
		public override void Preparation ()
		{
		}
		/// <summary>
		/// 最後の準備
		/// </summary>
		public override void PreparationLast ()
		{
		}
		/// <summary>
		/// 開始前
		/// </summary>
		public override void StartBefore ()
		{
		}
		/// <summary>
		/// シーンの終了処理を開始する
		/// </summary>
		public override void StartEndScene ()
		{
			StartCoroutine( EndSceneCoroutine() );
		}
		/// <summary>
		/// シーンの終了処理が終わってるかチェック
		/// </summary>
		/// <returns><c>true</c> if this instance is end scene OK; otherwise, <c>false</c>.</returns>
		public override bool IsEndSceneOK ()
		{
			return _end_scene_flg;
		}
		
		bool		_end_scene_flg = false;
		/// <summary>
		/// Reports the end as ready one frame after StartEndScene; until then IsEndSceneOK returns
		/// false.
		/// </summary>
		IEnumerator EndSceneCoroutine()
		{
			_end_scene_flg = false;
			yield return null;
			_end_scene_flg	=	true;
		}
		
		/// <summary>
		/// 解放処理
		/// </summary>
		public override void DestoryScene()
		{
			// このシーンで使ったアセットを消す
			GameLib.GameAssetMgr asset_mgr = Singleton<GameLib.GameAssetMgr>.GetInstance();
			// Releases every asset loaded under ASSET_LOAD_KEY, then disposes the
			// ScoutProductionSaveData singleton.
			asset_mgr.ReleaseAsset( ASSET_LOAD_KEY, false );
			
			ScoutProductionSaveData.DisposeInstance();
		}
		#endregion
	}
}
