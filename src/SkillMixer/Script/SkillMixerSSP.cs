/*----------------------------------------------
 * 合成時演出管理クラス
 ----------------------------------------------*/

using UnityEngine;
using System.Collections;
using GameLib;
using Library_SpriteStudio;
using System.Collections.Generic;

namespace SkillMixer
{
    /// <summary>
    /// 合成演出、SSP全体を管理するシングルトン
    /// </summary>
    public class SkillMixerSSP : Singleton<SkillMixerSSP>
    {
        /// <summary>
        /// Type of the end callback; the manager passes AfterSSP.
        /// </summary>
        public delegate void DelgateFunciton();

        /// <summary>
        /// The three stages play in order 1, 2, 3, and each object is active only while its stage
        /// plays.
        /// </summary>
        SSPUnit _ssp1 = new SSPUnit();      //暗転
        SSPUnit _ssp2 = new SSPUnit();      //リバウンド
        SSPUnit _ssp3 = new SSPUnit();      //光ってでるやーつ
        ButtonAction _screen_btn;           //画面制限用ボタン
        DelgateFunciton _end_func;          //SSP終了後に行われる処理
        /// <summary>
        /// BGM that was playing when stage 1 started, resumed in EndSSP.
        /// </summary>
        string _bgm_name;                   //BGM保持
        /// <summary>
        /// Set by EndSSP so that PlaySoundSSP3 stops early.
        /// </summary>
        bool _is_finished;                  //処理終了判定

