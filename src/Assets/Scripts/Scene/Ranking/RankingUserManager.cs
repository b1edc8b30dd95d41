/*
 * Runs the monthly user ranking scene. InitScene loads the background under the key
 * "UserRankingSceneManager" and asks RankingMonthlyUser to load, with Success as the callback.
 * Success then loads sprites and sets _success_flg. The scene starts once that flag is set,
 * character loading has finished, and the background asset under the same key is loaded.
 * Preparation then builds the ranking.
 */
using UnityEngine;
using Ranking ;

namespace Ranking
{
	public class UserRankingSceneManager : CommonManager
	{
		[SerializeField]
		private ScrollControl _scroll_camera = null;
		[SerializeField]
		private Footer _footer_bar = null;
		private bool _success_flg = false;
		public override void InitScene()
		{
			this.LoadBGAsset("UserRankingSceneManager");
			RankingMonthlyUser.Instance.Init( this.Success );
			this._scroll_camera.Init(ZENTALIX.SafeBorderID.None, true);
			this._scroll_camera.ScrollIn(0.0f);
		}
		public override bool IsStartSceneOK()
		{
			// All three must hold at once. The asset key must match the one given to LoadBGAsset,
			// or this never becomes true.
			if( this._success_flg == true &&
				GameLib.GameMgr.GetInstance().IsLoading_Chara() == false &&
				GameLib.GameAssetMgr.GetInstance().IsEndLoadAsset("UserRankingSceneManager") == true
			) {
				return true ;
			}
			return false ;
		}
		public override void StartScene()
		{
			this.SetupBG();
		}
		public override void Preparation()
		{
			RankingMonthlyUser.Instance.CreateRanking();
		}
		private void Success(HttpLoader http_loader)
		{
			RankingMonthlyUser.Instance.LoadSprite();
			this._success_flg = true ;
		}
	}
}
