/*
 * Fills the scenario list on the character screen. Init only stores the character and hides the
 * scroll bar. GetData, or UpdateData with the stored id, starts a coroutine that collects the
 * costume stage scenario ids the user has records for and asks GameMgr to read their info. It
 * waits for the read, then rebuilds the list with one ScenarioMainUnit for each id whose info came
 * back. The loaded flag turns true after the first full rebuild and nothing here clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Adv;
using Scenario;

namespace GameLib
{
	/// <summary>
	/// キャラ画面のシナリオタブ（キャラの衣装のシナリオのうち、ユーザーのシナリオデータにある解放済みのもの）
	/// </summary>
	public class CharaScenario : MonoBehaviour
	{
		[SerializeField] private NaviChara					_navi_chara;
		[SerializeField] private ScrollControlList			_list;
		[SerializeField] private ScrollControlListCamera	_list_camera;

		/// <summary>
		/// Stays -1 until Init or GetData supplies a character.
		/// </summary>
		private int		_man_id = -1;
		private bool	_loaded = false;

		public bool loaded { get { return _loaded; } }

		/// <summary>
		/// 初期化
		/// </summary>
		public void Init(int a_man_id)
		{
			_man_id = a_man_id;

			ScrollControlListBar bar = _list.GetBar();
			if(bar != null)
			{
				bar.SetBarActive(false);
			}
		}

		/// <summary>
		/// データ更新（解放されたシナリオが増えているかもしれないので読み直す）
		/// </summary>
		public void UpdateData()
		{
			GetData(_man_id);
		}

		/// <summary>
		/// データのロード開始
		/// </summary>
		public void GetData(int a_man_id)
		{
			_man_id = a_man_id;
			StartCoroutine(GetDataCoroutine());
		}

		private IEnumerator GetDataCoroutine()
		{
			GameMgr.GetInstance().StartIndicatorPanel();

			StdChara.CharaDataEx chara_data = GameMgr.GetInstance().GetCharaData(_man_id);
			_navi_chara.SetChara(chara_data, StdChara.FACE.BASIC, false);

			// 衣装のシナリオのうち解放済みのもの
			List<string> adv_id_list = new List<string>();
			foreach(StdChara.AppearanceData data in chara_data._appearance_data.Values)
			{
				foreach(StdChara.AppearanceData.StageData stage_data in data._stage_data)
				{
					if(GameMgr.GetInstance().GetScenarioUserInfoData(stage_data._adv_id) != null)
					{
						adv_id_list.Add(stage_data._adv_id);
					}
				}
			}

			// シナリオ情報の読み込み
			GameMgr.GetInstance().ReadScenarioInfoRequest(adv_id_list.ToArray());
			// Polls once per frame until the info request finishes, so GetScenarioInfo below is
			// read only after the request is done.
			while(GameMgr.GetInstance().IsReadingScenarioInfo())
			{
				yield return 0;
			}

			_list.RemoveObjectList();
			_list.SetNum(0);
			_list_camera.SetTarget(_list);
			foreach(string adv_id in adv_id_list)
			{
				StdAdv.ScenarioInfo info = GameMgr.GetInstance().GetScenarioInfo(adv_id);
				// Ids whose info did not load are skipped, so the list can be shorter than
				// adv_id_list.
				if(info == null)
				{
					continue;
				}

				GameObject load_prefab = Instantiate(Resources.Load("Prefabs/Scenario/ScenarioMainUnit")) as GameObject;
				_list.SetObjectParam(ref load_prefab, _list.GetNum());
				// A read flag of 0 is passed to the unit as true.
				load_prefab.GetComponent<ScenarioMainUnit>().Init(info, GameMgr.GetInstance().GetScenarioUserInfoData(adv_id)._read_flg == 0);
				_list.AddNum(load_prefab);
			}

			ScrollControlListBar bar = _list.GetBar();
			if(bar != null)
			{
				bar.SetScale();
			}

			GameMgr.GetInstance().EndIndicatorPanel();

			_loaded = true;
		}
	}
}