        /// <summary>
        /// Loads the three stage objects from "ssp_skillmixer" and gives them one shared texture
        /// set. Each is placed at the origin with a z 0.1 less than pos_z, on the given layer, and
        /// hidden. The end of stage 1 leads to EndSSP1 and the end of stage 3 to EndSSP. Stage 2
        /// loops and has no end callback, so only a tap moves it on.
        /// </summary>
        public void Init(
                            string layer_name,
                            float pos_z,
                            DelgateFunciton end_func,
                            ButtonAction screen_btn
                        )
        {
            Texture2D[] texutre = Singleton<GameAssetMgr>.GetInstance().LoadAll_skill_mixer_ssp_texutre();
            GameObject _ssp1_asset = Singleton<GameAssetMgr>.GetInstance().Load2_ssp<GameObject>("ssp_skillmixer", "skillmixer_1");
            _ssp1.LoadFile_fromResourceObj(_ssp1_asset);
            // SSPの位置を調整する
            _ssp1._obj.transform.position = Vector3.zero;
            _ssp1.SetPos_Z(pos_z - 0.1f);
            _ssp1.SetLayer(layer_name);
            _ssp1.SetTextureAll(texutre);
            _ssp1._obj.SetActive(false);
            _ssp1._ssspr.FunctionPlayEnd = new FunctionCallBackPlayEnd(EndSSP1);

            GameObject _ssp2_asset = Singleton<GameAssetMgr>.GetInstance().Load2_ssp<GameObject>("ssp_skillmixer", "skillmixer_2");
            _ssp2.LoadFile_fromResourceObj(_ssp2_asset);
            // SSPの位置を調整する
            _ssp2.SetPos_Z(pos_z - 0.1f);
            _ssp2.SetLayer(layer_name);
            _ssp2.SetTextureAll(texutre);
            _ssp2._obj.transform.position = Vector3.zero;
            _ssp2._obj.SetActive(false);
            GameObject _ssp3_asset = Singleton<GameAssetMgr>.GetInstance().Load2_ssp<GameObject>("ssp_skillmixer", "skillmixer_3");
            _ssp3.LoadFile_fromResourceObj(_ssp3_asset);
            // SSPの位置を調整する
            _ssp3._obj.transform.position = Vector3.zero;
            _ssp3.SetPos_Z(pos_z - 0.1f);
            _ssp3.SetLayer(layer_name);
            _ssp3.SetTextureAll(texutre);
            _ssp3._obj.SetActive(false);
            _ssp3._ssspr.FunctionPlayEnd = new FunctionCallBackPlayEnd(EndSSP);

            _end_func = end_func;
            _screen_btn = screen_btn;

            _is_finished = false;
        }
        /// <summary>
        /// スキルアイコンの差し替え
        /// </summary>
        /// <param name="skill_data_list"></param>
        public void SetSkillIcon(List<SkillData> skill_data_list)
        {
            // Replaces the textures named icon_1, icon_2 and so on with each material's item icon,
            // in list order. The index is formatted with at least one digit, so the tenth becomes
            // "icon_10".
            for (int i = 0; i < skill_data_list.Count; i++)
            {
                _ssp3.SetTexture(string.Format("icon_{0:D1}", i + 1), SpriteManager.SetSprite(Resource.GetPath(Resource.Type.Item, Resource.Kind.Icon, (skill_data_list[i]._item_id))).texture);
            }
        }
        /// <summary>
        /// 1つ目のSSP演出開始
        /// 暗転
        /// </summary>
        public void StartSSP1()
        {
            // Saves and stops the current BGM, plays the fade-out SE and shows the tap button.
            // Either the end of playback or a tap leads to EndSSP1.
            _is_finished = false;
            _ssp1._obj.SetActive(true);
            _ssp1.AnimationPlay(0, ANIMATION_TYPE.ONCE);
            _bgm_name = AudioManager.GetPlayBgm();
            AudioManager.StopBgm();
            AudioManager.PlaySe("se_5072", null, true, null);
            _screen_btn.gameObject.SetActive(true);
            _screen_btn.SetActionFunction(() => {
                _screen_btn.gameObject.SetActive(false);
                EndSSP1(null);
            });
        }
        /// <summary>
        /// このSSPが終了したら起動
        /// </summary>
        private bool EndSSP1(GameObject obj)
        {
            // Moves straight on to the looping second stage.
            StartSSP2();
            return true;
        }
        /// <summary>
        /// ２つ目のSSP演出開始
        /// リバウンド
        /// </summary>
        public void StartSSP2()
        {
            // Stage 2 loops until a tap. The tap stops the stage 1 SE, plays the explosion SE and
            // starts stage 3.
            _ssp2._obj.SetActive(true);
            _ssp2.AnimationPlay(0, ANIMATION_TYPE.LOOP);
            _ssp1._obj.SetActive(false);
            _screen_btn.gameObject.SetActive(true);
            _screen_btn.SetActionFunction(() => {
                AudioManager.StopSe("se_5072");
                AudioManager.PlaySe("se_5073");
                _screen_btn.gameObject.SetActive(false);
                SkillMixerSSP.GetInstance().StartSSP3();
            });
        }
        /// <summary>
        ///最後のSSP演出
        /// </summary>
        public void StartSSP3()
        {
            // The frame-timed SE coroutine runs on GameMgr's system MonoBehaviour. Either the end
            // of playback or a tap calls EndSSP.
            _ssp3._obj.SetActive(true);
            _ssp3.AnimationPlay(0, ANIMATION_TYPE.ONCE);
            _ssp2._obj.SetActive(false);
            GameMgr.GetInstance().GetSystemMonobehaviour().StartCoroutine(PlaySoundSSP3());
            _screen_btn.gameObject.SetActive(true);
            _screen_btn.SetActionFunction(() => {
                _screen_btn.gameObject.SetActive(false);
                EndSSP(null);
            });
        }
        /// <summary>
        /// SSP3で起動。
        /// 任意のタイミングでSEを鳴らす。
        /// </summary>
        private IEnumerator PlaySoundSSP3()
        {
            // Stage 3 frame numbers at which an SE plays. The first, frame 30, plays se_5076; each
            // later one, such as 105, plays se_5075, for seven sounds in all.
            int[] cnt_limit = { 30, 105, 130, 155, 170, 185, 195, };
            for (int i = 0; i < cnt_limit.Length; i++)
            {
                while (_ssp3._ssspr.FrameNoNow < cnt_limit[i])
                {
                    // Stops waiting once EndSSP has ended the effect.
                    if (_is_finished)
                    {
                        break;
                    }
                    yield return null;
                }
                if (_is_finished)
                {
                    break;
                }
                if (i == 0)
                {
                    AudioManager.PlaySe("se_5076");
                }
                else
                {
                    AudioManager.PlaySe("se_5075");
                }
            }
            yield return 0;
        }

        /// <summary>
        /// SSP終了後に起動
        /// </summary>
        private bool EndSSP(GameObject obj)
        {
            // Hides the last stage and the tap button, runs the manager callback, restores the
            // saved BGM and sets the flag that stops the SE coroutine.
            _screen_btn.gameObject.SetActive(false);
            _ssp3._obj.SetActive(false);
            _end_func();
            AudioManager.PlayBgm(_bgm_name);
            _is_finished = true;
            return true;
        }
    }
}
