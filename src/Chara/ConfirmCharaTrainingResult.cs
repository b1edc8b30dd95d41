/*
 * Training result dialog. Opening it shows the dialog with its result part hidden, loads the named
 * animations and plays them in order. Only after that does it fill in success or failure, the
 * trained and helping characters, and each parameter before and after. Both Open overloads end in
 * OpenResult, which starts the coroutine; the list overload reads its data from GameMgr, and the
 * other takes it from the caller. Init must be called first, because the coroutine loads under the
 * parent and key that Init stores.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameLib;

namespace Chara
{
	/// <summary>
	/// 特訓結果のダイアログ（特訓の演出を再生してから、成否と上がったパラメータを表示する）
	/// </summary>
	public class ConfirmCharaTrainingResult : ConfirmBase
	{
		[SerializeField] private GameObject		_obj_ssp;				// 演出の表示先
		[SerializeField] private GameObject		_obj_result;			// 結果
		[SerializeField] private GameObject		_obj_success;			// 成功
		[SerializeField] private GameObject		_obj_failure;			// 失敗
		[SerializeField] private NaviChara		_navi_chara;			// 特訓したキャラ
		[SerializeField] private NaviChara		_navi_staff;			// 手伝ったキャラ
		[SerializeField] private TextUnit[]		_text_param_before;		// 特訓前(PARAM_TYPE順)
		[SerializeField] private TextUnit[]		_text_param_after;		// 特訓後(PARAM_TYPE順)
		[SerializeField] private TextUnit[]		_text_param_up;			// 上がった分(PARAM_TYPE順)

		private MonoBehaviour	_parent;					// 演出を読み込む画面
		private string			_asset_key;					// 演出を読み込むキー
		private SSPUnit			_ssp = new SSPUnit();

		/// <summary>
		/// 初期化（a_on_close:閉じた時に呼ぶ関数）
		/// </summary>
		public void Init(MonoBehaviour a_parent, string a_asset_key, System.Action a_on_close = null)
		{
			_parent = a_parent;
			_asset_key = a_asset_key;

			// Starts hidden; only OpenResult shows the dialog.
			Off();

			if(a_on_close != null)
			{
				// Wrapped in a lambda so the caller's callback runs when the dialog is disabled.
				SetFunctionDisable(() => a_on_close());
			}
		}

		/// <summary>
		/// 特訓画面から開く（結果はGameMgrの特訓データ、キャラは選択中のキャラ）
		/// </summary>
		public void Open(List<string> a_ssp_name)
		{
			TrainingData data = GameMgr.GetInstance().GetTrainingData();

			// 特訓前のキャラ
			StdChara.CharaDataEx chara_data = GameMgr.GetInstance().GetCharaData(StdChara._man_id)._back_param;

			StdChara.CharaDataEx staff_chara_data = null;
			// A staff id of -1 means nobody helped, and the coroutine then hides the helper
			// portrait.
			if(data._exe_result._staff_chara_id != -1)
			{
				staff_chara_data = GameMgr.GetInstance().GetCharaData_fromCharaId(data._exe_result._staff_chara_id);
			}

			OpenResult(data, chara_data, staff_chara_data, a_ssp_name);
		}

		/// <summary>
		/// 特訓データとキャラ（特訓前）を指定して開く
		/// </summary>
		public void Open(TrainingData a_data, StdChara.CharaDataEx a_chara_data, StdChara.CharaDataEx a_staff_chara_data, string a_ssp_name)
		{
			// Wraps the single animation name in a one-element list so both overloads share one
			// path.
			OpenResult(a_data, a_chara_data, a_staff_chara_data, new List<string>(){ a_ssp_name });
		}

		private void OpenResult(TrainingData a_data, StdChara.CharaDataEx a_chara_data, StdChara.CharaDataEx a_staff_chara_data, List<string> a_ssp_name)
		{
			// Hidden before the dialog appears, so results are not visible while the animations
			// play.
			_obj_result.SetActive(false);

			On();

			StartCoroutine(OpenResultCoroutine(a_data, a_chara_data, a_staff_chara_data, a_ssp_name));
		}

		private IEnumerator OpenResultCoroutine(TrainingData a_data, StdChara.CharaDataEx a_chara_data, StdChara.CharaDataEx a_staff_chara_data, List<string> a_ssp_name)
		{
			GameAssetMgr asset_mgr = Singleton<GameAssetMgr>.GetInstance();

			// 演出の読み込み
			foreach(string ssp_name in a_ssp_name)
			{
				// Every animation is requested under the same key, so the wait below covers them
				// all.
				asset_mgr.StartLoadAsset_Ssp(_parent, "ssp_" + ssp_name, _asset_key);
			}
			while(!asset_mgr.IsEndLoadAsset(_asset_key))
			{
				// Checks once per frame until loading ends.
				yield return 0;
			}

			// メニューの順に演出を再生
			foreach(string ssp_name in a_ssp_name)
			{
				// One SSPUnit is reused: each animation is loaded into it and played to the end
				// before the next one starts, and the unit is deleted afterwards.
				_ssp.LoadFile_fromResourceObj(asset_mgr.Load2_ssp<GameObject>("ssp_" + ssp_name, ssp_name), false, _obj_ssp);
				_ssp.AnimationPlay(0, 1);
				while(_ssp.AnimationCheckPlay())
				{
					yield return 0;
				}
			}
			_ssp.Delete();

			// 成否
			bool success = a_data._exe_result._result != 0;
			// Any non-zero result counts as success.
			_obj_success.SetActive(success);
			_obj_failure.SetActive(!success);

			// キャラ
			_navi_chara.SetChara(a_chara_data, StdChara.FACE.BASIC, false);
			_navi_staff.gameObject.SetActive(a_staff_chara_data != null);
			if(a_staff_chara_data != null)
			{
				_navi_staff.SetChara(a_staff_chara_data, StdChara.FACE.BASIC, false);
			}

			// パラメータ（特訓前の値と、上がった分を上限まで足した値）
			for(int i = 0; i < _text_param_up.Length; i++)
			{
				// The loop runs over _text_param_up, so _text_param_before, _text_param_after and
				// _param_up must each be at least that long.
				int up = a_data._exe_result._param_up[i];
				// The before value is the base plus the training bonus; for example, base 48 and
				// bonus 2 show 50.
				int before = a_chara_data._base_param[i] + a_chara_data.GetTrainingParam(i);

				_text_param_before[i].SetText(before.ToString(), 0, false);
				_text_param_after[i].SetText(a_chara_data.GetBaseParamLimit(i, up).ToString(), 0, false);
				_text_param_up[i].SetText("+" + up, 0, false);
			}

			// Shown last, so the results appear only after every animation has finished.
			_obj_result.SetActive(true);
		}
	}
}
