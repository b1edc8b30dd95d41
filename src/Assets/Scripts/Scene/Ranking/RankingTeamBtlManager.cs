/*
 * Runs the team battle ranking scene through the CommonManager lifecycle. InitScene loads the
 * background, starts the RankingTeamBtl load, sets up scrolling and the footer's return to
 * "ranking", and loads the sound effects in _load_se. The scene starts only when audio loading and
 * the RankingTeamBtl load are both done. DestoryScene unloads the same sound list.
 */
using UnityEngine;
using Ranking ;

namespace Ranking
{
	public class RankingTeamBtlManager : CommonManager
	{
		[SerializeField]
		private ScrollControl _scroll_camera = null;
		[SerializeField]
		private Footer _footer_bar = null;
		private bool _success_flg = false;
		/// <summary>
		/// The same list drives both loading and unloading, so an id added here is released again
		/// when the scene is destroyed.
		/// </summary>
		private readonly string[] _load_se = new string[] { "se_0008"};
		public override void InitScene()
		{
			this.LoadBGAsset("load_bg_asset");
			RankingTeamBtl.Instance.InitStart();
			this._scroll_camera.Init(ZENTALIX.SafeBorderID.None, true);
			this._scroll_camera.ScrollIn(0.0f);
			this._footer_bar.SetReturnScene ("ranking");
			foreach (string id in _load_se)
			{
				AudioManager.LoadSe(id);
			}
		}
		public override bool IsStartSceneOK()
		{
			// 共通の終了条件
			if (!AudioManager.GetInstance().IsLoadingEnd())
			{
				return false;
			}

			// 個別の終了条件
			return RankingTeamBtl.Instance.isCompleteLoad();
		}
		public override void StartScene()
		{
			this.SetupBG();
		}
		public override void DestoryScene()
		{
			foreach (string id in _load_se)
			{
				AudioManager.UnloadSe(id);
			}
		}
		public override void Preparation()
		{
			
		}
	}

}
