/*
 * Runs a scout request and then plays its result animation. InitScene starts a coroutine that
 * sends the stored play data to the server and waits for the reply. The reply is written into
 * GameMgr: result data, character data and optional item counts. Handling it also starts the
 * animation asset load and character icon loading. IsStartSceneOK holds the scene until both the
 * reply and the asset load are done. StartScene then picks one of four animations and BGM tracks,
 * using the scout count and whether any result is a hit. The animation's end or the skip button
 * loads the result scene. StartEndScene stops and deletes the animation over one frame, and
 * DestoryScene releases the assets under the shared load key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Scout;

namespace Scout 
{
	public class ScoutProduction : CommonManager 
	{
		//-------------------------------------------------------------------------------------------
		#region　定数

		public const string EXE_SCOUT_URL = "web/scout/exe_scout.php";
		/// <summary>
		/// One key ties together StartLoadAsset_Ssp, IsEndLoadAsset and ReleaseAsset, so all three
		/// must use the same value.
		/// </summary>
		const string ASSET_LOAD_KEY = "ScoutProduction";
		/// <summary>
		/// The asset loaded under this name holds the four animations that StartScene chooses
		/// between.
		/// </summary>
		const string SSP_NAME = "ssp_amz1406_scout_anim01";

		#endregion

		//-------------------------------------------------------------------------------------------
		#region　inspector変数

		[SerializeField] ButtonAction _buttonSkip;

		#endregion

		//-------------------------------------------------------------------------------------------
		#region　privateフィールド

		bool _isAtari;
		/// <summary>
		/// Set once the server reply has been stored; IsStartSceneOK also needs the asset load to
		/// finish.
		/// </summary>
		bool _isLoadEnd;
		GameLib.ScoutPlayData _playData;
		SSPUnit _ssp;
		/// <summary>
		/// Reported by IsEndSceneOK; EndSceneCoroutine sets it one frame after deleting the
		/// animation.
		/// </summary>
		bool _end_scene_flg;
		#endregion

		#region　関数

		private void ExeScout()
		{
			StartCoroutine("sceneInitCoroutine");
		}

		/// <summary>
		/// 初期化コルーチン
		/// </summary>
		private IEnumerator sceneInitCoroutine()
		{
			HttpLoader _http_loader = new HttpLoader ();
			var game_mgr = GameLib.GameMgr.GetInstance();
			var playData = game_mgr.ScoutPlayData;
			// Cleared on the manager so the play data is used once; the local copy is kept in
			// _playData for StartScene.
			game_mgr.ScoutPlayData = null;

			var query1 = new Dictionary<string, object> ();
			query1 ["scout_id"] = playData._scout_id;
			query1 ["try_num"] = playData._tryNum;
			// The bool is sent as 1 or 0.
			query1 ["is_free"] = playData._isFree == true ? 1 : 0;
			query1 ["use_item_id"] = playData._useItemId;

			_playData = playData;

			_http_loader.Startup ();

			_http_loader.AddRequest ( "php1", Common.GetWebServerURL (EXE_SCOUT_URL), query1, HttpRequest2.SIMPLE_MODE.NONE, true);

			_http_loader.StartRequest ();

			// Polls once per frame until every queued request has completed.
			while ( !_http_loader.IsCmpAll() )
			{
				yield return 0;
			}

			// The "php1" key matches the name given to AddRequest.
			var ret_data = _http_loader.GetResponceData ( "php1" );
			onGetPHPResonse( ret_data );
		}

		/// <summary>
		/// レスポンス受信処理
		/// </summary>
		private void onGetPHPResonse(Dictionary<string, object> ret_data)
		{
			var asset_mgr = GameLib.GameAssetMgr.GetInstance();
			var game_mgr = GameLib.GameMgr.GetInstance();
			var resultData = new GameLib.ScoutResultData();
			resultData.InitMetaData( ret_data["scout_result_data"] );
			// The stored result is what ScoutProductionSaveData later reads back through GameMgr.
			game_mgr.ScoutResultData = resultData;

			// キャラデータ再セット
			var charaData = (System.Collections.IDictionary)ret_data["chara_data"];
			game_mgr.SetCharaData( charaData, true );

			if ( ret_data.ContainsKey("item_num_ary") )
			{
				// アイテム数再セット
				var itemNumData = (System.Collections.IDictionary)ret_data["item_num_ary"];
				foreach (System.Collections.DictionaryEntry _item in itemNumData)
				{
					UserItemHolder.GetInstance().SetItemNum(_item.Key.ToString(), (int)_item.Value, "");
				}
			}

			var getList = resultData._getList;
			_isLoadEnd = true;

			asset_mgr.StartLoadAsset_Ssp ( this, SSP_NAME, ASSET_LOAD_KEY );

			// A single hit entry anywhere in the result list sets _isAtari, and nothing here
			// clears it again.
			for ( int i = 0; i < getList.Count; ++i)
			{
				if ( getList[i].IsArari )
				{
					_isAtari = true;
				}
			}
			//get_resource
			GameLib.GameMgr.GetInstance().StartLoad_CharaIcon();
			_isLoadEnd = true;
		}

		/// <summary>
		/// ロード初期化処理
		/// </summary>
		public override void InitScene()
		{
			//エンド遷移
			SingletonMonoBehaviour2<FadeManager>.Instance._is_set_current_scene_name = false;

			ExeScout();
		}

		/// <summary>
		/// すべて終了するまで
		/// </summary>
		public override bool IsStartSceneOK()
		{
			GameLib.GameAssetMgr am = GameLib.GameAssetMgr.GetInstance();
			bool is_end_load_asset = am.IsEndLoadAsset( ASSET_LOAD_KEY  );

			// Both conditions must hold, because StartScene needs _playData and _isAtari from the
			// reply and the animation from the asset load.
			if (is_end_load_asset && _isLoadEnd  ) { return true; }

			return false;
		}

		//SSP再生開始
		public override void StartScene()
		{
			if ( _buttonSkip )
			{
				_buttonSkip.SetActionFunction( () => { 
					gotoNextScene();	
				} );
			}

			string bgmName = string.Empty;
			string sspName = string.Empty;
			// The animation name's middle part comes from the scout count, and the trailing letter
			// comes from the hit flag. Example: 10 scouts with one hit gives
			// "amz1406_scout_anim02b" and "bgm_0014"; a single scout with no hit gives
			// "amz1406_scout_anim01a".
			if ( _playData._scoutNum <= 1 )
			{
				if ( _isAtari )
				{
					sspName = "amz1406_scout_anim01b";
					bgmName = "bgm_0009"; // 福袋で人気商品（大部分）当たりが出た時のプロダクション演出のファンファーレ 
				}
				else
				{
					sspName = "amz1406_scout_anim01a";
					bgmName = "bgm_0008"; // 占いの方法１と福袋のプロダクション
				}
			}
			else
			{
				if ( _isAtari )
				{
					sspName = "amz1406_scout_anim02b";
					bgmName = "bgm_0014";
				}
				else
				{
					sspName = "amz1406_scout_anim02a";
					bgmName = "bgm_0013";
				}
			}

			_ssp = new SSPUnit();

			_ssp.LoadFile_fromResourceObj( GameLib.GameAssetMgr.GetInstance().Load2_ssp<GameObject>( SSP_NAME, sspName ), false, null );

			_ssp._obj.transform.position = Vector3.zero;
			_ssp.SetSortingLayer( "middle", 30 );

			_ssp.AnimationPlay(0, 1, -1, 0.0f);

			_ssp._obj.layer = this.gameObject.layer;
			// Both the end callback and the skip button call gotoNextScene.
			_ssp._ssspr.FunctionPlayEnd = OnEndCallback;

			AudioManager.PlayBgm(bgmName, 0.0f, false);

		}

		private bool OnEndCallback( GameObject ObjectControl )
		{
			gotoNextScene();
			return true;
		}

		private void gotoNextScene()
		{
			SingletonMonoBehaviour2<FadeManager>.Instance.LoadLevel("scout_result_0505", 0.2f, -0.2f );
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

		//終了処理。明示的に解放処理
		public override void StartEndScene()
		{
			StartCoroutine( EndSceneCoroutine() );
		}

		public override bool IsEndSceneOK()
		{
			return _end_scene_flg;
		}

		private IEnumerator EndSceneCoroutine()
		{
			_end_scene_flg = false;

			// StartScene must already have created _ssp.
			_ssp.AnimationStop();
			_ssp.Delete();

			// Waits one frame after deletion before IsEndSceneOK reports true.
			yield return null;
			
			_end_scene_flg = true;
		}

		//シーン終了時処理。アセット解放とか
		public override void DestoryScene()
		{
			GameLib.GameAssetMgr am = GameLib.GameAssetMgr.GetInstance();
			// Releases everything loaded under ASSET_LOAD_KEY, which includes the animation asset.
			am.ReleaseAsset( ASSET_LOAD_KEY, false );

		}


		#endregion

	}

}
