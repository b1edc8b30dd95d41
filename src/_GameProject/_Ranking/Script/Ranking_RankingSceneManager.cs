/*
 * Runs the monthly ranking scene. InitScene loads the background, starts RankingMonth with Success
 * as its callback, sets up the month buttons, the scroll camera and the footer, and loads the
 * sound effects. IsStartSceneOK holds the scene until the audio has loaded, Success has set
 * _success_flg, and the "RankingSceneManager" asset group has finished loading. DestoryScene
 * unloads the same sound effects.
 */
using UnityEngine;

namespace Ranking
{
	public class RankingSceneManager : CommonManager
	{
		[SerializeField] private ScrollControl _scroll_camera;
		[SerializeField] private Footer _footer_bar;

		[SerializeField] private RankingMonthButton _this_month_btn;
		[SerializeField] private RankingMonthButton _prev_month_btn;

		/// <summary>
		/// Set only by Success, after RankingMonth reports that its request is complete.
		/// </summary>
		private bool _success_flg;

		/// <summary>
		/// The same list is used for loading in InitScene and unloading in DestoryScene, so the two
		/// stay matched.
		/// </summary>
		private readonly string[] _load_se = { "se_0008" };

		public override void InitScene ()
		{
			LoadBGAsset ("RankingSceneManager");
			
			SingletonMonoBehaviour<RankingMonth>.Instance.InitStart (Success);

			// The month buttons' Awake is called directly here so that they are set up before the
			// scene starts.
			_this_month_btn.Awake ();
			_prev_month_btn.Awake ();

			_scroll_camera.Init (0, true);
			_scroll_camera.ScrollIn (0f);

			// フッターの前のシーンのセット
			_footer_bar.SetReturnScene ("ranking");

			foreach (string se_name in _load_se)
			{
				AudioManager.LoadSe( se_name );
			}
		}
		
		public override bool IsStartSceneOK ()
		{
			//オーディオロードが未完了の場合はSEが鳴らせないので、完了まで待つ
			if (!SingletonMonoBehaviour2<AudioManager>.GetInstance ().IsLoadingEnd ()) 
			{
				return false;
			}
			
			// Before the asset group is checked, the request must have completed and Success must
			// have started the sprite load.
			if (_success_flg == true) {
				GameLib.GameAssetMgr lib_asset_mgr = Singleton<GameLib.GameAssetMgr>.GetInstance();
				return lib_asset_mgr.IsEndLoadAsset("RankingSceneManager");
			} else {
				return false;
			}
		}
		
		public override void StartScene ()
		{
			SetupBG ();
		}

		public override void DestoryScene ()
		{
			foreach (string se_name in _load_se)
			{
				AudioManager.UnloadSe( se_name );
			}
		}
		
		public override void Preparation ()
		{
			SingletonMonoBehaviour<RankingMonth>.Instance.Preparation();
		}
		
		private void Success(HttpLoader http_loader)
		{
			SingletonMonoBehaviour<RankingMonth>.Instance.LoadSprite();
			_success_flg = true;
		}
	}
}
