/*
 * Drives a tutorial scene. On Start it shows the navigation character and the next button, and
 * each frame it defers to the shared manager update. It also keeps a scene index and a wait
 * counter that stops at a set maximum.
 */
using UnityEngine;

namespace Tutorial
{
    // チュートリアル用シーンマネージャー
    public class TutorialSceneManager : CommonManager
    {
        /*************** SerializeField ***************/
        [SerializeField]
        private GameObject _naviCharaObj;
        [SerializeField]
        private GameObject _BalloonTextObj;
        [SerializeField]
        private TextUnit _balloonText;
        [SerializeField]
        private ButtonAction _btnNext;
        [SerializeField]
        private ButtonAction _btnSkip;
        [SerializeField]
        private GameObject _maskObj;
        /*************************************/

        /*************** private ***************/
        private int _sceneIndex;
        private int _waitCntMax;
        private int _waitCnt;
        /*************************************/

        // 初期
        void Start()
        {
            SetData();
        }

        void Update()
        {
            base.Update();
        }

        /**
         * データセット
         * 
         * @param none
         * @return void
         */
        private void SetData()
        {
            // Both objects are assigned in the inspector and must be set before Start runs.
            _naviCharaObj.SetActive(true);
            _btnNext.SetActive(true);
        }

        /**
         * シーンアップデート
         * 
         * @param none
         * @return void
         */
        private void SceneUpdate()
        {
        }

        /**
         * ウェイトセット
         * 
         * @param int: カウント
         * @return void
         */
        private void SetWaitCount(int cnt)
        {
            // Resets the count so that UpdateWaitCnt climbs from zero to cnt and then stops; a cnt
            // of zero or less keeps the counter at zero.
            _waitCnt = 0;
            _waitCntMax = cnt;
        }

        /**
         * ウェイトアップデート
         * 
         * @param none
         * @return void
         */
        private void UpdateWaitCnt()
        {
            // Increments once per call until it reaches _waitCntMax; with a maximum of 3 it reads
            // 1, 2, 3 and then stays at 3.
            if (_waitCntMax > 0 && _waitCnt < _waitCntMax)
            {
                ++_waitCnt;
            }
        }

        /**
         * シーンインデックス
         * 
         * @param none
         * @return void
         */
        private void AddSceneIndex()
        {
            ++_sceneIndex;
        }
    }
}
