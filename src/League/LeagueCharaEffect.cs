/*
 * Shows a character with the captain's line for a fixed time, then hides itself and calls the
 * action set by SetFunctionDisable. Open activates the object before starting the coroutine, since
 * Unity cannot start a coroutine on an inactive object.
 */
using System.Collections;
using UnityEngine;
using GameLib;

namespace League {
	/// <summary>
	/// 試合前の選手の演出（隊長の掛け声）。終わると差し込んだ動作を呼ぶ
	/// </summary>
	public class LeagueCharaEffect : MonoBehaviour {
		public enum TYPE {
			CAPTAIN,	// 隊長
		}
		private const int SERIF_PLACE_CAPTAIN = 18;	// 隊長の台詞
		private const float SHOW_TIME = 1.5f;

		private System.Action _disable_func;

		public void Init() {
			gameObject.SetActive(false);
		}

		public void SetFunctionDisable(System.Action a_func) {
			_disable_func = a_func;
		}

		public void Open(TYPE a_type, int a_chara_id) {
			gameObject.SetActive(true);
			NaviChara navi = Common.GetFindGameObj_formPath(gameObject, "NaviChara").GetComponent<NaviChara>();
			navi.SetChara(a_chara_id);
			navi.SetSerifForList(SERIF_PLACE_CAPTAIN, a_chara_id);
			StartCoroutine(tmp_close());
		}

		private IEnumerator tmp_close() {
			yield return new WaitForSeconds(SHOW_TIME);
			gameObject.SetActive(false);
			// SetFunctionDisable must be called before Open, because the stored action is invoked
			// directly here.
			_disable_func();
		}
	}
}
