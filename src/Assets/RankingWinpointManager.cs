/*
 * Runs the win-point ranking scene: InitScene loads the background, starts the ranking list's
 * first request, sets up the scroll camera and footer, and loads the scene's sound effects.
 * IsStartSceneOK holds the scene back until the sounds are loaded and the ranking data and icons
 * are ready, and DestoryScene unloads the same sounds.
 */
using UnityEngine;
using GameLib;
using GameMgr = GameLib.GameMgr;

namespace Ranking
{
    public class RankingWinpointManager : CommonManager
    {
        // inspector割り当て
        [SerializeField]
        private ScrollControl _scroll_camera;
        [SerializeField]
        private Footer _footer_bar;

        /// <summary>
        /// Not read or written by the methods below.
        /// </summary>
        private bool _success_flg = false;

        // ＳＥ
        readonly string[] _load_se = new string[]
        {
            "se_0008",  //ダイアログ開閉
        };

        //----------------------------------------------------------------
        public override void InitScene()
        {
            LoadBGAsset("RankingWinpoint");
            // The ranking singleton must be in the scene, since its first request is sent here.
            SingletonMonoBehaviour<RankingWinpoint>.Instance.InitStart();
            _scroll_camera.Init(0);
            _scroll_camera.ScrollIn(0);

            // フッターボタン作成
            _footer_bar.SetReturnScene("ranking");

            // SE
            foreach (string name in _load_se)
            {
                AudioManager.LoadSe(name);
            }
        }

        //----------------------------------------------------------------
        public override bool IsStartSceneOK()
        {
            // 必須サウンドのロードが終わるまで待機
            AudioManager audio_mgr = AudioManager.GetInstance();
            if (!audio_mgr.IsLoadingEnd()) { return false; }

            // True only once the first ranking response has been processed and its icons have
            // loaded.
            return SingletonMonoBehaviour<RankingWinpoint>.Instance.isCompleteLoadSprite();
        }

        //----------------------------------------------------------------
        public override void StartScene()
        {
            SetupBG();
        }

        public override void Preparation()
        { }

        public override void DestoryScene()
        {
            // SE
            foreach (string name in _load_se)
            {
                // Unloads exactly the list that InitScene loaded, so the two stay paired.
                AudioManager.UnloadSe(name);
            }
        }
    }
}
